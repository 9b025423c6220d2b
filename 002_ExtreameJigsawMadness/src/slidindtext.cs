/*
 * Banner that slides a string in from the left to the screen centre, holds it, then slides it out
 * to the right, fading alpha to match and playing a woosh at each slide. update advances
 * currenttime in seconds and sets dead once it passes maxtime. drawslidingstring opens and closes
 * its own sprite batch and derives position, alpha and sizes from currenttime.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using ExtreameJigsawMadness.jigscreens;

namespace ExtreameJigsawMadness
{
    public class slidindtext
    {
        public float holdtime;
        public float maxtime;
        public float currenttime;
        public float scale;
        public string texttodraw;
        public SpriteFont gameFont;
        public SpriteBatch spritebatch;
        public bool dead;
        public Texture2D backgroundtexture;
        public Texture2D lefttexture;
        public Texture2D righttexture;
        public Color screencolor;
        jigsawplayscreen myscreen;
        bool playedonwosh;
        bool playedoffwosh;
        public slidindtext(float nholdtime, float nmaxtime, float nscale, string ntexttodraw, SpriteBatch nspritebatch, SpriteFont nspritefont, Texture2D mybackgroundtexture, Texture2D mylefttexture, Texture2D myrighttexture, jigsawplayscreen mscreen)
        {
            holdtime = nholdtime;
            maxtime = nmaxtime;
            scale = nscale;
            texttodraw = ntexttodraw;
            spritebatch = nspritebatch;
            gameFont = nspritefont;
            backgroundtexture = mybackgroundtexture;
            lefttexture = mylefttexture;
            righttexture = myrighttexture;
            myscreen = mscreen;



        }
        public void update(GameTime gametime)
        {
            // Only time accumulates here; the drawing method reads currenttime to pick the phase.
            currenttime += (gametime.ElapsedGameTime.Milliseconds / 1000f);
            if (currenttime > maxtime)
            {
                dead = true;
            }
        }

        public void drawslidingstring()
        {
            // The entry woosh fires on the first draw call, not on construction or update.
            if (!playedonwosh)
            {
                playedonwosh = true;
                myscreen.soundBank.PlayCue("smallwoosh");
            }

            spritebatch.Begin();
            Vector2 origin = new Vector2(0, 0);
            Vector2 shadowOffset = new Vector2(1, 1);
            // Each slide phase lasts half the time not spent holding: maxtime 3 and holdtime 1
            // give timeholder 1, so 0 to 1 slides in, 1 to 2 holds, and 2 to 3 slides out.
            float timeholder = (maxtime - holdtime) / 2;
            bool scaledOn = false;
            bool scaledOff = false;
            float alpha = 1f;
            float scaledtimer = 0f;
            // Sliding in, scaledtimer and alpha both rise from 0 to 1, so at currenttime 0.25 with
            // timeholder 1 the banner is a quarter visible.
            if (currenttime < timeholder)
            {
                scaledOn = true;
                scaledtimer = currenttime / timeholder;
                alpha = 1f * scaledtimer;
            }
            else if (currenttime > maxtime - timeholder)
            {
                // playedoffwosh ensures the exit woosh plays once, even though this branch runs
                // every frame of the slide-out.
                if (!playedoffwosh)
                {
                    myscreen.soundBank.PlayCue("smallwoosh");
                    playedoffwosh = true;
                }
                scaledOff = true;
                // Sliding out, scaledtimer climbs from 0 to 1: with maxtime 3 and timeholder 1,
                // currenttime 2.5 gives 0.5, so alpha is 0.5.
                scaledtimer = (currenttime - (maxtime - timeholder)) / timeholder;
                alpha = 1f - scaledtimer;
            }

            Vector2 textposition = new Vector2(HexyTrench.Program.graphics.GraphicsDevice.Viewport.Width / 2f, HexyTrench.Program.graphics.GraphicsDevice.Viewport.Height / 2);
            if (scaledOn)
            {
                // X moves from the left edge to the centre; Width / 2 is integer division, so an
                // odd width rounds down.
                textposition.X = 0 + HexyTrench.Program.graphics.GraphicsDevice.Viewport.Width / 2 * scaledtimer;
            }
            else if (scaledOff)
            {
                // X moves from the centre towards the right edge as scaledtimer reaches 1.
                textposition.X += HexyTrench.Program.graphics.GraphicsDevice.Viewport.Width / 2 * scaledtimer;


            }
            float scale = this.scale;
            Vector2 textsize = gameFont.MeasureString(texttodraw) * scale;
            // Horizontal stretch factor: the scaled text width plus 50 * scale of padding, divided
            // by the background texture width.
            float width = textsize.X + 50 * scale;
            width /= backgroundtexture.Width;
            float hight = textsize.Y + 10 * scale;

            hight /= backgroundtexture.Height;
            float hight2 = textsize.Y + 23 * scale;
            hight2 /= lefttexture.Height;

            // Both end caps use hight2 on both axes, so they keep their aspect ratio while
            // matching the text height.
            float other = hight2;

            Vector2 leftvector = textposition;
            // Caps sit half of the text width plus 54 * scale from the centre; the left cap's left
            // edge and the right cap's right edge sit on these points, each vertically centred.
            leftvector.X -= (textsize.X + 54 * scale) / 2;
            Vector2 rightvector = textposition;
            rightvector.X += (textsize.X + 54 * scale) / 2;


            spritebatch.Draw(backgroundtexture, textposition, null, new Color(screencolor.ToVector3() * 0.99f) * alpha, 0, new Vector2(64, 64), new Vector2(width, hight), SpriteEffects.None, 0);



            spritebatch.Draw(lefttexture,leftvector,null, new Color(screencolor.ToVector3() * 0.99f)*alpha, 0, new Vector2(0, lefttexture.Height / 2), new Vector2(other, hight2), SpriteEffects.None, 0);
            spritebatch.Draw(righttexture, rightvector, null, new Color(screencolor.ToVector3() * 0.99f) * alpha, 0, new Vector2(righttexture.Width, righttexture.Height / 2), new Vector2(other, hight2), SpriteEffects.None, 0);
            
            // Text is drawn from its top-left with a zero origin, so subtracting half its size
            // centres it on the banner position.
            textposition -= textsize / 2;
            // The black copy is drawn first, offset by one pixel, so the WhiteSmoke text on top
            // shows a drop shadow.
            spritebatch.DrawString(gameFont, texttodraw, textposition + shadowOffset, new Color(0, 0, 0) * alpha, 0, origin, scale, SpriteEffects.None, 0);
            spritebatch.DrawString(gameFont, texttodraw, textposition, Color.WhiteSmoke * alpha, 0, origin, scale, SpriteEffects.None, 0);
            spritebatch.End();
        }
    }
}
