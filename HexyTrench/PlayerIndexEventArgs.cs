using System;
using Microsoft.Xna.Framework;

namespace HexyTrench
{
    /// <summary>
    /// Event arguments that carry the index of the player who raised the event: menu entry
    /// selections and message box answers.
    /// </summary>
    public class PlayerIndexEventArgs : EventArgs
    {
        PlayerIndex playerIndex;

        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }
}
