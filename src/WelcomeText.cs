using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// The main menu's welcome label: greets the selected profile (no one while none is selected)
    /// and follows Player.event_selectedIdChanged.
    /// </summary>
    public class WelcomeText : MonoBehaviour
    {
        public tk2dTextMesh welcomeText;

        void OnEnable()
        {
            Player.I.event_selectedIdChanged += ShowWelcome;
            ShowWelcome(Player.I.SelectedId);
        }

        void OnDisable()
        {
            Player.I.event_selectedIdChanged -= ShowWelcome;
        }

        void ShowWelcome(string id)
        {
            welcomeText.text = string.IsNullOrEmpty(id) ? "" : string.Format(LocalizationManager.GetLocalizedString("main_txt_welcome"), id);
            welcomeText.Commit();
        }
    }
}
