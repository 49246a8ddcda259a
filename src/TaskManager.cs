/*
 * Tracks a level's goals in six parallel task slots, each holding a type, a target and the
 * progress so far. LoadData fills the slots from level data and maps each slot's task type to the
 * resource or object type that advances it. It then subscribes to player-resource and
 * object-lifecycle events. Resource changes copy the player's current holdings into matching
 * slots, while qualifying object creations and destructions, and TaskSpecial calls, add one to
 * every slot whose mapped object type matches. Each update raises event_taskChanged and schedules
 * CheckIfTasksCompleted, which raises event_tasksCompleted once every slot meets its target.
 * ClearAll resets slots, maps and subscriptions, and must run before LoadData fills the slots
 * again.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ReSharper disable AssignNullToNotNullAttribute
// ReSharper disable InconsistentNaming
// ReSharper disable NotResolvedInText

namespace TimeManagerEngine
{
    /// <summary>
    /// Slot k is addressed by the same index everywhere: taskType[k], taskAmount[k] and
    /// taskHaveAmount[k] hold its type, target and progress, and k is also its key in whichever
    /// dictionary AddToDictionaries put it in.
    /// </summary>
    public class TaskManager : wqLocalSingletonBehaviour<TaskManager>
    {
        /// <summary>
        /// The raw value drops by ProjectSettings.I.complexityHardDelta only when the selected
        /// profile entry's complexity is exactly 2, and the lookup runs on every read. The setter
        /// stores the raw value, so on hard a read-then-write lowers it twice: stored 15 with delta
        /// 3 reads 12, and writing 12 back makes the next read 9. After ClearAll stores 0, hard
        /// reads give minus the delta.
        /// </summary>
        public int endConditionAmountTotal
        {
            get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].complexity == 2 ? _endConditionAmountTotal - ProjectSettings.I.complexityHardDelta : _endConditionAmountTotal; }
            set { _endConditionAmountTotal = value; }
        }

        /// <summary>
        /// Same hard-mode rule as endConditionAmountTotal, applied to its own raw field.
        /// </summary>
        public int endCodtitionAmount03
        {
            get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].complexity == 2 ? _endCodtitionAmount03 - ProjectSettings.I.complexityHardDelta : _endCodtitionAmount03; }
            set { _endCodtitionAmount03 = value; }
        }

        /// <summary>
        /// Same hard-mode rule as endConditionAmountTotal, applied to its own raw field.
        /// </summary>
        public int endCodtitionAmount02
        {
            get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].complexity == 2 ? _endCodtitionAmount02 - ProjectSettings.I.complexityHardDelta : _endCodtitionAmount02; }
            set { _endCodtitionAmount02 = value; }
        }

        /// <summary>
        /// Same hard-mode rule as endConditionAmountTotal; LoadData stores at least the raw total
        /// here.
        /// </summary>
        public int endCodtitionAmount01
        {
            get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].complexity == 2 ? _endCodtitionAmount01 - ProjectSettings.I.complexityHardDelta : _endCodtitionAmount01; }
            set { _endCodtitionAmount01 = value; }
        }

        /// <summary>
        /// Raised by each CheckIfTasksCompleted call that finds every slot met, and unconditionally
        /// by Edt_ForceWin. Because every update schedules its own check, listeners can receive it
        /// more than once.
        /// </summary>
        public event Action event_tasksCompleted;
        /// <summary>
        /// Raised once after LoadData and once per matching slot on each update, so a single game
        /// event can raise it several times.
        /// </summary>
        public event Action event_taskChanged;

        /// <summary>
        /// Raw values as loaded or set, before any hard-mode reduction; only the properties apply
        /// the delta.
        /// </summary>
        private int _endConditionAmountTotal;
        private int _endCodtitionAmount03;
        private int _endCodtitionAmount02;
        private int _endCodtitionAmount01;
        /// <summary>
        /// Loop counter shared by LoadData and the resource handler, so those two loops must not
        /// run inside each other.
        /// </summary>
        private int i;
        /// <summary>
        /// Fixes the slot count; the three arrays are sized from it and CheckIfTasksCompleted walks
        /// every slot.
        /// </summary>
        static readonly int maxNumTasks = 6;

        /// <summary>
        /// TaskType values stored as ints; 0 marks an empty slot, which AddToDictionaries skips
        /// without logging.
        /// </summary>
        [HideInInspector] public int[] taskType = new int[maxNumTasks];
        /// <summary>
        /// Per-slot target; an empty slot keeps 0 here and so always counts as met.
        /// </summary>
        [HideInInspector] public int[] taskAmount = new int[maxNumTasks];
        /// <summary>
        /// Per-slot progress. Resource slots hold the player's current total, while object slots
        /// hold a running count that only grows.
        /// </summary>
        [HideInInspector] public int[] taskHaveAmount = new int[maxNumTasks];
        /// <summary>
        /// Slot index to the resource whose holdings that slot mirrors.
        /// </summary>
        private Dictionary<int, ResourceType> resoursesIndexes = new Dictionary<int, ResourceType>();
        /// <summary>
        /// Slot index to the object type that advances it; several slots may map to one type and
        /// all of them advance together.
        /// </summary>
        private Dictionary<int, ObjectType> objectsIndexes = new Dictionary<int, ObjectType>();

        /// <summary>
        /// Detaches the resource handler from Player before the base teardown; the two
        /// GameLogicManager handlers are detached in ClearAll.
        /// </summary>
        public override void DoDestroy()
        {
            Player.I.event_resourcesAmountChanged -= Handleevent_resourcesAmountChanged;
            base.DoDestroy();
        }

        /// <summary>
        /// Writes the end-condition fields through their setters, so the raw fields become 0.
        /// Removing a handler that was never attached does nothing for C# events, so this can also
        /// run before the first LoadData.
        /// </summary>
        public void ClearAll()
        {
            endConditionAmountTotal = 0;
            endCodtitionAmount03 = 0;
            endCodtitionAmount02 = 0;
            endCodtitionAmount01 = 0;

            // This local i shadows the shared field.
            for (int i = 0; i < maxNumTasks; i++)
            {
                taskType[i] = 0;
                taskAmount[i] = 0;
                taskHaveAmount[i] = 0;
            }

            // Both maps must be emptied because AddToDictionaries uses Add, which throws
            // ArgumentException when the slot key already exists.
            objectsIndexes.Clear();
            resoursesIndexes.Clear();

            Player.I.event_resourcesAmountChanged -= Handleevent_resourcesAmountChanged;
            GameLogicManager.I.event_afterObjectCreated -= Handleevent_afterObjectCreated;
            GameLogicManager.I.event_beforeObjectDestroyed -= Handleevent_beforeObjectDestroyed;
        }

        /// <summary>
        /// Expects ClearAll to have run first, both so the dictionaries are empty and so handlers
        /// are not attached twice. Slots beyond level_tasks.Count keep their prior contents, zero
        /// after ClearAll, and count as met.
        /// </summary>
        public void LoadData(LDStartCondition start_condition, LDEndCondition end_condition, List<LDTask> level_tasks)
        {
            endConditionAmountTotal = end_condition.end_condition_total;
            endCodtitionAmount03 = end_condition.end_condition_amount03;
            endCodtitionAmount02 = end_condition.end_condition_amount02;
            // Both arguments are raw, so on hard the stored value is reduced once, on read. For
            // example, a total of 10, a delta of 2 and amount01 of 5 gives Max(5, 10) = 10
            // stored, which reads back as 8 on hard.
            endCodtitionAmount01 = Mathf.Max(end_condition.end_condition_amount01, end_condition.end_condition_total);

            for (i = 0; i < level_tasks.Count; i++)
            {
                // Extra tasks are dropped: with 8 level tasks, slots 0 to 5 load and the last two
                // are ignored.
                if (i >= maxNumTasks)
                    break;

                taskType[i] = level_tasks[i].task_type;
                taskAmount[i] = level_tasks[i].task_amount;
                // Progress starts at 0 even for resource slots, and the first resource event
                // overwrites it with absolute holdings. For example, a player holding 20 wood who
                // gains 5 shows 25, not 5.
                taskHaveAmount[i] = 0;

                AddToDictionaries(i);
            }

            // Handlers attach only after every slot and map is filled, so no event sees a
            // half-loaded slot. Without a prior ClearAll, each handler would be attached again and
            // every update counted twice.
            Player.I.event_resourcesAmountChanged += Handleevent_resourcesAmountChanged;
            GameLogicManager.I.event_afterObjectCreated += Handleevent_afterObjectCreated;
            GameLogicManager.I.event_beforeObjectDestroyed += Handleevent_beforeObjectDestroyed;

            // One notification lets listeners show the freshly loaded tasks before any game event
            // arrives.
            if (event_taskChanged != null)
                event_taskChanged();
        }

        /// <summary>
        /// Puts each slot into exactly one dictionary. Resource-gathering types go to
        /// resoursesIndexes except gather_key, which is tracked as the object type Res_Key. Some
        /// task types share a target: restore_well and build_watercolumn both map to
        /// Obj_WaterColumn, remove_gapr and plant_gapr to Obst_gapr, and remove_crystalr and
        /// plant_crystalr to Obst_crystalr.
        /// </summary>
        void AddToDictionaries(int index)
        {
            switch ((TaskType)taskType[index])
            {

                case TaskType.build_fireman_house01:
                    objectsIndexes.Add(index, ObjectType.Obj_FiremanHouse01);
                    break;

                case TaskType.build_fireman_house02:
                    objectsIndexes.Add(index, ObjectType.Obj_FiremanHouse02);
                    break;

                case TaskType.build_fireman_house03:
                    objectsIndexes.Add(index, ObjectType.Obj_FiremanHouse03);
                    break;

                case TaskType.build_mill01:
                    objectsIndexes.Add(index, ObjectType.Obj_Mill01);
                    break;

                case TaskType.build_mill02:
                    objectsIndexes.Add(index, ObjectType.Obj_Mill02);
                    break;

                case TaskType.build_mill03:
                    objectsIndexes.Add(index, ObjectType.Obj_Mill03);
                    break;

                case TaskType.build_mine01:
                    objectsIndexes.Add(index, ObjectType.Obj_Mine01);
                    break;

                case TaskType.build_mine02:
                    objectsIndexes.Add(index, ObjectType.Obj_Mine02);
                    break;

                case TaskType.build_mine03:
                    objectsIndexes.Add(index, ObjectType.Obj_Mine03);
                    break;

                case TaskType.build_quarry01:
                    objectsIndexes.Add(index, ObjectType.Obj_Quarry01);
                    break;

                case TaskType.build_quarry02:
                    objectsIndexes.Add(index, ObjectType.Obj_Quarry02);
                    break;

                case TaskType.build_quarry03:
                    objectsIndexes.Add(index, ObjectType.Obj_Quarry03);
                    break;

                case TaskType.build_sawmill01:
                    objectsIndexes.Add(index, ObjectType.Obj_Sawmill01);
                    break;

                case TaskType.build_sawmill02:
                    objectsIndexes.Add(index, ObjectType.Obj_Sawmill02);
                    break;

                case TaskType.build_sawmill03:
                    objectsIndexes.Add(index, ObjectType.Obj_Sawmill03);
                    break;

                case TaskType.build_wizard_house01:
                    objectsIndexes.Add(index, ObjectType.Obj_WizardHouse01);
                    break;

                case TaskType.build_wizard_house02:
                    objectsIndexes.Add(index, ObjectType.Obj_WizardHouse02);
                    break;

                case TaskType.build_wizard_house03:
                    objectsIndexes.Add(index, ObjectType.Obj_WizardHouse03);
                    break;

                case TaskType.build_worker_house01:
                    objectsIndexes.Add(index, ObjectType.Obj_House01);
                    break;

                case TaskType.build_worker_house02:
                    objectsIndexes.Add(index, ObjectType.Obj_House02);
                    break;

                case TaskType.build_worker_house03:
                    objectsIndexes.Add(index, ObjectType.Obj_House03);
                    break;

                case TaskType.build_humorist_house01:
                    objectsIndexes.Add(index, ObjectType.Obj_HumoristHouse01);
                    break;

                case TaskType.build_humorist_house02:
                    objectsIndexes.Add(index, ObjectType.Obj_HumoristHouse02);
                    break;

                case TaskType.build_humorist_house03:
                    objectsIndexes.Add(index, ObjectType.Obj_HumoristHouse03);
                    break;

                // Resource slots like this one advance by copying holdings in the resource
                // handler, not by counting events.
                case TaskType.gather_food:
                    resoursesIndexes.Add(index, ResourceType.Res_Food);
                    break;

                case TaskType.gather_gem:
                    resoursesIndexes.Add(index, ResourceType.Res_Gem);
                    break;

                case TaskType.gather_stone:
                    resoursesIndexes.Add(index, ResourceType.Res_Stone);
                    break;

                case TaskType.gather_wood:
                    resoursesIndexes.Add(index, ResourceType.Res_Wood);
                    break;

                // The destroy handler folds Obst_Bridge02 to 05 into Obst_Bridge01, so any of
                // those variants advances this slot.
                case TaskType.build_bridge:
                    objectsIndexes.Add(index, ObjectType.Obst_Bridge01);
                    break;

                // Pit, wood, stone and swamp variants 02 and 03 are folded into these 01 types on
                // destruction.
                case TaskType.remove_pit:
                    objectsIndexes.Add(index, ObjectType.Obst_Pit01);
                    break;

                case TaskType.remove_wood:
                    objectsIndexes.Add(index, ObjectType.Obst_Wood01);
                    break;

                case TaskType.remove_stone:
                    objectsIndexes.Add(index, ObjectType.Obst_Stone01);
                    break;

                case TaskType.remove_swamp:
                    objectsIndexes.Add(index, ObjectType.Obst_Swamp01);
                    break;

                case TaskType.restore_tree:
                    objectsIndexes.Add(index, ObjectType.Obj_DeadTree);
                    break;

                // The create handler maps every object with IsFarm to Obj_Farm01, so any farm
                // variant advances this slot.
                case TaskType.restore_farm:
                    objectsIndexes.Add(index, ObjectType.Obj_Farm01);
                    break;

                case TaskType.burn_signal_fire:
                    objectsIndexes.Add(index, ObjectType.Obj_Tower);
                    break;

                case TaskType.build_megalith:
                    objectsIndexes.Add(index, ObjectType.Obj_Stoneheadge);
                    break;

                case TaskType.take_seed:
                    objectsIndexes.Add(index, ObjectType.Obj_MagicTree);
                    break;

                // Counts only when the created GardenTree is already in its tree state.
                case TaskType.plant_tree:
                    objectsIndexes.Add(index, ObjectType.Obj_GardenTree);
                    break;

                case TaskType.restore_wharf:
                    objectsIndexes.Add(index, ObjectType.Obj_Wharf);
                    break;

                case TaskType.plant_waterlily:
                    objectsIndexes.Add(index, ObjectType.Obst_Waterlily);
                    break;

                case TaskType.enable_portal:
                    objectsIndexes.Add(index, ObjectType.Obj_Portal);
                    break;

                case TaskType.restore_altar:
                    objectsIndexes.Add(index, ObjectType.Obj_Altar);
                    break;

                case TaskType.restore_beehive:
                    objectsIndexes.Add(index, ObjectType.Obj_Behives);
                    break;

                case TaskType.restore_well:
                    objectsIndexes.Add(index, ObjectType.Obj_WaterColumn);
                    break;

                case TaskType.restore_net:
                    objectsIndexes.Add(index, ObjectType.Obj_FishNet);
                    break;

                case TaskType.build_statue:
                    objectsIndexes.Add(index, ObjectType.Obj_Statue);
                    break;

                case TaskType.build_cableway:
                    objectsIndexes.Add(index, ObjectType.Obj_Cableway);
                    break;

                // Obst_Troll2 is folded into Obst_Troll on destruction, so either troll advances
                // this slot.
                case TaskType.remove_troll:
                    objectsIndexes.Add(index, ObjectType.Obst_Troll);
                    break;

                case TaskType.restore_castle:
                    objectsIndexes.Add(index, ObjectType.Obj_Castle);
                    break;

                case TaskType.build_lantern:
                    objectsIndexes.Add(index, ObjectType.kObject_Obj_Lantern01);
                    break;

                // Obst_Slepyhead2 is folded into Obst_Slepyhead on destruction.
                case TaskType.set_table:
                    objectsIndexes.Add(index, ObjectType.Obst_Slepyhead);
                    break;

                // Shares Obj_WaterColumn with restore_well, so one object advances slots of both
                // task types.
                case TaskType.build_watercolumn:
                    objectsIndexes.Add(index, ObjectType.Obj_WaterColumn);
                    break;

                case TaskType.build_jack_lantern:
                    objectsIndexes.Add(index, ObjectType.Obj_JackLantern);
                    break;

                // Tracked in objectsIndexes rather than resoursesIndexes, so it advances by
                // counting object events, not by reading holdings.
                case TaskType.gather_key:
                    objectsIndexes.Add(index, ObjectType.Res_Key);
                    break;

                case TaskType.remove_ghost:
                    objectsIndexes.Add(index, ObjectType.Obst_Ghost);
                    break;

                case TaskType.remove_wolf:
                    objectsIndexes.Add(index, ObjectType.Obst_Wolf);
                    break;

                case TaskType.remove_idol:
                    objectsIndexes.Add(index, ObjectType.Obst_Idol);
                    break;

                case TaskType.remove_bear:
                    objectsIndexes.Add(index, ObjectType.Obst_Bear);
                    break;

                case TaskType.build_christmas_tree:
                    objectsIndexes.Add(index, ObjectType.Obj_Christmas_Tree);
                    break;

                case TaskType.build_christmas_ball:
                    objectsIndexes.Add(index, ObjectType.Obj_Christmas_Ball);
                    break;
                    
                case TaskType.build_rock_pass:
                    objectsIndexes.Add(index, ObjectType.Obj_Rock_pass);
                    break;

                case TaskType.build_obelisk:
                    objectsIndexes.Add(index, ObjectType.Obj_Obelisk);
                    break;
                    
                case TaskType.build_flyship:
                    objectsIndexes.Add(index, ObjectType.Obj_Flyship);
                    break;
                    
                case TaskType.build_gap:
                    objectsIndexes.Add(index, ObjectType.Obj_Gap);
                    break;

                case TaskType.build_wall:
                    objectsIndexes.Add(index, ObjectType.Obj_Wall);
                    break;

                case TaskType.build_def_tower:
                    objectsIndexes.Add(index, ObjectType.Obj_Def_tower);
                    break;

                case TaskType.build_kuvshin:
                    objectsIndexes.Add(index, ObjectType.Obj_Kuvshin);
                    break;

                case TaskType.build_rudnik:
                    objectsIndexes.Add(index, ObjectType.Obj_Rudnik);
                    break;

                case TaskType.build_heaven_forge:
                    objectsIndexes.Add(index, ObjectType.Obj_Heaven_forge);
                    break;

                case TaskType.build_crystals:
                    objectsIndexes.Add(index, ObjectType.Obj_Crystals);
                    break;
                    
                case TaskType.build_tables:
                    objectsIndexes.Add(index, ObjectType.Obj_Tables);
                    break;

                case TaskType.remove_fish:
                    objectsIndexes.Add(index, ObjectType.Obst_Fish);
                    break;

                case TaskType.remove_tornado:
                    objectsIndexes.Add(index, ObjectType.Obst_Tornado);
                    break;

                case TaskType.remove_bats:
                    objectsIndexes.Add(index, ObjectType.Obst_Bats);
                    break;

                case TaskType.remove_stonewall:
                    objectsIndexes.Add(index, ObjectType.Obst_Stonewall);
                    break;

                case TaskType.remove_shark:
                    objectsIndexes.Add(index, ObjectType.Obst_Shark);
                    break;

                case TaskType.remove_fern:
                    objectsIndexes.Add(index, ObjectType.Obst_Fern01);
                    break;  

                case TaskType.remove_octopus:
                    objectsIndexes.Add(index, ObjectType.Obst_octopus);
                    break;

                case TaskType.gather_octopus:
                    resoursesIndexes.Add(index, ResourceType.Res_octopus);
                    break;

                case TaskType.remove_obelus:
                    objectsIndexes.Add(index, ObjectType.Obst_obelus);
                    break;

                case TaskType.gather_obelus:
                    resoursesIndexes.Add(index, ResourceType.Res_obelus);
                    break;

                case TaskType.remove_gapr:
                    objectsIndexes.Add(index, ObjectType.Obst_gapr);
                    break;

                case TaskType.gather_gapr:
                    resoursesIndexes.Add(index, ResourceType.Res_gapr);
                    break;

                case TaskType.remove_crystalr:
                    objectsIndexes.Add(index, ObjectType.Obst_crystalr);
                    break;

                case TaskType.gather_crystalr:
                    resoursesIndexes.Add(index, ResourceType.Res_crystalr);
                    break;

                case TaskType.plant_tables:
                    objectsIndexes.Add(index, ObjectType.Obj_Quest_tables);
                    break;

                // Shares Obst_gapr with remove_gapr, so each slot of either type advances on every
                // event matched to that object type.
                case TaskType.plant_gapr:
                    objectsIndexes.Add(index, ObjectType.Obst_gapr);
                    break;

                case TaskType.plant_crystalr:
                    objectsIndexes.Add(index, ObjectType.Obst_crystalr);
                    break;

                case TaskType.build_workshophouse01:
                    objectsIndexes.Add(index, ObjectType.Obj_WorkshopHouse01);
                    break;

                case TaskType.build_workshophouse02:
                    objectsIndexes.Add(index, ObjectType.Obj_WorkshopHouse02);
                    break;

                case TaskType.build_workshophouse03:
                    objectsIndexes.Add(index, ObjectType.Obj_WorkshopHouse03);
                    break;

                case TaskType.build_healerhouse:
                    objectsIndexes.Add(index, ObjectType.Obj_HealerHouse);
                    break;

                case TaskType.remove_coll_anchor:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_anchor);
                    break;

                case TaskType.remove_coll_crystal_ball:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_crystal_ball);
                    break;

                case TaskType.remove_coll_figurinegnome:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_figurinegnome);
                    break;

                case TaskType.remove_coll_fortification_book:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_fortification_book);
                    break;

                case TaskType.remove_coll_harpy_helmet:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_harpy_helmet);
                    break;

                case TaskType.remove_coll_kraken_tentacle:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_kraken_tentacle);
                    break;

                case TaskType.remove_coll_magic_coral:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_magic_coral);
                    break;

                case TaskType.remove_coll_magic_wand:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_magic_wand);
                    break;

                case TaskType.remove_coll_shark_jaws:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_shark_jaws);
                    break;

                case TaskType.remove_coll_standardvictory:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_standardvictory);
                    break;

                case TaskType.remove_coll_troll_club:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_troll_club);
                    break;

                case TaskType.remove_coll_troll_crown:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_troll_crown);
                    break;

                case TaskType.remove_coll_troll_shield:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_troll_shield);
                    break;

                case TaskType.remove_coll_wizards_hat:
                    objectsIndexes.Add(index, ObjectType.Obst_coll_wizards_hat);
                    break;

                case TaskType.gather_coll_anchor:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_anchor);
                    break;

                case TaskType.gather_coll_crystal_ball:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_crystal_ball);
                    break;

                case TaskType.gather_coll_figurinegnome:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_figurinegnome);
                    break;

                case TaskType.gather_coll_fortification_book:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_fortification_book);
                    break;

                case TaskType.gather_coll_harpy_helmet:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_harpy_helmet);
                    break;

                case TaskType.gather_coll_kraken_tentacle:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_kraken_tentacle);
                    break;

                case TaskType.gather_coll_magic_coral:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_magic_coral);
                    break;

                case TaskType.gather_coll_magic_wand:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_magic_wand);
                    break;

                case TaskType.gather_coll_shark_jaws:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_shark_jaws);
                    break;

                case TaskType.gather_coll_standardvictory:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_standardvictory);
                    break;

                case TaskType.gather_coll_troll_club:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_troll_club);
                    break;

                case TaskType.gather_coll_troll_crown:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_troll_crown);
                    break;

                case TaskType.gather_coll_troll_shield:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_troll_shield);
                    break;

                case TaskType.gather_coll_wizards_hat:
                    resoursesIndexes.Add(index, ResourceType.Res_coll_wizards_hat);
                    break;

                case TaskType.open_chest_product:
                    objectsIndexes.Add(index, ObjectType.Obj_chest_product);
                    break;

                case TaskType.restore_barn:
                    objectsIndexes.Add(index, ObjectType.Obj_Barn);
                    break;

                case TaskType.restore_magiclamp:
                    objectsIndexes.Add(index, ObjectType.Obj_MagicLamp);
                    break;

                case TaskType.restore_buildings:
                    objectsIndexes.Add(index, ObjectType.Obj_Buildings);
                    break;

                case TaskType.heal_units:
                    objectsIndexes.Add(index, ObjectType.Obj_Units);
                    break;

                case TaskType.remove_gremlins:
                    objectsIndexes.Add(index, ObjectType.Obj_Gremlins);
                    break;

                // Value 0 is an empty slot and is skipped without logging. Any other unmapped type
                // logs an error and lands in neither dictionary, so its progress stays 0 and a
                // positive target for it keeps CheckIfTasksCompleted returning false.
                default:
                    if (taskType[index] != 0)
                    {
                        Debug.LogError("Case for " + (TaskType)taskType[index] + " undefined");
                    }
                    return;
            }
        }

        /// <summary>
        /// Replaces progress rather than adding to it, so resource slots can fall. With a food
        /// target of 50, holdings rising from 30 to 45 show 45, and spending down to 10 shows 10. A
        /// check is scheduled even when no slot tracks resources.
        /// </summary>
        void Handleevent_resourcesAmountChanged(ResourcesAmount obj)
        {
            for (i = 0; i < maxNumTasks; i++)
            {
                if (resoursesIndexes.ContainsKey(i))
                {
                    // ResourcesHave is indexed by the resource enum's integer value.
                    taskHaveAmount[i] = Player.I.ResourcesHave[(int)resoursesIndexes[i]];

                    if (event_taskChanged != null)
                        event_taskChanged();
                }
            }

            // Deferred by 0.1 through Schedule.Action; several checks can be pending at once, and
            // each one that passes raises event_tasksCompleted.
            Schedule.Action(() => CheckIfTasksCompleted(), 0.1f);
        }

        /// <summary>
        /// Adds one for a qualifying creation to every slot whose mapped type equals the object's
        /// type. Any early return below skips both the count and the scheduled completion check.
        /// </summary>
        void Handleevent_afterObjectCreated(BaseObject obj)
        {
            ObjectType type = obj.ObjectType;

            // Every farm variant counts as Obj_Farm01, the type restore_farm maps to.
            if (obj.IsFarm)
                type = ObjectType.Obj_Farm01;

            // The state gates below count an object only if it already has the listed state when
            // this event fires; one created in any other state is not counted by this handler.
            if (obj.IsGardenTree && (obj as GardenTree).state != GardenTree.State.tree)
                return;

            if (obj.IsQuest_tables && (obj as QuestTables).state != QuestTables.State.tree)
                return;

            if (obj.IsObst_gapr && (obj as QuestTables).state != QuestTables.State.tree)
                return;

            if (obj.IsBarn && (obj as Barn).state != Barn.State.full)
                return;

            if (obj.IsObst_crystalr && (obj as QuestTables).state != QuestTables.State.tree)
                return;

            if (obj.IsJackLantern && (obj as JackLantern).state != JackLantern.State.enable)
                return;

            if (obj.IsChristmasTree && (obj as ChristmasTree).state != ChristmasTree.State.enable)
                return;

            if (obj.IsChristmasBall && (obj as ChristmasBall).state != ChristmasBall.State.tree)
                return;

            // These quest objects count only once IsComplited is true at creation.
            if (obj.IsRock_pass || obj.IsObelisk || obj.IsFlyship || obj.IsGap || obj.IsWall || obj.IsKuvshin || obj.IsDef_tower || obj.IsRudnik || obj.IsHeaven_forge || obj.IsCrystals || obj.IsTables)
            {
                if (!(obj as QuestObject).IsComplited)
                    return;
            }

            // All matching slots advance. Two build_mill01 slots both gain 1 from one Obj_Mill01,
            // and a restore_well slot and a build_watercolumn slot both gain 1 from one
            // Obj_WaterColumn.
            foreach (var key in objectsIndexes.Keys)
            {
                if (objectsIndexes[key] == type)
                {
                    
                    // Object progress only increments; nothing in this class lowers it.
                    taskHaveAmount[key]++;
                    if (event_taskChanged != null)
                        event_taskChanged();
                }
            }

            Schedule.Action(() => CheckIfTasksCompleted(), 0.1f);
        }

        /// <summary>
        /// Counts destructions like creations, but first folds obstacle variants onto the base type
        /// AddToDictionaries uses, and it applies no state gates.
        /// </summary>
        void Handleevent_beforeObjectDestroyed(BaseObject obj)
        {
            ObjectType type = obj.ObjectType;

            // A waterlily with additionalInfo_1 equal to 1 is skipped entirely, with no count and
            // no completion check scheduled.
            if (obj.IsWaterlily && obj.additionalInfo_1 == 1)
                return;

            // Example: destroying an Obst_Stone03 sets type to Obst_Stone01, so a remove_stone
            // slot gains 1. Branches that assign a type to itself leave it as read, and unlisted
            // types keep their own value.
            if (obj.ObjectType == ObjectType.Obst_Pit02 || obj.ObjectType == ObjectType.Obst_Pit03)
                type = ObjectType.Obst_Pit01;
            else if (obj.ObjectType == ObjectType.Obst_Wood02 || obj.ObjectType == ObjectType.Obst_Wood03)
                type = ObjectType.Obst_Wood01;
            else if (obj.ObjectType == ObjectType.Obst_Stone02 || obj.ObjectType == ObjectType.Obst_Stone03)
                type = ObjectType.Obst_Stone01;
            else if (obj.ObjectType == ObjectType.Obst_Swamp02 || obj.ObjectType == ObjectType.Obst_Swamp03)
                type = ObjectType.Obst_Swamp01;
            else if (obj.ObjectType == ObjectType.Obst_Bridge02 || obj.ObjectType == ObjectType.Obst_Bridge03 || obj.ObjectType == ObjectType.Obst_Bridge04 || obj.ObjectType == ObjectType.Obst_Bridge05)
                type = ObjectType.Obst_Bridge01;
            else if (obj.ObjectType == ObjectType.Obst_Troll2)
                type = ObjectType.Obst_Troll;
            else if (obj.ObjectType == ObjectType.Obst_Fish || obj.ObjectType == ObjectType.Obst_Fish2)
                type = ObjectType.Obst_Fish;
            else if (obj.ObjectType == ObjectType.Obst_Slepyhead || obj.ObjectType == ObjectType.Obst_Slepyhead2)
                type = ObjectType.Obst_Slepyhead;
            else if (obj.ObjectType == ObjectType.Obst_Ghost)
                type = ObjectType.Obst_Ghost;
            else if (obj.ObjectType == ObjectType.Obst_Wolf)
                type = ObjectType.Obst_Wolf;
            else if (obj.ObjectType == ObjectType.Obst_Idol)
                type = ObjectType.Obst_Idol;
            else if (obj.ObjectType == ObjectType.Obst_Tornado)
                type = ObjectType.Obst_Tornado;
            else if (obj.ObjectType == ObjectType.Obst_Stonewall)
                type = ObjectType.Obst_Stonewall;
            else if (obj.ObjectType == ObjectType.Obst_Bats)
                type = ObjectType.Obst_Bats;
            else if (obj.ObjectType == ObjectType.Obst_Shark)
                type = ObjectType.Obst_Shark;
            else if (obj.ObjectType == ObjectType.Obst_Bear)
                type = ObjectType.Obst_Bear;
            else if (obj.ObjectType == ObjectType.Obst_octopus)
                type = ObjectType.Obst_octopus;
            else if (obj.ObjectType == ObjectType.Obst_obelus)
                type = ObjectType.Obst_obelus;
            else if (obj.ObjectType == ObjectType.Obst_gapr)
                type = ObjectType.Obst_gapr;
            else if (obj.ObjectType == ObjectType.Obst_crystalr)
                type = ObjectType.Obst_crystalr;
            else if (obj.ObjectType == ObjectType.Obst_coll_anchor)
                type = ObjectType.Obst_coll_anchor;
            else if (obj.ObjectType == ObjectType.Obst_coll_crystal_ball)
                type = ObjectType.Obst_coll_crystal_ball;
            else if (obj.ObjectType == ObjectType.Obst_coll_figurinegnome)
                type = ObjectType.Obst_coll_figurinegnome;
            else if (obj.ObjectType == ObjectType.Obst_coll_fortification_book)
                type = ObjectType.Obst_coll_fortification_book;
            else if (obj.ObjectType == ObjectType.Obst_coll_harpy_helmet)
                type = ObjectType.Obst_coll_harpy_helmet;
            else if (obj.ObjectType == ObjectType.Obst_coll_kraken_tentacle)
                type = ObjectType.Obst_coll_kraken_tentacle;
            else if (obj.ObjectType == ObjectType.Obst_coll_magic_coral)
                type = ObjectType.Obst_coll_magic_coral;
            else if (obj.ObjectType == ObjectType.Obst_coll_magic_wand)
                type = ObjectType.Obst_coll_magic_wand;
            else if (obj.ObjectType == ObjectType.Obst_coll_shark_jaws)
                type = ObjectType.Obst_coll_shark_jaws;
            else if (obj.ObjectType == ObjectType.Obst_coll_standardvictory)
                type = ObjectType.Obst_coll_standardvictory;
            else if (obj.ObjectType == ObjectType.Obst_coll_troll_club)
                type = ObjectType.Obst_coll_troll_club;
            else if (obj.ObjectType == ObjectType.Obst_coll_troll_crown)
                type = ObjectType.Obst_coll_troll_crown;
            else if (obj.ObjectType == ObjectType.Obst_coll_troll_shield)
                type = ObjectType.Obst_coll_troll_shield;
            else if (obj.ObjectType == ObjectType.Obst_coll_wizards_hat)
                type = ObjectType.Obst_coll_wizards_hat;

            // Any destroyed object whose resulting type matches a slot advances it, whatever kind
            // of object it is.
            foreach (var key in objectsIndexes.Keys)
            {
                if (objectsIndexes[key] == type)
                {
                    taskHaveAmount[key]++;
                    if (event_taskChanged != null)
                        event_taskChanged();
                }
            }

            Schedule.Action(() => CheckIfTasksCompleted(), 0.1f);
        }

        /// <summary>
        /// Walks all six slots, loaded or not, and returns false at the first slot whose progress
        /// is below its target without raising anything. With targets {5, 3, 0, 0, 0, 0} and
        /// progress {5, 2, 0, 0, 0, 0} it stops at slot 1; once slot 1 reaches 3 it raises
        /// event_tasksCompleted and returns true. Progress above the target also counts as met.
        /// </summary>
        public bool CheckIfTasksCompleted()
        {
            for (int i = 0; i < taskAmount.Length; i++)
            {
                if (taskHaveAmount[i] < taskAmount[i])
                    return false;
            }

            if (event_tasksCompleted != null)
                event_tasksCompleted();

            return true;
        }

        /// <summary>
        /// Raises completion regardless of slot progress and changes no counts.
        /// </summary>
        public void Edt_ForceWin()
        {
            if (event_tasksCompleted != null)
                event_tasksCompleted();
        }

        /// <summary>
        /// Adds one to each slot mapped to objType with no variant folding and no state gates, then
        /// schedules a completion check like the handlers do.
        /// </summary>
        public void TaskSpecial(ObjectType objType)
        {
            foreach (var key in objectsIndexes.Keys)
            {
                if (objectsIndexes[key] == objType)
                {
                    taskHaveAmount[key]++;
                    if (event_taskChanged != null)
                        event_taskChanged();
                }
            }

            Schedule.Action(() => CheckIfTasksCompleted(), 0.1f);
        }

        /// <summary>
        /// As an iterator, its body runs only while driven, for example by StartCoroutine. The type
        /// is read on the first step, before the wait, so the slot that counts is fixed even if the
        /// object is gone after the delay.
        /// </summary>
        IEnumerator CheckTaskSpecial(BaseObject ob)
        {
            ObjectType targetType = ob.ObjectType;

            // WaitForSeconds uses scaled game time, so the delay stretches or stalls with
            // Time.timeScale.
            yield return new WaitForSeconds(6f);

            foreach (var key in objectsIndexes.Keys)
            {
                if (objectsIndexes[key] == targetType)
                {
                    taskHaveAmount[key]++;
                    if (event_taskChanged != null)
                        event_taskChanged();
                }
            }

            Schedule.Action(() => CheckIfTasksCompleted(), 0.1f);
        }

        /// <summary>
        /// Same delayed count as the BaseObject overload, with the object type given directly.
        /// </summary>
        IEnumerator CheckTaskSpecial(ObjectType objType)
        {
            yield return new WaitForSeconds(6f);

            foreach (var key in objectsIndexes.Keys)
            {
                if (objectsIndexes[key] == objType)
                {
                    taskHaveAmount[key]++;
                    if (event_taskChanged != null)
                        event_taskChanged();
                }
            }

            Schedule.Action(() => CheckIfTasksCompleted(), 0.1f);
        }
    }
}
