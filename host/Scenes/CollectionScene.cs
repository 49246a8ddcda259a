/*
 * Builds the collection scene between SceneKit.Begin and End. One loop over ItemSprites makes two
 * things for each collectible. The first is a clickable sprite in the room that calls a
 * CollectionInfoPanel method. The second is a pressable entry on the main panel. Both sets are
 * then handed to CollectionManager, which sits on the same object as CollectionSceneManager. The
 * info backs and the press description panel are created hidden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine.Host.Scenes
{
    /// <summary>
    /// The collection scene ("Collection", entered from the map): the fourteen collectibles in the
    /// room, each with its info panel, and the list of them on the main panel with a tooltip while
    /// pressed. Locked ones are hidden by CollectionManager.
    /// </summary>
    public static class CollectionScene
    {
        public const string Name = "Collection";

        /// <summary>Atlas sprite of each collectible, in collection id order (Res_coll_anchor first).</summary>
        private static readonly string[] ItemSprites =
        {
            "anchor", "crystal_ball", "figurine_of_the_gnome", "fortification_book", "harpy_helmet",
            "kraken_tentacle", "magic_coral", "magic_wand", "shark_jaws", "standard_of_victory",
            "troll_club", "troll_chief_crown", "troll_shield", "wizard's_hat",
        };

        /// <summary>
        /// The CollectionInfoPanel.ShowInfo_itemN that tells of each collectible, in collection id
        /// order: the methods follow the ids only from the sixth collectible on.
        /// </summary>
        private static readonly int[] InfoMethods = { 3, 1, 0, 4, 2, 5, 6, 7, 8, 9, 10, 11, 12, 13 };

        /// <summary>
        /// CollectionSceneManager scales the main panel by 67 on a wide screen (51 on a narrower one),
        /// so its entries are placed in those small units.
        /// </summary>
        private const float PanelScale = 67f;

        public static void Build()
        {
            SceneKit.Begin();
            GameObject ui = SceneKit.Obj(Name);
            SceneKit.Sprite("Background", ui, "collection_background");
            CollectionSceneManager sceneManager = SceneKit.Obj("CollectionSceneManager", ui).AddComponent<CollectionSceneManager>();
            CollectionManager collectionManager = sceneManager.gameObject.AddComponent<CollectionManager>();

            GameObject infoObject = SceneKit.Obj("CollectionInfoPanel", ui);
            CollectionInfoPanel info = infoObject.AddComponent<CollectionInfoPanel>();
            info.bigsizeList = new List<GameObject>();
            info.mediumsizeList = new List<GameObject>();
            info.standartizeList = new List<GameObject>();
            // Two backs of each size are made, all inactive; showing one is left to
            // CollectionInfoPanel.
            for (int i = 0; i < 2; i++)
            {
                info.bigsizeList.Add(SceneKit.Sprite("BigBack" + i, infoObject, "info_back_big_" + i, 0, 0, false).gameObject);
                info.mediumsizeList.Add(SceneKit.Sprite("MediumBack" + i, infoObject, "info_back_medium_" + i, 0, 0, false).gameObject);
                info.standartizeList.Add(SceneKit.Sprite("StandardBack" + i, infoObject, "info_back_" + i, 0, 0, false).gameObject);
            }
            // The title and description are LocalizationItems set by field name, placed at y 40
            // and 3.
            SceneKit.Set(info, "Title", SceneKit.Text("InfoTitle", infoObject, "", 0, 40).gameObject.AddComponent<LocalizationItem>());
            SceneKit.Set(info, "Description", SceneKit.Text("InfoDescription", infoObject, "", 0, 3).gameObject.AddComponent<LocalizationItem>());

            GameObject room = SceneKit.Obj("CollectionObjects", ui, 0, 100);
            GameObject mainPanel = SceneKit.Obj("MainPanel", ui, 0, -250);
            Transform[] anchors = new Transform[ItemSprites.Length];
            List<Transform> entries = new List<Transform>();
            for (int i = 0; i < ItemSprites.Length; i++)
            {
                // ObjectType values from Res_coll_anchor must run consecutively in ItemSprites
                // order, because the type is found by adding the index.
                ObjectType type = ObjectType.Res_coll_anchor + i;
                // Item i calls ShowInfo_item plus InfoMethods[i], so the anchor (i = 0) calls
                // ShowInfo_item3 and the crystal ball calls ShowInfo_item1. The room grid has
                // seven items per row, x from -420 to 360 in steps of 130, with y 100 and then
                // -50.
                tk2dUIItem item = SceneKit.Button("Item_" + ItemSprites[i], room, null, info, "ShowInfo_item" + InfoMethods[i], -420 + 130 * (i % 7), 100 - 150 * (i / 7));
                // Room sprites use the "coll_" prefix, while the panel entries use the plain name.
                item.gameObject.AddComponent<tk2dSprite>().SetSprite(SceneKit.Atlas, "coll_" + ItemSprites[i]);
                CollectionItem collectionItem = item.gameObject.AddComponent<CollectionItem>();
                // The id is the same index used by ItemSprites and InfoMethods.
                SceneKit.Set(collectionItem, "id", i);
                SceneKit.Set(collectionItem, "itname", type.ToString());
                anchors[i] = item.transform;

                // Entries are spaced 65 apart, from -420 for i = 0 to 425 for i = 13, and then
                // divided by PanelScale. For example, i = 0 gives about -6.27, which the panel's
                // scale of 67 brings back to -420.
                GameObject entry = SceneKit.Obj("Entry_" + ItemSprites[i], mainPanel, (-420 + 65 * i) / PanelScale, 0);
                CollectionElement element = entry.AddComponent<CollectionElement>();
                element.objType = type;
                element.collectAtlas = SceneKit.Atlas;
                element.collectSprite = entry.AddComponent<tk2dSprite>();
                element.collectSprite.SetSprite(SceneKit.Atlas, ItemSprites[i]);
                // The collider and the tk2dUIItem make the entry pressable. Its down and up
                // messages go to the entry itself, so the description shows only while the entry
                // is held.
                entry.AddComponent<BoxCollider>();
                tk2dUIItem press = entry.AddComponent<tk2dUIItem>();
                press.sendMessageTarget = entry;
                press.SendMessageOnDownMethodName = "OnButtonAchievement_Down";
                press.SendMessageOnUpMethodName = "OnButtonAchievement_Up";
                entries.Add(entry.transform);
            }
            info.objects = anchors;
            SceneKit.Set(collectionManager, "objectscollection", room);
            // The items list starts empty; only the room object and the entry transforms are
            // filled here.
            SceneKit.Set(collectionManager, "items", new List<CollectionItem>());
            SceneKit.Set(collectionManager, "uiitems", entries);

            AchievementDescription description = SceneKit.Obj("ItemDescription", ui).AddComponent<AchievementDescription>();
            // The description panel starts inactive, so nothing shows until an entry is pressed.
            description.panel = SceneKit.Obj("DescriptionPanel", description.gameObject, 0, 0, false);
            description.titleLabel = SceneKit.Text("DescriptionTitle", description.panel, "", 0, 30);
            description.bodyLabel = SceneKit.Text("DescriptionBody", description.panel, "", 0, -10);

            SceneKit.Button("MenuButton", ui, "Menu", sceneManager, "MoveToMainMenu", -300, -330);
            SceneKit.Button("MapButton", ui, "Map", sceneManager, "MoveToMetaMap", 300, -330);
            SceneKit.Set(sceneManager, "collectionManager", collectionManager);
            SceneKit.Set(sceneManager, "shadowScene", SceneKit.Shadow("ShadowScene", ui));
            sceneManager.MainPanel = mainPanel.transform;
            SceneKit.End();
        }
    }
}
