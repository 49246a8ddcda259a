/*
 * Prints a text picture of the current scene. Print stores the main camera's left and right world
 * edges in static fields, writes a header with the scene name and time, then walks every root
 * depth first. Describe turns one object's components into parts joined by two spaces. The walk
 * checks the camera edges and adds indentation only for objects whose description is not empty.
 * Print must set the two edge fields before the recursive walk reads them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TimeManagerEngine.Host.Scenes;

namespace TimeManagerEngine.Host
{
    /// <summary>
    /// Prints what a person would see: the loaded scene, then each shown object that has something
    /// visible (text, sprite, image, slider, toggle, input, animator state) or a clip that it plays
    /// (the AudioManager's sounds left out), indented under the shown objects above it,
    /// with the names to click ([click: X]) or set ([set: X]). Objects with nothing visible are left
    /// out but their children are not; a visible object left or right of what the main camera sees
    /// is left out with its children.
    /// </summary>
    public static class ScreenPrinter
    {
        /// <summary>
        /// These hold the world x of the main camera's left and right edges, set anew by each Print
        /// call. Without a main camera they span every float, so nothing is cut.
        /// </summary>
        private static float left;
        private static float right;

        public static void Print(TextWriter output)
        {
            Dictionary<GameObject, string> names = Controls.Names();
            Camera camera = Camera.main;
            // Viewport (0,0) and (1,1) are the view's bottom-left and top-right corners, so their
            // world x values are the visible horizontal edges.
            left = camera != null ? camera.ViewportToWorldPoint(Vector3.zero).x : float.MinValue;
            right = camera != null ? camera.ViewportToWorldPoint(Vector3.one).x : float.MaxValue;
            output.WriteLine("== " + Application.loadedLevelName + " (t=" + Number(Time.time) + "s) ==");
            foreach (GameObject root in EngineHost.RootObjects())
            {
                // Roots start at depth 1, which gives two spaces of indentation.
                Print(root, 1, names, output);
            }
        }

        private static void Print(GameObject go, int depth, Dictionary<GameObject, string> names, TextWriter output)
        {
            // Checking activeSelf alone is enough, because the walk never goes below an inactive
            // parent.
            if (!go.activeSelf)
            {
                return;
            }
            string line = Describe(go, names);
            if (line.Length > 0)
            {
                // Only the object's pivot x is tested. An object that is partly on screen but has
                // its pivot outside is dropped along with all its children. An object with no
                // description is never cut, wherever it is.
                float x = go.transform.position.x;
                if (x < left || x > right)
                {
                    return;
                }
                output.WriteLine(new string(' ', 2 * depth) + line);
                // Children of a printed object are indented one step further. Children of an
                // object with no description keep its depth, so they line up under the nearest
                // printed ancestor.
                depth++;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Print(go.transform.GetChild(i).gameObject, depth, names, output);
            }
        }

        private static string Describe(GameObject go, Dictionary<GameObject, string> names)
        {
            List<string> parts = new List<string>();
            Renderer renderer = go.GetComponent<Renderer>();
            // An object without a Renderer counts as drawn, so its text and sprite checks depend
            // only on their own values.
            bool drawn = renderer == null || renderer.enabled;

            tk2dTextMesh textMesh = go.GetComponent<tk2dTextMesh>();
            // Text that is empty or fully transparent adds nothing.
            if (drawn && textMesh != null && !string.IsNullOrEmpty(textMesh.text) && textMesh.color.a > 0)
            {
                parts.Add(Quote(textMesh.text));
            }
            tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
            if (drawn && sprite != null && sprite.CurrentSprite != null && sprite.color.a > 0)
            {
                // An alpha below 1 is printed, so a sprite at alpha 0.5 shows as "sprite name
                // alpha 0.5".
                parts.Add("sprite " + sprite.CurrentSprite.name + (sprite.color.a < 1 ? " alpha " + Number(sprite.color.a) : ""));
            }
            // A plain renderer texture is reported only when neither a tk2d text nor a tk2d sprite
            // is on the object. A texture with no name falls back to the object's name.
            if (textMesh == null && sprite == null && renderer != null && renderer.enabled && renderer.material.mainTexture != null)
            {
                string textureName = renderer.material.mainTexture.name;
                parts.Add("texture " + (string.IsNullOrEmpty(textureName) ? go.name : textureName));
            }
            Text text = go.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                parts.Add(Quote(text.text));
            }
            Image image = go.GetComponent<Image>();
            if (image != null && image.sprite != null)
            {
                // A fillAmount below 1 is printed, so 0.25 shows as "filled 0.25".
                parts.Add("image " + image.sprite.name + (image.fillAmount < 1 ? " filled " + Number(image.fillAmount) : ""));
            }
            RawImage rawImage = go.GetComponent<RawImage>();
            if (rawImage != null && rawImage.texture != null)
            {
                parts.Add("image " + rawImage.texture.name);
            }
            tk2dUIProgressBar progressBar = go.GetComponent<tk2dUIProgressBar>();
            if (progressBar != null)
            {
                parts.Add("bar " + Number(progressBar.Value));
            }
            tk2dUIScrollbar scrollbar = go.GetComponent<tk2dUIScrollbar>();
            if (scrollbar != null)
            {
                parts.Add("slider " + Number(scrollbar.Value));
            }
            tk2dUIToggleButton toggle = go.GetComponent<tk2dUIToggleButton>();
            if (toggle != null)
            {
                parts.Add(toggle.IsOn ? "[x]" : "[ ]");
            }
            tk2dSpriteButton spriteButton = go.GetComponent<tk2dSpriteButton>();
            // The Default and kNormal states print nothing; any other state is shown by its enum
            // name.
            if (spriteButton != null && spriteButton.ButtonState != tk2dSpriteButton.eButtonState.Default && spriteButton.ButtonState != tk2dSpriteButton.eButtonState.kNormal)
            {
                parts.Add("(" + spriteButton.ButtonState + ")");
            }
            tk2dUITextInput input = go.GetComponent<tk2dUITextInput>();
            if (input != null)
            {
                parts.Add("input " + Quote(input.Text));
            }
            // GetComponent returns only the first AudioSource, which is why an AudioManager's
            // later sound sources never appear.
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying)
            {
                // The AudioManager's first source is its music (DoAwake makes it before the sounds').
                parts.Add(go.GetComponent<AudioManager>() == null ? "playing " + audio.clip.name : "music " + audio.clip.name + " volume " + Number(audio.volume));
            }
            Animator animator = go.GetComponent<Animator>();
            if (animator != null)
            {
                AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
                // Every name in SceneKit.AnimatorStates is tested against layer 0's current state,
                // and each name that matches adds its own part.
                foreach (string stateName in SceneKit.AnimatorStates)
                {
                    if (state.IsName(stateName))
                    {
                        parts.Add("(" + stateName + ")");
                    }
                }
            }

            string name;
            // Only objects that Controls.Names named get a control tag. Being settable takes
            // priority over clickable, and a disabled Collider marks the click as disabled.
            if (names.TryGetValue(go, out name))
            {
                Collider collider = go.GetComponent<Collider>();
                if (Controls.IsSettable(go))
                {
                    parts.Add("[set: " + name + "]");
                }
                else if (collider != null && !collider.enabled)
                {
                    parts.Add("[click: " + name + ", disabled]");
                }
                else
                {
                    parts.Add("[click: " + name + "]");
                }
            }
            // An empty parts list gives an empty string, which Print reads as nothing to show.
            return string.Join("  ", parts);
        }

        private static string Quote(string text)
        {
            // Newlines become a literal \n, so each object stays on one output line.
            return "\"" + text.Replace("\n", "\\n") + "\"";
        }

        private static string Number(float value)
        {
            // The invariant culture with "0.##" gives a dot and at most two decimals: 0.333 prints
            // as 0.33 and 1 prints as 1.
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
