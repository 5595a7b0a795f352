/*
 * Turns each game action into one named event for AnalyticsService. Each public method fixes the
 * event name and packs its arguments into a parameter dictionary, or passes null when the event
 * has none. All calls go through Send, the one place events leave the game.
 */
using System.Collections.Generic;
using Analytics;

namespace Assets.Core.Manager
{
    /// <summary>
    /// Hands each game event to the analytics service.
    /// </summary>
    public class AnalyticsManager
    {
        public void SendBattleStart(string characterId, int level)
        {
            Send("battle_start", new Dictionary<string, object> { { "character_id", characterId }, { "level", level } });
        }

        public void SendBattleFinish(long time, bool isWin)
        {
            // The time value goes out unchanged under "time"; the caller decides its unit.
            Send("battle_finish", new Dictionary<string, object> { { "time", time }, { "is_win", isWin } });
        }

        public void SendBattleActiveSkill(string skillId)
        {
            Send("battle_active_skill", new Dictionary<string, object> { { "skill_id", skillId } });
        }

        public void SendBattleChangeTarget()
        {
            Send("battle_change_target", null);
        }

        public void SendBattleChangeTargetAssist()
        {
            Send("battle_change_target_assist", null);
        }

        public void SendBattleChangeTargetChange()
        {
            Send("battle_change_target_change", null);
        }

        public void SendMenuInviteFriend()
        {
            Send("menu_invite_friend", null);
        }

        public void SendMenuAdventure()
        {
            Send("menu_adventure", null);
        }

        public void SendMenuRaids()
        {
            Send("menu_raids", null);
        }

        public void SendMenuChangeHero()
        {
            Send("menu_change_hero", null);
        }

        public void SendMenuEquipment()
        {
            Send("menu_equipment", null);
        }

        /// <summary>
        /// Single exit for every event, so a change to how events are logged touches only this
        /// method.
        /// </summary>
        private void Send(string eventName, Dictionary<string, object> parameters)
        {
            AnalyticsService.LogEvent(eventName, parameters);
        }
    }
}
