/*
 * Adds each lobby player to the own-team or enemy-team list and picks the row colour from two
 * tests. The first is whether the player is the local one, a teammate or an opponent. The second
 * is whether the injected name registry reports that session as joined. Only other players' names
 * pass through the profanity filter. The premium summary panel is never updated in this view.
 */
using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    public sealed class LobbyPlayerListViewSimulationPit : LobbyPlayerListView
    {
        /// <summary>
        /// Supplied by the Svelto injector and read in every branch of AddPlayer, so it must be
        /// injected before any player is added.
        /// </summary>
        [Inject]
        internal PlayerNameRegistry playerNamesContainer { private get; set; }

        internal override void AddPlayer(MachineRecord playerInfo, int readyStatusSpriteHeight, int readyStatusLineHeight)
        {
            var isMe = IsMe(playerInfo.GetSessionId());
            var isMyTeam = IsMyTeam(playerInfo.team);
            var filteredName = profanityFilter.RemoveProfanityFilter(playerInfo.rawName);

            // The local-player test runs before the team test, so the local player always gets the
            // "me" colours and never the teammate ones.
            if (isMe)
            {
                // The local player's own name is shown raw, unfiltered.
                myTeam.AddPlayer(playerInfo, playerInfo.rawName, readyStatusSpriteHeight, readyStatusLineHeight);

                if(playerNamesContainer.IsJoined(playerInfo.GetSessionId())) {
                    myTeam.SetPlayerColour(playerInfo.GetSessionId(), mePresentColour, playerInfo.GetPlayerIconSelected(), isMe);
                } else {
                    myTeam.SetPlayerColour(playerInfo.GetSessionId(), meAbsentColour, playerInfo.GetPlayerIconSelected(), isMe);
                }
            }
            else if (isMyTeam)
            {
                myTeam.AddPlayer(playerInfo, filteredName, readyStatusSpriteHeight, readyStatusLineHeight);

                if(playerNamesContainer.IsJoined(playerInfo.GetSessionId())) {
                    myTeam.SetPlayerColour(playerInfo.GetSessionId(), teamPresentColour, playerInfo.GetPlayerIconSelected(), isMe);
                } else {
                    myTeam.SetPlayerColour(playerInfo.GetSessionId(), teamAbsentColour, playerInfo.GetPlayerIconSelected(), isMe);
                }
            }
            else
            {
                // Every player who is neither the local player nor on the local team lands in the
                // enemy list.
                enemyTeam.AddPlayer(playerInfo, filteredName, readyStatusSpriteHeight, readyStatusLineHeight);

                if(playerNamesContainer.IsJoined(playerInfo.GetSessionId())) {
                    enemyTeam.SetPlayerColour(playerInfo.GetSessionId(), enemyPresentColour, playerInfo.GetPlayerIconSelected(), isMe);
                } else {
                    enemyTeam.SetPlayerColour(playerInfo.GetSessionId(), enemyAbsentColour, playerInfo.GetPlayerIconSelected(), isMe);
                }
            }
        }

        /// <summary>
        /// Empty override, so the base class's premium panel logic never runs for this view.
        /// </summary>
        protected override void UpdatePremiumSummaryPanel(bool update) {} // NOOP
    }
}
