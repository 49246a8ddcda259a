/*
 * Builds the three bonus windows of the main menu into the given Windows set. Music and Sketch
 * create their rows and pages from fixed counts. Music wires its buttons to the panel by method
 * name, and Sketch wires them through UButton delegates. Guide fills the panel's five location
 * lists and a flat screenshot array from LocationLevels. It then builds a location list, a
 * thumbnail panel and a full-size panel, and only the location list starts shown. Sketch and Guide
 * return their root objects so MainMenuScene can pass them on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine.Host.Scenes
{
    /// <summary>
    /// The collector's extras that BonusPanel opens in the main menu: soundtrack, sketches and the
    /// level guide.
    /// </summary>
    public static class BonusWindows
    {
        /// <summary>
        /// Sizes both the clip array and the rows in Music. The "track_0" prefix there gives
        /// track_01 to track_06, and gives two-digit names only while this stays below 10.
        /// </summary>
        public const int TrackCount = 6;
        public const int SketchCount = 3;

        /// <summary>Levels per location of the guide, in map order (59 in all).</summary>
        private static readonly int[] LocationLevels = { 13, 12, 12, 12, 10 };

        public static void Music(Windows windows)
        {
            CollectorsMusicPanel panel = windows.Add<CollectorsMusicPanel>("CollectorsMusicPanel", "Soundtrack");
            GameObject go = panel.gameObject;
            panel.AudioPlayer = SceneKit.Obj("TrackPlayer", go, 0, -200).AddComponent<AudioSource>();
            panel.AudioClips = new AudioClip[TrackCount];
            // Tracks count from 1 so that the handler names start at OnTrack1PlayButton_Clicked.
            // Rows sit at y = 200 - 60i, from 140 for track 1 down to -160 for track 6, above the
            // OK button at -250.
            for (int i = 1; i <= TrackCount; i++)
            {
                panel.AudioClips[i - 1] = new AudioClip("track_0" + i, 90f);
                float y = 200 - 60 * i;
                SceneKit.Text("Track" + i, go, "Track " + i, -250, y);
                // The handlers are given as strings, so CollectorsMusicPanel needs a Play, Pause
                // and Download method for every track number.
                SceneKit.Button("Track" + i + "Play", go, "Play", panel, "OnTrack" + i + "PlayButton_Clicked", 0, y);
                SceneKit.Button("Track" + i + "Pause", go, "Pause", panel, "OnTrack" + i + "PauseButton_Clicked", 120, y);
                SceneKit.Button("Track" + i + "Download", go, "Download", panel, "OnTrack" + i + "DownloadButton_Clicked", 260, y);
            }
            SceneKit.Button("MusicOk", go, "OK", panel, "OnButtonOk_Clicked", 0, -250);
        }

        /// <summary>The sketch pages window; returns its object, which MainMenuManager watches.</summary>
        public static GameObject Sketch(Windows windows)
        {
            CollectorsSketchPanel panel = windows.Add<CollectorsSketchPanel>("CollectorsSketchPanel", "Sketches");
            GameObject go = panel.gameObject;
            panel.SketchPanels = new GameObject[SketchCount];
            // Object and sprite names count from 1 (SketchPage1, sketch_1), while SketchPanels is
            // indexed from 0.
            for (int i = 0; i < SketchCount; i++)
            {
                GameObject page = SceneKit.Obj("SketchPage" + (i + 1), go);
                page.AddComponent<Image>().sprite = SceneKit.Image("sketch_" + (i + 1));
                panel.SketchPanels[i] = page;
            }
            panel.PrevButton = SceneKit.UButton("SketchPrev", go, "<", panel.OnButtonPrev_Clicked, -400, 0);
            panel.NextButton = SceneKit.UButton("SketchNext", go, ">", panel.OnButtonNext_Clicked, 400, 0);
            SceneKit.UButton("SketchExit", go, "Close", panel.OnButtonExit_Clicked, 0, -250);
            return go;
        }

        /// <summary>
        /// The guide: a location list, a location's level thumbnails and a full-size screenshot. Returns
        /// its object, which MainMenuManager and BonusPanel watch.
        /// </summary>
        public static GameObject Guide(Windows windows)
        {
            CollectorsGuidePanel panel = windows.Add<CollectorsGuidePanel>("CollectorsGuidePanel", null);
            GameObject go = panel.gameObject;
            go.AddComponent<CanvasScaler>();

            // The panel's own lists are filled in place: locations[k] is panel.loc(k+1).
            List<List<Sprite>> locations = new List<List<Sprite>> { panel.loc1, panel.loc2, panel.loc3, panel.loc4, panel.loc5 };
            List<Sprite> screenshots = new List<Sprite>();
            int maxLevels = 0;
            for (int location = 0; location < LocationLevels.Length; location++)
            {
                for (int i = 0; i < LocationLevels[location]; i++)
                {
                    // Screenshot numbers run on across locations. Location 1 holds level_1 to
                    // level_13, location 2 starts at level_14, and the last is level_59. Each
                    // sprite goes both into the flat Screenshots array and into its location's
                    // list.
                    Sprite screenshot = SceneKit.Image("level_" + (screenshots.Count + 1));
                    screenshots.Add(screenshot);
                    locations[location].Add(screenshot);
                }
                // maxLevels ends at 13, the largest location, and sizes the thumbnail grid below.
                maxLevels = Mathf.Max(maxLevels, LocationLevels[location]);
                // The title ids guide_txt_location_1 to _5 are reused below as the labels of the
                // location buttons.
                panel.locitemTitle.Add("guide_txt_location_" + (location + 1));
            }
            panel.Screenshots = screenshots.ToArray();

            panel.MainPanel = SceneKit.Obj("GuideMainPanel", go);
            SceneKit.Text("GuideTitle", panel.MainPanel, "Guide", 0, 250);
            for (int location = 1; location <= LocationLevels.Length; location++)
            {
                // A copy is made on each pass because the lambda would otherwise capture the
                // single for-loop variable, and every button would call ShowWorld(6).
                int world = location;
                // The buttons sit 200 apart, from x = -400 to 400. Each has an empty caption and
                // gets its text from LocalizationItem.
                GameObject button = SceneKit.UButton("GuideLocation" + world, panel.MainPanel, "", () => panel.ShowWorld(world), -400 + 200 * (world - 1), 0).gameObject;
                button.AddComponent<LocalizationItem>().stringId = panel.locitemTitle[world - 1];
            }
            SceneKit.UButton("GuideClose", panel.MainPanel, "Close", panel.CloseButton, 0, -250);

            // Starts inactive, like the full-size panel below; only the location list shows at
            // first.
            panel.LevelsPanel = SceneKit.Obj("GuideLevelsPanel", go, 0, 0, false);
            GameObject title = SceneKit.Obj("GuideLocationTitle", panel.LevelsPanel, 0, 250);
            title.AddComponent<Text>();
            panel.textTitle = title.AddComponent<LocalizationItem>();
            panel.screenbuttons = new List<GameObject>();
            // One set of 13 thumbnail buttons serves every location, seven to a row. Items 0 to 6
            // sit at y = 120 with x from -360 to 360, and items 7 to 12 at y = -30. The thumbnail
            // images and labels are left empty.
            for (int i = 0; i < maxLevels; i++)
            {
                GameObject button = SceneKit.Obj("GuideLevel" + (i + 1), panel.LevelsPanel, -360 + 120 * (i % 7), 120 - 150 * (i / 7));
                button.AddComponent<Button>();
                SceneKit.Obj("Frame", button).AddComponent<Image>().sprite = SceneKit.Image("guide_frame");
                SceneKit.Obj("Thumbnail", button).AddComponent<Image>();
                SceneKit.Obj("Label", button, 0, -50).AddComponent<Text>();
                panel.screenbuttons.Add(button);
            }
            panel.PrevButton = SceneKit.UButton("GuidePrev", panel.LevelsPanel, "<", panel.OnButtonPrev_Clicked, -450, 0);
            panel.NextButton = SceneKit.UButton("GuideNext", panel.LevelsPanel, ">", panel.OnButtonNext_Clicked, 450, 0);
            SceneKit.UButton("GuideLevelsBack", panel.LevelsPanel, "Back", panel.CloseLevelPanel, 0, -250);

            panel.FullSizePanel = SceneKit.Obj("GuideFullSizePanel", go, 0, 0, false);
            // The full-size screenshot is shown in a RawImage, unlike the thumbnails, which use
            // Image.
            panel.FullSizeInstruction = SceneKit.Obj("Screenshot", panel.FullSizePanel).AddComponent<RawImage>();
            panel.FullSizePrevButton = SceneKit.UButton("GuideFullSizePrev", panel.FullSizePanel, "<", panel.OnFullSizeButtonPrev_Clicked, -450, 0);
            panel.FullSizeNextButton = SceneKit.UButton("GuideFullSizeNext", panel.FullSizePanel, ">", panel.OnFullSizeButtonNext_Clicked, 450, 0);
            SceneKit.UButton("GuideFullSizeBack", panel.FullSizePanel, "Back", panel.CloseFullSizePanel, 0, -250);
            SceneKit.UButton("GuideExit", go, "X", panel.CloseGuidePanel, 450, 250);
            return go;
        }
    }
}
