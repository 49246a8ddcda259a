using TimeManagerEngine;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    public class EngineTests
    {
        [Fact]
        public void AppTimerScalesGameTimeInTheFrameLoop()
        {
            EngineHost.Reset();
            AppTimer timer = new GameObject("AppTimer").AddComponent<AppTimer>();
            float start = timer.gameTime;
            EngineHost.Run(1f);
            Assert.InRange(timer.gameTime - start, 0.95f, 1.05f);

            timer.gameTimeScale = 0;
            float frozen = timer.gameTime;
            EngineHost.Run(1f);
            Assert.Equal(frozen, timer.gameTime);
        }
    

        [Fact]
        public void AWindowShowsAndHidesThroughTheManagersCoroutines()
        {
            Game.Start();
            Game.Do("wait 1", "set NameInput Ann", "click NewPlayerOk", "wait 1", "click SettingsButton");
            SettingsPanel panel = Object.FindObjectOfType<SettingsPanel>();
            Assert.False(panel.IsShowed);
            Game.Do("wait 1");
            Assert.True(panel.IsShowed);

            Game.Do("click SettingsOk", "wait 1");
            Assert.True(panel.IsHidden);
            Assert.False(panel.gameObject.activeSelf);
        }

        [Fact]
        public void ASceneChangeReplacesTheObjectsButKeepsTheGlobalOnes()
        {
            Game.Start();
            AppTimer timer = AppTimer.I;
            MainMenuManager menu = Object.FindObjectOfType<MainMenuManager>();
            Player.I.NextScene = "MetaMap";
            Application.LoadLevel("Loader");
            EngineHost.Step();

            Assert.Equal("Loader", Application.loadedLevelName);
            Assert.True(menu == null);
            Assert.True(timer != null);
            Assert.Same(timer, AppTimer.I);
            EngineHost.Run(3);
            Assert.Equal("MetaMap", Application.loadedLevelName);
        }
}
}
