/*
 * Checks how a level starts. Loading level 1 must build the objects, tasks and path links its JSON
 * file in streaming assets describes. The start sequence must hold game time at 0 until its last
 * panel closes, and then run the star timer. A goal with two crystals must need both upgrades.
 * LevelTime reads TimerPanel's private levelTime by reflection for the timer checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TimeManagerEngine.Host;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    public class LevelStartTests
    {
        private static float LevelTime()
        {
            FieldInfo levelTime = typeof(TimerPanel).GetField("levelTime", BindingFlags.Instance | BindingFlags.NonPublic);
            return (float)levelTime.GetValue(TimerPanel.I);
        }

        [Fact]
        public void LevelOneLoadsItsObjectsTasksAndPathsFromItsFile()
        {
            Game.LoadLevel(1);
            // The level file is parsed again with the same LDLevel type, so the scene can be
            // compared with its source entry by entry, in file order.
            LDLevel file = Newtonsoft.Json.JsonConvert.DeserializeObject<LDLevel>(
                File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Levels/level_01.txt")));

            Assert.Equal(file.objects.Select(o => o.id), ObjectsManager.I.objectsList.Select(o => o.ObjectID));
            Assert.Equal(file.objects.Select(o => o.object_pointId), ObjectsManager.I.objectsList.Select(o => o.ObjectPathPoint.PointID));
            Assert.Equal(file.objects.Select(o => (ObjectType)o.type), ObjectsManager.I.objectsList.Select(o => o.ObjectType));
            Assert.Single(ObjectsManager.I.housesList);
            // The task arrays can be longer than the file's task list, so only their first entries
            // are compared.
            Assert.Equal(file.tasks.Select(t => t.task_type), TaskManager.I.taskType.Take(file.tasks.Count));
            Assert.Equal(file.tasks.Select(t => t.task_amount), TaskManager.I.taskAmount.Take(file.tasks.Count));
            Assert.Equal(file.end_condition.end_condition_amount03, TaskManager.I.endCodtitionAmount03);
            // Sorted because only the set of links to point 3 is checked, not their order.
            Assert.Equal(new[] { 2, 4, 5, 6 }, PathGraph.I.GetPathPointById(3).LinkedPoints.Select(p => p.PointID).OrderBy(id => id));
        }

        [Fact]
        public void TheStartSequenceRunsGameTimeAndTheTimerAtHalfSpeed()
        {
            Game.LoadLevel(1);
            // Game time stays at 0 while the start panels are showing.
            Assert.Equal(0f, AppTimer.I.gameTimeScale);
            string startPanel = Game.Do("wait 1", "screen");
            Assert.Contains("\"Goals of level 1\"", startPanel);
            Assert.Contains("[click: StartOk]", startPanel);

            Game.Do("click StartOk", "wait 1");
            DialogImplementation01 dialog = UnityEngine.Object.FindObjectOfType<DialogImplementation01>();
            Assert.True(dialog.clickZONE.activeInHierarchy);
            // Clicks the dialog's zone every 0.5 s until it hides, whatever number of lines the
            // dialog has.
            while (dialog.clickZONE.activeInHierarchy)
            {
                dialog.clickZONE.GetComponent<tk2dUIItem>().SimulateClick();
                Game.Do("wait 0.5");
            }
            Assert.True(UnityEngine.Object.FindObjectOfType<StartMessage>().IsShowed);

            Game.Do("click StartMessageOk", "wait 1");
            Assert.Equal(1f, AppTimer.I.gameTimeScale);
            Assert.False(TimerPanel.I.PauseTimer);
            Assert.True(TimerPanel.I._levelstart);

            // Every 0.2 s the timer adds 0.1 at game time scale 1: half a unit a second.
            float start = LevelTime();
            Game.Do("wait 10");
            Assert.InRange(LevelTime() - start, 4.8f, 5.2f);
            Assert.Equal(1 - 0.5f * LevelTime() / TaskManager.I.endCodtitionAmount03, TimerPanel.I.timeProgress.Value, 3);
        }

        [Fact]
        public void TheCrystalGoalOfLevel33IsMetOnlyOnceBothCrystalsAreUpgraded()
        {
            Game.Level(33);
            // Both obstacles are cleared first. After the first crystal 1 is still needed; only
            // after the second is the goal line gone.
            Game.Do("click ObjectsManager/Obstacle(Clone)#1", "wait 10", "click ObjectsManager/Obstacle(Clone)#2", "wait 10");
            Assert.Contains("Build the magic crystals^c00DF (1)", Game.Do("click ObjectsManager/Crystals(Clone)#1", "wait 20", "screen"));
            Assert.DoesNotContain("Build the magic crystals", Game.Do("click ObjectsManager/Crystals(Clone)#2", "wait 20", "screen"));
        }
    }
}
