/*
 * Pool-themed purchase screen built on buymescreen. It supplies its title and exit labels, draws
 * the purchase prompt and, after a delay, an exit hint with a button icon. It also loads its
 * background texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using HexyTrench;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace NormalMappingEffect.screens
{
    public class poolbuymescreen : buymescreen
    {
        public override string getexit()
        {
            if (boottomainmenu)
            {
                return "Exit";
            }
            return "Exit";
        }
        public override string gettitalname()
        {
            return "now";
        }
        /// <summary>
        /// Ignores the position passed in and uses fixed coordinates: (500,575), or (650,543) on
        /// widescreen. Opacity is fadeamount times the transition alpha scaled to 0–1, during
        /// transition on or during transition off when not leaving the game. The prompt is skipped
        /// on the demo screen. Once changepagetime exceeds 5, the exit line is drawn 40 lower and
        /// 105 to the right, and the button icon is drawn at half scale 6 lower and 110 further
        /// right, filling the gap in "Press     to".
        /// </summary>
        public override void drawmessage(SpriteBatch spriteBatch, Vector2 position, Color loadingcolor)
        {
            Vector2 offset = new Vector2(1, 1);

            string message = "Press any button to buy";

            float change2 = 1;
            if ((screenState == ScreenState.TransitionOn)
                     || ((screenState == ScreenState.TransitionOff) && !leavinggame))
            {
                change2 = TransitionAlpha / 255f;
            }

            Color messagecolor = new Color(255, 255, 255) * (fadeamount * change2);

            Color messagecolor2 = new Color(0, 0, 0) * (fadeamount * change2);

            float massge1sacle = 1f;
            position = new Vector2();
            position.X = 500;
            position.Y = 575;
            if (Program.widescreen)
            {
                position.X = 650;
                position.Y = 590 - 47;
            }
            if (!demoscreen)
            {
                spriteBatch.DrawString(ScreenManager.Font, message, position + offset, messagecolor2, 0f, new Vector2(0, 0),
                    massge1sacle, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(ScreenManager.Font, message, position, messagecolor, 0f, new Vector2(0, 0),
                    massge1sacle, SpriteEffects.None, 0.0f);
            }

            massge1sacle = 1f;
            if (changepagetime > 5f)
            {
                position.Y += 40;
                position.X += 105;
                message = "Press     to " + getexit();
                spriteBatch.DrawString(ScreenManager.Font, message, position + offset, messagecolor2, 0f, new Vector2(0, 0),
                    massge1sacle, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(ScreenManager.Font, message, position, messagecolor, 0f, new Vector2(0, 0),
                    massge1sacle, SpriteEffects.None, 0.0f);
                position.Y += 6;
                position.X += 110;
                spriteBatch.Draw(buttonYTexture, position, null, loadingcolor, 0, new Vector2(0, 0),
                0.5f, SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// Both branches load the same asset, so widescreen and standard layouts share one
        /// background.
        /// </summary>
        public override void loadtextures()
        {

            moveyacross = false;
            if (Program.widescreen)
            {
                buymetexture1 = content.Load<Texture2D>("poolinterface\\poolbuyscreen");
            }
            else
            {
                buymetexture1 = content.Load<Texture2D>("poolinterface\\poolbuyscreen");
            }

        }
    }
}
