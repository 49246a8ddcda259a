/*
 * Runs a level's opening dialog from localization. On enable it builds the list of lines whose
 * keys exist for the current level and shows one line per Next call on the first panel, with
 * speakers alternating between left and right layouts. It closes when the lines run out. Closing
 * hides the panels and the click zone and opens the StartMessage window, which also happens at
 * once when the level has no dialog lines.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace TimeManagerEngine
{
    public class DialogImplementation01 : DialogImplementation
    {
        /// <summary>
        /// Index of the line that the next Next call will show.
        /// </summary>
        public int indexDialog;
        public LocalizationItem localizationItem;
        public List<Dialog> dialogs = new List<Dialog>();
        public List<GameObject> dialogPanels = new List<GameObject>();
        public GameObject clickZONE;
        /// <summary>
        /// Cleared by Close, so later Next calls do nothing and the click zone stays off until the
        /// object is enabled again.
        /// </summary>
        private bool enabledDialog = true;

        private void OnEnable()
        {
            // Enabling restarts the dialog from scratch, reloading the lines for the current
            // level.
            enabledDialog = true;
            dialogs.Clear();
            LoadDialogs();

            // Leaves the index at 0, so the first Next shows the first line.
            indexDialog = -1;
            indexDialog++;

            Next();

            // Runs after Next. If LoadDialogs found no lines, Close has already hidden the click
            // zone; this turns it back on, and then Update hides it again because the dialog is
            // disabled.
            clickZONE.SetActive(true);
        }

        private void LoadDialogs()
        {
            // The text element at child index 5 of the first panel supplies the key lookups.
            localizationItem =
                dialogPanels[0].transform.GetChild(5).GetComponent<LocalizationItem>();

            int i = 1;
            // Levels up to 9 take a leading zero in the key. For level 3 the keys are
            // start_txt_level03_01, start_txt_level03_02 and so on; for level 12 the first key is
            // start_txt_level12_01.
            if (Player.I.CurrentLevel <= 9)
            {
                if (localizationItem.KeyEnabled("start_txt_level0" + Player.I.CurrentLevel.ToString() + "_0" + i.ToString() + string.Empty))
                {
                    // Lines are numbered from 1 and collected until the first missing start_txt
                    // key.
                    do
                    {
                        string keyStartTxt = "start_txt_level0" + Player.I.CurrentLevel.ToString() + "_0" + i.ToString() + string.Empty;
                        string keyCharInfo = "char_info_level0" + Player.I.CurrentLevel.ToString() + "_0" + i.ToString() + string.Empty;
                        // Each line's speaker comes from the matching char_info key, and its
                        // number becomes the position that SetPosition reads.
                        dialogs.Add(new Dialog(new List<string>() { keyStartTxt }, i, localizationItem.GetCharacterInfo(keyCharInfo)));
                        i++;

                    } while (localizationItem.KeyEnabled("start_txt_level0" + Player.I.CurrentLevel.ToString() + "_0" + i.ToString() + string.Empty));
                }
                else Close();
            }
            else
            {
                if (localizationItem.KeyEnabled("start_txt_level" + Player.I.CurrentLevel.ToString() + "_0" + i.ToString() + string.Empty))
                {
                    do
                    {
                        string keyStartTxt = "start_txt_level" + Player.I.CurrentLevel.ToString() + "_0" + i.ToString() + string.Empty;
                        string keyCharInfo = "char_info_level" + Player.I.CurrentLevel.ToString() + "_0" + i.ToString() + string.Empty;
                        dialogs.Add(new Dialog(new List<string>() { keyStartTxt }, i, localizationItem.GetCharacterInfo(keyCharInfo)));
                        i++;

                    } while (localizationItem.KeyEnabled("start_txt_level" + Player.I.CurrentLevel.ToString() + "_0" + i.ToString() + string.Empty));
                }
                else Close();
            }
        }

        /// <summary>
        /// Hides the base class Next. Shows the current line and advances, or closes once every
        /// line has been shown.
        /// </summary>
        public void Next()
        {
            if (enabledDialog)
            {
                if (indexDialog < dialogs.Count)
                {
                    ShowDialog(indexDialog);
                    indexDialog++;
                }
                else
                {
                    Close();
                }
            }
        }

        private void ShowDialog(int index)
        {
            // All panels are hidden first, so only the panels that this line lists are visible.
            for (int i = 0; i < dialogPanels.Count; i++) {
                dialogPanels[i].SetActive(false);
            }

            for (int i = 0; i < dialogs[index].panelsactive.Count; i++) {
                // The line's panel list and its localisation list are paired by position, so both
                // need the same length.
                dialogPanels[dialogs[index].panelsactive[i]].SetActive(true);

                dialogPanels[dialogs[index].panelsactive[i]].transform.GetChild(5).GetComponent<LocalizationItem>()
                    .ChangeText(dialogs[index].localisation[i]);

                dialogPanels[dialogs[index].panelsactive[i]].transform.GetChild(5).GetComponent<LocalizationItem>()
                    .GetCharacterInfo(dialogs[index].localisation[i]);
            }

            // Only the first panel is moved and given a speaker, whatever panels the line uses.
            SetPosition(dialogs[index].position);

            SetCharacter(dialogs[index].character);
        }

        public void Close()
        {
            // Hides any page of the base class and releases the timer pause.
            HideCurrent();

            enabledDialog = false;
            clickZONE.SetActive(false);

            for (int i = 0; i < dialogPanels.Count; i++)
            {
                dialogPanels[i].SetActive(false);
            }
            enabledDialog = false;
            clickZONE.SetActive(false);
            // Opening StartMessage is the last step of every close, including the case with no
            // dialog lines.
            GameGUIManager.Instance.windowManager.ShowWnd("StartMessage", true, false, false);
        }

        private void Update()
        {
            // Keeps the click zone hidden after a close, even if something else turns it on.
            if (!enabledDialog && clickZONE.active)
            {
                clickZONE.SetActive(false);
            }
        }

        /// <summary>
        /// Odd numbers give the left layout and even numbers the right, so with lines numbered from
        /// 1 the first speaker is on the left and the sides alternate. The vectors place the
        /// portrait (child 0), the name label (child 1) and the text (child 5) for each side.
        /// </summary>
        private void SetPosition(int number)
        {
            char side;

            if (number % 2 == 0)
            {
                side = 'r';
            }
            else
            {
                side = 'l';
            }

            if (side == 'l')
            {
                dialogPanels[0].transform.GetChild(0).transform.localPosition = new Vector3(-928.597f, -196.902f, -2);
                dialogPanels[0].transform.GetChild(1).transform.localPosition = new Vector3(-459, 126, -2);
                dialogPanels[0].transform.GetChild(5).transform.localPosition = new Vector3(-89.7900f, -7, -2);
            }
            if (side == 'r')
            {
                dialogPanels[0].transform.GetChild(0).transform.localPosition = new Vector3(423.7791f, -189.407f, -2);
                dialogPanels[0].transform.GetChild(1).transform.localPosition = new Vector3(-133, 126, -2);
                dialogPanels[0].transform.GetChild(5).transform.localPosition = new Vector3(-391.8860f, -7, -2);
            }
        }

        private void SetCharacter(string chr)
        {
            // Child 0 holds the portrait sprite and child 1 the name label.
            tk2dSprite chara = dialogPanels[0].transform.GetChild(0).GetComponent<tk2dSprite>();
            LocalizationItem charName = dialogPanels[0].transform.GetChild(1).GetComponent<LocalizationItem>();

            // Each known character name maps to a sprite name and a name key; any other name
            // leaves the previous portrait and name in place.
            switch (chr)
            {
                case "Worker":
                    chara.SetSprite("worker");
                    charName.ChangeText("Worker");
                    break;
                case "Qeene_of_gnomes":
                    chara.SetSprite("queen");
                    charName.ChangeText("Qeene_of_gnomes");
                    break;
                case "Neptyn":
                    chara.SetSprite("neptyn");
                    charName.ChangeText("Neptyn");
                    break;
                case "Queen_harpies":
                    chara.SetSprite("harpiee");
                    charName.ChangeText("Queen_harpies");
                    break;
                case "Whitch":
                    chara.SetSprite("which");
                    charName.ChangeText("Whitch");
                    break;
            }
        }

        /// <summary>
        /// One dialog line: the localisation keys for the panels listed in panelsactive, a position
        /// used for the left or right layout, and a speaker name.
        /// </summary>
        public class Dialog
        {
            public int Numb;
            public List<string> localisation;
            public int position;
            public List<int> panelsactive = new List<int>();
            public string character = "worker";

            public Dialog(int numb, List<string> loc, List<int> panelact)
            {
                Numb = numb;
                localisation = loc;
                panelsactive = panelact;
            }

            /// <summary>
            /// Used by LoadDialogs: a single key, shown on panel 0.
            /// </summary>
            public Dialog(List<string> loc, int p, string ch)
            {
                Numb = 0;
                localisation = loc;
                panelsactive = new List<int>() { 0 };
                position = p;
                character = ch;
            }
        }
    }
}
