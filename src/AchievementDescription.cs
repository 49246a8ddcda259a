/*
 * Shows one description panel for an achievement or a collection item. Each Show call looks up a
 * title key and a body key, localizes both into the two text meshes, moves this object next to the
 * element and activates the panel. Hide only deactivates the panel. Both Show overloads write the
 * shared strTitle, strBody and targetPos fields, so the latest call decides what is shown.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class AchievementDescription : wqLocalSingletonBehaviour<AchievementDescription>
    {
        private const float ACHIEVEMENT_DESCRIPTION_Y_OFFSET = 180;

        public tk2dTextMesh titleLabel, bodyLabel;

        public GameObject panel;

        Vector3 targetPos = Vector3.zero;

        string strTitle = string.Empty;
        string strBody = string.Empty;

        /// <summary>
        /// The panel goes to the element's position, shifted up by offsetDirection times 180; an
        /// offsetDirection of -1 puts it 180 units below.
        /// </summary>
        public void Show(AchievementElement targetObj,float offsetDirection)
        {
        

            GameConsts.GetTrophieStrings(targetObj.type,out strTitle, out strBody);

            titleLabel.text = LocalizationManager.GetLocalizedString(strTitle);
            titleLabel.Commit();

            bodyLabel.text = LocalizationManager.GetLocalizedString(strBody);
            bodyLabel.Commit();
            
            targetPos = targetObj.transform.position;
            // Targets left of x = -720 are moved in: an element at x = -800 puts the panel at x =
            // -500, keeping the element's y.
            if (targetPos.x < -720)
            {
                targetPos = new Vector3(-500, targetObj.transform.position.y, targetObj.transform.position.z);
            }

            // z comes from this object, so only x and y follow the element.
            targetPos.z = transform.position.z;
            targetPos.y += offsetDirection * ACHIEVEMENT_DESCRIPTION_Y_OFFSET;
            transform.position = targetPos;
			panel.SetActive(true);

        }

        public void Show(CollectionElement targetObj,float offsetDirection,bool show)
        {
            GameConsts.GetCollectionItemStrings(targetObj.objType, out strTitle, out strBody);      

            // A missing title key returns before any label, position or panel change, so the panel
            // keeps whatever the previous call left.
            if (strTitle==string.Empty|| strTitle==null)
            {
                return;
            }

            titleLabel.text = LocalizationManager.GetLocalizedString(strTitle);
			// Scale and line spacing are reset every call because one entry sets a smaller scale
			// and tighter line spacing.
			bodyLabel.scale = new Vector3 (0.4415557f, 0.4430661f );
			bodyLabel.LineSpacing = 0;
			if (strTitle == "collinfopanel_title_10") 
			{
				bodyLabel.LineSpacing = -18;
				bodyLabel.scale = new Vector3 (0.4215557f, 0.4030661f);
			}
            titleLabel.Commit();

            bodyLabel.text = LocalizationManager.GetLocalizedString(strBody);
            bodyLabel.Commit();

            // Collection panels start 300 below the element; with offsetDirection 1 the net shift
            // is -300 + 180 = -120.
            targetPos = new Vector3(targetObj.transform.position.x, targetObj.transform.position.y - 300);
            targetPos.z = transform.position.z;
            targetPos.y += offsetDirection * ACHIEVEMENT_DESCRIPTION_Y_OFFSET;
            transform.position = targetPos;
            
			panel.SetActive(true);
                
        }

        public void Hide()
        {
			panel.SetActive (false);
        }

    }



}
