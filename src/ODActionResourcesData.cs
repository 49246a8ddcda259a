using System.Collections.Generic;

namespace TimeManagerEngine
{
    /// <summary>
    /// One table of the config: a row per action.
    /// </summary>
    public class ODActionResourcesData
    {
        public List<ODActionResources> actions_resources = new List<ODActionResources>();
    }
}
