/*
 * Resource kinds as enum values numbered from 0 in declaration order, ending with a count marker.
 */
namespace TimeManagerEngine
{
    public enum ResourceType
    {
        Res_Food,
        Res_Wood,
        Res_Stone,
        Res_Gem,
        Res_Worker,
        Res_Fireman,
        Res_Wizard,
        Res_Humorist,
        Res_table,
        Res_octopus,
        Res_obelus,
        Res_gapr,
        Res_crystalr,
        Res_Healer,
        /// <summary>
        /// The Res_coll_ members run in order from 14 to 27.
        /// </summary>
        Res_coll_anchor,
        Res_coll_crystal_ball,
        Res_coll_figurinegnome,
        Res_coll_fortification_book,
        Res_coll_harpy_helmet,
        Res_coll_kraken_tentacle,
        Res_coll_magic_coral,
        Res_coll_magic_wand,
        Res_coll_shark_jaws,
        Res_coll_standardvictory,
        Res_coll_troll_club,
        Res_coll_troll_crown,
        Res_coll_troll_shield,
        Res_coll_wizards_hat,
        /// <summary>
        /// Last member, so its value, 28, equals the count of members before it; inserting a member
        /// earlier shifts it and every later value.
        /// </summary>
        Res_MaxIndex,
    }
} // namespace 
