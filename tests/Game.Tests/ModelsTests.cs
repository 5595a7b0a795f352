/*
 * Checks the data models against the JSON references and player save copied to a Resources folder
 * next to the test assembly, plus a small inline reference set for reward draws. Players are built
 * from an offset, the references and a save node, and the offset decides how stored numbers are
 * read back. The tests cover saving and reloading, token-priced upgrades, stats that add equipped
 * items, the node readers and their defaults, fixed and random battle rewards, timed energy refill
 * and bot setup. The last test uses reflection to match every skill action and effect id that the
 * data reaches to a class of the same name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Core.Extensions;
using Assets.Core.Manager;
using Assets.Core.Models;
using Assets.Core.Models.Resources;
using Assets.Core.Models.SkillModifers;
using Assets.Core.Models.Skills;
using Xunit;

namespace Game.Tests
{
    public class ModelsTests
    {
        /// <summary>
        /// Reads Resources/&lt;name&gt;.json under AppContext.BaseDirectory, the test output
        /// folder, and parses it with ToNode into a dictionary tree.
        /// </summary>
        private static Dictionary<string, object> Json(string name)
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".json")).ToNode();
        }

        private static References Refs()
        {
            // Each call parses the file again, so every test works on its own References.
            return new References(Json("references"));
        }

        // One hero "A" (next level costs 10) and one item nobody draws; random rewards only.
        private const string SmallReferences = @"{
          ""characters"": {""A"": {""reward_type"": ""simple"", ""slots"": [""weapon""],
            ""levels"": {""0"": {""price_amount"": 0}, ""1"": {""price_amount"": 10}}}},
          ""items"": {""I"": {""reward_type"": ""none"", ""levels"": {""0"": {}, ""1"": {""price_amount"": 5}}}},
          ""skills"": {}, ""skill_modifers"": {}, ""effects"": {}, ""battles"": {}, ""scenes"": {},
          ""resources"": {""energy"": {""time_recovery"": 60, ""max_amount"": 5}},
          ""exception_items"": {""charactes"": {""A"": [4, 5]}, ""items"": {}},
          ""rewards"": {
            ""win"": {""last_count"": -1, ""rewards"": {}, ""default_simple"": 1, ""default_fake"": 0,
              ""count_reward"": 3, ""default_amount"": [5, 10]},
            ""loose"": {""last_count"": -1, ""rewards"": {}, ""default_simple"": 1, ""default_fake"": 0,
              ""count_reward"": 1, ""default_amount"": [5, 10]}}}";

        [Fact]
        public void SavedPlayerLoadsBackUnderItsOffset()
        {
            var refs = Refs();
            // The player is built under offset 0; after ChangeRandom(0, 731) its save is read back
            // correctly only under offset 731, as the asserts below show.
            var player = new Player(0, refs, Json("player"));
            player.ChangeRandom(0, 731);
            var saves = 0;
            player.OnChangePlayer += () => saves++;

            player.SetPvPRating(15);
            player.PayEnergy(2);
            player.Characters["Tank_6"].AddToken(3);
            player.Characters["Tank_6"].Upgrade();
            player.Items["Heal_1_head"].Upgrade();
            player.Characters["Heal_1"].SetItem("head", "Heal_1_head");
            player.SetCurrentCharacter("DD_2");
            // Seven calls, seven events: SetPvPRating, PayEnergy, AddToken, the two Upgrade calls,
            // SetItem and SetCurrentCharacter each raise OnChangePlayer once.
            Assert.Equal(7, saves);

            var json = player.Serialize().ToJson();
            // The reload goes through ToJson and ToNode, so every value checked below has survived
            // text serialization.
            var loaded = new Player(731, refs, json.ToNode());

            Assert.Equal(15, loaded.PvPRating);
            Assert.Equal(3, loaded.Energy.Amount);
            Assert.True(loaded.IsBattleStarted);
            Assert.Equal(player.Name, loaded.Name);
            Assert.Equal("DD_2", loaded.CurrentCharacter.Id);
            Assert.Equal("1", loaded.Characters["Tank_6"].CurrentLevel);
            Assert.Equal(3, loaded.Characters["Tank_6"].CurrentTokens);
            Assert.Equal("1", loaded.Items["Heal_1_head"].CurrentLevel);
            Assert.Equal("Heal_1_head", loaded.Characters["Heal_1"].Slots["head"]);
            // Exception items are saved too; the reloaded entry for Tank_6 must equal the original
            // one.
            Assert.Equal(player.ExceptionItems.Characters["Tank_6"], loaded.ExceptionItems.Characters["Tank_6"]);
            // The save keeps masked values: read under another offset they differ.
            Assert.NotEqual(15, new Player(0, refs, json.ToNode()).PvPRating);
        }

        [Fact]
        public void UpgradePaysNextLevelPriceUpToTheTopLevel()
        {
            var player = new Player(0, Refs(), Json("player"));
            var hero = player.Characters["Tank_6"];
            var upgrades = new List<string>();
            hero.OnUpgrade += (oldLevel, newLevel) => upgrades.Add(oldLevel + ">" + newLevel);

            // A fresh Tank_6 from player.json sits at level "0" and its first upgrade is
            // affordable.
            Assert.True(hero.CurrentLevel.IsZero());
            Assert.Equal("1", hero.NextLevel);
            Assert.True(hero.CheckUpgrade());
            hero.Upgrade();
            Assert.Equal(new[] { "0>1" }, upgrades);
            // After the first upgrade the hero holds no tokens, which makes the later sum start at
            // exactly 19 + 1000 = 1019.
            Assert.Equal(0, hero.CurrentTokens);
            Assert.False(hero.CheckUpgrade());

            // 19 tokens stay one short of the next price, so neither CheckUpgrade nor IsChange
            // turns true until more tokens arrive.
            hero.AddToken(19);
            Assert.False(hero.CheckUpgrade());
            Assert.False(hero.IsChange);
            hero.AddToken(1000);
            Assert.True(hero.IsChange);
            // The loop upgrades until CheckUpgrade fails; at the top level NextLevel equals
            // CurrentLevel, which ends it.
            while (hero.CheckUpgrade())
                hero.Upgrade();
            Assert.Equal("4", hero.CurrentLevel);
            Assert.Equal(hero.CurrentLevel, hero.NextLevel);
            // Levels 2, 3 and 4 cost 20, 40 and 80, so 1019 - 140 = 879 tokens are left.
            Assert.Equal(1019 - 20 - 40 - 80, hero.CurrentTokens);

            // A locked hero is not new until it receives tokens; adding 2 flips IsNew.
            var locked = player.Characters["Heal_4"];
            Assert.False(locked.IsNew);
            locked.AddToken(2);
            Assert.True(locked.IsNew);
        }

        [Fact]
        public void HealthAndAttackAddEquippedItemsAtTheirLevels()
        {
            var refs = Refs();
            var player = new Player(0, refs, Json("player"));
            // Both expected values come from the references at level "1", the level the save gives
            // Heal_1 and its weapon.
            var hero = refs.CharacterViews["Heal_1"].Levels["1"];
            var weapon = refs.ItemViews["Heal_1_weapon"].Levels["1"];

            Assert.Equal(hero.Attack + weapon.Attack, player.GetAttack("Heal_1"));
            Assert.Equal(hero.Health + weapon.Health, player.GetHealth("Heal_1"));
            // DD_2's health equals its bare level-1 value, so no equipped item adds health for it.
            Assert.Equal(refs.CharacterViews["DD_2"].Levels["1"].Health, player.GetHealth("DD_2"));
        }

        [Fact]
        public void NodeReadersGiveDefaultsForMissingKeys()
        {
            // 12345678901 is above the int range, so "t" is read with GetLong.
            var node = @"{""i"": 3, ""f"": 1.5, ""s"": ""x"", ""b"": true, ""l"": [1, 2], ""n"": {""k"": 9}, ""t"": 12345678901}".ToNode();

            Assert.Equal(3, node.GetInt("i"));
            Assert.Equal(-1, node.GetInt("missing", -1));
            Assert.Equal(1.5f, node.GetFloat("f"));
            // GetFloat also reads an integer value: "i" holds 3 and comes back as 3f.
            Assert.Equal(3f, node.GetFloat("i"));
            Assert.Equal(-1f, node.GetFloat("missing", -1f));
            Assert.Equal(12345678901L, node.GetLong("t"));
            Assert.Equal("x", node.GetString("s"));
            Assert.Equal("cast", node.GetString("missing", "cast"));
            Assert.True(node.GetBool("b"));
            Assert.Equal(new List<int> { 1, 2 }, node.GetIntList("l"));
            Assert.Empty(node.GetStringList("missing"));
            Assert.Equal(9, node.GetNode("n").GetInt("k"));
            Assert.Null(node.TryGetNode("missing"));
            // TryGetNode returns null, yet GetInt on that null still returns 0, so the reader
            // tolerates a null receiver.
            Assert.Equal(0, node.TryGetNode("missing").GetInt("k"));
            Assert.True("0".IsZero());
            Assert.False("1".IsZero());

            // A skill modifier keeps every value that its node leaves out.
            var skill = new SkillView("S", @"{""damage"": 10, ""chance"": 25}".ToNode());
            // The modifier node holds only damage, so damage becomes 20 while chance keeps its 25.
            skill.Update(new SkillModiferView("M", @"{""damage"": 20}".ToNode()));
            Assert.Equal(20, skill.Damage);
            Assert.Equal(25, skill.Chance);
        }

        [Fact]
        public void FixedRewardTableGrantsTokensOfTheMatchIndex()
        {
            var refs = Refs();
            var player = new Player(0, refs, Json("player"));
            // The expected ids are the list under key "1" of the win table, the entry this test
            // expects a fresh player's first win to use.
            var expected = refs.GetNode("rewards").GetNode("win").GetNode("rewards").GetNodeList("1");

            var result = player.BattleAward(true);

            // The win raises the rating to 10.
            Assert.Equal(10, player.PvPRating);
            Assert.Equal(expected.Select(n => n.GetString("id")), result.Items.Select(i => i.Id));
            var hero = result.Items.Single(i => i.Type == "character");
            // The hero had no tokens before, so its total equals the award; the item already held
            // 5 and gains the award on top.
            Assert.Equal(0, hero.LastAmount);
            Assert.Equal(hero.Amount, player.Characters[hero.Id].CurrentTokens);
            var item = result.Items.Single(i => i.Type == "item");
            Assert.Equal(5, item.LastAmount);
            Assert.Equal(5 + item.Amount, player.Items[item.Id].CurrentTokens);
        }

        [Fact]
        public void RandomRewardsAreCappedByExceptionItems()
        {
            var refs = new References(SmallReferences.ToNode());
            // An empty save node gives a player with default state under the small references.
            var player = new Player(0, refs, "{}".ToNode());

            // Cap 10 - 4 - 0 = 6 lowers the 5..10 draw to exactly 5; the "none" item is never drawn.
            var result = player.BattleAward(true);
            // The win draws count_reward 3 times, each time 5 tokens of hero A, so A ends with 3 ×
            // 5 = 15 tokens.
            Assert.Equal(3, result.Items.Count);
            Assert.All(result.Items, i => Assert.Equal(("A", "character", 5), (i.Id, i.Type, i.Amount)));
            Assert.Equal(15, player.Characters["A"].CurrentTokens);

            // Nothing is left under the cap, so a loss draws nothing.
            Assert.Empty(player.BattleAward(false).Items);

            // With both pools filled, a simple weight of 0 and a fake weight of 1 draw only the fake pool.
            refs = new References(SmallReferences.Replace(@"""none""", @"""fake""")
                .Replace(@"""default_simple"": 1, ""default_fake"": 0", @"""default_simple"": 0, ""default_fake"": 1").ToNode());
            player = new Player(0, refs, "{}".ToNode());
            Assert.Equal(new[] { "I", "I", "I" }, player.BattleAward(true).Items.Select(i => i.Id));
        }

        [Fact]
        public void EnergyRefillsOnePerPeriodUpToMax()
        {
            var descr = @"{""time_recovery"": 60, ""max_amount"": 5}".ToNode();
            // The stored amount -6 is masked: read under offset 7 it gives 1.
            var energy = new RecoveryResource(7, "energy", descr, @"{""amount"": -6, ""ts"": 100}".ToNode());
            Assert.Equal(1, energy.Amount);

            // Before the stored ts of 100 nothing refills.
            energy.UpdateAmount(99);
            Assert.Equal(1, energy.Amount);
            // ts marks the next refill: at 230 refills fall at 100, 160 and 220, so 1 becomes 4
            // and the next one is due at 280.
            energy.UpdateAmount(230);
            Assert.Equal(4, energy.Amount);
            Assert.Equal(280, energy.NextUpdateTs);
            // Many periods later the amount stops at max_amount 5.
            energy.UpdateAmount(1000);
            Assert.Equal(5, energy.Amount);
        }

        [Fact]
        public void BotGetsTheHeroAtTheLevelWithItsItems()
        {
            var bot = new Bot(Refs());
            // Empty strings leave the head and jewelry slots empty; the listed items take the
            // hero's level "3".
            bot.GenerateCharacter("DD_2", "3", new Dictionary<string, string>
            {
                { "weapon", "DD_2_weapon" }, { "head", "" }, { "chest", "DD_2_chest" }, { "jewelry", "" }
            });

            Assert.Equal("DD_2", bot.CurrentCharacter.Id);
            Assert.Equal("3", bot.CurrentCharacter.CurrentLevel);
            Assert.Equal("DD_2_chest", bot.CurrentCharacter.Slots["chest"]);
            Assert.Equal("3", bot.Items["DD_2_weapon"].CurrentLevel);
            // DD_2_head still exists on the bot, at level "0", though no slot holds it.
            Assert.Equal("0", bot.Items["DD_2_head"].CurrentLevel);
        }

        [Fact]
        public void DataReachesEveryHeroSkillSkillActionAndEffect()
        {
            var refs = Refs();
            // Turns a snake_case id into PascalCase, for example "hidden_attack" into
            // "HiddenAttack", to match class names.
            Func<string, string> pascal = id => string.Concat(id.Split('_').Select(p => char.ToUpper(p[0]) + p.Substring(1)));
            var actions = new HashSet<string>();
            // "hidden_attack" is counted up front, so its effect class is expected even though no
            // skill or modifier below refers to it.
            var effects = new HashSet<string> { "hidden_attack" };
            foreach (var hero in refs.CharacterViews.Values)
            {
                // LINQ Append adds the auto-attack skill, so its action and effect are collected
                // along with the listed skills.
                foreach (var skillId in hero.Skills.Append(hero.AutoAttackSkillId))
                {
                    actions.Add(refs.SkillViews[skillId].SkillActionId);
                    if (!string.IsNullOrEmpty(refs.SkillViews[skillId].EffectId))
                        effects.Add(refs.SkillViews[skillId].EffectId);
                }
                foreach (var itemType in refs.GetNode("characters").GetNode(hero.Id).GetStringList("slots"))
                {
                    var items = refs.ItemViews.GetItems(hero.Id, itemType);
                    Assert.NotEmpty(items);
                    // Items of each slot must already come in ascending Order.
                    Assert.Equal(items.OrderBy(i => i.Order), items);
                    foreach (var modifer in items.SelectMany(i => i.SkillModifers).Select(m => refs.SkillModiferViews[m]))
                    {
                        // Each modifier on a hero's items must target one of that hero's own
                        // skills.
                        Assert.Contains(modifer.SkillId, hero.Skills);
                        if (!string.IsNullOrEmpty(modifer.SkillActionId)) actions.Add(modifer.SkillActionId);
                        if (!string.IsNullOrEmpty(modifer.EffectId)) effects.Add(modifer.EffectId);
                    }
                }
            }
            // Every effect id that is reached must exist in the effect references.
            Assert.All(effects, e => Assert.True(refs.EffectViews.ContainsKey(e), e));

            var types = typeof(Player).Assembly.GetTypes().Where(t => !t.IsAbstract);
            var actionClasses = types.Where(t => t.Namespace == "Assets.Core.Models.Battle.SkillActions" && t.Name.Contains("SkillAction")).Select(t => t.Name);
            var effectClasses = types.Where(t => t.Namespace == "Assets.Core.Models.Battle.Effects" && t.Name.EndsWith("Effect")).Select(t => t.Name);
            // Both sides are sorted before the sequence compare, so the class set and the id set
            // must match exactly: no class without data and no id without a class.
            Assert.Equal(actionClasses.OrderBy(n => n), actions.Select(a => pascal(a) + "SkillAction").OrderBy(n => n));
            Assert.Equal(effectClasses.OrderBy(n => n), effects.Select(e => pascal(e) + "Effect").OrderBy(n => n));
        }
    }
}
