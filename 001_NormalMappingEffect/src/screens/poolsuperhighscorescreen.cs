/*
 * Draws a high-score popup over the screen beneath it: two stacked panels, a header line, then
 * either the single-player top ten (page 0) or the two-, three- and four-player records from the
 * saved game, and finally a footer prompt. The vertical layout is a running ypos cursor advanced
 * by fixed pixel steps, so moving or removing a section shifts everything drawn below it. The
 * partofgruntassult flag switches between a standalone mode (backdrop fade, page counter, quit
 * prompt) and an in-match mode (no fade, no page counter, rematch/quit prompt with A and B icons,
 * white header while a new score is highlighted). Every piece of text is drawn twice, first as a
 * black copy offset by one pixel and then as the coloured copy on top. Almost every colour is
 * multiplied by TransitionAlpha / 255, so the popup fades with the screen's transition.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using HexyTrench;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Quadetix;

namespace NormalMappingEffect.screens
{
    /// <summary>
    /// Overrides only Draw; the page, the highlighted slot, the saved scores and the textures are
    /// read from members it does not declare itself.
    /// </summary>
    class poolsuperhighscorescreen: philssuperhighscorescreen
    {



        /// <summary>
        /// Passes the message straight to the base constructor and sets up no state of its own.
        /// </summary>
        public poolsuperhighscorescreen(string message)
            : base(message)
        {

        }


        /// <summary>
        /// All drawing happens inside one SpriteBatch Begin/End pair, and later calls appear over
        /// earlier ones, which the shadow-then-text pattern depends on.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // In-match mode skips this so the match underneath stays visible; the fade amount is
            // TransitionAlpha * 2.8 / 3, so 255 gives 238 and the backdrop is never fully black.
            if (!partofgruntassult)
            {
                // Darken down any other screens that were drawn beneath the popup.
                ScreenManager.FadeBackBufferToBlack((int)(TransitionAlpha * 2.8f / 3));
            }

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;


            spriteBatch.Begin();

            // White faded with the transition; col is reassigned many times below and each section
            // resets it before use.
            Color col = Color.White * (TransitionAlpha / 255);

            Viewport ViewPort = this.ScreenManager.GraphicsDevice.Viewport;


            Vector2 finishmessagepos = new Vector2(ViewPort.Width, ViewPort.Height);


            Vector2 textsize = font.MeasureString(tip);
            textsize *= 1f;

            finishmessagepos = (new Vector2(ViewPort.Width, ViewPort.Height) - textsize) / new Vector2(2);

            // Multiplying the Vector4 by 0.8 scales all four components, alpha included, so the
            // panel is both darker and more transparent than the menu colour.
            Vector4 colour = Program.menucolour.ToVector4();
            colour *= 0.8f;
            Color menufontcolour = new Color(colour) * (TransitionAlpha / 255);
            Color highlightcolour = Color.White * (TransitionAlpha / 255);
            // These factors stretch the texture to 744 x 570.4 pixels whatever its real size is.
            float wscale = 744f / tickboxtexture.Width;
            float hscale = 570.4f / tickboxtexture.Height;

            // The X term centres the 744-pixel panel: on a 1280-wide viewport it gives 640 - 372 =
            // 268.
            finishmessagepos = new Vector2(ViewPort.Width / 2 - (tickboxtexture.Width * wscale) / 2, ViewPort.Height / 2 - (tickboxtexture.Width * hscale) / 2);


            // The offset added to the position and the origin at half the texture width nearly
            // cancel, so the top-left lands close to finishmessagepos; the extra 0.002 of scale
            // makes this frame marginally larger than the textbox drawn next at the same spot.
            spriteBatch.Draw(tickboxtexture, new Vector2(finishmessagepos.X + (tickboxtexture.Width / 2) * wscale, finishmessagepos.Y + (tickboxtexture.Width / 2) * hscale), null, menufontcolour, 0, new Vector2(tickboxtexture.Width / 2, tickboxtexture.Width / 2), new Vector2(wscale + 0.002f, hscale + 0.002f), 0, 0);

            // Scaled by factors computed from tickboxtexture, so it comes out at 744 x 570.4 only
            // when both textures have the same size.
            spriteBatch.Draw(textboxtexture, new Vector2(finishmessagepos.X, finishmessagepos.Y), null, menufontcolour, 0, new Vector2(0, 0), new Vector2(wscale, hscale), 0, 0);

            // A second, smaller panel of 699 x 496 is drawn over the first, using the same
            // two-texture layering.
            wscale = 699f / tickboxtexture.Width;
            hscale = 496f / tickboxtexture.Height;

            finishmessagepos = new Vector2(ViewPort.Width / 2 - (tickboxtexture.Width * wscale) / 2, ViewPort.Height / 2 - (tickboxtexture.Width * hscale) / 2);

            spriteBatch.Draw(tickboxtexture, new Vector2(finishmessagepos.X + (tickboxtexture.Width / 2) * wscale, finishmessagepos.Y + (tickboxtexture.Width / 2) * hscale), null, menufontcolour, 0, new Vector2(tickboxtexture.Width / 2, tickboxtexture.Width / 2), new Vector2(wscale + 0.002f, hscale + 0.002f), 0, 0);

            // The int constructor gives red 0, green 20, blue 0 and alpha 1 out of 255, and this
            // colour is not multiplied by TransitionAlpha.
            menufontcolour = new Color(0, 20, 00, 1);

            spriteBatch.Draw(textboxtexture, new Vector2(finishmessagepos.X, finishmessagepos.Y), null, menufontcolour, 0, new Vector2(0, 0), new Vector2(wscale, hscale), 0, 0);

            // Shared by every text draw: the black copy goes at +1,+1 first, then the coloured
            // copy at the exact position.
            Vector2 shadowoffset = new Vector2(1, 1);

            float xpos = ViewPort.Width / 2;
            // ypos starts at the inner panel's top and from here on works as the running cursor
            // for every row below.
            float ypos = finishmessagepos.Y;
            String text = currentadvice;

            // Centres currentadvice on the viewport at scale 1, 15 pixels below the inner panel's
            // top.
            xpos = xpos - font.MeasureString(text).X / 2;
            ypos = ypos +15;

            finishmessagepos = new Vector2(xpos, ypos);

            spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, new Vector2(0, 0), 1, 0, 0);

            // The header turns white only while an in-match result is highlighted; otherwise it is
            // gold.
            if (partofgruntassult && highlightscore)
                spriteBatch.DrawString(font, text, finishmessagepos, highlightcolour, 0, new Vector2(0, 0), 1, 0, 0);
            else
                spriteBatch.DrawString(font, text, finishmessagepos, Color.Gold * (TransitionAlpha / 255), 0, new Vector2(0, 0), 1, 0, 0);


            Vector2 textpos = new Vector2(0, 0);


            if (!partofgruntassult)
            {
                // Works out to (W/2 + 200, 80) on widescreen and (W/2 + 200, 103) otherwise, drawn
                // at scale 0.6.
                textpos = new Vector2(ViewPort.Width / 2, 200);

                textpos.X += 200;
                textpos.Y -= 120;

                if (Program.widescreen==false)
                textpos.Y += 23;

                // Both counters are zero-based: currentpage 0 with maxpages 1 reads "Page:1 of 2".
                spriteBatch.DrawString(font, "Page:" + (currentpage + 1).ToString() + " of " + (maxpages+1), textpos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, new Vector2(0, 0), 0.6f, 0, 0);
                spriteBatch.DrawString(font, "Page:" + (currentpage + 1).ToString() + " of " + (maxpages+1), textpos, col, 0, new Vector2(0, 0), 0.6f, 0, 0);
                
            }

            float scale;

            // Page 0 shows the single-player top ten; any other page shows the multi-player
            // records.
            if (currentpage == 0)
            {
                // After this 24-pixel step each row adds 40, so row i sits at header top + 15 + 24
                // + 40 * (i + 1).
                ypos += 24;

                float xlength = 690;
                float xlength2 = 240;

                // Widescreen moves the rank column from 240 to 340 and the score column centre
                // from 690 to 830.
                if (Program.widescreen)
                {
                    xlength = 830;
                    xlength2 = 240 + 100;
                }

                // Exactly ten rows are read, so singleplayerscoresnames and
                // singleplayerscoresnumbers each need at least ten entries or the indexing throws.
                for (int i = 0; i < 10; i++)
                {

                    scale = 0.91f;
                    col = Color.White * (TransitionAlpha / 255);
                    // sin(6t) + 1 ranges from 0 to 2, so the scale pulses between 0.91 and 1.01,
                    // one cycle about every 1.05 seconds (2π / 6).
                    if ((highlightscore) && (i == highlightslot))
                    {
                        col = new Color(255, 215, 255, (int)TransitionAlpha);
                        double t = gameTime.TotalGameTime.TotalSeconds;
                        float pulse = (float)Math.Sin(t * 6) + 1;

                        scale = 0.91f + pulse * 0.05f;

                    }
                    // An origin of half the line height times scale puts the text's vertical
                    // middle near ypos rather than its top.
                    Vector2 origin = new Vector2(0, font.LineSpacing / 2 * scale);
                    xpos = ViewPort.Width / 2;
                    text = (i + 1) + ":";

                    xpos = xlength2;
                    ypos += 40;

                    finishmessagepos = new Vector2(xpos, ypos);

                    // The rank is drawn at a fixed 0.91 and keeps only the highlight colour; the
                    // pulse is applied again below for the name.
                    scale = 0.91f;
                    origin = new Vector2(0, font.LineSpacing / 2 * scale);

                     xpos = xlength;


                    spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                    spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);

                    if ((highlightscore) && (i == highlightslot))
                    {
                        col = new Color(255, 215, 255, (int)TransitionAlpha);
                        double t = gameTime.TotalGameTime.TotalSeconds;
                        float pulse = (float)Math.Sin(t * 6) + 1;

                        scale = 0.91f + pulse * 0.05f;

                    }
                    xpos = ViewPort.Width / 2;
                    // The name is left-aligned 50 pixels right of the rank, while the score is
                    // centred on xlength.
                    text =currentsavedgame.singleplayerscoresnames[i];

                    xpos = xlength2+50;
                    

                    finishmessagepos = new Vector2(xpos, ypos);


                    spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                    spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);
                    // The "0" format prints the score with no decimal places.
                    text = currentsavedgame.singleplayerscoresnumbers[i].ToString("0");

                    scale = 0.91f;
                    origin = new Vector2(0, font.LineSpacing / 2 * scale);

                    xpos = xlength;
                    // Centring on the column: a score 60 pixels wide at 0.91 gives xpos = 690 -
                    // 27.3 = 662.7.
                    xpos-= font.MeasureString(text).X / 2*scale;


                    finishmessagepos = new Vector2(xpos, ypos);


                    spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                    spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);
                    

                }
            }
            else
            {
                // Each of the three sections stacks title, names and score 40 pixels apart,
                // followed by a 20-pixel gap.
                ypos += 24;


                float xlength = 690;
                float xlength2 = 240;



                if (Program.widescreen)
                {
                    xlength = 830;
                    xlength2 = 240 + 100;
                }
                // off is the base scale for the name lists; the three- and four-player lists use
                // 0.58 and 0.51 so longer lists fit.
                float off = 0.6f;
            
                scale = 0.91f;
                col = Color.White * (TransitionAlpha / 255);
        
                Vector2 origin = new Vector2(0, font.LineSpacing / 2 * scale);
                xpos = ViewPort.Width / 2;
              
                scale = 0.91f;
                col = Color.White * (TransitionAlpha / 255);
                text = "Two Player HighScore:";

                // Section titles are centred on the viewport at 0.91.
                xpos -= font.MeasureString(text).X / 2 * scale;
                ypos += 40;

                finishmessagepos = new Vector2(xpos, ypos);
                origin = new Vector2(0, font.LineSpacing / 2 * scale);

                xpos = xlength ;
                if (!partofgruntassult)
                {
                    spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                    spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);
                }
                else
                {
                    spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                    spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);
                }
                ypos += 40;
                xpos = xlength2 - 50;

                finishmessagepos = new Vector2(xpos, ypos);
                
                // Slot 2 marks the two-player record: its names pulse between 0.6 and 0.7 and its
                // score, further down, between 0.81 and 0.91.
                if ((highlightscore) && (highlightslot == 2))
                {
                    col = new Color(255, 215, 255, (int)TransitionAlpha);
                    double t = gameTime.TotalGameTime.TotalSeconds;
                    float pulse = (float)Math.Sin(t * 6) + 1;

                    scale = off+ pulse * 0.05f;

                }
                else
                {
                    scale = off;
                    col = Color.White * (TransitionAlpha / 255);
                }
                text = "";

                // When the names are null no names line is drawn, but the space for it is still
                // left, because ypos has already advanced.
                if (currentsavedgame.twoplayernames != null)
                {
                    // Each name is followed by three spaces, and the array needs at least two
                    // entries.
                    for (int i = 0; i < 2; i++)
                    {
                        text += currentsavedgame.twoplayernames[i] + "   ";
                    }

                    if (text != null)
                    {

                        xpos = ViewPort.Width / 2;

                        // The trailing spaces are part of the measured width, so the visible names
                        // sit slightly left of centre.
                        xpos -= font.MeasureString(text).X / 2 * scale;


                        finishmessagepos = new Vector2(xpos, ypos);


                        spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                        spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);
                    }
                }
                if ((highlightscore) && (highlightslot == 2))
                {
                    col = new Color(255, 215, 255, (int)TransitionAlpha);
                    double t = gameTime.TotalGameTime.TotalSeconds;
                    float pulse = (float)Math.Sin(t * 6) + 1;

                    scale = 0.81f + pulse * 0.05f;

                }
                else
                {
                    scale = 0.81f;
                }

                ypos += 40;

                // Uses the default ToString, unlike the "0" format on the single-player table.
                text = currentsavedgame.twoplayerhighscore.ToString();

                xpos = ViewPort.Width / 2;

                xpos -= font.MeasureString(text).X / 2 * scale;


                finishmessagepos = new Vector2(xpos, ypos);
                if (text != null)
                {
                    spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                    spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);
                }
                // This 20-pixel step is the gap between sections.
                ypos += 20;


                xpos = ViewPort.Width / 2;

                scale = 0.91f;;
                col = Color.White * (TransitionAlpha / 255);
                text = "Three Player HighScore:";

                xpos -= font.MeasureString(text).X / 2 * scale;
                ypos += 40;

                finishmessagepos = new Vector2(xpos, ypos);
                origin = new Vector2(0, font.LineSpacing / 2 * scale);

                xpos = xlength ;
                spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);
                ypos += 40;
                xpos = xlength2-50;

                finishmessagepos = new Vector2(xpos, ypos);

                // For slot 3 only the colour changes; the names stay at 0.58 and the score at 0.81
                // without pulsing, and slot 4 below behaves the same way.
                if ((highlightscore) && (highlightslot == 3))
                {
                    col = new Color(255, 215, 255, (int)TransitionAlpha);
                    double t = gameTime.TotalGameTime.TotalSeconds;
                    float pulse = (float)Math.Sin(t * 6) + 1;

                    scale = off - 0.02f;

                }
                else
                {
                    scale = off-0.02f;
                    col = Color.White * (TransitionAlpha / 255);
                }
                text = "";

                if (currentsavedgame.threeplayernames != null)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        text += currentsavedgame.threeplayernames[i] + "   ";
                    }

                    if (text != null)
                    {

                        xpos = ViewPort.Width / 2;

                        xpos -= font.MeasureString(text).X / 2 * scale;


                        finishmessagepos = new Vector2(xpos, ypos);


                        spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                        spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);
                    }
                }
                if ((highlightscore) && (highlightslot == 3))
                {
                    col = new Color(255, 215, 255, (int)TransitionAlpha);
                    double t = gameTime.TotalGameTime.TotalSeconds;
                    float pulse = (float)Math.Sin(t * 6) + 1;

                    scale = 0.81f ;

                }
                else
                {
                    scale = 0.81f;
                    col = Color.White * (TransitionAlpha / 255);
                }
                ypos += 40;
                text = currentsavedgame.threeplayerhighscore.ToString();

                xpos = ViewPort.Width / 2;

                xpos -= font.MeasureString(text).X / 2 * scale;


                finishmessagepos = new Vector2(xpos, ypos);
                if (text != null)
                {
                    spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                    spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);
                }
                ypos += 20;


                xpos = ViewPort.Width / 2;

                scale = 0.91f;
                
                text = "Four Player HighScore:";

                xpos -= font.MeasureString(text).X / 2 * scale;
                ypos += 40;

                finishmessagepos = new Vector2(xpos, ypos);
                origin = new Vector2(0, font.LineSpacing / 2 * scale);

                xpos = xlength ;
                col = Color.White * (TransitionAlpha / 255);

                spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);
                ypos += 40;
                xpos = xlength2 - 50;

                finishmessagepos = new Vector2(xpos, ypos);

                if ((highlightscore) && (highlightslot == 4))
                {
                    col = new Color(255, 215, 255, (int)TransitionAlpha);
                    double t = gameTime.TotalGameTime.TotalSeconds;
                    float pulse = (float)Math.Sin(t * 6) + 1;

                    scale = off - 0.09f;

                }
                else
                {
                    scale = off-0.09f;
                    col = Color.White * (TransitionAlpha / 255);
                }
                text = "";

                if (currentsavedgame.fourplayernames != null)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        // Four-player names are separated by a single space instead of three.
                        text += currentsavedgame.fourplayernames[i] + " ";
                    }

                    if (text != null)
                    {

                        xpos = ViewPort.Width / 2;

                        xpos -= font.MeasureString(text).X / 2 * scale;


                        finishmessagepos = new Vector2(xpos, ypos);


                        spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                        spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);
                    }
                }
                if ((highlightscore) && (highlightslot == 4))
                {
                    col = new Color(255, 215, 255, (int)TransitionAlpha);
                    double t = gameTime.TotalGameTime.TotalSeconds;
                    float pulse = (float)Math.Sin(t * 6) + 1;

                    scale = 0.81f ;

                }
                else
                {
                    scale = 0.81f;
                    col = Color.White * (TransitionAlpha / 255);
                }
                ypos += 40;
                text = currentsavedgame.fourplayerhighscore.ToString();

                xpos = ViewPort.Width / 2;

                xpos -= font.MeasureString(text).X / 2 * scale;


                finishmessagepos = new Vector2(xpos, ypos);
                if (text != null)
                {
                    spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, origin, scale, 0, 0);

                    spriteBatch.DrawString(font, text, finishmessagepos, col, 0, origin, scale, 0, 0);
                }

            }
         

            // The footer sits 58 pixels below the last row drawn and uses scale 0.7.
            xpos = ViewPort.Width / 2;

            col = Color.White * (TransitionAlpha / 255);

            scale = 0.7f;
           


            if (!partofgruntassult)
            {
                // Standalone mode shows a plain quit prompt.
                text = "Press any buttion to quit";
                xpos -= font.MeasureString(text).X / 2 * scale;
                ypos += 58;

                finishmessagepos = new Vector2(xpos, ypos);
                spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, new Vector2(0, 0), scale, 0, 0);

                spriteBatch.DrawString(font, text, finishmessagepos, col, 0, new Vector2(0, 0), scale, 0, 0);
                xpos = ViewPort.Width / 2;

                text = Resources.instructions2;
                xpos -= font.MeasureString(text).X / 2;
            }
            else
            {
                // The gaps after each "Press:" leave room for the button icons drawn below.
                text = "Press:     for Rematch.   Press:     to Quit";
                xpos -= font.MeasureString(text).X / 2 * scale;
                ypos += 58;

                finishmessagepos = new Vector2(xpos, ypos);
                spriteBatch.DrawString(font, text, finishmessagepos + shadowoffset, Color.Black * (TransitionAlpha / 255), 0, new Vector2(0, 0), scale, 0, 0);

                spriteBatch.DrawString(font, text, finishmessagepos, col, 0, new Vector2(0, 0), scale, 0, 0);

                // The icons go at fixed pixel offsets, 92 and 391 from the prompt's left edge and
                // 3 down, at scale 0.35; these offsets do not follow the font or the 0.7 text
                // scale, so changing the string or the font moves the gaps away from the icons.
                Vector2 buttonpos = finishmessagepos;

                buttonpos.Y += 3;
                buttonpos.X += 92;

                spriteBatch.Draw(buttonATexture, buttonpos, null, Color.White * (TransitionAlpha / 255), 0, Vector2.Zero, 0.35f, 0, 0);

                buttonpos.X += 299;

                spriteBatch.Draw(buttonBTexture, buttonpos, null, Color.White * (TransitionAlpha / 255), 0, Vector2.Zero, 0.35f, 0, 0);



            }


            // Ends the single batch begun above, which submits everything queued since Begin.
            spriteBatch.End();


        }
    }
}
