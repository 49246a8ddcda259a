namespace TimeManagerEngine
{
    /// <summary>
    /// The action table of Config/config.tsv: what each action costs (with its time) and what it
    /// gives.
    /// </summary>
    public class ConfigData
    {
        public ODActionResourcesData costs;
        public ODActionResourcesData gives;
    }
}
