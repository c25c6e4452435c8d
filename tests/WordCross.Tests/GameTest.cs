using System;
using System.IO;
using Host;
using WordCross.Entity;
using WordCross.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WordCross.Tests
{
    /// <summary>
    /// A fresh device folder and server file per test; the game is started and played through the
    /// host's scenes and input, as a player would.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "wordcross-test-" + Guid.NewGuid().ToString("N"));
        protected string Device => Path.Combine(Dir, "device");
        protected string Server => Path.Combine(Dir, "server.json");
        protected string FbUsers => Path.Combine(Dir, "fb-users.json");
        protected string Screen;

        protected GameTest()
        {
            Directory.CreateDirectory(Dir);
        }

        /// <summary>Writes the Facebook users file the sign-in stand-in reads.</summary>
        protected void Users(string json)
        {
            File.WriteAllText(FbUsers, json);
        }

        /// <summary>Starts the game (a new device the first time, a returning one after).</summary>
        protected string Start(string device = null)
        {
            Screen = Session.Start(device ?? Device, Server, FbUsers, 1);
            return Screen;
        }

        /// <summary>Runs each command in turn; returns (and keeps) the last screen.</summary>
        protected string Run(params string[] commands)
        {
            foreach (string c in commands)
            {
                Screen = Session.Run(c);
                Assert.DoesNotContain("exception:", Screen);
            }
            return Screen;
        }

        /// <summary>Moves saved progress on by n levels through the game's own MissionManager.</summary>
        protected void Advance(int levels)
        {
            for (int i = 0; i < levels; i++)
            {
                MissionManager.GetInstance().NextMission();
            }
        }

        /// <summary>A returning device at the given zero-based level, in the game scene.</summary>
        protected string PlayAt(int missionIndex)
        {
            Start();
            Advance(missionIndex - MissionManager.GetInstance().GetCurrMissionIndex());
            Start();
            return Run("tap Play");
        }

        protected static PlayerEntity Player => PlayerManager.GetInstance().GetPlayer();

        public void Dispose()
        {
            Session.Reset();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
