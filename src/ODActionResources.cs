namespace TimeManagerEngine
{
    /// <summary>
    /// One config row: name is an ObjectsDataManager.Act_Type_Raw member name (the loader writes
    /// its value into type), time the action's length in game seconds (costs table only), the
    /// rest amounts of resources and units.
    /// </summary>
    public class ODActionResources
    {
        public int type;
        public string name;
        public int time;

        public int food;
        public int wood;
        public int stone;
        public int gem;
        public int worker;
        public int fireman;
        public int wizard;
        public int humorist;
        public int healer;
        public int table;
        public int octopus;
        public int obelus;
        public int gapr;
        public int crystalr;

        public int coll_anchor;
        public int coll_crystal_ball;
        public int coll_figurinegnome;
        public int coll_fortification_book;
        public int coll_harpy_helmet;
        public int coll_kraken_tentacle;
        public int coll_magic_coral;
        public int coll_magic_wand;
        public int coll_shark_jaws;
        public int coll_standardvictory;
        public int coll_troll_club;
        public int coll_troll_crown;
        public int coll_troll_shield;
        public int coll_wizards_hat;
    }
}
