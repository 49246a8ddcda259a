namespace TimeManagerEngine
{
    /// <summary>The hint panel of InfoPanelManager: a CollectionPanelDescritpion.</summary>
    public class InfoPanel : CollectionPanelDescritpion {}
}
