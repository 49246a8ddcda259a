using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Build-wide switches and texts, set in the inspector and kept for the whole run.
    /// </summary>
    public class ProjectSettings : wqGlobalSingletonBehaviour<ProjectSettings>
    {
        /// <summary>
        /// Off hides the trophy button and stops trophies being earned.
        /// </summary>
        public bool isTrophiesEnabled = true;

        public string copyright = "\u00A9 2024. All rights reserved.";

        /// <summary>
        /// The custom cursor the settings panel can turn on; null keeps the system cursor.
        /// </summary>
        public Texture2D cursorTexture;

        public bool showLocalizedGameName = true;

        /// <summary>
        /// On hard difficulty every star time limit is this much lower, in timer units.
        /// </summary>
        public int complexityHardDelta = 10;
    }
}
