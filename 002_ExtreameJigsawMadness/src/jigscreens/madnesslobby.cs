/*
 * Lobby shared by the jigsaw modes. It swaps in the jigsaw help popup, tips, textures, title and
 * colour. When the ready box is accepted it assigns team colours, clears classic mode in the
 * shared settings and loads the jigsaw play screen. The classic lobby derives from it and replaces
 * the ready handler to add puzzle selection.
 */
#region Using Statements
using ExtreameJigsawMadness.jigscreens;

using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

using HexyTrench;
#endregion

namespace ExtreameJigsawMadness.jigscreens
{
    public class madnesslobby : locallobby
    {
         
        public madnesslobby(NetworkSession networkSession)
            : base(networkSession)
        {

        }


        public override void showhelpscreen()
        {
            jigbigpopup newmessage = new jigbigpopup(jigResource1.jiglobbyhelp, false, "Lobby Instructions");

            // The help popup shows no buttons, and both accept and cancel return through helpover.
            newmessage.showbuttions = false;
            newmessage.Accepted += new EventHandler<EventArgs>(helpover);
            newmessage.Cancelled += new EventHandler<EventArgs>(helpover);
            
            ScreenManager.AddScreen(newmessage);
        }


     

        public override void Draw(GameTime gameTime)
        {
            // The colour is forced to MediumTurquoise before every draw and update. This means the
            // SkyBlue set in LoadContent, or a colour a subclass sets before calling this update,
            // is replaced by the time the base code runs.
            myscreencoloure = Color.MediumTurquoise;
            base.Draw(gameTime);
        }
        public override  string getnewtip()
        {
            return jigProgram.jiggetnewtip();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            myscreencoloure = Color.MediumTurquoise;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            tickboxtexture = content.Load<Texture2D>("textures\\newtickbox");
            textboxtexture = content.Load<Texture2D>("textures\\newiconbackground");
            titalstring = jigResource1.maddnesslobbytitl;
            myscreencoloure = Color.SkyBlue;
        }

        public override void ConfirmreadyBoxAccepted(object sender, EventArgs e)
        {
            assignplayerteamscoloures();

                Jiggameplayinfomationstorage chosengamesettings = (Jiggameplayinfomationstorage)Program.currentgameinfostorage;

                // Set explicitly because the settings object is shared and the classic lobby sets
                // this flag to true.
                chosengamesettings.classicmode = false;

                JigLoadingScreen.jigLoad(ScreenManager, true, new jigsawplayscreen());
        

        }
    }
}
