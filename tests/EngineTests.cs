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
    }
}
