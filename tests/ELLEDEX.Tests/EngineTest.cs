using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ELLEDEX.Tests
{
    /// <summary>Each test starts the player afresh, with its own persistent data folder, and sees the log.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "elledex-tests", Guid.NewGuid().ToString("N"));
        protected readonly List<(LogType type, string text)> Log = new List<(LogType, string)>();

        protected EngineTest()
        {
            // Set before the reset, so the restarted player uses this folder.
            Environment.SetEnvironmentVariable(Application.DataPathVariable, DataPath);
            Engine.Reset();
            Application.logMessageReceived += OnLog;
        }

        void OnLog(string condition, string stackTrace, LogType type) => Log.Add((type, condition));

        public virtual void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Engine.Reset();
            // A folder that was never written is fine to leave.
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
