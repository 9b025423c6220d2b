#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// Base of the option screens: a list of entries worked by one player. With onlyrealplayer set
    /// only the player who opened it (menupauser) works it, otherwise the controlling player (any
    /// player when there is none). Moving plays "menuselect", choosing "BEEP1C" and backing out
    /// "menuback"; the player who chooses or backs out becomes Program.currentplayerindex.
    /// Derived screens draw their entries in frames tinted myscreencoloure.
    /// </summary>
    public abstract class Basegridscreen : MenuScreen
    {
        #region Fields

        public PlayerIndex menupauser;
        public bool onlyrealplayer;
        public Color myscreencoloure = Color.SkyBlue;

        #endregion

        #region Initialization

        public Basegridscreen(string menuTitle)
            : base(menuTitle)
        {
        }

        #endregion

        #region Handle Input

        public override void HandleInput(InputState input)
        {
            if (menuEntries.Count == 0)
                return;

            PlayerIndex? player = onlyrealplayer ? menupauser : ControllingPlayer;
            PlayerIndex playerIndex;

            if (input.IsMenuUp(player))
            {
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
                ScreenManager.soundBank.PlayCue("menuselect");
            }
            else if (input.IsMenuDown(player))
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
                ScreenManager.soundBank.PlayCue("menuselect");
            }
            else if (input.IsMenuSelect(player, out playerIndex))
            {
                ScreenManager.soundBank.PlayCue("BEEP1C");
                Program.currentplayerindex = playerIndex;
                OnSelectEntry(selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(player, out playerIndex))
            {
                Program.currentplayerindex = playerIndex;
                ScreenManager.soundBank.PlayCue("menuback");
                OnCancel();
            }
        }

        #endregion
    }
}
