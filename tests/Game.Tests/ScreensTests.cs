/*
 * Starts the host before each test with a one-second wait and a private PlayerPrefs file, then
 * works the menu screens from the player's state. After each click or toggle one 1/30 s frame runs
 * so the screens can react before the asserts read labels, grid child counts and active flags.
 * Components are looked up by scanning EngineLoop.AllObjects for the first one of the wanted type.
 * The TextHelper test stands apart and needs only a Font.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Core.Any;
using Assets.Core.Extensions;
using Assets.Core.Game.Dialogs;
using Assets.Core.Game.Menu;
using Assets.Core.Manager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hero selection and hero screens run through the host's menu scene, driven by their
    /// buttons and toggles.
    /// </summary>
    public class ScreensTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor changes the path, so this keeps the old
        /// one for Dispose.
        /// </summary>
        private readonly string _previousPrefs = PlayerPrefs.FilePath;
        private readonly GameManager _manager;

        public ScreensTests()
        {
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "screens_test_" + Guid.NewGuid().ToString("N") + ".json");
            // Output of the run is discarded into TextWriter.Null.
            Program.Run(new StringReader("wait 1\n"), TextWriter.Null);
            _manager = Find<GameManager>();
        }

        public void Dispose()
        {
            File.Delete(PlayerPrefs.FilePath);
            PlayerPrefs.FilePath = _previousPrefs;
        }

        private static T Find<T>() where T : Component
        {
            // First throws when no object carries T; otherwise the first match in AllObjects order
            // is returned.
            return EngineLoop.AllObjects.Select(go => go.GetComponent<T>()).First(c => c != null);
        }

        private static void Press(UnityEngine.UI.Button button)
        {
            button.onClick.Invoke();
            // One frame after the click lets the screens react before the caller asserts.
            EngineLoop.Step(1f / 30);
        }

        private static void Wait(float seconds)
        {
            // Runs about seconds × 30 frames of 1/30 s each.
            for (var t = 0f; t < seconds; t += 1f / 30)
                EngineLoop.Step(1f / 30);
        }

        // Job 4: heroes by class, unlock a hero with enough tokens, pick it as the current hero.
        [Fact]
        public void HeroSelectionUnlocksAndPicksHero()
        {
            var player = _manager.Player;
            var hero = player.Characters.Values.First(c => c.CurrentLevel.IsZero());
            // The first locked hero gets exactly the price of its next level, enough for one
            // unlock.
            hero.AddToken(hero.CharacterNextLevel.PriceAmount);

            Press(Find<PreparationScreenController>().Container.HeroesButton);
            var screen = Find<HeroSelectionScreenController>();
            Assert.True(screen.gameObject.activeSelf);

            var views = _manager.References.CharacterViews;
            // Each class grid holds one child per owned hero of that class.
            Assert.Equal(player.Characters.Keys.Count(id => views[id].HeroClass == "damager"), screen.Container.DamagersGrid.childCount);
            Assert.Equal(player.Characters.Keys.Count(id => views[id].HeroClass == "warrior"), screen.Container.WarriorsGrid.childCount);
            Assert.Equal(player.Characters.Keys.Count(id => views[id].HeroClass == "support"), screen.Container.SupportGrid.childCount);
            Assert.Equal(views[player.CurrentCharacter.Id].Name, screen.Container.CharacterName.text);

            // Setting isOn fires the toggle; the frame that follows shows that hero, and the
            // locked-hero overlay is active.
            screen.AvatarViews[hero].Container.ItemToggle.isOn = true;
            EngineLoop.Step(1f / 30);
            Assert.Equal(views[hero.Id].Name, screen.Container.CharacterName.text);
            Assert.True(screen.Container.HiddenHerroGo.activeSelf);

            Press(screen.Container.UpgradeButton);
            var upgrade = Find<UpgradeScreenController>();
            Assert.True(upgrade.gameObject.activeSelf);
            // The unlock is applied as soon as the button is pressed, while the upgrade screen
            // still shows the old "Level 0".
            Assert.Equal("1", hero.CurrentLevel);
            Assert.Equal("Level 0", upgrade.Container.Level.text);
            Assert.Equal(views[hero.Id].Name, upgrade.Container.ItemName.text);

            Wait(3);
            Press(upgrade.Container.ConfirmButton);
            Assert.True(screen.gameObject.activeSelf);
            Assert.Equal(views[hero.Id].Name, screen.Container.CharacterName.text);
            // After confirming, the selection screen shows the same hero with the overlay gone and
            // attack from GetAttack.
            Assert.False(screen.Container.HiddenHerroGo.activeSelf);
            Assert.Equal(player.GetAttack(hero.Id).ToString(), screen.Container.CharacterAttackLabel.text);

            // Confirm makes the shown hero current and returns to the preparation screen.
            Press(screen.Container.ConfirmButton);
            Assert.Equal(hero.Id, player.CurrentCharacter.Id);
            Assert.True(Find<PreparationScreenController>().gameObject.activeSelf);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void LockedHeroIsNotPickedAndCannotUpgradeWithoutTokens()
        {
            var player = _manager.Player;
            var current = player.CurrentCharacter.Id;
            // A hero at level zero that cannot pay for its next level.
            var hero = player.Characters.Values.First(c => c.CurrentLevel.IsZero() && !c.CheckUpgrade());

            Press(Find<PreparationScreenController>().Container.HeroesButton);
            var screen = Find<HeroSelectionScreenController>();
            screen.AvatarViews[hero].Container.ItemToggle.isOn = true;
            EngineLoop.Step(1f / 30);

            // Without enough tokens the unlock button is disabled and confirm reads "Back", so
            // pressing it leaves the current hero and the level unchanged.
            Assert.False(screen.Container.UpgradeButton.interactable);
            Assert.Equal("Unlock", screen.Container.UpgradeButtonActiveLabel.text);
            Assert.Equal("Back", screen.Container.ConfirmButtonLabel.text);

            Press(screen.Container.ConfirmButton);
            Assert.Equal(current, player.CurrentCharacter.Id);
            Assert.Equal("0", hero.CurrentLevel);
        }

        // Job 5: the selected hero's screen with stats and skills; a slot opens the inventory of
        // that slot and the way back keeps the hero and the parent screen.
        [Fact]
        public void HeroScreenShowsHeroAndItsSlotsOpenTheInventory()
        {
            var player = _manager.Player;
            // A hero that is unlocked but not current, so the hero screen must show the selected
            // one and not the current one.
            var hero = player.Characters.Values.First(c => c.Id != player.CurrentCharacter.Id && !c.CurrentLevel.IsZero());
            var view = _manager.References.CharacterViews[hero.Id];

            Press(Find<PreparationScreenController>().Container.HeroesButton);
            var selection = Find<HeroSelectionScreenController>();
            selection.AvatarViews[hero].Container.ItemToggle.isOn = true;
            EngineLoop.Step(1f / 30);
            Press(selection.Container.EquipmentButton);

            var screen = Find<HeroScreenController>();
            Assert.True(screen.gameObject.activeSelf);
            Assert.Equal(view.Name, screen.Container.CharacterName.text);
            Assert.Equal("Level " + hero.CurrentLevel, screen.Container.CharacterLevel.text);
            Assert.Equal(player.GetAttack(hero.Id).ToString(), screen.Container.AttackAmount.text);
            Assert.Equal(player.GetHealth(hero.Id).ToString(), screen.Container.HealthAmount.text);
            Assert.Equal(view.Skills.Count, screen.Container.SkillsGrid.childCount);

            // The chest slot is the first HeroPartItemController under ChestObject; toggling it
            // opens the inventory for that slot.
            var slot = screen.Container.ChestObject.GetComponentInChildren<HeroPartItemController>();
            slot.Container.ItemToggle.isOn = true;
            EngineLoop.Step(1f / 30);
            var inventory = Find<InventoryScreenController>();
            Assert.True(inventory.gameObject.activeSelf);
            // The inventory lists one entry per chest item of this hero.
            Assert.Equal(_manager.References.ItemViews.GetItems(hero.Id, "chest").Count, inventory.ItemPartViews.Count);

            Press(inventory.Container.ConfirmButton);
            Assert.True(screen.gameObject.activeSelf);
            Assert.Equal(view.Name, screen.Container.CharacterName.text);

            // Confirm on the hero screen goes back to the selection screen with the same hero
            // still shown.
            Press(screen.Container.ConfirmButton);
            Assert.True(selection.gameObject.activeSelf);
            Assert.Equal(view.Name, selection.Container.CharacterName.text);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TextHelperDropsWhatTheFontLacksAndTrimsTheName()
        {
            var font = new Font();

            // A character the font can show is kept, while '\n' maps to '\0'.
            Assert.Equal('x', TextHelper.CorrectChar(font, 'x'));
            Assert.Equal('\0', TextHelper.CorrectChar(font, '\n'));
            Assert.Equal("Jo hn", TextHelper.CorrectName(font, "  Jo\u0007 hn\t "));
            Assert.Equal(string.Empty, TextHelper.CorrectName(font, " \t "));
        }
    }
}
