using System.Collections.Generic;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// One team's rows in the player list, top to bottom: each player's shown name, its row's
    /// height from the top, its colour and icon.
    /// </summary>
    internal sealed class LobbyTeamList
    {
        internal sealed class Row
        {
            public string name;
            public int top;
            public Color colour;
            public string icon;
            public bool isMe;
        }

        private readonly Dictionary<uint, Row> _rows = new Dictionary<uint, Row>();
        private int _nextTop;

        /// <summary>
        /// A row takes the line height, or the ready sprite's height when that is taller.
        /// </summary>
        public void AddPlayer(MachineRecord player, string shownName, int readyStatusSpriteHeight, int readyStatusLineHeight)
        {
            Row row = new Row();
            row.name = shownName;
            row.top = _nextTop;
            _nextTop += Mathf.Max(readyStatusSpriteHeight, readyStatusLineHeight);
            _rows[player.GetSessionId()] = row;
        }

        /// <summary>
        /// A player with no row throws KeyNotFoundException.
        /// </summary>
        public void SetPlayerColour(uint sessionId, Color colour, string icon, bool isMe)
        {
            Row row = _rows[sessionId];
            row.colour = colour;
            row.icon = icon;
            row.isMe = isMe;
        }

        public Row GetRow(uint sessionId)
        {
            Row row;
            _rows.TryGetValue(sessionId, out row);
            return row;
        }
    }
}
