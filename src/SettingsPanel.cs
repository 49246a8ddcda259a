/*
 * Options window bound to Player settings. On show it loads the current values into the controls
 * and caches the volumes and the fullscreen and cursor flags. Each control then writes straight to
 * Player, so changes apply at once. OK saves them as they are, while Decline first writes back the
 * cached volumes and fullscreen. Both then close the window in the menu or map scenes and switch
 * to the pause panel elsewhere.
 */
using UnityEngine;

namespace TimeManagerEngine {
		public class SettingsPanel : wqWindowCustomClip {

				public tk2dSpriteButton soundButton;
				public tk2dSpriteButton musicButton;
				public tk2dUIScrollbar soundSlider;
				public tk2dUIScrollbar musicSlider;
				public tk2dUIToggleButton fullScreenToggle;
				public tk2dUIToggleButton systemCursorToggle;
				public tk2dUIToggleButton tutorialToggle;
				public tk2dUIToggleButton dialogToggle;
				public tk2dSpriteButton complexityButton;
				public UnityEngine.Events.UnityEvent m_ShowCreditsEvent;
				private int soundVolumeCachedValue;
				private int musicVolumeCachedValue;
				private bool fullscreenCachedValue;
				private bool systemCursorCachedValue;
				protected override void OnStartShow () {
						base.OnStartShow ();

						// Mobile hides the fullscreen and cursor toggles and skips their caches,
						// so fullscreenCachedValue keeps its earlier value, false until first set.
						if (Application.platform == RuntimePlatform.IPhonePlayer
						          || Application.platform == RuntimePlatform.Android) {
								fullScreenToggle.gameObject.SetActive (false);
								systemCursorToggle.gameObject.SetActive (false);
						} else {
								fullscreenCachedValue = Player.Instance.Fullscreen;
								fullScreenToggle.IsOn = fullscreenCachedValue;

								systemCursorCachedValue = Player.Instance.SystemCursor;
								systemCursorToggle.IsOn = systemCursorCachedValue;
						}

						tutorialToggle.IsOn = Player.Instance.TutorialEnabled;
						dialogToggle.IsOn = Player.Instance.DialogEnabled;

						// Volumes are cached here so Decline can put them back.
						soundVolumeCachedValue = Player.Instance.SoundVolume;
						musicVolumeCachedValue = Player.Instance.MusicVolume;

						UpdateIcons ();
						UpdateScrollbars ();
				}

				public void OnSliderSound_ValueChanged(tk2dUIScrollbar soundScrollbar) {

						// The slider's 0..1 value becomes an integer percentage. Convert.ToInt32
						// rounds to nearest, so 0.737 becomes 74, and UpdateScrollbars turns 74
						// back into 0.74.
						Player.Instance.SoundVolume = System.Convert.ToInt32 (soundScrollbar.Value * 100f);
						UpdateIcons ();
				}

				public void OnSliderMusic_ValueChanged(tk2dUIScrollbar musicScrollbar) {
						Player.Instance.MusicVolume = System.Convert.ToInt32 (musicScrollbar.Value * 100f);
						UpdateIcons ();
				}

				public void OnToggleFullscreen_Toggle(tk2dUIToggleButton fullscreenToggleButton) {

						Player.Instance.Fullscreen = fullscreenToggleButton.IsOn;
				}

				public void OnToggleSystemCursor_Changed(tk2dUIToggleButton systemCursorToggleButton) {
						Player.Instance.SystemCursor = systemCursorToggleButton.IsOn;

						if (Player.Instance.SystemCursor) {
								// A null texture restores the system cursor; otherwise the project
								// cursor texture is used, with its hotspot at the top-left corner.
								Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
						} else {
								Cursor.SetCursor (ProjectSettings.I.cursorTexture, Vector2.zero, CursorMode.Auto);
						}
				}

				public void OnToggleTutorial_Changed(tk2dUIToggleButton tutorialToggleButton) {
						Player.Instance.TutorialEnabled = tutorialToggleButton.IsOn;
				}

				public void OnToggleDialog_Changed(tk2dUIToggleButton dialogToggleButton) {
						Player.Instance.DialogEnabled = dialogToggleButton.IsOn;
				}

				public void OnButtonSound_Clicked() {
						// Flips only the mute flag and leaves the stored volume as it is; the icon
						// and scrollbars are then redrawn from Player.
						Player.Instance.IsMuteSound = !Player.Instance.IsMuteSound;

						UpdateIcons ();
						UpdateScrollbars ();
				}

				public void OnButtonMusic_Clicked() {
						Player.Instance.IsMuteMusic = !Player.Instance.IsMuteMusic;

						UpdateIcons ();
						UpdateScrollbars ();
				}

				/// <summary>
				/// Puts back the volumes and fullscreen cached at show time. The cursor, mute,
				/// tutorials and dialogs state are not put back here.
				/// </summary>
				public void OnButtonDecline_Clicked() {
						Player.Instance.SoundVolume = soundVolumeCachedValue;
						Player.Instance.MusicVolume = musicVolumeCachedValue;
						Player.Instance.Fullscreen = fullscreenCachedValue;
						Player.Instance.Save ();

						// In the main menu and the map the window simply closes; elsewhere the pause
						// panel comes back.
						if (Application.loadedLevelName.Equals ("MetaMap") || Application.loadedLevelName.Equals ("MainMenu")) {
								wqSingleWindowManager.Instance.wndManager.HideWnd (this);
						} else {
								wqSingleWindowManager.Instance.wndManager.ChangeWndTo ("PausePanel");
						}

				}

				public void OnButtonOk_Clicked() {

						Player.Instance.Save ();

						// Nothing is put back here, so the live changes are kept and saved.
						if ( Application.loadedLevelName.Equals ("MetaMap") || Application.loadedLevelName.Equals("MainMenu")) {
								wqSingleWindowManager.Instance.wndManager.HideWnd (this);
						} else {
								wqSingleWindowManager.Instance.wndManager.ChangeWndTo ("PausePanel");
						}

				}

				public void OnButtonCredits_Clicked() {
						// What opens the credits is left to whatever listens to this event.
						m_ShowCreditsEvent.Invoke();
				}

				public void OnButtonComplexity_Clicked() {
					wqSingleWindowManager.Instance.wndManager.ChangeWndTo ("ComplexityPanel");
				}
				private void UpdateScrollbars() {
						soundSlider.Value = Player.Instance.SoundVolume / 100f;
						musicSlider.Value = Player.Instance.MusicVolume / 100f;
				}

				/// <summary>
				/// Visited marks an active flag: sound or music muted, or TimerPanel.I._levelstart
				/// being true for the complexity button.
				/// </summary>
				private void UpdateIcons() {
						soundButton.ButtonState = Player.Instance.IsMuteSound ? tk2dSpriteButton.eButtonState.Visited : tk2dSpriteButton.eButtonState.Default;
						musicButton.ButtonState = Player.Instance.IsMuteMusic ? tk2dSpriteButton.eButtonState.Visited : tk2dSpriteButton.eButtonState.Default;

						complexityButton.ButtonState = TimerPanel.I._levelstart ? tk2dSpriteButton.eButtonState.Visited : tk2dSpriteButton.eButtonState.Default;
				}
		}

}
