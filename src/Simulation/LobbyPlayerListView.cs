using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The battle's player list before the match: this client's team and the enemy team, each
    /// player coloured by who it is (the subclass decides the split and colours).
    /// </summary>
    public abstract class LobbyPlayerListView : MonoBehaviour
    {
        public Color mePresentColour;
        public Color meAbsentColour;
        public Color teamPresentColour;
        public Color teamAbsentColour;
        public Color enemyPresentColour;
        public Color enemyAbsentColour;

        internal LobbyTeamList myTeam = new LobbyTeamList();
        internal LobbyTeamList enemyTeam = new LobbyTeamList();
        internal ProfanityFilter profanityFilter = new ProfanityFilter();

        private int _myTeamId = -1;

        [Inject]
        internal GameplayRules rules { private get; set; }

        /// <summary>
        /// Lists the players: the local player's record tells which team is this client's.
        /// </summary>
        internal void ShowPlayers(IList<MachineRecord> players, int readyStatusSpriteHeight, int readyStatusLineHeight)
        {
            foreach (MachineRecord player in players)
            {
                if (IsMe(player.GetSessionId()))
                    _myTeamId = player.team;
            }
            foreach (MachineRecord player in players)
                AddPlayer(player, readyStatusSpriteHeight, readyStatusLineHeight);
            UpdatePremiumSummaryPanel(true);
        }

        internal bool IsMe(uint sessionId)
        {
            return rules.IsLocalPlayer(TargetType.Player, (int)sessionId);
        }

        internal bool IsMyTeam(int team)
        {
            return team == _myTeamId;
        }

        internal abstract void AddPlayer(MachineRecord playerInfo, int readyStatusSpriteHeight, int readyStatusLineHeight);

        protected abstract void UpdatePremiumSummaryPanel(bool update);
    }
}
