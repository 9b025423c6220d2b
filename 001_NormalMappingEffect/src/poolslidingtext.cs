/*
 * Shows a banner that slides a line of text in from the left edge, holds it centred, then slides
 * it off to the right while fading, with optional background and end-cap textures. update advances
 * currenttime and sets dead once it passes maxtime. drawslidingstring derives position and opacity
 * from currenttime and plays a whoosh cue once on entry and once on exit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


using poolscreen = NormalMappingEffect.poolscreen;
using HexyTrench;

namespace NormalMappingEffect
{
    public class poolslidingtext
    {
        public float holdtime;
        public float maxtime;
        public float currenttime;
        public float scale;
        public string texttodraw;
        public SpriteFont gameFont;
        public SpriteBatch spritebatch;
        public bool dead;
        public Texture2D backgroundtexture, lefttexture, righttexture;
        public Color screencolor;
        private poolscreen myscreen;
        public bool movingoff;
        bool playedonwosh, playedoffwosh;

        public poolslidingtext(float nholdtime, float nmaxtime, float nscale, string ntexttodraw,
        SpriteBatch nspritebatch, SpriteFont nspritefont, Texture2D mybackgroundtexture, Texture2D mylefttexture, Texture2D myrighttexture, poolscreen mscreen)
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
            // Uses the TimeSpan's Milliseconds component, so each frame adds at most 0.999
            // seconds.
            currenttime += (float)gametime.ElapsedGameTime.Milliseconds / 1000;
            if (currenttime > maxtime)
            {
                dead = true;

            }
        }

        /// <summary>
        /// Begins and ends its own SpriteBatch, so it can't be called between another Begin and End
        /// on the same batch.
        /// </summary>
        public void drawslidingstring()
        {
            if (!playedonwosh)
            {
                playedonwosh = true;
                myscreen.soundBank.PlayCue("smallwoosh");
            }
            spritebatch.Begin();
            Vector2 shadow = new Vector2(0f, 0f);
            Vector2 offset = new Vector2(1, 1);
            // Sliding in and sliding out each take half of the time not spent holding. Example:
            // maxtime 4 and holdtime 2 give timetomove 1, so the text slides in over 0–1 s, holds
            // from 1 to 3 s, and slides out while fading from 3 to 4 s.
            float timetomove = (maxtime - holdtime) / 2;
            bool forwardscroll = false;
            float alpha = 1;
            float alpha2 = 0;
            if (currenttime < timetomove)
            {
                forwardscroll = true;
                alpha2 = currenttime / timetomove;
                alpha = 1 * alpha2;
            }
            else
                if (currenttime > maxtime - timetomove)
                {
                    if (!playedoffwosh)
                    {
                        myscreen.soundBank.PlayCue("smallwoosh");
                        playedoffwosh = true;
                    }
                    //backward
                    movingoff = true;
                    // alpha2 runs from 0 to 1 across the exit, so at t=3.5 in that example it is
                    // 0.5 and the opacity is 0.5.
                    alpha2 = (currenttime - (maxtime - timetomove)) / timetomove;
                    alpha = 1 - alpha2;

                }

            Viewport v2 = (Program.graphics.GraphicsDevice.Viewport);
           Vector2 center = new Vector2(v2.Width / 2f, Program.graphics.GraphicsDevice.Viewport.Height / 2);

            // On entry the centre moves from x=0 to half the viewport width; on exit it moves from
            // half width toward the right edge.
            if (forwardscroll)
            {
                center.X = 0 + ((Program.graphics.GraphicsDevice.Viewport.Width / 2) * alpha2);
            }
            // movingoff is a field that is only ever set to true, so once the exit begins the
            // offset keeps applying.
            if (movingoff)
            {
                center.X += ((Program.graphics.GraphicsDevice.Viewport.Width / 2) * alpha2);
            }
            float localscale = scale;
           Vector2 measure = gameFont.MeasureString(texttodraw) * localscale;
            Vector2 leftlocation = center;
            // The end caps sit half of the text width plus 54 scaled pixels to either side of the
            // centre.
            leftlocation.X -= ((measure.X + (54f * localscale)) / 2);
            Vector2 rightlocation = center;
            rightlocation.X += ((measure.X + (54f * localscale)) / 2);

            if (backgroundtexture != null)// means it needs to be drawn
            {
                // A sprite scale is the target pixel size divided by the texture size, so the
                // background spans the text width plus 50 and the text height plus 10 scaled
                // pixels.
                float drawwidth = measure.X + (50f * localscale);
                drawwidth /= backgroundtexture.Width;

                float drawheight = measure.Y + (10f * localscale);
                drawheight /= backgroundtexture.Height;

                float sideheight = (measure.Y + (23f * localscale));
                spritebatch.Draw(backgroundtexture, center, null, new Color((screencolor.ToVector3() * 0.99f)) * alpha, 0, new Vector2(backgroundtexture.Width / 2f, backgroundtexture.Height / 2f),
                      new Vector2(drawwidth, drawheight), SpriteEffects.None, 0);


                if (lefttexture != null)
                {
                    // Both caps use one uniform factor fitted to the text height plus 23 scaled
                    // pixels. The right cap's origin is its right edge, so it ends at
                    // rightlocation.
                    sideheight /= lefttexture.Height;
                    float sidewidth = sideheight;
                    spritebatch.Draw(lefttexture, leftlocation, null, new Color((screencolor.ToVector3() * 0.99f)) * alpha, 0, new Vector2(0, lefttexture.Height / 2),
                          new Vector2(sidewidth, sideheight), SpriteEffects.None, 0);

                    spritebatch.Draw(righttexture, rightlocation, null, new Color((screencolor.ToVector3() * 0.99f)) * alpha, 0, new Vector2(righttexture.Width, righttexture.Height / 2),
                    new Vector2(sidewidth, sideheight), SpriteEffects.None, 0);
                }
            }
            // Moves from the centre to the text's top-left corner so the text is centred. The
            // black copy drawn one pixel down and right is a drop shadow under the WhiteSmoke
            // text.
            center -= (measure / 2);

            spritebatch.DrawString(gameFont, texttodraw, center + offset,
                Color.Black * alpha, 0, shadow, localscale, SpriteEffects.None,
                0.0f);


            spritebatch.DrawString(gameFont, texttodraw, center,
                Color.WhiteSmoke * alpha, 0, shadow, localscale, SpriteEffects.None,
                0.0f);



            spritebatch.End();
        }
    }
}
