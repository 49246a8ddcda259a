using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine.Host.Scenes
{
    /// <summary>
    /// A scene's window manager with its backdrop and the scene's wqSingleWindowManager, and the
    /// windows it registers: each window is an inactive object named as the code opens it, added to
    /// the manager's windows array in the order it is made (ChangeWndTo compares those indices).
    /// </summary>
    public sealed class Windows
    {
        public readonly GameObject Root;
        public readonly wqWindowManager Manager;
        private readonly List<wqWindow> list = new List<wqWindow>();

        public Windows(GameObject parent)
        {
            Root = SceneKit.Obj("Windows", parent);
            tk2dSprite shadow = SceneKit.Shadow("WindowShadow", Root, "window_shadow");
            shadow.gameObject.AddComponent<BoxCollider>();
            Manager = Root.AddComponent<wqWindowManager>();
            Manager.shadow = shadow.gameObject;
            SceneKit.Set(Manager, "windows", list.ToArray());
            Root.AddComponent<wqSingleWindowManager>().wndManager = Manager;
        }

        public T Add<T>(string name, string title) where T : wqWindow
        {
            GameObject go = SceneKit.Obj(name, Root, 0, 0, false);
            T window = go.AddComponent<T>();
            if (title != null)
            {
                SceneKit.Text(name + "Title", go, title, 0, 250);
            }
            list.Add(window);
            SceneKit.Set(Manager, "windows", list.ToArray());
            return window;
        }
    }
}
