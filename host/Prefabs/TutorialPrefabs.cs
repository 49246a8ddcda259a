using System.IO;
using Newtonsoft.Json;
using TimeManagerEngine.Host.Scenes;
using UnityEngine;
using static TimeManagerEngine.Host.Prefabs.GamePrefabs;

namespace TimeManagerEngine.Host.Prefabs
{
    /// <summary>
    /// The tutorials of levels 10, 12, 14, 19, 22, 26 and 38. Each direct child of a tutorial is one
    /// step (TutorialImplementation shows them in order); a step is a text and the buttons that send
    /// the tutorial's handlers (their tk2dUIItem is the argument).
    /// </summary>
    internal static class TutorialPrefabs
    {
        private const string OkMethod = "OnActionOKButton_Clicked";
        private const string HideMethod = "OnTutorialButton_ClickedFromHumoristHouse2";

        internal static void Fill(TutorialsManager tutorials)
        {
            SceneKit.Set(tutorials, "implementationsPrefabsDescriptions", new[]
            {
                Description(10, Get("Tutorial10", Tutorial10)),
                Description(12, Get("Tutorial12", Tutorial12)),
                Description(14, Get("Tutorial14", () => Boost<TutorialImplementation14>("Tutorial14", "tutorial_txt_level14_01"))),
                Description(19, Get("Tutorial19", () => Boost<TutorialImplementation19>("Tutorial19", "tutorial_txt_level19_01"))),
                Description(22, Get("Tutorial22", () => Boost<TutorialImplementation22>("Tutorial22", "tutorial_txt_level22_01"))),
                Description(26, Get("Tutorial26", () => Steps<TutorialImplementation26>("Tutorial26",
                    "tutorial_txt_level26_01", "tutorial_txt_level26_02", "tutorial_txt_level26_03"))),
                Description(38, Get("Tutorial38", () => Steps<TutorialImplementation38>("Tutorial38",
                    "tutorial_txt_level38_01", "tutorial_txt_level38_02", "tutorial_txt_level38_03"))),
            });
            PlaceHallButton(tutorials);
        }

        private static TutorialsManager.ImplementationPrefabDescription Description(int level, GameObject prefab)
        {
            return new TutorialsManager.ImplementationPrefabDescription { targetLevel = level, targetPrefab = prefab };
        }

        /// <summary>A step whose text is the string of key (strings.txt).</summary>
        private static GameObject Step(GameObject tutorial, string name, string key)
        {
            GameObject step = Child(tutorial, name);
            SceneKit.Text("Text", step, "", 0, 200).gameObject.AddComponent<LocalizationItem>().stringId = key;
            return step;
        }

        private static T Tutorial<T>(string name) where T : TutorialImplementation
        {
            return Prefab(name).AddComponent<T>();
        }

        /// <summary>
        /// Level 10: a button over the market (the tutorial finds the hall under it and clicks it),
        /// then, when the trade is done, a message whose OK ends the tutorial.
        /// </summary>
        private static GameObject Tutorial10()
        {
            TutorialImplementation10 tutorial = Tutorial<TutorialImplementation10>("Tutorial10");
            GameObject hallStep = Step(tutorial.gameObject, "HallStep", "tutorial_txt_level10_01");
            SceneKit.Button("TutorialHallButton", hallStep, null, tutorial, "OnHallBtn_clicked").GetComponent<BoxCollider>().size = new Vector3(150, 150, 1);
            GameObject doneStep = Step(tutorial.gameObject, "TradeDoneStep", "tutorial_txt_level10_02");
            SceneKit.Button("TutorialOkButton", doneStep, "OK", tutorial, "Next", 0, 100);
            return tutorial.gameObject;
        }

        /// <summary>
        /// The market button stands over the hall of level 10 (as the tutorial is placed 10 in front
        /// of the tutorials manager), where the level file puts it.
        /// </summary>
        private static void PlaceHallButton(TutorialsManager tutorials)
        {
            string path = Path.Combine(Application.streamingAssetsPath, "Levels/level_10.txt");
            if (!File.Exists(path))
            {
                return;
            }
            LDLevel level = JsonConvert.DeserializeObject<LDLevel>(File.ReadAllText(path));
            LDObject hall = level.objects.Find(o => GameConsts.UpdateObjType(o.type) == (int)ObjectType.Obj_Hall);
            if (hall == null)
            {
                return;
            }
            Transform button = Get("Tutorial10", Tutorial10).transform.Find("HallStep/TutorialHallButton");
            Vector3 manager = tutorials.transform.position;
            button.localPosition = new Vector3(hall.pos_x - manager.x, hall.pos_y - manager.y, -5);
        }

        /// <summary>
        /// Level 12: when the first gremlin comes, the arrow points at it and the tip (a button whose
        /// click goes through to what is under it) shows; then a message with OK.
        /// </summary>
        private static GameObject Tutorial12()
        {
            TutorialImplementation12 tutorial = Tutorial<TutorialImplementation12>("Tutorial12");
            GameObject gremlinStep = Step(tutorial.gameObject, "GremlinStep", "tutorial_txt_level12_01");
            tk2dUIItem tip = SceneKit.Button("TutorialTip", gremlinStep, "Got it", tutorial, "OnTip_clicked", 0, 100);
            SceneKit.Set(tutorial, "tip", tip.transform);
            SceneKit.Set(tutorial, "arrow", SpriteChild(tip.gameObject, "Arrow", "tutorial_arrow", 0, 60, -1).transform);
            GameObject doneStep = Step(tutorial.gameObject, "GremlinDoneStep", "tutorial_txt_level12_02");
            SceneKit.Button("TutorialOkButton", doneStep, "OK", tutorial, OkMethod, 0, 100);
            return tutorial.gameObject;
        }

        /// <summary>Levels 14, 19, 22: one step, shown while the bonus is ready, with OK.</summary>
        private static GameObject Boost<T>(string name, string key) where T : TutorialImplementation
        {
            T tutorial = Tutorial<T>(name);
            GameObject step = Step(tutorial.gameObject, "BoostStep", key);
            SceneKit.Button("TutorialOkButton", step, "OK", tutorial, OkMethod, 0, 100);
            return tutorial.gameObject;
        }

        /// <summary>Levels 26 and 38: steps that their events bring on, each closed by its OK.</summary>
        private static GameObject Steps<T>(string name, params string[] keys) where T : TutorialImplementation
        {
            T tutorial = Tutorial<T>(name);
            for (int i = 0; i < keys.Length; i++)
            {
                GameObject step = Step(tutorial.gameObject, "Step" + (i + 1), keys[i]);
                SceneKit.Button("TutorialOk" + (i + 1), step, "OK", tutorial, HideMethod, 0, 100);
            }
            return tutorial.gameObject;
        }
    }
}
