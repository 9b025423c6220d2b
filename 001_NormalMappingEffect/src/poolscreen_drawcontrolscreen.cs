/*
 * Draws the pool screen's overlay panels with spriteBatch: a sliding help panel with page arrows,
 * a prompt to choose between playing from the table or from in hand, a hint bar for aiming and
 * shooting, a versus splash naming both players, and a multiplayer shot timer. Each method first
 * moves its own fade or slide field by the frame's elapsed time and then draws, so calling it once
 * per frame both animates and renders. Each method opens and closes its own Begin/End pair. The
 * two bottom prompts return early while drawcontroilscreen is set, and drawcontrolscreen clears
 * that flag only once its slide-out ends, so they come back after the panel has left the screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

using HexyTrench;


namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {


   /// <summary>
   /// Slides the help panel horizontally by controlscreenoffset, where 0 means centred. While
   /// controlscreenslideon is set, the offset climbs from a negative value toward 0. Otherwise it
   /// climbs toward 2000, off the right edge, and then clears drawcontroilscreen. Both directions
   /// move at 4000 pixels per second, so a 16 ms frame adds 64 pixels.
   /// </summary>
   void drawcontrolscreen(GameTime gameTime)
        {




            Vector2 controlscreenpos = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2f, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2f);


           // The panel centre uses the offset from before this frame's slide step, while the
           // arrows and button row further down add the updated value.
           controlscreenpos.X += controlscreenoffset;

            if (controlscreenslideon)
            {

                if (controlscreenoffset < 0)
                {
                    // ElapsedGameTime.Milliseconds is an integer, so it is divided by 1000f to get
                    // seconds as a float rather than truncating to zero.
                    controlscreenoffset += 4000 * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    // Clamping stops a long frame from pushing the panel past centre. For example,
                    // an offset of -30 plus a 64 pixel step would otherwise end at +34.
                    if (controlscreenoffset > 0) controlscreenoffset = 0;
                }
            }
            else
            {
                if (controlscreenoffset < 2000)
                {
                    controlscreenoffset += 4000 * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    // The clamp keeps the offset at exactly 2000. The next frame then sees it as
                    // not below 2000 and takes the else branch that hides the panel.
                    if (controlscreenoffset > 2000) controlscreenoffset = 2000;
                }
                else drawcontroilscreen = false;
            }

            spriteBatch.Begin();


            // Opacity follows the distance from centre. Sliding on, an offset of -1000 gives 1 -
            // 0.5 = 0.5 and an offset of 0 gives 1. Sliding off, the sign is flipped: an offset of
            // 1000 gives 0.5 and 2000 gives 0.
            float opacity2 = 1 - (controlscreenoffset / -2000);
            if (!controlscreenslideon) opacity2 = 1 - (controlscreenoffset / 2000);

            // The panel background has two layers. The tickbox texture tinted with screencolor
            // sits at a slightly larger scale, and the textbox texture is drawn over it at 0.9 by
            // 0.6, leaving a thin coloured rim.
            spriteBatch.Draw(tickboxtexture, controlscreenpos, null, screencolor * opacity2, 0f, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(0.901f, 0.601f), SpriteEffects.None, 0f);
            // The inner fill is screencolor darkened to 40% with full alpha, then multiplied by
            // opacity2 and again by 0.6. Both RGB and alpha are scaled together, which keeps the
            // colour premultiplied for the default alpha blend.
            spriteBatch.Draw(textboxtexture, controlscreenpos, null, new Color(new Color((new Vector4(screencolor.ToVector3() * 0.4f, 1) * opacity2)).ToVector4() * 0.6f), 0f, new Vector2(tickboxtexture.Width / 2, tickboxtexture.Height / 2), new Vector2(0.9f, 0.6f), SpriteEffects.None, 0f);


            // Shows the page selected by currenthelpscreen, centred on the panel through a
            // half-size origin, at 99% of the panel opacity.
            spriteBatch.Draw(helpscreentextures[currenthelpscreen], controlscreenpos, null, new Color((Color.White * opacity2).ToVector4() * 0.99f), 0, new Vector2(helpscreentextures[currenthelpscreen].Width / 2, helpscreentextures[currenthelpscreen].Height / 2), 1f, SpriteEffects.None, 0f);




            Vector2 arrowpos = new Vector2();
            arrowpos.X = ScreenManager.GraphicsDevice.Viewport.Width / 2;


            arrowpos.Y = 146;


            // The two page arrows sit xwidth pixels either side of the viewport centre. Page 3
            // spreads them to 315 pixels instead of 200.
            float xwidth = 200;
            if (currenthelpscreen == 3) xwidth = 315;


            // This leaves the arrows at Y = 146 - 22 = 124 on widescreen. The non-widescreen
            // branch below adds the 22 back, giving 146.
            arrowpos.Y -= 22;





            arrowpos.X += xwidth;


            // The arrows ride along with the panel so they slide in and out with it.
            arrowpos.X += controlscreenoffset;

            Vector2 moveright = new Vector2(1, 1);

            if (Program.widescreen == false)
            {
                arrowpos.Y += 22;
            }


            // Each arrow is drawn twice: a black copy shifted one pixel right and down as a
            // shadow, then the white arrow. Both are scaled by 0.3 times arrowpulseamount, so the
            // arrows grow and shrink with that value.
            spriteBatch.Draw(arrowtexture, new Vector2(arrowpos.X, arrowpos.Y) + moveright, null, new Color(0, 0, 0, opacity2), 0, new Vector2(arrowtexture.Width / 2f, arrowtexture.Height / 2f), new Vector2(0.3f * arrowpulseamount, 0.3f * arrowpulseamount), SpriteEffects.None, 0f);

            spriteBatch.Draw(arrowtexture, new Vector2(arrowpos.X, arrowpos.Y), null, Color.White * opacity2, 0, new Vector2(arrowtexture.Width / 2f, arrowtexture.Height / 2f), new Vector2(0.3f * arrowpulseamount, 0.3f * arrowpulseamount), SpriteEffects.None, 0f);


            // X is reset to the viewport centre before placing the left arrow, because the right
            // arrow's offsets were added to the same vector.
            arrowpos.X = ScreenManager.GraphicsDevice.Viewport.Width / 2;




            arrowpos.X -= xwidth;


            arrowpos.X += controlscreenoffset;



            // The left arrow reuses the same texture mirrored with FlipHorizontally, so it points
            // the other way.
            spriteBatch.Draw(arrowtexture, new Vector2(arrowpos.X, arrowpos.Y) + moveright, null, new Color(0, 0, 0, opacity2), 0, new Vector2(arrowtexture.Width / 2f, arrowtexture.Height / 2f), new Vector2(0.3f * arrowpulseamount, 0.3f * arrowpulseamount), SpriteEffects.FlipHorizontally, 0f);

            spriteBatch.Draw(arrowtexture, new Vector2(arrowpos.X, arrowpos.Y), null, Color.White * opacity2, 0, new Vector2(arrowtexture.Width / 2f, arrowtexture.Height / 2f), new Vector2(0.3f * arrowpulseamount, 0.3f * arrowpulseamount), SpriteEffects.FlipHorizontally, 0f);





            Vector2 buttonpos = controlscreenpos;
            buttonpos.Y = controlscreenpos.Y + 265;
            buttonpos.X += controlscreenoffset;


            // The runs of spaces leave gaps where the thumbstick and A button icons are drawn over
            // the text.
            string pressbutton = "Press      To move,      to exit";
            Vector2 youorigin = new Vector2(0, 0);
            float youtextsize = 0.43f;
            // Subtracting half the scaled text width centres the line on the panel's X position.
            buttonpos.X -= floatingnumberfont.MeasureString(pressbutton).X * youtextsize / 2;
            spriteBatch.DrawString(floatingnumberfont, pressbutton, buttonpos + moveright, Color.Black, 0f, youorigin, youtextsize, SpriteEffects.None, 0f);
            spriteBatch.DrawString(floatingnumberfont, pressbutton, buttonpos, Color.White, 0f, youorigin, youtextsize, SpriteEffects.None, 0f);

            Vector2 buttonpos2 = buttonpos;
            // The thumbstick icon is placed 95 pixels right of the text start and 6 pixels down.
            // The A button is placed 195 pixels further right, lining the icons up with the gaps
            // in the string.
            buttonpos2.X += 95;
            buttonpos2.Y += 6;


            // These icons take their alpha from TransitionAlpha rather than opacity2, so they do
            // not fade as the panel slides.
            spriteBatch.Draw(leftthumbsticktexture, buttonpos2, null, new Color(255, 255, 255, (int)TransitionAlpha), 0f, new Vector2(0, 0), 0.2f, SpriteEffects.None, 0);
            buttonpos2.X += 195;
            buttonpos2.Y -= 0;

            spriteBatch.Draw(abuttontexture, buttonpos2, null, new Color(255, 255, 255, (int)TransitionAlpha), 0f, new Vector2(0, 0), 0.4f, SpriteEffects.None, 0);

            spriteBatch.End();
        }



        /// <summary>
        /// Shows the table-or-in-hand choice at the bottom of the screen. It draws nothing while
        /// the ball holder is raised (unless alwaysraiseholder is set) or while the help panel is
        /// up. Because those returns come before the fade step, ballinhandfade stays frozen while
        /// hidden.
        /// </summary>
        void drawballinhand(GameTime gameTime)
        {
            if ((ballholderhight > 0) && NormalMappingEffectGame.alwaysraiseholder == false) return;

            if(drawcontroilscreen)return;



            // ballinhandfade moves toward 1 while gotballinhand is set and toward 0 otherwise, at
            // one unit per second, so a full fade takes about a second.
            if (gotballinhand == false)
            {
                if (ballinhandfade > 0) ballinhandfade -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                else ballinhandfade = 0;
            }
            else
            {
                if (ballinhandfade < 1) ballinhandfade += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                else ballinhandfade = 1;
            }


            spriteBatch.Begin();

            Vector2 youorigin = new Vector2(0, 0);
            Vector2 moveright = new Vector2(1, 1);

            // The bar sits 60 pixels above the bottom edge, raised further by hudcornor.Y. For
            // example, a 720-pixel back buffer with hudcornor.Y of 30 gives 720 - 60 - 30 = 630.
            Vector2 screenpos = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);

            screenpos.Y = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight;

            screenpos.Y = screenpos.Y - 60;




            screenpos.Y -= hudcornor.Y;






            Vector2 textpos = screenpos;



            string youtext = "Press A to play from Table; B to play from In Hand";

            float textwidthy = (floatingnumberfont.MeasureString(youtext).X * 2.1f);

            if (floatingnumberfont.MeasureString(players[1, 0].playername).X * 2.1f > textwidthy) textwidthy = floatingnumberfont.MeasureString(players[1, 0].playername).X * 2.1f;





            float playertextsizex = 0.83007812f;
            float playertextsizey = 0.09765625f;






            Color boxcolor = Program.menucolour * TransitionAlpha;


            float boxposy = screenpos.Y;
            float boxposx = Program.graphics.PreferredBackBufferWidth / 2;





              // The two layers use the same scale except for the extra 0.001 on the outer textbox.
              // This lets a sliver of the menu colour show around the darker inner box, and both
              // fade with ballinhandfade.
              spriteBatch.Draw(textboxtexture, new Vector2(boxposx, boxposy), null, Program.menucolour * ballinhandfade, 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(playertextsizex + 0.001f, playertextsizey + 0.001f), SpriteEffects.None, 0);
              spriteBatch.Draw(tickboxtexture, new Vector2(boxposx, boxposy), null, new Color(new Vector4(Program.menucolour.ToVector3() * 0.4f, 1)) * ballinhandfade, 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(playertextsizex, playertextsizey), SpriteEffects.None, 0);

            // The direct cast throws InvalidCastException if the current game info storage is not
            // a poolgameinfostorage.
            poolgameinfostorage pgis = (poolgameinfostorage)Program.currentgameinfostorage;


            // Shows the instruction to whoever must choose. Offline, that is the current team's
            // current player when that player is not AI. Online, it is when the team's first slot
            // is local. Everyone else sees a waiting message instead.
            if ((players[playerturn, teamplayersnumber[playerturn]].aiplayer == false && networkSession == null) || (networkSession != null && pgis.teamsplayers[playerturn, 0].localplayer))
            {

                string words = "Press A to play from Table: B to play from In Hand";
                float textsize = 0.45f;
                textpos = screenpos;
                // Subtracting half the measured size times the text scale centres the string on
                // screenpos on both axes.
                textpos -= (floatingnumberfont.MeasureString(words) / 2) * textsize;

                spriteBatch.DrawString(floatingnumberfont, words, textpos + moveright, Color.Black * ballinhandfade, 0f, youorigin, textsize, SpriteEffects.None, 0f);
                spriteBatch.DrawString(floatingnumberfont, words, textpos, Color.White * ballinhandfade, 0f, youorigin, textsize, SpriteEffects.None, 0f);


                Vector2 buttonpos = screenpos;


                buttonpos.Y += 3;
                // The A icon sits 300 pixels left of centre. The B icon ends up 50 pixels right of
                // centre (-300 + 350). Both are 3 pixels lower than the text line.
                buttonpos.X -= 300;


                spriteBatch.Draw(abuttontexture, buttonpos, null, Color.White * ballinhandfade, 0, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), new Vector2(textsize, textsize), SpriteEffects.None, 0);




                buttonpos.X += 350;


                spriteBatch.Draw(bbuttontexture, buttonpos, null, Color.White * ballinhandfade, 0, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), new Vector2(textsize, textsize), SpriteEffects.None, 0);

            }
            else
            {

                string words = "Player choosing to play from inhand or table";
                float textsize = 0.45f;
                textpos = screenpos;
                textpos -= (floatingnumberfont.MeasureString(words) / 2) * textsize;

                spriteBatch.DrawString(floatingnumberfont, words, textpos + moveright, Color.Black * ballinhandfade, 0f, youorigin, textsize, SpriteEffects.None, 0f);
                spriteBatch.DrawString(floatingnumberfont, words, textpos, Color.White * ballinhandfade, 0f, youorigin, textsize, SpriteEffects.None, 0f);


            }
            spriteBatch.End();

        }

        /// <summary>
        /// Draws the aim/power and shoot hint bar at the same bottom position as the in-hand
        /// prompt. It uses the same early returns, so basicfade does not advance while hidden. Its
        /// alpha is basicfade times hudfadeamount, so either value at 0 hides the bar.
        /// </summary>
        void drawbasiccontrol(GameTime gameTime)
        {
            if ((ballholderhight > 0) && NormalMappingEffectGame.alwaysraiseholder == false) return;

            if (drawcontroilscreen) return;


            // basicfadeout selects the direction. basicfade falls to 0 or rises to 1 at one unit
            // per second, and the else branches pin it to the limit.
            if (basicfadeout)
            {
                if (basicfade > 0) basicfade -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                else  basicfade = 0;
            }
            else
            {
                if (basicfade < 1) basicfade += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                else  basicfade = 1;
            }


            spriteBatch.Begin();

            Vector2 youorigin = new Vector2(0, 0);
            Vector2 moveright = new Vector2(1, 1);

            Vector2 screenpos = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);

            screenpos.Y = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight;


            screenpos.Y = screenpos.Y - 60;

            screenpos.Y -= hudcornor.Y;






            Vector2 textpos = screenpos;



            string youtext = players[0, 0].playername;

            float textwidthy = (floatingnumberfont.MeasureString(youtext).X * 2.1f);

            if(floatingnumberfont.MeasureString(players[1, 0].playername).X * 2.1f > textwidthy) textwidthy =  floatingnumberfont.MeasureString(players[1,0].playername).X * 2.1f;

            float playertextsizex = 0.63476562f;
            float playertextsizey = 0.09765625f;






            Color boxcolor = Program.menucolour* TransitionAlpha;


            float boxposy = screenpos.Y;
            float boxposx = Program.graphics.PreferredBackBufferWidth / 2;





            // The same two-layer box as the in-hand prompt, but with a narrower horizontal scale,
            // since this bar carries shorter text.
            spriteBatch.Draw(textboxtexture, new Vector2(boxposx, boxposy), null, Program.menucolour * (basicfade * hudfadeamount), 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(playertextsizex + 0.001f, playertextsizey + 0.001f), SpriteEffects.None, 0);
            spriteBatch.Draw(tickboxtexture, new Vector2(boxposx, boxposy), null, new Color(new Vector4(Program.menucolour.ToVector3()  * 0.4f, 1)) *(basicfade* hudfadeamount), 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(playertextsizex, playertextsizey), SpriteEffects.None, 0);




            Vector2 imagepos = screenpos;


            // The row is laid out around screen centre: the thumbstick at -290, its label centred
            // at -120, the A button at +45 and its label centred at +190.
            imagepos.X -= 290;
            spriteBatch.Draw(leftthumbsticktexture, imagepos, null, Color.White * (basicfade * hudfadeamount), 0, new Vector2(leftthumbsticktexture.Width / 2f, leftthumbsticktexture.Width / 2f), 0.3f, SpriteEffects.None, 0);



            string words = "Adjust Aim/Power";
            float textsize = 0.45f;
            textpos = screenpos;
            textpos.X -= 120;
            // The label is centred on the point 120 pixels left of centre, using half its measured
            // size at 0.45 scale.
            textpos -= (floatingnumberfont.MeasureString(words) / 2) * textsize;

            spriteBatch.DrawString(floatingnumberfont, words, textpos + moveright, Color.Black * (basicfade * hudfadeamount), 0f, youorigin, textsize, SpriteEffects.None, 0f);
            spriteBatch.DrawString(floatingnumberfont, words, textpos, Color.White * (basicfade *hudfadeamount), 0f, youorigin, textsize, SpriteEffects.None, 0f);

            

            imagepos = screenpos;


            imagepos.X += 45;

            spriteBatch.Draw(abuttontexture, imagepos, null, Color.White * (basicfade *hudfadeamount), 0, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.5f, SpriteEffects.None, 0);


            words = "(hold) To shoot";
             textsize = 0.45f;
            textpos = screenpos;
            textpos.X += 190;
            // Centred on the point 190 pixels right of centre, in the same way as the first label.
            textpos -= (floatingnumberfont.MeasureString(words) / 2) * textsize;

            spriteBatch.DrawString(floatingnumberfont, words, textpos + moveright, Color.Black * (basicfade* hudfadeamount), 0f, youorigin, textsize, SpriteEffects.None, 0f);
            spriteBatch.DrawString(floatingnumberfont, words, textpos, Color.White * (basicfade * hudfadeamount), 0f, youorigin, textsize, SpriteEffects.None, 0f);












            spriteBatch.End();

        }


        /// <summary>
        /// Shows the versus splash, with player 1's name above "VS" and player 0's name below,
        /// inside a box sized to the longer name. Once gameoverfade is above zero, versesfadeout is
        /// set and the splash fades out at one unit per second. Nothing in this method clears that
        /// flag again.
        /// </summary>
        public void drawvrsestext(GameTime gameTime)
        {


            if (gameoverfade > 0) versesfadeout = true;

            if (versesfadeout)
            {
                if (versesfade > 0) versesfade -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                else versesfade = 0;
            }
            else
            {
                if (versesfade < 1) versesfade += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                else versesfade = 1;
            }


            spriteBatch.Begin();

            Vector2 youorigin = new Vector2(0, 0);
            Vector2 moveright = new Vector2(1, 1);

            Vector2 screenpos = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);


            Vector2 textpos = screenpos;



            string textplayer1 = players[0, 0].playername;




            float downsize = 1;

            // Non-widescreen output shrinks all the splash text to 80%.
            if (Program.widescreen == false) downsize = 0.8f;

            float textwidthy = (floatingnumberfont.MeasureString(textplayer1).X * downsize);

            if (floatingnumberfont.MeasureString(players[1, 0].playername).X * downsize > textwidthy) textwidthy = floatingnumberfont.MeasureString(players[1, 0].playername).X * downsize;

            // The box width follows the longer of the two names at the current text scale, plus 60
            // pixels of padding, divided by 1024. For example, a longest name of 300 pixels gives
            // (300 + 60) / 1024, about 0.35.
            float widthmod = (textwidthy + 60f) / 1024f;


            float playertextsizex = 0.24414062f;
            // The box height scale is also reduced on non-widescreen, matching the smaller text.
            if (Program.widescreen == false) playertextsizex = 0.1953125f;






            Color boxcolor = Program.menucolour * TransitionAlpha;


            float boxposy = Program.graphics.PreferredBackBufferHeight / 2;
            float boxposx = Program.graphics.PreferredBackBufferWidth / 2;





                spriteBatch.Draw(textboxtexture, new Vector2(boxposx, boxposy), null, Program.menucolour * versesfade, 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(widthmod + 0.001f, playertextsizex + 0.001f), SpriteEffects.None, 0);
                spriteBatch.Draw(tickboxtexture, new Vector2(boxposx, boxposy), null, new Color(new Vector4(Program.menucolour.ToVector3() * 0.4f, 1)) * versesfade, 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(widthmod, playertextsizex), SpriteEffects.None, 0);

            






            string words = "VS";


            textpos = screenpos;
            // "VS" is centred exactly on the screen centre.
            textpos -= (floatingnumberfont.MeasureString(words) / 2) * downsize;

            spriteBatch.DrawString(floatingnumberfont, words, textpos + moveright, Color.Black * versesfade, 0f, youorigin, downsize, SpriteEffects.None, 0f);
            spriteBatch.DrawString(floatingnumberfont, words, textpos, Color.White * versesfade, 0f, youorigin, downsize, SpriteEffects.None, 0f);





            textpos = screenpos;

            // Y grows downward, so adding moves player 0's name below "VS": 65 pixels on
            // widescreen and 55 otherwise.
            if(Program.widescreen)textpos.Y += 65;
            else textpos.Y += 55;

            textplayer1 = players[0, 0].playername;

            textpos -= (floatingnumberfont.MeasureString(textplayer1) / 2) * downsize;




            spriteBatch.DrawString(floatingnumberfont, textplayer1, textpos + moveright, Color.Black * versesfade, 0f, youorigin, downsize, SpriteEffects.None, 0f);
            spriteBatch.DrawString(floatingnumberfont, textplayer1, textpos, Color.White * versesfade, 0f, youorigin, downsize, SpriteEffects.None, 0f);




            textpos = screenpos;
            // Player 1's name goes the same distance above "VS".
            if (Program.widescreen) textpos.Y -= 65;
            else textpos.Y -= 55;
            textplayer1 = players[1, 0].playername;

            textpos -= (floatingnumberfont.MeasureString(textplayer1) / 2) * downsize;




            spriteBatch.DrawString(floatingnumberfont, textplayer1, textpos + moveright, Color.Black * versesfade, 0f, youorigin, downsize, SpriteEffects.None, 0f);
            spriteBatch.DrawString(floatingnumberfont, textplayer1, textpos, Color.White * versesfade, 0f, youorigin, downsize, SpriteEffects.None, 0f);



            downsize = 0.45f;
            words = "Press    to continue";
            textpos = screenpos;
            // The "Press to continue" line and its A icon are drawn only when there is no network
            // session.
            if (networkSession == null)
            {
                // The prompt sits 200 pixels below centre on widescreen and 140 below on other
                // displays, then is centred on that point.
                if (Program.widescreen) textpos.Y += 200;
                else textpos.Y += 140;


                textpos -= (floatingnumberfont.MeasureString(words) / 2) * downsize;

                spriteBatch.DrawString(floatingnumberfont, words, textpos + moveright, Color.Black * versesfade, 0f, youorigin, downsize, SpriteEffects.None, 0f);
                spriteBatch.DrawString(floatingnumberfont, words, textpos, Color.White * versesfade, 0f, youorigin, downsize, SpriteEffects.None, 0f);



                // After centring, textpos is the string's top-left corner. The A icon is placed 23
                // pixels down and 110 pixels right of that corner, which lands it in the gap left
                // by the spaces.
                textpos.Y += 23;
                if (Program.widescreen) textpos.X += 110;
                else textpos.X += 110;

                spriteBatch.Draw(abuttontexture, textpos, null, Color.White * versesfade, 0, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.5f, SpriteEffects.None, 0);
            }



            spriteBatch.End();

        }

        // Function to draw the Multiplayer time that the player has left to play.



        public void drawmultiplayertimer(GameTime gameTime)
        {
            
            // The clock runs only while the player can act. That means the balls have stopped, or
            // the cue ball is being placed, and in either case a pull-back shot is not in
            // progress. At those times the stopwatch also fades in at 6 units per second, taking
            // about a sixth of a second.
            if ((ballsmoving == false && pullbackandshoot == false) || (placingwhite == true && pullbackandshoot == false))
            {
                multiplayertimer -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                if (stopwatchfade < 1) stopwatchfade += 6 * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                if (stopwatchfade > 1) stopwatchfade = 1;
            }
            else
            {
                if (stopwatchfade > 0) stopwatchfade -= 6 * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                // While the clock is paused the stopwatch fades out at the same rate, clamped at
                // 0.
                if (stopwatchfade < 0) stopwatchfade = 0;
            }

            // The timer never shows a negative value. Once it reaches zero it stays there.
            if (multiplayertimer < 0) multiplayertimer = 0;

            // A beep plays each time the timer drops below the whole-number threshold, and the
            // threshold then steps down by one. For example, a timer of 9.5 against a threshold of
            // 10 beeps and sets the threshold to 9. A threshold far above the timer moves down one
            // step per frame, beeping each frame, until it drops below the timer.
            if (multiplayertimer  < timertestnumber)
            {
                timertestnumber--;


                ScreenManager.soundBank.PlayCue("BEEP1C");


            }

            spriteBatch.Begin();

            Vector2 youorigin = new Vector2(0, 0);
            Vector2 moveright = new Vector2(1, 1);



            // Dividing the target pixel size by the texture size makes the box 150 by 50 pixels
            // whatever size textboxtexture is.
            float playertextsizex = 150f / textboxtexture.Width;
            float playertextsizey = 50f / textboxtexture.Height;



            Vector2 timerpos = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth - 110, 9);

            // The timer text is anchored 180 pixels left of the right edge, inset further by
            // hudcornor.X, and 20 pixels below hudcornor.Y. This replaces the position set on the
            // line above.
            timerpos.X = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth - hudcornor.X - 180 ;

            timerpos.Y = hudcornor.Y  + 20;

            Vector2 boxpos = timerpos;
            // The box centre is 55 pixels right of and 16 pixels below the text's top-left corner,
            // so the box sits behind the digits.
            boxpos += new Vector2(55, 16);



            spriteBatch.Draw(textboxtexture, boxpos, null, Program.menucolour * (stopwatchfade * hudfadeamount), 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(playertextsizex + 0.001f, playertextsizey + 0.001f), SpriteEffects.None, 0);
            spriteBatch.Draw(tickboxtexture, boxpos, null, new Color(new Vector4(Program.menucolour.ToVector3() * 0.4f, 1)) * (stopwatchfade* hudfadeamount), 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(playertextsizex, playertextsizey), SpriteEffects.None, 0);

            // Display time left formatted to two decimal places.

            string timeleftwords = multiplayertimer.ToString("00.00") + " :";


            // The "00.00" format pads to two integer digits and rounds to two decimals. For
            // example, 7.456 seconds shows as "07.46 :".
            float textsize = 0.7f;
            spriteBatch.DrawString(ScreenManager.font, timeleftwords, timerpos + moveright, Color.Black * (stopwatchfade * hudfadeamount), 0f, youorigin, textsize, SpriteEffects.None, 0f);
            spriteBatch.DrawString(ScreenManager.font, timeleftwords, timerpos, Color.White * (stopwatchfade * hudfadeamount), 0f, youorigin, textsize, SpriteEffects.None, 0f);

            timerpos.Y += 20;
            // The stopwatch icon goes 105 pixels right and 20 pixels down from the text corner.
            // Its origin is taken from the A button texture's width, so placement assumes the two
            // images are a similar size.
            timerpos.X += 105;
            spriteBatch.Draw(stopwatchtexture, timerpos, null, Color.White * (stopwatchfade * hudfadeamount), 0, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.7f, SpriteEffects.None, 0);

            spriteBatch.End();
        }
    }
}
