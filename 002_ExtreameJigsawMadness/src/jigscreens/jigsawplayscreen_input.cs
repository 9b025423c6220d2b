using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using HexyTrench;
using Microsoft.Xna.Framework.Content;
namespace ExtreameJigsawMadness.jigscreens
{
    public partial class jigsawplayscreen : jigsawbasescreen
    {
        /// <summary>
        /// Handles one gamepad player for one frame; timestep is in seconds and only feeds the
        /// shuffle timer, while cursor moves are a fixed amount per frame. It has two modes: while
        /// the controls panel is shown only X and Y are read, otherwise the full play and game-over
        /// controls run. Most actions fire on a press edge, meaning the button is down now and was
        /// up in oldgamnepadstate.
        /// </summary>
        public virtual void updatecontrollers(float timestep, int playernumber)
        {
            // controllmethod 1 to 4 maps to PlayerIndex.One to Four; 0 means mouse and is never
            // passed here by updateinput, so the minus one stays in range for pad players.
            PlayerIndex it = (PlayerIndex)(currentplayers[playernumber].controllmethod - 1);
            GamePadState currentState = GamePad.GetState(it);

            
            
            // A missing pad only raises the flag and records which player lost it; the rest of the
            // frame still runs on the empty state. updateinput clears controllerdisconnected just
            // before each call.
            if(!currentState.IsConnected)
            {
                controllerdisconnected = true;
                disconnectedindex = playernumber;
            }
            
            
            // While the controls panel is up, X opens the help screen and Y slides the panel away,
            // but Y works only once a game is running and not over.
            if(drawcontroilscreen)
            {
                if (currentState.Buttons.X == ButtonState.Pressed && currentplayers[playernumber].oldgamnepadstate.Buttons.X == ButtonState.Released)
                {
                    jighelpscreen newscreen = new jighelpscreen();
                    ScreenManager.AddScreen(newscreen);

                    currentplayers[playernumber].oldgamnepadstate = currentState;
                    
                }
                else if (currentState.Buttons.Y == ButtonState.Pressed && currentplayers[playernumber].oldgamnepadstate.Buttons.Y == ButtonState.Released 
                    &&!gameover&&gamestarted)
                {
                    soundBank.PlayCue("menuwoosh");
                    // Only the slide direction changes here; drawcontroilscreen is left true.
                    controlscreenslideon = false;
                }
                currentplayers[playernumber].oldgamnepadstate = currentState;
            }
            else
            {
                // D-pad directions are summed, so opposite directions cancel: Up plus Down gives
                // zero and no movement.
                Vector2 mymovment = new Vector2(0,0);

                if (currentState.DPad.Down == ButtonState.Pressed)
                {
                    mymovment += new Vector2(0, 1);
                }
                if (currentState.DPad.Up == ButtonState.Pressed)
                {
                    mymovment += new Vector2(0, -1);
                }
                if (currentState.DPad.Left == ButtonState.Pressed)
                {
                    mymovment += new Vector2(-1, 0);
                }
                if (currentState.DPad.Right == ButtonState.Pressed)
                {
                    mymovment += new Vector2(1, 0);
                }
                // Normalizing keeps diagonals at the same speed and is skipped for zero, whose
                // length would be a divide by zero. Down plus Right gives (1,1), normalized to
                // about (0.707,0.707); times 12 that is about 8.5 pixels on each axis and 12 along
                // the diagonal.
                if (mymovment != Vector2.Zero)
                {
                    mymovment.Normalize();
                }
                currentplayers[playernumber].mycoursourposition += mymovment * 12;
                // The left stick adds on top of the D-pad, up to 12 more pixels per frame per
                // axis; stick Y is positive upward while screen Y grows downward, hence the
                // subtraction.
                currentplayers[playernumber].mycoursourposition.X += currentState.ThumbSticks.Left.X * 12;
                currentplayers[playernumber].mycoursourposition.Y -= currentState.ThumbSticks.Left.Y * 12;
                // Cleared every frame and set again below only while A is held over, or holding, a
                // grouped piece.
                currentplayers[playernumber].holdinggroup = false;
                // Y opens the controls panel, starting at offset -1000 and sliding on because
                // controlscreenslideon is true; only during a running game.
                if (currentState.Buttons.Y == ButtonState.Pressed && currentplayers[playernumber].oldgamnepadstate.Buttons.Y == ButtonState.Released 
                    && !gameover&&gamestarted)
                {

                    drawcontroilscreen = true;
                    
                    controlscreenslideon = true;
                    
                    controlscreenoffset = -1000;
                    soundBank.PlayCue("menuwoosh");
                }
                // X calls dolock for this player, only during a running game.
                if (currentState.Buttons.X == ButtonState.Pressed && currentplayers[playernumber].oldgamnepadstate.Buttons.X == ButtonState.Released
                    && gamestarted && !gameover)
                {
                    dolock(playernumber);
                }

                // Start pauses only when startready is set; it is cleared here, so Start does
                // nothing more until other code sets it again. menupauser records which pad
                // paused.
                if (currentState.Buttons.Start == ButtonState.Pressed && currentplayers[playernumber].oldgamnepadstate.Buttons.Start == ButtonState.Released && startready)
                {

                    
                    
                    Program.menucolour = screencolor;
                    gamepaused = true;
                    jigpausescreen pausscreen = new jigpausescreen(null);
                    pausscreen.onlyrealplayer = true;
                    pausscreen.menupauser = it;
                    
                    
                    ScreenManager.AddScreen(pausscreen);
                    starttimer = 0f;

                    
                    startready = false;
                    // Returning here skips the rest of the frame, including storing
                    // oldgamnepadstate.
                    return;
                    
                }
                // Either shoulder changes the song, only when a music player exists.
                if (currentState.Buttons.LeftShoulder == ButtonState.Pressed&& currentplayers[playernumber].oldgamnepadstate.Buttons.LeftShoulder == ButtonState.Released&&jigProgram.mymusicplayer!=null)
                {
                    jigProgram.mymusicplayer.changesong();
                }
                if (currentState.Buttons.RightShoulder == ButtonState.Pressed && currentplayers[playernumber].oldgamnepadstate.Buttons.RightShoulder == ButtonState.Released&&jigProgram.mymusicplayer!=null)
                {
                    jigProgram.mymusicplayer.changesong();
                }
                // B on the game-over screens. In classic mode it returns to the main menu once
                // popfiished and showgameoverscreen are both true. Otherwise it acts only while
                // the loading screen is shown with no next texture pending, and only when the run
                // is over (no lives or no images left).
                if (currentState.Buttons.B == ButtonState.Pressed && currentplayers[playernumber].oldgamnepadstate.Buttons.B == ButtonState.Released && gameover)
                {
                    if (classicmode)
                    {
                        if (popfiished && showgameoverscreen)
                        {
                            LoadingScreen.Load(ScreenManager, false, new Jigmainmenu());
                        }
                        
                    }
                    else
                    if (drawloadingscreen && !loadnexttexture)
                    {
                        if (lives == 0 || outofimages)
                        {
                            if (gotonscoreboard)
                            {
                                // If saving throws, the single-player storage reference is dropped
                                // and the game goes to the main menu with a storage-removed
                                // message, returning at once so no score screen opens.
                                try
                                {
                                    Save();
                                }
                                catch
                                {
                                    Program.currentgameinfostorage.singleplayerstorage = null;
                                    MessageBoxScreen removestorage = new MessageBoxScreen(Resources.strageremoved, false);
                                    removestorage.showbuttions = false;
                                    removestorage.isPopup = true;
                                    ScreenManager.loadmainmenu( false, removestorage);
                                    return;
                                }
                             
                                

                            }
                            // In autoplay the game restarts straight away instead of showing
                            // scores.
                            if (autoplay)
                            {
                                resetgame();
                                loadnexttexture = true;
                            }
                            else
                            {
                                // The score screen's Accepted restarts through highscorerestart
                                // and Cancelled leaves through highscorequitquit.
                                Jighighscorescreen tempscreen = new Jighighscorescreen("ftftf");
                                ScreenManager.AddScreen(tempscreen);
                                tempscreen.Accepted += new EventHandler<EventArgs>(highscorerestart);
                                tempscreen.Cancelled += new EventHandler<EventArgs>(highscorequitquit);
                                tempscreen.partofgruntassult = true;
                                // When numberofplayers is not 1 the score screen opens on page 1.
                                if (numberofplayers != 1)
                                {
                                    tempscreen.currentpage = 1;
                                }

                                 // Highlight slot: multiplayer uses numberofplayers; single player
                                 // uses 0 for a new best score, else the slot after
                                 // currenthighscorelevel, so level 2 highlights slot 3.
                                 if (gotonscoreboard)
                                    {
                                        tempscreen.highlightscore = true;
                                        if (numberofplayers != 1)
                                        {
                                            tempscreen.highlightslot = numberofplayers;
                                        }
                                        else
                                        {
                                            if (sethighestscore)
                                            {
                                                tempscreen.highlightslot = 0;
                                            }
                                            else
                                            {
                                                tempscreen.highlightslot = currenthighscorelevel+1;
                                            }
                                        }


                                    }
                                
                               

                            }
                            // Whichever screen opened, the loading screen then slides off: its
                            // timer restarts, movingloadingscreen is on and loadingslideon off.
                            soundBank.PlayCue("menuwoosh");
                            loadingslideontimer = 0;
                            movingloadingscreen = true;
                            loadingslideon = false;
                        }

                        

                    }
                }

                // Holding B, not just pressing it, shuffles: each frame adds timestep to
                // suffletimer, and once it reaches suffletimermax the pieces get random directions
                // and the timer restarts. With a max of 1 second at 60 frames a second, about 60
                // frames of holding trigger one shuffle. Releasing B does not reset the timer, so
                // time from separate holds adds up; it is reset only on a shuffle or while no game
                // is running.
                if (currentState.Buttons.B == ButtonState.Pressed)
                {
                    if (gamestarted && !gameover)
                    {
                        if (currentplayers[playernumber].suffletimer < currentplayers[playernumber].suffletimermax)
                        {
                            currentplayers[playernumber].suffletimer += timestep;
                        }
                        else
                        {
                            
                            
                            setramdomdirections();
                            currentplayers[playernumber].suffletimer=0;
                        }
                    }
                    else
                    {
                        currentplayers[playernumber].suffletimer = 0;
                    }

                }

                // A after game over steps through the end screens. && binds tighter than ||, so
                // autoplay alone passes the test and this block runs every frame in autoplay.
                if (gameover)
                {

                    if (currentState.Buttons.A == ButtonState.Pressed && currentplayers[playernumber].oldgamnepadstate.Buttons.A == ButtonState.Released
                    || autoplay)
                    {
                        // With the loading screen up, a finished run (no lives or no images) saves
                        // and opens the score screen as the B handler does, without its
                        // loadnexttexture check; otherwise, if the next puzzle is ready, the
                        // loading screen slides off and newgame(true) starts it.
                        if (drawloadingscreen)
                        {
                            if (lives == 0 || outofimages)
                            {
                                if (gotonscoreboard)
                                {
                                    // On a save failure the storage is dropped, the main menu
                                    // opens with the message, and the method returns.
                                    try
                                    {
                                        Save();
                                    }
                                    catch
                                    {
                                        Program.currentgameinfostorage.singleplayerstorage = null;
                                        MessageBoxScreen removestorage = new MessageBoxScreen(Resources.strageremoved, false);
                                        removestorage.showbuttions = false;
                                        removestorage.isPopup = true;
                                        ScreenManager.loadmainmenu(false, removestorage);
                                        return;
                                    }

                                }
                                if (autoplay)
                                {
                                    resetgame();
                                    loadnexttexture = true;
                                }
                                else
                                {
                                    Jighighscorescreen tempscreen = new Jighighscorescreen("ftftf");
                                    ScreenManager.AddScreen(tempscreen);
                                    tempscreen.Accepted += new EventHandler<EventArgs>(highscorerestart);
                                    tempscreen.Cancelled += new EventHandler<EventArgs>(highscorequitquit);
                                    tempscreen.partofgruntassult = true;
                                    if (numberofplayers != 1)
                                    {
                                        tempscreen.currentpage = 1;
                                    }
                                    if (gotonscoreboard)
                                    {
                                        tempscreen.highlightscore = true;
                                        if (numberofplayers != 1)
                                        {
                                            tempscreen.highlightslot = numberofplayers;
                                        }
                                        else
                                        {
                                            if (sethighestscore)
                                            {
                                                tempscreen.highlightslot = 0;
                                            }
                                            else
                                            {
                                                tempscreen.highlightslot = currenthighscorelevel + 1;
                                            }
                                        }


                                    }

                                }
                                soundBank.PlayCue("menuwoosh");
                                loadingslideontimer = 0;
                                movingloadingscreen = true;
                                loadingslideon = false;
                            }
                            else if (nextpuzzleready)
                            {
                                soundBank.PlayCue("menuwoosh");
                                loadingslideontimer = 0;
                                movingloadingscreen = true;
                                loadingslideon = false;
                                newgame(true);
                            }
                        }
                        else if (canskipgameoverscreen || classicmode)
                        {
                            // Reached only when the loading screen is hidden and
                            // canskipgameoverscreen or classicmode is set.
                            if (classicmode)
                            {
                                // Classic mode opens the puzzle picker once the game-over popup
                                // has finished. The picker is told not to close itself on accept
                                // or cancel and is kept in currentselectscreen so
                                // ConfirmaiMessageBoxAccepted can close it after the Ready? box.
                                if (popfiished && showgameoverscreen)
                                {
                                    movinggameoverscreen = true;
                                    movingloadingscreen = true;

                                    loadingslideon = true;
                                    playedping = false;
                                    puzzleselectscreen puzzlescreen = new puzzleselectscreen("helloSam");
                                    soundBank.PlayCue("menuwoosh");
                                    puzzlescreen.closeonexcepted = false; ;
                                    puzzlescreen.coloseoncancle = false;
                                    puzzlescreen.Accepted += new EventHandler<EventArgs>(ConfirmselectedpuzzelBoxAccepted);
                                    puzzlescreen.Cancelled += new EventHandler<EventArgs>(ConfirmselectedpuzzelBoxcancle);
                                    currentselectscreen = puzzlescreen;
                                    ScreenManager.AddScreen(puzzlescreen);
                                    

                                }
                            }
                            else
                            {
                                
                                // In trial or demo mode with no images left, the buy screen opens
                                // with boottomainmenu set, and the return skips storing
                                // oldgamnepadstate.
                                if ((Guide.IsTrialMode || demomode) && outofimages)
                                {
                                    jigbuymescreen buyscreen = new jigbuymescreen();
                                    buyscreen.boottomainmenu = true;
                                    if (demomode)
                                    {
                                        buyscreen.demoscreen = true;
                                    }
                                    ScreenManager.AddScreen(buyscreen);
                                    return;
                                }
                                else
                                {
                                    // Otherwise the loading screen is shown and slid on while the
                                    // game-over screen moves away; the next A press then takes the
                                    // drawloadingscreen branch above.
                                    drawloadingscreen = true;
                                    
                                    soundBank.PlayCue("menuwoosh");
                                    movinggameoverscreen = true;
                                    movingloadingscreen = true;

                                    loadingslideon = true;
                                    playedping = false;
                                }

                            }

                        }

                    }


                }


                // A held over a piece picks it up. On the first frame of the hold the cursor snaps
                // to the piece, or to its group's centre computed fresh by findcenterpoint, and
                // both the current and last cursor positions get that value.
                if (currentState.Buttons.A == ButtonState.Pressed)
                {
                    if (currentplayers[playernumber].overpiece)
                    {
                        if (gameover)
                        {
                            // Pieces cannot be grabbed after game over; oldgamnepadstate is saved
                            // before returning so edge checks compare with this frame.
                            currentplayers[playernumber].oldgamnepadstate = currentState;
                            return;
                        }
                        if (currentplayers[playernumber].pickeduppiece == false)
                        {
                            currentplayers[playernumber].pickeduppiece = true;
                            Vector2 setposition = new Vector2();

                            if (currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].ingroup)
                            {
                                currentplayers[playernumber].holdinggroup = true;
                                currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup.findcenterpoint();
                                setposition = currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup.groupcenterpoint;

                                currentplayers[playernumber].lastmycoursourposition = setposition;
                                currentplayers[playernumber].mycoursourposition = setposition;

                            }

                            else
                            {
                                setposition = currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].myposition;

                                currentplayers[playernumber].lastmycoursourposition = setposition;
                                currentplayers[playernumber].mycoursourposition = setposition;

                            }


                        }
                        
                        
                        // pickuppice runs on every frame that A is held with the cursor over a
                        // piece, not only the first; the mouse path calls it only when the grab
                        // starts.
                        pickuppice(playernumber);
                        if (currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].ingroup)
                        {
                            currentplayers[playernumber].holdinggroup = true;
                            currentplayers[playernumber].currentgroupholding = currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup;
                        }
                        currentplayers[playernumber].holdingpiece = true;
                        

                        
                    }
                    // Also runs once the cursor is no longer marked over a piece, so a held group
                    // keeps holdinggroup and currentgroupholding after the per-frame clear above.
                    if (currentplayers[playernumber].holdingpiece && currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].ingroup)
                    {
                        currentplayers[playernumber].holdinggroup = true;
                        currentplayers[playernumber].currentgroupholding = currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup;
                    }
                        
                }
                else
                {
                    // Releasing A drops whatever was picked up, then clears both hold flags.
                    if(currentplayers[playernumber].pickeduppiece)
                    {
                        putdownpeice(playernumber);
                    }
                    
                    currentplayers[playernumber].holdingpiece = false;
                    currentplayers[playernumber].pickeduppiece = false;
                    
                }


               
                
                    // Triggers rotate on release: pulling past 0.2 only records the hold, and the
                    // first frame it is back at 0.2 or less rotates the current piece's group
                    // once, left for this trigger, if the player is over or holding a piece. A
                    // free cursor then jumps to the group's centre point; a held piece keeps the
                    // cursor where it is.
                    if (currentState.Triggers.Left>0.2f)
                    {
                        currentplayers[playernumber].holdingtriggerleft = true;
                    }
                    else if (currentplayers[playernumber].holdingtriggerleft)
                    {

                        if (currentplayers[playernumber].overpiece || currentplayers[playernumber].holdingpiece)
                        {
                            currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup.rotate = true;
                            currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup.left = true;

                            if (!currentplayers[playernumber].holdingpiece)
                            {
                                currentplayers[playernumber].mycoursourposition = currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup.groupcenterpoint;
                            }
                            soundBank.PlayCue("rotate");

                        }
                        currentplayers[playernumber].holdingtriggerleft = false;
                    }

                    // The right trigger works the same way but sets left to false for the other
                    // direction.
                    if (currentState.Triggers.Right>0.2f)
                    {
                        currentplayers[playernumber].holdingtriggerright = true;

                    }
                    else if (currentplayers[playernumber].holdingtriggerright)
                    {
                        if (currentplayers[playernumber].overpiece || currentplayers[playernumber].holdingpiece)
                        {
                            currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup.rotate = true;
                            
                            currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup.left = false;

                            soundBank.PlayCue("rotate");
                            if (!currentplayers[playernumber].holdingpiece)
                            {
                                currentplayers[playernumber].mycoursourposition = currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup.groupcenterpoint;
                            }
                        }
                        currentplayers[playernumber].holdingtriggerright = false;
                    }

                




                // Storing this frame's state here is what lets the press-edge tests work on the
                // next frame.
                currentplayers[playernumber].oldgamnepadstate = currentState;
            }
            
        }

        /// <summary>
        /// Cancelled on the score screen: back to the main menu.
        /// </summary>
        private void highscorequitquit(object sender, EventArgs e)
        {
            ScreenManager.loadmainmenu(false,null);
        }

        /// <summary>
        /// Accepted on the score screen: reset and flag the next texture to load, as autoplay does.
        /// </summary>
        private void highscorerestart(object sender, EventArgs e)
        {
            resetgame();
            loadnexttexture = true;
        }

        /// <summary>
        /// Last step of the classic puzzle choice, after Ready? is accepted: closes the picker held
        /// in currentselectscreen, switches the shared game info to classic mode and starts loading
        /// the next texture with the loading screen shown. The cast through object compiles for any
        /// type and throws InvalidCastException at run time if the storage is not a
        /// Jiggameplayinfomationstorage.
        /// </summary>
        public void ConfirmaiMessageBoxAccepted(object sender, EventArgs e)
        {
           

            
            currentselectscreen.ExitScreen();

            Jiggameplayinfomationstorage mystorage = (Jiggameplayinfomationstorage)(object)Program.currentgameinfostorage;
            mystorage.classicmode = true;


            loadnexttexture = true;

            drawloadingscreen = true;
        }


        /// <summary>
        /// Puzzle picked: asks Ready? before anything loads; only its Accepted event is handled.
        /// </summary>
        public void ConfirmselectedpuzzelBoxAccepted(object sender, EventArgs e)
        {
            MessageBoxScreen messageBox = new MessageBoxScreen("Ready?");
            messageBox.Accepted += ConfirmaiMessageBoxAccepted;

            ScreenManager.AddScreen(messageBox);
        }

        /// <summary>
        /// Confirmed quit from the picker: loads the main menu through LoadingScreen.
        /// </summary>
        public void ConfirmselectedpuzzelBoxcancleaccept(object sender, EventArgs e)
        {
          
            LoadingScreen.Load(ScreenManager, false, new Jigmainmenu());
        }

        /// <summary>
        /// Picker cancelled: asks Quit? and leaves for the main menu only if that is accepted.
        /// </summary>
        public void ConfirmselectedpuzzelBoxcancle(object sender, EventArgs e)
        {
            MessageBoxScreen messageBox = new MessageBoxScreen("Quit?");
            messageBox.Accepted += ConfirmselectedpuzzelBoxcancleaccept;
            ScreenManager.AddScreen(messageBox);


        }

        /// <summary>
        /// Runs all input for one update. The mouse is read once and shared by every mouse player;
        /// the keyboard keys at the end act on player 0 or the whole board and fire on release.
        /// </summary>
        private void updateinput(GameTime gametime)
        {
            MouseState current_state = Mouse.GetState();
            Vector2 mypositon = new Vector2(current_state.X, current_state.Y);
            

            // Player slots run from 0 to numberofplayers - 1; controllmethod 0 is the mouse, any
            // other value a gamepad.
            for (int i = 0; i < numberofplayers; i++)
            {
                if (currentplayers[i].controllmethod == 0)
                {


                    currentplayers[i].holdinggroup = false;
                    // The mouse player's cursor follows the real mouse position every frame,
                    // overwriting whatever was set on the last frame.
                    currentplayers[i].mycoursourposition = mypositon;
                    if (current_state.LeftButton == ButtonState.Pressed)
                    {
                        if (currentplayers[i].overpiece)
                        {
                            if (currentplayers[i].pickeduppiece == false)
                            {
                                currentplayers[i].pickeduppiece = true;
                                Vector2 setposition = new Vector2();

                                if (currentboard[currentplayers[i].currentpiecey, currentplayers[i].currentpiecex].ingroup)
                                {
                                    currentplayers[i].holdinggroup = true;
                                    currentboard[currentplayers[i].currentpiecey, currentplayers[i].currentpiecex].mygroup.findcenterpoint();
                                    setposition = currentboard[currentplayers[i].currentpiecey, currentplayers[i].currentpiecex].mygroup.groupcenterpoint;
                                }

                                else
                                {
                                    setposition = currentboard[currentplayers[i].currentpiecey, currentplayers[i].currentpiecex].myposition;


                                }
                                currentplayers[i].lastmycoursourposition = setposition;
                                currentplayers[i].mycoursourposition = setposition;
                                // The system mouse is moved to the snap point too; otherwise the
                                // next frame's read would put the cursor back where the mouse was,
                                // away from the piece.
                                Mouse.SetPosition((int)setposition.X, (int)setposition.Y);
                                // pickuppice runs only when the grab starts, unlike the gamepad
                                // path.
                                pickuppice(i);


                            }

                            if (currentboard[currentplayers[i].currentpiecey, currentplayers[i].currentpiecex].ingroup)
                            {
                                currentplayers[i].holdinggroup = true;
                                currentplayers[i].currentgroupholding = currentboard[currentplayers[i].currentpiecey, currentplayers[i].currentpiecex].mygroup;
                            }
                            currentplayers[i].holdingpiece = true;
                        }
                        // Keeps holdinggroup and the held group set while dragging, after the
                        // clear at the top of this player's pass.
                        if (currentplayers[i].holdingpiece && currentboard[currentplayers[i].currentpiecey, currentplayers[i].currentpiecex].ingroup)
                        {
                            currentplayers[i].holdinggroup = true;
                            currentplayers[i].currentgroupholding = currentboard[currentplayers[i].currentpiecey, currentplayers[i].currentpiecex].mygroup;
                        }

                    }
                    else
                    {
                        if(currentplayers[i].pickeduppiece)
                        {
                            putdownpeice(i);
                        }
                        currentplayers[i].holdingpiece = false;
                        currentplayers[i].pickeduppiece = false;

                    }
                }
                else
                {
                    // The flag is cleared before each pad player, so updatecontrollers sets it
                    // only for a pad it finds disconnected.
                    controllerdisconnected = false;
                    // TimeSpan.Milliseconds is only the whole-millisecond part, so a 16.67 ms
                    // frame gives 0.016 s and any whole seconds of a long frame are dropped.
                    updatecontrollers(gametime.ElapsedGameTime.Milliseconds / 1000.0f, i);

                }

            }

            // Get the current keyboard state.
            KeyboardState currentState = Keyboard.GetState();

            // Keys act on release: up now and down in oldstate. T marks every board cell to rotate
            // left; the second T block below also runs on the same release, after this one, and
            // rebuilds the board.
            if (currentState.IsKeyUp(Keys.T) && oldstate.IsKeyDown(Keys.T))
            {
                for (int a = 0; a < currentboard.GetLength(0); a++)
                {
                    for (int b = 0; b < currentboard.GetLength(1); b++)
                    {
                        currentboard[a, b].rotateleft = true;
                    }
                }

            }


            // Z and X rotate player 0's current group left or right, only while player 0 is over a
            // piece.
            if (currentState.IsKeyUp(Keys.Z) && oldstate.IsKeyDown(Keys.Z) && currentplayers[0].overpiece)
            {
                currentboard[currentplayers[0].currentpiecey, currentplayers[0].currentpiecex].mygroup.rotate = true;
                currentboard[currentplayers[0].currentpiecey, currentplayers[0].currentpiecex].mygroup.left = true;
                soundBank.PlayCue("rotate");

            

            }

           
            if (currentState.IsKeyUp(Keys.X) && oldstate.IsKeyDown(Keys.X) && currentplayers[0].overpiece)
            {
                currentboard[currentplayers[0].currentpiecey, currentplayers[0].currentpiecex].mygroup.rotate = true;

                currentboard[currentplayers[0].currentpiecey, currentplayers[0].currentpiecex].mygroup.left = false;
                soundBank.PlayCue("rotate");
            }
            // B adds a sliding 30 seconds warning to floatingslidindtext and plays the clock cue.
            if (currentState.IsKeyUp(Keys.B) && oldstate.IsKeyDown(Keys.B))
            {
                slidindtext temptext = new slidindtext(0.8f, 1.3f, 1.8f, "30 Seconds Left!!!", spritebatch, floatingnumberfont, messagebackgroundtexture,
                    messageboxlefttexture, messageboxrighttexture,this);

                soundBank.PlayCue("clock");

                floatingslidindtext.Add(temptext);
            }
            // Q starts a new game with newgame(false); W below calls resetdirections.
            if (currentState.IsKeyUp(Keys.Q) && oldstate.IsKeyDown(Keys.Q))
            {
                newgame(false);

            }
            if (currentState.IsKeyUp(Keys.W) && oldstate.IsKeyDown(Keys.W))
            {
                resetdirections();

            }

            // cutoutpeices rebuilds currentboard and the background through its out parameters and
            // updates the sizes and offsets passed by ref; every piece group's basescale is then
            // set to 1.0 over the new numberofypieces rows by numberofxpieces columns.
            if (currentState.IsKeyUp(Keys.T) && oldstate.IsKeyDown(Keys.T))
            {
                builddroplist = false;
                cutoutpeices(false, ref boardready, baseimage, out currentboard, ref numberofypieces, ref numberofxpieces,
                ref peicecolections, out backgroundtexture, ref xmoveamount, ref ymoveamount, ref basetexturelocation, ref boarderoffsety,
                ref boarderoffsetx);


                for (int a = 0; a < this.numberofypieces; a++)
                {
                    for (int b = 0; b < this.numberofxpieces; b++)
                    {
                        currentboard[a, b].mygroup.basescale = 1.0f;
                    }
                }
                
            }
           
            // E gives the pieces random directions, as a long B hold does.
            if (currentState.IsKeyUp(Keys.E) && oldstate.IsKeyDown(Keys.E))
            {
                setramdomdirections();
            }


            // R marks every cell to rotate right and plays the rotate cue once per cell, so a 6 by
            // 8 board plays it 48 times in one frame.
            if (currentState.IsKeyUp(Keys.R) && oldstate.IsKeyDown(Keys.R))
            {
                for (int a = 0; a < currentboard.GetLength(0); a++)
                {
                    for (int b = 0; b < currentboard.GetLength(1); b++)
                    {
                        currentboard[a, b].rotateright = true;
                        soundBank.PlayCue("rotate");
                    }
                }

            }

            // Saved last so the next frame can detect key releases.
            oldstate = currentState;
        }


    }

}
