/*
 * Shows a picture guide of levels grouped into five locations, in three nested views: a main
 * panel, a level grid for one location and a full-size screenshot. Awake gathers the five sprite
 * lists into sprites. currentPanel picks the location whose thumbnails, title and level numbers
 * UpdatePanels writes into the reusable screenbuttons. Clicking a thumbnail turns its global level
 * number into a 1-based currentScreenshot and opens the full-size view. CloseButton walks back one
 * view at a time, and each view change ends with CheckDisplaySize retuning the canvas scaler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TimeManagerEngine {
	public class CollectorsGuidePanel : wqWindowCustomClip {

		public GameObject LevelsPanel;

		public GameObject MainPanel;

		public GameObject FullSizePanel;
		/// <summary>
		/// Zero-based location index into both sprites and locitemTitle, so it must stay in 0..4
		/// and locitemTitle needs one entry per location.
		/// </summary>
		private int currentPanel;
		/// <summary>
		/// Filled in Awake with loc1 to loc5 in that order, so sprites[k] holds the thumbnails of
		/// location k+1 and its Count is that location's level count.
		/// </summary>
		public List<List<Sprite>> sprites = new List<List<Sprite>>();
		public List<Sprite> loc1 = new List<Sprite>();
		public List<Sprite> loc2 = new List<Sprite>();
		public List<Sprite> loc3 = new List<Sprite>();
		public List<Sprite> loc4 = new List<Sprite>();
		public List<Sprite> loc5 = new List<Sprite>();
		public Sprite[] Screenshots;
		public Button PrevButton;
		public Button NextButton;
		/// <summary>
		/// 1-based number of the shown screenshot; at 0 UpdateFullSizePanels leaves the current
		/// texture in place.
		/// </summary>
		[SerializeField]
		private int currentScreenshot;

		public Button FullSizePrevButton;
		public Button FullSizeNextButton;
		public RawImage FullSizeInstruction;

		/// <summary>
		/// Reused grid buttons; each needs a Button, an Image as child 1 and a Text as child 2. A
		/// location with more levels than buttons shows only the first screenbuttons.Count.
		/// </summary>
		public List<GameObject> screenbuttons;
		public List<string> locitemTitle = new List<string>();
		public LocalizationItem textTitle;
		private bool minResolution;
		public RectTransform frame1;
		public RectTransform frame2;
		public RectTransform frame3;
		public RectTransform frame4;
		public RectTransform frame5;
		public RectTransform image1;
		public RectTransform image2;
		public RectTransform image3;
		public RectTransform image4;
		public RectTransform image5;

		public RectTransform text1;
		public RectTransform text2;
		public RectTransform text3;
		public RectTransform text4;
		public RectTransform text5;
		public RectTransform timage1;
		public RectTransform timage2;
		public RectTransform timage3;
		public RectTransform timage4;
		public RectTransform timage5;

		public bool isChangedSize = false;



		void Awake () {
				sprites.Add (loc1);
				sprites.Add (loc2);

				sprites.Add (loc3);
				sprites.Add (loc4);
				sprites.Add (loc5);


			UpdatePanels ();
		}



		public override void Show(){
			base.Show ();
			currentPanel = 0;
			UpdatePanels ();
		}


		public void OnButtonExit_Clicked() {
			wqSingleWindowManager.Instance.wndManager.HideWnd(this);
		}
		public void OnButtonNext_Clicked() {
			currentPanel++;
			UpdatePanels ();
		}
		public void OnButtonPrev_Clicked() {
			currentPanel--;
			UpdatePanels ();
		}

		private void UpdatePanels() {
			//set name of location
			textTitle.stringId = locitemTitle [currentPanel];
			textTitle.ChangeText (locitemTitle [currentPanel]);
			// Number of levels in all earlier locations, so numbering continues across locations.
			// Example: with 12 levels in each of the first two, panel 2 gives 24 and its first
			// button reads level 25. A currentPanel above 4 matches no case and keeps 0.
			int oldlevels = 0;
			switch (currentPanel) {
			case 0:
				oldlevels = 0;
				break;
			case 1:
				oldlevels = sprites [0].Count;
				break;
			case 2:
				oldlevels = sprites [0].Count + sprites [1].Count;
				break;
			case 3:
				for (int i = 0; i < 3; i++) {
					oldlevels += sprites [i].Count;
				}
				break;
			case 4:
				for (int i = 0; i < 4; i++) {
					oldlevels += sprites [i].Count;
				}
				break;
			}
			for (int i = 0; i < screenbuttons.Count; i++) {
				if (i < sprites [currentPanel].Count) {
					if (!screenbuttons [i].active) {
						screenbuttons [i].SetActive (true);
					}
					// j copies i because the lambda would otherwise capture the single loop
					// variable, and every button would see its final value.
					int j = i;
					// The same buttons are rebound on every call, so old listeners must go or one
					// click would open several instructions.
					screenbuttons [i].GetComponent<Button> ().onClick.RemoveAllListeners ();
					screenbuttons [i].GetComponent<Button> ().onClick.AddListener (() => {
						// Passes the 1-based global level, e.g. 24 + 0 + 1 = 25, which
						// ShowInstruction shows as Screenshots[24].
						ShowInstruction (oldlevels + j + 1);
					});
					screenbuttons [i].transform.GetChild (1).GetComponent<Image> ().sprite = sprites [currentPanel] [i];
					screenbuttons [i].transform.GetChild (2).GetComponent<Text>().text = string.Format(LocalizationManager.GetLocalizedString("game_txt_level"), (oldlevels + i + 1).ToString());

				} else {
					screenbuttons [i].SetActive (false);
				}
			}

			// Prev shows only after the first location and Next only before the last, which keeps
			// the unchecked increments in the click handlers in range.
			PrevButton.gameObject.SetActive((currentPanel > 0));
			NextButton.gameObject.SetActive( (currentPanel + 1 < sprites.Count));

			CheckDisplaySize ();
		}

		/// <summary>
		/// Takes a 1-based world number, so 3 selects currentPanel 2. UpdatePanels runs while
		/// MainPanel is still active, so the final CheckDisplaySize call sets the scaler for the
		/// grid.
		/// </summary>
		public void ShowWorld(int i) {
			currentPanel = i - 1;
			LevelsPanel.SetActive (true);
			UpdatePanels ();
			MainPanel.SetActive (false);

			CheckDisplaySize ();
		}

		public void CloseGuidePanel() {

			wqSingleWindowManager.Instance.wndManager.HideWnd(this);
			MainMenuManager.I.SetExitButtonActive(true);
			gameObject.SetActive(false);
			CheckDisplaySize ();
		}

		public void CloseLevelPanel() {

			LevelsPanel.SetActive (false);
			MainPanel.SetActive (true);
			CheckDisplaySize ();
		}

		public void CloseFullSizePanel() {

			LevelsPanel.SetActive (true);
			MainPanel.SetActive (false);
			FullSizePanel.SetActive (false);
			UpdatePanels ();
			CheckDisplaySize ();
		}

		public void OnFullSizeButtonNext_Clicked() {
			if (currentScreenshot + 1 <= Screenshots.Length) {
				currentScreenshot++;
			}
			UpdateFullSizePanels();	
		}
		public void OnFullSizeButtonPrev_Clicked() {
			if (currentScreenshot - 1 >= 0) {
				currentScreenshot--;
			}
			UpdateFullSizePanels();	
		}

		public void UpdateFullSize() {
			
			PrevButton.gameObject.SetActive((currentScreenshot > 0));
			NextButton.gameObject.SetActive( (currentScreenshot + 1 <= 60));
			CheckDisplaySize ();
		}
		/// <summary>
		/// Only numbers 0..60 are taken; any other value keeps the previous screenshot but still
		/// refreshes the view.
		/// </summary>
		public void SetInstruction(int screenshotNumb) {
			if (screenshotNumb >= 0 && screenshotNumb <= 60) {
				currentScreenshot = screenshotNumb;
			}
			UpdateFullSizePanels();
			CheckDisplaySize ();
		}
		/// <summary>
		/// Prev is visible from 2 up and Next until Screenshots.Length, so screenshot 1 of 60 hides
		/// Prev and shows Next.
		/// </summary>
		private void UpdateFullSizePanels() {

			if (currentScreenshot- 1 >= 0) {
				FullSizeInstruction.texture = Screenshots [currentScreenshot - 1].texture;
			}
			FullSizePrevButton.gameObject.SetActive((currentScreenshot > 1));
			FullSizeNextButton.gameObject.SetActive( currentScreenshot < Screenshots.Length);
			CheckDisplaySize ();
		}

		public void ShowInstruction(int screenshotNumb) {
			SetInstruction (screenshotNumb);
			MainPanel.SetActive (false);
			LevelsPanel.SetActive (false);
			FullSizePanel.SetActive (true);

			CheckDisplaySize ();
		}

		/// <summary>
		/// With the main panel active the mode is MatchWidthOrHeight with referencePixelsPerUnit
		/// 141.7; otherwise it is Expand. In full-size view the weight follows aspect: 1920x1080
		/// (1.78) gives 0.3, 1600x1000 (1.6) gives 0.46, 1024x768 (1.33) matches neither and keeps
		/// the earlier weight. Elsewhere the weight is 0.5.
		/// </summary>
		public void CheckDisplaySize(){
			
			if (FullSizePanel.active) {// проверка полноэкранного режима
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

			if (!MainPanel.active) {	// если основная панель не активна...
				GetComponent<CanvasScaler> ().screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;//	- режим разрешения "Расширить"
				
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
			}else
			{
				GetComponent<CanvasScaler> ().screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;//	иначе, устанавливаeм "Соответствовать" режим
				GetComponent<CanvasScaler> ().referencePixelsPerUnit = 141.7f;
			}
		}

		/// <summary>
		/// Steps back one view: full-size to grid, grid to main panel, main panel to closing the
		/// guide. That last branch runs only when the main panel is the sole active view.
		/// </summary>
		public void CloseButton() {


			if (FullSizePanel.active) {
				LevelsPanel.SetActive (true);
				MainPanel.SetActive (false);
				FullSizePanel.SetActive (false);
				UpdatePanels ();
				CheckDisplaySize ();
			} else if (LevelsPanel.active) {
				LevelsPanel.SetActive (false);
				MainPanel.SetActive (true);
				CheckDisplaySize ();
			} else if (MainPanel.active && !FullSizePanel.active && !LevelsPanel.active) {
				wqSingleWindowManager.Instance.wndManager.HideWnd(this);
				MainMenuManager.I.SetExitButtonActive(true);
				gameObject.SetActive(false);
				CheckDisplaySize ();
			}
		}

		IEnumerator LoadInstruction(int CurrentScreenshot)
		{
			var filename = Path.Combine (Application.streamingAssetsPath, "Guide/level_" + CurrentScreenshot + ".png");
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				if (!filename.Contains ("://"))
					filename = "file://" + filename;
				WWW www = new WWW (filename);
				yield return www;
				FullSizeInstruction.texture = www.texture;
			} else {
				Texture2D texture = new Texture2D (4,4, TextureFormat.RGB24, false);
				using FileStream Stream = new FileStream (filename, FileMode.Open, FileAccess.Read);
				byte[] bytes = new byte[Stream.Length];
				Stream.Read (bytes, 0, (int)Stream.Length);
				texture.LoadImage(bytes);
				FullSizeInstruction.texture = texture;
			}
		}

	}

	/// <summary>
	/// offsetMin holds the left and bottom edges directly, while offsetMax holds right and top
	/// measured outward, so those two are negated: SetRight(10) stores offsetMax.x = -10, 10 units
	/// inside the anchor.
	/// </summary>
	public static class RectTransformExtensions
	{
		public static void SetLeft(this RectTransform rt, float left)
		{
			rt.offsetMin = new Vector2(left, rt.offsetMin.y);
		}

		public static void SetRight(this RectTransform rt, float right)
		{
			rt.offsetMax = new Vector2(-right, rt.offsetMax.y);
		}

		public static void SetTop(this RectTransform rt, float top)
		{
			rt.offsetMax = new Vector2(rt.offsetMax.x, -top);
		}

		public static void SetBottom(this RectTransform rt, float bottom)
		{
			rt.offsetMin = new Vector2(rt.offsetMin.x, bottom);
		}
	}
}
