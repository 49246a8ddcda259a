/*
 * Adds the windows that several scenes share to a given Windows set. Each method creates a panel
 * with Add and then places its texts and buttons. Most buttons call the panel's handlers by method
 * name, so those names must exist on the panel types. Settings adds three windows in one call and
 * links them together. Confirm and Message leave their texts blank for the panel to fill.
 * LevelTimer only adds the timer component, enabled or not.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TimeManagerEngine.Host.Scenes
{
    /// <summary>
    /// The windows that more than one scene holds: settings with difficulty and credits (main menu,
    /// map), the confirm and message dialogs, and the new-player window (main menu, comics).
    /// </summary>
    public static class CommonWindows
    {
        /// <summary>Settings, then the difficulty and credits windows that it opens.</summary>
        public static void Settings(Windows windows)
        {
            SettingsPanel panel = windows.Add<SettingsPanel>("SettingsPanel", "Settings");
            GameObject go = panel.gameObject;
            // Each slider is a tk2d scrollbar whose change handler is named here, which makes it a
            // settable control.
            panel.soundButton = SceneKit.SpriteButton("SoundButton", go, "Sound", panel, "OnButtonSound_Clicked", -200, 150);
            panel.soundSlider = SceneKit.Scrollbar("SoundSlider", go, panel, "OnSliderSound_ValueChanged", 100, 150);
            panel.musicButton = SceneKit.SpriteButton("MusicButton", go, "Music", panel, "OnButtonMusic_Clicked", -200, 80);
            panel.musicSlider = SceneKit.Scrollbar("MusicSlider", go, panel, "OnSliderMusic_ValueChanged", 100, 80);
            panel.fullScreenToggle = SceneKit.Toggle("FullscreenToggle", go, "Full screen", panel, "OnToggleFullscreen_Toggle", -200, 10);
            panel.systemCursorToggle = SceneKit.Toggle("CursorToggle", go, "System cursor", panel, "OnToggleSystemCursor_Changed", 100, 10);
            panel.tutorialToggle = SceneKit.Toggle("TutorialsToggle", go, "Tutorials", panel, "OnToggleTutorial_Changed", -200, -130);
            panel.dialogToggle = SceneKit.Toggle("DialogsToggle", go, "Dialogs", panel, "OnToggleDialog_Changed", 100, -130);
            // Difficulty sits at y = -60, between the two rows of toggles.
            panel.complexityButton = SceneKit.SpriteButton("ComplexityButton", go, "Difficulty", panel, "OnButtonComplexity_Clicked", -200, -60);
            SceneKit.Button("CreditsButton", go, "Credits", panel, "OnButtonCredits_Clicked", 100, -60);
            // Credits is opened through this event. Its listener switches to "CreditsPanel", which
            // must equal the name given to Add below. The lambda reads windows.Manager only when
            // the event fires.
            panel.m_ShowCreditsEvent = new UnityEvent();
            panel.m_ShowCreditsEvent.AddListener(() => windows.Manager.ChangeWndTo("CreditsPanel"));
            SceneKit.Button("SettingsOk", go, "OK", panel, "OnButtonOk_Clicked", -100, -200);
            SceneKit.Button("SettingsCancel", go, "Cancel", panel, "OnButtonDecline_Clicked", 100, -200);

            // `go` is reused for the difficulty window from here on.
            ComplexityPanel complexity = windows.Add<ComplexityPanel>("ComplexityPanel", "Difficulty");
            go = complexity.gameObject;
            complexity.easyButton = SceneKit.SpriteButton("EasyButton", go, "Easy", complexity, "OnButtonEasy_Clicked", -200, 100);
            complexity.normalButton = SceneKit.SpriteButton("NormalButton", go, "Normal", complexity, "OnButtonNormal_Clicked", 0, 100);
            complexity.hardButton = SceneKit.SpriteButton("HardButton", go, "Hard", complexity, "OnButtonHard_Clicked", 200, 100);
            // The info text is handed over as a transform, not as a text mesh.
            complexity.InfoPanel = SceneKit.Text("ComplexityInfo", go, "Easy: no star timer. Hard: less time for each star.", 0, 0).transform;
            SceneKit.Button("ComplexityOk", go, "OK", complexity, "OnButtonOk_Clicked", -100, -200);
            SceneKit.Button("ComplexityCancel", go, "Cancel", complexity, "OnButtonCancel_Clicked", 100, -200);

            // Added after the other two windows, and reached only through the credits event above.
            CreditsPanel credits = windows.Add<CreditsPanel>("CreditsPanel", "Credits");
            SceneKit.Text("CreditsText", credits.gameObject, "Made with the TimeManagerEngine scripts.", 0, 50);
            SceneKit.Button("CreditsOk", credits.gameObject, "OK", credits, "OnButtonOk_Clicked", 0, -200);
        }

        /// <summary>The yes/no dialog; its title and body come from GUIPanelsParams when shown.</summary>
        public static void Confirm(Windows windows)
        {
            ConfirmPanel panel = windows.Add<ConfirmPanel>("ConfirmPanel", null);
            GameObject go = panel.gameObject;
            // Both texts start empty and are set by field name.
            SceneKit.Set(panel, "textTitle", SceneKit.Text("ConfirmTitle", go, "", 0, 150));
            SceneKit.Set(panel, "textBody", SceneKit.Text("ConfirmBody", go, "", 0, 50));
            SceneKit.Button("ConfirmYes", go, "Yes", panel, "OnButtonClick_Yes", -100, -150);
            SceneKit.Button("ConfirmNo", go, "No", panel, "OnButtonClick_No", 100, -150);
        }

        /// <summary>The one-button message; its title and body come from GUIPanelsParams when shown.</summary>
        public static void Message(Windows windows)
        {
            MessagePanel panel = windows.Add<MessagePanel>("MessagePanel", null);
            GameObject go = panel.gameObject;
            SceneKit.Set(panel, "textTitle", SceneKit.Text("MessageTitle", go, "", 0, 150));
            SceneKit.Set(panel, "textBody", SceneKit.Text("MessageBody", go, "", 0, 50));
            SceneKit.Button("MessageOk", go, "OK", panel, "OnButtonClick_Ok", 0, -150);
        }

        public static void NewPlayer(Windows windows)
        {
            NewPlayerPanel panel = windows.Add<NewPlayerPanel>("NewPlayerPanel", "New player");
            GameObject go = panel.gameObject;
            SceneKit.Text("NewPlayerPrompt", go, "Enter your name:", 0, 100);
            // The name field is a tk2dUITextInput, so Controls lists it as settable.
            panel.nameInput = SceneKit.Obj("NameInput", go, 0, 30).AddComponent<tk2dUITextInput>();
            SceneKit.Button("NewPlayerOk", go, "OK", panel, "OnButtonOk_Clicked", -100, -150);
            // The Cancel button's object is kept on the panel, not just its handler.
            panel.cancelButton = SceneKit.Button("NewPlayerCancel", go, "Cancel", panel, "OnButtonCancel_Clicked", 100, -150).gameObject;
        }

        /// <summary>
        /// The level timer, which SettingsPanel asks whether a level has started. Outside a level it is
        /// kept disabled where its Start would start the level clock (everywhere but the main menu).
        /// </summary>
        public static void LevelTimer(GameObject parent, bool enabled)
        {
            // The enabled flag is set right after the component is added, in the same statement.
            SceneKit.Obj("LevelTimer", parent).AddComponent<TimerPanel>().enabled = enabled;
        }
    }
}
