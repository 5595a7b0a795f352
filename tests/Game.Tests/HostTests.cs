using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in engine is one static world, so tests that run the game must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class HostTests
    {
        // Job 1 through the host: a new player starts on the menu with name, energy and rating in the top panel.
        [Fact]
        public void StartShowsPlayerInTopPanel()
        {
            var previous = PlayerPrefs.FilePath;
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "host_test_" + Guid.NewGuid().ToString("N") + ".json");
            var output = new StringWriter();
            try
            {
                Program.Run(new StringReader("wait 1\nshow\nquit\n"), output);
            }
            finally
            {
                File.Delete(PlayerPrefs.FilePath);
                PlayerPrefs.FilePath = previous;
            }

            var shown = output.ToString();
            Assert.Contains("TopPanelController/Container/PlayerNameText: Hero", shown);
            Assert.Contains("TopPanelController/Container/EnergyAmount: 5", shown);
            Assert.Contains("TopPanelController/Container/FameAmount: 0", shown);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
