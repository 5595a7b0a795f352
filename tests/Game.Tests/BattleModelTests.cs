/*
 * Battle rules are exercised directly on BattleModel and PlayerModel, without the host or scenes.
 * Shared References come from Resources/references.json. Bots, or a player read from player.json,
 * are placed into a BattleModel around a GameManager that is never started. Time advances only
 * through Update calls of a fixed step. Duel builds a one-on-one with the local bot in the first
 * team, and Run ticks a single skill action until it stops playing. Each fact covers one area: a
 * whole battle, damage and heal modifiers, blockers and targeting, skill activation, cancelling,
 * and effect expiry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Assets.Core.Extensions;
using Assets.Core.Manager;
using Assets.Core.Models;
using Assets.Core.Models.Battle;
using Assets.Core.Models.Battle.SkillActions;
using Xunit;

namespace Game.Tests
{
    public class BattleModelTests
    {
        /// <summary>
        /// Thirty updates make one simulated second, so 30 * 600 steps below are ten minutes and
        /// 300 steps are ten seconds.
        /// </summary>
        private const float Step = 1f / 30;

        /// <summary>
        /// A static field, so every test reads this same instance.
        /// </summary>
        private static readonly References Refs = new References(Json("references"));

        private static Dictionary<string, object> Json(string name)
        {
            // The file is read from the Resources folder next to the test binaries and parsed by
            // the ToNode extension; File.ReadAllText throws if the file is absent.
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".json")).ToNode();
        }

        private static Bot NewBot(string heroId)
        {
            var bot = new Bot(Refs);
            // The "1" is the same value the damage and heal checks below pass to GetDamage and
            // GetHeal.
            bot.GenerateCharacter(heroId, "1", new Dictionary<string, string>());
            return bot;
        }

        // The GameManager is a MonoBehaviour that loads its data in Start; the battle reads only
        // its References, Player and BattleManager, so they are set on a bare instance.
        private static BattleModel NewBattle(Player local, List<Player> first, List<Player> second)
        {
            // GetUninitializedObject runs no constructor and no field initializers, so only the
            // three properties set below hold values.
            var manager = (GameManager)RuntimeHelpers.GetUninitializedObject(typeof(GameManager));
            typeof(GameManager).GetProperty("References").SetValue(manager, Refs);
            typeof(GameManager).GetProperty("Player").SetValue(manager, local);
            // The BattleManager is built with the manager after References and Player are already
            // in place.
            typeof(GameManager).GetProperty("BattleManager").SetValue(manager, new BattleManager(manager));
            var battle = new BattleModel(manager, null);
            battle.Init(first, second);
            return battle;
        }

        private static BattleModel Duel(string hero, string enemy, out PlayerModel a, out PlayerModel b)
        {
            var local = NewBot(hero);
            var battle = NewBattle(local, new List<Player> { local }, new List<Player> { NewBot(enemy) });
            // a is the local fighter's model and b is the only enemy.
            a = battle.PlayerModel;
            b = battle.SecondTeam[0];
            return battle;
        }

        private static void Run(SkillActionBase action)
        {
            // The cap of 1000 steps, about 33 simulated seconds, ends the loop even if an action
            // never stops; the assertions that follow then fail instead of the test hanging.
            for (var i = 0; i < 1000 && action.IsPlaying; i++)
                action.Update(Step);
        }

        [Fact]
        public void BattlePlaysToGameOverOnce()
        {
            var local = new Player(0, Refs, Json("player"));
            // Two against two: the file-loaded player with one bot ally against two bots.
            var battle = NewBattle(local, new List<Player> { local, NewBot("DD_2") }, new List<Player> { NewBot("Tank_6"), NewBot("DD_4") });
            var results = new List<bool>();
            var actions = new List<SkillActionBase>();
            battle.OnGameOver += results.Add;
            battle.OnCreateSkillAction += actions.Add;

            Assert.Same(local, battle.PlayerModel.User);
            // Before Start, an update must create no skill action.
            battle.Update(Step);
            Assert.Empty(actions);

            battle.Start();
            // The loop stops on the first OnGameOver. The extra ten seconds afterwards let
            // Assert.Single catch a second report.
            for (var i = 0; i < 30 * 600 && results.Count == 0; i++)
                battle.Update(Step);
            for (var i = 0; i < 300; i++)
                battle.Update(Step);

            Assert.Single(results);
            var firstDead = battle.FirstTeam.All(p => p.IsDead);
            Assert.True(firstDead || battle.SecondTeam.All(p => p.IsDead));
            // The reported flag is true exactly when the first team, the local player's side, is
            // not wiped out.
            Assert.Equal(!firstDead, results[0]);
            // The local player auto-attacked a target it was given; the bots also cast skills.
            Assert.Contains(actions, a => a.PlayerModel == battle.PlayerModel && a.AttackType == AttackType.AutoAttack);
            Assert.Contains(actions, a => a.PlayerModel != battle.PlayerModel && a.PlayerModel.SkillModels.Skills.ContainsKey(a.Id));
        }

        [Fact]
        public void DamageAndHealPassThroughTheEffectHooks()
        {
            Duel("DD_2", "Tank_6", out var a, out var b);
            var views = Refs.EffectViews;
            var wall = views["shield_wall"].DefenceModifer;
            var hits = new List<int>();
            b.OnGetDamage += hits.Add;

            // No update runs in this test, so effect durations never run down and shield_wall
            // stays on b until the end.
            b.SetEffect("shield_wall", b, 10);
            var health = b.Health;
            b.GetDamage(40, a, AttackType.Spell);
            // Damage is scaled by the defender's modifier and truncated; for example, with a
            // DefenceModifer of 0.5, 40 becomes 20.
            Assert.Equal(health - (int)(40 * wall), b.Health);
            Assert.Equal(new List<int> { (int)(40 * wall) }, hits);

            // The attacker's hidden attack boosts one hit only.
            a.SetEffect("hidden_attack", a, 0);
            health = b.Health;
            b.GetDamage(40, a, AttackType.AutoAttack);
            // The attacker's modifier is applied and truncated first, then the wall. With
            // hypothetical modifiers of 1.5 and 0.5: 40 gives 60, then 30.
            Assert.Equal(health - (int)((int)(40 * views["hidden_attack"].AttackModifer) * wall), b.Health);
            Assert.False(a.ContainsEffect("hidden_attack"));

            // Defence stance, then the attacker's vampire heals it by a share of the damage dealt.
            b.AddDefenceBonus();
            // This makes room below maximum health, so the vampire heal shows in full.
            a.ChangeHealth(-100);
            a.SetEffect("vampire", a, 10);
            var attackerHealth = a.Health;
            health = b.Health;
            b.GetDamage(100, a, AttackType.Spell);
            // The defence bonus is expected to cut damage to 80 percent before the wall: 100
            // becomes 80, then 80 times the wall, truncated.
            var dealt = (int)((int)(100 * 0.8f) * wall);
            Assert.Equal(health - dealt, b.Health);
            // The vampire heal is the truncated damage actually dealt, times HealModifer,
            // truncated again.
            Assert.Equal(attackerHealth + (int)(dealt * views["vampire"].HealModifer), a.Health);

            // Curse halves a heal; its mod turns a heal into damage of the same size.
            b.SetEffect("curse", a, 10);
            health = b.Health;
            b.Heal(30, b);
            Assert.Equal(health + (int)(30 * views["curse"].HealModifer), b.Health);
            // Curse is removed first, so only curse_mod acts on the next heal.
            b.GetEffect("curse").Destroy();
            b.SetEffect("curse_mod", a, 10);
            health = b.Health;
            b.Heal(30, b);
            // The full 30 is lost, not scaled by the shield wall still on b, so a heal turned into
            // damage skips defence modifiers.
            Assert.Equal(health - 30, b.Health);

            // Health stays within bounds and reaching zero kills once.
            var deaths = 0;
            b.OnDeath += p => deaths++;
            b.ChangeHealth(-10000);
            // A second hit on a dead fighter keeps health at 0 and must not raise OnDeath again.
            b.ChangeHealth(-10);
            Assert.Equal(0, b.Health);
            Assert.True(b.IsDead);
            Assert.Equal(1, deaths);
        }

        [Fact]
        public void BlockersStopDamageDebuffsAndTargeting()
        {
            Duel("DD_4", "Tank_6", out var a, out var b);

            b.SetEffect("ice_block", b, 0);
            var health = b.Health;
            b.GetDamage(50, a, AttackType.Spell);
            Assert.Equal(health, b.Health);
            // A blocker makes SetEffect refuse the debuff and return null.
            Assert.Null(b.SetEffect("silence", a, 5));
            b.GetEffect("ice_block").Destroy();
            Assert.Empty(b.Blockers);
            // b has no wall in this test, so once the block is gone the full 50 lands.
            b.GetDamage(50, a, AttackType.Spell);
            Assert.Equal(health - 50, b.Health);

            // An invisible fighter cannot be targeted; using a skill ends it with a hidden attack.
            b.SetEffect("invisibility", b, 5);
            a.SetTarget(b);
            Assert.Null(a.CurrentTarget);
            // The skill is activated on the model by id, bypassing the skill's own Activate
            // checks.
            b.ActivateSkillAction("Tank_6_taunt");
            Assert.False(b.ContainsEffect("invisibility"));
            Assert.True(b.ContainsEffect("hidden_attack"));
            var targets = new List<PlayerModel>();
            a.OnChangeTarget += targets.Add;
            a.SetTarget(b);
            Assert.Same(b, a.CurrentTarget);

            // A taunted fighter keeps its target; an ally is never a target.
            a.SetEffect("taunt", b, 5);
            a.SetTarget(null);
            Assert.Same(b, a.CurrentTarget);
            a.GetEffect("taunt").Destroy();
            // a counts as its own ally, so targeting itself is refused.
            a.SetTarget(a);
            Assert.Same(b, a.CurrentTarget);
            Assert.Equal(new List<PlayerModel> { b }, targets);
        }

        [Fact]
        public void SkillsNeedTheirRequirementReadinessAndAFreeCaster()
        {
            var battle = Duel("DD_2", "Tank_6", out var a, out var b);
            var created = new List<SkillActionBase>();
            var playingAtCreate = new List<bool>();
            battle.OnCreateSkillAction += action => { created.Add(action); playingAtCreate.Add(action.IsPlaying); };
            var rapid = a.SkillModels.Skills["DD_2_rapid_shot"];

            // With no target set, the first activation creates nothing, and the second is stopped
            // by silence.
            rapid.Activate();
            Assert.Empty(created);
            a.SetTarget(b);
            a.SetEffect("silence", b, 5);
            rapid.Activate();
            Assert.Empty(created);
            a.GetEffect("silence").Destroy();

            rapid.Activate();
            Assert.Single(created);
            // The handler sees IsPlaying false, so OnCreateSkillAction is raised before the action
            // starts playing.
            Assert.Equal(new List<bool> { false }, playingAtCreate);
            Assert.True(created[0].IsPlaying);
            // The cooldown is set to its full length at the moment of the cast.
            Assert.Equal(rapid.Cooldown, rapid.CurrentCooldown);
            Assert.True(a.IsBusy);
            // While the caster is busy, a repeat of the same skill and a different skill both
            // create nothing.
            rapid.Activate();
            a.SkillModels.Skills["DD_2_hunter_mark"].Activate();
            Assert.Single(created);

            // The action hits its target on each shot, then frees the caster.
            var hits = new List<int>();
            b.OnGetDamage += hits.Add;
            Run(created[0]);
            var damage = ((DamageSkillActionBase)created[0]).Damage;
            Assert.Equal(Refs.SkillViews["DD_2_rapid_shot"].GetDamage("1"), damage);
            // Four hits, each of the action's Damage, which equals the view's damage at level "1".
            Assert.Equal(new List<int> { damage, damage, damage, damage }, hits);
            Assert.False(a.IsBusy);

            // A mass cast needs no target; the hunter mark's hit leaves its debuff on the target.
            a.SetTarget(null);
            // A second action is created with no target set.
            a.SkillModels.Skills["DD_2_ricochet"].Activate();
            Assert.Equal(2, created.Count);
            Run(created[1]);
            a.SetTarget(b);
            a.SkillModels.Skills["DD_2_hunter_mark"].Activate();
            Run(created[2]);
            Assert.True(b.ContainsEffect("hunter_mark"));
        }

        [Fact]
        public void CancellableSkillAndTeamHeal()
        {
            var battle = Duel("Heal_4", "DD_4", out var a, out var b);
            var created = new List<SkillActionBase>();
            battle.OnCreateSkillAction += created.Add;
            var block = a.SkillModels.Skills["Heal_4_ice_block"];
            var cancels = 0;
            block.OnCancelSkill += () => cancels++;

            block.Activate();
            Assert.True(block.CheckCancel());
            Assert.True(a.ContainsEffect("ice_block"));
            Assert.True(a.IsBusy);
            block.Deactivate();
            Assert.Equal(1, cancels);
            Assert.False(block.CheckCancel());
            Assert.False(a.ContainsEffect("ice_block"));
            Assert.False(a.IsBusy);
            Assert.Empty(a.Blockers);

            // This makes room so the full heal amount shows; created.Last() is the heal's action.
            a.ChangeHealth(-200);
            var health = a.Health;
            a.SkillModels.Skills["Heal_4_heal"].Activate();
            Run(created.Last());
            Assert.Equal(health + Refs.SkillViews["Heal_4_heal"].GetHeal("1"), a.Health);
        }

        [Fact]
        public void StartedBattleTicksEffectsUntilTheyExpire()
        {
            var battle = Duel("DD_2", "Tank_6", out var a, out var b);
            // Both effects are set before Start, with b as source: the slow lasts 0.5 s and the
            // silence lasts 1 s.
            a.SetEffect("ice_slow", b, 0.5f);
            a.SetEffect("silence", b, 1);
            battle.Start();

            // The slowed auto-attack waits longer before the next one.
            battle.Update(Step);
            Assert.Same(b, a.CurrentTarget);
            var attack = a.SkillModels.AutoAttack;
            Assert.Equal(attack.Cooldown * Refs.EffectViews["ice_slow"].AttackSpeedModifer, attack.CurrentCooldown, 3);

            // Time reaches 0.75 s: past the slow's 0.5 s, but within the silence, so CheckBlockers
            // still reports a cast as blocked.
            for (var t = Step; t < 0.75f; t += Step)
                battle.Update(Step);
            Assert.False(a.ContainsEffect("ice_slow"));
            Assert.True(a.CheckBlockers(PlayerActionType.Cast));

            // By 1.1 s the one-second silence has expired and no copy of it remains.
            for (var t = 0.75f; t < 1.1f; t += Step)
                battle.Update(Step);
            Assert.False(a.CheckBlockers(PlayerActionType.Cast));
            Assert.Equal(0, a.CountEffect("silence"));
        }
    }
}
