/*
 * Plays the intro comic: the panels sit side by side in one holder, and each Next click slides the
 * holder by one panel spacing. isAnimate makes clicks during a slide do nothing. Start plays the
 * comic music and fades in from black, then opens the player list if no player is selected. Next
 * on the last panel hides all windows, fades to black, sets Player.I.NextScene and loads the
 * Loader scene.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine {

	public class ComicsManager : wqLocalSingletonBehaviour<ComicsManager> {

		[SerializeField] private wqWindowManager windowManager;

		[SerializeField] private Animation bottomPanelAnim;
		[SerializeField] private tk2dSprite shadowScene;
		[SerializeField] private GameObject panelsHolder;
		[SerializeField] private GameObject[] panels;

		[SerializeField] private tk2dTextMesh lastTextMesh;

		private int currIndex;

		private bool isAnimate;

		private Vector3 currPos = Vector3.zero;
		private Vector3 nextPos = Vector3.zero;
		private Vector3 offPos = Vector3.zero;

		private void Start() {
			if (panels.Length > 1) {
				// Panel spacing: panels at x 0 and 1600 give -1600, so each step moves the holder
				// left. With one panel it stays zero, and the first Next ends the comic.
				offPos.x = panels [0].transform.localPosition.x - panels [1].transform.localPosition.x;
			}

			AudioManager.I.PlayMusic(AudioClipId.music_comics);

			StartCoroutine(FadeIn());
		}

		public void OnButton_Next() {
			if (isAnimate) {
				return;
			}

			if (currIndex >= panels.Length - 1) {
				windowManager.HideAll();
				StartCoroutine (FadeOut(0));

			} else {
				StartCoroutine (IE_Scroll ());
			}
		}

		private IEnumerator IE_Scroll() {
			isAnimate = true;
			currIndex++;

			currPos = panelsHolder.transform.localPosition;
			nextPos = currPos + offPos;

			// Moves 1600 units per second of GUI time; Mathf.Max clamps at the target so the exact
			// equality test ends the loop. A positive offset snaps to the target in one frame.
			while (currPos.x != nextPos.x) {
				currPos.x -= 1600 * AppTimer.I.guiDTime;
				currPos.x = Mathf.Max (currPos.x, nextPos.x);
				panelsHolder.transform.localPosition = currPos;
				yield return 0;
			}

			isAnimate = false;
		}

		private IEnumerator FadeIn() {
			Color col = new Color (0, 0, 0, 1);

			shadowScene.color = col;
			shadowScene.gameObject.SetActive(true);

			bottomPanelAnim.Play("bottom_panel_show");

			while (col.a > 0) {
				shadowScene.color = col;
				// Alpha drops by 1.5 per second, about two thirds of a second in all; FadeOut
				// rises by 2 per second.
				col.a = Mathf.Max (0, col.a - 1.5f * Time.deltaTime);
				yield return 0;
			}

			shadowScene.gameObject.SetActive(false);

			if (string.IsNullOrEmpty(Player.Instance.SelectedId)) {
				//Show PlayerList if User didnt select Player
				windowManager.ShowWnd("NewPlayerPanel", true, false);
			}
		}

		private IEnumerator FadeOut(int mode) {
			Color col = new Color (0, 0, 0, 0);

			shadowScene.gameObject.SetActive(true);

			bottomPanelAnim.Play("bottom_panel_hide");

			while (col.a < 1) {
				shadowScene.color = col;
				col.a = Mathf.Min (1, col.a + 2f * Time.deltaTime);
				yield return 0;
			}

			// A highest available level of 1, or a current level of 49, sends the player to the
			// map; any other case goes to the game scene.
			if (Player.I.MaxAvailableLevel == 1) {
				Player.I.NextScene = "MetaMap";
			}

			else if(Player.I.CurrentLevel == 49){
				Player.I.NextScene = "MetaMap";
			} else {
				Player.I.NextScene = "Game_temp";
			}

			Application.LoadLevel("Loader");
		}
			
	}

}
