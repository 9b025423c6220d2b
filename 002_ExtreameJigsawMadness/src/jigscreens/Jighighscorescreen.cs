/*
 * Sets up the inherited high-score popup for this game: its heading text, 0.6-second transitions
 * in and out, and the game's saved high-score data, which the base screen then lists.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using HexyTrench;
#endregion

namespace ExtreameJigsawMadness.jigscreens
{
    public class Jighighscorescreen : philssuperhighscorescreen
    {
        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public Jighighscorescreen(string message)
            : base(message)
        {

            currentadvice = "Extreme Jigsaw Madness HighScores";

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.6);
            TransitionOffTime = TimeSpan.FromSeconds(0.6);
            currentsavedgame = jigProgram.jigsavedhighscores;

        }


        #endregion

    }
}
