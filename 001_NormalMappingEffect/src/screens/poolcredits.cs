/*
 * Loads ten full-screen credit images, one per page, into the credits array for the inherited
 * credits screen to show. LoadContent picks a content manager and then calls loadtextures, which
 * sets the page count.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using HexyTrench;
#endregion

namespace NormalMappingEffect.screens
{
    class poolcredits : creditsscreen
    {
        public override void LoadContent()
        {
            // Keep a content manager that has already been set; otherwise use the game's shared
            // one, which must exist before any texture loads.
            if (content == null)
            {
                content = ScreenManager.Game.Content;
            }
            loadtextures();
        }

        public override void loadtextures()
        {
            // maxpages is also the array length, so pages run from 0 to 9 and each slot's position
            // is its page order.
            maxpages = 10;
            credits = new Texture2D[maxpages];

            credits[0] = content.Load<Texture2D>("textures\\creditsscreen1");
            credits[1] = content.Load<Texture2D>("poolinterface\\poolcredits\\jigsawmadnesscreditsscreenpics1");
            credits[2] = content.Load<Texture2D>("poolinterface\\poolcredits\\poolmusiccreditsscreensound1");
            credits[3] = content.Load<Texture2D>("credits\\creditsscreensound2");
            credits[4] = content.Load<Texture2D>("credits\\creditsscreensound3");
            credits[5] = content.Load<Texture2D>("poolinterface\\poolcredits\\pooltester");
            credits[6] = content.Load<Texture2D>("credits\\jigtester");
            credits[7] = content.Load<Texture2D>("credits\\hexytester");
            credits[8] = content.Load<Texture2D>("textures\\creditsscreen3");
            credits[9] = content.Load<Texture2D>("textures\\creditsscreen5");
        }
        
    }
}
