/*
 * Shows a purchase prompt by filling in the title text, texture and exit label that
 * HexyTrench.buymescreen asks for.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;




namespace ExtreameJigsawMadness.jigscreens
{
    public class jigbuymescreen : HexyTrench.buymescreen
    {
        public jigbuymescreen()
        {
        }

        public override string gettitalname()
        {
            return "now";
        }

        public override void loadtextures()
        {

            // Both branches load the same texture, so the widescreen setting does not change the
            // image.
            if (HexyTrench.Program.widescreen)
            {
                buymetexture1 = content.Load<Texture2D>("interface\\jigbuyscreen");
            }
            else
            {
                buymetexture1 = content.Load<Texture2D>("interface\\jigbuyscreen");
            }
        }
        public override string getexit()
        {
            // Both branches return "Exit", so boottomainmenu does not change the label.
            if (this.boottomainmenu == true)
            {
                return "Exit";
            }
            else
            {
                return "Exit";
            }
        }



    }
}
