/*
 * Pool-themed local lobby built on locallobby. It replaces background drawing and the help screen
 * with nothing, returns a fixed tip, loads its own tickbox and icon textures, and sets its title
 * and colour. Update forces the colour to MediumTurquoise each frame before the base update, so
 * the SkyBlue set in LoadContent lasts only until the first Update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using HexyTrench;


namespace NormalMappingEffect.screens
{
    class poolsingleplayerlobby : locallobby
    {
        public poolsingleplayerlobby(NetworkSession networkSession)
            : base(networkSession)
        {

        }
        public override void drawbackground()
        {

        }
        public override void showhelpscreen()
        {// do nothing

        }
        public override string getnewtip()
        {
            return "hey Sam";

        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                        bool coveredByOtherScreen)
        {
           myscreencoloure = Color.MediumTurquoise;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public 	override void LoadContent()
        {

            // The base loads first, so the textures, title and colour set below are the values
            // left in place.
            base.LoadContent();
            tickboxtexture = content.Load<Texture2D>("poolinterface\\newtickbox");
            textboxtexture = content.Load<Texture2D>("poolinterface\\newiconbackground");

            titalstring = "Change |Me";
            myscreencoloure = Color.SkyBlue;

        }
        /// <summary>
        /// Accepting the ready box only assigns team colours here.
        /// </summary>
        public override void ConfirmreadyBoxAccepted(object sender, EventArgs e)
        {
            assignplayerteamscoloures();
        }
    }

}
