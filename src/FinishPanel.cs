namespace TimeManagerEngine
{
    /// <summary>
    /// The level result window. AchievementElement only refers to it for now; its content and
    /// behaviour are still to be written.
    /// </summary>
    public class FinishPanel : wqWindowCustomClip
    {
    }
}
