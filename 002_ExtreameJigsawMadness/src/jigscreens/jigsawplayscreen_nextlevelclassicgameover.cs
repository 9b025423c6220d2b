/*
 * Draws two sliding overlay cards for the jigsaw play screen: the between-levels loading card and
 * the classic-mode puzzle-complete card. Each method runs a small state machine on shared screen
 * fields: a moving flag, a slide-on/slide-off flag and a timer advanced by elapsed frame time
 * until it reaches its maximum, after which the flags flip and the timer resets. The card is
 * interpolated from off the left edge to the screen centre, rests there, then slides off to the
 * right, and the same timer ratio fades the card's layers. A slide progresses only as the method
 * is called each frame, and starts once the moving flag is true.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;

namespace ExtreameJigsawMadness.jigscreens
{
    public partial class jigsawplayscreen : jigsawbasescreen
    {
        #region Update and Draw

        /// <summary>
        /// Draws the next level loading.
        /// </summary>
        /// <param name="gametime">Gametime.</param>
        private void drawnextlevelloading(GameTime gametime)
        {
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // Slide endpoints: endloadingpos sits 500 px off the left edge and is where the
            // slide-on begins; startloadingpos sits 500 px past the right edge and is where the
            // slide-off ends, both at mid-height.
            Vector2 endloadingpos = new Vector2(-500f,graphics.PreferredBackBufferHeight/2f);
            Vector2 startloadingpos = new Vector2((float)(graphics.PreferredBackBufferWidth+500), graphics.PreferredBackBufferHeight/2f);

            // Card size in pixels; classic mode uses a shorter 600×425 card instead of 600×525.
            float imagewidth = 600f;
            float imageheight = 525f;

            if (classicmode)
            {
                imagewidth = 600f;
                imageheight = 425f;
            }

            // Scales are pixel sizes divided by 124, and the draw origin used below is 62,62, half
            // of that figure, so a 600 px width gives a scale of about 4.84 and each quad is
            // centred on its position. bordersize enlarges the back layer slightly so it shows as
            // a rim around the front layer.
            float imagescalewidth = imagewidth / 124f;
            float bordersize = 0.04f;
            float imagescaleheight = imageheight / 124f;

            // loadingpos defaults to the screen centre, which is where the card rests when it is
            // not moving.
            Vector2 loadingpos = new Vector2(graphics.PreferredBackBufferWidth / 2f, graphics.PreferredBackBufferHeight / 2f);
            if (movingloadingscreen)
            {
                if (loadingslideon)
                {
                    //Moving loading screen onto screen.
                    if (loadingslideontimer < loadingslideontimermax)
                    {
                        startadding = false;
                        // Lerp runs from off-left to centre by timer/max; the timer is advanced
                        // after the position is taken, so each frame draws the previous frame's
                        // progress. startadding is held false for the whole slide-on.
                        loadingpos = Vector2.Lerp(endloadingpos, loadingpos, loadingslideontimer / loadingslideontimermax);
                        // Only the Milliseconds component of ElapsedGameTime is used, divided by
                        // 1000 to get seconds; a 16 ms frame adds 0.016.
                        loadingslideontimer += ((float)(gametime.ElapsedGameTime.Milliseconds) / 1000f);
                    }
                    else
                    {
                        // Slide-on complete: the card rests at the centre, startadding is released
                        // and the timer is zeroed so it can time the later slide-off. With
                        // loadingslideon now false and the timer at 0, beenfor below evaluates to
                        // 1, so the resting card is fully opaque.
                        movingloadingscreen = false;
                        loadingslideon = false;
                        startadding = true;
                        loadingslideontimer = 0f;
                    }
                }
                else
                {
                    //Moving loading screen off screen.
                    if(loadingslideontimer < loadingslideontimermax)
                    {
                        // Slide-off interpolates from the centre to past the right edge using the
                        // same timer and maximum.
                        loadingpos = Vector2.Lerp(loadingpos, startloadingpos, loadingslideontimer / loadingslideontimermax);
                        loadingslideontimer += ((float)(gametime.ElapsedGameTime.Milliseconds) / 1000f);
                    }
                    else
                    {
                        // Slide-off complete: the loading screen is switched off and
                        // loadingslideon is set back to true so the next showing slides on again.
                        // The return comes before spritebatch.Begin, so no batch is left open and
                        // nothing is drawn this frame.
                        drawloadingscreen = false;
                        movingloadingscreen = false;
                        loadingslideon = true;
                        loadingslideontimer = 0f;
                        return;
                    }            
                }
            }

            // Text alpha is fixed at 1, so the strings below keep full opacity while the card
            // layers, spinner, tick and lives row fade with beenfor.
            float alpha = 1f;

            spritebatch.Begin();

            // beenfor is the fade multiplier for the card layers: it rises from 0 to 1 during
            // slide-on and falls from 1 to 0 during slide-off; halfway through either slide
            // (timer/max = 0.5) it is 0.5. If the card is not moving while loadingslideon is true
            // and the timer is 0, it is 0.
            float beenfor = loadingslideontimer / loadingslideontimermax;
            if (!loadingslideon)
            {
                beenfor = 1f - loadingslideontimer / loadingslideontimermax;
            }

            // A darker back layer (colour ×0.7) enlarged by bordersize is drawn first, then the
            // main layer in near-full screencolor on top. Multiplying a Color by beenfor scales
            // all four components, which fades the layer.
            spritebatch.Draw(iconbackgroundtexture,new Vector2(loadingpos.X,loadingpos.Y),null,new Color(screencolor.ToVector3()*0.7f)*beenfor,0,new Vector2(62f,62f),new Vector2(imagescalewidth+bordersize,imagescaleheight+bordersize),SpriteEffects.None,0f);
            spritebatch.Draw(tickboxtexture,loadingpos,null,new Color(screencolor.ToVector3()*0.99f)*beenfor,0,new Vector2(62f,62f),new Vector2(imagescalewidth,imagescaleheight),SpriteEffects.None,0f);

            float shadowx = 0.17f;
            float shadowy = 0.7f;

            if (classicmode)
            {
                shadowx = 0.17f;
                shadowy = 0.7f;
            }

            // Two inset shadow layers are stacked 10 px lower, each shrunk by shadowx/shadowy in
            // scale units and tinted darker; for this first one the inner height scale is 525/124
            // − 0.7 ≈ 3.53, about 438 px.
            Vector2 shadowpos = loadingpos;
            shadowpos.Y += 10f;
            spritebatch.Draw(iconbackgroundtexture,new Vector2(shadowpos.X,shadowpos.Y),null,new Color(screencolor.ToVector3()*0.7f)*beenfor,0,new Vector2(62f,62f),new Vector2(imagescalewidth+bordersize-shadowx,imagescaleheight+bordersize-shadowy),SpriteEffects.None,0f);
            spritebatch.Draw(tickboxtexture,shadowpos,null,new Color(screencolor.ToVector3()*0.2f*0.99f)*beenfor,0,new Vector2(62f,62f),new Vector2(imagescalewidth-shadowx,imagescaleheight-shadowy),SpriteEffects.None,0f);

            // Second, smaller inset: in normal mode the height scale is 4.23 − 2.6 ≈ 1.63 (about
            // 203 px); classic mode takes 1.6 off the 425 px card's 3.43, giving about 1.83 (about
            // 227 px).
            shadowx = 0.37f;
            shadowy = 2.6f;

            if (classicmode)
            {
                shadowx = 0.37f;
                shadowy = 1.6f;
            }

            shadowpos = loadingpos;
            shadowpos.Y += 10f;
            spritebatch.Draw(iconbackgroundtexture,new Vector2(shadowpos.X,shadowpos.Y),null,new Color(screencolor.ToVector3()*0.7f)*beenfor,0,new Vector2(62f,62f),new Vector2(imagescalewidth+bordersize-shadowx,imagescaleheight+bordersize-shadowy),SpriteEffects.None,0f);
            spritebatch.Draw(tickboxtexture,shadowpos,null,new Color(new Color(screencolor.ToVector3()*0.4f).ToVector3()*0.99f)*beenfor,0,new Vector2(62f,62f),new Vector2(imagescalewidth-shadowx,imagescaleheight-shadowy),SpriteEffects.None,0f);

            float scaleate = 0.31f;

            Microsoft.Xna.Framework.Vector2 forzero1 = new Microsoft.Xna.Framework.Vector2(0f, 0f);
            Microsoft.Xna.Framework.Vector2 one = new Microsoft.Xna.Framework.Vector2(1f, 1f);

            float mydrawsize = 1.4f;
            bool loadingisntover = false;

            // loadingisntover is true only while the card is sliding off, which switches the
            // spinner to the tick even if nextpuzzleready is still false.
            if (movingloadingscreen && !loadingslideon)
            {
                loadingisntover = true;
            }

            if (!nextpuzzleready && !loadingisntover)
            {
                
                // piecerotation advances 2.4 radians per second of frame time; the spinner is
                // drawn twice at the same angle, the first slightly larger by 0.001 scale and
                // lighter, so it reads as an edge behind the darker copy.
                piecerotation += 2.4f * ((float)gametime.ElapsedGameTime.Milliseconds / 1000f);
            
                spritebatch.Draw(loadingspin, loadingpos, null, new Color(new Color(screencolor.ToVector3()*0.9f).ToVector3()*0.99f)*beenfor, piecerotation, new Vector2(loadingspin.Width / 2, loadingspin.Height / 2), scaleate + 0.001f, SpriteEffects.None, 0.0f);
                spritebatch.Draw(loadingspin, loadingpos, null, new Color(new Color(screencolor.ToVector3()*0.6f).ToVector3()*0.99f)*beenfor, piecerotation, new Vector2(loadingspin.Width / 2, loadingspin.Height / 2), scaleate, SpriteEffects.None, 0.0f);            
            }
            else
            {
                //Draw Finished Tick.
                spritebatch.Draw(ticktexture, loadingpos, null, new Color(new Color(screencolor.ToVector3()*0.7f).ToVector3()*0.99f)*beenfor, 0, new Vector2(ticktexture.Width / 2, ticktexture.Height / 2), 0.8f, SpriteEffects.None, 0.0f);

                string ready = "Ready!!";
                float readyScale = 0.8f;
                Vector2 readyreadpos = loadingpos;
                readyreadpos -= floatingnumberfont.MeasureString(ready) * readyScale / 2f;

            }

            string loadingstring = "Building Next Puzzle!!";

            Vector2 lpos = loadingpos;
            // Centres the heading on the card by subtracting half its measured size at scale 1.4,
            // then lifts it above the middle: 185 px on the shorter classic card, 235 px
            // otherwise.
            lpos -= (floatingnumberfont.MeasureString(loadingstring) * mydrawsize) / 2f;
            if (classicmode)
            {
                lpos.Y -= 185f;
            }
            else
            {
                lpos.Y -= 235f;
            }

            spritebatch.DrawString(floatingnumberfont, loadingstring, lpos + one, new Color(0, 0, 0) * alpha, 0, forzero1, mydrawsize, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, loadingstring,lpos,new Color(255,255,255)*alpha, 0, forzero1, mydrawsize, SpriteEffects.None, 0);

            mydrawsize = 1f;

            // wantedlevel is shown one-based, so a wantedlevel of 0 displays "Level: 1".
            string levelstring = "Level: " + (wantedlevel + 1).ToString();

            Vector2 levelpos = loadingpos;
            // The level text is centred on the card, moved 125 px down and then 190 px left;
            // nextthingypos keeps that row's Y so the play time can share the row.
            levelpos.X -= (floatingnumberfont.MeasureString(levelstring).X*mydrawsize) / 2f;
            levelpos.Y += 125f;

            levelpos.X -= 190f;
            float nextthingypos = levelpos.Y;

            // Level, play time, total score and the lives row are drawn only outside classic mode.
            if (!classicmode)
            {
                spritebatch.DrawString(floatingnumberfont, levelstring, levelpos + one, new Color(0, 0, 0) * alpha, 0, forzero1, mydrawsize, SpriteEffects.None, 0);
                spritebatch.DrawString(floatingnumberfont, levelstring,levelpos,new Color(255,255,255)*alpha, 0, forzero1, mydrawsize, SpriteEffects.None, 0);
                // startingtime is indexed by wantedlevel, so the array needs an entry for the
                // level being loaded. Minutes and seconds are zero-padded but milliseconds are
                // not: 65.5 seconds shows as "PlayTime: 01:05:500".
                TimeSpan t = TimeSpan.FromSeconds(startingtime[wantedlevel]);
                levelstring = "PlayTime: " + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00") + ":" +  t.Milliseconds.ToString();

                levelpos = loadingpos;
                levelpos.Y = nextthingypos;
                levelpos.X += 230f;
                // Subtracting the full measured width right-aligns the play time so its end sits
                // 230 px right of the card centre.
                levelpos.X -= (floatingnumberfont.MeasureString(levelstring).X * mydrawsize);
                spritebatch.DrawString(floatingnumberfont, levelstring, levelpos + one, new Color(0, 0, 0) * alpha, 0, forzero1, mydrawsize, SpriteEffects.None, 0);
                spritebatch.DrawString(floatingnumberfont, levelstring,levelpos,new Color(255,255,255)*alpha, 0, forzero1, mydrawsize, SpriteEffects.None, 0);

                // Format "0" rounds the score to a whole number; the line is centred 228 px below
                // the card centre.
                levelstring = "Total Score: " + totalscore.ToString("0");

                levelpos = loadingpos;            
                levelpos.Y += 228f;
                levelpos.X -= (floatingnumberfont.MeasureString(levelstring).X * mydrawsize) / 2f;
                spritebatch.DrawString(floatingnumberfont, levelstring, levelpos + one, new Color(0, 0, 0) * alpha, 0, forzero1, mydrawsize, SpriteEffects.None, 0);
                spritebatch.DrawString(floatingnumberfont, levelstring,levelpos,new Color(255,255,255)*alpha, 0, forzero1, mydrawsize, SpriteEffects.None, 0);
            }

            // mydrawsize is still 1 here. The title is left-aligned 270 px left of centre and 190
            // px up in normal mode; classic mode instead centres it 150 px above the middle.
            levelstring = "Title: " + nextimagetitle;
            levelpos = loadingpos;          
            levelpos.X -= 270f;

            if (!classicmode)
            {
                levelpos.Y -= 190f;
            }
            else
            {
                levelpos.Y -= 150f;
                levelpos.X = loadingpos.X;
                levelpos.X -= (floatingnumberfont.MeasureString(levelstring).X * mydrawsize) / 2f;
            }

            spritebatch.DrawString(floatingnumberfont, levelstring,levelpos + one, new Color(0, 0, 0) * alpha, 0, forzero1, mydrawsize, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, levelstring,levelpos,new Color(255,255,255)*alpha, 0, forzero1, mydrawsize, SpriteEffects.None, 0);

            levelstring = "Artist: " + nextimageartist;

            // In normal mode the artist goes 40 px under the title; in classic mode 285 px is
            // added to the title's −150, so it is centred 135 px below the middle.
            if (!classicmode)
            {
                levelpos.Y += 40f;
            }
            else
            {
                levelpos.Y += 285f;
                levelpos.X = loadingpos.X;
                levelpos.X -= (floatingnumberfont.MeasureString(levelstring).X * mydrawsize) / 2f;
            }

            spritebatch.DrawString(floatingnumberfont, levelstring, levelpos + one, new Color(0, 0, 0) * alpha, 0, forzero1, mydrawsize, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, levelstring, levelpos, new Color(255, 255, 255) * alpha, 0, forzero1, mydrawsize, SpriteEffects.None, 0);

            // Each life box is 40 px wide, the outer box centres sit gap (140 px) in from the card
            // edges, and the width left over is split evenly between boxes. With a 600 px card and
            // three lives: totaled = 600 − 120 − 240 = 240, betweengapsize = 120, and the boxes
            // are centred at −160, 0 and +160 from the card centre.
            float tickboxsize = 40f;
            float tickboxscale = tickboxsize / 124f;
            float gap = 140f;
            float totaled = imagewidth;
            totaled -= tickboxsize * totallives;
            totaled -= ((gap * 2f) - tickboxsize);


            // With totallives of 1 this divides by zero in float arithmetic, but the loop draws
            // its single box before the resulting step would be used.
            float betweengapsize = totaled / (totallives - 1);

            Vector2 tickboxpos = loadingpos;
            tickboxpos.X -= imagewidth / 2f;
            tickboxpos.X += gap;

            tickboxpos.Y += 190f;

            int truelives = lives;
            srunkhearttimermax = 1f;
            // Each slot gets a background and a darker inset box, then an icon: slots below the
            // current lives count show a heart, the remaining slots a green skull.
            if (!classicmode)
            {
                // heartscale follows arrowpulseamount, so both heart and skull icons grow and
                // shrink with that value.
                float heartscale = 0.091f * arrowpulseamount;
                for (int i = 0; i < totallives; i++)
                {
                    spritebatch.Draw(iconbackgroundtexture, tickboxpos, null, new Color(screencolor.ToVector3() * 0.99f) * beenfor, 0, new Vector2(62f, 62f), tickboxscale + 0.02f, SpriteEffects.None, 0f);

                    spritebatch.Draw(tickboxtexture, tickboxpos, null, new Color(screencolor.ToVector3() * 0.4f * 0.99f) * beenfor, 0, new Vector2(62f, 62f), tickboxscale, SpriteEffects.None, 0f);
                                          
                    // If lives exceeds totallives, only totallives hearts appear; if lives is 0 or
                    // less, every slot shows a skull.
                    if (i < truelives)
                    {
                        spritebatch.Draw(hearttexture, tickboxpos, null, new Color(new Color(255,255,255).ToVector3()*0.99f)*beenfor, 0, new Vector2(skullandcrossbones.Height / 2, skullandcrossbones.Width / 2), heartscale, SpriteEffects.None, 0f);
                    }
                    else
                    {
                        spritebatch.Draw(skullandcrossbones, tickboxpos, null, new Color(Color.LawnGreen.ToVector3()*0.99f)*beenfor, 0, new Vector2(skullandcrossbones.Height / 2, skullandcrossbones.Width / 2), heartscale, SpriteEffects.None, 0f);
                    }

                    tickboxpos.X += betweengapsize + tickboxsize;
                }
            }

            if (nextpuzzleready)
            {           
                // playedping latches on the first ready frame so the sonarping cue plays once
                // instead of every frame; nothing in this method clears it.
                if (drawloadingscreen && !playedping)
                {
                    playedping = true;
                    soundBank.PlayCue("sonarping");
                }

                float mydrawsize2 = 0.8f;
                loadingpos.X = loadingpos.X;

                // The prompt goes below the card (270 px normally, 220 px on the shorter classic
                // card) and is centred at scale 0.8; loadingpos is reused for it because the card
                // has already been drawn.
                if (!classicmode)
                {
                    loadingpos.Y = loadingpos.Y + 270;
                }
                else
                {
                    loadingpos.Y = loadingpos.Y + 220;
                }
                string message = "Press A To Continue";
                loadingpos.X -= floatingnumberfont.MeasureString(message).X * mydrawsize2 / 2f;

                spritebatch.DrawString(floatingnumberfont, message, loadingpos + one, Color.Black * alpha, 0, forzero1, mydrawsize2, SpriteEffects.None, 0);
                spritebatch.DrawString(floatingnumberfont, message, loadingpos, Color.White * alpha, 0, forzero1, mydrawsize2, SpriteEffects.None, 0);


                //Draw Button Icon.
                Vector2 buttonpos = loadingpos;
                buttonpos.X += 70f;
                buttonpos.Y -= 0f;
                // The A icon sits 70 px right of the prompt's left edge and fades with
                // TransitionAlpha read as 0–255, not with beenfor.
                spritebatch.Draw(buttonATexture, buttonpos, null, new Color(255, 255, 255) * (TransitionAlpha / 255f), 0, new Vector2(0, 0), 0.4f, SpriteEffects.None, 0);
            }

            spritebatch.End();
        }  

        /// <summary>
        /// Draws the classic-mode completion card with time taken, piece count and an A/B prompt,
        /// using the same slide-on, rest and slide-off cycle as the loading card but driven by
        /// movinggameoverscreen, slideon and gameoverslideontimer.
        /// </summary>
        private void drawclassicgameover(GameTime gametime)
        {
            if (fadeboardintimer > 0)
            {
                // fadeboardintimer counts down by frame seconds on each call; once it reaches zero
                // or below it is clamped to exactly 0.
                fadeboardintimer -= (gametime.ElapsedGameTime.Milliseconds / 1000f);
            }
            else
            {
                fadeboardintimer = 0f;
            }

            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            Vector2 endgameoverscreenpos = new Vector2(-500, graphics.PreferredBackBufferHeight / 2f);
            Vector2 startgameoverscreenpos = new Vector2((float)(graphics.PreferredBackBufferWidth + 500), graphics.PreferredBackBufferHeight / 2f);

            // A smaller 500×295 card with a thinner 0.02 border.
            float imagewidth = 500f;
            float imageheight = 295f;

            float imagescalewidth = imagewidth / 124f;
            float bordersize = 0.02f;
            float imagescaleheight = imageheight / 124f;

            Vector2 gameoverpos = new Vector2(graphics.PreferredBackBufferWidth / 2f, graphics.PreferredBackBufferHeight / 2f);
            if (movinggameoverscreen)
            {
                if (slideon)
                {
                    //Moving gameoverscreen onto screen.
                    if (gameoverslideontimer < gameoverslideontimermax)
                    {
                        startadding = false;
                        // As with the loading card, the position uses the timer value from before
                        // this frame's increment.
                        gameoverpos = Vector2.Lerp(endgameoverscreenpos, gameoverpos, gameoverslideontimer / gameoverslideontimermax);
                        gameoverslideontimer += ((float)(gametime.ElapsedGameTime.Milliseconds) / 1000f);
                    }
                    else
                    {
                        movinggameoverscreen = false;
                        slideon = false;
                        startadding = true;
                        gameoverslideontimer = 0f;
                    }
                }
                else
                {
                    //Moving Gameover Screen Off Screen.
                    if (gameoverslideontimer < gameoverslideontimermax)
                    {
                        // Unlike the loading card, startadding is also held false during the
                        // slide-off.
                        startadding = false;
                        gameoverpos = Vector2.Lerp(gameoverpos, startgameoverscreenpos, gameoverslideontimer / gameoverslideontimermax);
                        gameoverslideontimer += ((float)(gametime.ElapsedGameTime.Milliseconds) / 1000f);
                    }
                    else
                    {
                        // Slide-off complete: the game-over screen is hidden and slideon is left
                        // false, whereas the loading card resets its own flag to true; the return
                        // comes before Begin, so no batch is opened.
                        showgameoverscreen = false;
                        movinggameoverscreen = false;
                        slideon = false;
                        startadding = true;
                        gameoverslideontimer = 0f;
                        return;
                    }
                }       
            }

            float alpha = 1f;

            spritebatch.Begin();

            // gameoveralpha follows the same 0→1 then 1→0 pattern as beenfor, but it is placed in
            // the W component of a Vector4 that is then multiplied by 0.7 or 0.99, so colour and
            // alpha are both scaled; at rest the back layer's alpha is 0.7.
            float gameoveralpha = gameoverslideontimer / gameoverslideontimermax;
            if (!slideon)
            {
                gameoveralpha = 1f - (gameoverslideontimer / gameoverslideontimermax);
            }

            spritebatch.Draw(iconbackgroundtexture, new Vector2(gameoverpos.X, gameoverpos.Y), null, new Color(new Vector4(screencolor.ToVector3(),gameoveralpha) * 0.7f), 0, new Vector2(62f, 62f), new Vector2(imagescalewidth + bordersize, imagescaleheight + bordersize), SpriteEffects.None, 0f);
            spritebatch.Draw(tickboxtexture, gameoverpos, null, new Color(new Vector4(screencolor.ToVector3(), gameoveralpha) * 0.99f), 0, new Vector2(62f, 62f), new Vector2(imagescalewidth, imagescaleheight), SpriteEffects.None, 0f);

            float shadowx = 0.2f;
            float shadowy = 1f;

            Vector2 shadowpos = gameoverpos;
            shadowpos.Y += 10f;
            spritebatch.Draw(iconbackgroundtexture, new Vector2(shadowpos.X, shadowpos.Y), null, new Color(new Vector4(screencolor.ToVector3(), gameoveralpha) * 0.7f), 0, new Vector2(62f, 62f), new Vector2(imagescalewidth + bordersize - shadowx, imagescaleheight + bordersize - shadowy), SpriteEffects.None, 0f);
            // A single inset shadow layer 10 px lower, shrunk by 0.2 and 1 in scale units: 295/124
            // − 1 ≈ 1.38, about 171 px tall.
            spritebatch.Draw(tickboxtexture, shadowpos, null, new Color(new Vector4(screencolor.ToVector3()*0.2f, gameoveralpha) * 0.99f), 0, new Vector2(62f, 62f), new Vector2(imagescalewidth - shadowx, imagescaleheight - shadowy), SpriteEffects.None, 0f);

            float mydrawsize = 1.5f;

            // The heading is placed 40 px below the card's top edge, 295/2 − 40 = 107.5 px above
            // centre, then centred on that point at scale 1.5.
            Vector2 tempos = gameoverpos - new Vector2(0,(imageheight/2f)-40f);
            string gameover = "Puzzle Complete!!";
            tempos -= floatingnumberfont.MeasureString(gameover) * mydrawsize / 2f;

            Vector2 forzero1 = new Vector2(0f, 0f);
            Vector2 one = new Vector2(1f, 1f);

            // The float Color constructor clamps components to 0–1, so 255f yields white; alpha is
            // fixed at 1, so the text does not fade with the card.
            spritebatch.DrawString(floatingnumberfont, gameover,tempos+one,new Color(0f, 0f, 0f, alpha), 0, forzero1, mydrawsize, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, gameover, tempos, new Color(255f, 255f, 255f, alpha), 0, forzero1, mydrawsize, SpriteEffects.None, 0);

            // Hours, minutes and seconds are zero-padded; 3725 seconds shows as "Time Taken:
            // 01:02:05".
            TimeSpan t = TimeSpan.FromSeconds(totalplaytime);
            mydrawsize = 1.3f;
            tempos = gameoverpos;
            tempos.Y = tempos.Y - 20f;
            gameover = "Time Taken: " + t.Hours.ToString("00")+":"+t.Minutes.ToString("00")+":"+t.Seconds.ToString("00");
            tempos -= floatingnumberfont.MeasureString(gameover) * mydrawsize / 2f;
            spritebatch.DrawString(floatingnumberfont, gameover,tempos+one,new Color(0f, 0f, 0f, alpha), 0, forzero1, mydrawsize, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, gameover,tempos,new Color(255f, 255f, 255f,alpha), 0, forzero1, mydrawsize, SpriteEffects.None, 0);


            // X is reset to the centre, but Y carries on from tempos, which already had half the
            // previous line's height subtracted, so each gap includes that offset on top of the 80
            // px.
            tempos.X = gameoverpos.X;
            tempos.Y = tempos.Y + 80f;
            // The piece count is the product of the grid dimensions; an 8 by 6 grid gives 48.
            gameover = "Number of Pieces: " + (numberofxpieces * numberofypieces).ToString();
            tempos -= floatingnumberfont.MeasureString(gameover) * mydrawsize / 2f;
            spritebatch.DrawString(floatingnumberfont, gameover, tempos + one, new Color(0f, 0f, 0f, alpha), 0, forzero1, mydrawsize, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, gameover, tempos, new Color(255f, 255f, 255f, alpha), 0, forzero1, mydrawsize, SpriteEffects.None, 0);


            // The prompt goes a further 160 px down at scale 0.9.
            tempos.X = gameoverpos.X;
            tempos.Y = tempos.Y + 160f;

            mydrawsize = 0.9f;
            gameover = "Press A for New Puzzle: B to Quit";
            tempos -= floatingnumberfont.MeasureString(gameover) * mydrawsize / 2f;
            spritebatch.DrawString(floatingnumberfont, gameover, tempos + one, new Color(0f, 0f, 0f, alpha), 0, forzero1, mydrawsize, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, gameover, tempos, new Color(255f, 255f, 255f, alpha), 0, forzero1, mydrawsize, SpriteEffects.None, 0);


            //Draw Button Icon.
            Vector2 buttonpos = tempos;
            // The button icons are offset from the prompt's left edge: A 80 px in, B a further 235
            // px. Both take TransitionAlpha through the int Color constructor, which expects
            // 0–255.
            buttonpos.X += 80f;
            buttonpos.Y -= 0f;
            spritebatch.Draw(buttonATexture, buttonpos, null, new Color(255,255,255,(int)TransitionAlpha), 0, new Vector2(0, 0), 0.4f, SpriteEffects.None, 0);

            buttonpos.X += 235f;
            buttonpos.Y -= 0f;
            spritebatch.Draw(buttonBTexture, buttonpos, null, new Color(255, 255, 255, (int)TransitionAlpha), 0, new Vector2(0, 0), 0.4f, SpriteEffects.None, 0);

            spritebatch.End();
        }
        #endregion
    }
}
