/*
 * Lobby for classic mode, which adds two dialogs before the game starts. Accepting the ready box
 * opens a puzzle selection screen, and accepting a puzzle opens a help message box. Accepting that
 * box assigns team colours, closes the selection screen, sets classic mode in the shared game
 * settings and loads the jigsaw play screen. Cancelling either dialog goes to the inherited
 * ready-box cancel handler.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

using HexyTrench;
using ExtreameJigsawMadness.jigscreens;
#endregion

namespace ExtreameJigsawMadness.jigscreens
{
    class jigclassiclobby : madnesslobby
    {

        /// <summary>
        /// Set in ConfirmreadyBoxAccepted so that the final confirmation can close the selection
        /// screen; it is null until the ready box has been accepted.
        /// </summary>
        puzzleselectscreen currentselectscreen;

        public jigclassiclobby(NetworkSession networkSession)
            : base(networkSession)
        {

        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The title is reapplied on every update, before the base update runs.
            titalstring = jigResource1.classiclobbytital;
            myscreencoloure = Color.MediumVioletRed;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public void ConfirmstartMessageBoxAccepted(object sender, EventArgs e)
        {

            assignplayerteamscoloures();


            currentselectscreen.ExitScreen();


            // The cast requires the shared storage object to be a Jiggameplayinfomationstorage.
            Jiggameplayinfomationstorage chosengamesettings = (Jiggameplayinfomationstorage)Program.currentgameinfostorage;



            chosengamesettings.classicmode = true;


            JigLoadingScreen.jigLoad(ScreenManager, true, new jigsawplayscreen());
        }


        public void ConfirmselectedpuzzelBoxAccepted(object sender, EventArgs e)
        {
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(jigResource1.hexyhelp);

            confirmQuitMessageBox.Accepted += new EventHandler<EventArgs>(ConfirmstartMessageBoxAccepted);
            confirmQuitMessageBox.Cancelled += new EventHandler<EventArgs>(ConfirmreadyBoxcancled);

            ScreenManager.AddScreen(confirmQuitMessageBox);



        }

        public override void ConfirmreadyBoxAccepted(object sender, EventArgs e)
        {
            puzzleselectscreen newscreen = new puzzleselectscreen("helloIxsafen");
            // Keeps the selection screen open after a puzzle is accepted, so it stays behind the
            // help box until ConfirmstartMessageBoxAccepted exits it.
            newscreen.closeonexcepted = false;
            newscreen.Accepted += new EventHandler<EventArgs>(ConfirmselectedpuzzelBoxAccepted);
            newscreen.Cancelled += new EventHandler<EventArgs>(ConfirmreadyBoxcancled);

            currentselectscreen = newscreen;
            ScreenManager.AddScreen(newscreen);


        }
    }
}
