#region Using Statemnets
using System;
using System.Linq;
#if XBOX_FULL_VERSION
using Microsoft.Advertising.Xbox;
#endif
#if WINDOWS_COMMUNITY
using Microsoft.Advertising.Mobile.Xna;
#endif
#if WINDOWS_PHONE_PAID
using Microsoft.Advertising.Mobile.Xna;
#endif
#if WINDOWS_PHONE_TRIAL
using Microsoft.Advertising.Mobile.Xna;
#endif
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


#endregion
namespace ExtreameJigsawMadness.jigscreens
{
    public partial class jigsawplayscreen:jigsawbasescreen

    {
        
        void drawgameoverscreen(GameTime gametime)
        {
            
             // ok first enable fading in of the board
            if (fadeboardintimer > 0)
            {
                fadeboardintimer -= (float)gametime.ElapsedGameTime.Milliseconds / 1000.0f;
            }
            else
            {
                fadeboardintimer = 0;
            }
            // what is the position of the banner 
            Vector2 startingpoint = new Vector2(-500, graphics.PreferredBackBufferHeight/2f);
            Vector2 endpoint = new Vector2(graphics.PreferredBackBufferWidth+500, (graphics.PreferredBackBufferHeight/2f));
            // dimentions of the gameover screen
            float bwidth = 800;
            float bheight = 565;
            float scaleamountwidth = bwidth/124.0f;
            float addtionaloffset = 0.02f;
            
                        //pretty much the amount of the tiles height raviees from our scale of the selection box at 124
                        //anything else will cause trouble.
            float scaleamountheigh = bheight/124.0f;
            Vector2 currentpostion = new Vector2(graphics.PreferredBackBufferWidth/2f, graphics.PreferredBackBufferHeight/2f);

            if (movinggameoverscreen)
            {
                if (slideon)
                {
                    if (gameoverslideontimer < gameoverslideontimermax)
                    {
                        startadding = false;
                        // lerp the position of the board
                        currentpostion = Vector2.Lerp(startingpoint,
                                                      currentpostion,
                                                      gameoverslideontimer/gameoverslideontimermax);
                        gameoverslideontimer += (float) gametime.ElapsedGameTime.Milliseconds/1000.0f;
                    }
                    else
                    {
                        movinggameoverscreen = false;
                        slideon = false;
                        
                        startadding = true;
                        gameoverslideontimer = 0;
                    }
                }
                else
                {
                    
                    if (gameoverslideontimer < gameoverslideontimermax)
                    {
                        startadding = false;

                        // lerp the position of the board
                        currentpostion = Vector2.Lerp(currentpostion,
                                                      endpoint,
                                                      gameoverslideontimer/gameoverslideontimermax);
                        gameoverslideontimer += (float) gametime.ElapsedGameTime.Milliseconds/1000.0f;
                    }
                    else
                    {
                        showgameoverscreen = false;
                        movinggameoverscreen = false;
                        slideon = false;
                        startadding = true;
                        gameoverslideontimer = 0;

                        return;
                    }
                }
            }

            // first we need to draw outer hexagon which is the box
            float hudfloat = 1f;

            
            // ok first draw the board
            spritebatch.Begin();
            float zoom = (float)gameoverslideontimer / gameoverslideontimermax;
            if (!slideon)
            {
                zoom = 1 - ((float)gameoverslideontimer / gameoverslideontimermax);
            }
            spritebatch.Draw(iconbackgroundtexture, new Vector2(currentpostion.X,
                currentpostion.Y),
                null, new Color(screencolor.ToVector3() * 0.7f)*zoom, 0, new Vector2(62, 62), new Vector2(scaleamountwidth + addtionaloffset, scaleamountheigh + addtionaloffset), SpriteEffects.None, 0);
            spritebatch.Draw(tickboxtexture, new Vector2(currentpostion.X,
                                                         currentpostion.Y),
                             null, new Color(screencolor.ToVector3() * 0.99f) * zoom, 0, new Vector2(62, 62),
                             new Vector2(scaleamountwidth, scaleamountheigh), SpriteEffects.None, 0);

            float smalleramount = 0.2f;
            float smalleramount2 = 1f;
            Vector2 currentpostion2 = currentpostion;
            currentpostion2.Y += 10;
            spritebatch.Draw(iconbackgroundtexture, new Vector2(currentpostion2.X,
                currentpostion2.Y),
                null, new Color(screencolor.ToVector3() * 0.7f) * zoom, 0, new Vector2(62, 62), new Vector2(scaleamountwidth + addtionaloffset- smalleramount, scaleamountheigh + addtionaloffset- smalleramount2), SpriteEffects.None, 0);
            spritebatch.Draw(tickboxtexture, new Vector2(currentpostion2.X,
                                                         currentpostion2.Y),
                             null, new Color(new Color(screencolor.ToVector3() * 0.2f).ToVector4() * 0.99f) * zoom, 0, new Vector2(62, 62),
                             new Vector2(scaleamountwidth - smalleramount, scaleamountheigh - smalleramount2), SpriteEffects.None, 0);

            spritebatch.End();


            // we want to draw from a position we reference to the current drawlocation
            float zoomamount = 1.5f;
            spritebatch.Begin();

            // yah show the game over text
            Vector2 toptextlocation = currentpostion - new Vector2(0, (bheight/2.0f) - 40); /// for easier text handling
            Vector2 oldtoptextlocation = toptextlocation;
            string texttodisplay = "Puzzle " + numberofpuzzelscompleted + " Complete!!";
            if (!playerwon)
            {
                texttodisplay = "Puzzle "+numberofpuzzelscompleted + " Failed!!";
            }
            toptextlocation -= floatingnumberfont.MeasureString(texttodisplay) * zoomamount / 2.0f;

            Vector2 origeonzero = new Vector2(0.0f, 0.0f);
            Vector2 shadowoff = new Vector2(1.0f, 1.0f);


            spritebatch.DrawString(floatingnumberfont, texttodisplay, toptextlocation + shadowoff,
                               new Color(0, 0, 0)*hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);

            spritebatch.DrawString(floatingnumberfont, texttodisplay, toptextlocation,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);




            // yah show the game hearts or why not draws the lives percentage.
            
            toptextlocation = currentpostion - new Vector2(bwidth/2.0f-20, (bheight/2.0f) - 110); /// for easier text handling
            zoomamount = 1.1f;
            oldtoptextlocation = toptextlocation;            
            // we just need to draw all the hearts
            // the amount of the tiles width derives from our scale of the filled box at 124
            // we just need to know the amount of spaces there could be
            float widthofbar = 40; // same scale as the bar we need to fill 
            float tickboxscalerewquire = widthofbar / 124.0f;
            float gaptoedgeofbar = 150; // how much gap to get it to the middle
            float amountthatwehave = bwidth - widthofbar* totallives - ((gaptoedgeofbar*2)-widthofbar);
            float amountpertick = amountthatwehave / (totallives-1);
            


            toptextlocation = currentpostion - new Vector2(bwidth / 2.0f, (bheight / 2.0f) - 120); /// for easier text handling
            toptextlocation.X += gaptoedgeofbar;
            toptextlocation.Y = oldtoptextlocation.Y;



            int realcurentlives = lives;
            srunkhearttimermax = 1.0f;
            
            if (!lostlife)
            {
                srunkheart = true;
            }
            // we need to make a statement that means the lifes are updated
            if (startadding)
            {
                if (lostlife)
                {
                    // ok what happens 2 things
                    if (srunkheart)
                    {
                        if (drainxp)
                        {
                            // draing the xp down inthe bottom base on this amont roughtlyt
                            if (startingxpamountdrain > drainxptarget)
                            {
                                startingxpamountdrain -= XPaddlevel[xpbardrawlevel]*(float)gametime.ElapsedGameTime.Milliseconds/1000.0f;
                                //check to see if we should delvele
                                if (xpbardrawlevel>0)
                                {
                                    if (startingxpamountdrain < XPneeded[xpbardrawlevel-1])
                                    {
                                        // ok we need to drain a level lost sound plays
                                        soundBank.PlayCue("boo");
                                        slidindtext messageslidin = new slidindtext(0.8f, 1.3f, 1.8f, "Level Lost!!!!", spritebatch, floatingnumberfont, messagebackgroundtexture, messageboxlefttexture, messageboxrighttexture, this);
                                        floatingslidindtext.Add(messageslidin);
                                        // ok we need to drain the bar now color change drain level works
                                        colorchanged =true;
                                        colorchangetimer =0;
                                        oldcolor = currentcolor;
                                        xpbardrawlevel--;
                                        currentcolor = levelcolors[xpbardrawlevel];
                                        newcolor = levelcolors[xpbardrawlevel];

                                    }

                                }

                                displaycurrentxp = startingxpamountdrain;
                            }
                            else
                            {
                                startingxpamountdrain = drainxptarget;
                                displaycurrentxp = startingxpamountdrain;
                                drainxp = false;
                            }

                        }
                        
                        
                    }
                    else
                    {
                        // ok we are wasting a life
                        displaycurrentxp = startingxpamountdrain;
                        if (srunkhearttimer < srunkhearttimermax)
                        {
                            srunkhearttimer += (float) gametime.ElapsedGameTime.Milliseconds/1000.0f;
                        }
                        else
                        {
                            // ok make heart vanish
                            srunkheart = true;
                            srunkhearttimer = 0;
                            soundBank.PlayCue("spooky");
                        }

                    }


                }


            }

           
            float skullsizeadjust = 0.091f * arrowpulseamount;
            for (int hearts = 0; hearts < totallives; hearts++)
            {
               
                spritebatch.Draw(iconbackgroundtexture, new Vector2(toptextlocation.X,
                                                 toptextlocation.Y),
                                 null, new Color(screencolor.ToVector3() * 0.99f) * zoom, 0,
                                 new Vector2(62, 62),
                                 tickboxscalerewquire + addtionaloffset, SpriteEffects.None, 0);
                spritebatch.Draw(tickboxtexture, new Vector2(toptextlocation.X,
                                 toptextlocation.Y),
                                 null, new Color(screencolor.ToVector3() * 0.4f * 0.99f) * zoom, 0,
                                 new Vector2(62, 62),
                                 tickboxscalerewquire, SpriteEffects.None, 0);
                // now we redraw the heart / skull and c.
                // right here is the amount remiaing
                if (hearts < realcurentlives)
                {
                    
                        spritebatch.Draw(hearttexture, new Vector2(toptextlocation.X,
                                         toptextlocation.Y),
                                         null, new Color(Color.White.ToVector3() * 0.99f) * zoom, 0,
                                         new Vector2(skullandcrossbones.Height/2, skullandcrossbones.Width/2),
                                         skullsizeadjust, SpriteEffects.None, 0);

                }
                else if (hearts == realcurentlives)
                {
                    
                    // damm we either hae lost a life or this is the remaianing life
                    if (lostlife)
                    {
                        if (!srunkheart)
                        {
                            // yeah we still havnt lost, this is our hearts lining up for the loss
                            spritebatch.Draw(hearttexture, new Vector2(toptextlocation.X,
                                                                       toptextlocation.Y),
                                             null,
                                             new Color(Color.White.ToVector3() * 0.99f) * zoom, 3.1f*(srunkhearttimer/srunkhearttimermax),
                                             new Vector2(skullandcrossbones.Height/2,
                                                         skullandcrossbones.Width/2),
                                             skullsizeadjust*(1-srunkhearttimer/srunkhearttimermax), SpriteEffects.None, 0);
                        }
                        else
                        {
                            spritebatch.Draw(skullandcrossbones, new Vector2(toptextlocation.X,
                                                                 toptextlocation.Y),
                                   null,
                                   new Color(Color.LawnGreen.ToVector3() * 0.99f) * zoom, 0,
                                   new Vector2(skullandcrossbones.Height/2, skullandcrossbones.Width/2),
                                   skullsizeadjust, SpriteEffects.None, 0);
                        }
                    }
                
                else
                        {
                            spritebatch.Draw(skullandcrossbones, new Vector2(toptextlocation.X,
                                   toptextlocation.Y),
                                   null,
                                   new Color(Color.LawnGreen.ToVector3() * 0.99f) * zoom, 0,
                                   new Vector2(skullandcrossbones.Height/2, skullandcrossbones.Width/2),
                                   skullsizeadjust, SpriteEffects.None, 0);
                        }

                }
                else
                {
                    // this life has already been lost
                    spritebatch.Draw(skullandcrossbones, new Vector2(toptextlocation.X,
                                           toptextlocation.Y),
                                     null,
                                     new Color(Color.LawnGreen.ToVector3() * 0.99f) * zoom, 0,
                                     new Vector2(skullandcrossbones.Height/2, skullandcrossbones.Width/2),
                                     skullsizeadjust, SpriteEffects.None, 0);


                }

                toptextlocation.X += (amountpertick + widthofbar);
                
                
            }


            // the text rows start below the lives
            toptextlocation = oldtoptextlocation;
            toptextlocation.X += 20;
            toptextlocation.Y += 70;
            Vector2 oldtoptextlocation2 = toptextlocation;
            // start of second bar
            toptextlocation.X = (currentpostion.X) - 260;
            // all good in the game lets draw the scoring meter
            float tickboxscalerewquire2 = 44/124.0f;

            float leftright = 12;// how much distnace gap from top and edge of box first 2 boxes and last are the same
            float boxheight = 44;

            float meterwidthscale = 1.8f;
            // draw left hand boxes
            for (int tick = 0; tick < 4; tick ++)
            {
                spritebatch.Draw(iconbackgroundtexture, new Vector2(toptextlocation.X,
                                                 toptextlocation.Y),
                                 null, new Color(screencolor.ToVector3() * 0.7f) * zoom, 0,
                                 new Vector2(62, 62),
                                 new Vector2(meterwidthscale + addtionaloffset, tickboxscalerewquire2 + addtionaloffset), SpriteEffects.None, 0);
                spritebatch.Draw(tickboxtexture, new Vector2(toptextlocation.X,
                                 toptextlocation.Y),
                                 null, new Color(screencolor.ToVector3() * 0.4f*0.99f) * zoom, 0,
                                 new Vector2(62, 62),
                                 new Vector2(meterwidthscale, tickboxscalerewquire2), SpriteEffects.None, 0);
                toptextlocation.Y +=( boxheight + leftright);
            }
            toptextlocation.Y = oldtoptextlocation2.Y;
            toptextlocation.X += 228;
            meterwidthscale = 1.7f;
            for (int tick = 0; tick < 4; tick++)
            {
                spritebatch.Draw(iconbackgroundtexture, new Vector2(toptextlocation.X,
                                 toptextlocation.Y),
                                 null, new Color(screencolor.ToVector3() * 0.7f) * zoom, 0,
                                 new Vector2(62, 62),
                                 new Vector2(meterwidthscale + addtionaloffset, tickboxscalerewquire2 + addtionaloffset), SpriteEffects.None, 0);
                spritebatch.Draw(tickboxtexture, new Vector2(toptextlocation.X,
                                 toptextlocation.Y),
                                 null, new Color(screencolor.ToVector3() * 0.4f * 0.99f) * zoom, 0,
                                 new Vector2(62, 62),
                                 new Vector2(meterwidthscale, tickboxscalerewquire2), SpriteEffects.None, 0);
                toptextlocation.Y += (boxheight + leftright);
            }
            toptextlocation.Y = oldtoptextlocation2.Y;
            toptextlocation.X += 232;
            meterwidthscale = 1.9f;
            for (int tick = 0; tick < 3; tick ++)
            {
                spritebatch.Draw(iconbackgroundtexture, new Vector2(toptextlocation.X,
                                 toptextlocation.Y),
                                 null, new Color(screencolor.ToVector3() * 0.7f) * zoom, 0,
                                 new Vector2(62, 62),
                                 new Vector2(meterwidthscale + addtionaloffset, tickboxscalerewquire2 + addtionaloffset), SpriteEffects.None, 0);
                spritebatch.Draw(tickboxtexture, new Vector2(toptextlocation.X,
                                 toptextlocation.Y),
                                 null, new Color(screencolor.ToVector3() * 0.4f * 0.99f) * zoom, 0,
                                 new Vector2(62, 62),
                                 new Vector2(meterwidthscale, tickboxscalerewquire2), SpriteEffects.None, 0);
                toptextlocation.Y += (boxheight + leftright);
            }


            //now the star boxes on the right
            toptextlocation = oldtoptextlocation2;
            toptextlocation.X = currentpostion.X + 350;
            meterwidthscale = 0.35f;
            for (int tick = 0; tick < 3; tick++)
            {
                spritebatch.Draw(iconbackgroundtexture, new Vector2(toptextlocation.X,
                                 toptextlocation.Y),
                                 null, new Color(screencolor.ToVector3() * 0.7f) * zoom, 0,
                                 new Vector2(62, 62),
                                 meterwidthscale + addtionaloffset, SpriteEffects.None, 0);
                spritebatch.Draw(tickboxtexture, new Vector2(toptextlocation.X,
                                 toptextlocation.Y),
                                 null, new Color(screencolor.ToVector3() * 0.4f * 0.99f) * zoom, 0,
                                 new Vector2(62, 62),
                                 meterwidthscale, SpriteEffects.None, 0);
                toptextlocation.Y += (boxheight + leftright);
            }
            // now we start adding for original score and final multipplier
            if (startadding)
            {
                if (srunkheart)
                {
                    if (!drainxp)
                    {
                        if (!addscoretolevelscore)
                        {
                            if (gameoverdisplayscore < totalcombinedscore)
                            {
                                // the add score cue keeps playing while the number counts up
                                if (addscorecue == null)
                                {
                                    addscorecue = soundBank.GetCue("addscore");
                                    addscorecue.Play();
                                }
                                else if(!addscorecue.IsPlaying)
                                {
                                    addscorecue = null;
                                }

                                //this means that thenumber will be consitient so the more xp made the more determined by delta time
                                gameoverdisplayscore += scorealllevel[levelmoveamounts] * ((float)gametime.ElapsedGameTime.Milliseconds / 1000.0f);

                                // draw the muliplied score
                                drawmultipliedscore = gameoverdisplayscore; // just add it to multipled directly for net.
                                displayxptoadd = MathHelper.Lerp(0, xpafterscore, gameoverdisplayscore / totalcombinedscore);
                                if (displayxptoadd > xpafterscore)
                                {
                                    displayxptoadd = xpafterscore;
                                }

                            }
                            else
                            {
                                if (addscorecue != null)
                                {
                                    addscorecue.Stop(AudioStopOptions.Immediate);
                                }
                                startadding = false;
                                startaddingtimer = 0;
                                addscoretolevelscore = true;
                                gameoverdisplayscore = totalcombinedscore;
                                drawmultipliedscore = gameoverdisplayscore;
                                if (!addedscorestar)
                                {
                                    soundBank.PlayCue("notready");
                                }
                                addedscorestar = true;

                            }
                        }
                    }



                }


            }


            string scoretext = "Score";
            toptextlocation = oldtoptextlocation2; // reset to top left of bar
            toptextlocation.Y -= floatingnumberfont.MeasureString(scoretext).Y * zoomamount / 2.0f;

            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);

            
            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation,
                               new Color(250, 250, 250) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            int offsetfornumbers= 325;

            
            string scoretext2 = gameoverdisplayscore.ToString("0");
            Vector2 toptextlocation2 = new Vector2();
           toptextlocation2  =  toptextlocation;
           toptextlocation2.X+= offsetfornumbers;
           toptextlocation2.X-= floatingnumberfont.MeasureString(scoretext2).X*zoomamount /2.0f;
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2 + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2 ,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);

           
           toptextlocation2 =  toptextlocation;
           toptextlocation2.X+= 450;
            // now for the par score
           scoretext2 = "Par : " ;
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2 + shadowoff,
           new Color(0, 0, 0) * hudfloat, 0, origeonzero,
           zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            int offsetfornumbers2 = 155;

            
            scoretext2 = scorepar[currentlevel].ToString();
            
