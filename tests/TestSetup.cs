using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace TimeManagerEngine.Tests
{
    /// <summary>The profile of a test run lives in a fresh folder, set before Player is first touched.</summary>
    internal static class TestSetup
    {
        [ModuleInitializer]
        internal static void Init()
        {
            string path = Path.Combine(Path.GetTempPath(), "tme-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
        }
    }
}
