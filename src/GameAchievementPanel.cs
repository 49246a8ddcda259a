using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// In-level popup for a trophy or a collection item just earned: shows its title, text and
    /// icon for showTime seconds, then hides. AchievementManager queues the popups and starts the
    /// next one only while IsAnimate is false. The component sits on an object that stays active;
    /// panel is the part that appears.
    /// </summary>
    public class GameAchievementPanel : MonoBehaviour
    {
        public GameObject panel;

        public tk2dTextMesh titleLabel;
        public tk2dTextMesh bodyLabel;

        /// <summary>
        /// Trophy icon; Init draws the earned sprite of the trophy.
        /// </summary>
        public AchievementElement achievementIcon;

        /// <summary>
        /// Collection item icon, drawn from collectionAtlas with the item's sprite name, e.g.
        /// "coll_anchor".
        /// </summary>
        public tk2dBaseSprite collectionIcon;
        public tk2dSpriteCollectionData collectionAtlas;

        public float showTime = 3.0f;

        private bool isAnimate;

        public bool IsAnimate
        {
            get { return isAnimate; }
        }

        public void Show(AchievementType type)
        {
            string title;
            string body;
            GameConsts.GetTrophieStrings(type, out title, out body);

            collectionIcon.gameObject.SetActive(false);
            achievementIcon.gameObject.SetActive(true);
            achievementIcon.Init(type);

            ShowTexts(title, body);
        }

        /// <summary>
        /// idcollection is the item's slot in the player's collection; the texts and the icon come
        /// from its object type.
        /// </summary>
        public void Show(int idcollection, ObjectType type)
        {
            string title;
            string body;
            GameConsts.GetCollectionItemStrings(type, out title, out body);

            achievementIcon.gameObject.SetActive(false);
            collectionIcon.gameObject.SetActive(true);
            // Res_coll_anchor is drawn with the sprite "coll_anchor".
            string spriteName = type.ToString();
            spriteName = spriteName.Substring(Mathf.Max(0, spriteName.IndexOf("coll_")));
            collectionIcon.SetSprite(collectionAtlas, spriteName);

            ShowTexts(title, body);
        }

        private void ShowTexts(string title, string body)
        {
            titleLabel.text = LocalizationManager.GetLocalizedString(title);
            titleLabel.Commit();

            bodyLabel.text = LocalizationManager.GetLocalizedString(body);
            bodyLabel.Commit();

            isAnimate = true;
            panel.SetActive(true);
            StartCoroutine(HideAfterDelay());
        }

        private IEnumerator HideAfterDelay()
        {
            yield return new WaitForSeconds(showTime);

            panel.SetActive(false);
            isAnimate = false;
        }
    }
}
