using TimeManagerEngine.Host.Scenes;
using UnityEngine;
using static TimeManagerEngine.Host.Prefabs.GamePrefabs;

namespace TimeManagerEngine.Host.Prefabs
{
    /// <summary>
    /// The level's dialog (DialogsManager takes the entry of level 1 for every level). Its one page
    /// holds the panel that DialogImplementation01 fills (child 0 the portrait, 1 the speaker's
    /// name, 5 the line; DialogsManager.DialogIsActive reads the panel as child 0 of the page), the
    /// click zone that shows the next line, and a button that closes the dialog.
    /// </summary>
    internal static class DialogPrefabs
    {
        internal static void Fill(DialogsManager dialogs)
        {
            DialogsManager.ImplementationPrefabDescription description = new DialogsManager.ImplementationPrefabDescription
            {
                targetLevel = 1,
                targetPrefab = Get("Dialog", Dialog),
            };
            SceneKit.Set(dialogs, "implementationsPrefabsDescriptions", new[] { description });
        }

        private static GameObject Dialog()
        {
            GameObject go = Prefab("Dialog");
            DialogImplementation01 dialog = go.AddComponent<DialogImplementation01>();
            GameObject page = Child(go, "Page");
            GameObject panel = Child(page, "Panel", 0, -250, -1);
            SpriteChild(panel, "Portrait", "worker", -450, 0, -2);
            Line(panel, "Name", 0, 120);
            SpriteChild(panel, "Frame", "dialog_frame");
            SpriteChild(panel, "NameFrame", "dialog_name_frame", 0, 120, -1);
            SpriteChild(panel, "NextArrow", "dialog_next", 400, -80, -1);
            Line(panel, "Line", 0, 0);
            dialog.dialogPanels.Add(panel);
            dialog.clickZONE = SceneKit.Button("DialogClickZone", page, null, dialog, "Next", 0, -250).gameObject;
            dialog.clickZONE.GetComponent<BoxCollider>().size = new Vector3(1024, 300, 1);
            SceneKit.Button("DialogSkipButton", page, "Skip", dialog, "Close", 450, -100);
            return go;
        }

        private static void Line(GameObject panel, string name, float x, float y)
        {
            SceneKit.Text(name, panel, "", x, y).gameObject.AddComponent<LocalizationItem>();
        }
    }
}
