using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine
{
    /// <summary>
    /// Shows the localized text of stringId on the tk2dTextMesh (or else the uGUI Text) of its
    /// object, when it starts, whenever it is enabled, and when the id is changed through its
    /// methods.
    /// </summary>
    public class LocalizationItem : MonoBehaviour
    {
        public string stringId;

        private void Start()
        {
            UpdateText();
        }

        private void OnEnable()
        {
            UpdateText();
        }

        /// <summary>
        /// Switches to another key and shows its text at once.
        /// </summary>
        public void ChangeText(string key)
        {
            stringId = key;
            UpdateText();
        }

        /// <summary>
        /// Refreshes the collection info panel's title (true) or description (false) after its
        /// stringId was set; both show the text of the current key.
        /// </summary>
        public void ChangeTextCollectionMenu(bool isTitle)
        {
            UpdateText();
        }

        /// <summary>
        /// The text stored under a dialog line's character key, which names the speaker shown with
        /// that line.
        /// </summary>
        public string GetCharacterInfo(string key)
        {
            return LocalizationManager.GetLocalizedString(key);
        }

        /// <summary>
        /// True when the strings file holds the key; dialogs use it to find how many lines a level
        /// has.
        /// </summary>
        public bool KeyEnabled(string key)
        {
            return LocalizationManager.HasKey(key);
        }

        private void UpdateText()
        {
            if (string.IsNullOrEmpty(stringId))
            {
                return;
            }

            string text = LocalizationManager.GetLocalizedString(stringId);

            tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
            if (textMesh != null)
            {
                textMesh.text = text;
                textMesh.Commit();
                return;
            }

            Text uiText = GetComponent<Text>();
            if (uiText != null)
            {
                uiText.text = text;
            }
        }
    }
}
