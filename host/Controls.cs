/*
 * Gives every clickable or settable control in the loaded hierarchy a unique name, and turns such
 * a name back into its object with Find. Names walks all root objects depth first and starts each
 * name as the object's own name. It then prepends one more parent name to every name that is still
 * shared, until no shared name can grow. Names that are still equal get a "#n" suffix in walk
 * order. Nothing is cached, so every call reflects the hierarchy as it stands.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine.Host
{
    /// <summary>
    /// The objects a person can click (tk2dUIItem, uGUI Button) or set (tk2dUIScrollbar,
    /// tk2dUITextInput), each under a unique name: its object's name, prefixed with as many ancestor
    /// names as it takes to tell it from the others ("SettingsPanel/OkButton"), numbered ("#2") when
    /// even the full path is shared. Inactive ones are named too, so names stay the same while
    /// windows open and close.
    /// </summary>
    public static class Controls
    {
        public static bool IsClickable(GameObject go)
        {
            return go.GetComponent<tk2dUIItem>() != null || go.GetComponent<Button>() != null;
        }

        public static bool IsSettable(GameObject go)
        {
            return go.GetComponent<tk2dUIScrollbar>() != null || go.GetComponent<tk2dUITextInput>() != null;
        }

        public static Dictionary<GameObject, string> Names()
        {
            List<GameObject> controls = new List<GameObject>();
            foreach (GameObject root in EngineHost.RootObjects())
            {
                Collect(root.transform, controls);
            }

            string[] names = controls.Select(go => go.name).ToArray();
            Transform[] named = controls.Select(go => go.transform).ToArray();
            // Each pass lengthens only the shared names, by one ancestor each, and Shared is
            // recomputed on every pass. Example: A/B/Ok, C/B/Ok and D/Ok start as Ok three times,
            // then become B/Ok, B/Ok and D/Ok, then A/B/Ok, C/B/Ok and D/Ok. The loop stops on the
            // first pass in which no shared name has a parent left.
            while (true)
            {
                HashSet<string> shared = Shared(names);
                bool longer = false;
                for (int i = 0; i < names.Length; i++)
                {
                    if (shared.Contains(names[i]) && named[i].parent != null)
                    {
                        named[i] = named[i].parent;
                        names[i] = named[i].name + "/" + names[i];
                        longer = true;
                    }
                }
                if (!longer)
                {
                    break;
                }
            }

            HashSet<string> stillShared = Shared(names);
            Dictionary<string, int> counts = new Dictionary<string, int>();
            Dictionary<GameObject, string> result = new Dictionary<GameObject, string>();
            // The counter is kept per name in walk order, so two parentless controls both named Ok
            // become Ok#1 and Ok#2.
            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i];
                if (stillShared.Contains(name))
                {
                    int count;
                    counts.TryGetValue(name, out count);
                    counts[name] = ++count;
                    name += "#" + count;
                }
                result[controls[i]] = name;
            }
            return result;
        }

        /// <summary>
        /// Rebuilds every name on each call, then returns the first control with that name, or null
        /// when none matches.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (KeyValuePair<GameObject, string> control in Names())
            {
                if (control.Value == name)
                {
                    return control.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// A pre-order walk: a control is added before its children, and that order fixes the "#n"
        /// numbers. Children are reached through the transform itself.
        /// </summary>
        private static void Collect(Transform transform, List<GameObject> controls)
        {
            if (IsClickable(transform.gameObject) || IsSettable(transform.gameObject))
            {
                controls.Add(transform.gameObject);
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                Collect(transform.GetChild(i), controls);
            }
        }

        /// <summary>
        /// Returns each name that occurs more than once in the array.
        /// </summary>
        private static HashSet<string> Shared(string[] names)
        {
            return new HashSet<string>(names.GroupBy(name => name).Where(group => group.Count() > 1).Select(group => group.Key));
        }
    }
}
