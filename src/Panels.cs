/*
 * Holds three GUI behaviours: a panel kept below the top bar, the pause window with its confirm
 * dialogs, and a row of the player's resource counts. PausePanel hands dialog text and callbacks
 * to ConfirmPanel through the static GUIPanelsParams fields, then switches windows.
 */
using UnityEngine;
using TimeManagerEngine;

namespace TimeManagerEngine
{
	public class NoResourcesPanel : MonoBehaviour
	{
	
		public GameIconView[] icon;
		public tk2dTextMesh[] textValue;
		public Transform TopPanelLine;

		/// <summary>
		/// Finds the top bar by a fixed path of child indices under tk2dCameraGUI, so the lookup
		/// depends on that hierarchy's order.
		/// </summary>
		private void Start (){
			// получаем ссылку на верх.гуй
			TopPanelLine = GameObject.Find("tk2dCameraGUI").transform.GetChild(0).GetChild(0).GetChild(0).GetChild(7).transform;
		}

		private void Update (){
			// Looks the bar up again while the reference is unset or its object has been
			// destroyed.
			if(!TopPanelLine){
				TopPanelLine = GameObject.Find("tk2dCameraGUI").transform.GetChild(0).GetChild(0).GetChild(0).GetChild(7).transform;
			}
			// Keeps the panel's y at least 150 below the bar. With the bar at 600 and the panel at
			// 500, 650 exceeds 600, so the panel moves to 450.
			if(transform.position.y + 150 > TopPanelLine.position.y){
				// если оп.. не видно из за верх. панели...
				transform.position = new Vector3(transform.position.x , TopPanelLine.position.y - 150, transform.position.z);
			}
		}
	}
	

	public class PausePanel : wqWindowCustomClip  
	{
		public void OnButtonContinue_Click()
		{
			// Resumes play by setting the time scale back to 1 as the window closes.
			wqSingleWindowManager.Instance.wndManager.HideWnd(this);
            AppTimer.Instance.gameTimeScale = 1;
		}
		
		public void OnButtonRestart_Click()
		{
			// Title, body and both callbacks are set before switching, so the shared fields hold
			// this dialog's text and handlers when ConfirmPanel opens.
			GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("pause_txt_header_restart");
			GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("pause_dlg_confirm_restart");
			
			GUIPanelsParams.OnConfirmYes = OnRestartConfirmYes_Clicked;
			GUIPanelsParams.OnConfirmNo = OnConfirmNo_Clicked;
			
			GameGUIManager.Instance.windowManager.ChangeWndTo("ConfirmPanel");
		}
		
		// ---------------------------------------------------- extra panels -------------
		
		public void OnButtonSettings_Clicked()
		{
			GameGUIManager.Instance.windowManager.ChangeWndTo("SettingsPanel");
		}

		public void OnButtonMap_Clicked()
		{
			GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("pause_txt_header_exit_to_map");
			GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("pause_dlg_confirm_exit_to_map");
			
			GUIPanelsParams.OnConfirmYes = OnMapConfirmYes_Clicked;
			GUIPanelsParams.OnConfirmNo = OnConfirmNo_Clicked;
			
			GameGUIManager.Instance.windowManager.ChangeWndTo("ConfirmPanel");
		}
		
		public void OnButtonMenu_Clicked()
		{
			GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("pause_txt_header_exit_to_menu");
			GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("pause_dlg_confirm_exit_to_menu");
			
			GUIPanelsParams.OnConfirmYes = OnMenupConfirmYes_Clicked;
			GUIPanelsParams.OnConfirmNo = OnConfirmNo_Clicked;
			
			GameGUIManager.Instance.windowManager.ChangeWndTo("ConfirmPanel");
		}
		
		public void OnRestartConfirmYes_Clicked()
		{
			// The event name is the restart key with the current level number appended.
			AnalyticsEvents.SendEvent(AnalyticsEvents.m_RestartLevel + Player.I.CurrentLevel);
            
			// The level is restarted before the confirm window (which replaced this one) is hidden
			// and the view returns to the game.
			LevelDataManager.Instance.RestartLevel();
			GameGUIManager.Instance.windowManager.HideWnd("ConfirmPanel");
			
			GameGUIManager.Instance.MoveToGame(true);
		}
		
		public void OnMapConfirmYes_Clicked()
		{
			GameGUIManager.Instance.windowManager.HideWnd("ConfirmPanel");
			GameGUIManager.Instance.MoveToMetaMap();
		}
		
		public void OnMenupConfirmYes_Clicked()
		{
			GameGUIManager.Instance.windowManager.HideWnd("ConfirmPanel");
			GameGUIManager.Instance.MoveToMainMenu();
		}
		
		public void OnConfirmNo_Clicked()
		{
			// Declining any of the dialogs returns to the pause window.
			GameGUIManager.Instance.windowManager.ChangeWndTo("PausePanel");
		}
	}

	public class ResourcesHavePanel : MonoBehaviour 
	{

		public tk2dTextMesh valueFood;
		public tk2dTextMesh valueWood;
		public tk2dTextMesh valueStone;
		public tk2dTextMesh valueGem;

		private void Start()
		{
			// Subscribes, then calls the handler once, so the labels show the current amounts
			// without waiting for a change.
			Player.Instance.event_resourcesAmountChanged += Handleevent_resourcesAmountChanged;
			Handleevent_resourcesAmountChanged(Player.Instance.ResourcesHave);
		}

		private void OnDestroy()
		{
			// Unsubscribes so Player no longer calls into this destroyed panel.
			Player.Instance.event_resourcesAmountChanged -= Handleevent_resourcesAmountChanged;
		}

		private void Handleevent_resourcesAmountChanged(ResourcesAmount obj)
		{
			valueFood.text = obj.food.ToString();
			valueWood.text = obj.wood.ToString();
			valueStone.text = obj.stone.ToString();
			valueGem.text = obj.gem.ToString();
			
			// Commit is called after every text is set so each mesh shows its new value.
			valueFood.Commit();
			valueWood.Commit();
			valueStone.Commit();
			valueGem.Commit();
		}
	}
}
