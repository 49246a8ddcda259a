namespace TimeManagerEngine
{
    using System.Collections.Generic;

    using UnityEngine;

    /// <summary>
    /// Runs callbacks once after a delay. With isGameTime the delay counts game time (AppTimer's
    /// game delta), so pausing the game also holds the action; the map objects, units and building
    /// animations schedule this way. Otherwise it counts GUI time and runs even while the game is
    /// paused, as the task checks do. A hidden runner object, made on first use and kept through
    /// scene loads, ticks the list every frame.
    /// </summary>
    public static class Schedule
    {
        private class ScheduledAction
        {
            public System.Action callback;
            public float timeLeft;
            public bool isGameTime;
        }

        /// <summary>
        /// The component that ticks the schedule from its Update.
        /// </summary>
        private class Runner : MonoBehaviour
        {
            private void Update()
            {
                Tick();
            }
        }

        private static readonly List<ScheduledAction> actions = new List<ScheduledAction>();

        private static Runner runner;

        public static void Action(System.Action callback, float delay, bool isGameTime = false)
        {
            CreateRunner();

            ScheduledAction action = new ScheduledAction();
            action.callback = callback;
            action.timeLeft = delay;
            action.isGameTime = isGameTime;
            actions.Add(action);
        }

        /// <summary>
        /// Drops every pending call of the callback; delegates are matched by equality, so the same
        /// method on the same object matches.
        /// </summary>
        public static void RemoveAction(System.Action callback)
        {
            actions.RemoveAll(a => a.callback == callback);
        }

        private static void CreateRunner()
        {
            if (runner != null)
            {
                return;
            }

            GameObject runnerObject = new GameObject("Schedule");
            Object.DontDestroyOnLoad(runnerObject);
            runner = runnerObject.AddComponent<Runner>();
        }

        private static void Tick()
        {
            AppTimer timer = AppTimer.I;
            float gameDTime = timer != null ? timer.gameDTime : Time.deltaTime;
            float guiDTime = timer != null ? timer.guiDTime : Time.deltaTime;

            for (int i = 0; i < actions.Count; i++)
            {
                actions[i].timeLeft -= actions[i].isGameTime ? gameDTime : guiDTime;
            }

            // Due actions are taken out one at a time before they run, so a callback may schedule
            // or remove others, including itself, while the list is being worked through.
            ScheduledAction due = actions.Find(a => a.timeLeft <= 0f);
            while (due != null)
            {
                actions.Remove(due);

                // A callback on an engine object destroyed meanwhile, e.g. with its scene, is
                // dropped; static methods, lambdas and plain objects always run.
                if (!(due.callback.Target is Object target) || target != null)
                {
                    due.callback();
                }

                due = actions.Find(a => a.timeLeft <= 0f);
            }
        }
    }
}
