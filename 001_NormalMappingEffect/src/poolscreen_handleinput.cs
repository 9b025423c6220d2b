/*
 * Reads controller and keyboard input each call for the pool game screen and turns it into changes
 * to the screen's own fields. It covers pausing, camera cycling, the help overlay, game-over
 * choices (next tournament round, tournament exit, network or local rematch, quit) and then the
 * shot controls for whoever holds the turn. The first part loops over the four local PlayerIndex
 * values and handles menu-level presses for each one that playerindexingame accepts, returning
 * early while an intro, overlay, timer or fade is running. After the loop it returns unless the
 * turn belongs to a human, maps that player's controlmethod to a controller, and handles the
 * ball-in-hand and ball-group prompts before aim, power, spin, cue height, nominations and
 * cue-ball placement. Most analog changes are multiplied by gelapsedametime / 1000, so each
 * constant is a rate per 1000 units of that field.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using HexyTrench;
using NormalMappingEffect.screens;
using NormalMappingEffect;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
#endregion

namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {
        /// <summary>
        /// Overrides GameScreen.HandleInput, letting the base class see the input first. Every
        /// early return below skips all later steps for this call, so the order of the checks
        /// decides which input wins in a frame.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            PlayerIndex pauseIndex;
            // Passing null accepts Start from any controller, and pauseIndex reports which one
            // pressed it so the pause screen knows its owner. Returning at once keeps the same
            // frame's other presses from reaching the game.
            if (input.IsNewButtonPress(Buttons.Start, null, out pauseIndex))
            {
                // networkSession is null in a local game; menupauser and onlyrealplayer are set
                // before AddScreen so they are already in place when the pause screen is added.
                poolpausescreen temp = new poolpausescreen(networkSession, false);

                temp.menupauser = pauseIndex;
                temp.onlyrealplayer = true;
                ScreenManager.AddScreen(temp);
                return;
            }

      
            // Walks PlayerIndex.One to PlayerIndex.Four (values 0 to 3). Because many branches
            // return, a press by a lower index can stop higher indices, and all shot handling
            // after the loop, from running in the same frame.
            for (PlayerIndex m = 0; m <= (PlayerIndex)3; m++)
            {
                

                if (playerindexingame(m))
                {
                    // While the left/right shot display is shown or its timer is above zero, all
                    // input is dropped, including the shot controls after the loop.
                    if (drawleftrightshot == true || leftrighttimer > 0)
                    {
                        return;
                    }

                    

                    // When storedlastcameramode is set, X cancels the AI camera instead of cycling
                    // modes; if lastcameramode was 1 it drops to 0 and the first entries of
                    // cameraDistance and cameraArc are saved into the backup fields before
                    // cancledaicam is raised.
                    if (gamestarted == true && input.IsNewButtonPress(Buttons.X, m) && storedlastcameramode == true)
                    {
                        if (lastcameramode == 1)
                        {
                            lastcameramode = 0;
                            backupcameradist = cameraDistance[0];
                            backupcameraarc = cameraArc[0];
                        }

                        cancledaicam = true;
                        return;
                    }

                    // In a network game where this machine is not the active system, X cycles
                    // cameramode downward 3, 2, 1, 0 and from 0 back to 3. The current position,
                    // look-at and up vectors become the lerp start points and lerpcameratime
                    // restarts at 0, so the blend begins from where the camera is now.
                    if (networkSession != null && activesystem == false && gamestarted == true && input.IsNewButtonPress(Buttons.X, m))
                    {
                        setlastcueballlookat = false;
                        cameramode--;
                        if (cameramode < 0)
                        {
                            cameramode = 3;
                        }
                        lerpcameratime = 0;
                        lerpcamraposition = cameraposition;
                        lerpcameralookat = cameralookat;
                        lerpcameraup = cameraup;
                    }
                    // Nothing past this point runs during the long intro pass or the left/right
                    // shot display.
                    if (drawlongintropass == true || drawleftrightshot == true)
                    {
                        return;
                    }

                    // In network games input waits until multicuehidetimer reaches
                    // multicuehidetimermax.
                    if (networkSession != null && multicuehidetimer < multicuehidetimermax)
                    {
                        return;
                    }

                    // While anyonecancelhelp is set, each index reaching this line takes over
                    // helpshower, so the highest index that gets here in a frame ends up owning
                    // the help overlay.
                    if (anyonecancelhelp == true)
                    {
                        helpshower = m;
                    }


                    // Operator precedence reads this as Back OR (A AND slide-on AND owner): Back
                    // from any index can toggle the overlay, while A only counts when the overlay
                    // is sliding on and this index owns it.
                    if (input.IsNewButtonPress(Buttons.Back, m) || input.IsNewButtonPress(Buttons.A, m) && controlscreenslideon == true && helpshower == m)
                    {
                        // With the slide off, the overlay opens only if it is not already drawn;
                        // helpshower records the opener so only that index can page or close it.
                        if (controlscreenslideon == false)
                        {
                            if (drawcontroilscreen == false)
                            {
                                ScreenManager.soundBank.PlayCue("BEEP1C");
                                helpshower = m;
                                startcontrolscreen();
                                return;
                            }
                        }
                        else
                        {
                            // Any qualifying press here clears anyonecancelhelp, but only the
                            // owning index actually turns controlscreenslideon off.
                            anyonecancelhelp = false;
                            if (helpshower == m)
                            {
                                ScreenManager.soundBank.PlayCue("BEEP1C");
                                controlscreenslideon = false;
                                return;
                            }
                        }
                    }

                    // While the controls overlay is drawn, left or right on either thumbstick
                    // pages through help screens, only for the owning index.
                    if (drawcontroilscreen == true)
                    {
                        if (input.IsNewButtonPress(Buttons.LeftThumbstickLeft, m) ||
                            input.IsNewButtonPress(Buttons.RightThumbstickLeft, m))
                        {
                            if (helpshower == m)
                            {
                                ScreenManager.soundBank.PlayCue("BEEP1C");
                                currenthelpscreen--;
                            }
                        }

                        if (input.IsNewButtonPress(Buttons.LeftThumbstickRight, m) ||
                           input.IsNewButtonPress(Buttons.RightThumbstickRight, m))
                        {
                            if (helpshower == m)
                            {
                                currenthelpscreen++;
                                ScreenManager.soundBank.PlayCue("BEEP1C");
                            }
                        }

                        // The page index wraps at both ends: with currenthelpscreenmax 4, going
                        // right from 3 gives 0 and going left from 0 gives 3.
                        if (currenthelpscreen > currenthelpscreenmax - 1)
                        {
                            currenthelpscreen = 0;
                        }
                        if (currenthelpscreen < 0)
                        {
                            currenthelpscreen = currenthelpscreenmax - 1;
                        }
                    }

                    // Game-over and intro handling run only when the overlay is not drawn, and not
                    // until covreedtimer has reached covreedtimermax.
                    if (drawcontroilscreen == false)
                    {
                        if (covreedtimer < covreedtimermax)
                        {
                            return;
                        }

                        // At game over, A continues in one of four ways depending on tournament
                        // and network state, and B asks to quit.
                        if (this.gameover == true)
                        {
                            if (input.IsNewButtonPress(Buttons.A, m))
                            {
                                if (tornuy == true)
                                {
                                    // Tournament won with rounds left (tornyround not yet equal to
                                    // tornyroundmax): A shows the left/right shot display, clears
                                    // loadedavatars and firsttornymatch, starts the game-over fade
                                    // and re-racks.
                                    if (playerswontorny == true && tornyround != tornyroundmax)
                                    {
                                        if (tornuy == true)
                                        {
                                            drawleftrightshot = true;
                                            leftrighttimer = 0;
                                            loadedavatars = false;
                                            firsttornymatch = false;
                                        }
                                        this.gameoverfadeout = true;
                                        rackup();
                                        return;
                                    }
                                    else
                                    {
                                        // Otherwise the tournament ends in two presses. The first
                                        // sets tornyround to -1, makes firsttornymatch true only
                                        // if the players did not win, raises tornyfadeout and
                                        // re-racks; a later A, once gameoverfadetextwait exceeds
                                        // 2, starts the game-over fade and clears tornyfadeout.
                                        if (tornyfadeout == false)
                                        {
                                            drawleftrightshot = true;
                                            leftrighttimer = 0;
                                            tornyround = -1;
                                            loadedavatars = false;
                                            if (playerswontorny == true)
                                            {
                                                firsttornymatch = false;
                                            }
                                            else
                                            {
                                                firsttornymatch = true;
                                            }


                                            tornyfadeout = true;
                                            rackup();
                                            return;
                                        }
                                        if (gameoverfadetextwait > 2)
                                        {
                                            gameoverfadeout = true;
                                            tornyfadeout = false;
                                        }
                                    }
                                }
                                else
                                {
                                    // Outside tournaments the stored game info is cast to
                                    // poolgameinfostorage; a network game that is not against the
                                    // AI takes the network branch.
                                    poolgameinfostorage temp = (poolgameinfostorage)Program.currentgameinfostorage;
                                    if (networkSession != null && temp.poolaigame == false)
                                    {
                                        // With only one player left, the session is left, the
                                        // stored info is switched to an AI game and
                                        // NormalMappingEffectGame.currentpoolscreen is re-racked,
                                        // with the versus fade and intro-camera exit started.
                                        if (onlyonplayerleft == true)
                                        {
                                            this.gameoverfade = 0;
                                            poolNetworkSessionComponent.strightLeaveSession(ScreenManager);
                                            poolgameinfostorage temp2 = (poolgameinfostorage)Program.currentgameinfostorage;
                                            temp2.poolaigame = true;
                                            NormalMappingEffectGame.currentpoolscreen.rackup();
                                            this.versesfadeout = true;
                                            this.lerpoutofintrocamera = true;
                                        }
                                        else
                                        {
                                            // Otherwise a rematch is requested: wantsrematch is
                                            // set and the integer 10 is sent from the first local
                                            // gamer with reliable in-order delivery.
                                            wantsrematch = true;
                                            LocalNetworkGamer gamerwecontrol = networkSession.LocalGamers[0];

                                            if (gamerwecontrol != null)
                                            {
                                                packetWriter.Write((int)10);
                                                gamerwecontrol.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                                            }
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // Local or AI rematch; the gameoverfadeout guard makes
                                        // repeated A presses call rackup only once.
                                        if (gameoverfadeout == false)
                                        {
                                            gameoverfadeout = true;
                                            rematch = true;
                                            rackup();
                                        }
                                        return;
                                    }
                                }
                            }
                            // B opens the quit confirmation, and ConfirmQuitMessageBoxAccepted
                            // runs if it is accepted. When a tournament was lost, the box is
                            // offered only before tornyfadeout is raised, so it cannot start
                            // during the exit fade.
                            if (input.IsNewButtonPress(Buttons.B, m))
                            {
                                if (tornuy == true)
                                {
                                    if (playerswontorny == true)
                                    {
                                        poolmessageboxscreen confirmQuitMessageBox = new poolmessageboxscreen(Resources.ConfirmQuitGame);
                                        confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
                                        ScreenManager.AddScreen(confirmQuitMessageBox);
                                        return;
                                    }
                                    if (playerswontorny == false && tornyfadeout == false)
                                    {
                                        poolmessageboxscreen confirmQuitMessageBox = new poolmessageboxscreen(Resources.ConfirmQuitGame);
                                        confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
                                        ScreenManager.AddScreen(confirmQuitMessageBox);
                                        return;
                                    }
                                }
                                else
                                {
                                    poolmessageboxscreen confirmQuitMessageBox = new poolmessageboxscreen(Resources.ConfirmQuitGame);
                                    confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
                                    ScreenManager.AddScreen(confirmQuitMessageBox);
                                    return;
                                }
                            }
                        }
                        // Before game over, A during the first intro pass skips it in a local game
                        // by starting the versus fade and an intro-camera exit with
                        // introcameratimermax 2; lerpoutofintrocamera stops a second press from
                        // restarting it. In a network game the press is consumed with no effect.
                        if (this.gameover == false)
                        {
                            if (input.IsNewButtonPress(Buttons.A, m) && drawintropass1 == true)
                            {
                                if (networkSession == null && lerpoutofintrocamera == false)
                                {
                                    this.versesfadeout = true;
                                    this.introcameratimer = 0;
                                    this.introcameratimermax = 2;
                                    this.lerpoutofintrocamera = true;
                                }

                                return;
                            }
                            // Rolls keyboard state so the Enter and G checks later can detect new
                            // presses; lastGamePadState takes the gamepad state read after the
                            // loop on the previous call.
                            lastKeyboardState = currentKeyboardState;
                            lastGamePadState = currentGamePadState;
                            currentKeyboardState = Keyboard.GetState();

                            // On an AI turn, local indices can still cycle the camera with X,
                            // using the same downward wrap as above.
                            if (players[playerturn, teamplayersnumber[playerturn]].aiplayer == true)
                            {
                                if (gamestarted == true && input.IsNewButtonPress(Buttons.X, m))
                                {
                                    cameramode--;
                                    if (cameramode < 0)
                                    {
                                        cameramode = 3;
                                    }
                                    lerpcameratime = 0;
                                    lerpcamraposition = cameraposition;
                                    lerpcameralookat = cameralookat;
                                    lerpcameraup = cameraup;
                                }
                                if (input.IsNewButtonPress(Buttons.A, m) && drawintropass1 == true)
                                {
                                    if (networkSession == null && lerpoutofintrocamera == false)
                                    {
                                        this.versesfadeout = true;
                                        this.introcameratimer = 0;
                                        this.introcameratimermax = 2;
                                        this.lerpoutofintrocamera = true;
                                    }

                                    return;
                                }
                            }
                        }
                    }
                }
            }

            // After the loop, shot controls apply only on a human turn, outside game over and with
            // the overlay closed; in a network game a turn whose controlmethod is 5 is also
            // skipped.
            if (players[playerturn, teamplayersnumber[playerturn]].aiplayer == true)
            {
                return;
            }
            if (gameover == true)
            {
                return;
            }
            if (drawcontroilscreen == true)
            {
                return;
            }
            if (networkSession != null && players[playerturn, teamplayersnumber[playerturn]].controlmethod == 5)
            {
                return;
            }
            if (players[playerturn, teamplayersnumber[playerturn]].aiplayer == true)
            {
                return;
            }

            // controlmethod minus one gives the controller: controlmethod 1 maps to
            // PlayerIndex.One (0) and 4 to PlayerIndex.Four (3).
            PlayerIndex controllingPlayer = (PlayerIndex)players[playerturn, teamplayersnumber[playerturn]].controlmethod - 1;

            // Look up inputs for the active player profile.
            currentGamePadState = GamePad.GetState(controllingPlayer);



            // Ball-in-hand prompt, taken locally or on the active system of a network game: B sets
            // placingwhite so the cue ball can be moved by hand, and A leaves it where it is. Both
            // clear gotballinhand and return, so the choice uses up the frame; the IsDisposed
            // check skips the sound on a disposed bank.
            if (networkSession == null || (networkSession != null && activesystem == true))
            {
                if (this.gotballinhand == true)
                {
                    if (input.IsNewButtonPress(Buttons.B, controllingPlayer))
                    {
                        this.gotballinhand = false;
                        placingwhite = true;
                        if (ScreenManager.soundBank.IsDisposed == false)
                        {
                            ScreenManager.soundBank.PlayCue("BEEP1C");
                        }
                        return;
                    }
                    if (input.IsNewButtonPress(Buttons.A, controllingPlayer))
                    {
                        this.gotballinhand = false;
                        placingwhite = false;
                        if (ScreenManager.soundBank.IsDisposed == false)
                        {
                            ScreenManager.soundBank.PlayCue("BEEP1C");
                        }
                        return;
                    }
                }
            }

            // Ball-group prompt: A calls changesetteam(1) and B calls changesetteam(0), then the
            // prompt closes and the frame ends.
            if (networkSession == null || (networkSession != null && activesystem == true))
            {
                if (twoballetypespotted == true)
                {
                    if (input.IsNewButtonPress(Buttons.A, controllingPlayer))
                    {
                        changesetteam(1);
                        twoballetypespotted = false;
                        if (ScreenManager.soundBank.IsDisposed == false)
                        {
                            ScreenManager.soundBank.PlayCue("BEEP1C");
                        }
                        return;
                    }
                    if (input.IsNewButtonPress(Buttons.B, controllingPlayer))
                    {
                        changesetteam(0);
                        twoballetypespotted = false;
                        if (ScreenManager.soundBank.IsDisposed == false)
                        {
                            ScreenManager.soundBank.PlayCue("BEEP1C");
                        }
                        return;
                    }
                }
            }

            // While either prompt is still open nothing below runs, so aim and power stay frozen
            // until it is answered; on the non-active system of a network game the prompt flags
            // also stop input here.
            if (this.gotballinhand == true)
            {
                return;
            }
            if (this.twoballetypespotted == true)
            {
                return;
            }
            // Same downward camera cycle as in the loop, for the controller that owns the turn.
            if (gamestarted == true && input.IsNewButtonPress(Buttons.X, controllingPlayer))
            {
                cameramode--;
                if (cameramode < 0)
                {
                    cameramode = 3;
                }
                lerpcameratime = 0;
                lerpcamraposition = cameraposition;
                lerpcameralookat = cameralookat;
                lerpcameraup = cameraup;
            }

            // Power input is taken only after the game starts, with the balls at rest, both prompt
            // fades gone and no cue ball being placed. The raw button state is read rather than a
            // new press, so this branch runs on every frame A is held.
            if (gamestarted == true && ballsmoving == false && twoballsmenufade <= 0 && ballinhandfade <= 0 && this.placingwhite == false)
            {
                GamePadButtons buttonstates = input.CurrentGamePadStates[(int)controllingPlayer].Buttons;

                if (buttonstates.A == ButtonState.Pressed)
                {
                    // finishedplacingwhite is cleared when a placement is confirmed, so the A
                    // press that drops the cue ball does not also start a stroke; it turns true
                    // again on a frame where A is up.
                    if (this.finishedplacingwhite == true)
                    {
                        // With the screen's controlmethod at 1, holding A only marks holdinga and
                        // the power comes from cuepoweramount on release. Otherwise power swings
                        // while A is held: it rises by 190 per 1000 units of gelapsedametime until
                        // above maxpower, then falls at that rate until below 3, then rises again.
                        // Example: gelapsedametime 16 moves it 3.04 per frame.
                        if (controlmethod == 1)
                        {
                            players[playerturn, teamplayersnumber[playerturn]].holdinga = true;
                        }
                        else
                        {
                            if (pullbackandshoot == false)
                            {
                                players[playerturn, teamplayersnumber[playerturn]].holdinga = true;

                                if (players[playerturn, teamplayersnumber[playerturn]].powerdown == false)
                                {
                                    if (players[playerturn, teamplayersnumber[playerturn]].poweramount > maxpower)
                                    {
                                        players[playerturn, teamplayersnumber[playerturn]].powerdown = true;
                                    }
                                    else
                                    {
                                        players[playerturn, teamplayersnumber[playerturn]].poweramount += 95 * 2 * gelapsedametime / 1000;
                                    }

                                }
                                else
                                {
                                    if (players[playerturn, teamplayersnumber[playerturn]].poweramount < 3)
                                    {
                                        players[playerturn, teamplayersnumber[playerturn]].powerdown = false;
                                    }
                                    else
                                    {
                                        players[playerturn, teamplayersnumber[playerturn]].poweramount -= 95 * 2 * gelapsedametime / 1000;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With A up, on the active system or in a game that is not live, a held stroke
                    // is released: holdinga clears and pullbackandshoot and shoveup are raised.
                    // pullbackandshoot also blocks further power swinging and aim rotation in this
                    // method.
                    if (activesystem == true || livegame == false)
                    {
                        finishedplacingwhite = true;
                        if (players[playerturn, teamplayersnumber[playerturn]].holdinga == true)
                        {
                            players[playerturn, teamplayersnumber[playerturn]].holdinga = false;
                            pullbackandshoot = true;
                            shoveup = true;
                            if (controlmethod == 1)
                            {
                                players[playerturn, teamplayersnumber[playerturn]].poweramount = cuepoweramount;
                            }
                        }
                    }
                }
            }

            // Enter, edge-checked against lastKeyboardState, or a new A press confirms a hand
            // placement. The cue ball is rejected if any ball whose mytype is not 2 has its centre
            // closer than two radii; comparing squared distances avoids a square root, so radius 3
            // gives a limit of 36.
            if ((currentKeyboardState.IsKeyDown(Keys.Enter) && lastKeyboardState.IsKeyUp(Keys.Enter)) || input.IsNewButtonPress(Buttons.A, controllingPlayer))
            {
                if (placingwhite == true)
                {
                    bool overlapping = false;

                    for (int i = 0; i < balls.Count; i++)
                    {
                        poolball poolisthis = (poolball)balls[i];
                        if (poolisthis.mytype != 2)
                        {
                            if (Vector3.DistanceSquared(balls[i].position, this.cueball.position) < (this.cueball.Radius * 2) * (this.cueball.Radius * 2))
                            {
                                overlapping = true;
                            }
                        }
                    }
                    // A valid placement sets the cue to height 100 with chip mode off and returns
                    // to aiming; an overlap plays the menuback cue and keeps the ball in hand.
                    if (overlapping == false)
                    {
                        shownplacingwhitecontrolls = true;
                        this.chipmode = false;
                        this.cuehight = 100;

                        this.finishedplacingwhite = false;
                        placingwhite = false;
                        cueball.Active = true;
                    }
                    else
                    {
                        ScreenManager.soundBank.PlayCue("menuback");
                    }
                }
            }

            // Holding the left shoulder enters chip mode: cuehight jumps to at least 124, then
            // rises 32 per 1000 units of gelapsedametime up to 175. testhight moves alongside it
            // with no bounds.
            if (currentGamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
            {
                this.chipmode = true;

                if (this.cuehight < 124)
                {
                    this.cuehight = 124;
                }
                testhight += 5 * gelapsedametime / 1000;
                this.cuehight += 32f * gelapsedametime / 1000;
                if (this.cuehight > 175f)
                {
                    this.cuehight = 175f;
                }
            }
            // The right shoulder lowers cuehight at the same rate; once it drops below 124 chip
            // mode ends and the height snaps to 100, so cuehight is always either 100 or within
            // 124 to 175.
            if (currentGamePadState.Buttons.RightShoulder == ButtonState.Pressed)
            {
                testhight -= 5 * gelapsedametime / 1000;
                this.cuehight -= 32f * gelapsedametime / 1000;
                if (this.cuehight < 124)
                {
                    this.chipmode = false;
                    this.cuehight = 100;
                }
            }

            // Chip mode holds cuepoweramount at a minimum of 170, applied every frame it is on.
            if (this.chipmode == true && this.cuepoweramount < 170)
            {
                this.cuepoweramount = 170;
            }

            // D-pad left adds side spin up to 0.05 at 0.03 per 1000 units of gelapsedametime; with
            // gelapsedametime 16 that is 0.00048 per frame, about 105 frames to the cap. In trial
            // mode spin stays 0 and, once dpadtimer exceeds dpadtimermax, a locked-feature box
            // opens whose acceptance runs buyselectedAccepted.
            if (ballsmoving == false)
            {
                GamePadDPad dpad2 = currentGamePadState.DPad;
                if (dpad2.Left == ButtonState.Pressed)
                {
                    if (Guide.IsTrialMode == false)
                    {
                        spinamount += .03f * gelapsedametime / 1000;
                        if (spinamount > .05f)
                        {
                            spinamount = .05f;
                        }
                    }
                    else
                    {
                        spinamount = 0;
                        if (dpadtimer > dpadtimermax)
                        {
                            poolmessageboxscreen confirmbuy;
                            confirmbuy = new poolmessageboxscreen(poolResource.spincontrollocked);
                            confirmbuy.Accepted += buyselectedAccepted;
                            ScreenManager.AddScreen(confirmbuy);
                        }
                    }
                }
            }
            if (ballsmoving == false)
            {
                GamePadDPad dpad = currentGamePadState.DPad;
                // D-pad right mirrors left down to -0.05; in full mode it also resets dpadtimer to
                // 0.
                if (dpad.Right == ButtonState.Pressed)
                {
                    if (Guide.IsTrialMode == false)
                    {
                        spinamount -= .03f * gelapsedametime / 1000;
                        if (spinamount < -.05f)
                        {
                            spinamount = -.05f;
                        }
                        dpadtimer = 0f;
                    }
                    else
                    {
                        spinamount = 0;

                        if (dpadtimer > dpadtimermax)
                        {
                            poolmessageboxscreen confirmbuy;
                            confirmbuy = new poolmessageboxscreen(poolResource.spincontrollocked);
                            confirmbuy.Accepted += buyselectedAccepted;
                            ScreenManager.AddScreen(confirmbuy);
                            dpadtimer = 0f;
                        }

                    }
                }
            }

            // Y steps the nominated pocket and wraps at the end of the pockets array, so with 6
            // entries index 5 goes to 0; nomanatedscale is set to its maximum and the change is
            // flagged.
            if (ballsmoving == false && input.IsNewButtonPress(Buttons.Y, controllingPlayer))
            {
                nomanateedpocket++;
                if (nomanateedpocket > pockets.Length - 1)
                {
                    nomanateedpocket = 0;
                }
                changednomanatedpocket = true;

                nomanatedscale = nomanatedscalemax;
               
            }

            // B restarts the nominated-ball search from index 0 through getnextnomanatedball and
            // flags the change.
            if (ballsmoving == false && input.IsNewButtonPress(Buttons.B, controllingPlayer))
            {
                nomanatedballindex = 0;

                getnextnomanatedball(nomanatedballindex);
                changednomanatedball = true;
            }



            // D-pad up and down keep backspinamount within -0.015 to 0.015, changing at 0.015 per
            // 1000 units of gelapsedametime, with the same trial-mode lock and dpadtimer reset as
            // side spin.
            if (ballsmoving == false)
            {
                GamePadDPad dpad3 = currentGamePadState.DPad;
                if (dpad3.Up == ButtonState.Pressed)
                {
                    if (Guide.IsTrialMode == false)
                    {
                        backspinamount += .015f * gelapsedametime / 1000;
                        if (backspinamount > .015f)
                        {
                            backspinamount = .015f;
                        }
                    }
                    else
                    {
                        backspinamount = 0;

                        if (dpadtimer > dpadtimermax)
                        {
                            poolmessageboxscreen confirmbuy;
                            confirmbuy = new poolmessageboxscreen(poolResource.spincontrollocked);
                            confirmbuy.Accepted += buyselectedAccepted;
                            ScreenManager.AddScreen(confirmbuy);
                            dpadtimer = 0f;
                        }
                    }
                }
            }
            if (ballsmoving == false)
            {
                if (currentGamePadState.DPad.Down == ButtonState.Pressed)
                {
                    if (Guide.IsTrialMode == false)
                    {
                        backspinamount -= .015f * gelapsedametime / 1000;
                        if (backspinamount < -.015f)
                        {
                            backspinamount = -.015f;
                        }
                    }
                    else
                    {
                        backspinamount = 0;

                        if (dpadtimer > dpadtimermax)
                        {
                            poolmessageboxscreen confirmbuy;
                            confirmbuy = new poolmessageboxscreen(poolResource.spincontrollocked);
                            confirmbuy.Accepted += buyselectedAccepted;
                            ScreenManager.AddScreen(confirmbuy);
                            dpadtimer = 0f;
                        }
                    }
                }
            }

            // While aiming, power is fixed at 8 and the left stick drives rotation and cue power.
            if (placingwhite == false)
            {
                float fastertimmer = 1.68f;
                this.power = 8;



                // rotationpower grows each frame by 0.0081 times the curved stick deflection, not
                // scaled by time, and is then capped at the raw deflection, so it climbs gradually
                // but drops at once when the stick eases off. Clicking the left stick forces full
                // rotationpower and raises the speed factor from 1.68 to 2.9.
                if (rotationpower < 1f)
                {
                    rotationpower += 0.0081f * PowerCurve(Math.Abs(currentGamePadState.ThumbSticks.Left.X));
                }
                if (rotationpower > Math.Abs(currentGamePadState.ThumbSticks.Left.X))
                {
                    rotationpower = Math.Abs(currentGamePadState.ThumbSticks.Left.X);
                }
                if (currentGamePadState.Buttons.LeftStick == ButtonState.Pressed)
                {
                    fastertimmer = 2.9f;
                    rotationpower = 1f;
                }

                // Aim is frozen while balls move or once a stroke has been released; the turn
                // amount is PowerCurve of stick X times speed factor times rotationpower, scaled
                // by gelapsedametime / 1000.
                if (ballsmoving == false && pullbackandshoot == false)
                {
                    cuerotation += PowerCurve(currentGamePadState.ThumbSticks.Left.X) * (fastertimmer * rotationpower) * (gelapsedametime / 1000);
                }


                // Pushing the stick up lowers cuepoweramount by Y times 180 per 1000 units and
                // pulling down raises it; Y = 1 with gelapsedametime 16 removes 2.88. The result
                // is then held between 3 and maxpower.
                if (ballsmoving == false)
                {
                    cuepoweramount -= currentGamePadState.ThumbSticks.Left.Y * 90 * 2 * gelapsedametime / 1000;
                }


                if (cuepoweramount > maxpower)
                {
                    cuepoweramount = maxpower;
                }
                if (cuepoweramount < 3)
                {
                    cuepoweramount = 3;
                }
            }
            else
            {
                // During hand placement the left stick slides the cue ball relative to the camera
                // on the table plane. Transposing the view matrix lets its Right row give the
                // camera's right axis in world space.
                if (cueball != null)
                {
                    Matrix x = view;
                    x = Matrix.Transpose(x);

                    // Create a vector pointing the direction the camera is facing, but ignoring the
                    // vertical component.
                    Vector3 forward = -cameraposition;

                    // Camera mode 2 uses Vector3.Backward as forward; other modes flatten the
                    // direction toward the world origin and fall back to Vector3.Forward when it
                    // is zero so Normalize never receives a zero vector.
                    if (cameramode == 2)
                    {
                        forward = Vector3.Backward;
                    }
                    else
                    {
                        forward.Y = 0;

                        if (forward == Vector3.Zero)
                            forward = Vector3.Forward;

                        forward.Normalize();
                    }


                    // Calculate the vectors for moving left/right relative to the camera.
                    Vector3 right = x.Right;

                    // Dropping the Y component and renormalizing keeps stick movement level with
                    // the table.
                    right.Y = 0;
                    right.Normalize();

                    forward.Normalize();


                    // power is 3 while placing, and the ball moves 43 per 1000 units of
                    // gelapsedametime per stick axis; full stick right with gelapsedametime 16
                    // moves it 0.688.
                    this.power = 3f;
                    cueball.position += currentGamePadState.ThumbSticks.Left.X * right * (43f * (gelapsedametime / 1000));

                    cueball.position += forward * currentGamePadState.ThumbSticks.Left.Y * (43f * (gelapsedametime / 1000));

                    // Placement is clamped: X to 84..155 when the in-hand range is Baulk or on the
                    // break and to -149..155 otherwise, Z to -87..87, and Y to at least 15.702782.
                    // Active and onGround are set on each placement frame.
                    if (currentinhandrange == inhandrange.Baulk || onbreak == true)
                    {
                        if (cueball.position.X < 84)
                        {
                            cueball.position.X = 84;
                        }
                        if (cueball.position.X > 155)
                        {
                            cueball.position.X = 155;
                        }
                    }
                    else
                    {
                        if (cueball.position.X < -149)
                        {
                            cueball.position.X = -149;
                        }
                        if (cueball.position.X > 155)
                        {
                            cueball.position.X = 155;
                        }
                    }


                    if (cueball.position.Z < -87)
                    {
                        cueball.position.Z = -87;
                    }
                    if (cueball.position.Z > 87)
                    {
                        cueball.position.Z = 87;
                    }
                    if (cueball.position.Y < 15.702782f)
                    {
                        cueball.position.Y = 15.702782f;
                    }


                    cueball.Active = true;
                    cueball.onGround = true;
                }
            }

            // Arrow keys nudge xamount and zamount by 0.01 per call without time scaling; G calls
            // addball only on a new press, relying on the keyboard state rolled inside the player
            // loop.
            if (currentKeyboardState.IsKeyDown(Keys.Up)) xamount += 0.01f;
            if (currentKeyboardState.IsKeyDown(Keys.Down)) xamount -= 0.01f;
            if (currentKeyboardState.IsKeyDown(Keys.Left)) zamount += 0.01f;
            if (currentKeyboardState.IsKeyDown(Keys.Right)) zamount -= 0.01f;

            if (currentKeyboardState.IsKeyDown(Keys.G) && lastKeyboardState.IsKeyUp(Keys.G))
            {
                this.addball();
            }
        }
    }
}
