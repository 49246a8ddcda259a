/*
 * In-level guide window that shows the current level's instruction screenshot. Opening it hides
 * the top and bottom bars and turns on the UI blocker. It also hides the third child of
 * ObjectsManager unless a dialog is running. The earlier blocker and child states are remembered.
 * CloseButton restores them, sets the game time scale to 1 and hides the window.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using System;

namespace TimeManagerEngine
{
	public class LevelCollectorsGuidePanel : wqWindowCustomClip
	{
		public GameObject FullSizePanel;
		public Sprite[] Screenshots;
		[SerializeField] private int currentScreenshot;
		public Image FullSizeInstruction;
		public MeshRenderer InstructionRender;
		public RawImage InstructionImage;

		public GameObject TopPanel;
		public GameObject BottomPanel;
		public GameObject ObjectsManager;
		public GameObject TutorialManager;

		public bool IsUIBlockerActiveOnStart;
		public bool IsTutorialActiveOnStart;

		IEnumerator LoadInstruction()
		{
			var filename = Path.Combine(Application.streamingAssetsPath, "Guide/level_" + Player.Instance.CurrentLevel + ".png");
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
	        {
				if(!filename.Contains("://"))	
					filename = "file://" +filename;
				WWW www = new WWW(filename);
				
		        yield return www;

				InstructionRender.material.mainTexture = www.texture;
				InstructionImage.texture = www.texture;
				
	        } 
	        else
	        {
				Texture2D texture = new Texture2D(4,4, TextureFormat.RGB24, false);
				using FileStream Stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
				byte[] bytes = new byte[Stream.Length];
				Stream.Read(bytes, 0, (int)Stream.Length);
				texture.LoadImage(bytes);

				InstructionImage.texture =texture;
	        }
		}

		void Awake () {
			// Screenshots is in level order, so level 1 uses element 0, and the array needs at
			// least CurrentLevel entries.
			InstructionImage.texture = Screenshots[Player.Instance.CurrentLevel - 1].texture;

			CheckDisplaySize();
		}

		void OnEnable () {
			// отключаем полосы с указателями, паузой
			TopPanel.SetActive (false);
			BottomPanel.SetActive (false);

			// Recorded before hiding, so closing brings the child back only if it was active when
			// the guide opened.
			this.IsTutorialActiveOnStart = this.ObjectsManager.transform.GetChild (2).gameObject.activeSelf;
			if(DialogsManager.I.DialogIsActive==false){
				Debug.Log("DIALOG IS NOT ACTIVE1");
				this.ObjectsManager.transform.GetChild (2).gameObject.SetActive (false);
			} 

			// Remembers whether the blocker was already on, so closing switches off only a blocker
			// this panel turned on.
			if(GameGUIManager.I.IsBlockUI){
				IsUIBlockerActiveOnStart = true;
			}else{
				IsUIBlockerActiveOnStart = false;
				GameGUIManager.I.UIBlockerSetActive (true);
			}
		}

		/// <summary>
		/// Always uses Expand mode here. In full-size view the weight follows aspect: 1.78 gives
		/// 0.3, 1.6 gives 0.46, and 1.33 matches neither branch and keeps the last weight. Outside
		/// full-size view it is 0.5.
		/// </summary>
		public void CheckDisplaySize(){

			if (FullSizePanel.active) {	// проверка полноэкранного режима
				float width = Display.main.renderingWidth;
				float height = Display.main.renderingHeight;

				if(width/height >= 1.7f)
				{
					// Работает для соотношения 19:9, 18:9, 16:9. (1280х720)
					GetComponent<CanvasScaler> ().matchWidthOrHeight = 0.3f;

				}
				if(width/height < 1.7f && width/height > 1.35f) 
				{
					GetComponent<CanvasScaler> ().matchWidthOrHeight = 0.46f;

				}
			}else{
				GetComponent<CanvasScaler> ().matchWidthOrHeight = 0.5f;
			}


			GetComponent<CanvasScaler> ().screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;	//	- режим разрешения "Расширить"

			if (FullSizePanel.active) {	// если Фулсайз панель активна...
				float width = Display.main.renderingWidth;
				float height = Display.main.renderingHeight;

				if(width/height >= 1.7f)
				{
					// Работает для соотношения 19:9, 18:9, 16:9. (1280х720)
					GetComponent<CanvasScaler> ().matchWidthOrHeight = 0.3f;
				}
				if(width/height < 1.7f && width/height > 1.35f) 
				{
					GetComponent<CanvasScaler> ().matchWidthOrHeight = 0.46f;
				}
			}else{
				GetComponent<CanvasScaler> ().matchWidthOrHeight = 0.5f;
			}
		}

		public void CloseFullSizePanel() {

			CloseButton();
		}

		public void CloseButton() {
			TopPanel.SetActive (true);
			BottomPanel.SetActive (true);

			// The child comes back only if it was active on open and no dialog is active now.
			if(IsTutorialActiveOnStart && DialogsManager.I.DialogIsActive==false){
				this.ObjectsManager.transform.GetChild (2).gameObject.SetActive (true);
			} 

			if(!IsUIBlockerActiveOnStart){
				GameGUIManager.I.UIBlockerSetActive (false);
			}
			CheckDisplaySize();
			// The game time scale is set to 1 on every close, whatever it was before.
			AppTimer.Instance.gameTimeScale = 1f;
			wqSingleWindowManager.Instance.wndManager.HideWnd(this);
		}
	}

}
