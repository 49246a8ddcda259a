/*
 * Awards trophies and collection items and queues their popups for the achievement panel. When
 * trophies are enabled, DoAwake subscribes handlers to events of the player, object, task, boost
 * and enemy managers, and DoDestroy removes them again. The handlers and the per-frame Update
 * check counters kept on Player and call EarnAchievement, which marks the slot in
 * Player.I.achievements, queues the popup, checks the all-trophies award and saves. Update then
 * starts at most one trophy popup and one collection popup per frame, and only while the panel is
 * not animating.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class AchievementManager : wqLocalSingletonBehaviour<AchievementManager>
    {
        public GameAchievementPanel panel;
        /// <summary>
        /// These are shared fields, not locals: i is used by Handleevent_taskChanged, j by
        /// CheckAllTrophieEarned, and n and counter by Handleevent_tasksCompleted. Because the
        /// names differ, the nested call chain Handleevent_tasksCompleted → EarnAchievement →
        /// CheckAllTrophieEarned does not overwrite n or counter. Each method resets its own field
        /// before it loops.
        /// </summary>
        int i, j, n, counter, earnedCount;
        /// <summary>
        /// This is a FIFO queue of trophies waiting for the panel. Update shows index 0 and removes
        /// it, so [Healer, Builder] shows Healer first, and Builder waits until panel.IsAnimate is
        /// false again.
        /// </summary>
        List<AchievementType> showList = new List<AchievementType>();
        /// <summary>
        /// This list runs in parallel with showListObjtypeCollection: the same index pairs a
        /// collection id with its object type. EarnCollectionItem adds to both, and Update removes
        /// from both, so the two lists must keep equal lengths.
        /// </summary>
        List<int> showListCollection = new List<int>();
        List<ObjectType> showListObjtypeCollection = new List<ObjectType>();

        [HideInInspector]
        public List<AchievementType> earnedList = new List<AchievementType>();

        /// <summary>
        /// Subscriptions depend on ProjectSettings.I.isTrophiesEnabled, so with trophies disabled
        /// no handler runs. EarnAchievement can still be called directly, and Update still polls
        /// the counters.
        /// </summary>
        public override void DoAwake()
        {
            if (ProjectSettings.I.isTrophiesEnabled)
            {
                Player.I.event_resourcesAmountChanged += Handleevent_resourcesAmountChanged;
                GameLogicManager.I.event_afterObjectCreated += Handleevent_afterObjectCreated;
                GameLogicManager.I.event_beforeObjectDestroyed += Handleevent_beforeObjectDestroyed;
                TaskManager.I.event_taskChanged += Handleevent_taskChanged;
                TaskManager.I.event_tasksCompleted += Handleevent_tasksCompleted;
                BoostsManager.I.event_boostUsed += Handleevent_boostUsed;
                EnemyManager.I.gremlinAchievement += Handleevent_gremlinWasDestroied;
            }
        }

        /// <summary>
        /// The unsubscribe is gated by the same setting as DoAwake, so it removes exactly what was
        /// added. Every manager except Player is touched only if its Inited flag is true.
        /// base.DoDestroy runs last, after the handlers are gone.
        /// </summary>
        public override void DoDestroy()
        {
            if (ProjectSettings.I.isTrophiesEnabled)
            {
                Player.I.event_resourcesAmountChanged -= Handleevent_resourcesAmountChanged;
                if (wqLocalSingletonBehaviour<GameLogicManager>.Inited)
                {
                    GameLogicManager.I.event_afterObjectCreated -= Handleevent_afterObjectCreated;
                    GameLogicManager.I.event_beforeObjectDestroyed -= Handleevent_beforeObjectDestroyed;
                }
                if (wqLocalSingletonBehaviour<TaskManager>.Inited)
                {
                    TaskManager.I.event_taskChanged -= Handleevent_taskChanged;
                    TaskManager.I.event_tasksCompleted -= Handleevent_tasksCompleted;
                }
                if (wqLocalSingletonBehaviour<BoostsManager>.Inited)
                {
                    BoostsManager.I.event_boostUsed -= Handleevent_boostUsed;
                }
                if (wqLocalSingletonBehaviour<EnemyManager>.Inited)
                {
                    EnemyManager.I.gremlinAchievement -= Handleevent_gremlinWasDestroied;
                }
            }
            base.DoDestroy();
        }


        void Update()
        {
            // Each frame, at most one popup of each kind is handed to the panel. For example, if
            // three trophies are earned at once, they appear one after another as each animation
            // ends.
            if (showList.Count > 0 && panel.IsAnimate == false)
            {
                panel.Show(showList[0]);
                showList.RemoveAt(0);
            }
            if (showListCollection.Count > 0 && panel.IsAnimate == false)
            {
                panel.Show(showListCollection[0], showListObjtypeCollection[0]);
                showListCollection.RemoveAt(0);
                showListObjtypeCollection.RemoveAt(0);
            }

            // The exact-equality checks fire only while the count sits at that value;
            // EarnAchievement ignores repeats.
            if (Player.I.HealerFullCount == 10)
            {
                EarnAchievement(AchievementType.Healer);
            }
            if (Player.I.repairbuildingFullCount == 20)
            {
                EarnAchievement(AchievementType.Builder);
            }
            // Because this uses >= rather than equality, ClearRoads is still awarded if the count
            // has already passed 50.
            if (Player.I.TrollFullCount >= 50)
            {
                EarnAchievement(AchievementType.ClearRoads);
            }

        }

        /// <summary>
        /// Slots are indexed by the enum value, and a value below 1 means not earned. The order
        /// matters: the type is queued first, then CheckAllTrophieEarned may append AllTrophies
        /// after it, so that popup shows second. The single Save afterwards stores both.
        /// </summary>
        public void EarnAchievement(AchievementType type)
        {
            // Awarding is idempotent: a trophy is queued, listed, checked for all trophies and
            // saved once.
            if (Player.I.achievements[(int)type] < 1)
            {
                Player.I.achievements[(int)type] = 1;
                showList.Add(type);
                earnedList.Add(type);
                CheckAllTrophieEarned();

                Player.I.Save();
            }
        }

        public void EarnOctopusAchivment()
        {
            // Slot 13 is set directly; as in EarnAchievement, an earned trophy is not queued,
            // listed or saved again.
            if (Player.I.achievements[(int)AchievementType.OctopusHunter] < 1)
            {
                Player.I.achievements[(int)AchievementType.OctopusHunter] = 1;
                showList.Add(AchievementType.OctopusHunter);
                earnedList.Add(AchievementType.OctopusHunter);
                CheckAllTrophieEarned();

                Player.I.Save();
            }
        }
        /// <summary>
        /// Unlike trophies, this has no earned check: each call queues a popup, sets the unlock
        /// flag for idcollection and saves. idcollection must be a valid index into
        /// collectionitemUnlock.
        /// </summary>
        public void EarnCollectionItem(int idcollection, ObjectType type)
        {
            showListCollection.Add(idcollection);
            showListObjtypeCollection.Add(type);
            Player.Instance.collectionitemUnlock[idcollection] = 1;
            Player.I.Save();
        }

        /// <summary>
        /// The method counts every slot at 1 or more, including the one just set. The AllTrophies
        /// slot is still below 1 here, so it is never counted. For example, 13 earned plus the new
        /// one gives 14, which awards AllTrophies. This method does not save; both earn methods
        /// save right after calling it.
        /// </summary>
        void CheckAllTrophieEarned()
        {
            if (Player.I.achievements[(int)AchievementType.AllTrophies] < 1)
            {
                earnedCount = 0;
                for (j = 0; j < Player.I.achievements.Length; j++)
                {
                    if (Player.I.achievements[j] >= 1)
                    {
                        earnedCount++;
                    }
                }
                if (earnedCount >= 14)
                {
                    Player.I.achievements[(int)AchievementType.AllTrophies] = 1;
                    showList.Add(AchievementType.AllTrophies);
                    earnedList.Add(AchievementType.AllTrophies);
                }

            }
        }

        public void Handleevent_trollWasDestroied()
        {

        }

        /// <summary>
        /// The method reports gremlin progress to the TaskManager found in the scene, then awards
        /// Gremlin100 once GremlinFullCount reaches 5 or more. Nothing here increments that count.
        /// </summary>
        void Handleevent_gremlinWasDestroied()
        {
            Object.FindObjectOfType<TaskManager>().TaskSpecial(ObjectType.Obj_Gremlins);
            Debug.Log(" Player.I.GremlinFullCount " + Player.I.GremlinFullCount);
            if (Player.I.GremlinFullCount >= 5)
            {
                EarnAchievement(AchievementType.Gremlin100);
            }
        }

        void Handleevent_resourcesAmountChanged(ResourcesAmount obj)
        {

        }

        /// <summary>
        /// Each check runs per created object. Gardener and Humourist need the exact count at the
        /// moment a matching object appears, Miller needs the specific type Obj_Mill01, and Worker
        /// needs 6 or more workers when a house is created. Healer is checked regardless of type,
        /// as Update also does; the repeat is harmless because EarnAchievement ignores earned
        /// trophies.
        /// </summary>
        void Handleevent_afterObjectCreated(BaseObject obj)
        {
            if (GameConsts.IsGardenTree(obj.ObjectType))
            {
                if (Player.I.gardentreeFullCount == 10)
                {
                    EarnAchievement(AchievementType.Gardener);
                }
            }
            if (Player.I.HealerFullCount == 10)
            {
                EarnAchievement(AchievementType.Healer);
            }
            if (GameConsts.IsMill(obj.ObjectType))
            {
                if (obj.ObjectType == ObjectType.Obj_Mill01)
                {
                    EarnAchievement(AchievementType.Miller);
                }
            }
            if (GameConsts.IsHouse(obj.ObjectType))
            {
                if (Player.I.ResourcesHave.worker >= 6)
                {
                    EarnAchievement(AchievementType.Worker);
                }
            }
            if (GameConsts.IsHumoristHouse(obj.ObjectType))
            {
                if (Player.I.HumoristFullCount == 50)
                {
                    EarnAchievement(AchievementType.Humourist);
                }
            }
            if (GameConsts.IsChestProduct(obj.ObjectType))
            {
                ChestProduct chestProd = obj as ChestProduct;
                if(chestProd.state == ChestProduct.State.open)
                {
                    
                }
            }
        }

        void Handleevent_beforeObjectDestroyed(BaseObject obj)
        {

        }

        void Handleevent_taskChanged()
        {
            for (i = 0; i < TaskManager.I.taskType.Length; i++)
            {
                if (TaskManager.I.taskAmount[i] <= TaskManager.I.taskHaveAmount[i])
                {

                }
            }
        }

        /// <summary>
        /// levelStars is scanned in four index ranges: 0–12 (all 13 needed), 13–24, 25–36 and 37–48
        /// (all 12 needed in each). A level counts only when its stars reach Player.MAX_STARS. For
        /// example, 11 of 12 maxed in 13–24 gives counter 11, so Expert02 is not awarded.
        /// </summary>
        void Handleevent_tasksCompleted()
        {

            counter = 0;
            for (n = 0; n < 13; n++)
            {
                if (Player.I.levelStars[n] >= Player.MAX_STARS)
                {
                    counter++;
                }
            }
            if (counter >= 13)
            {
                EarnAchievement(AchievementType.Expert01);
            }

            counter = 0;
            for (n = 13; n < 25; n++)
            {
                if (Player.I.levelStars[n] >= Player.MAX_STARS)
                {
                    counter++;
                }
            }
            if (counter >= 12)
            {
                EarnAchievement(AchievementType.Expert02);
            }

            counter = 0;
            for (n = 25; n < 37; n++)
            {
                if (Player.I.levelStars[n] >= Player.MAX_STARS)
                {
                    counter++;
                }
            }
            if (counter >= 12)
            {
                EarnAchievement(AchievementType.Expert03);
            }

            counter = 0;
            for (n = 37; n < 49; n++)
            {
                if (Player.I.levelStars[n] >= Player.MAX_STARS)
                {
                    counter++;
                }
            }
            if (counter >= 12)
            {
                EarnAchievement(AchievementType.Expert04);
            }

            // complete turns false if any of the first Player.MAX_LEVEL entries is 0, and it never
            // turns back. BestoftheBest therefore needs every one of those entries to be nonzero.
            bool complete = true;
            for (int sw = 0; sw < Player.MAX_LEVEL; sw++)
            {
                if (Player.I.maxComplexityStarslevels[sw] == 0)
                {
                    complete = false;
                }
            }
            if (complete == true)
                EarnAchievement(AchievementType.BestoftheBest);
        }

        void Handleevent_boostUsed(BoostsManager.BoostType boostType)
        {

        }
    }
}
