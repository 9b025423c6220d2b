/*
 * Draws the pool screen's 2D overlays with a SpriteBatch: the game-over panel that names the
 * winner and shows what to press next, and three bottom-of-screen hint strips for placing the cue
 * ball, moving the camera, and the general controls. It also has a helper that makes a pulse value
 * swing back and forth. Each draw method first moves its own fade field one frame's worth toward 0
 * or 1, depending on a fade-out flag held elsewhere in the class. It then draws a framed panel
 * followed by shadowed text and button icons, all scaled by that fade, between one Begin and End
 * pair. The hint strips check ballholderhight and NormalMappingEffectGame.alwaysraiseholder in
 * opposite ways: the ball-in-hand strip draws only when the holder height is zero or less (or
 * always-raise is on), and the camera and controls strips return when it is above zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using System.Runtime;
using System.Runtime.InteropServices;
using System.IO.Compression;
using HexyTrench;
using Quadetix;
using System.Xml.Serialization;
namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {
        /// <summary>
        /// Called once per frame while the game is over. The panel's fade (gameoverfade) and the
        /// prompt's delayed fade (gameoverfadetextwait, gameovertextfade) are fields, so their
        /// progress carries over between calls. The prompt's wording and its button icons depend on
        /// tornuy, playerswontorny, tornyround, networkSession and onlyonplayerleft.
        /// </summary>
        public void drawgameovertext(GameTime gameTime)
        {
            // Default Begin state; every Draw and DrawString below must come before the End at the
            // bottom.
            spriteBatch.Begin();
            // Passed as the origin argument to each DrawString, so text is placed by its top-left
            // corner. Centring is done by subtracting half the measured size instead.
            Vector2 shadowOffset = new Vector2(0f, 0f);
            // With the fade-out flag set, the panel fades toward 0; otherwise it fades toward 1.
            // At the ElapsedGameTime rate a full fade takes about one second.
            if (gameoverfadeout == true)
            {
                if (gameoverfade > 0f)
                {
                    // ElapsedGameTime.Milliseconds is the millisecond part of the TimeSpan (0 to
                    // 999). The float cast keeps the fraction, so a 16 ms frame adds 0.016 rather
                    // than 0.
                    gameoverfade -= (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
                }
                else
                {
                    // The decrement can take the value a little below 0 for one frame. This branch
                    // then snaps it to exactly 0 on the next call.
                    gameoverfade = 0f;
                }
            }
            else
            {
                if (gameoverfade < 1f)
                {
                    // Can step slightly past 1 (for example 0.99 + 0.016 = 1.006) for one frame
                    // before the else branch sets it to 1.
                    gameoverfade += (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
                }
                else
                {
                    gameoverfade = 1f;
                }
            }
                
            // The drop shadow is drawn one pixel right and one pixel down from the white text.
            Vector2 iconshadowOffset = new Vector2(1.0f, 1.0f);
            // Centre of the back buffer. The width and height are ints, so the halves are whole
            // pixels, and every element of the panel is placed relative to this point.
            Vector2 gameovertextpossission = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);
         
                Vector2 numberlocationvector2 = gameovertextpossission;
                string numberstring = winnername;
                // The narrower, non-widescreen mode uses a smaller text scale (0.8 instead of 1.1)
                // and a shorter panel.
                float textsize = 1.1f;
                if (Program.widescreen == false)
                {
                    textsize = 0.8f;
                }
                // Only the scaled width of the winner's name decides how wide the panel is. "Wins"
                // is not measured here.
                float stringlenth = floatingnumberfont.MeasureString(numberstring).X;
                stringlenth *= textsize;

                // The horizontal scale is the name width plus 80 pixels of padding, divided by
                // 1024. For example, a name 300 px wide at scale 1.1 gives 330, and (330 + 80) /
                // 1024 ≈ 0.40.
                float textwidth = (stringlenth + 80) / 1024;
                float textheight = 0.2246093750f;
                if (Program.widescreen == false)
                {
                    textheight = 0.19531250f;
                }

                Color colour = Program.menucolour * (float)TransitionAlpha;
                // PreferredBackBufferWidth / 2 is integer division before the value is stored as a
                // float.
                float screenwight = Program.graphics.PreferredBackBufferWidth / 2;
                float screenhight = Program.graphics.PreferredBackBufferHeight / 2;

                // The outer box is drawn first with a scale that is 0.001 larger, so a thin rim of
                // full menu colour shows around the darker fill drawn next. Swapping the two calls
                // would hide the fill.
                spriteBatch.Draw(textboxtexture, new Vector2(screenwight, screenhight), null, Program.menucolour * (float)gameoverfade, 0f, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(textwidth + 0.001f, textheight + 0.001f), SpriteEffects.None, 0f);
                // The fill is the menu colour at 40% brightness with full alpha. Multiplying the
                // Color by gameoverfade then scales the whole colour, so the panel fades in and
                // out with gameoverfade.
                spriteBatch.Draw(tickboxtexture, new Vector2(screenwight, screenhight), null, new Color(new Vector4(Program.menucolour.ToVector3() * 0.4f, 1.0f)) * (float)gameoverfade, 0f, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(textwidth, textheight), SpriteEffects.None, 0f);


                // Subtracting half of the scaled size of "Wins" centres the word on the screen
                // centre. It is then pushed down, so it sits below the winner's name.
                numberlocationvector2 -= floatingnumberfont.MeasureString("Wins") / 2 * textsize;
                
                if(Program.widescreen == true)
                numberlocationvector2.Y += 45f;
                else
                    numberlocationvector2.Y += 35f;

                // Shadow first and white text second, so the white text is drawn over its black
                // copy.
                spriteBatch.DrawString(floatingnumberfont, "Wins", numberlocationvector2 + iconshadowOffset, Color.Black * (float)gameoverfade, 0.0f, shadowOffset, textsize, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(floatingnumberfont, "Wins", numberlocationvector2, Color.White * (float)gameoverfade, 0.0f, shadowOffset, textsize, SpriteEffects.None, 0.0f);

                // Reset to the centre so the name is placed from the same point that "Wins"
                // started from, this time shifted up by the same 45 or 35 pixels.
                numberlocationvector2 = gameovertextpossission;
              
                if(Program.widescreen == true)
                    numberlocationvector2.Y -= 45f;
                else
                    numberlocationvector2.Y -= 35f;
                numberstring = winnername;
                numberlocationvector2 -= floatingnumberfont.MeasureString(numberstring) /2 * textsize; ;

                spriteBatch.DrawString(floatingnumberfont, numberstring, numberlocationvector2 + iconshadowOffset, Color.Black * (float)gameoverfade, 0.0f, shadowOffset, textsize, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(floatingnumberfont, numberstring, numberlocationvector2, Color.White * (float)gameoverfade, 0.0f, shadowOffset, textsize, SpriteEffects.None, 0.0f);
        




                // Counts up on every call and is never reset in this method. Once it passes 2
                // seconds the prompt starts to appear.
                gameoverfadetextwait += (float)gameTime.ElapsedGameTime.Milliseconds / 1000;

                if (gameoverfadetextwait > 2f)
                {
                    // Grows at one unit per second and is clamped at gameovertextfademax. Dividing
                    // by that maximum then gives a prompt alpha that rises from 0 to 1.
                    gameovertextfade += (float)gameTime.ElapsedGameTime.Milliseconds / 1000;

                    
                    if (gameovertextfade > gameovertextfademax)
                    {
                        gameovertextfade = gameovertextfademax;
                    }

                    float finalfade = gameovertextfade / gameovertextfademax;
                    // While the panel fades out, the prompt uses the panel's own fade, so both
                    // disappear together whatever the prompt had reached.
                    if (gameoverfadeout == true)
                        finalfade = gameoverfade;


                    Vector2 numberlocationvector2text = gameovertextpossission;
                    float numberscalepluspressA = 0.45f;
                    // The prompt line sits 165 pixels below the screen centre, under the panel.
                    numberlocationvector2text.Y += 165f;

                    Vector2 buttonlocation = numberlocationvector2text;

                    // Runs of spaces in each string leave gaps where the A and B button icons are
                    // drawn over the text.
                    string numberstringpressA;
                    if (tornuy == true)
                    {
                        // Tournament with the players' side having won and rounds left gives next
                        // round or quit. Any other tournament outcome gives a single continue
                        // prompt.
                        if (playerswontorny == true && tornyround != tornyroundmax)
                        {
                            numberstringpressA = "Press    for next round,    to Quit";
                        }
                        else
                        {

                            numberstringpressA = "Press    to continue";
                        }
                    }
                    else
                    {
                        if (networkSession != null)
                        {
                            // In a network session where only one player remains, only the quit
                            // prompt is offered. Its gap is one space wider than in the other
                            // strings.
                            if (onlyonplayerleft == true)
                            {
                                numberstringpressA = "Press     to Quit";
                            }
                            else
                            {
                                numberstringpressA = "Press    for Rematch,    to Quit";
                            }
                        }
                        else
                        {

                            numberstringpressA = "Press    for Rematch,    to Quit";
                        }
                    }

                    // Centres the chosen prompt on the screen at scale 0.45. The button offsets
                    // below are measured from the uncentred point saved in buttonlocation.
                    numberlocationvector2text -= floatingnumberfont.MeasureString(numberstringpressA) / 2 * numberscalepluspressA;
                    // These fixed offsets line the A icon up with the first gap in whichever
                    // string was chosen, so changing a prompt's wording or scale means re-tuning
                    // these numbers. For example, "Press    to continue" moves the icon 44 px left
                    // of centre.
                    if (tornuy == true)
                    {
                        if (playerswontorny == true && tornyround != tornyroundmax)
                        {
                            buttonlocation.X -= 158f;
                        }
                        else
                        {
                            buttonlocation.X -= 44f;
                        }
                    }
                    else
                    {
                        if (networkSession != null)
                        {
                            if (onlyonplayerleft == true)
                            {
                                buttonlocation.X -= 10f;
                            }
                            else
                            {
                                buttonlocation.X -= 135f;
                            }
                        }
                        else
                        {

                            buttonlocation.X -= 135f;
                        }
                    }

                    spriteBatch.DrawString(floatingnumberfont, numberstringpressA, numberlocationvector2text + iconshadowOffset, Color.Black * (float)finalfade, 0.0f, shadowOffset, numberscalepluspressA, SpriteEffects.None, 0.0f);
                    spriteBatch.DrawString(floatingnumberfont, numberstringpressA, numberlocationvector2text, Color.White * (float)finalfade, 0.0f, shadowOffset, numberscalepluspressA, SpriteEffects.None, 0.0f);

                    // The A icon's origin is half its width on both axes and it is drawn at half
                    // size, so it is centred on buttonlocation.
                    spriteBatch.Draw(abuttontexture, buttonlocation, null, Color.White * (float)finalfade, 0.0f, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.5f, SpriteEffects.None, 0.0f);

                    // Moves from the A gap to the second gap. With a round left in a tournament
                    // the icon lands at -158 + 290 = +132 px, and in the rematch case at -135 +
                    // 248 = +113 px.
                    if (tornuy == true)
                    {
                        if (playerswontorny == true && tornyround != tornyroundmax)
                        {
                            buttonlocation.X += 290f;
                        }
                        else
                        {
                            buttonlocation.X += 245f;
                        }
                    }
                    else
                    {
                        buttonlocation.X += 248f;
                    }


                    // && binds tighter than ||, so B is drawn when any one of these holds: an
                    // offline game outside a tournament; a tournament with a next round; or a
                    // network session with more than one player. These are the cases whose prompts
                    // have a second gap. In the continue-only and quit-only cases only A is shown.
                    if (tornuy == false && networkSession == null || (tornuy == true && playerswontorny == true && tornyround != tornyroundmax || networkSession != null && onlyonplayerleft == false))
                    {
                        spriteBatch.Draw(bbuttontexture, buttonlocation, null, Color.White * (float)finalfade, 0.0f, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.5f, SpriteEffects.None, 0.0f);
                    }
                }
            // Closes the batch opened at the top. It runs whether or not the prompt was drawn.
            spriteBatch.End();
        }

        /// <summary>
        /// Draws the ball-in-hand strip at the bottom of the screen. The local player controlling
        /// the shot sees the stick and A button hints; otherwise a smaller panel shows "Ball in
        /// Hand". Begin and End are both inside the outer if, so when the holder is raised nothing
        /// is drawn and placingwhitefade keeps its current value.
        /// </summary>
        private void drawbrakecontroles(GameTime gameTime)
        {

            // Draws only when the ball holder height is zero or below, or when the game forces the
            // holder to be raised.
            if (ballholderhight <= 0f || NormalMappingEffectGame.alwaysraiseholder == true)
            {   
                if(placingwhitefadeout == true)
                {
                if( placingwhitefade > 0f)
                    {
                        // Same one-second linear fade as the other overlays, driven by
                        // placingwhitefadeout.
                        placingwhitefade -= (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
                    }
                    else
                    {
                        placingwhitefade = 0f;
                    }
                }
                else
                {
                if( placingwhitefade < 1f)
                    {
                        placingwhitefade += (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
                    }
                    else
                    {
                        placingwhitefade = 1f;
                    }
                }

            // Direct cast, so it throws InvalidCastException if the stored object is of a
            // different type. teamsplayers is used below to tell local players from remote ones in
            // network games.
            poolgameinfostorage currentgameinfostorage = (poolgameinfostorage)Program.currentgameinfostorage;

            spriteBatch.Begin();
            Vector2 shadowOffset = new Vector2(0f, 0f);
            Vector2 iconshadowOffset = new Vector2(1.0f, 1.0f);
            Vector2 numberlocationvector2 = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);
            // Replaces the centred Y with the bottom edge, then moves up 60 px and by hudcornor.Y.
            // The strip therefore follows the same HUD margin as the rest of the HUD.
            numberlocationvector2.Y = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight;
            numberlocationvector2.Y -= 60f;
            numberlocationvector2.Y -= hudcornor.Y;
            Vector2 numberlocationvector2text = numberlocationvector2;
            string numberstringtext = players[0, 0].playername;
            float numberscaletext = 0.45f;
            float stringlenthtext = floatingnumberfont.MeasureString(numberstringtext).X * numberscaletext;
            if (floatingnumberfont.MeasureString(players[1, 0].playername).X * numberscaletext > stringlenthtext)
                stringlenthtext = floatingnumberfont.MeasureString(players[1, 0].playername).X * numberscaletext;
            float textwidth = 0.6347656f;
            float textheight = 0.09765625f;
            // The panel shrinks (0.244 by 0.059 instead of 0.635 by 0.098) for an AI player in an
            // offline game, or for a remote player in a network game. For an offline human or a
            // local network player it stays full size.
            if (players[playerturn, teamplayersnumber[playerturn]].aiplayer == true || networkSession != null)
            {
                if (networkSession == null || currentgameinfostorage.teamsplayers[playerturn, 0].localplayer == false)
                {
                    textwidth = 0.2441406250f;
                    textheight = 0.05859375f;
                }
            }

            Color colour = Program.menucolour * (float)TransitionAlpha;
            float screenwight = Program.graphics.PreferredBackBufferWidth / 2;
            float screenhight = numberlocationvector2.Y;

            // Alpha is the product of the strip's own fade and the overall hudfadeamount, so
            // either one can hide the strip.
            spriteBatch.Draw(textboxtexture, new Vector2(screenwight, screenhight), null, Program.menucolour * (placingwhitefade * hudfadeamount), 0f, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(textwidth + 0.001f, textheight + 0.001f), SpriteEffects.None, 0f);
            spriteBatch.Draw(tickboxtexture, new Vector2(screenwight, screenhight), null, new Color(new Vector4(Program.menucolour.ToVector3() * 0.4f, 1.0f)) * (placingwhitefade * hudfadeamount), 0f, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(textwidth, textheight), SpriteEffects.None, 0f);



                // The reverse of the size test above: an offline human or a local network player
                // gets the control hints, and everyone else gets the short "Ball in Hand" label.
                if (players[playerturn,teamplayersnumber[playerturn]].aiplayer == false && networkSession == null || networkSession != null && currentgameinfostorage.teamsplayers[playerturn, 0].localplayer == true)
                {
                    Vector2 selfmovelocation = numberlocationvector2;
                    // The left stick icon sits 280 px left of centre, and its text is centred 120
                    // px left of centre.
                    selfmovelocation.X -= 280f;
                    spriteBatch.Draw(leftthumbsticktexture, selfmovelocation, null, Color.White * (placingwhitefade * hudfadeamount), 0.0f, new Vector2(leftthumbsticktexture.Width / 2f, leftthumbsticktexture.Width / 2f), 0.4f, SpriteEffects.None, 0.0f);

                    string numberstringmovewhieox1 = "To move White";
                    float numberscalemovewhieox1  = numberscaletext;
                    numberlocationvector2 = numberlocationvector2text;
                    numberlocationvector2.X -= 120f;
                numberlocationvector2 -= floatingnumberfont.MeasureString(numberstringmovewhieox1) / 2 * numberscalemovewhieox1;

                    spriteBatch.DrawString(floatingnumberfont, numberstringmovewhieox1, numberlocationvector2 + iconshadowOffset, Color.Black * (placingwhitefade * hudfadeamount), 0.0f, shadowOffset, numberscalemovewhieox1, SpriteEffects.None, 0.0f);
                    spriteBatch.DrawString(floatingnumberfont, numberstringmovewhieox1, numberlocationvector2, Color.White * (placingwhitefade * hudfadeamount), 0.0f, shadowOffset, numberscalemovewhieox1, SpriteEffects.None, 0.0f);

                    Vector2 selfplacelocation = numberlocationvector2text;
                    // The A button sits 40 px right of centre, and "To Place White" is centred 190
                    // px right of centre.
                    selfplacelocation.X += 40f;
                    spriteBatch.Draw(abuttontexture, selfplacelocation, null, Color.White * (placingwhitefade * hudfadeamount), 0.0f, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.6f, SpriteEffects.None, 0.0f);

                    string numberstringplacewhieox1 = "To Place White";
                    float numberscaleplacewhieox1 = 0.45f;
                    numberlocationvector2 = numberlocationvector2text;
                    numberlocationvector2.X += 190f;
                    numberlocationvector2 -= floatingnumberfont.MeasureString(numberstringplacewhieox1) / 2 * numberscaleplacewhieox1;
                    spriteBatch.DrawString(floatingnumberfont, numberstringplacewhieox1, numberlocationvector2 + iconshadowOffset, Color.Black * (placingwhitefade * hudfadeamount), 0.0f, shadowOffset, numberscaleplacewhieox1, SpriteEffects.None, 0.0f);
                    spriteBatch.DrawString(floatingnumberfont, numberstringplacewhieox1, numberlocationvector2, Color.White * (placingwhitefade * hudfadeamount), 0.0f, shadowOffset, numberscaleplacewhieox1, SpriteEffects.None, 0.0f);
                }
                else
                {
                    string numberstringmovewhieox1 = "Ball in Hand";
                    float numberscalemovewhieox1 = numberscaletext;
                    numberlocationvector2 = numberlocationvector2text;
                    // Only this label is centred on the strip, to fit the smaller panel.
                    numberlocationvector2 -= floatingnumberfont.MeasureString(numberstringmovewhieox1) / 2 * numberscalemovewhieox1;

                    spriteBatch.DrawString(floatingnumberfont, numberstringmovewhieox1, numberlocationvector2 + iconshadowOffset, Color.Black * (placingwhitefade * hudfadeamount), 0.0f, shadowOffset, numberscalemovewhieox1, SpriteEffects.None, 0.0f);
                    spriteBatch.DrawString(floatingnumberfont, numberstringmovewhieox1, numberlocationvector2, Color.White * (placingwhitefade * hudfadeamount), 0.0f, shadowOffset, numberscalemovewhieox1, SpriteEffects.None, 0.0f);

                }



                // This End is inside the holder-height if, paired with the Begin at the start of
                // that block.
                spriteBatch.End();
        }
        }

        /// <summary>
        /// Shows the camera hints: left stick to adjust the camera and the triggers to zoom. It
        /// uses camerafade and draws in the same bottom strip as the other hints.
        /// </summary>
        private void drawcameracontrol(GameTime gameTime)
        {
            // Skipped while the holder is raised above zero (unless always-raise is on), or while
            // drawcontroilscreen is set. Because the return comes first, camerafade only advances
            // while the strip can be seen.
            if (ballholderhight > 0f && NormalMappingEffectGame.alwaysraiseholder == false || drawcontroilscreen == true)
                return;

            if (camerafadeout == true)
            {
                if (camerafade > 0f)
                {
                    // One-second linear fade toward 0 or 1, chosen by camerafadeout.
                    camerafade -= (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
                }
                else
                {
                    camerafade = 0f;
                }
            }
            else
            {
                if (camerafade < 1f)
                {
                    camerafade += (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
                }
                else
                {
                    camerafade = 1f;
                }
            }


            spriteBatch.Begin();
            Vector2 shadowOffset = new Vector2(0f, 0f);
            Vector2 iconshadowOffset = new Vector2(1.0f, 1.0f);
            Vector2 numberlocationvector2 = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);
            numberlocationvector2.Y = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight;
            numberlocationvector2.Y -= 60f;
            numberlocationvector2.Y -= hudcornor.Y;
            Vector2 numberlocationvector2text = numberlocationvector2;
            string numberstringtext = players[0,0].playername;
            float numberscaletext = 2.1f;
            float stringlenthtext = floatingnumberfont.MeasureString(numberstringtext).X * numberscaletext;
            if(floatingnumberfont.MeasureString(players[1,0].playername).X * numberscaletext > stringlenthtext)
                stringlenthtext = floatingnumberfont.MeasureString(players[1, 0].playername).X * numberscaletext;

            float textwidth = 0.6347656f;
            float textheight = 0.09765625f;
   
                Color colour = Program.menucolour * (TransitionAlpha / 255f * hudfadeamount);
                float screenwight = Program.graphics.PreferredBackBufferWidth / 2;
                float screenhight = numberlocationvector2.Y;

                // The full-size panel is always used here, drawn as a coloured rim behind a darker
                // fill, both scaled by camerafade times hudfadeamount.
                spriteBatch.Draw(textboxtexture, new Vector2(screenwight, screenhight), null, Program.menucolour * (camerafade * hudfadeamount), 0f, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(textwidth + 0.001f, textheight + 0.001f), SpriteEffects.None, 0f);
                spriteBatch.Draw(tickboxtexture, new Vector2(screenwight, screenhight), null, new Color(new Vector4(Program.menucolour.ToVector3() * 0.4f, 1.0f)) * (camerafade * hudfadeamount), 0f, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(textwidth, textheight), SpriteEffects.None, 0f);

                Vector2 selfmovelocation = numberlocationvector2;
                selfmovelocation.X -= 280f;
                // The stick icon is drawn at 0.3 scale here, compared with 0.4 in the ball-in-hand
                // strip.
                spriteBatch.Draw(leftthumbsticktexture, selfmovelocation, null, Color.White * (camerafade * hudfadeamount), 0.0f, new Vector2(leftthumbsticktexture.Width / 2f, leftthumbsticktexture.Width / 2f), 0.3f, SpriteEffects.None, 0.0f);

                string numberstringmovewhieox1 = "Adjust Camera";
                float numberscalemovewhieox1 = 0.45f;
                numberlocationvector2 = numberlocationvector2text;
                numberlocationvector2.X -= 120f;
                numberlocationvector2 -= floatingnumberfont.MeasureString(numberstringmovewhieox1) / 2 * numberscalemovewhieox1;

                spriteBatch.DrawString(floatingnumberfont, numberstringmovewhieox1, numberlocationvector2 + iconshadowOffset, Color.Black * (camerafade * hudfadeamount), 0.0f, shadowOffset, numberscalemovewhieox1, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(floatingnumberfont, numberstringmovewhieox1, numberlocationvector2, Color.White * (camerafade * hudfadeamount), 0.0f, shadowOffset, numberscalemovewhieox1, SpriteEffects.None, 0.0f);

                selfmovelocation = numberlocationvector2text;
                // Both trigger icons are raised 10 px. The left trigger is 40 px and the right
                // trigger 80 px right of centre, with "Zoom In/Out" centred at +200.
                selfmovelocation.Y -= 10f;
                selfmovelocation.X +=40f;
                spriteBatch.Draw(lefttriggertexture, selfmovelocation, null, Color.White * (camerafade * hudfadeamount), 0.0f, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.3f, SpriteEffects.None, 0.0f);

                 selfmovelocation.X +=40f;
                spriteBatch.Draw(righttriggertexture, selfmovelocation, null, Color.White * (camerafade * hudfadeamount), 0.0f, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.3f, SpriteEffects.None, 0.0f);

              numberstringmovewhieox1 = "Zoom In/Out";
                numberscalemovewhieox1 = 0.45f;
                numberlocationvector2 = numberlocationvector2text;
                numberlocationvector2.X +=200f;
                numberlocationvector2 -= floatingnumberfont.MeasureString(numberstringmovewhieox1) / 2 * numberscalemovewhieox1;

                spriteBatch.DrawString(floatingnumberfont, numberstringmovewhieox1, numberlocationvector2 + iconshadowOffset, Color.Black * (camerafade * hudfadeamount), 0.0f, shadowOffset, numberscalemovewhieox1, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(floatingnumberfont, numberstringmovewhieox1, numberlocationvector2, Color.White * (camerafade * hudfadeamount), 0.0f, shadowOffset, numberscalemovewhieox1, SpriteEffects.None, 0.0f);

                spriteBatch.End();
        }

        /// <summary>
        /// Shows the general hints: X for camera mode and Back for help and controls. It uses
        /// fullfade, with the same early return and the same bottom-strip layout as the camera
        /// hints.
        /// </summary>
        private void drawfullcontrol(GameTime gameTime)
        {
            // Same visibility rule as the camera hints, so both strips are hidden in the same
            // conditions. Callers choose between them through their own fade-out flags.
            if (ballholderhight > 0f && NormalMappingEffectGame.alwaysraiseholder == false || drawcontroilscreen == true)
                return;

            if (fullfadeout == true)
            {
                if (fullfade > 0f)
                {
                    // One-second linear fade toward 0 or 1, chosen by fullfadeout.
                    fullfade -= (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
                }
                else
                {
                    fullfade = 0f;
                }
            }
            else
            {
                if (fullfade < 1f)
                {
                    fullfade += (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
                }
                else
                {
                    fullfade = 1f;
                }
            }


            spriteBatch.Begin();
            Vector2 shadowOffset = new Vector2(0f, 0f);
            Vector2 iconshadowOffset = new Vector2(1.0f, 1.0f);
            Vector2 numberlocationvector2 = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);
            numberlocationvector2.Y = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight;
            numberlocationvector2.Y -= 60f;
            numberlocationvector2.Y -= hudcornor.Y;
            Vector2 numberlocationvector2text = numberlocationvector2;
            string numberstringtext = players[0, 0].playername;
            float numberscaletext = 2.1f;
            float stringlenthtext = floatingnumberfont.MeasureString(numberstringtext).X * numberscaletext;
            if (floatingnumberfont.MeasureString(players[1, 0].playername).X * numberscaletext > stringlenthtext)
                stringlenthtext = floatingnumberfont.MeasureString(players[1, 0].playername).X * numberscaletext;

            float textwidth = 0.6347656f;
            float textheight = 0.09765625f;

            Color colour = Program.menucolour * (TransitionAlpha / 255f * hudfadeamount);
            float screenwight = Program.graphics.PreferredBackBufferWidth / 2;
            float screenhight = numberlocationvector2.Y;

            spriteBatch.Draw(textboxtexture, new Vector2(screenwight, screenhight), null, Program.menucolour * (fullfade * hudfadeamount), 0f, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(textwidth + 0.001f, textheight + 0.001f), SpriteEffects.None, 0f);
            spriteBatch.Draw(tickboxtexture, new Vector2(screenwight, screenhight), null, new Color(new Vector4(Program.menucolour.ToVector3() * 0.4f, 1.0f)) * (fullfade * hudfadeamount), 0f, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(textwidth, textheight), SpriteEffects.None, 0f);

            Vector2 selfmovelocation = numberlocationvector2;
            // The X button is drawn 240 px left of centre and 20 px lower, at 0.6 scale. Its
            // origin comes from the left stick texture's width.
            selfmovelocation.X -= 240f;
            selfmovelocation.Y += 20f;
            spriteBatch.Draw(xbuttontexture, selfmovelocation, null, Color.White * (fullfade * hudfadeamount), 0.0f, new Vector2(leftthumbsticktexture.Width / 2f, leftthumbsticktexture.Width / 2f), 0.6f, SpriteEffects.None, 0.0f);

            string numberstringmovewhieox1 = "Camera mode";
            float numberscalemovewhieox1 = 0.45f;
            numberlocationvector2 = numberlocationvector2text;
            numberlocationvector2.X -= 120f;
            numberlocationvector2 -= floatingnumberfont.MeasureString(numberstringmovewhieox1) / 2 * numberscalemovewhieox1;

            spriteBatch.DrawString(floatingnumberfont, numberstringmovewhieox1, numberlocationvector2 + iconshadowOffset, Color.Black * (fullfade * hudfadeamount), 0.0f, shadowOffset, numberscalemovewhieox1, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(floatingnumberfont, numberstringmovewhieox1, numberlocationvector2, Color.White * (fullfade * hudfadeamount), 0.0f, shadowOffset, numberscalemovewhieox1, SpriteEffects.None, 0.0f);

            selfmovelocation = numberlocationvector2text;
            // The Back button is drawn 30 px right of centre and 3 px higher, and "Help/Controls"
            // is centred 190 px right.
            selfmovelocation.X += 30f;
            selfmovelocation.Y -= 3f;
            spriteBatch.Draw(backbuttontexture, selfmovelocation, null, Color.White * (fullfade * hudfadeamount), 0.0f, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.6f, SpriteEffects.None, 0.0f);

            numberstringmovewhieox1 = "Help/Controls";
            numberscalemovewhieox1 = 0.45f;
            numberlocationvector2 = numberlocationvector2text;
            numberlocationvector2.X += 190f;
            numberlocationvector2 -= floatingnumberfont.MeasureString(numberstringmovewhieox1) / 2 * numberscalemovewhieox1;

            spriteBatch.DrawString(floatingnumberfont, numberstringmovewhieox1, numberlocationvector2 + iconshadowOffset, Color.Black * (fullfade * hudfadeamount), 0.0f, shadowOffset, numberscalemovewhieox1, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(floatingnumberfont, numberstringmovewhieox1, numberlocationvector2, Color.White * (fullfade * hudfadeamount), 0.0f, shadowOffset, numberscalemovewhieox1, SpriteEffects.None, 0.0f);

            spriteBatch.End();
        }

        /// <summary>
        /// Moves arrowpulseamount up and down between 0.9 and 1.1 at 0.4 units per second, giving
        /// about half a second per sweep and a full cycle of about one second. The value is only
        /// stored here and is read elsewhere.
        /// </summary>
        public void Updatearrowpulse(GameTime gameTime)
        {
                    // The limits are reset on every call, so any other value written to these
                    // fields is overwritten here.
                    arrowpulseamountmin = 0.90f;
                    arrowpulseamountmax = 1.1f;

                    if (arrowpulseup == true)
                    {
                        if (arrowpulseamount < arrowpulseamountmax)
                        {
                            // Uses TotalMilliseconds, so unlike the fades above the whole elapsed
                            // time counts. A 16 ms frame adds 0.0064.
                            arrowpulseamount += (0.4f * (float)gameTime.ElapsedGameTime.TotalMilliseconds) / 1000;
                        }
                        else
                        {
                            // The frame that finds the limit only flips the direction and does not
                            // move the value. The value can end up just past a limit by at most
                            // one frame's step.
                            arrowpulseup = !arrowpulseup;
                        }
                    }
                    else
                    {
                        if (arrowpulseamount > arrowpulseamountmin)
                        {
                            arrowpulseamount -= (0.4f *(float)gameTime.ElapsedGameTime.TotalMilliseconds) / 1000;
                        }
                        else
                        {
                            arrowpulseup = !arrowpulseup;
                        }
                    }
        }
           
    }
}
