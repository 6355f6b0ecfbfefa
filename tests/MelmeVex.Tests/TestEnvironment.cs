using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelmeVex.Tests
{
    internal static class TestEnvironment
    {
        /// <summary>
        /// Preferences and the Barrel write under the local application data folder: the tests get
        /// their own.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME",
                Path.Combine(Path.GetTempPath(), "melmevex-tests-" + Guid.NewGuid().ToString("N")));
        }
    }
}
