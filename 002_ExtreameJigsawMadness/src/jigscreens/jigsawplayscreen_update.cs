/*
 * Runs the play screen's per-frame logic: sign-in and controller checks, visual pulses and colour
 * fades, the start countdown, the level timer, win and loss detection, a one-time end-of-game
 * tally of stars, XP and score, and the staged game-over sequence. Update drives everything and
 * calls the helpers: updatetencounter voices the last ten seconds, movetowardsperfectposition
 * glides pieces home after a win or under autoplay, and getlevel maps an XP total to a level
 * index. Most gameplay work runs only while the game is unpaused and no other screen has focus.
 * The tally reads lives before it is decremented later in the same frame. A background thread for
 * loading the next texture is started and joined from here according to loadnexttexture.
 */
using System;
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Net;
using ExtreameJigsawMadness;
namespace ExtreameJigsawMadness.jigscreens
{
    public partial class jigsawplayscreen : jigsawbasescreen
    {
        /// <summary>
        /// Plays a spoken cue as timeleft falls below each whole second from 11 down to 2, each one
        /// once. The matching eplayed flag is set after the cue plays. Example: when timeleft drops
        /// from 8.02 to 7.98, only the "&lt; 8" check newly passes, so "seven" plays and eplayed7
        /// stops it repeating on later frames.
        /// </summary>
        void updatetencounter()
        {

            if (timeleft < 11)
            {
                if (timeleft < 11)
                {
                    if (!eplayed10)
                    {
                        soundBank.PlayCue("ten");
                        eplayed10 = true;
                    }
                }
                else
                {
                    eplayed10 = false;
                }
                if (timeleft < 10)
                {
                    if (!eplayed9)
                    {
                        soundBank.PlayCue("nine");
                        eplayed9 = true;
                    }
                }
                else
                {
                    eplayed9 = false;
                }
                if (timeleft < 9)
                {
                    if (!eplayed8)
                    {
                        soundBank.PlayCue("eight");
                        eplayed8 = true;
                    }
                }
                else
                {
                    eplayed8 = false;
                }
                if (timeleft < 8)
                {
                    if (!eplayed7)
                    {
                        soundBank.PlayCue("seven");
                        eplayed7 = true;
                    }
                }
                else
                {
                    eplayed7 = false;
                }
                if (timeleft < 7)
                {
                    if (!eplayed6)
                    {
                        soundBank.PlayCue("Six");
                        eplayed6 = true;
                    }
                }
                else
                {
                    eplayed6 = false;
                }
                if (timeleft < 6)
                {
                    if (!eplayed5)
                    {
                        soundBank.PlayCue("five");
                        eplayed5 = true;
                    }
                }
                else
                {
                    eplayed5 = false;
                }
                if (timeleft < 5)
                {
                    if (!eplayed4)
                    {
                        soundBank.PlayCue("four");
                        eplayed4 = true;
                    }
                }
                else
                {
                    eplayed4 = false;
                }
                if (timeleft < 4)
                {
                    if (!eplayed3)
                    {
                        soundBank.PlayCue("three");
                        eplayed3 = true;
                    }
                }
                else
                {
                    eplayed3 = false;
                }
                if (timeleft < 3)
                {
                    if (!eplayed2)
                    {
                        soundBank.PlayCue("two");
                        eplayed2 = true;
                    }
                }
                else
                {
                    eplayed2 = false;
                }
                if (timeleft < 2)
                {
                    if (!eplayed1)
                    {
                        soundBank.PlayCue("one");
                        eplayed1 = true;
                    }
                }
                else
                {
                    eplayed1 = false;
                }
            }
            else
            {
                // Above the countdown window every flag is cleared, so the cues can play again if
                // time later falls below 11 once more.
                eplayed10 = false;
                eplayed9 = false;
                eplayed8 = false;
                eplayed7 = false;
                eplayed6 = false;
                eplayed5 = false;
                eplayed4 = false;
                eplayed3 = false;
                eplayed2 = false;
                eplayed1 = false;
            }
        }
        /// <summary>
        /// Moves every piece toward its perfect position at 300 units per second and turns its
        /// rotation toward zero at 100 per second. It returns true when no piece still needs
        /// moving. Pieces with drop set are skipped and do not count as unfinished. If neither
        /// playerwon nor autoplay is set, nothing moves and it returns true at once.
        /// </summary>
        public bool movetowardsperfectposition(GameTime gameTime)
        {
            bool finished = true;
            if (playerwon || autoplay)
            {
                for (int i = 0; i < peicecolections.Count; i++)
                {
                    for (int j = 0; j < peicecolections[i].grouppieces.Count; j++)
                    {
                        if (peicecolections[i].grouppieces[j].myposition != peicecolections[i].grouppieces[j].myperfectposition)
                        {
                            if(!peicecolections[i].grouppieces[j].drop){
                            finished = false;

                            // Positions differ here, so the vector is non-zero and Normalize gives
                            // a unit direction. ElapsedGameTime.Milliseconds / 1000f converts the
                            // frame time to seconds; a 16 ms frame moves the piece 4.8 units.
                            Vector2 vec = peicecolections[i].grouppieces[j].myperfectposition - peicecolections[i].grouppieces[j].myposition;
                            vec = Vector2.Normalize(vec);
                            peicecolections[i].grouppieces[j].myposition += 300 * (gameTime.ElapsedGameTime.Milliseconds / 1000f) * vec;



                            // Positive rotation is reduced and any other value is increased, so
                            // the angle steps toward zero each frame until the snap below.
                            if (peicecolections[i].grouppieces[j].myrotation > 0)
                            {
                                peicecolections[i].grouppieces[j].myrotation -= 100 * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                            }
                            else
                            {
                                peicecolections[i].grouppieces[j].myrotation += 100 * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                            }
                            // 4900 is 70 squared, so a piece within 70 units is placed exactly and
                            // its rotation zeroed. This also keeps a large step from carrying it
                            // past the target.
                            if (Vector2.DistanceSquared(peicecolections[i].grouppieces[j].myposition, peicecolections[i].grouppieces[j].myperfectposition) < 4900f)
                            {
                                peicecolections[i].grouppieces[j].myrotation = 0;
                                peicecolections[i].grouppieces[j].myposition = peicecolections[i].grouppieces[j].myperfectposition;
                            }
                        }
                    }
                    }
                }
            }
            return finished;
        }
        /// <summary>
        /// Subscribed to both Accepted and Cancelled of the auto-lock popup, so either answer
        /// applies the lock. Resetting autolocktimer restarts the countdown to the next popup.
        /// Clearing showlockhint lets the 30-second hint appear again.
        /// </summary>
        void autolockmessagecomfirmed(object sender, EventArgs e)
        {
            autolocktimer = 0;
            slidindtext newtext = new slidindtext(.8f, 1.3f, 1.8f, "Auto Lock!!!", spritebatch, floatingnumberfont, messagebackgroundtexture, messageboxlefttexture, messageboxrighttexture, this);
            floatingslidindtext.Add(newtext);
            dolock(0);
            soundBank.PlayCue("autolock");
            showlockhint = false;
        }
        public bool currentplayerstillsignedin(int playernumber)
        {
            // controlmethods entries are 1-based controller numbers, so subtracting 1 gives the
            // PlayerIndex. The player counts as signed in only if a SignedInGamer sits at that
            // index.
            SignedInGamer gamer = SignedInGamer.SignedInGamers[(PlayerIndex)(Program.currentgameinfostorage.controlmethods[playernumber] - 1)];

            if (gamer == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Draws the reconnect prompt for the player at disconnectedindex, centred on the back
        /// buffer at 1.3 times the font size. It uses its own Begin/End pair.
        /// </summary>
        public void drawdisconnect()
        {
            spritebatch.Begin();
            Vector2 center = new Vector2(graphics.PreferredBackBufferWidth / 2f, graphics.PreferredBackBufferHeight / 2f);
            float scale = 1.3f;
            Vector2 origin = new Vector2(0, 0);
            Vector2 offset = new Vector2(1, 1);

            float x = center.X;
            float y = center.Y;
            string message = getplayername(disconnectedindex) + " Reconnect Controller!";
            // The measured size is multiplied by the same scale used in DrawString, so the scaled
            // text is centred rather than the unscaled text.
            x -= floatingnumberfont.MeasureString(message).X / 2 * scale;
            y -= floatingnumberfont.MeasureString(message).Y / 2 * scale;
            // A black copy one pixel down and right is drawn first, and the white text drawn over
            // it leaves a drop shadow.
            spritebatch.DrawString(floatingnumberfont, message, new Vector2(x, y) + offset, Color.Black, 0, origin, scale, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, message, new Vector2(x, y), Color.White, 0, origin, scale, SpriteEffects.None, 0);
            spritebatch.End();

        }
        /// <summary>
        /// Per-frame update for the play screen. Sign-in checks, pulses, colour fades and the pause
        /// decision run every frame. Timers, piece movement, the end-of-game tally, queued
        /// messages, input and collisions run only while unpaused and unfocused by other screens.
        /// base.Update is always called last.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            testforvalidsingleplayerstorage();
            // When a trial is bought mid-session, the image list is rebuilt once from the full set
            // and the flag is cleared so this does not repeat.
            if (wastrialmode && !Guide.IsTrialMode)
            {
                imagestopictfrom = jigProgram.generatenewbaselist();
                wastrialmode = false;
            }
            // With no gamers signed in at all, the main menu is loaded with a signed-out message
            // that has no buttons. The rest of this frame's update still runs afterwards.
            if (SignedInGamer.SignedInGamers.Count==0)
            {
                MessageBoxScreen temppop = new MessageBoxScreen(Resources.signedout, false);
                temppop.showbuttions = false;
                ScreenManager.loadmainmenu(false, temppop);
            }

            // Each active player is checked through their mapped controller. Any player without a
            // signed-in gamer sends the game back to the main menu the same way.
            for(int k=0;k<numberofplayers;k++){
                if(!currentplayerstillsignedin(k)){
                    MessageBoxScreen temppop = new MessageBoxScreen(Resources.signedout, false);
                    temppop.showbuttions = false;
                    ScreenManager.loadmainmenu(false, temppop);
                }
            }


            // At game over the arrow pulse moves 0.5 per second between arrowpulseamountmin and
            // arrowpulseamountmax. It reverses direction on the first frame after passing either
            // bound.
            if (gameover)
            {

                if (arrowpulseup)
                {
                    if (arrowpulseamount < arrowpulseamountmax)
                    {

                        arrowpulseamount += .5f * ((float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000);
                    }
                    else
                    {
                        arrowpulseup = !arrowpulseup;
                    }
                }
                else
                {
                    if (arrowpulseamount > arrowpulseamountmin)
                    {
                        arrowpulseamount -= .5f * ((float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000);
                    }
                    else
                    {
                        arrowpulseup = !arrowpulseup;
                    }
                }
            }

            // While another screen has focus, this screen's colour is published to
            // Program.menucolour. Otherwise the start delay counts up until it passes
            // starttimermax and startready is set.
            if (otherScreenHasFocus)
            {
                Program.menucolour = screencolor;
            }
            else if(!startready)
            {
                starttimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000;
                if (starttimer > starttimermax)
                {
                    startready = true;
                }
            }
            // The glow bounds are reassigned every frame, so the outline always pulses between 0.8
            // and 1.0 at 0.4 per second. Each half-cycle takes about 0.5 seconds.
            outlineglowamountmax = 1;
            outlineglowamountmin = .8f;
            float waitpulsespeed = .4f;
            if (outlinepulseup)
            {
                if (outlineglowamount < outlineglowamountmax)
                {
                    outlineglowamount += waitpulsespeed * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                }
                else
                {
                    outlinepulseup = !outlinepulseup;
                }
            }
            else
            {
                if (outlineglowamount > outlineglowamountmin)
                {
                    outlineglowamount -= waitpulsespeed * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                }
                else
                {
                    outlinepulseup = !outlinepulseup;
                }
            }

            // A colour change blends from oldcolor to newcolor over colorchangetimermax seconds.
            // The lerp is taken before the timer advances, so the first frame shows oldcolor.
            // Example: with a maximum of 2 and a timer of 1, the colour is the midpoint. At the
            // end it is set exactly to newcolor and the timer is reset.
            if (colorchanged)
            {
                waitingforcolorchange = false;
                if (colorchangetimer < colorchangetimermax)
                {
                    currentcolor = Color.Lerp(oldcolor, newcolor, colorchangetimer / colorchangetimermax);
                    colorchangetimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                }
                else
                {
                    colorchanged = false;
                    currentcolor = newcolor;
                    colorchangetimer = 0;
                }
            }

            screencolor = currentcolor;
            // All four components, alpha included, are scaled by 2 * linepulseamount. A
            // linepulseamount of 0.5 leaves the colour unchanged, and results are clamped to the
            // 0..1 range by Color.
            screencolor = new Color(screencolor.ToVector4() * 2 * linepulseamount);



            // Losing focus pauses play and selects the HUD corner inset for widescreen or normal
            // output. Regaining focus unpauses, although the checks below can pause again in the
            // same frame.
            if (otherScreenHasFocus)
            {
                gamepaused = true;
                if (Program.widescreen)
                {
                    hudcornor = new Vector2(Program.hudedgex, Program.hudedgey);
                }
                else
                {
                    hudcornor = new Vector2(Program.hudedgexnormal, Program.hudedgeynormal);
                }
            }
            else
            {
                gamepaused = false;
            }
            // Only when a disconnect is already flagged are all player pads polled again. The flag
            // is cleared and set again if any pad is still missing, and disconnectedindex ends up
            // as the last missing player, whose name drawdisconnect shows.
            if (controllerdisconnected)
            {
                controllerdisconnected = false;
                for (int i = 0; i < numberofplayers; i++)
                {
                    // Set the controoler focus
                    PlayerIndex testplayerindex = (PlayerIndex)(currentplayers[i].controllmethod - 1);
                    GamePadState testcurrentside = GamePad.GetState(testplayerindex);
                    if (!testcurrentside.IsConnected)
                    {
                        controllerdisconnected = true;
                        disconnectedindex = i;
                    }
                }
            }
            if (controllerdisconnected)
            {
                gamepaused = true;
            }
            // While the controls screen is showing, play is paused and each player's input goes to
            // updatecontrollers. The disconnect flag is cleared on each pass.
            if (!otherScreenHasFocus && drawcontroilscreen)
            {
                gamepaused = true;
                for (int i = 0; i < numberofplayers; i++)
                {
                    controllerdisconnected = false;
                    updatecontrollers((float)gameTime.ElapsedGameTime.Milliseconds / 1000, i);
                }
            }
            if (!gamepaused && !otherScreenHasFocus)
            {
                if (!classicmode)
                {
                    if (!gameover)
                    {

                        // Autoplay waits until 4 seconds of play have passed. It then glides
                        // pieces home and calls putdownpeice(0) on any frame where every piece has
                        // arrived.
                        if (autoplay)
                        {
                            if (timetaken > 4)
                            {
                                if (movetowardsperfectposition(gameTime))
                                {
                                    //a peice finished
                                    putdownpeice(0);

                                }
                            }
                        }
                        // The combo window drains at 0.35 per second, so a combotime of 1 lasts
                        // about 2.9 seconds. When it runs out during a combo, the combo count
                        // resets and "Combo Lost" is queued once, guarded by incombo.
                        if (combotime > 0)
                        {
                            combotime -= .35f * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                            incombo = true;
                        }
                        else
                        {
                            if (incombo)
                            {
                                combotime = 0;
                                combo = 0;
                                slidindtext newtitle = new slidindtext(.8f, 1.3f, 1.8f, "Combo Lost", spritebatch, floatingnumberfont, messagebackgroundtexture, messageboxlefttexture, messageboxrighttexture, this);
                                floatingslidindtext.Add(newtitle);
                                incombo = false;
                                soundBank.PlayCue("energydrain");
                            }
                        }
                        if (combo > highestcombo)
                        {
                            highestcombo = combo;
                        }
                    }
                }
            }




            if(jigProgram.mymusicplayer!=null){
                jigProgram.mymusicplayer.screencolor = screencolor;
            }
            
            // screenpulseuptimermin is reset to 0.6 every frame, fixing the lower bound of the
            // low-time pulse.
            basecolor = screencolor;
            myscreencoloure = screencolor;
            screenpulseuptimermin = .6f;
            // In the final 20 seconds the screen pulse speeds up as time runs out: faster = 0.6 *
            // (1 - timeleft / 20). That gives 0 at 20 seconds, 0.3 per second at 10, and 0.6 at 0.
            // The spoken countdown runs only after the game has started. Above 20 seconds the
            // pulse is held at its maximum.
            if (timeleft < 20)
            {

                if (gamestarted)
                {
                    updatetencounter();
                }

                 float faster = .6f * (1 - timeleft / 20);
                if (screenpulseupbool)
                {
                    if (screenpulseup < screenpulseuptimermax)
                    {
                        screenpulseup += faster * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    }
                    else
                    {
                        screenpulseup = screenpulseuptimermax;
                        screenpulseupbool = false;
                    }
                }
                else
                {
                    if (screenpulseup > screenpulseuptimermin)
                    {
                        screenpulseup -= faster * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    }
                    else
                    {
                        screenpulseup = screenpulseuptimermin;
                        screenpulseupbool = true;
                    }
                }
            }
            else
            {
                screenpulseup = screenpulseuptimermax;
            }
            if (!gamepaused && !otherScreenHasFocus)
            {
                // A background loader is created when loadnexttexture is set and none exists, with
                // a fresh ManualResetEvent as its exit signal. When the flag is cleared, the event
                // is set and Join blocks this frame until BackgroundWorkerThread returns. The
                // thread is then set to null so a later request can start a new one.
                if (loadnexttexture)
                {
                    if (backgroundThread == null)
                    {


                        backgroundThread = new Thread(new ThreadStart(this.BackgroundWorkerThread));
                        backgroundThread.IsBackground = true;
                        backgroundThreadExit = new ManualResetEvent(false);

                        backgroudthreadstarted = true;
                        backgroundThread.Start();
                    }
                }
                else
                {
                    if (backgroundThread != null)
                    {
                        backgroudthreadstarted = false;
                        backgroundThreadExit.Set();
                        backgroundThread.Join();
                        backgroundThread = null;
                    }
                }
            }
            if (!gamepaused && !otherScreenHasFocus)
            {
                // Once started and until game over, timetaken always advances, but timeleft counts
                // down only outside classic mode. Classic games therefore cannot be lost on time.
                if (gamestarted)
                {
                    if (!gameover)
                    {
                        if (!classicmode)
                        {
                            timeleft -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                        }
                        timetaken += (gameTime.ElapsedGameTime.Milliseconds / 1000f);

                    }
                }
                jigProgram.sparkleparticles.Enabled = false;
                jigProgram.sparkleparticlesred.Enabled = false;
                jigProgram.sparkleparticles.Update(gameTime);
                jigProgram.sparkleparticlesred.Update(gameTime);
                // The end sound plays once, applause for a win and a boo for a loss, guarded by
                // playedendsound.
                if (gameover)
                {
                    if (!playedendsound)
                    {
                        if (playerwon)
                        {
                            soundBank.PlayCue("claps3");
                        }
                        else
                        {
                            soundBank.PlayCue("boo");
                        }
                        playedendsound = true;
                    }
                    // The decision to preload the next texture is made once per game over. It is
                    // skipped in classic mode and on a loss with exactly one life. Lives are
                    // decremented further down this frame, so lives == 1 here is the loss that
                    // leaves zero.
                    if (!startedbackgroundtimer)
                    {

                        startedbackgroundtimer = true;
                        bool keepmyusersinthisgame = false;
                        if (!playerwon)
                        {
                            if (lives == 1)
                            {
                                keepmyusersinthisgame = true;
                            }
                        }
                        if (!classicmode && !keepmyusersinthisgame)
                        {

                            loadnexttexture = true;
                        }
                    }
                    // During the pop phase the pieces glide home while the HUD alpha falls from 1
                    // to 0 over startpoptimermax seconds. After that, Updatepicedrop runs only on
                    // frames when every piece is home.
                    if (!popfiished)
                    {
                        if (startpoptimer < startpoptimermax)
                        {
                            movetowardsperfectposition(gameTime);
                            hudalphaamount = 1 - startpoptimer / startpoptimermax;
                            startpoptimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                        }
                        else
                        {
                            if (movetowardsperfectposition(gameTime))
                            {
                                hudalphaamount = 0;
                                Updatepicedrop(gameTime);
                            }
                        }
                    }
                    else
                    {
                        // Once popfiished is set, the game-over panel waits gameoverscreentimermax
                        // seconds. It then slides in with a woosh, and startedgameoverslide keeps
                        // this to once.
                        if (gameoverscreentimer < gameoverscreentimermax)
                        {
                            gameoverscreentimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                        }
                        else
                        {
                            if (!startedgameoverslide)
                            {
                                soundBank.PlayCue("menuwoosh");
                                showgameoverscreen = true;
                                movinggameoverscreen = true;
                                slideon =true;
                                startedgameoverslide = true;
                            }
                        }
                    }
                }
                // While the panel shows, startadding is raised after startaddingtimermax seconds.
                if (showgameoverscreen)
                {
                    if (startaddingtimer < startaddingtimermax)
                    {
                        startaddingtimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    }
                    else
                    {
                        startadding = true;
                    }
                }

                // The camera looks from z = 1 toward the origin. The orthographic projection spans
                // the back buffer in pixels, with x from 0 to the width and y from 0 at the bottom
                // up to the height. Both particle systems and the ribbon component receive the
                // same matrices before the ribbon updates.
                Matrix view = Matrix.CreateLookAt(new Vector3(0.0f, 0.0f, 1.0f), Vector3.Zero, Vector3.Up);

                jigProgram.jiggameribbonComp.cameradirection = new Vector3(0, 0, 1);
                Matrix projection = Matrix.CreateOrthographicOffCenter(0, this.graphics.PreferredBackBufferWidth, 0, this.graphics.PreferredBackBufferHeight,-1, 100);
                projection = Matrix.CreateOrthographicOffCenter(0, this.graphics.PreferredBackBufferWidth, 0, this.graphics.PreferredBackBufferHeight,1, 100);
                jigProgram.sparkleparticles.SetCamera(view, projection);
                jigProgram.sparkleparticlesred.SetCamera(view, projection);
                jigProgram.jiggameribbonComp.viewMatrix = view;
                jigProgram.jiggameribbonComp.projMatrix = projection;
                jigProgram.jiggameribbonComp.Update(gameTime);

                // On levels 0 to 2 of a started game, trial and demo players get the controls
                // screen once after controllstimermax seconds. It starts 1000 units off screen so
                // it can slide on.
                if (currentlevel < 3 && gamestarted)
                {
                    if (!showncontrols)
                    {
                        if (Guide.IsTrialMode || demomode)
                        {
                            if (controllstimer < controllstimermax)
                            {
                                controllstimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                            }
                            else
                            {
                                drawcontroilscreen = true;
                                controlscreenslideon = true;
                                showncontrols = true;
                                controlscreenoffset = -1000;
                                
                                soundBank.PlayCue("menuwoosh");
                            }
                        }
                    }
                    // Auto-lock help applies outside classic mode on trial, demo, or levels below
                    // 2, only after fadeready and before game over. After 30 seconds a one-time
                    // hint popup appears. When the timer reaches autolocktimermax, a popup appears
                    // whose accept or cancel runs autolockmessagecomfirmed.
                    if (!classicmode)
                    {
                        if (Guide.IsTrialMode || demomode || currentlevel < 2)
                        {
                            if (fadeready)
                            {
                                if (!gameover)
                                {
                                    if (autolocktimer < autolocktimermax)
                                    {
                                        autolocktimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                        if (autolocktimer > 30)
                                        {
                                            if (!showlockhint)
                                            {
                                                showlockhint = true;
                                                soundBank.PlayCue("menuwoosh");
                                                jigbigpopup temppop = new jigbigpopup(jigResource1.lockhint, false, jigResource1.locktital);
                                                ScreenManager.AddScreen(temppop);
                                                temppop.showbuttions = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        soundBank.PlayCue("menuwoosh");
                                        jigbigpopup temppop = new jigbigpopup(jigResource1.autolockactivated, false, jigResource1.autolocktital);
                                        ScreenManager.AddScreen(temppop);
                                        temppop.showbuttions = false;
                                        temppop.Accepted += new EventHandler<EventArgs>(autolockmessagecomfirmed);
                                        temppop.Cancelled += new EventHandler<EventArgs>(autolockmessagecomfirmed);
                                    }
                                }
                            }
                        }
                    }
                }

                // The 30-second warning fires once when timeleft drops below 30, then disarms. It
                // re-arms only after secondtimer30max seconds have passed and timeleft is back
                // above 30, so added time can trigger it again.
                if (showtimer30)
                {
                    if (timeleft < 30)
                    {
                        slidindtext newtext = new slidindtext(.8f, 1.3f, 1.8f, "30 Seconds Left!!!", spritebatch, floatingnumberfont, messagebackgroundtexture, messageboxlefttexture, messageboxrighttexture, this);
                        soundBank.PlayCue("clock");
                        floatingslidindtext.Add(newtext);
                        soundBank.PlayCue("30secondsleft");
                        secondtimer30=0;
                        showtimer30 = false;
                    }
                }
                else
                {
                    if (secondtimer30 < secondtimer30max)
                    {
                        secondtimer30 += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    }
                    else
                    {
                        if (timeleft > 30)
                        {
                            showtimer30 = true;
                        }
                    }
                }
                // The 60-second warning works the same way, except that during the first 5 seconds
                // of play the message and sounds are suppressed while the warning still disarms. A
                // level that starts with under 60 seconds therefore does not announce it.
                if (showtimer60)
                {
                    if (timeleft < 60)
                    {
                        if (timetaken > 5f)
                        {
                            slidindtext newtext = new slidindtext(.8f, 1.3f, 1.8f, "60 Seconds Left!!!", spritebatch, floatingnumberfont, messagebackgroundtexture, messageboxlefttexture, messageboxrighttexture, this);
                            floatingslidindtext.Add(newtext);
                            soundBank.PlayCue("clock");
                            soundBank.PlayCue("sixtyseconds");
                        }
                        secondtimer60 = 0;
                        showtimer60 = false;
                    }
                }
                else
                {
                    if (secondtimer60 < secondtimer60max)
                    {
                        secondtimer60 += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    }
                    else
                    {
                        if (timeleft > 60)
                        {
                            showtimer60 = true;
                        }
                    }
                }
                if (!gameover)
                {

                    // Before game over, fadetime counts up to fadetimemax. The first frame past it
                    // sets fadeready once, clamps the timer and plays the ready cues; fadeready
                    // also gates the auto-lock timer.
                    if (fadetime < fadetimemax)
                    {
                        fadetime += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    }
                    else
                    {
                        if (fadeready == false)
                        {
                            fadeready = true;
                            fadetime = fadetimemax;
                            soundBank.PlayCue("lockready");
                            soundBank.PlayCue("fadeready");
                            
                        }
                    }
                }
                // Pending score moves into the total at 5% per frame, truncated to an integer.
                // Example: 1000 pending adds 50 and leaves 950. Below 20 the step truncates to 0,
                // so the remainder waits for the game-over tally, which adds it all at once.
                if (scoretoadd > 0)
                {
                    int scorefade = (int)((float)scoretoadd * .05f);
                    totalcombinedscore += scorefade;
                    scoretoadd -= scorefade;
                }
                if (gameover)
                {
                    // The end-of-game tally runs once, guarded by addedlevel. The first star is
                    // free, and one more is given for each par beaten: time under timetakenpar,
                    // highest combo over maxcombopar, and score over scorepar. Example: 90 s
                    // against a par of 120, a combo of 5 against 6, and 3000 against 2500 earn 3
                    // stars.
                    if (!addedlevel)
                    {
                        starstodraw = currentstars;
                        numberofpuzzelscompleted++;

                        totalcombinedscore += scoretoadd;
                        scoretoadd = 0;
                        starsearned = 1;
                        if (timetaken < timetakenpar[currentlevel])
                        {
                            starsearned++;

                        }
                        if (highestcombo > maxcombopar[currentlevel])
                        {
                            starsearned++;

                        }
                        if (totalcombinedscore > scorepar[currentlevel])
                        {
                            starsearned++;

                        }


                        // XP above the last threshold is clamped to one past it, so getlevel
                        // returns the top level.
                        if (currentxp > XPneeded[XPneeded.Length - 1])
                        {
                            currentxp = XPneeded[XPneeded.Length - 1] + 1;
                        }

                        // A loss costs one life, never dropping below zero, and sets lostlife for
                        // the XP drain below.
                        if (!playerwon)
                        {
                            lives--;
                            lostlife = true;
                            if (lives < 0)
                            {
                                lives = 0;
                            }
                        }

                        levelmoveamounts = currentlevel;
                        drainxp = false;
                        xpbardrawlevel = currentlevel;
                        // After a lost life, XPlosslevel[currentlevel] is removed from XP, floored
                        // at 0. currentlevel is recalculated from the reduced XP. The starting and
                        // target values are kept so the bar can show the drain.
                        if (lostlife)
                        {
                            drainxp = true;
                            startingxpamountdrain = currentxp;
                            currentxp -= XPlosslevel[currentlevel];
                            if (currentxp < 0)
                            {
                                currentxp = 0;
                            }
                            drainxptarget = currentxp;

                            currentlevel = getlevel(currentxp);


                        }
                      
                        displaytotalscore = (int)totalscore;
                        basetotalscore = (int)totalscore;
                        drawmultipliedscore = 0;

                        currentstars += starsearned;


                        startingxp = currentxp;
                        xpafterscore = 0;

                        totalamountscorecd = 0;


                        // XP gained is the score times scoreoffset, plus the seconds left, all
                        // multiplied by the stars earned. Example: a score of 2000 with
                        // scoreoffset 0.1 gives 200, plus 15 seconds gives 215, and 3 stars make
                        // 645. The display fields hold each intermediate value for the animated
                        // breakdown.
                        xpafterscore = totalcombinedscore * scoreoffset;
                        totalamountscorecd = totalcombinedscore;

                        xpaftertimeleft = xpafterscore + timeleft;
                        totaldisplayxptoadd = xpaftertimeleft;
                        displaytimelefttdrain = timeleft;
                        displaytimepool = totaltimeleft;
                        displaycurrentxp = currentxp;
                        hiddentotalexpool = xpaftertimeleft * starsearned;
                        currentxp += hiddentotalexpool;
                        displayfinalxp = currentxp;
                        // nexttimepool is set to 200 plus the seconds left, and this game's
                        // timetaken is added to the running play time.
                        nexttimepool = 200 + timeleft;
                        totalplaytime += timetaken;



                        // The level reached with the new XP selects the score multiplier.
                        // totalscore grows by the score times that multiplier only when the score
                        // is non-zero. basetotalscore still holds the pre-tally total for display.
                        wantedlevel = getlevel(currentxp);


                        if (totalcombinedscore != 0)
                        {
                            totalscore += totalcombinedscore * Levelscoremultiplier[wantedlevel];
                        }

                        totalmultiplyedscore = basetotalscore + totalcombinedscore * Levelscoremultiplier[wantedlevel];
                        totalmultiplyedscorepool = totalcombinedscore * Levelscoremultiplier[wantedlevel];

                        addedlevel = true;
                    }
                }
                if (!gameover)
                {
                    // A win is reached when every piece has merged into a single collection. It is
                    // checked before the time-out branch, so finishing on the same frame that time
                    // runs out counts as a win. A time-out clamps timeleft to 0 and marks a loss.
                    if (peicecolections.Count == 1)
                    {
                        gameover = true;
                        playerwon = true;
                        slidindtext newtext = new slidindtext(1.8f, 2.3f, 2.8f, "Winner!!", spritebatch, floatingnumberfont, messagebackgroundtexture, messageboxlefttexture, messageboxrighttexture, this);
                        floatingslidindtext.Add(newtext);
                    }
                    else
                    {
                        if (timeleft < 0)
                        {
                            timeleft = 0;
                            gameover = true;
                            playerwon = false;
                            slidindtext newtext = new slidindtext(2.8f, 3.3f, 2.8f, "You Lose!!", spritebatch, floatingnumberfont, messagebackgroundtexture, messageboxlefttexture, messageboxrighttexture, this);
                            floatingslidindtext.Add(newtext);
                        }
                    }
                }
            
                // After fadeboardintimermax seconds the board counts as faded in. The electrocute
                // cue is kept in electrosound, and "Get Ready" is queued.
                if (!boardedfadedin)
                {
                    fadeboardintimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    if(fadeboardintimer>fadeboardintimermax){
                        boardedfadedin = true;
                        electrosound = soundBank.GetCue("electrocute");
                        electrosound.Play();
                         soundBank.PlayCue("getready");
                        slidindtext newtext = new slidindtext(.8f, 1.3f, 2.3f, "Get Ready", spritebatch, floatingnumberfont, messagebackgroundtexture, messageboxlefttexture, messageboxrighttexture, this);
                        floatingslidindtext.Add(newtext);
                    }
                }
                if (!gamestarted)
                {
                    // Once the board is ready, matchstarttimer counts down, with a bleep when it
                    // first falls below 3, 2 and 1. HUD alpha rises as 1 - t / 4, so it is 0.5 at
                    // t = 2. Below zero the game starts, random directions are set and "Go!" is
                    // queued.
                    if (boardready)
                    {
                        matchstarttimer -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                        if (matchstarttimer < 3)
                        {
                            if (!played3)
                            {
                                soundBank.PlayCue("bleep");
                                played3 = true;
                            }
                        }
                        if (matchstarttimer < 2)
                        {
                            if (!played2)
                            {
                                soundBank.PlayCue("bleep");
                                played2 = true;
                            }
                        }
                        if (matchstarttimer < 1)
                        {
                            if (!played1)
                            {
                                soundBank.PlayCue("bleep");
                                played1 = true;
                            }
                        }
                        hudalphaamount = 1-matchstarttimer/4;
                        if (matchstarttimer < 0)
                        {
                            gamestarted = true;
                            soundBank.PlayCue("glassshatter");
                            setramdomdirections();
                            hudalphaamount = 255;
                            slidindtext newtext = new slidindtext(.8f, 1.3f, 2.8f, "  Go!  ", spritebatch, floatingnumberfont, messagebackgroundtexture, messageboxlefttexture, messageboxrighttexture, this);
                            soundBank.PlayCue("Go");
                            floatingslidindtext.Add(newtext);
                        }
                    }
                }
            }



            // The XACT audio engine is updated every frame, paused or not, so cues keep playing
            // and stopping normally.
            audioEngine.Update();
            if (!gamepaused && !otherScreenHasFocus)
            {
                // The background fade decays at 0.2 per second and is clamped at 0.
                if (backgroundfadeamount > 0)
                {
                    backgroundfadeamount -= .2f * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                }
                else
                {
                    backgroundfadeamount = 0;
                }
                // Queued sliding messages are released one at a time, one every
                // slidindtextaddtimemax seconds, so messages raised in the same frame appear one
                // after another. Dead ones are removed before the live ones are updated and
                // recoloured.
                if (floatingslidindtext.Count > 0)
                {
                    slidindtextaddtime += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    if (slidindtextaddtime > slidindtextaddtimemax)
                    {
                        slidindtextaddtime = 0;
                        currentslidindtext.Add(floatingslidindtext[0]);
                        floatingslidindtext.RemoveAt(0);
                    }
                }
                int showslidingcounter = currentslidindtext.Count;
                for (int i = 0; i < showslidingcounter; i++)
                {
                    if (currentslidindtext[i].dead)
                    {
                        currentslidindtext.RemoveAt(i);
                        showslidingcounter--;

                    }
                }
                for (int i = 0; i < currentslidindtext.Count; i++)
                {
                    currentslidindtext[i].update(gameTime);
                    currentslidindtext[i].screencolor = screencolor;
                }
                // Queued floating numbers are released the same way, with a ping for each. Dead
                // ones are removed before the update below.
                if (floatingnumberstoadd.Count > 0)
                {
                    floatingnumberaddtime += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    if (floatingnumberaddtime > floatingnumberaddtimemax)
                    {
                        floatingnumberaddtime = 0;
                        soundBank.PlayCue("ping");
                        currentfloatingnumbers.Add(floatingnumberstoadd[0]);
                        floatingnumberstoadd.RemoveAt(0);
                    }
                }
                int showfloatingcounter = currentfloatingnumbers.Count;
                for (int i = 0; i < showfloatingcounter; i++)
                {
                    if (currentfloatingnumbers[i].dead)
                    {
                        currentfloatingnumbers.RemoveAt(i);
                        showfloatingcounter--;

                    }
                }
                // Input is read first. Hover and holding flags on every collection are then
                // cleared before the players update, and each player's overpiece is cleared before
                // the board updates, so these flags start each frame false.
                updateinput(gameTime);
                //update all the piceces



                for (int i = 0; i < peicecolections.Count; i++)
                {

                    peicecolections[i].mouseover = false;
                    peicecolections[i].playerholdingpiece = false;
                }
                for (int i = 0; i < numberofplayers; i++)
                {
                    currentplayers[i].update(gameTime);
                }
                for (int i = 0; i < currentfloatingnumbers.Count; i++)
                {
                    currentfloatingnumbers[i].update(gameTime);
                }
                for (int i = 0; i < numberofplayers; i++)
                {
                    currentplayers[i].overpiece = false;
                }

                // The board is indexed [row, column], with the y count as the outer bound.
                for (int i = 0; i < numberofypieces; i++)
                {
                    for (int j = 0; j < numberofxpieces; j++)
                    {
                        currentboard[i, j].update(gameTime);
                    }
                }


                // Each player holding a group has it snapped through snapheldgroud before
                // collisions are checked.
                for (int i = 0; i < numberofplayers; i++)
                {
                    if (currentplayers[i].holdinggroup)
                    {

                        snapheldgroud(i);
                    }
                }

                // Collisions are checked only after the board is ready and the game has started,
                // and only until it is over.
                if (boardready)
                {


                    if (gamestarted)
                    {
                        if (!gameover)
                        {
                            updatecolisions();
                        }
                    }
                }
                for (int i = 0; i < peicecolections.Count; i++)
                {
                    peicecolections[i].update(gameTime);
                }

            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Returns the index of the first XPneeded threshold greater than testnumber, or the last
        /// index if none is. Example: with thresholds {100, 300, 600}, 250 gives 1 and 700 gives 2.
        /// </summary>
        private int getlevel(float testnumber)
        {

            for (int i = 0; i < XPneeded.Length; i++)
            {
                if (testnumber < XPneeded[i])
                {
                    return i;
                }
            }
            return XPneeded.Length - 1;

        }
    }
}
