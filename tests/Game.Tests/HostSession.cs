using System;
using System.IO;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // The game booted through the host from a fresh data folder; commands as the host takes them.
    public sealed class HostSession : IDisposable
    {
        private readonly StringWriter m_Log = new StringWriter();
        public readonly string DataPath;
        public readonly GameHost Host;

        public HostSession(string dataPath = null, bool boot = true)
        {
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Host = new GameHost(DataPath, m_Log);
            if (boot)
                Host.Boot();
        }

        public string Output
        {
            get { return m_Log.ToString(); }
        }

        // Runs command lines and returns what they printed.
        public string Run(params string[] lines)
        {
            int start = m_Log.GetStringBuilder().Length;
            foreach (string line in lines)
                Host.Execute(line);
            return m_Log.ToString().Substring(start);
        }

        public void Dispose()
        {
            Host.Quit();
        }
    }
}
