/*
 * A lobby screen built on pooltournylobby over a NetworkSession that, once the ready message box
 * is accepted, calls assignplayerteamscoloures, closes that box and itself, and hands control to a
 * new pooltoryselectscreen through the ScreenManager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using HexyTrench;

namespace NormalMappingEffect.screens
{
    class poollivelobby : pooltournylobby
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public poollivelobby(NetworkSession networkSession)
            : base(networkSession)
        {
        }

        #endregion

        /// <summary>
        /// Event handler for when the user selects ok on the "ready"
        /// message box.
        /// </summary>
        public override void ConfirmreadyBoxAccepted(object sender, EventArgs e)
        {
            assignplayerteamscoloures();
            // The sender is cast to poolmessageboxscreen, so this handler must only be attached to
            // such a box, or the cast throws InvalidCastException.
            poolmessageboxscreen messageBox = (poolmessageboxscreen)sender;
            ((GameScreen)messageBox).ExitScreen();
            ExitScreen();
            pooltoryselectscreen mypooltoury = new pooltoryselectscreen();

            ScreenManager.AddScreen(mypooltoury);
        }

    }
}
