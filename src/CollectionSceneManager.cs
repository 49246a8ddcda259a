/*
 * Controls the collection screen. On start it fades the scene in from black. Before leaving, it
 * fades out to black, stores the next scene name on the player and loads the Loader scene. Every
 * frame it rescales the main panel by the screen's aspect ratio. It also dims or restores the buy
 * and restore buttons, and it raises OnMapButtonUpdate after turning on the selection effect.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
	public class CollectionSceneManager : wqLocalSingletonBehaviour<CollectionSceneManager> {
        public wqWindowManager windowManager;
		[SerializeField] private CollectionManager collectionManager;
		[SerializeField] private Animation bottomPanelAnim;
		[SerializeField] private tk2dSprite shadowScene;
		[SerializeField] public GameObject selectEffect;

		public delegate void LevelsDataChanged();
		public event LevelsDataChanged OnMapButtonUpdate;

		[Header("Panel Buttons")]
		public tk2dSpriteButton m_BuyButton;
		public tk2dTextMesh m_BuyButtonLabel;
		public tk2dSpriteButton m_RestoreButton;
		public tk2dTextMesh m_RestoreButtonLabel;

		[Header("Loading Animation")]
		public tk2dSprite m_ShadowBack;
		public tk2dSprite m_SpriteAnim;
		public Transform MainPanel;
		public Color m_DisabledColor = new Color(0.5f, 0.5f, 0.5f, 1);
		void OnEnable()
        {
			AudioManager.I.PlayMusic(AudioClipId.music_main_menu);
        }
        
        private void Start()
        {
            StartCoroutine(FadeIn());
		}

		/// <summary>
		/// Sets both buttons together, changing label color and button state as a pair so a
		/// disabled button also looks dimmed.
		/// </summary>
		public void ActivateButton (bool _activate)
		{
			if (_activate)
			{
				m_BuyButtonLabel.color = Color.white;
				m_BuyButtonLabel.Commit();
				m_RestoreButtonLabel.color = Color.white;
				m_RestoreButtonLabel.Commit();

				m_BuyButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
				m_RestoreButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
			}
			else
			{
				m_BuyButtonLabel.color = m_DisabledColor;
				m_BuyButtonLabel.Commit();
				m_RestoreButtonLabel.color = m_DisabledColor;
				m_RestoreButtonLabel.Commit();

				m_BuyButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
				m_RestoreButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
			}

		}

		public void OnGameBought(bool _result)
		{

		}

		public void MoveToMainMenu()
		{
			StartCoroutine(FadeOut(0));
		}
		
		public void MoveToMetaMap()
		{
			StartCoroutine(FadeOut(1));
		}
		
		public void UpdateButtons ()
		{
			if (!selectEffect.gameObject.activeSelf)
			{
				selectEffect.gameObject.SetActive(true);
			}

			// Skips raising the event when nothing has subscribed.
			if (OnMapButtonUpdate != null)
			{
				OnMapButtonUpdate();
			}
		}

		private void Update()
		{
			var width = Display.main.renderingWidth;
			var height = Display.main.renderingHeight;
			// 1920x1080 gives a ratio of about 1.78, which is at least 1.7, so the scale is 67x61.
			// Any ratio below 1.7, such as 1024x768 at about 1.33, gets 51x54.
			if ((float) width / height >= 1.7f)
			{
				MainPanel.localScale = new Vector3(67, 61, 1);
			}
			if ((float) width / height < 1.7f && (float) width / height > 1.35f)
			{
				MainPanel.localScale = new Vector3(51, 54, 1);
			}
			if ((float) width / height <= 1.35)
			{
				MainPanel.localScale = new Vector3(51, 54, 1);
			}
			
		}
		
		IEnumerator FadeIn()
		{
			Color col = new Color(0, 0, 0, 1);
			shadowScene.color = col;
			shadowScene.gameObject.SetActive(true);

			// Holds the shade fully black for a moment before the fade begins.
			yield return new WaitForSeconds(0.1f);
			
			while (col.a > 0)
			{
				shadowScene.color = col;
				// Alpha drops by 1.5 per second, so the fade takes about 0.67 seconds after the
				// wait. The clamp at 0 lets the loop end.
				col.a = Mathf.Max(0, col.a - (1.5f * Time.deltaTime));
				yield return 0;
			}

			shadowScene.gameObject.SetActive(false);
		}
		
		IEnumerator FadeOut(int mode)
		{
            Color col = new Color(0, 0, 0, 0);
			shadowScene.gameObject.SetActive(true);
			while (col.a < 1)
			{
				shadowScene.color = col;
				// Alpha rises by 2 per second, reaching full black in about half a second. Only
				// after that is the next scene set and Loader loaded.
				col.a = Mathf.Min(1, col.a + (2 * Time.deltaTime));
				yield return 0;
			}
			
			// Mode 0 leads to MainMenu and mode 1 to MetaMap. Any other mode leaves NextScene as
			// it was but still loads Loader.
			if (mode == 0)
			{
				Player.I.NextScene = "MainMenu";
			}
			else if (mode == 1)
			{
				Player.I.NextScene = "MetaMap";
			}

			AnalyticsEvents.SendEvent(AnalyticsEvents.m_PlayingOnLevel + Player.I.CurrentLevel.ToString());
			Application.LoadLevel("Loader");
		}

		IEnumerator ShowLoading()
		{
			float col = 0;
			m_ShadowBack.gameObject.SetActive(true);
			m_SpriteAnim.gameObject.SetActive(true);
			while (col < 1)
			{
				// The back shade stays at half the spinner's alpha, reaching 0.5 when the spinner
				// reaches 1.
				m_ShadowBack.alpha = col / 2;
				m_SpriteAnim.alpha = col;
				col = Mathf.Min(1, col + (2 * Time.deltaTime));
				yield return 0;
			}
		}
		
		IEnumerator HideLoading()
		{
			float col = 1;
			while (col > 0)
			{
				m_ShadowBack.alpha = col / 2;
				m_SpriteAnim.alpha = col;
				// Fades at 1.5 per second, then deactivates both objects once alpha reaches 0.
				col = Mathf.Max(0, col - (1.5f * Time.deltaTime));
				yield return 0;
			}
			m_ShadowBack.gameObject.SetActive(false);
			m_SpriteAnim.gameObject.SetActive(false);
		}
	}
}
