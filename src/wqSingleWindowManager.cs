namespace TimeManagerEngine
{
    /// <summary>
    /// Gives panels one scene-wide access to the scene's window manager.
    /// </summary>
    public class wqSingleWindowManager : wqLocalSingletonBehaviour<wqSingleWindowManager>
    {
        public wqWindowManager wndManager;
    }
}
