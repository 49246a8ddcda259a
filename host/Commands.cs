using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine.Host
{
    /// <summary>
    /// The typed commands, one a line: click X, press X, wait S, set X V, screen, quit. Each is echoed as
    /// "> command" and followed by one frame; the run ends at quit, at the end of input, or when the
    /// game quits.
    /// </summary>
    public static class Commands
    {
        public const string Help = "commands: click X, press X, wait S, set X V, screen, quit";

        /// <summary>The item that press holds down until a command other than screen or wait.</summary>
        private static tk2dUIItem pressed;

        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                output.WriteLine("> " + line);
                if (!Execute(line, output))
                {
                    break;
                }
                EngineHost.Step();
            }
        }

        /// <summary>Runs one command; false for quit.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            string verb = First(line, out string rest);
            if (pressed != null && verb != "screen" && verb != "wait")
            {
                Send(pressed, pressed.SendMessageOnUpMethodName);
                pressed = null;
            }
            switch (verb)
            {
                case "quit":
                    return false;
                case "click":
                    Click(rest, output);
                    break;
                case "press":
                    Press(rest, output);
                    break;
                case "wait":
                    if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    {
                        EngineHost.Run(seconds);
                    }
                    else
                    {
                        output.WriteLine("wait takes seconds, e.g. wait 1.5");
                    }
                    break;
                case "set":
                    string name = First(rest, out string value);
                    Set(name, value, output);
                    break;
                case "screen":
                    ScreenPrinter.Print(output);
                    break;
                default:
                    output.WriteLine(Help);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Clicks as a pointer would: nothing happens on an object that is not shown, on a disabled
        /// collider, on a tk2d item while the tk2d UI manager is switched off or the level's UI
        /// blocker is up in front of it, or behind a window's backdrop.
        /// </summary>
        private static void Click(string name, TextWriter output)
        {
            GameObject go = Clickable(name, output);
            if (go == null)
            {
                return;
            }
            tk2dUIItem item = go.GetComponent<tk2dUIItem>();
            if (item != null)
            {
                item.SimulateClick();
            }
            else
            {
                go.GetComponent<Button>().onClick.Invoke();
            }
        }

        /// <summary>
        /// Holds the pointer down on a tk2d item (its Down message, e.g. a tooltip shows); the next
        /// command other than screen or wait releases it (its Up message).
        /// </summary>
        private static void Press(string name, TextWriter output)
        {
            GameObject go = Clickable(name, output);
            tk2dUIItem item = go == null ? null : go.GetComponent<tk2dUIItem>();
            if (item != null)
            {
                Send(item, item.SendMessageOnDownMethodName);
                pressed = item;
            }
        }

        private static void Send(tk2dUIItem item, string method)
        {
            if (item != null && item.sendMessageTarget != null && !string.IsNullOrEmpty(method))
            {
                item.sendMessageTarget.SendMessage(method, item, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>The control named name when a pointer can reach it now, else null (and why).</summary>
        private static GameObject Clickable(string name, TextWriter output)
        {
            GameObject go = Controls.Find(name);
            if (go == null || !Controls.IsClickable(go))
            {
                output.WriteLine("nothing to click named " + name);
                return null;
            }
            Collider collider = go.GetComponent<Collider>();
            tk2dUIItem item = go.GetComponent<tk2dUIItem>();
            if (!go.activeInHierarchy || (collider != null && !collider.enabled)
                || (item != null && tk2dUIManager.Instance__NoCreate != null && !tk2dUIManager.Instance__NoCreate.enabled)
                || (item != null && UnderBlocker(go)) || UnderBackdrop(go))
            {
                output.WriteLine("(" + name + " takes no click now)");
                return null;
            }
            return go;
        }

        /// <summary>
        /// True when the level's UI blocker (GameGUIManager.uiBlocker) is up in front of the item
        /// at its position: tk2d gives a press to the nearest collider under the pointer, so the
        /// blocker takes the clicks of the map and the HUD behind it, while the tutorial and dialog
        /// steps stand in front of it. Windows are stacked over the level's GUI by their manager.
        /// </summary>
        private static bool UnderBlocker(GameObject go)
        {
            if (!wqLocalSingletonBehaviour<GameGUIManager>.Inited || go.GetComponentInParent<wqWindow>() != null)
            {
                return false;
            }
            GameObject blocker = GameGUIManager.I.uiBlocker;
            if (blocker == null || !blocker.activeInHierarchy)
            {
                return false;
            }
            Vector3 position = go.transform.position;
            foreach (RaycastHit hit in Physics.RaycastAll(new Ray(new Vector3(position.x, position.y, -100000f), Vector3.forward)))
            {
                if (hit.collider.gameObject == go)
                {
                    return false;
                }
                if (hit.collider.gameObject == blocker)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when a window's backdrop (a window manager's shadow) is up and the control is in no
        /// shown window: the backdrop spans the screen in front of the scene, so it takes the clicks
        /// of what lies behind it.
        /// </summary>
        private static bool UnderBackdrop(GameObject go)
        {
            if (go.GetComponentInParent<wqWindow>() != null)
            {
                return false;
            }
            foreach (wqWindowManager manager in Object.FindObjectsOfType<wqWindowManager>())
            {
                if (manager.shadow != null && manager.shadow.activeInHierarchy)
                {
                    return true;
                }
            }
            return false;
        }

        private static void Set(string name, string value, TextWriter output)
        {
            GameObject go = Controls.Find(name);
            if (go == null || !Controls.IsSettable(go))
            {
                output.WriteLine("nothing to set named " + name);
                return;
            }
            if (!go.activeInHierarchy)
            {
                output.WriteLine("(" + name + " is not shown)");
                return;
            }
            tk2dUIScrollbar scrollbar = go.GetComponent<tk2dUIScrollbar>();
            if (scrollbar == null)
            {
                go.GetComponent<tk2dUITextInput>().Text = value;
            }
            else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
            {
                scrollbar.Value = number;
            }
            else
            {
                output.WriteLine("a slider takes a value from 0 to 1");
            }
        }

        private static string First(string text, out string rest)
        {
            int space = text.IndexOf(' ');
            rest = space < 0 ? "" : text.Substring(space + 1).Trim();
            return space < 0 ? text : text.Substring(0, space);
        }
    }
}
