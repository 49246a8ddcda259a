/*
 * Trophy list window that hides any open achievement description both when it starts showing and
 * when OK closes it.
 */
using UnityEngine;
using TimeManagerEngine;

namespace TimeManagerEngine
{
    public class AchievementsPanel : wqWindowCustomClip
    {

        protected override void OnStartShow()
        {
            base.OnStartShow();
            AchievementDescription.Instance.Hide();
        }


        public void OnButtonOk_Clicked()
        {
            AchievementDescription.Instance.Hide();
            wqSingleWindowManager.Instance.wndManager.HideWnd(this);

        }
    }
}
