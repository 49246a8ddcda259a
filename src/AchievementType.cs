namespace TimeManagerEngine
{
    /// <summary>
    /// Each value is an index into the player's 15 achievement slots. AchievementManager reads
    /// slot 7 as AllTrophies and writes slot 13 for OctopusHunter, so those two must keep their
    /// places.
    /// </summary>
    public enum AchievementType
    {
        Gardener,
        Worker,
        Builder,
        Gremlin100,
        Humourist,
        Expert01,
        Expert02,
        AllTrophies,
        Expert03,
        Expert04,
        BestoftheBest,
        ClearRoads,
        Miller,
        OctopusHunter,
        Healer,
    }
}
