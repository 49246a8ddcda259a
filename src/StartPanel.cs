/*
 * Level intro window. On every enable it fills the header, the level text, a world picture chosen
 * from the level number, and one row for each active task in TaskManager. OK hides the window,
 * shows the game panel and sets TimerPanel's _levelstart, which star hiding waits for.
 */
using UnityEngine;


namespace TimeManagerEngine
{
    public class StartPanel : wqWindowCustomClip
    {
        public tk2dTextMesh textTitle;
        public tk2dTextMesh startLevelText;

        public tk2dSpriteCollectionData startPicturesAtlas;
        public tk2dBaseSprite startPictureSprite;

        public tk2dTextMesh[] tasks;

        private int i;
        
        private void OnEnable()
        {
            textTitle.text = string.Format(LocalizationManager.GetLocalizedString("goal_txt_header"), Player.Instance.CurrentLevel);
            textTitle.Commit();

            
            // The key uses a two-digit level number, so level 7 looks up "start_txt_level07".
            startLevelText.text = LocalizationManager.GetLocalizedString("start_txt_level" + Player.Instance.CurrentLevel.ToString("00"));

            startLevelText.Commit();

            string imageName;

            // After the first 13 levels the bands are 12 wide: level 13 gives world01, 14 gives
            // world02, 26 gives world03, and 50 and above give world05.
            if (Player.I.CurrentLevel <= 13)
            {                
                imageName = "sp_world01";
            }
            else if (Player.I.CurrentLevel <= 25)
            {               
                imageName = "sp_world02";
            }
            else if (Player.I.CurrentLevel <= 37)
            {
                imageName = "sp_world03";
            }
            else if (Player.I.CurrentLevel <= 49)
            {
                imageName = "sp_world04";
            }
            else
            {
                imageName = "sp_world05";
            }
            startPictureSprite.SetSprite(startPicturesAtlas, imageName);

            i = 0;
            // tasks needs at least as many entries as taskType. Each row is hidden first and shown
            // again only for a nonzero task type, which clears rows left over from an earlier
            // enable.
            for (; i < TaskManager.Instance.taskType.Length; ++i)
            {
                tasks[i].gameObject.transform.parent.gameObject.SetActive(false);
                if (TaskManager.Instance.taskType[i] != 0)
                {
                    // The row holds the localized task name followed by the required amount in
                    // parentheses, such as " (5)".
                    tasks[i].text = "^c620F" + LocalizationManager.GetLocalizedString(GameConsts.TaskToString(TaskManager.Instance.taskType[i])) + "^c00DF (" + TaskManager.Instance.taskAmount[i] + ")";
                    tasks[i].Commit();
                    tasks[i].gameObject.transform.parent.gameObject.SetActive(true);
                }
            }
        }

        public void OnButtonOk_Click()
        {
            // hideshadow is set to false only when dialogs are enabled; otherwise its current
            // value stays.
            if (Player.I.DialogEnabled)
                GameGUIManager.Instance.windowManager.hideshadow = false;
            GameGUIManager.Instance.windowManager.HideWnd(this, true);
            GameGUIManager.Instance.ShowGamePanel();
            // TimerPanel hides no star until this flag is set.
            TimerPanel.I._levelstart = true;
        }
    }
}
