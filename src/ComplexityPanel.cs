/*
 * Difficulty picker for the selected profile. On show it copies the stored complexity into
 * complexityInt, and the three buttons change only that copy. OK writes the copy back and saves;
 * Cancel leaves the profile untouched. The current choice is shown by disabling its own button.
 */
using UnityEngine;
using TimeManagerEngine;

namespace TimeManagerEngine
{
    public class ComplexityPanel : wqWindowCustomClip
    {
        /// <summary>
        /// Working copy of the setting: 0 easy, 1 normal, 2 hard, as set by the button handlers.
        /// </summary>
        private int complexityInt;

        public tk2dSpriteButton easyButton;
        public tk2dSpriteButton normalButton;
        public tk2dSpriteButton hardButton;

        public Transform InfoPanel;

        protected override void OnStartShow()
        {
            base.OnStartShow();
            complexityInt = PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].complexity;
            UpdateButtonStateFromComplexity(complexityInt);
        }



        void UpdateButtons()
        {

        }

        public void OnButtonOk_Clicked()
        {

            PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].complexity = complexityInt;
            // Saves right after writing the value so the choice persists.
            Player.Instance.Save();
            
            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("SettingsPanel");
        }

        public void OnButtonCancel_Clicked()
        {
            wqSingleWindowManager.Instance.wndManager.HideWnd(this);
            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("SettingsPanel");
        }

        public void OnButtonEasy_Clicked()
        {
            complexityInt = 0;
            UpdateButtonStateFromComplexity(complexityInt);
        }

        public void OnButtonNormal_Clicked()
        {
            complexityInt = 1;
            UpdateButtonStateFromComplexity(complexityInt);
        }

        public void OnButtonHard_Clicked()
        {
            complexityInt = 2;
            UpdateButtonStateFromComplexity(complexityInt);
        }

        /// <summary>
        /// For example, complexity 1 disables normalButton and sets the other two to normal. A
        /// value outside 0 to 2 leaves all three states as they were.
        /// </summary>
        void UpdateButtonStateFromComplexity(int complexity)
        {
            switch (complexity)
            {
                case 0:
                    easyButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
                    normalButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
                    hardButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
                    break;
                case 1:
                    easyButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
                    normalButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
                    hardButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
                    break;
                case 2:
                    easyButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
                    normalButton.ButtonState = tk2dSpriteButton.eButtonState.kNormal;
                    hardButton.ButtonState = tk2dSpriteButton.eButtonState.kDisabled;
                    break;
            }
        }
    }
}
