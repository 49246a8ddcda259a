/*
 * Loads an action table from a .tsv config file in streaming assets and answers cost, reward and
 * duration questions about game objects from it. Start reads the file, through WWW on Android and
 * iOS or File on other platforms, hands the text to ConfigParser, and fills three dictionaries
 * keyed by Act_Type_Raw: costs and times from the costs table, rewards from the gives table. Many
 * getters pass an ObjectType and ActionType to getRawActType, which builds the enum member's name
 * as a string and parses it. They then add the matching row into a fresh ResourcesAmount or return
 * its time, so config row names, enum member names and the strings built here must all agree. A
 * few getters return fixed amounts and read no table. Every table lookup needs Start to have
 * finished, because the dictionaries stay null until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


namespace TimeManagerEngine
{
    /// <summary>
    /// Holds the three action tables as private instance state. Nothing outside the class writes
    /// them, so they change only when Start runs LoadCosts and LoadGives.
    /// </summary>
    public class ObjectsDataManager : wqLocalSingletonBehaviour<ObjectsDataManager>
    {

        /// <summary>
        /// Does no setup. The tables are built in Start, so right after construction all three
        /// dictionaries are still null.
        /// </summary>
        public ObjectsDataManager()
        {

        }

        /// <summary>
        /// Cost rows from the config's costs table, keyed by the action their name parses to. When
        /// a key is missing the action has no configured cost, and the getters then return a new
        /// amount with nothing added.
        /// </summary>
        Dictionary<Act_Type_Raw, ResourcesAmount> acts_costs;
        /// <summary>
        /// Reward rows from the gives table, read by GetReward and GetAltarReward. Time values in
        /// the gives table are not kept anywhere.
        /// </summary>
        Dictionary<Act_Type_Raw, ResourcesAmount> acts_gives;
        /// <summary>
        /// Durations taken from the costs table only. It is filled in the same pass as acts_costs,
        /// so once LoadCosts returns it holds exactly the keys acts_costs holds.
        /// </summary>
        Dictionary<Act_Type_Raw, int> acts_time;

        /// <summary>
        /// Relative to Application.streamingAssetsPath; Start joins the two with Path.Combine.
        /// </summary>
        const string configPath = "Config/config.tsv";

        /// <summary>
        /// Unity runs this as a coroutine because it returns IEnumerator, which lets the mobile
        /// branch yield while WWW loads. Any getter called before it completes finds null tables.
        /// </summary>
        IEnumerator Start()
        {

            ConfigData data = new ConfigData();
            // Both tables stay null unless a parse below replaces data, and they are passed on to
            // LoadCosts and LoadGives in whatever state they end up.
            data.costs = null;
            data.gives = null;
            string filepath = Path.Combine(Application.streamingAssetsPath, configPath);
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (!filepath.Contains("://"))
                {
                    filepath = "file://" + filepath;

                }
                WWW www = new WWW(filepath);
                yield return www;
                data = ConfigParser.GetConfigData(www.text);
 
            }
            else
            {
                // When the file is absent the parse is skipped and data keeps the null tables set
                // above.
                if (File.Exists(filepath))
                {
                    data = ConfigParser.GetConfigData(File.ReadAllText(filepath));
                }
            }
            // Costs load before gives. Only LoadCosts creates acts_time, so durations come from
            // costs rows alone.
            LoadCosts(data.costs);
            LoadGives(data.gives);

        }

        /// <summary>
        /// Rebuilds acts_costs and acts_time from the costs table. Each row's name is parsed into
        /// Act_Type_Raw, and the value is written back into the row's type field, which
        /// InitDictionary then uses as the key.
        /// </summary>
        void LoadCosts(ODActionResourcesData data)
        {
            acts_costs = new Dictionary<Act_Type_Raw, ResourcesAmount>();
            // Each call creates new dictionaries, so a second load replaces the earlier tables
            // instead of merging into them.
            acts_time = new Dictionary<Act_Type_Raw, int>();
            data.actions_resources.ForEach(delegate(ODActionResources a)
                {
                    // Enum.Parse without the ignoreCase flag matches names case-sensitively and
                    // throws for a name that is not a member. A row named act_Build_mill01 would
                    // stop the load at this point.
                    a.type = (int)System.Enum.Parse(typeof(Act_Type_Raw), a.name);
                    // Dictionary.Add throws on a second row with the same name, so each action may
                    // appear only once in the costs table.
                    acts_time.Add((Act_Type_Raw)a.type, a.time);
                });
            // Must follow the ForEach, because InitDictionary keys each entry by the type field
            // this loop has just filled.
            InitDictionary(acts_costs, data);
        }
        int d_stage = 1;

        /// <summary>
        /// Parses the gives table the same way LoadCosts parses costs, but without times. Row names
        /// here must also be enum members and must not repeat, or Parse or Add throws.
        /// </summary>
        void LoadGives(ODActionResourcesData data)
        {
            acts_gives = new Dictionary<Act_Type_Raw, ResourcesAmount>();
            data.actions_resources.ForEach(delegate(ODActionResources a)
                {
                    a.type = (int)System.Enum.Parse(typeof(Act_Type_Raw), a.name);
                });
            InitDictionary(acts_gives, data);
        }
        /// <summary>
        /// Clears the target, then turns each row into a ResourcesAmount by copying 28 fields one
        /// by one. A field added to both ResourcesAmount and the row class needs its own line here,
        /// or it keeps the ResourcesAmount default in every table.
        /// </summary>
        void InitDictionary(Dictionary<Act_Type_Raw, ResourcesAmount> dict, ODActionResourcesData data)
        {
            // Both callers pass a dictionary they have just created, so the clear matters only to
            // a caller that passes a filled one.
            dict.Clear();
            foreach (ODActionResources res in data.actions_resources)
            {
                ResourcesAmount amount = new ResourcesAmount();
                amount.food = res.food;
                amount.wood = res.wood;
                amount.stone = res.stone;
                amount.gem = res.gem;
                amount.worker = res.worker;
                amount.fireman = res.fireman;
                amount.wizard = res.wizard;
                amount.humorist = res.humorist;
                amount.table = res.table;
                amount.octopus = res.octopus;
                amount.obelus = res.obelus;
                amount.gapr = res.gapr;
                amount.crystalr = res.crystalr;
                amount.healer = res.healer;
                amount.coll_anchor = res.coll_anchor;
                amount.coll_crystal_ball = res.coll_crystal_ball;
                amount.coll_figurinegnome = res.coll_figurinegnome;
                amount.coll_fortification_book = res.coll_fortification_book;
                amount.coll_harpy_helmet = res.coll_harpy_helmet;
                amount.coll_kraken_tentacle = res.coll_kraken_tentacle;
                amount.coll_magic_coral = res.coll_magic_coral;
                amount.coll_magic_wand = res.coll_magic_wand;
                amount.coll_shark_jaws = res.coll_shark_jaws;
                amount.coll_standardvictory = res.coll_standardvictory;
                amount.coll_troll_club = res.coll_troll_club;
                amount.coll_troll_crown = res.coll_troll_crown;
                amount.coll_troll_shield = res.coll_troll_shield;
                amount.coll_wizards_hat = res.coll_wizards_hat;
                // The key is the enum value the row's name parsed to, so the dictionary key and
                // the config name always agree. A repeated type makes Add throw.
                dict.Add((Act_Type_Raw)res.type, amount);
            }
        }
       
        /// <summary>
        /// Maps an object type and an action to the Act_Type_Raw member whose name it builds. The
        /// string starts as act_, each branch adds to it or replaces it, and the end parses it. A
        /// string that names no member gives ACT_NONE, which callers see as a missing dictionary
        /// key.
        /// </summary>
        ObjectsDataManager.Act_Type_Raw getRawActType(ObjectType obj, ActionType act, BaseObject objSelf = null)
        {
            string act_str = "act_";
            // Build, upgrade and enable share this branch, so for the kinds that take a suffix all
            // three actions land on one build row. GetUpgradeCost and GetActionTime pass the type
            // from GetUpgradeType to reach a different row.
            if (act == ActionType.Act_Obj_Build
                || act == ActionType.Act_Obj_Upgrade || act == ActionType.Acr_Obj_Enable)
            {
                act_str += "build_";
                // For the kinds in this first chain the string is only a prefix. The two-character
                // suffix is added after the chain, so a mill type whose name ends in 02 becomes
                // act_build_mill02.
                if (GameConsts.IsHouse(obj))
                {
                    act_str += "worker_house";
                }
                else if (GameConsts.IsFiremanHouse(obj))
                {
                    act_str += "fireman_house";
                }
                else if (GameConsts.IsWizardHouse(obj))
                {
                    act_str += "wizard_house";
                }
                else if (GameConsts.IsHumoristHouse(obj))
                {
                    act_str += "humorist_house";
                }
                else if (GameConsts.IsHealerHouse(obj))
                {
                    // The enum spells the healer row act_build_healer_housese, so this prefix plus
                    // the suffix matches it only when the healer type's name ends in se.
                    act_str += "healer_house";
                }
                else if (GameConsts.IsWorkshopHouse(obj))
                {
                    // act_build_workshop_house01 is the only workshop row in the enum, so only a
                    // workshop type whose name ends in 01 resolves to a member.
                    act_str += "workshop_house";
                }
                else if (GameConsts.IsMill(obj))
                {
                    act_str += "mill";
                }
                else if (GameConsts.IsMine(obj))
                {
                    act_str += "mine";
                }
                else if (GameConsts.IsQuarry(obj))
                {
                    act_str += "quarry";
                }
                else if (GameConsts.IsSawmill(obj))
                {
                    act_str += "sawmill";
                }
                else if (GameConsts.IsFarm(obj))
                {
                    // Farm and lantern are excluded from the suffix below, so every farm type
                    // gives act_build_farm and every lantern type gives act_build_lantern.
                    act_str += "farm";
                }
                else if (GameConsts.IsLantern(obj))
                {
                    act_str += "lantern";
                }
                else if (GameConsts.IsDeadTree(obj))
                {
                    // Replaces the whole string and drops the act_build_ prefix. Dead trees are
                    // excluded from the suffix too, so build, upgrade and enable all give
                    // act_restore_tree.
                    act_str = "act_restore_tree";
                }
                else
                {
                    // Kinds below choose a row by action. Where an action has no case here,
                    // act_str stays act_build_, which names no member, so the result is ACT_NONE.
                    // Enabling a garden tree is one such case.
                    if (GameConsts.IsGardenTree(obj))
                    {
                        if (act == ActionType.Act_Obj_Build)
                        {
                            act_str = "act_plant_tree";
                        }
                        else if (act == ActionType.Act_Obj_Upgrade)
                        {
                            act_str = "act_water_seedbed";
                        }
                    }
                    else if (GameConsts.IsQuest_tables(obj))
                    {
                        if (act == ActionType.Act_Obj_Build)
                        {
                            act_str = "act_plant_tables";
                        }
                    }
                    else if (GameConsts.IsObst_gapr(obj))
                    {
                        if (act == ActionType.Act_Obj_Build)
                        {
                            act_str = "act_plant_gapr";
                        }
                        else if (act == ActionType.Act_Obj_Upgrade)
                        {
                            // The grow-cost getter names no rift; its three upgrade rows are
                            // alike, so the first one serves.
                            act_str = "act_upgrade_gapr_1";
                        }
                    }
                    else if (GameConsts.IsObst_crystalr(obj))
                    {
                        if (act == ActionType.Act_Obj_Build)
                        {
                            act_str = "act_plant_crystalr";
                        }
                        else if (act == ActionType.Act_Obj_Upgrade)
                        {
                            act_str = "act_upgrade_crystalr_1";
                        }
                    }
                    else if (GameConsts.IsStoneheadge(obj))
                    {
                        // Ignores the action, so build, upgrade and enable all give
                        // act_build_megalith. The same holds for each kind in this chain that sets
                        // act_str without testing act.
                        act_str = "act_build_megalith";
                    }
                    else if (GameConsts.IsMagicTree(obj))
                    {
                        act_str = "act_restore_big_tree";
                    }
                    else if (GameConsts.IsWaterColumn(obj))
                    {
                        act_str = "act_restore_well";
                    }
                    else if (GameConsts.IsBeeHives(obj))
                    {
                        act_str = "act_restore_beehive";
                    }
                    else if (GameConsts.IsMagicLamp(obj))
                    {
                        act_str = "act_restore_magiclamp";
                    }
                    else if (GameConsts.IsBarn(obj))
                    {
                        // Build gives the restore row and upgrade gives act_upgrade_barn, which
                        // GetBarnCost reads. Enable keeps act_build_ and resolves to ACT_NONE.
                        if (act == ActionType.Act_Obj_Build)
                        {
                            act_str = "act_restore_barn";
                        }
                        else if (act == ActionType.Act_Obj_Upgrade)
                        {
                            act_str = "act_upgrade_barn";
                        }
                    }
                    else if (GameConsts.IsFishNet(obj))
                    {
                        act_str = "act_restore_fishnet";
                    }
                    else if (GameConsts.IsTower(obj))
                    {
                        act_str = "act_restore_signal_tower";
                    }
                    else if (GameConsts.IsWharf(obj))
                    {
                        act_str = "act_restore_wharf";
                    }
                    else if (GameConsts.IsPortal(obj))
                    {
                        // Ignores the action, so GetEnableCost, which passes the enable action,
                        // reaches act_enable_portal.
                        act_str = "act_enable_portal";
                    }
                    else if (GameConsts.IsAltar(obj))
                    {
                        act_str = "act_restore_altar";
                    }
                    else if (GameConsts.IsCableway(obj))
                    {
                        act_str = "act_restore_cableway";
                    }
                    else if (GameConsts.IsStatue(obj))
                    {
                        act_str = "act_restore_statue";
                    }
                    else if (GameConsts.IsCastle(obj))
                    {
                        act_str = "act_restore_castle";
                    }
                    else if (GameConsts.IsJackLantern(obj))
                    {
                        // Along with the Christmas tree below, the only kind here with a separate
                        // row for each of the three actions. GetJackLanternGrowCost reads the
                        // upgrade row and GetEnableCost the enable row.
                        if (act == ActionType.Act_Obj_Build)
                        {
                            act_str = "act_plant_jack_lantern";
                        }
                        else if (act == ActionType.Act_Obj_Upgrade)
                        {
                            act_str = "act_water_jack_lantern";
                        }
                        else if (act == ActionType.Acr_Obj_Enable)
                        {
                            act_str = "act_enable_jack_lantern";
                        }
                    }
                    else if (GameConsts.IsChristmasTree(obj))
                    {
                        if (act == ActionType.Act_Obj_Build)
                        {
                            act_str = "act_plant_christmas_tree";
                        }
                        else if (act == ActionType.Act_Obj_Upgrade)
                        {
                            act_str = "act_wizard_christmas_tree";
                        }
                        else if (act == ActionType.Acr_Obj_Enable)
                        {
                            act_str = "act_enable_christmas_tree";
                        }
                    }
                    else if (GameConsts.IsChristmasBall(obj))
                    {
                        if (act == ActionType.Act_Obj_Build)
                        {
                            act_str = "act_plant_christmas_ball";
                        }
                        else if (act == ActionType.Act_Obj_Upgrade)
                        {
                            act_str = "act_water_christmas_ball";
                        }
                    }
                    else if (GameConsts.IsRock_pass(obj) || GameConsts.IsFlyship(obj) || GameConsts.IsGap(obj) || GameConsts.IsWall(obj) || GameConsts.IsKuvshin(obj) || GameConsts.IsDef_tower(obj) || GameConsts.IsRudnik(obj) || GameConsts.IsHeaven_forge(obj) || GameConsts.IsCrystals(obj) || GameConsts.IsTables(obj))
                    {
                        // The stage is the quest object's own state, as GetQuestObjUpgradeCost
                        // reads it, so every query for a rock pass at stage 2 gives
                        // act_upgrade_rock_pass_2. A level holds one object of each of these
                        // kinds, found on the map by its type; with none, stage 0 names no row.
                        QuestObject quest = ObjectsManager.I.objectsList.Find(o => o.ObjectType == obj) as QuestObject;
                        // The as cast also gives null when the first object of that type is not a
                        // QuestObject, which again means stage 0. state is cast to int, so its
                        // numeric value is the number appended to the name.
                        int stage = quest == null ? 0 : (int)quest.state;
                        // These four ifs are independent, not else-if, and each one overwrites
                        // act_str. Flyship, Wall, Def_tower, Rudnik, Heaven_forge and Crystals
                        // pass the group test but meet no branch, so they keep act_build_ and
                        // resolve to ACT_NONE. GetQuestObjUpgradeCost builds their names another
                        // way.
                        if (GameConsts.IsRock_pass(obj))
                        {
                            act_str = "act_upgrade_rock_pass_" + stage;
                            Debug.LogWarning(" ACT_TYPE " + act_str);
                        }

                        // Tables rows run from stage 1 to 4, and rock pass, kuvshin and gap rows
                        // from 1 to 3. Any higher stage builds a name with no member and gives
                        // ACT_NONE.
                        if (GameConsts.IsTables(obj))
                        {
                            act_str = "act_upgrade_tables_" + stage;
                        }

                        if (GameConsts.IsKuvshin(obj))
                        {
                            act_str = "act_upgrade_kuvshin_" + stage;
                        }
                        if (GameConsts.IsGap(obj))
                        {
                            act_str = "act_upgrade_gap_" + stage;
                        }
                    }
                }
                // Every kind the inner chain handles, plus farm, lantern and keys, is listed here
                // so its string gets no suffix. Any other type gets the last two characters of its
                // enum name. A kind added to the inner chain must also be added to this list, or a
                // suffix lands on its finished name and the lookup gives ACT_NONE.
                if (!GameConsts.IsFarm(obj) && !GameConsts.IsDeadTree(obj)
                    && !GameConsts.IsGardenTree(obj) && !GameConsts.IsQuest_tables(obj) && !GameConsts.IsObst_gapr(obj)
                    && !GameConsts.IsObst_crystalr(obj) && !GameConsts.IsStoneheadge(obj) && !GameConsts.IsMagicTree(obj) 
                    && !GameConsts.IsWaterColumn(obj) && !GameConsts.IsBeeHives(obj) && !GameConsts.IsMagicLamp(obj)
                    && !GameConsts.IsBarn(obj) && !GameConsts.IsFishNet(obj) && !GameConsts.IsTower(obj) && !GameConsts.IsWharf(obj)
                    && !GameConsts.IsPortal(obj) && !GameConsts.IsAltar(obj) && !GameConsts.IsStatue(obj) && !GameConsts.IsCableway(obj) 
                    && !GameConsts.IsCastle(obj) && !GameConsts.IsLantern(obj) && !GameConsts.IsJackLantern(obj)
                    && !GameConsts.IsKey(obj) && !GameConsts.IsChristmasTree(obj) && !GameConsts.IsChristmasBall(obj)
                    && !GameConsts.IsRock_pass(obj) && !GameConsts.IsFlyship(obj) && !GameConsts.IsGap(obj) && !GameConsts.IsWall(obj) 
                    && !GameConsts.IsDef_tower(obj) && !GameConsts.IsRudnik(obj) && !GameConsts.IsHeaven_forge(obj) 
                    && !GameConsts.IsCrystals(obj) && !GameConsts.IsTables(obj) && !GameConsts.IsKuvshin(obj))
                {
                    string s = obj.ToString();
                    // Substring(Length - 2, 2) throws for a name shorter than two characters.
                    // Otherwise it takes the last two characters, such as 03 from a name ending in
                    // 03.
                    act_str += s.Substring(s.Length - 2, 2);
                }
            }
            else if (act == ActionType.Act_Res_Product)
            {
                // Production rows are named after the resource produced, not the building. A mill
                // type whose name ends in 01 gives act_production_food01, and a sawmill gives the
                // matching wood row.
                act_str += "production_";
                if (GameConsts.IsMill(obj))
                {
                    act_str += "food";
                }
                else if (GameConsts.IsSawmill(obj))
                {
                    act_str += "wood";
                }
                else if (GameConsts.IsQuarry(obj))
                {
                    act_str += "stone";
                }
                else if (GameConsts.IsMine(obj))
                {
                    act_str += "gem";
                }
                else if (GameConsts.IsFarm(obj))
                {
                    // Unlike its build row, the farm's production row keeps the suffix below. Rows
                    // farm01 to farm04 exist.
                    act_str += "farm";
                }
                else if (GameConsts.IsChestProduct(obj))
                {
                    // The resource comes from the ChestProduct that FindObjectOfType finds in the
                    // scene, not from obj. With no such object the call returns null and reading
                    // product_type2 throws.
                    Debug.Log((FindObjectOfType<ChestProduct>().product_type2).ToString());
                    Debug.Log("act_type= " + act_str);
                    switch (FindObjectOfType<ChestProduct>().product_type2)
                    {
                        // Each collectible maps to its gather row, so a chest product's cost,
                        // reward and time are those of gathering that collectible.
                        case ResourceType.Res_coll_anchor:
                            act_str = "act_gather_coll_anchor";
                            break;
                        case ResourceType.Res_coll_crystal_ball:
                            act_str = "act_gather_coll_crystal_ball";
                            break;
                        case ResourceType.Res_coll_figurinegnome:
                            act_str = "act_gather_coll_figurinegnome";
                            break;
                        case ResourceType.Res_coll_fortification_book:
                            act_str = "act_gather_coll_fortification_book";
                            break;
                        case ResourceType.Res_coll_harpy_helmet:
                            act_str = "act_gather_coll_harpy_helmet";
                            Debug.Log("act_type= " + act_str);
                            break;
                        case ResourceType.Res_coll_kraken_tentacle:
                            act_str = "act_gather_coll_kraken_tentacle";
                            Debug.Log("act_type= " + act_str);
                            break;
                        case ResourceType.Res_coll_magic_coral:
                            act_str = "act_gather_coll_magic_coral";
                            break;
                        case ResourceType.Res_coll_magic_wand:
                            act_str = "act_gather_coll_magic_wand";
                            break;
                        case ResourceType.Res_coll_shark_jaws:
                            act_str = "act_gather_coll_shark_jaws";
                            break;
                        case ResourceType.Res_coll_standardvictory:
                            act_str = "act_gather_coll_standardvictory";
                            break;
                        case ResourceType.Res_coll_troll_club:
                            act_str = "act_gather_coll_troll_club";
                            break;
                        case ResourceType.Res_coll_troll_crown:
                            act_str = "act_gather_coll_troll_crown";
                            break;
                        case ResourceType.Res_coll_troll_shield:
                            act_str = "act_gather_coll_troll_shield";
                            break;
                        case ResourceType.Res_coll_wizards_hat:
                            act_str = "act_gather_coll_wizards_hat";
                            Debug.Log("act_type= " + act_str);
                            break;
                    }
                    Debug.Log("act_type= " + act_str);
                    // A match returns at once. An unmatched product leaves act_str as
                    // act_production_, and because the suffix below skips chest products, it ends
                    // as ACT_NONE.
                    if (System.Enum.IsDefined(typeof(Act_Type_Raw), act_str))
                    {

                        return (Act_Type_Raw)System.Enum.Parse(typeof(Act_Type_Raw), act_str);
                    }
                }
                if (!GameConsts.IsChestProduct(obj))
                {
                    string s = obj.ToString();
                    act_str += s.Substring(s.Length - 2, 2);
                }
            }
            else if (act == ActionType.Act_Res_Take)
            {
                // Gather rows take no suffix, so every gem object gives act_gather_gem whatever
                // its level. A type that matches no kind stays act_gather_ and resolves to
                // ACT_NONE.
                act_str += "gather_";
                if (GameConsts.IsFood(obj))
                {
                    act_str += "food";
                }
                else if (GameConsts.IsWood(obj))
                {
                    act_str += "wood";
                }
                else if (GameConsts.IsStone(obj))
                {
                    act_str += "stone";
                }
                else if (GameConsts.IsGem(obj))
                {
                    act_str += "gem";
                }
                else if (GameConsts.IsKey(obj))
                {
                    act_str += "key";
                }
                else if (GameConsts.IsOctopus(obj))
                {
                    act_str += "octopus";
                }
                else if (GameConsts.IsObelus(obj))
                {
                    act_str += "obelus";
                }
                else if (GameConsts.IsGapr(obj))
                {
                    act_str += "gapr";
                }
                else if (GameConsts.IsCrystalr(obj))
                {
                    act_str += "crystalr";
                }
                else if (GameConsts.Iscoll_anchor(obj))
                {
                    act_str += "coll_anchor";
                }
                else if (GameConsts.Iscoll_crystal_ball(obj))
                {
                    act_str += "coll_crystal_ball";
                }
                else if (GameConsts.Iscoll_figurinegnome(obj))
                {
                    act_str += "coll_figurinegnome";
                }
                else if (GameConsts.Iscoll_fortification_book(obj))
                {
                    act_str += "coll_fortification_book";
                }
                else if (GameConsts.Iscoll_harpy_helmet(obj))
                {
                    act_str += "coll_harpy_helmet";
                }
                else if (GameConsts.Iscoll_kraken_tentacle(obj))
                {
                    act_str += "coll_kraken_tentacle";
                }
                else if (GameConsts.Iscoll_magic_coral(obj))
                {
                    act_str += "coll_magic_coral";
                }
                else if (GameConsts.Iscoll_magic_wand(obj))
                {
                    act_str += "coll_magic_wand";
                }
                else if (GameConsts.Iscoll_shark_jaws(obj))
                {
                    act_str += "coll_shark_jaws";
                }
                else if (GameConsts.Iscoll_standardvictory(obj))
                {
                    act_str += "coll_standardvictory";
                }
                else if (GameConsts.Iscoll_troll_club(obj))
                {
                    act_str += "coll_troll_club";
                }
                else if (GameConsts.Iscoll_troll_crown(obj))
                {
                    act_str += "coll_troll_crown";
                }
                else if (GameConsts.Iscoll_troll_shield(obj))
                {
                    act_str += "coll_troll_shield";
                }
                else if (GameConsts.Iscoll_wizards_hat(obj))
                {
                    act_str += "coll_wizards_hat";
                }
                Debug.Log("ACT_TYPE "+ act_str);

            }
            else if (act == ActionType.Act_Obst_Remove)
            {
                // Monsters map to numbered kill rows through a fixed table. Idol shares monster07
                // with fish and Bear shares monster08 with tornado, so each pair costs and gives
                // the same. No obstacle here produces act_kill_monster01, which GetGremlinKillCost
                // reads directly.
                if (GameConsts.IsObst_Sleepyhead(obj))
                {
                    act_str = "act_kill_monster02";
                }
                else if (GameConsts.IsObst_Troll(obj))
                {
                    act_str = "act_kill_monster04";
                }
                else if (GameConsts.IsObst_Ghost(obj))
                {
                    act_str = "act_kill_monster05";
                }
                else if (GameConsts.IsObst_Wolf(obj))
                {
                    act_str = "act_kill_monster06";
                }
                else if (GameConsts.IsObst_Fish(obj))
                {
                    act_str = "act_kill_monster07";
                }
                else if (GameConsts.IsObst_Tornado(obj))
                {
                    act_str = "act_kill_monster08";
                }
                else if (GameConsts.IsObst_Stonewall(obj))
                {
                    act_str = "act_kill_monster09";
                }
                else if (GameConsts.IsObst_Bats(obj))
                {
                    act_str = "act_kill_monster10";
                }
                else if (GameConsts.IsObst_Shark(obj))
                {
                    act_str = "act_kill_monster11";
                }
                else if (GameConsts.IsObst_Octopus(obj))
                {
                    // These append to act_ with no suffix, giving names such as
                    // act_remove_octopus. Waterlily gives act_plant_waterlily, the same row
                    // GetWaterlilyPlantCost reads.
                    act_str += "remove_octopus";
                }
                else if (GameConsts.IsObst_Obelus(obj))
                {
                    act_str += "remove_obelus";
                }
                else if (GameConsts.IsObst_gapr(obj))
                {
                    act_str += "remove_gapr";
                }
                else if (GameConsts.IsObst_crystalr(obj))
                {
                    act_str += "remove_crystalr";
                }
                else if (GameConsts.IsObst_Idol(obj))
                {
                    act_str = "act_kill_monster07";
                }
                else if (GameConsts.IsObst_Bear(obj))
                {
                    act_str = "act_kill_monster08";
                }
                else if (GameConsts.IsObst_Waterlily(obj))
                {
                    act_str += "plant_waterlily";
                }
                else
                {
                    // Plain obstacles combine "remove_", the kind and the two-character tier
                    // suffix. A stone obstacle whose type name ends in "02" gives
                    // act_remove_stone02. Collectible obstacles take their whole name instead, e.g.
                    // Obst_coll_anchor gives act_remove_coll_anchor.
                    act_str += "remove_";
                    if (GameConsts.IsObst_Bridge(obj))
                    {
                        act_str += "bridge";
                    }
                    else if (GameConsts.IsObst_Stone(obj))
                    {
                        act_str += "stone";
                    }
                    else if (GameConsts.IsObst_Wood(obj))
                    {
                        act_str += "wood";
                    }
                    else if (GameConsts.IsObst_Swamp(obj))
                    {
                        act_str += "swamp";
                    }
                    else if (GameConsts.IsObst_Pit(obj))
                    {
                        act_str += "pit";
                    }
                    else if (GameConsts.IsObst_Fern(obj))
                    {
                        act_str += "fern";
                    }
                    else if (GameConsts.IsObst_coll_anchor(obj))
                    {
                        act_str += "coll_anchor";
                    }
                    else if (GameConsts.IsObst_coll_crystal_ball(obj))
                    {
                        act_str += "coll_crystal_ball";
                    }
                    else if (GameConsts.IsObst_coll_figurinegnome(obj))
                    {
                        act_str += "coll_figurinegnome";
                    }
                    else if (GameConsts.IsObst_coll_fortification_book(obj))
                    {
                        act_str += "coll_fortification_book";
                    }
                    else if (GameConsts.IsObst_coll_harpy_helmet(obj))
                    {
                        act_str += "coll_harpy_helmet";
                    }
                    else if (GameConsts.IsObst_coll_kraken_tentacle(obj))
                    {
                        act_str += "coll_kraken_tentacle";
                    }
                    else if (GameConsts.IsObst_coll_magic_coral(obj))
                    {
                        act_str += "coll_magic_coral";
                    }
                    else if (GameConsts.IsObst_coll_magic_wand(obj))
                    {
                        act_str += "coll_magic_wand";
                    }
                    else if (GameConsts.IsObst_coll_shark_jaws(obj))
                    {
                        act_str += "coll_shark_jaws";
                    }
                    else if (GameConsts.IsObst_coll_standardvictory(obj))
                    {
                        act_str += "coll_standardvictory";
                    }
                    else if (GameConsts.IsObst_coll_troll_club(obj))
                    {
                        act_str += "coll_troll_club";
                    }
                    else if (GameConsts.IsObst_coll_troll_crown(obj))
                    {
                        act_str += "coll_troll_crown";
                    }
                    else if (GameConsts.IsObst_coll_troll_shield(obj))
                    {
                        act_str += "coll_troll_shield";
                    }
                    else if (GameConsts.IsObst_coll_wizards_hat(obj))
                    {
                        act_str += "coll_wizards_hat";
                    }

                    // The no-suffix test reads the ObjectType's own spelling, not the IsObst_coll_
                    // checks above, so a collectible type named without that prefix would still
                    // get a suffix. A plain obstacle that matches no kind gives act_remove_ plus
                    // two characters.
                    string s = obj.ToString();
                    if (!s.StartsWith("Obst_coll_"))
                    {
                        act_str += s.Substring(s.Length - 2, 2);
                    }
                }
            }
            else if (act == ActionType.Act_Obj_SpeedUpProduction)
            {
                // These three ignore obj and give one row for every type.
                act_str += "speedup_production";
            }
            else if (act == ActionType.Act_Obj_HealWorker)
            {
                act_str += "heal_worker";
            }
            else if (act == ActionType.Act_Obj_RepairBuilding)
            {
                act_str += "repair_building";
            }

            // A type that matches no build kind and whose name ends in ct builds act_build_ct,
            // which is remapped here to the first fern removal row. The check runs after every
            // branch, but only the build branch can produce this string.
            if (act_str == "act_build_ct")
            {
                act_str = "act_remove_fern01";
            }

            Debug.Log("ACT_TYPE " + act_str);

            Act_Type_Raw enum_act = Act_Type_Raw.ACT_NONE;
            // IsDefined with a string compares member names exactly and case-sensitively, so the
            // built string must equal a member name. The guard also keeps Enum.Parse from
            // throwing.
            if (System.Enum.IsDefined(typeof(Act_Type_Raw), act_str))
            {

                enum_act =
                (Act_Type_Raw)
                System.Enum.Parse(typeof(Act_Type_Raw), act_str);

            }
            // ACT_NONE finds a row only if the config itself has a row named ACT_NONE, since
            // LoadCosts accepts any member name.
            return enum_act;
        }
        /// <summary>
        /// Cost of building a type, read from its build row. A type with no row gets a new amount
        /// with nothing added.
        /// </summary>
        public ResourcesAmount GetBuildingCost(ObjectType type)
        {
            ResourcesAmount resNeed = new ResourcesAmount();

            Act_Type_Raw act = getRawActType(type, ActionType.Act_Obj_Build);
            if (acts_costs.ContainsKey(act))
            {
                resNeed.AddResources(acts_costs[act]);
            }
            Debug.Log("GetBuildingCost " + type.ToString()); 
            return resNeed;
        }
        /// <summary>
        /// Resources and keys lying on the map take their gather row, and other obstacles take
        /// their removal row. IsKey is tested on its own, so keys take the gather path whether or
        /// not IsResource includes them.
        /// </summary>
        public ResourcesAmount GetObstRemoveCost(ObjectType type)
        {
            ResourcesAmount resNeed = new ResourcesAmount();
            Act_Type_Raw act = Act_Type_Raw.ACT_NONE;

            Debug.Log("GetObstRemoveCost " + type.ToString());
            if (GameConsts.IsResource(type) || GameConsts.IsKey(type))
            {
                act = getRawActType(type, ActionType.Act_Res_Take);
            }
            else
            {
                act = getRawActType(type, ActionType.Act_Obst_Remove);
            }
            if (acts_costs.ContainsKey(act))
            {
                resNeed.AddResources(acts_costs[act]);
            }
            return resNeed;
        }

        /// <summary>
        /// Returns 12 food for every type without reading the config or using type.
        /// </summary>
        public ResourcesAmount GetChestObstRemoveCost(ObjectType type)
        {
            ResourcesAmount resNeed = new ResourcesAmount();
            resNeed.AddResources(new ResourcesAmount { food = 12 });
            return resNeed;
        }
        /// <summary>
        /// Reads acts_time with the indexer, so a type whose production row is missing from the
        /// costs table throws KeyNotFoundException. For a chest product the time is that of the
        /// gather row picked from the scene's ChestProduct.
        /// </summary>
        public int GetProductionTime(ObjectType type)
        {
            ObjectsDataManager.Act_Type_Raw act = getRawActType(type, ActionType.Act_Res_Product);
          
            return acts_time[act];

        }
        /// <summary>
        /// Unlike GetProductionTime, returns 0 instead of throwing when no row exists for the
        /// resolved action.
        /// </summary>
        public int GetActionTime(ObjectType type, ActionType action)
        {
            // An upgrade of a production building or house reads the time of the type
            // GetUpgradeType returns. getRawActType treats upgrade like build, so that is the
            // build row of the returned type. Other upgrades use the object's own upgrade mapping.
            if (action == ActionType.Act_Obj_Upgrade)
            {
                if (GameConsts.IsProductionBuilding(type) || GameConsts.IsHouse(type) || GameConsts.IsFiremanHouse(type)
                    || GameConsts.IsWizardHouse(type) || GameConsts.IsHumoristHouse(type) || GameConsts.IsWorkshopHouse(type) || GameConsts.IsHealerHouse(type))

                {
                    type = GameConsts.GetUpgradeType(type);
                }
            }
            ObjectsDataManager.Act_Type_Raw act = getRawActType(type, action);
            if (acts_time.ContainsKey(act))
            {
                return acts_time[act];
            }
            return 0;

        }
        /// <summary>
        /// Starts from a new amount built from the altar production row in acts_gives, then zeros
        /// the other basic resources so the one named by type remains. With a row of 10 food, 10
        /// wood, 10 stone and 10 gem, Res_Wood leaves only the 10 wood.
        /// </summary>
        public ResourcesAmount GetAltarReward(ObjectType type)
        {

            // The indexer throws KeyNotFoundException when the gives table has no
            // act_production_altar row, so that row must be configured before any altar reward is
            // asked for.
            ResourcesAmount res = new ResourcesAmount(acts_gives[Act_Type_Raw.act_production_altar]);
            switch (type)
            {
                case ObjectType.Res_Food:
                    res.gem = 0;
                    res.wood = 0;
                    res.stone = 0;
                    break;
                case ObjectType.Res_Gem:
                    res.food = 0;
                    res.wood = 0;
                    res.stone = 0;
                    break;
                case ObjectType.Res_Wood:
                    res.food = 0;
                    res.gem = 0;
                    res.stone = 0;
                    break;
                case ObjectType.Res_Stone:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                // Each collectible case zeros food, gem and wood but not stone, so the row's stone
                // and any collectible amounts it holds pass through unchanged.
                case ObjectType.Res_coll_anchor:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_crystal_ball:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_figurinegnome:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_fortification_book:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_harpy_helmet:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_kraken_tentacle:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_magic_coral:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_magic_wand:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_shark_jaws:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_standardvictory:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_troll_club:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_troll_crown:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_troll_shield:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;
                case ObjectType.Res_coll_wizards_hat:
                    res.food = 0;
                    res.gem = 0;
                    res.wood = 0;
                    break;

                // Any other type returns the altar row unchanged.
                default:
                    break;
            }
            return res;
        }
        /// <summary>
        /// Chooses a row by action. Build and demolish give house headcounts or the build gives
        /// row, removal and gathering give their own gives rows, and production or work give the
        /// production gives row. Any other action returns the new amount with nothing added.
        /// </summary>
        public ResourcesAmount GetReward(ObjectType type, ActionType action)
        {

            ResourcesAmount needResources = new ResourcesAmount();
            if (action == ActionType.Act_Obj_Build
                || action == ActionType.Act_Obj_Demolish)
            {
                // House headcount comes from the type name, not the config. A 2 anywhere in the
                // name gives 2, otherwise a 3 gives 3, otherwise 1. A name containing both digits
                // gives 2 because the test for 2 runs first.
                if (GameConsts.IsHouse(type))
                {
                    needResources.worker = 1;
                    if (type.ToString().Contains("2"))
                        needResources.worker = 2;
                    else
                        if (type.ToString().Contains("3"))
                        needResources.worker = 3;
                }
                else
                    if (GameConsts.IsFiremanHouse(type))
                {
                    needResources.fireman = 1;
                    if (type.ToString().Contains("2"))
                        needResources.fireman = 2;
                    else
                        if (type.ToString().Contains("3"))
                        needResources.fireman = 3;
                }
                else
                    if (GameConsts.IsWizardHouse(type))
                {
                    needResources.wizard = 1;
                    if (type.ToString().Contains("2"))
                        needResources.wizard = 2;
                    else
                        if (type.ToString().Contains("3"))
                        needResources.wizard = 3;
                }
                else
                    if (GameConsts.IsHumoristHouse(type))
                {
                    needResources.humorist = 1;
                    if (type.ToString().Contains("2"))
                        needResources.humorist = 2;
                    else
                        if (type.ToString().Contains("3"))
                        needResources.humorist = 3;
                }
                else
                        if (GameConsts.IsHealerHouse(type))
                        {
                            needResources.healer = 1;
                            if (type.ToString().Contains("2"))
                                needResources.healer = 2;
                            else
                                if (type.ToString().Contains("3"))
                                needResources.healer = 3;
                        }
                        else
                        {
                            // Non-house buildings use their build row even for demolish, so
                            // demolishing returns the same amount as building.
                            Act_Type_Raw act = getRawActType(type, ActionType.Act_Obj_Build);
                            if (acts_gives.ContainsKey(act))
                            {
                                needResources.AddResources(acts_gives[act]);
                            }
                        }

            }
            else
                if (action == ActionType.Act_Obst_Remove || action == ActionType.Act_Res_Take)
            {
                Debug.Log("action "+action.ToString()+ " obj " + type.ToString());
                Act_Type_Raw act = getRawActType(type, action);
                Debug.Log("ACT " + act.ToString());
                if (acts_gives.ContainsKey(act))
                {
                    needResources.AddResources(acts_gives[act]);
                    Debug.Log("action " + action.ToString() + " obj " + type.ToString()+"  "+acts_gives[act].ToString());
                }
            }
            else
                    if (action == ActionType.Act_Res_Product || action == ActionType.Act_Obj_Work)
                    {
                        // Work is handled as production, so working a building gives the same row
                        // as producing with it.
                        if (action == ActionType.Act_Obj_Work) 
                        {
                            action = ActionType.Act_Res_Product;
                        }
                        Act_Type_Raw act_enum = getRawActType(type, action);

            
                        if (acts_gives.ContainsKey(act_enum))
                        {
                            needResources.AddResources(acts_gives[act_enum]);
                        }
                    }
            return needResources;
        }
        /// <summary>
        /// Looks up the cost under the type GetUpgradeType returns. The upgrade action shares the
        /// build mapping, so for suffixed kinds this is the build row of the returned type.
        /// </summary>
        public ResourcesAmount GetUpgradeCost(ObjectType type, int curLevel)
        {
            ResourcesAmount needResources = new ResourcesAmount();

            type = GameConsts.GetUpgradeType(type);
            Act_Type_Raw act = getRawActType(type, ActionType.Act_Obj_Upgrade);
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Garden tree upgrade maps to act_water_seedbed.
        /// </summary>
        public ResourcesAmount GetTreeGrowCost()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            Act_Type_Raw act = getRawActType(ObjectType.Obj_GardenTree, ActionType.Act_Obj_Upgrade);
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Packs the reward into one int. The thousands give the index passed to the
        /// ResourcesAmount indexer and the remainder gives the amount, so 3005 sets index 3 to 5.
        /// An amount must stay below 1000 to fit in this form.
        /// </summary>
        public ResourcesAmount GetChestRewardCost(BaseObject obj)
        {

            Debug.Log("GetChestRewardCost ");
            return (new ResourcesAmount() { [obj.additionalInfo_2 / 1000] = obj.additionalInfo_2 % 1000 });
        }
        /// <summary>
        /// Reaches act_upgrade_barn through the barn's upgrade case in getRawActType.
        /// </summary>
        public ResourcesAmount GetBarnCost()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            Act_Type_Raw act = getRawActType(ObjectType.Obj_Barn, ActionType.Act_Obj_Upgrade);
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        public ResourcesAmount GetTreeGrowCost2()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            Act_Type_Raw act = getRawActType(ObjectType.Obj_Quest_tables, ActionType.Act_Obj_Upgrade);
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        public ResourcesAmount GetTreeGrowCost3()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            Act_Type_Raw act = getRawActType(ObjectType.Obst_gapr, ActionType.Act_Obj_Upgrade);
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Resolves to act_upgrade_crystalr_1, the first of the crystalr upgrade rows, whatever the
        /// object's progress.
        /// </summary>
        public ResourcesAmount GetTreeGrowCost4()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            Act_Type_Raw act = getRawActType(ObjectType.Obst_crystalr, ActionType.Act_Obj_Upgrade);
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Upgrade maps to act_water_jack_lantern.
        /// </summary>
        public ResourcesAmount GetJackLanternGrowCost()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            Act_Type_Raw act = getRawActType(ObjectType.Obj_JackLantern, ActionType.Act_Obj_Upgrade);
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Upgrade maps to act_wizard_christmas_tree.
        /// </summary>
        public ResourcesAmount GetChristmasTreeGrowCost()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            Act_Type_Raw act = getRawActType(ObjectType.Obj_Christmas_Tree, ActionType.Act_Obj_Upgrade);
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Upgrade maps to act_water_christmas_ball.
        /// </summary>
        public ResourcesAmount GetChristmasBallGrowCost()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            Act_Type_Raw act = getRawActType(ObjectType.Obj_Christmas_Ball, ActionType.Act_Obj_Upgrade);
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Enable shares the build branch, so suffixed kinds return their build cost and kinds that
        /// ignore the action return their single row. The portal, jack lantern and Christmas tree
        /// reach act_enable_ rows.
        /// </summary>
        public ResourcesAmount GetEnableCost(ObjectType objType)
        {
            ResourcesAmount needResources = new ResourcesAmount();
            Debug.Log("GetEnableCost " + objType.ToString());
            Act_Type_Raw act = getRawActType(objType, ActionType.Acr_Obj_Enable);
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Dead tree build maps to act_restore_tree.
        /// </summary>
        public ResourcesAmount GetTreeRestoreCost()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            ObjectsDataManager.Act_Type_Raw act = getRawActType(ObjectType.Obj_DeadTree, ActionType.Act_Obj_Build);
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Tests acts_costs but reads acts_time. LoadCosts fills both with the same keys, so the
        /// read cannot miss once loading is done. The int time is widened to float, and 0 means no
        /// act_stun_delay row.
        /// </summary>
        public float GetStunCooldownTime()
        {

            if (acts_costs.ContainsKey(Act_Type_Raw.act_stun_delay))
            {
                return acts_time[Act_Type_Raw.act_stun_delay];
            }
            return 0;
        }
        /// <summary>
        /// Builds the name from the object's own GetActString instead of getRawActType, so
        /// GetActString must return the tail of a member name, such as obelisk_2. obj must be a
        /// QuestObject: for anything else the as cast gives null and the call to GetActString
        /// throws.
        /// </summary>
        public ResourcesAmount GetQuestObjUpgradeCost(BaseObject obj)
        {
            QuestObject quest = obj as QuestObject;

            ResourcesAmount needResources = new ResourcesAmount();
            string act_str = "act_upgrade_" + quest.GetActString();
            Act_Type_Raw enum_act = Act_Type_Raw.ACT_NONE;
            if (System.Enum.IsDefined(typeof(Act_Type_Raw), act_str))
            {

                enum_act =
                (Act_Type_Raw)
                System.Enum.Parse(typeof(Act_Type_Raw), act_str);

            }
         
            if (acts_costs.ContainsKey(enum_act))
            {
                needResources.AddResources(acts_costs[enum_act]);
            }
            return needResources;
        }
        /// <summary>
        /// Reads the fixed row act_kill_monster01, which no obstacle mapping in getRawActType
        /// produces.
        /// </summary>
        public ResourcesAmount GetGremlinKillCost()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            ObjectsDataManager.Act_Type_Raw act = ObjectsDataManager.Act_Type_Raw.act_kill_monster01;
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Like the fixed-row getters after it, skips getRawActType and reads one named row, so the
        /// result is the same for every object.
        /// </summary>
        public ResourcesAmount GetSignalTowerBurnCost()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            ObjectsDataManager.Act_Type_Raw act = ObjectsDataManager.Act_Type_Raw.act_burn_signal_fire;
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Same row that getRawActType gives for removing a waterlily obstacle.
        /// </summary>
        public ResourcesAmount GetWaterlilyPlantCost()
        {
            ResourcesAmount needResources = new ResourcesAmount();

            ObjectsDataManager.Act_Type_Raw act = ObjectsDataManager.Act_Type_Raw.act_plant_waterlily;
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        public ResourcesAmount GetRemoveKrakenCost()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            ObjectsDataManager.Act_Type_Raw act = ObjectsDataManager.Act_Type_Raw.act_kill_kraken;
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Same row that getRawActType gives for the speed-up action, whatever the object.
        /// </summary>
        public ResourcesAmount GetSpeedUpProductionCost()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            ObjectsDataManager.Act_Type_Raw act = ObjectsDataManager.Act_Type_Raw.act_speedup_production;
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }

        /// <summary>
        /// Fixed 1 fireman and 5 food, not read from the config.
        /// </summary>
        public ResourcesAmount GetChestProductOpenCost()
        {
            return (new ResourcesAmount() { fireman = 1 , food = 5});
        }
        /// <summary>
        /// Same row that getRawActType gives for the heal action. GetActionTime reads its duration
        /// from acts_time.
        /// </summary>
        public ResourcesAmount GetHealWorkerCost()
        {
            ResourcesAmount needResources = new ResourcesAmount();
            ObjectsDataManager.Act_Type_Raw act = ObjectsDataManager.Act_Type_Raw.act_heal_worker;
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }
        /// <summary>
        /// Same row that getRawActType gives for the repair action.
        /// </summary>
        public ResourcesAmount GetRepairBuildingCost()
        {
            Debug.Log("GetRepairBuildingCost");
            ResourcesAmount needResources = new ResourcesAmount();
            ObjectsDataManager.Act_Type_Raw act = ObjectsDataManager.Act_Type_Raw.act_repair_building;
            if (acts_costs.ContainsKey(act))
            {
                needResources.AddResources(acts_costs[act]);
            }
            return needResources;
        }

        /// <summary>
        /// Member names are the link between the config file and this class. LoadCosts and
        /// LoadGives parse row names into these members, and getRawActType builds strings to match
        /// them. Renaming a member therefore requires changing the config row and any code that
        /// builds that name.
        /// </summary>
        enum Act_Type_Raw
        {
            /// <summary>
            /// Result of getRawActType and GetQuestObjUpgradeCost when the built name matches no
            /// member.
            /// </summary>
            ACT_NONE,
            act_gather_food,
            act_gather_wood,
            act_gather_stone,
            act_gather_gem,
            act_remove_stone01,
            act_remove_stone02,
            act_remove_stone03,
            act_remove_wood01,
            act_remove_wood02,
            act_remove_wood03,
            act_remove_swamp01,
            act_remove_swamp02,
            act_remove_swamp03,
            act_remove_pit01,
            act_remove_pit02,
            act_remove_pit03,
            act_remove_bridge01,
            act_remove_bridge02,
            act_remove_bridge03,
            act_build_worker_house01,
            act_build_worker_house02,
            act_build_worker_house03,
            act_build_wizard_house01,
            act_build_wizard_house02,
            act_build_wizard_house03,
            act_build_fireman_house01,
            act_build_fireman_house02,
            act_build_fireman_house03,
            act_build_mill01,
            act_build_mill02,
            act_build_mill03,
            act_build_sawmill01,
            act_build_sawmill02,
            act_build_sawmill03,
            act_build_quarry01,
            act_build_quarry02,
            act_build_quarry03,
            act_build_mine01,
            act_build_mine02,
            act_build_mine03,
            act_plant_tree,
            act_restore_beehive,
            act_enable_portal,
            act_restore_wharf,
            act_feed_fire,
            act_restore_tree,
            act_plant_waterlily,
            act_build_megalith,
            act_build_farm,
            act_restore_signal_tower,
            act_burn_signal_fire,
            act_restore_lotus,
            act_restore_altar,
            act_plant_big_tree,
            act_restore_well,
            act_water_seedbed,
            act_extinguish_building,
            act_kill_monster01,
            act_kill_monster02,
            act_kill_monster03,
            act_open_big_lotus,
            act_restore_big_tree,
            act_production_food01,
            act_production_food02,
            act_production_food03,
            act_production_wood01,
            act_production_wood02,
            act_production_wood03,
            act_production_stone01,
            act_production_stone02,
            act_production_stone03,
            act_production_gem01,
            act_production_gem02,
            act_production_gem03,
            /// <summary>
            /// Read by GetAltarReward from acts_gives with the indexer, so the gives table must
            /// contain this row before that call.
            /// </summary>
            act_production_altar,
            act_production_farm01,
            act_production_farm02,
            act_production_farm03,
            act_production_farm04,
            /// <summary>
            /// Read only for its time, by GetStunCooldownTime.
            /// </summary>
            act_stun_delay,
            act_remove_bridge04,
            act_restore_fishnet,
            act_set_table,
            act_turn_on_scene,
            act_kill_kraken,
            act_restore_statue,
            act_kill_monster04,
            act_restore_cableway,
            act_speedup_production,
            act_build_humorist_house01,
            act_build_humorist_house02,
            act_build_humorist_house03,
            act_restore_castle,
            act_remove_fern01,
            act_build_lantern,
            act_plant_jack_lantern,
            act_water_jack_lantern,
            act_enable_jack_lantern,
            act_gather_key,
            act_kill_monster05,
            act_kill_monster06,
            act_kill_monster07,
            act_kill_monster08,
            act_plant_christmas_tree,
            act_wizard_christmas_tree,
            act_enable_christmas_tree,
            act_plant_christmas_ball,
            act_water_christmas_ball,
            act_upgrade_rock_pass_1,
            act_upgrade_rock_pass_2,
            act_upgrade_rock_pass_3,
            act_upgrade_obelisk_1,
            act_upgrade_obelisk_2,
            act_upgrade_obelisk_3,
            act_upgrade_flyship_1,
            act_upgrade_flyship_2,
            act_upgrade_flyship_3,
            act_upgrade_gap_1,
            act_upgrade_gap_2,
            act_upgrade_gap_3,
            act_upgrade_wall_1,
            act_upgrade_wall_2,
            act_upgrade_wall_3,
            act_upgrade_def_tower_1,
            act_upgrade_def_tower_2,
            act_upgrade_def_tower_3,
            act_upgrade_rudnik_1,
            act_upgrade_rudnik_2,
            act_upgrade_rudnik_3,
            act_upgrade_heaven_forge_1,
            act_upgrade_heaven_forge_2,
            act_upgrade_heaven_forge_3,
            act_upgrade_crystals_1,
            act_upgrade_crystals_2,
            act_upgrade_crystals_3,
            act_gather_octopus,
            act_remove_octopus,
            act_gather_obelus,
            act_remove_obelus,
            act_gather_gapr,
            act_remove_gapr,
            act_gather_crystalr,
            act_remove_crystalr,
            act_upgrade_tables_1,
            act_upgrade_tables_2,
            act_upgrade_tables_3,
            act_upgrade_tables_4,
            act_plant_tables,
            act_remove_bridge05,
            act_restore_magiclamp,
            act_restore_barn,
            act_gather_coll_anchor,
            act_gather_coll_crystal_ball,
            act_gather_coll_figurinegnome,
            act_gather_coll_fortification_book,
            act_gather_coll_harpy_helmet,
            act_gather_coll_kraken_tentacle,
            act_gather_coll_magic_coral,
            act_gather_coll_magic_wand,
            act_gather_coll_shark_jaws,
            act_gather_coll_standardvictory,
            act_gather_coll_troll_club,
            act_gather_coll_troll_crown,
            act_gather_coll_troll_shield,
            act_gather_coll_wizards_hat,
            act_production_coll_anchor,
            act_production_coll_crystal_ball,
            act_production_coll_figurinegnome,
            act_production_coll_fortification_book,
            act_production_coll_harpy_helmet,
            act_production_coll_kraken_tentacle,
            act_production_coll_magic_coral,
            act_production_coll_magic_wand,
            act_production_coll_shark_jaws,
            act_production_coll_standardvictory,
            act_production_coll_troll_club,
            act_production_coll_troll_crown,
            act_production_coll_troll_shield,
            act_production_coll_wizards_hat,
            act_remove_coll_anchor,
            act_remove_coll_crystal_ball,
            act_remove_coll_figurinegnome,
            act_remove_coll_fortification_book,
            act_remove_coll_harpy_helmet,
            act_remove_coll_kraken_tentacle,
            act_remove_coll_magic_coral,
            act_remove_coll_magic_wand,
            act_remove_coll_shark_jaws,
            act_remove_coll_standardvictory,
            act_remove_coll_troll_club,
            act_remove_coll_troll_crown,
            act_remove_coll_troll_shield,
            act_remove_coll_wizards_hat,
            act_upgrade_obelisk_4,
            act_upgrade_gapr_1,
            act_upgrade_gapr_2,
            act_upgrade_gapr_3,
            act_plant_gapr,
            act_upgrade_crystalr_1,
            act_upgrade_crystalr_2,
            act_upgrade_crystalr_3,
            act_plant_crystalr,
            act_heal_worker,
            act_repair_building,
            act_upgrade_barn,
            act_build_workshop_house01,
            act_build_healer_housese,
            act_kill_monster09,
            act_kill_monster10,
            act_kill_monster11,
            act_upgrade_rudnik_4,
            act_upgrade_kuvshin_1,
            act_upgrade_kuvshin_2,
            act_upgrade_kuvshin_3,
            act_upgrade_obelisk_5,
            act_gather_woodchest,
            act_gather_foodchest,
            act_gather_stonechest,
            act_gather_gemchest
        }
    }

}