            Vector2 toptextlocation3 = new Vector2();
            toptextlocation3 = toptextlocation2;
            toptextlocation3.X += offsetfornumbers2;
            toptextlocation3.X -= floatingnumberfont.MeasureString(scoretext2).X * zoomamount / 2.0f;
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation3 + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation3,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);


            // if we did beat the par for score we draw a star
            int gap = 262;
            float eachstarssize = 0.1f;
            if (gameoverdisplayscore > scorepar[currentlevel])
            {
               
                toptextlocation2.X += gap;
                toptextlocation2.Y += 20;
                spritebatch.Draw(startexture, toptextlocation2,
                null, Color.White * hudfloat, 0, new Vector2(256, 256), eachstarssize, SpriteEffects.None, 0);
                if (!addedscorestar)
                {
                    // ok we made the star draw some particles.
                    displayxptoadd = xpafterscore;
                    starstodraw += 1;
                    starstonextleveldraw -=1;
                    xpmultiplierdraw +=1;
                    soundBank.PlayCue("ping");
                    Random scorepartR = new Random();
                    for (int i = 0; i < 30; i++)
                    {
                        jigProgram.sparkleparticlesred.AddParticle(
                                new Vector3(toptextlocation2.X, Program.graphics.PreferredBackBufferHeight - toptextlocation2.Y, 0),
                                new Vector3(-200 + (float)(400.3f * scorepartR.NextDouble()), -200 + (float)(400.3f * scorepartR.NextDouble()), 0));

                    }
                    for (int i = 0; i < 30; i++)
                    {
                        jigProgram.sparkleparticles.AddParticle(
                                new Vector3(toptextlocation2.X, Program.graphics.PreferredBackBufferHeight - toptextlocation2.Y, 0),
                                new Vector3(-400 + (float)(800.3f * scorepartR.NextDouble()), -400 + (float)(800.3f * scorepartR.NextDouble()), 0));

                    }

                    addedscorestar = true;

                }
               
            }
            else if (addedscorestar) 
            {
                toptextlocation2.X += gap;
                toptextlocation2.Y += 20;
                spritebatch.Draw(crosstexture, toptextlocation2,
                null, Color.White * hudfloat, 0, new Vector2(256, 256), eachstarssize, SpriteEffects.None, 0);
            }
            // now the highest combo is counted up the same way
            
            if (startadding)
            {
                if (srunkheart)
                {
                    if (!drainxp)
                    {
                        if (addscoretolevelscore)
                        {
                            if (!addcombotolevelcombo)
                            {
                                if (gameoverdisplaycombo < highestcombo)
                                {
                                    if (addscorecue == null)
                                    {
                                        addscorecue = soundBank.GetCue("addscore");
                                        addscorecue.Play();
                                    }
                                    else if (!addscorecue.IsPlaying)
                                    {
                                        addscorecue = null;
                                    }

                                    gameoverdisplaycombo += 25* ((float)gametime.ElapsedGameTime.Milliseconds / 1000.0f);

                                }
                                else
                                {
                                    if (addscorecue != null)
                                    {
                                        addscorecue.Stop(AudioStopOptions.Immediate);
                                    }
                                    startadding = false;
                                    startaddingtimer = 0;
                                    addcombotolevelcombo = true;
                                    gameoverdisplaycombo = highestcombo;
                                    if (!addedcombostar)
                                    {
                                        soundBank.PlayCue("notready");
                                        addedcombostar = true;
                                    }

                                }
                            }
                        }



                    }


                }


            }

            // ok lets draw the first word then
            toptextlocation.Y += 78;

            scoretext = "Max Combo";
            toptextlocation.Y -= floatingnumberfont.MeasureString(scoretext).Y * zoomamount / 2.0f;

            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);


            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
          

            // ok next lets draw the second number
            scoretext2 = gameoverdisplaycombo.ToString("0");
            
            toptextlocation2 = toptextlocation;
            toptextlocation2.X += offsetfornumbers;
            toptextlocation2.X -= floatingnumberfont.MeasureString(scoretext2).X * zoomamount / 2.0f;
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2 + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);

            toptextlocation2 = toptextlocation;
            toptextlocation2.X += 450;
            // now for the par score
            scoretext2 = "Par : ";
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2 + shadowoff,
           new Color(0, 0, 0) * hudfloat, 0, origeonzero,
           zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);



            scoretext2 = maxcombopar[currentlevel].ToString();
            
            toptextlocation3 = toptextlocation2;
            toptextlocation3.X += offsetfornumbers2;
            toptextlocation3.X -= floatingnumberfont.MeasureString(scoretext2).X * zoomamount / 2.0f;
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation3 + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation3,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);


            
            if (gameoverdisplaycombo > maxcombopar[currentlevel])
            {

                toptextlocation2.X += gap;
                toptextlocation2.Y += 20;
                spritebatch.Draw(startexture, toptextlocation2,
                null, Color.White * hudfloat, 0, new Vector2(256, 256), eachstarssize, SpriteEffects.None, 0);
                if (!addedcombostar)
                {
                    // ok we made the star draw some particles.
                    soundBank.PlayCue("ping");
                    
                    xpmultiplierdraw += 1;
                    starstodraw += 1;
                    starstonextleveldraw -= 1;
                    Random scorepartR = new Random();
                    for (int i = 0; i < 30; i++)
                    {
                        jigProgram.sparkleparticlesred.AddParticle(
                                new Vector3(toptextlocation2.X, Program.graphics.PreferredBackBufferHeight - toptextlocation2.Y, 0),
                                new Vector3(-200 + (float)(400.3f * scorepartR.NextDouble()), -200 + (float)(400.3f * scorepartR.NextDouble()), 0));

                    }
                    for (int i = 0; i < 30; i++)
                    {
                        jigProgram.sparkleparticles.AddParticle(
                                new Vector3(toptextlocation2.X, Program.graphics.PreferredBackBufferHeight - toptextlocation2.Y, 0),
                                new Vector3(-400 + (float)(800.3f * scorepartR.NextDouble()), -400 + (float)(800.3f * scorepartR.NextDouble()), 0));

                    }

                    addedcombostar = true;

                }
               
            }
            else if (addedcombostar)
            {
                toptextlocation2.X += gap;
                toptextlocation2.Y += 20;
                spritebatch.Draw(crosstexture, toptextlocation2,
                null, Color.White * hudfloat, 0, new Vector2(256, 256), eachstarssize, SpriteEffects.None, 0);
            }
            
            // now the time taken is counted up
            if (startadding)
            {
                if (srunkheart)
                {
                    if (!drainxp)
                    {
                        if (addscoretolevelscore)
                        {
                            if (addcombotolevelcombo)
                            {
                                if (!addtimetoleveltime)
                                {
                                    if (gameoverdisplaytime < timetaken)
                                    {
                                        if (addscorecue == null)
                                        {
                                            addscorecue = soundBank.GetCue("addscore");
                                            addscorecue.Play();
                                        }
                                        else if (!addscorecue.IsPlaying)
                                        {
                                            addscorecue = null;
                                        }

                                        gameoverdisplaytime += 178 * ((float)gametime.ElapsedGameTime.Milliseconds / 1000.0f);

                                    }
                                    else
                                    {
                                        if (addscorecue != null)
                                        {
                                            addscorecue.Stop(AudioStopOptions.Immediate);
                                        }
                                        startadding = false;
                                        startaddingtimer = 0;
                                        addtimetoleveltime = true;
                                        gameoverdisplaytime = timetaken;

                                    }
                                }
                            }
                        }



                    }


                }


            }

            // ok lets draw the first word then then the second one once the first finishes
            toptextlocation.Y += 78;

            

            scoretext = "Time Taken";
            toptextlocation.Y -= floatingnumberfont.MeasureString(scoretext).Y * zoomamount / 2.0f;



            TimeSpan newtimetodisplay = TimeSpan.FromSeconds(gameoverdisplaytime);
            Vector2 toptextlocationst = toptextlocation;

            scoretext = "Time Taken";

            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);


            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);

            scoretext = newtimetodisplay.Minutes.ToString("00") + ":" +
            newtimetodisplay.Seconds.ToString("00") + ":" + newtimetodisplay.Milliseconds.ToString();

            scoretext2 = scoretext;

            toptextlocation2 = toptextlocation;
            toptextlocation2.X += offsetfornumbers;
            toptextlocation2.X -= floatingnumberfont.MeasureString(scoretext2).X * zoomamount / 2.0f;
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2 + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);

            toptextlocation2 = toptextlocation;
            toptextlocation2.X += 450;
            // now for the par score

            TimeSpan newtime = TimeSpan.FromSeconds(timetakenpar[currentlevel]);
            scoretext2 = "Par : ";
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2 + shadowoff,
           new Color(0, 0, 0) * hudfloat, 0, origeonzero,
           zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);



            scoretext2 = newtime.Minutes.ToString("00") + ":" +
            newtime.Seconds.ToString("00") + ":" + newtime.Milliseconds.ToString();
           

            toptextlocation3 = toptextlocation2;
            toptextlocation3.X += offsetfornumbers2;
            toptextlocation3.X -= floatingnumberfont.MeasureString(scoretext2).X * zoomamount / 2.0f;
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation3 + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation3,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);



            // taking longer than par gives a cross, otherwise a star
            if (gameoverdisplaytime > timetakenpar[currentlevel])
            {
                
                
                toptextlocation2.X += gap;
                toptextlocation2.Y += 20;
                spritebatch.Draw(crosstexture, toptextlocation2,
                null, Color.White * hudfloat, 0, new Vector2(256, 256), eachstarssize, SpriteEffects.None, 0);
                if (!addedtimestar)
                {
                    if (!addtimetoleveltime)
                    {
                        soundBank.PlayCue("notready");
                    }

                    addedtimestar = true;

                }
           
            }
            else if (addtimetoleveltime)
            {
                toptextlocation2.Y += 20;
                toptextlocation2.X += gap;
                if (!addedtimestar)
                {
                    // ok we made the star draw some particles.
                    soundBank.PlayCue("ping");
                    xpmultiplierdraw +=1;
                    Random scorepartR = new Random();
                    for (int i = 0; i < 30; i++)
                    {
                        jigProgram.sparkleparticlesred.AddParticle(
                                new Vector3(toptextlocation2.X, Program.graphics.PreferredBackBufferHeight - toptextlocation2.Y, 0),
                                new Vector3(-200 + (float)(400.3f * scorepartR.NextDouble()), -200 + (float)(400.3f * scorepartR.NextDouble()), 0));

                    }
                    for (int i = 0; i < 30; i++)
                    {
                        jigProgram.sparkleparticles.AddParticle(
                                new Vector3(toptextlocation2.X, Program.graphics.PreferredBackBufferHeight - toptextlocation2.Y, 0),
                                new Vector3(-400 + (float)(800.3f * scorepartR.NextDouble()), -400 + (float)(800.3f * scorepartR.NextDouble()), 0));

                    }

                    addedtimestar = true;

                }

                spritebatch.Draw(startexture, toptextlocation2,
                null, Color.White * hudfloat, 0, new Vector2(256, 256), eachstarssize, SpriteEffects.None, 0);
            }
            /// ok next line next word
            
            toptextlocation.Y += 78;
            toptextlocationst = toptextlocation;
            /// time to keep lerping and should be able to use all the propper score stuff
            if (startadding)
            {
                if (srunkheart)
                {
                    if (!drainxp)
                    {
                        if (addscoretolevelscore)
                        {
                            if (addcombotolevelcombo)
                            {
                                if (addtimetoleveltime)
                                {
                                    if (!addlefttolevelleft)
                                    {
                                        if (gameoverdisplayleft < timeleft)
                                        {
                                            if (addscorecue == null)
                                            {
                                                addscorecue = soundBank.GetCue("addscore");
                                                addscorecue.Play();
                                            }
                                            else if (!addscorecue.IsPlaying)
                                            {
                                                addscorecue = null;
                                            }

                                            gameoverdisplayleft += 108 * ((float)gametime.ElapsedGameTime.Milliseconds / 1000.0f);
                                            // the xp to add grows along with the time left
                                            displayxptoadd += 108*((float)gametime.ElapsedGameTime.Milliseconds/1000.0f);
                                            if (displayxptoadd > xpaftertimeleft)
                                            {
                                                displayxptoadd = xpaftertimeleft;
                                            }

                                        }
                                        else
                                        {
                                            if (addscorecue != null)
                                            {
                                                addscorecue.Stop(AudioStopOptions.Immediate);
                                            }
                                            startadding = false;
                                            startaddingtimer = 0;
                                            addlefttolevelleft = true;
                                            gameoverdisplayleft = timeleft;
                                             displayxptoadd = xpaftertimeleft;

                                        }
                                    }
                                }
                            }
                        }



                    }


                }


            }

            newtimetodisplay = System.TimeSpan.FromSeconds(gameoverdisplayleft);
            


            scoretext = "Time Left";
            toptextlocation.Y -= floatingnumberfont.MeasureString(scoretext).Y * zoomamount / 2.0f;

            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);


            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);

            scoretext = newtimetodisplay.Minutes.ToString("00") + ":" +
            newtimetodisplay.Seconds.ToString("00") + ":" + newtimetodisplay.Milliseconds.ToString();

            scoretext2 = scoretext;

            toptextlocation2 = toptextlocation;
            toptextlocation2.X += offsetfornumbers;
            toptextlocation2.X -= floatingnumberfont.MeasureString(scoretext2).X * zoomamount / 2.0f;
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2 + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext2, toptextlocation2,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);

            // vars required at this stage
            // displaycurrentxp  for  loooking at number on screen
            // startingxp        for hwo the bar look before updating ie starting pos
            //displayfinalxp    to calmly display it

            // at this stage we are dragging up the xp from the total upto final
            if (startadding)
            {
                if (srunkheart)
                {
                    if (addscoretolevelscore)
                    {
                        if (addcombotolevelcombo)
                        {
                            if (addtimetoleveltime)
                            {
                                if (addlefttolevelleft)
                                {
                                    if (!drainxpearned)
                                    {
                                        if (displaycurrentxp < displayfinalxp)
                                        {
                                            // the ascending xp uses its own pulse cue
                                            if (addscorecue == null)
                                            {
                                                addscorecue = soundBank.GetCue("AdditivePulse");
                                                addscorecue.Play();
                                            }
                                            else if (!addscorecue.IsPlaying)
                                            {
                                                addscorecue = null;
                                            }

                                            // we always have a start xp and end xp to lerp between
                                            displayxptoadd = MathHelper.Lerp(totaldisplayxptoadd, 0, (displaycurrentxp - startingxp) / (displayfinalxp - startingxp));
                                            displaycurrentxp += XPaddlevel[xpbardrawlevel]*((float) gametime.ElapsedGameTime.Milliseconds/1000.0f);
                                        }
                                        else
                                        {
                                            if (addscorecue != null)
                                            {
                                                addscorecue.Stop(AudioStopOptions.Immediate);
                                            }
                                            startaddingtimer = 0;
                                            startadding = false;
                                            drainxpearned = true;
                                            displayxptoadd = 0;
                                            displaycurrentxp = displayfinalxp;

                                        }

                                    }
                                }
                                        
                            }
                        }
                    }

                }

            }


            // we need to say these 2 things are clamped from here forth
            if (!drainxp)
            {
                if (xpbardrawlevel<11)
                {
                    if (displaycurrentxp > (XPneeded[xpbardrawlevel]))
                    {
                        colorchanged = true;
                        colorchangetimer = 0;
                        oldcolor = currentcolor;
                        // ok we moved up
                        xpbardrawlevel++;
                        if (xpbardrawlevel > 11)
                        {
                            slidindtext messageslidin = new slidindtext(1, 1.7f, 1.8f, "Max Level !!!!", spritebatch, floatingnumberfont, messagebackgroundtexture, messageboxlefttexture, messageboxrighttexture, this);
                            floatingslidindtext.Add(messageslidin);
                            soundBank.PlayCue("cheer");
                            xpbardrawlevel = 11;
                        }
                        newcolor = levelcolors[xpbardrawlevel];
                        currentcolor = levelcolors[xpbardrawlevel];
                        slidindtext messageslidin2 = new slidindtext(1, 1.7f, 1.8f, "Level Up!!!!", spritebatch, floatingnumberfont, messagebackgroundtexture, messageboxlefttexture, messageboxrighttexture, this);
                        floatingslidindtext.Add(messageslidin2);
                        soundBank.PlayCue("cheer");

                        Random scorepartR = new Random();
                        Vector2 scorelines = toptextlocationst;
                        scorelines.Y += 120;
                        for (int i = 0; i < 160; i++)
                        {
                            jigProgram.sparkleparticlesred.AddParticle(
                                new Vector3(scorelines.X + (float)(750.3f * scorepartR.NextDouble()), Program.graphics.PreferredBackBufferHeight - (scorelines.Y + (float)(40.3f * scorepartR.NextDouble())), 0),
                                new Vector3(-200 + (float)(400.3f * scorepartR.NextDouble()), -200 + (float)(400.3f * scorepartR.NextDouble()), 0));

                        }
                        for (int i = 0; i < 190; i++)
                        {
                            jigProgram.sparkleparticles.AddParticle(
                                new Vector3(scorelines.X + (float)(750.3f * scorepartR.NextDouble()), Program.graphics.PreferredBackBufferHeight - (scorelines.Y + (float)(40.3f * scorepartR.NextDouble())), 0),
                                new Vector3(-400 + (float)(800.3f * scorepartR.NextDouble()), -400 + (float)(800.3f * scorepartR.NextDouble()), 0));

                        }

                    }
                }
                
            }
            // ok we need to create another xp bar towards bottom and draw the bonus
            
            toptextlocation.Y += 80;
            toptextlocation2 = toptextlocation;
            
            toptextlocation2.X += 190;
            
            tickboxscalerewquire2 = 44/124.0f;

            leftright = 12;// how much distnace gap from top and edge of box first 2 boxes and last are the same

            meterwidthscale = 2.6f;

            for (int tick = 0; tick < 2; tick++)
            {
                spritebatch.Draw(iconbackgroundtexture, new Vector2(toptextlocation2.X,
                toptextlocation2.Y),
                null, new Color(screencolor.ToVector3() * 0.7f) * zoom, 0,
                new Vector2(62, 62),
                new Vector2(meterwidthscale + addtionaloffset, tickboxscalerewquire2 + addtionaloffset), SpriteEffects.None, 0);
                spritebatch.Draw(tickboxtexture, new Vector2(toptextlocation2.X,
                toptextlocation2.Y),
                null, new Color(screencolor.ToVector3() * 0.4f * 0.99f) * zoom, 0,
                new Vector2(62, 62),
                new Vector2(meterwidthscale, tickboxscalerewquire2), SpriteEffects.None, 0);
                toptextlocation2.X += 340;
            }

            // xp left
            toptextlocation.X += 45;
            scoretext = "Xp: " + displayxptoadd.ToString("0");
            toptextlocation.Y -= floatingnumberfont.MeasureString(scoretext).Y * zoomamount / 2.0f;

            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);


            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);


            Vector2 originalx = toptextlocation;
            // now for the x's
            const int xoffset = 260;

            // the x
            toptextlocation.X += xoffset;
            scoretext = "x" + xpmultiplierdraw;
            toptextlocation.X -= floatingnumberfont.MeasureString(scoretext).X * zoomamount / 2.0f;
            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            // now the multiplied score is counted into the total score
            if (startadding)
            {
                if (srunkheart)
                {
                    if (!drainxp)
                    {
                        if (addscoretolevelscore)
                        {
                            if (addcombotolevelcombo)
                            {
                                if (addtimetoleveltime)
                                {
                                    if (addlefttolevelleft)
                                    {
                                        if (drainxpearned)
                                        {
                                            if (!drainscoreerned)
                                            {
                                                if (displaytotalscore < totalmultiplyedscore)
                                                {
                                                    if (addscorecue == null)
                                                    {
                                                        addscorecue = soundBank.GetCue("addscore");
                                                        addscorecue.Play();
                                                    }
                                                    else if (!addscorecue.IsPlaying)
                                                    {
                                                        addscorecue = null;
                                                    }

                                                    drawmultipliedscore = MathHelper.Lerp(totalamountscorecd, 0,
                                                                                       (displaytotalscore -
                                                                                        basetotalscore)/
                                                                                       (totalmultiplyedscore -
                                                                                        basetotalscore));
                                                    displaytotalscore += scorealllevel[xpbardrawlevel] * ((float)gametime.ElapsedGameTime.Milliseconds / 1000.0f);

                                                }
                                                else
                                                {
                                                    if (addscorecue != null)
                                                    {
                                                        addscorecue.Stop(AudioStopOptions.Immediate);
                                                    }
                                                    drainscoreerned = true;
                                                    drawmultipliedscore = 0;
                                                    canskipgameoverscreen = true;
                                                    displaytotalscore = totalmultiplyedscore;

                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // the y
            toptextlocation = originalx;
            toptextlocation.X += 330;

            //ok now draw
            scoretext = "Score: ";

            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation,
                               Color.White * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            // the number
            toptextlocation2 = toptextlocation;
            toptextlocation.X += 110;


            scoretext = drawmultipliedscore.ToString("0");

            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);

            // the multiplier

            toptextlocation2.X += 270;

            //ok now draw
            scoretext = "x" +Levelscoremultiplier[xpbardrawlevel];
            toptextlocation2.X -= floatingnumberfont.MeasureString(scoretext).X * zoomamount / 2.0f;
            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation2 + shadowoff,
                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, scoretext, toptextlocation2,
                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                               zoomamount, SpriteEffects.None, 0);

            toptextlocation = originalx;
            toptextlocation.Y += 60;
            // ok now for the smart bar draw
            float widthwidthscale = 0.75f;
            float heightheight = 0.32f;

            float oldvarfortheadjustofthetransitionbar = 0.0f;
                
            // first draw the big bar.
                float xpbarxlocwithrelationtocss = toptextlocation.X - 58;
                float xpbarylocwithrelationtocss = toptextlocation.Y;
                hudscalex = 1.3f;
                hudscaley = 0.9f;

                spritebatch.Draw(xpbar, new Vector2(xpbarxlocwithrelationtocss,
                xpbarylocwithrelationtocss),
                null, screencolor, oldvarfortheadjustofthetransitionbar, new Vector2(0f, 0f),
                new Vector2(widthwidthscale, heightheight), SpriteEffects.None, 0);

                float howmuchofxp = 0;
                if (xpbardrawlevel > 0)
                {
                    howmuchofxp=((displaycurrentxp-XPneeded[xpbardrawlevel-1])/(XPneeded[xpbardrawlevel] - XPneeded[xpbardrawlevel-1]));
                }
                else
                {
                    howmuchofxp = (displaycurrentxp) / (XPneeded[xpbardrawlevel]);
                }

                    // the filled part of the bar
                    int NoTransitionwidth = (int)(xpbarfill.Width * 
                    
                    
                    howmuchofxp);
                      
                        spritebatch.Draw(xpbarfill, new Vector2(xpbarxlocwithrelationtocss,
xpbarylocwithrelationtocss),
            new Rectangle?(new Rectangle(0, 0, NoTransitionwidth, 
                xpbarfill.Height)), Color.White,
                oldvarfortheadjustofthetransitionbar, new Vector2(0f, 0f),
                new Vector2(widthwidthscale, heightheight), SpriteEffects.None, 0);

                    // like underneath the bar
                    Vector2 currentpostion3 = toptextlocation;
                    currentpostion3.X = (currentpostion.X);
                    currentpostion3.Y += 7;

                    if (displaycurrentxp > XPneeded[XPneeded.Length-1])
                    {
                        scoretext = "Max Level";
                        float addscale = 1.2f;
                        currentpostion3.X -= floatingnumberfont.MeasureString(scoretext).X * addscale / 2.0f;
                        spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3 + shadowoff,
                                           new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                                           addscale, SpriteEffects.None, 0);
                        spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3,
                                           new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                                           addscale, SpriteEffects.None, 0);
                        currentpostion3.X += 15;
                    }
                    else
                    {
                        // the slash
                        scoretext = "/";
                        float addscale = 1.2f;
                        currentpostion3.X -= floatingnumberfont.MeasureString(scoretext).X * addscale / 2.0f;
                        spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3 + shadowoff,
                                           new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                                           addscale, SpriteEffects.None, 0);
                        spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3,
                                           new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                                           addscale, SpriteEffects.None, 0);
                        currentpostion3.X += 15;

                        
                        // the next xp level
                        scoretext = XPneeded[xpbardrawlevel].ToString("0");
                        spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3 + shadowoff,
                                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                                               addscale, SpriteEffects.None, 0);
                        spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3,
                                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                                               addscale, SpriteEffects.None, 0);
                        // now for the drawing value
                        scoretext = displaycurrentxp.ToString("0");
                        currentpostion3.X = currentpostion.X;
                        currentpostion3.X -= 10;
                        currentpostion3.X -= floatingnumberfont.MeasureString(scoretext).X * addscale;
                        spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3 + shadowoff,
                           new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                           addscale, SpriteEffects.None, 0);
                        spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3,
                                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                                               addscale, SpriteEffects.None, 0);

                    }

                    currentpostion3.Y += 64;
                   
                        float scale = 1.2f;
                        currentpostion3.X = currentpostion.X - 130;
                        scoretext = "Total Score: ";
                        currentpostion3.X -= floatingnumberfont.MeasureString(scoretext).X * scale / 2.0f;
                        spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3 + shadowoff,
                                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                                               scale, SpriteEffects.None, 0);
                        spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3,
                                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                                               scale, SpriteEffects.None, 0);
                        currentpostion3.X += 250;
                        string totalscore = displaytotalscore.ToString("000000000");
                        // check whether a new highscore has been set
                        if (!classicmode)
                        {
                            if (!sethighestscore)
                            {
                                if (currenthighscorelevel > -1)
                                {

                                    // here we need to find the players score
                                    float chkhighestscore = 0;
                                    if (numberofplayers == 1)
                                    {
                                        chkhighestscore = jigProgram.jigsavedhighscores.singleplayerscoresnumbers[currenthighscorelevel];

                                    }
                                    if (numberofplayers == 2)
                                    {
                                        chkhighestscore = jigProgram.jigsavedhighscores.twoplayerhighscore;

                                    }
                                    if (numberofplayers == 3)
                                    {
                                        chkhighestscore = jigProgram.jigsavedhighscores.threeplayerhighscore;

                                    }
                                    if (numberofplayers == 4)
                                    {
                                        chkhighestscore = jigProgram.jigsavedhighscores.fourplayerhighscore;

                                    }

                                    if (displaytotalscore > chkhighestscore)
                                    {
                                        bool test = false;
                                        slidindtext messageslidin2 = new slidindtext(1f, 1.7f, 1.8f, "New HighScore Set!!!!",
                                                                                     spritebatch, floatingnumberfont,
                                                                                     messagebackgroundtexture,
                                                                                     messageboxlefttexture,
                                                                                     messageboxrighttexture, this);
                                        floatingslidindtext.Add(messageslidin2);
                                        gotonscoreboard = true;
                                        if (numberofplayers == 1)
                                        {
                                            while (!test)
                                            {
                                                currenthighscorelevel -= 1;
                                                if (currenthighscorelevel < 0)
                                                {
                                                    sethighestscore = true;
                                                    test = true;
                                                    currenthighscorelevel = 0;
                                                    break;
                                                }
                                                if (displaytotalscore <
                                                    jigProgram.jigsavedhighscores.singleplayerscoresnumbers[
                                                        currenthighscorelevel])
                                                {
                                                    test = true;
                                                    break;


                                                }
                                            }

                                        }
                                        else
                                        {
                                            sethighestscore = true;
                                        }
                                    }

                                }
                            }


                        }
                        spritebatch.DrawString(floatingnumberfont, totalscore, currentpostion3 + shadowoff,
                                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                                               scale, SpriteEffects.None, 0);
                        spritebatch.DrawString(floatingnumberfont, totalscore, currentpostion3,
                                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                                               scale, SpriteEffects.None, 0);
                        currentpostion3.X += 200;
                        scoretext = "pts";
                        spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3 + shadowoff,
                                               new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                                               scale, SpriteEffects.None, 0);
                        spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3,
                                               new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                                               scale, SpriteEffects.None, 0);
                        if (canskipgameoverscreen)
                        {
                            if (!drawloadingscreen)
                            {
                                if (!playedping)
                                {
                                    playedping = true;
                                    soundBank.PlayCue("sonarping");
                                }

                            }
                            
                            float gq = 0.8f;
                            currentpostion3.X = currentpostion.X;
                            currentpostion3.Y += 55;
                            scoretext = "Press A To Continue";
                            currentpostion3.X -= floatingnumberfont.MeasureString(scoretext).X * gq / 2.0f;
                            spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3 + shadowoff,
                                                   new Color(0, 0, 0) * hudfloat, 0, origeonzero,
                                                   gq, SpriteEffects.None, 0);
                            spritebatch.DrawString(floatingnumberfont, scoretext, currentpostion3,
                                                   new Color(255, 255, 255) * hudfloat, 0, origeonzero,
                                                   gq, SpriteEffects.None, 0);
                            // draw the A button next to the text
                            Vector2 currentpostion4 = currentpostion3;
                            currentpostion4.X += 70;
                            currentpostion4.Y -= 0;
                            spritebatch.Draw(buttonATexture, currentpostion4,
                                  null, Color.White * (TransitionAlpha / 255f), 0,
                                  new Vector2 (0, 0),
                                  0.4f, SpriteEffects.None, 0);
                        }

            spritebatch.End();

        }
        

        
    }

}
