/*
 * Builds the level map between SceneKit.Begin and SceneKit.End. It lays out a background, a level
 * timer, a grid of level buttons with star sprites, three navigation buttons and the settings
 * window. It then hands the buttons, stars, atlas, window manager and shadow object to the
 * MetaMapManager it created.
 */
using UnityEngine;

namespace TimeManagerEngine.Host.Scenes
{
    /// <summary>
    /// The level map: a button per level with its stars, the way back to the menu, the collection,
    /// and the settings windows.
    /// </summary>
    public static class MetaMapScene
    {
        public static void Build()
        {
            SceneKit.Begin();
            GameObject ui = SceneKit.Obj("MetaMap");
            SceneKit.Sprite("Background", ui, "metamap_background");
            CommonWindows.LevelTimer(ui, false);
            MetaMapManager manager = SceneKit.Obj("MetaMapManager", ui).AddComponent<MetaMapManager>();

            GameObject levels = SceneKit.Obj("Levels", ui);
            tk2dUIItem[] buttons = new tk2dUIItem[Player.MAX_LEVEL];
            tk2dSprite[] stars = new tk2dSprite[Player.MAX_LEVEL];
            for (int i = 0; i < Player.MAX_LEVEL; i++)
            {
                int level = i + 1;
                // Buttons run 11 to a row, 90 apart starting at x = -450, and each row sits 90
                // below the last starting at y = 250. For example, level 12 (i = 11) opens the
                // second row at (-450, 160).
                buttons[i] = SceneKit.Button("Level" + level, levels, level.ToString(), manager, "OnButtonLevel_Clicked", -450 + 90 * (i % 11), 250 - 90 * (i / 11));
                // Every level's stars start as stars_0, placed 30 below the centre of its button.
                stars[i] = SceneKit.Sprite("Stars", buttons[i].gameObject, "stars_0", 0, -30);
            }
            // The manager receives the arrays by field name, with index i holding level i + 1.
            SceneKit.Set(manager, "levelButtons", buttons);
            SceneKit.Set(manager, "levelStars", stars);
            SceneKit.Set(manager, "starsAtlas", SceneKit.Atlas);

            SceneKit.Button("MenuButton", ui, "Menu", manager, "MoveToMainMenu", -300, -320);
            SceneKit.Button("CollectionButton", ui, "Collection", manager, "MoveToCollection", 0, -320);
            SceneKit.Button("SettingsButton", ui, "Settings", manager, "OpenSettingsPanel", 300, -320);

            Windows windows = new Windows(ui);
            CommonWindows.Settings(windows);
            manager.windowManager = windows.Manager;
            SceneKit.Set(manager, "shadowScene", SceneKit.Shadow("ShadowScene", ui));
            SceneKit.End();
        }
    }
}
