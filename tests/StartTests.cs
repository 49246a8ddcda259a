/*
 * Drives the game through script commands to Game.Do from a fresh start and checks the scene, the
 * selected profile and the current level at each stage. The screen text lists each control with
 * its action, so "[set: NameInput]" means the new-player name field is offered.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstRunGoesFromANewProfileThroughComicsToTheFirstLevel()
        {
            Game.Start();
            Assert.Contains("[set: NameInput]", Game.Do("wait 1", "screen"));

            // The name typed here is asserted below as the selected profile id, so the field's
            // text becomes the profile's id.
            Game.Do("set NameInput Alice", "click NewPlayerOk", "wait 0.5", "click PlayButton", "wait 2");
            Assert.Equal("Comics01", Game.Scene);
            Assert.Equal("Alice", PlayerProfile.I.data.selectedId);

            Game.Do("click NextButton", "wait 1.2", "click NextButton", "wait 1.2", "click NextButton", "wait 2");
            Assert.Equal("MetaMap", Game.Scene);

            Game.Do("click Level1", "wait 1.5");
            Assert.Equal("Game_temp", Game.Scene);
            Assert.Equal(1, Player.I.CurrentLevel);
        }

        [Fact]
        public void SecondRunRemembersTheProfileAndPlayGoesToTheMap()
        {
            Game.Start();
            Game.Do("wait 1", "set NameInput Bob", "click NewPlayerOk", "wait 0.5", "click PlayButton", "wait 2",
                "click NextButton", "wait 1.2", "click NextButton", "wait 1.2", "click NextButton", "wait 2");

            // A restart with newProfile false keeps the profile saved by the first run, so the
            // name prompt must not come back.
            Game.Start(newProfile: false);
            Assert.DoesNotContain("[set: NameInput]", Game.Do("wait 1", "screen"));
            Game.Do("click PlayButton", "wait 2");
            Assert.Equal("MetaMap", Game.Scene);
        }

        [Fact]
        public void AnUnreadableProfileFileStartsLikeAFirstRun()
        {
            // Text that is no profile is written where the profile file lives; starting without a
            // new profile must then fall back to the name prompt.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "player.dat"), "not a profile");
            Game.Start(newProfile: false);
            Assert.Contains("[set: NameInput]", Game.Do("wait 1", "screen"));
        }

        [Fact]
        public void TheNewPlayerWindowTakesTheClicksOfTheMenuBehindIt()
        {
            Game.Start();
            // While the new-player window is open, menu buttons behind it refuse clicks: the play
            // button reports so and the bonus window never opens.
            string output = Game.Do("wait 1", "click PlayButton", "click BonusButton", "wait 1", "screen");
            Assert.Contains("(PlayButton takes no click now)", output);
            Assert.DoesNotContain("[click: BonusOk]", output);
            Assert.Equal("MainMenu", Game.Scene);
        }
    }
}
