using System.Linq;
using TimeManagerEngine.Host;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    /// <summary>Goals, stars and the end of a level; boosts, pause, trophies and music in a level.</summary>
    public class LevelEndTests
    {
        /// <summary>Clicks the map object of that id, as a pointer does.</summary>
        private static void Click(int id)
        {
            ObjectsManager.I.objectsList.First(o => o != null && o.ObjectID == id).uiItem.SimulateClick();
            Game.Do("wait 0.1");
        }

        /// <summary>Level 1's goals: food held 5, the stone cleared, the worker house built.</summary>
        private static void PlayLevelOne()
        {
            Click(3);
            Game.Do("wait 8");
            Click(4);
            Game.Do("wait 8");
            Click(5);
            Game.Do("wait 10");
            Click(7);
            Click(9);
            Game.Do("wait 20");
            Click(6);
            Game.Do("wait 20");
        }

        [Fact]
        public void LevelOnePlayedToItsEndShowsItsStarsAndTheMapOffersLevelTwoAlsoInASecondRun()
        {
            Game.Start();
            Game.Do("wait 1", "set NameInput Alice", "click NewPlayerOk", "wait 0.5", "click PlayButton", "wait 2",
                "click NextButton", "wait 1.2", "click NextButton", "wait 1.2", "click NextButton", "wait 2",
                "click Level1", "wait 1.5", "click StartOk", "wait 1", "click DialogSkipButton", "wait 1", "click StartMessageOk", "wait 1");
            string goals = Game.Do("screen");
            Assert.Contains("Gather food^c00DF (5)", goals);
            Assert.Contains("Clear the stones^c00DF (1)", goals);

            Click(3);
            Game.Do("wait 8");
            Click(4);
            Game.Do("wait 8");
            Click(5);
            string stoneCleared = Game.Do("wait 10", "screen");
            Assert.DoesNotContain("Clear the stones", stoneCleared);
            Assert.Contains("Gather food^c00DF (4)", stoneCleared);
            Assert.Equal("task_solved", Object.FindObjectOfType<TasksPanel>().tasksIcons[1].CurrentSprite.name);
            Click(7);
            Click(9);
            Game.Do("wait 20");
            Click(6);
            Game.Do("wait 15");
            Assert.Equal(3, Player.I.levelStars[0]);
            Assert.Equal(2, Player.I.MaxAvailableLevel);
            Assert.Equal(0f, AppTimer.I.gameTimeScale);

            string finish = Game.Do("wait 5", "screen");
            Assert.Contains("\"Level 1 complete!\"", finish);
            Assert.Equal(3, finish.Split("sprite finish_star").Length - 1);
            Assert.DoesNotContain("PauseButton", finish);

            string map = Game.Do("click FinishMap", "wait 2", "screen");
            Assert.Equal("MetaMap", Game.Scene);
            Assert.Contains("[click: Level2]", map);
            Assert.DoesNotContain("[click: Level3]", map);
            Assert.Contains("sprite stars_3", map);

            Game.Start(false);
            Assert.Equal(3, Player.I.levelStars[0]);
            Game.Do("click PlayButton", "wait 2");
            Assert.Equal("MetaMap", Game.Scene);
            Assert.Contains("[click: Level2]", Game.Do("screen"));
        }
    }
}
namespace TimeManagerEngine.Tests
{
    public class W11Scratch
    {
        static string Music()
        {
            var f = typeof(AudioManager).GetField("musicSource", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var s = (UnityEngine.AudioSource)f.GetValue(AudioManager.I);
            return Game.Scene + ":" + (s.clip == null ? "null" : s.clip.name) + " playing=" + s.isPlaying + " vol=" + s.volume + "\n";
        }
        [Xunit.Fact]
        public void Scratch()
        {
            string log = "";
            Game.Start();
            Game.Do("wait 3"); log += Music();
            Game.Do("set NameInput Alice", "click NewPlayerOk", "wait 0.5", "click PlayButton", "wait 3"); log += Music();
            Game.Do("wait 70"); log += Music();
            Game.Do("click NextButton", "wait 1.2", "click NextButton", "wait 1.2", "click NextButton", "wait 3"); log += Music();
            Game.Do("wait 70"); log += Music();
            Game.Do("click Level1", "wait 3"); log += Music();
            Game.Do("wait 70"); log += Music();
            System.IO.File.WriteAllText("/tmp/w11-scratch.txt", log);
        }
    }
}
