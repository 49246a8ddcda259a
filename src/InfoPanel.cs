namespace TimeManagerEngine
{
    /// <summary>The hint panel of InfoPanelManager: the first commit's CollectionPanelDescritpion.</summary>
    public class InfoPanel : CollectionPanelDescritpion {}
}
