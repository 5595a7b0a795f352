using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Core.Game.Dialogs;
using Assets.Core.Game.Menu;
using Assets.Core.Manager;
using Assets.Core.Models.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs played through the host; a script can look at the game between its commands.</summary>
    public class JobsTests : IDisposable
    {
        private const string Top = "TopPanelController/Container/";
        private readonly string _previousPrefs = PlayerPrefs.FilePath;
        private readonly TextWriter _previousConsole = Console.Out;
        private readonly StringWriter _output = new StringWriter();

        public JobsTests()
        {
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "jobs_test_" + Guid.NewGuid().ToString("N") + ".json");
            Console.SetOut(_output);
        }

        public void Dispose()
        {
            Console.SetOut(_previousConsole);
            File.Delete(PlayerPrefs.FilePath);
            PlayerPrefs.FilePath = _previousPrefs;
        }

        private static GameManager Manager => GameObject.Find("GameManager").GetComponent<GameManager>();

        private sealed class Script : TextReader
        {
            private readonly IEnumerator<string> _lines;
            public Script(IEnumerable<string> blocks) { _lines = blocks.SelectMany(b => b.Split('\n')).GetEnumerator(); }
            public override string ReadLine() => _lines.MoveNext() ? _lines.Current : null;
        }

        private void Play(IEnumerable<string> script)
        {
            Program.Run(new Script(script), _output);
            Assert.Empty(EngineLoop.Errors);
        }

        private void Play(string commands) => Play(new[] { commands });

        /// <summary>What the host and the game printed since the last call.</summary>
        private string Printed()
        {
            var text = _output.ToString();
            _output.GetStringBuilder().Clear();
            return text;
        }

        private void NewPlayerWithRating30()
        {
            Play("wait 1");
            Manager.Player.SetPvPRating(30);
        }

        // Job 2: a new name is shown and saved; an empty name is ignored.
        [Fact]
        public void RenameShowsAndSavesTheNameAndIgnoresAnEmptyOne()
        {
            Play("wait 1\nclick ChangeNameButton\nwait 1\ntype InputText Bob Smith\nclick ConfirmButton\nwait 1\nshow");
            Assert.Contains(Top + "PlayerNameText: Bob Smith", Printed());

            Play(Rename());
            IEnumerable<string> Rename()
            {
                yield return "wait 1\nshow";
                Assert.Contains(Top + "PlayerNameText: Bob Smith", Printed());
                yield return "click ChangeNameButton\nwait 1\ntype InputText\nclick ConfirmButton\nwait 1\nshow";
                Assert.False(GameObject.Find("RenameDialog").GetComponent<RenameDialogController>().Root.activeSelf);
                Assert.Contains(Top + "PlayerNameText: Bob Smith", Printed());
            }
        }

        // Job 3: a battle left unfinished shows the leaver dialog at the next start; its confirm costs 10 rating.
        [Fact]
        public void BattleLeftUnfinishedShowsLeaverDialogAtNextStart()
        {
            NewPlayerWithRating30();
            Play("wait 1\nclick BattleButton\nwait 15");

            Play(Leaver());
            IEnumerable<string> Leaver()
            {
                yield return "wait 1\nshow";
                var shown = Printed();
                Assert.Contains(Top + "LeaverDialog/Root/AmountLabel: -10", shown);
                Assert.Contains(Top + "FameAmount: 30", shown);
                yield return "click ConfirmButton\nwait 1\nshow";
                shown = Printed();
                Assert.DoesNotContain("LeaverDialog", shown);
                Assert.Contains(Top + "FameAmount: 20", shown);
            }

            Play("wait 1\nshow");
            Assert.DoesNotContain("LeaverDialog", Printed());
        }

        // Job 6: a hero screen slot opens its inventory; an item unlocked with its tokens and equipped raises
        // the hero's health.
        [Fact]
        public void InventoryUnlocksAndEquipsAnItemThatRaisesTheHero()
        {
            Play(Inventory());
            IEnumerable<string> Inventory()
            {
                yield return "wait 1\nclick EquipmentButton\nwait 1\nshow";
                var health = int.Parse(Regex.Match(Printed(), "HeroScreen/Container/HealthAmount: (\\d+)").Groups[1].Value);
                yield return "click HeadObject\nwait 1\nshow";
                var shown = Printed();
                Assert.Contains("InventoryScreen/Container/NameLabel: Leaf Crown", shown);
                Assert.Contains("PartsLabel: 5/5", shown);
                yield return "click UpgradeButton\nwait 3\nshow";
                Assert.Contains("UpgradeScreen/Container/NewLevel: Level 1", Printed());
                yield return "click ConfirmButton\nwait 1\nclick ConfirmButton\nwait 1\nshow";
                Assert.True(Manager.Player.GetHealth("Heal_1") > health);
                Assert.Contains("HeroScreen/Container/HealthAmount: " + Manager.Player.GetHealth("Heal_1"), Printed());

                // A slot without items drops the item shown last: neither Upgrade nor Confirm acts on it.
                var staff = Manager.Player.Items["Heal_1_weapon_2"];
                staff.AddToken(staff.ItemNextLevel.PriceAmount);
                staff.Upgrade();
                staff.AddToken(staff.ItemNextLevel.PriceAmount);
                Manager.References.ItemViews.Remove("Heal_1_jewelry");
                yield return "click WeaponObject\nwait 1\nclick InventoryPartItem 1\nwait 1\nkey Escape\nwait 1\n" +
                    "click BootsObject\nwait 1\nclick UpgradeButton\nclick ConfirmButton\nwait 1";
                Assert.Equal("1", staff.CurrentLevel);
                Assert.Equal("Heal_1_weapon", Manager.Player.CurrentCharacter.Slots["weapon"]);

                // The upgrade screen shown for a hero after an item goes back to that hero.
                yield return "click ConfirmButton\nwait 1\nclick HeroesButton\nwait 1\nclick HeroAvatarView 4\nwait 1\n" +
                    "click UpgradeButton\nwait 3\nclick ConfirmButton\nwait 1\nshow";
                Assert.Contains("HeroSelectionScreen/Container/CharacterName: Paladin", Printed());
            }
        }

        // Jobs 7 and 8: a teammate who leaves the search shows "Disconnected" in the lobby; a fighter who leaves the
        // battle is played by the AI, with "[AI]" on its bar and the leaver notice, and the battle plays on.
        [Fact]
        public void PlayerWhoLeavesIsDisconnectedInTheLobbyAndPlayedByTheAIInTheBattle()
        {
            Play(Leave());
            IEnumerable<string> Leave()
            {
                yield return "wait 1\nclick BattleButton\nwait 5\nshow";
                var teammate = Regex.Match(Printed(), "PlayerLeftName: (\\S+)").Groups[1].Value;
                yield return "leave " + teammate + "\nshow";
                Assert.Contains("PreparationScreen/Container/PlayerLeftName: Disconnected", Printed());
                Assert.DoesNotContain(Manager.BattleManager.FirstTeam, player => player.Name == teammate);

                yield return "wait 15";
                var enemy = Manager.BattleManager.SecondTeam[0];
                yield return "leave " + enemy.Name + "\nshow";
                var shown = Printed();
                Assert.Contains("NameLabel: [AI] " + Manager.References.CharacterViews[enemy.CurrentCharacter.Id].Name + "\n", shown);
                Assert.Contains("LeaverNotifLabel: " + enemy.Name + " has left the battle!", shown);
                yield return "wait 240";
                Assert.Contains("analytics: battle_finish", Printed());
            }
        }

        // Job 7: the app paused and resumed ends a search, but not a battle that has started.
        [Fact]
        public void PauseAndResumeEndsASearchButNotAStartedBattle()
        {
            Play(Pause());
            IEnumerable<string> Pause()
            {
                var lobby = GameObject.Find("PreparationScreen").GetComponent<PreparationScreenController>().Container;
                yield return "wait 1\nclick BattleButton\nwait 3\npause on\npause off\nwait 1";
                Assert.False(lobby.CancelButton.gameObject.activeSelf);
                Assert.True(lobby.BattleButton.gameObject.activeSelf);
                Assert.Equal(0, lobby.PlayerLeftPlace.childCount + lobby.PlayerRightPlace.childCount);
                yield return "wait 15";
                Assert.False(Manager.Player.IsBattleStarted);

                yield return "click BattleButton\nwait 15\npause on\npause off\nwait 1";
                Assert.True(Manager.Player.IsBattleStarted);
                Assert.IsType<BattleSceneModel>(Manager.GameSceneManager.CurrentScene);
            }
        }

        // Job 9: a battle fought to its end opens the victory or defeat dialog; each tap shows one reward, the
        // next goes back to the menu; a win gives +10 rating, a loss -5.
        [Fact]
        public void BattleResultShowsRewardsOneByOneThenTheMenu()
        {
            NewPlayerWithRating30();
            Play(Result());
            IEnumerable<string> Result()
            {
                yield return "wait 1\nclick BattleButton\nwait 240";
                var finish = Regex.Match(Printed(), "analytics: battle_finish .* is_win=(True|False)");
                Assert.True(finish.Success);
                var isWin = finish.Groups[1].Value == "True";

                // A new player's first battle gives the rewards of match 1 of the win or loss table, last first;
                // each card's token count ends at the total the player now holds.
                var cards = isWin ? new[] { "HeroNameLabel: Ranger", "ItemNameLabel: Leaf Crown" } : new[] { "ItemNameLabel: Bark Vest" };
                var tokens = isWin ? new[] { "HeroTokensAmountLabel: 10/20", "ItemTokensAmountLabel: 10/5" } : new[] { "ItemTokensAmountLabel: 3/5" };
                for (var i = 0; i < cards.Length; i++)
                {
                    yield return "click BackgroundButton\nwait 2\nshow";
                    var shown = Printed();
                    Assert.Matches((isWin ? "Victory/" : "Defeat/") + ".*" + cards[i], shown);
                    Assert.Contains(tokens[i] + "\n", shown);
                    Assert.DoesNotContain(i + 1 < cards.Length ? cards[i + 1] : Top, shown);
                }

                yield return "click BackgroundButton\nwait 2\nshow";
                Assert.IsType<MenuSceneModel>(Manager.GameSceneManager.CurrentScene);
                Assert.Contains(Top + "FameAmount: " + (isWin ? 40 : 25), Printed());
            }
        }

        // Job 10: energy paid for a battle shows the refill timer in the top panel and comes back when it ends.
        [Fact]
        public void PaidEnergyRefillsWhenTheTopPanelTimerRunsOut()
        {
            Play(PayEnergy());
            IEnumerable<string> PayEnergy()
            {
                // Left in the frame the battle starts, so that no refill comes before the next start.
                yield return "wait 1\nclick BattleButton\nwait 12";
                for (var frame = 0; frame < 60 && !Manager.Player.IsBattleStarted; frame++)
                    yield return "wait 0.034";
                Assert.Equal(4, Manager.Player.Energy.Amount);
            }

            Play(Refill());
            IEnumerable<string> Refill()
            {
                yield return "wait 1\nshow";
                var timer = Regex.Match(Printed(), Top + "EnergyAmount: 4 \\((\\d\\d):(\\d\\d)\\)");
                Assert.True(timer.Success);
                yield return "wait " + (int.Parse(timer.Groups[1].Value) * 60 + int.Parse(timer.Groups[2].Value) - 2) + "\nshow";
                Assert.Matches(Top + "EnergyAmount: 4 \\(00:0[1-3]\\)", Printed());
                yield return "wait 4\nshow";
                Assert.Contains(Top + "EnergyAmount: 5\n", Printed());
            }
        }

        // Job 11: Escape opens the close dialog; cancel keeps playing, confirm quits before the rest of the input.
        [Fact]
        public void EscapeOpensCloseDialogWhoseCancelKeepsPlayingAndConfirmQuits()
        {
            var readAfterQuit = false;
            Play(Escape());
            IEnumerable<string> Escape()
            {
                var dialog = Manager.ModalDialogsManager.CloseAppDialog;
                yield return "wait 1\nkey Escape\nwait 1";
                Assert.True(dialog.Root.activeSelf);
                yield return "click CancelButton\nwait 1";
                Assert.False(dialog.Root.activeSelf || Application.IsQuitRequested);
                yield return "key Escape\nwait 1\nclick ConfirmButton";
                readAfterQuit = true;
                yield return "show";
            }

            Assert.True(Application.IsQuitRequested);
            Assert.False(readAfterQuit);
        }
    }
}
