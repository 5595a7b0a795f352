/*
 * Drives the game host end to end: Program.Run feeds it newline-separated commands, and the
 * GameManager component found by object name gives the asserts its scene, request, battle and
 * dialog managers. Time advances through EngineLoop.Step in ticks of 1/30 s. Each test instance
 * points PlayerPrefs at its own temporary file and restores the old path in Dispose, so a second
 * Run inside one test reads back what the first run saved, while separate tests start without a
 * save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Core.Game.Dialogs;
using Assets.Core.Manager;
using Assets.Core.Models;
using Assets.Core.Models.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ManagersTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this keeps the path in use before
        /// it is replaced, for Dispose to put back.
        /// </summary>
        private readonly string _previousPrefs = PlayerPrefs.FilePath;

        public ManagersTests()
        {
            // xUnit creates a new class instance for each test, and the "N" format gives 32 hex
            // digits with no hyphens, so every test gets its own save file.
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "managers_test_" + Guid.NewGuid().ToString("N") + ".json");
        }

        public void Dispose()
        {
            // The file is deleted before the path is restored; in the other order the previous
            // save file would be the one deleted.
            File.Delete(PlayerPrefs.FilePath);
            PlayerPrefs.FilePath = _previousPrefs;
        }

        private static GameManager Run(string commands)
        {
            Program.Run(new StringReader(commands), new StringWriter());
            return GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        private static void Step(float seconds)
        {
            // Runs ceil(seconds × 30) ticks: Step(2) makes 60 calls and Step(16) makes 480.
            for (var i = 0; i < seconds * 30; i++)
                EngineLoop.Step(1f / 30);
        }

        // Jobs 7 and 12: the lobby's battle search switches to the battle scene; a lost network opens the
        // connection dialog, whose confirm switches back to the menu. The next start loads the saved player.
        [Fact]
        public void BattleFromMenuAndBackOnConnectionLost()
        {
            var manager = Run("wait 1\nclick BattleButton\nwait 16\n");

            Assert.IsType<BattleSceneModel>(manager.GameSceneManager.CurrentScene);
            Assert.NotNull(GameObject.Find("BattleController"));
            Assert.Null(GameObject.Find("MenuController"));

            // With the network cut, two seconds of ticks are enough for requests to fail, the
            // connection dialog to open and the battle update to pause, as the asserts below
            // expect.
            Application.internetReachability = NetworkReachability.NotReachable;
            Step(2);
            var dialog = manager.ModalDialogsManager.ConnectionLostDialog;
            Assert.True(dialog.Root.activeSelf);
            Assert.True(manager.RequestManager.CountFail > 0);
            Assert.False(manager.BattleManager.UpdateActive);

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            dialog.ConfirmButton.onClick.Invoke();
            Step(2);

            Assert.IsType<MenuSceneModel>(manager.GameSceneManager.CurrentScene);
            Assert.Null(GameObject.Find("BattleController"));
            Assert.NotNull(GameObject.Find("MenuController"));
            Assert.Equal(0, manager.RequestManager.CountFail);
            Assert.Empty(EngineLoop.Errors);

            // Saved under its random offset: the rating comes back as it was, with the battle still unfinished.
            var name = manager.Player.Name;
            // The second run uses the same PlayerPrefs file set in the constructor, so its player
            // is the one the first run saved.
            var again = Run("wait 1\n");
            Assert.Equal(name, again.Player.Name);
            Assert.Equal(0, again.Player.PvPRating);
            Assert.True(again.Player.IsBattleStarted);
        }

        [Fact]
        public void MatchmakingSeatsTeamsInOrderAndStopsOnCancel()
        {
            var manager = Run("wait 1\n");
            var battleManager = manager.BattleManager;
            var events = new List<string>();
            battleManager.OnTeammateFound += player => events.Add("teammate");
            battleManager.OnBattleFound += () => events.Add("found");
            battleManager.OnBattleStart += () => events.Add("start " + manager.Player.Energy.Amount + " " + manager.Player.IsBattleStarted);

            battleManager.FindBattle();
            // Three seconds bring one teammate; after StopFindBattle another 15 s bring no further
            // event and no battle start.
            Step(3);
            battleManager.StopFindBattle();
            Step(15);
            Assert.Equal(new[] { "teammate" }, events);
            Assert.False(manager.Player.IsBattleStarted);

            events.Clear();
            battleManager.FindBattle();
            Step(16);
            // Within 16 s two teammates join, the battle is found, and at start the energy reads 4
            // with the battle flag already set.
            Assert.Equal(new[] { "teammate", "teammate", "found", "start 4 True" }, events);
            Assert.Same(manager.Player, battleManager.FirstTeam[0]);
            Assert.Equal(3, battleManager.FirstTeam.Count);
            Assert.Equal(3, battleManager.SecondTeam.Count);
            Assert.All(battleManager.FirstTeam.GetRange(1, 2), bot => Assert.IsType<Bot>(bot));
            Assert.All(battleManager.SecondTeam, bot => Assert.NotNull(((Bot)bot).CurrentCharacter));
        }

        /// <summary>
        /// Records each show and hide in the shared Log; Id and Log must be set before Init,
        /// because OnInit copies Id into DialogId and both callbacks write to Log.
        /// </summary>
        private class TestDialog : DialogController
        {
            public string Id;
            public List<string> Log;

            protected override void OnInit()
            {
                DialogId = Id;
            }

            protected override void OnShow()
            {
                // With null parameters or no item_id entry, GetParam falls back to "none", as the
                // "A none" log entry shows.
                Log.Add(DialogId + " " + GetParam("item_id", "none"));
            }

            protected override void OnHide()
            {
                Log.Add(DialogId + " hidden");
            }
        }

        [Fact]
        public void DialogsOpenByIdWithTheirParameters()
        {
            EngineLoop.Reset();
            var dialogs = new GameObject("Dialogs").AddComponent<DialogsController>();
            var log = new List<string>();
            foreach (var id in new[] { "A", "B" })
            {
                var dialog = new GameObject(id).AddComponent<TestDialog>();
                dialog.Id = id;
                dialog.Log = log;
                dialogs.Dialogs.Add(dialog);
            }

            // Init with null hides every registered dialog.
            dialogs.Init(null);
            Assert.All(dialogs.Dialogs, dialog => Assert.False(dialog.gameObject.activeSelf));

            dialogs.ShowDialog("A", null);
            dialogs.ShowDialog("B", new Dictionary<string, object> { { "item_id", "sword" } });

            // Showing B first hides the open A, so "A hidden" falls between the two show entries.
            Assert.Equal(new[] { "A none", "A hidden", "B sword" }, log);
            Assert.False(dialogs.Dialogs[0].gameObject.activeSelf);
            Assert.True(dialogs.Dialogs[1].gameObject.activeSelf);
        }
    }
}
