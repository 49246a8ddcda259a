/*
 * Runs three timed boosts: freeze time, movement speed and work speed. Each Boost waits out its
 * cooldown, becomes ready, and runs for its work time when UseBoost is called, while Update counts
 * both timers down on game time. MovementSpeedCoeff and WorkSpeedCoeff return 2 while the matching
 * boost works and 1 otherwise, and unit animation speeds are refreshed whenever a speed boost
 * starts or ends. Update does nothing until InitBoosts or LoadData has filled boosts.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

namespace TimeManagerEngine
{
    public class BoostsManager : wqLocalSingletonBehaviour<BoostsManager>
    {
        [Serializable]
        public class Boost
        {
            public readonly BoostType type;
            public bool isAvailable;
            private float remainingCooldownTime;
            public float remainingWorkTime;

            public Boost(BoostType boostType)
            {
                type = boostType;
                // A new boost starts in full cooldown; for example, FreezeTime waits 120 seconds
                // of game time before its first use.
                RemainingCooldownTime = BoostCooldownTime[type];
                remainingWorkTime = 0;
            }

            public bool isReadyToUse
            {
                // Ready means available, cooldown at zero and not already working.
                get { return isAvailable && RemainingCooldownTime <= 0 && !isWorking; }
            }

            public bool isWorking
            {
                get { return isAvailable && remainingWorkTime > 0; }
            }

            public float RemainingCooldownTime
            {
                get { return remainingCooldownTime; }
                set { remainingCooldownTime = value; }
            }
        }

        public Dictionary<BoostType, Boost> boosts;

        /// <summary>
        /// Seconds of game time each boost stays active once used.
        /// </summary>
        public static readonly Dictionary<BoostType, float> BoostWorkTime = new Dictionary<BoostType, float>
            {
                { BoostType.FreezeTime,     20f },
                { BoostType.MovementSpeed,  30f },
                { BoostType.WorkSpeed,      30f },
            };

        /// <summary>
        /// Seconds of game time before a boost can be used again.
        /// </summary>
        public static readonly Dictionary<BoostType, float> BoostCooldownTime = new Dictionary<BoostType, float>
            {
                { BoostType.FreezeTime,     120f },
                { BoostType.MovementSpeed,  30f },
                { BoostType.WorkSpeed,      40f },
            };
        
        public float MovementSpeedCoeff { get { return boosts[BoostType.MovementSpeed].isWorking ? 2 : 1; } }
        public float WorkSpeedCoeff     { get { return boosts[BoostType.WorkSpeed].isWorking ? 2 : 1; } }


        public event Action<BoostType> event_boostUsed;

        public void InitBoosts()
        {
            boosts = new Dictionary<BoostType, Boost>();
            boosts.Add(BoostType.FreezeTime, new Boost(BoostType.FreezeTime));
            boosts.Add(BoostType.MovementSpeed, new Boost(BoostType.MovementSpeed));
            boosts.Add(BoostType.WorkSpeed, new Boost(BoostType.WorkSpeed));
        }

        public void LoadData(List<int> availableBoosts)
        {
            InitBoosts();
            // Availability comes from a list of boost ids matched against the enum's int values;
            // for example, [1, 3] enables only FreezeTime and WorkSpeed.
            boosts.Values.Do(a => a.isAvailable = availableBoosts.Contains((int)a.type));
        }

        /// <summary>
        /// Returns false without side effects when the boost is unavailable or not ready. Otherwise
        /// it starts the work time, refreshes unit speeds for speed boosts, notifies listeners and
        /// plays a sound.
        /// </summary>
        public bool UseBoost(BoostType boostType)
        {
            Boost boost = boosts[boostType];
            if (!boost.isAvailable || !boost.isReadyToUse)
            {
                return false;
            }
            boost.remainingWorkTime = BoostWorkTime[boostType];
            boost.RemainingCooldownTime = BoostCooldownTime[boostType];
            if (boost.type == BoostType.MovementSpeed || boost.type == BoostType.WorkSpeed)
            {
                UpdateUnitsSpeed();
            }
            if (event_boostUsed != null)
            {
                event_boostUsed(boostType);
            }

            switch (boostType)
            {
                case BoostType.MovementSpeed: AudioManager.I.PlaySound(AudioClipId.sound_bonus_speed);	break;
                case BoostType.WorkSpeed: 	  AudioManager.I.PlaySound(AudioClipId.sound_bonus_work);	break;
				case BoostType.FreezeTime: 	  AudioManager.I.PlaySound(AudioClipId.sound_bonus_freeze);	break;
				default: break;
            }
            return true;
        }

        void Update()
        {
            if (boosts == null)
            {
                return;
            }

            // reduce working time
            foreach (var boost in boosts.Values.Where(a => a.isWorking))
            {
                // The timers run on scaled game time, so they pause while AppTimer's game time
                // scale is 0.
                boost.remainingWorkTime -= AppTimer.I.gameDTime;
                boost.remainingWorkTime = Mathf.Max(0, boost.remainingWorkTime);

                // When the work time reaches zero, the cooldown restarts from full, so it is
                // counted from the end of the effect; for example, MovementSpeed is ready again
                // about 30 + 30 = 60 seconds after use.
                if (!boost.isWorking)
                {
                    boost.RemainingCooldownTime = BoostCooldownTime[boost.type];
                    if (boost.type == BoostType.MovementSpeed || boost.type == BoostType.WorkSpeed)
                    {
                        UpdateUnitsSpeed();
                    }
                }
            }

            // reduce reload time
            foreach (var boost in boosts.Values.Where(a => a.isAvailable && !a.isReadyToUse))
            {
                boost.RemainingCooldownTime -= AppTimer.I.gameDTime;
                boost.RemainingCooldownTime = Mathf.Max(0, boost.RemainingCooldownTime);
            }
        }

        public enum BoostType
        {
            None = 0,
            FreezeTime = 1,
            MovementSpeed = 2,
            WorkSpeed = 3,
        }

        /// <summary>
        /// Recomputes the animator speed of every worker in every house and shows the speed effect
        /// on them only while MovementSpeed works.
        /// </summary>
        private void UpdateUnitsSpeed()
        {
            foreach (Unit unit in ObjectsManager.I.housesList.SelectMany(a => a.workers))
            {
                unit.animator.speed = unit.GetAnimationSpeed(unit.animator.GetCurrentAnimatorStateInfo(0));
                unit.effect_speedBoost.SetActive(boosts[BoostType.MovementSpeed].isWorking);
            }
        }
    }
}
