/*
 * Lobby for grunt-assault mode. When the ready box is accepted with more than one real player, it
 * asks whether to play versus or co-op. With fewer players it marks the game as versus and loads a
 * Jiggruntassultscreen through the grunt-assault loading screen. It also supplies its own tips,
 * textures, colour and half-second transitions.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;


using HexyTrench;


#endregion


namespace ExtreameJigsawMadness.jigscreens
{
    public class jiggruntassultlobby:gruntassultlobby
    {



        public jiggruntassultlobby(NetworkSession networkSession)
           :base( networkSession)
        { 
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);


        }

        public override String getnewtip()
        {
            return jigProgram.gruntassultgetnewtip();
        }

        public override void ConfirmreadyBoxAccepted(object sender, EventArgs e)
        {

            assignplayerteamscoloures();
            // With one or zero real players the versus/co-op question is skipped.
            if (numberofrealplayer > 1)
            {

                // Accepting the box routes to confirmvs and cancelling routes to Confirmcoop, so
                // cancelling picks co-op rather than backing out of the lobby.
                MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(Resources.verseco, false);

                confirmQuitMessageBox.Accepted += new EventHandler<EventArgs>(confirmvs);
                confirmQuitMessageBox.Cancelled += new EventHandler<EventArgs>(Confirmcoop);
                ScreenManager.AddScreen(confirmQuitMessageBox);
                
                }
            else
            {
                Program.currentgameinfostorage.gruntassultvs = true;
                
                Gruntassultloadingscreen.GruntassultLoad(ScreenManager, true, new Jiggruntassultscreen());

                

            }
        }

        public override void LoadContent()
        {

            // The base load runs first, so the textures and colour set below replace whatever it
            // loaded.
            base.LoadContent();

            tickboxtexture = content.Load<Texture2D>("textures\\newtickbox");


            textboxtexture = content.Load<Texture2D>("textures\\newiconbackground");

            myscreencoloure = Color.CadetBlue;
        }
        /// <summary>
        /// Loads the same screen as the single-player path but does not set the versus flag.
        /// </summary>
        public override void loadscreen()
        {
            Gruntassultloadingscreen.GruntassultLoad(ScreenManager, true, new Jiggruntassultscreen());
            
        }

    }
}
