/*
 * Runs one frame of the pool screen. It sets cue power limits and the cue's shove and pull-back
 * motion, which fires the shot. It then runs the shot clock, avatar loading and swapping, sign-in
 * and trial checks, HUD fades, camera modes, foul detection and the removal of potted balls,
 * collisions and controller checks. It ends with the base screen update and the current player's
 * update. All steps share the fields of the partial class, so order matters: balls marked dead in
 * one frame leave the list on the next, and covered is written late, so earlier steps see the
 * previous frame's value.
 */
using ExtreameJigsawMadness;
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using System;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace NormalMappingEffect
{
	public partial class poolscreen : GameScreen
	{
		/// <summary>
		/// Called once per frame. Flags such as ballsmoving, fouled and covered are read by early
		/// steps and written by later ones, so moving a block changes which frame sees a change.
		/// </summary>
		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// Only on a networked system that is not running the simulation. The power of the last
			// shot is tracked while nothing is held or pulled back; otherwise a flag freezes it
			// until the balls have moved.
			if (networkSession != null && !activesystem)
			{
				if (!cuesimulationState.holdinga && !cuedisplayState.holdinga && !waitingtillballsstopmovingtoupdatelastpower && !pullingbacktoshoot)
				{
					lastsetpower = cuepoweramount;
				}
				else
				{
					waitingtillballsstopmovingtoupdatelastpower = true;
				}
				// Once balls move, the freeze flag is cleared, so lastsetpower resumes tracking on
				// the next idle frame.
				if (ballsmoving)
				{
					waitingforvisitendturn = true;
					waitingtillballsstopmovingtoupdatelastpower = false;
				}
			}
			// While the balls are still, maxpower depends on the shot. It is 300 on the break,
			// where chip mode keeps its vertical aim. It is 180 for a flat shot, which also resets
			// the vertical aim and sets cue height to 100. It is 320 in chip mode.
			if (!ballsmoving)
			{
				if (onbreak)
				{
					maxpower = 300f;
					if (!chipmode)
					{
						cuedirection.Y = 0f;
					}
				}
				else if (!chipmode)
				{
					maxpower = 180f;
					cuedirection.Y = 0f;
					cuehight = 100f;
				}
				else
				{
					maxpower = 320f;
				}
				// AI players never chip. Clearing chipmode here means the next still frame picks
				// 180, or 300 on the break.
				if (players[playerturn, teamplayersnumber[playerturn]].aiplayer)
				{
					chipmode = false;
					cuehight = 100f;
				}
			}

			// Presence is set only while this screen has focus. Any exception from the gamer
			// services is swallowed so the frame carries on.
			try
			{
				if (!coveredByOtherScreen && !otherScreenHasFocus)
				{
					foreach (SignedInGamer signedInGamer in Gamer.SignedInGamers)
					{
                        if (networkSession == null)
                        {
                            signedInGamer.Presence.PresenceMode = GamerPresenceMode.SinglePlayer;
                        }
                        else
                        {
                            signedInGamer.Presence.PresenceMode = GamerPresenceMode.Multiplayer;
                        }
					}
				}
			}
			catch
			{
			}
			// Once the current player's group is set and has no balls left, they keep at most one
			// shot and no visits, unless twoshotscarry is set.
			if (!twoshotscarry && players[playerturn, teamplayersnumber[playerturn]].ballsleft == 0 && players[playerturn, teamplayersnumber[playerturn]].teamset)
			{
				if (players[playerturn, teamplayersnumber[playerturn]].visits > 0)
				{
					players[playerturn, teamplayersnumber[playerturn]].visits = 0;
				}
				if (players[playerturn, teamplayersnumber[playerturn]].shotsleft > 1)
				{
					players[playerturn, teamplayersnumber[playerturn]].shotsleft = 1;
				}
			}
			// In a network game, the shown power drops back to 3 whenever the current player is
			// neither holding the button nor in a pull-back stroke.
			if (networkSession != null && !players[playerturn, teamplayersnumber[playerturn]].holdinga && !pullbackandshoot)
			{
				players[playerturn, teamplayersnumber[playerturn]].poweramount = 3f;
			}
			// The system running the simulation never keeps the pull-back flag past this point.
			if (activesystem)
			{
				pullingbacktoshoot = false;
			}


			// An AI with ball in hand rolls once whether to place the cue ball. In the golable
			// range it places with probability 0.8 (NextDouble at or below 0.8); elsewhere the
			// odds are 0.5. gotballinhand is cleared in every branch, so the roll happens only
			// once.
			if (players[playerturn, teamplayersnumber[playerturn]].aiplayer && gotballinhand)
			{
				pullingbacktoshoot = false;
				if (currentinhandrange == WhiteRange.golable)
				{
					Random random = new Random();
					if (random.NextDouble() > 0.8)
					{
						gotballinhand = false;
						placingwhite = false;
					}
					else
					{
						gotballinhand = false;
						placingwhite = true;
					}
				}
				else
				{
					Random random2 = new Random();
					if (random2.NextDouble() > 0.5)
					{
						gotballinhand = false;
						placingwhite = false;
					}
					else
					{
						gotballinhand = false;
						placingwhite = true;
					}
				}
			}
			// A human with ball in hand in the golable range always goes straight to placing the
			// cue ball.
			if (!players[playerturn, teamplayersnumber[playerturn]].aiplayer && gotballinhand && currentinhandrange == WhiteRange.golable)
			{
				gotballinhand = false;
				placingwhite = true;
			}
			// Until the current player's group is set, the two-types-spotted flag is held false.
			if (!players[playerturn, teamplayersnumber[playerturn]].teamset)
			{
				twoballetypespotted = false;
			}
			// The charge sound plays while a human or the AI holds the shot button in a running
			// game. Its Pitch variable is power as a percentage of maxpower; for example, power 90
			// with maxpower 180 gives 50.
			if ((players[playerturn, teamplayersnumber[playerturn]].holdinga && !gameover && gamestarted) || (aiholdinga && !gameover && gamestarted))
			{
				if (!cuecharge.IsPlaying)
				{
					cuecharge = soundBank.GetCue("chargesound");
					cuecharge.Play();
				}
				cuecharge.SetVariable("Pitch", 100f * (players[playerturn, teamplayersnumber[playerturn]].poweramount / maxpower));
			}
			else if (cuecharge.IsPlaying)
			{
				cuecharge.Stop(AudioStopOptions.AsAuthored);
			}
			// With alwaysraiseholder on, the ball holder is forced up and its timer reset every
			// frame of a running game. While intros, help fades, ball in hand or the two-types
			// notice are showing, the timer is set to its max and raising is turned off instead.
			if (NormalMappingEffectGame.alwaysraiseholder)
			{
				if (!gameover && gamestarted)
				{
					raiseholder = true;
					ballholdertimer = 0f;
					if (drawintropass1 || !placingwhitefadeout || (!camerafadeout && helpaddedthisturn && helpdisplay == 1) || (!fullfadeout && helpaddedthisturn && helpdisplay == 2) || (gotballinhand || (!basicfadeout && helpaddedthisturn && helpdisplay == 0) || twoballetypespotted))
					{
						ballholdertimer = ballholdertimermax;
						raiseholder = false;
					}
				}
				else
				{
					raiseholder = false;
				}
			}
			// When the arcade screen is not being looked at, its texture advances every
			// aracdescreentimermax seconds and wraps to 0 after the last entry of arcadescreen1.
			// When it is looked at, it jumps to wantedarcademodescreen, setting the texture only
			// if the mode differs.
			if (!lookatarcade)
			{
				aracdescreentimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
				if (aracdescreentimer > aracdescreentimermax)
				{
					arcadescreenmode++;
					if (arcadescreenmode > arcadescreen1.Length - 1)
					{
						arcadescreenmode = 0;
					}
					aracdescreentimer = 0f;
					arcadescreentexture.SetValue(arcadescreen1[arcadescreenmode]);
				}
			}
			else if (arcadescreenmode != wantedarcademodescreen)
			{
				arcadescreenmode = wantedarcademodescreen;
				arcadescreentexture.SetValue(arcadescreen1[arcadescreenmode]);
			}
			// Idle shove while the button is held without a pull-back. shuveamount swings between
			// about -18 and 2. It accelerates at 95 or 90 units/s² toward a turning band, then
			// decelerates at 120 until the speed goes negative or a limit is crossed, at which
			// point the direction flips and the speed restarts at 0.
			if (!pullbackandshoot && (players[playerturn, teamplayersnumber[playerturn]].holdinga || aiholdinga))
			{
				if (shoveup)
				{
					shuveamount += shoveaddamount * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
					if (shuveamount > -6f)
					{
						shoveaddamount -= 120f * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
						if (shoveaddamount < 0f || shuveamount > 2f)
						{
							shoveup = false;
							shoveaddamount = 0f;
						}
					}
					else
					{
						shoveaddamount += 95f * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
					}
				}
				else
				{
					shuveamount -= shoveaddamount * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
					if (shuveamount < -12f)
					{
						shoveaddamount -= 120f * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
						if (shoveaddamount < 0f || shuveamount < -18f)
						{
							shoveup = true;
							shoveaddamount = 0f;
						}
					}
					else
					{
						shoveaddamount += 90f * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
					}
				}
			}
			// Power is floored at 2, so powerratio below stays above zero. That keeps the
			// pull-back target below -10 and the forward threshold above 2.
			if (players[playerturn, teamplayersnumber[playerturn]].poweramount < 2f)
			{
				players[playerturn, teamplayersnumber[playerturn]].poweramount = 2f;
			}
			if (pullbackandshoot)
			{
				// powerratio scales both stroke distance and acceleration; for example, power 90
				// with maxpower 180 gives 0.5.
				float powerratio = players[playerturn, teamplayersnumber[playerturn]].poweramount / maxpower;
				if (shoveup)
				{
					// Pull-back phase: keeps drawing the cue back until it reaches -22*powerratio-10, so
					// a full-power shot pulls back to -32 and the weakest to about -10.
					if (shuveamount > -22f * powerratio - 10f)
					{
						shuveamount -= shoveaddamount * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
						shoveaddamount += 200f * powerratio * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
					}
					else
					{
						// Past the pull-back target, the cue slows at 320 units/s². Once its speed
						// falls below 1, the stroke turns forward.
						shoveaddamount -= 320f * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
						if (shoveaddamount < 1f)
						{
							shoveup = false;
						}
					}
				}
				else
				{
					// Forward acceleration is 1400 times powerratio units/s², so a half-power
					// stroke speeds up at 700 and reaches the strike point later than a full-power
					// one.
					shoveaddamount += 1400f * powerratio * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
					// Forward phase: the shot is fired only once the cue passes 2+10*powerratio (e.g. 7
					// at half power), so playshot runs exactly once and the pull-back flag is
					// cleared in the same step.
					if (shuveamount > 2f + 100f * powerratio * 0.1f)
					{
						shuveamount = 0f;
						playshot();
						shoveaddamount = 0f;
						pullbackandshoot = false;
					}
					else
					{
						shuveamount += shoveaddamount * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
					}
				}
			}
			if (!gameover && (networkSession != null || networkSession == null) && gamestarted)
			{
				// The shot clock runs between shots. resetballtimer is set on every moving frame,
				// so the first still frame restores the timers to 5 and 30.
				if (!ballsmoving)
				{
					if (resetballtimer)
					{
						timertestnumber = 5f;
						multiplayertimer = 30f;
						resetballtimer = false;
					}
					// When the clock is exactly 0 on the simulating system, the turn is forfeited
					// as a foul. Holding is released and a shot is used. The Foul text is queued
					// and sent to peers once, a pending two-types choice resolves to team 0,
					// endturn runs, and the clock restarts at 30.
					if (multiplayertimer == 0f && activesystem)
					{
						timertestnumber = 5f;
						players[playerturn, teamplayersnumber[playerturn]].holdinga = false;
						players[playerturn, teamplayersnumber[playerturn]].shotsleft--;
						fouled = true;
						if (fouled && !playedfoul)
						{
							floatingslidindtext.Add(new poolslidingtext(1.8f, 2f, 1.1f, "Foul", base.ScreenManager.SpriteBatch, floatingnumberfont, tickboxtexture, null, null, this));
							playedfoul = true;
							sendfouledpacket();
						}
						if (twoballetypespotted)
						{
							changesetteam(0);
							twoballetypespotted = false;
						}
						endturn(gameTime);
						multiplayertimer = 30f;
					}
				}
				else
				{
					resetballtimer = true;
				}
			}
			// Avatars load on a background thread, created on demand while loadingavatars is set.
			// When loading ends, the exit event is signalled and the thread joined before the
			// reference is dropped, so the next load starts a new thread.
			if (loadingavatars)
			{
				if (backgroundThread == null)
				{
					backgroundThread = new Thread(BackgroundWorkerThread);
					backgroundThreadExit = new ManualResetEvent(false);
					backgroudthreadstarted = true;
					backgroundThread.Start();
				}
			}
			else if (backgroundThread != null)
			{
				backgroudthreadstarted = false;
				backgroundThreadExit.Set();
				backgroundThread.Join();
				backgroundThread = null;
			}
			// Prepared avatars replace the current ones only when no loader thread exists, and
			// their setupshadow flags are cleared. readytoswapavatars is cleared whether or not
			// the swap happened, so a request made while the thread is alive is dropped.
			if (readytoswapavatars)
			{
				if (backgroundThread == null)
				{
					swappingavatars = true;
					try
					{
						playersavatars = nextplayersavatars;
						try
						{
							if (playersavatars != null)
							{
								if (playersavatars[0] != null)
								{
									playersavatars[0].setupshadow = false;
								}
								if (playersavatars[1] != null)
								{
									playersavatars[1].setupshadow = false;
								}
							}
						}
                        catch { }
					}
                    catch { }
					nextplayersavatars = null;
					swappingavatars = false;
				}
				readytoswapavatars = false;
			}
			// The current game's settings come from Program.currentgameinfostorage. When it is
			// null, the avatar, sign-in and win/lose animation steps below are skipped.
			poolgameinfostorage poolgameinfostorage = (poolgameinfostorage)Program.currentgameinfostorage;
			if (poolgameinfostorage != null)
			{
                try
                {
                    // If nothing is loading or swapping and the player to move has no avatar, AI
                    // avatars are loaded in this call and taken at once.
                    if (!swappingavatars && !loadingavatars && (playersavatars == null || playersavatars[playerturn] == null))
                    {
						getnewavatarresults = true;
						loadavatarsai();
						playersavatars = nextplayersavatars;
					}
                }
                catch { }
				callshotsmode = poolgameinfostorage.calledshots;
				// Outside AI games, having no signed-in gamers, or any local human whose control
				// method is no longer signed in, quits to the main menu and shows a signed-out box
				// with no buttons. Each team's loop covers only its hightestplayernumber entries.
				if (!poolgameinfostorage.poolaigame)
				{
					if (Gamer.SignedInGamers.Count == 0)
					{
						screens.poolmessageboxscreen poolmessageboxscreen = new screens.poolmessageboxscreen(Resources.signedout, false);
						poolmessageboxscreen.showbuttions = false;
						quittomainmenu();
						base.ScreenManager.AddScreen(poolmessageboxscreen);
					}
					testforvalidsingleplayerstorage();
					for (int i = 0; i < hightestplayernumber[0]; i++)
					{
						if (!players[0, i].aiplayer && poolgameinfostorage.teamsplayers[0, i].localplayer && !currentplayerstillsignedin(players[0, i].controlmethod))
						{
							screens.poolmessageboxscreen signedoutbox = new screens.poolmessageboxscreen(Resources.signedout, false);
							signedoutbox.showbuttions = false;
							quittomainmenu();
							base.ScreenManager.AddScreen(signedoutbox);
						}
					}
					for (int j = 0; j < hightestplayernumber[1]; j++)
					{
						if (!players[1, j].aiplayer && poolgameinfostorage.teamsplayers[1, j].localplayer && !currentplayerstillsignedin(players[1, j].controlmethod))
						{
							screens.poolmessageboxscreen signedoutbox = new screens.poolmessageboxscreen(Resources.signedout, false);
							signedoutbox.showbuttions = false;
							quittomainmenu();
							base.ScreenManager.AddScreen(signedoutbox);
						}
					}
				}
				else
				{
					// In an AI game the intro shots are switched off and the intro camera is told
					// to lerp out. Whenever the screen is fully uncovered, it quits to the main
					// menu.
					drawlongintropass = false;
					drawleftrightshot = false;
					if (drawintropass1)
					{
						lerpoutofintrocamera = true;
					}
					if (!covered && !otherScreenHasFocus && !coveredByOtherScreen)
					{
						quittomainmenu();
					}
				}
				if (playersavatars != null)
				{
					// During the intro pass, avatars play win before the game starts and stay
					// neutral during play. After game over, the avatar whose index equals winner
					// plays win and the other plays lose. Outside the intro, both flags are
					// cleared.
					if (drawintropass1)
					{
						if (playersavatars != null)
						{
							for (int k = 0; k < 2; k++)
							{
								if (playersavatars[k] != null)
								{
									if (!gamestarted)
									{
										playersavatars[k].playwin = true;
									}
									else if (!gameover)
									{
										playersavatars[k].playwin = false;
										playersavatars[k].playlose = false;
									}
									else if (k == winner)
									{
										playersavatars[k].playwin = true;
										playersavatars[k].playlose = false;
									}
									else
									{
										playersavatars[k].playwin = false;
										playersavatars[k].playlose = true;
									}
								}
							}
						}
					}
					else
					{
						if (playersavatars[0] != null)
						{
							playersavatars[0].playwin = false;
							playersavatars[0].playlose = false;
						}
						if (playersavatars[1] != null)
						{
							playersavatars[1].playwin = false;
							playersavatars[1].playlose = false;
						}
					}
				}
			}
			// The two avatar slots are labelled crosswise: slot 0 gets player number 1 and slot 1
			// gets player number 0.
			if (playersavatars != null)
			{
				if (playersavatars[0] != null)
				{
					playersavatars[0].myplayernumber = 1;
				}
				if (playersavatars[1] != null)
				{
					playersavatars[1].myplayernumber = 0;
				}
			}
			// livegame mirrors whether a network session exists, and the session is pumped here
			// every frame.
			if (networkSession != null)
			{
				livegame = true;
				UpdateNetworkSession(gameTime);
			}
			else
			{
				livegame = false;
			}
			// At game over the start-handshake flags are reset. The tournament counts as won only
			// when the winning team's first player is human and this is the last round.
			if (gameover)
			{
				otherplayeratstart = false;
				waitingatstart = false;
				sentsatartmatch = false;
				sentnetworkstartedpacket = false;
				hittrycatch = false;
				if (!players[winner, 0].aiplayer)
				{
					playerswontorny = true;
				}
				else
				{
					playerswontorny = false;
				}
				if (tornyround == tornyroundmax)
				{
					if (playerswontorny)
					{
						wontorny = true;
					}
					else
					{
						wontorny = false;
					}
				}
			}
			// Camera lerp time grows until its max; each new camera lerp below resets it to 0.
			if (lerpcameratime < lerpcameratimermax)
			{
				lerpcameratime += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
			}
			if (drawcontroilscreen)
			{
				Updatearrowpulse(gameTime);
			}
			// After returning from a purchase attempt, still being in trial mode quits to the main
			// menu; the attempt flag is cleared either way.
			if (tryingtobuygame && !otherScreenHasFocus && !coveredByOtherScreen)
			{
				if (Guide.IsTrialMode)
				{
					quittomainmenu();
				}
				tryingtobuygame = false;
			}
			// covreedtimer counts seconds since the screen was last covered and stops growing once
			// it passes covreedtimermax.
			if (covered)
			{
				covreedtimer = 0f;
			}
			else if (covreedtimer < covreedtimermax)
			{
				covreedtimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
			}
			// aiholdinga is cleared whenever a human is to move on a system that runs the
			// simulation.
			if ((activesystem || networkSession == null) && !players[playerturn, teamplayersnumber[playerturn]].aiplayer)
			{
				aiholdinga = false;
			}
			// The HUD fades while covered, during the intro or on the controls screen. The
			// exception is the intro while the holder is up and not forced raised. hudfadeamount
			// moves one unit per second toward 0 or 1 and is snapped to the end value on the
			// following frame.
			if (covered || drawintropass1 || drawcontroilscreen)
			{
				hudfadeout = true;
			}
			else
			{
				hudfadeout = false;
			}
			if (drawintropass1 && ballholderhight > 0f && !NormalMappingEffectGame.alwaysraiseholder)
			{
				hudfadeout = false;
			}
			if (hudfadeout)
			{
				if (hudfadeamount > 0f)
				{
					hudfadeamount -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
				}
				else
				{
					hudfadeamount = 0f;
				}
			}
			else if (hudfadeamount < 1f)
			{
				hudfadeamount += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
			}
			else
			{
				hudfadeamount = 1f;
			}
			// Ambient avatars always update. Player avatars update only when no load is running.
			for (int l = 0; l < ambientavatars.Length; l++)
			{
				if (ambientavatars[l] != null)
				{
					ambientavatars[l].update(gameTime);
				}
			}
			if (!loadingavatars && playersavatars != null)
			{
				for (int m = 0; m < 2; m++)
				{
					if (playersavatars[m] != null)
					{
						playersavatars[m].update(gameTime);
					}
				}
			}
			// teamonlastball is worked out fresh each frame. For eight-ball and UK rules, it means
			// the current player's group is set with no balls left. For nine-ball, it means the
			// lowest ball on the table is 9. Other game types leave it false.
			teamonlastball = false;
			if (currentgametype == gametype.eightball || currentgametype == gametype.UkBlackBall)
			{
				if (players[playerturn, teamplayersnumber[playerturn]].teamset && players[playerturn, teamplayersnumber[playerturn]].ballsleft == 0)
				{
					teamonlastball = true;
				}
				else
				{
					teamonlastball = false;
				}
			}
			else if (currentgametype == gametype.nineball)
			{
				if (currentlowestballnumber == 9)
				{
					teamonlastball = true;
				}
				else
				{
					teamonlastball = false;
				}
			}
			// While an AI plays a shot in a non-AI game, the previous mode and the mode-1 distance
			// and arc are saved once. The camera then moves to mode 1 at distance 264 and arc
			// 17.33. When the AI turn ends or cancledaicam is set, the saved values come back.
			// Both changes start a lerp from the current camera position.
			if (!covered)
			{
				if (poolgameinfostorage != null && gamestarted && !poolgameinfostorage.poolaigame)
				{
					if (players[playerturn, teamplayersnumber[playerturn]].aiplayer && !placingwhite && !cancledaicam)
					{
						if (covered)
						{
							cameramode = 0;
						}
						if (!storedlastcameramode)
						{
							lastcameramode = cameramode;
							storedlastcameramode = true;
							cameramode = 1;
							backupcameradist = cameraDistance[cameramode];
							backupcameraarc = cameraArc[cameramode];
							cameraDistance[cameramode] = 264f;
							cameraArc[cameramode] = 17.33f;
							lerpcameratime = 0f;
							lerpcamraposition = cameraposition;
							lerpcameralookat = cameralookat;
							lerpcameraup = cameraup;
						}
					}
					else if (storedlastcameramode)
					{
						if (cancledaicam)
						{
							cameraDistance[cameramode] = backupcameradist;
							cameraArc[cameramode] = backupcameraarc;
							cameramode = lastcameramode;
							lerpcameratime = 0f;
							lerpcamraposition = cameraposition;
							lerpcameralookat = cameralookat;
							lerpcameraup = cameraup;
							storedlastcameramode = false;
						}
						else
						{
							cameraDistance[cameramode] = backupcameradist;
							cameraArc[cameramode] = backupcameraarc;
							cameramode = lastcameramode;
							lerpcameratime = 0f;
							lerpcamraposition = cameraposition;
							lerpcameralookat = cameralookat;
							lerpcameraup = cameraup;
							storedlastcameramode = false;
						}
					}
				}
				// cancledaicam lasts only until a human is to move.
				if (!players[playerturn, teamplayersnumber[playerturn]].aiplayer)
				{
					cancledaicam = false;
				}
			}
			// Balls are renumbered by list position every frame, so numbers shift after a potted
			// ball leaves the list.
			if (balls.Count > 0)
			{
				for (int n = 0; n < balls.Count; n++)
				{
					poolball poolball = (poolball)balls[n];
					poolball.ballsnumber = n;
				}
			}
			// playedfoul lets each foul queue its Foul text and packet only once, whichever of the
			// three identical checks sees it first.
			if (fouled && !playedfoul)
			{
				floatingslidindtext.Add(new poolslidingtext(1.8f, 2f, 1.1f, "Foul", base.ScreenManager.SpriteBatch, floatingnumberfont, tickboxtexture, null, null, this));
				playedfoul = true;
				sendfouledpacket();
			}
			// Sliding texts show one at a time: the oldest queued text moves into
			// currentslidindtext only when that list is empty.
			slidindtextaddtimemax = 1f;
			slidindtextaddtime += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
			if (floatingslidindtext.Count > 0 && currentslidindtext.Count == 0)
			{
				slidindtextaddtime = 0f;
				currentslidindtext.Add(floatingslidindtext[0]);
				floatingslidindtext.RemoveAt(0);
			}
			// Texts marked dead are dropped from currentslidindtext before the rest are updated.
			int listcount = currentslidindtext.Count;
			for (int textindex = 0; textindex < listcount; textindex++)
			{
				if (currentslidindtext[textindex].dead)
				{
					currentslidindtext.RemoveAt(textindex);
					listcount--;
				}
			}
			// Texts stay frozen while the controls screen is shown; otherwise they advance and
			// take the current screen colour.
			if (!drawcontroilscreen)
			{
				for (int textindex = 0; textindex < currentslidindtext.Count; textindex++)
				{
					currentslidindtext[textindex].update(gameTime);
					currentslidindtext[textindex].screencolor = screencolor;
				}
			}
			// covered is written here and read by the checks earlier in the next frame. It is true
			// while another screen has focus or the controls screen is shown.
			covered = otherScreenHasFocus;
			if (drawcontroilscreen)
			{
				covered = true;
			}
			// While another screen has focus, the HUD corner is rebuilt from the widescreen or
			// normal edge values and passed to the music player once settings are loaded.
			// Otherwise the d-pad timer climbs toward its max.
			if (otherScreenHasFocus)
			{
				if (Program.widescreen)
				{
					hudcornor = new Vector2((float)Program.hudedgex, (float)Program.hudedgey);
				}
				else
				{
					hudcornor = new Vector2((float)Program.hudedgexnormal, (float)Program.hudedgeynormal);
				}
				if (NormalMappingEffectGame.loadedgamesettings && jigProgram.mymusicplayer != null)
				{
					jigProgram.mymusicplayer.hudconor = hudcornor;
				}
			}
			else if (dpadtimer < dpadtimermax)
			{
				dpadtimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
			}
			// The ball holder rises at 70 units/s up to 70 and stays up for ballholdertimermax
			// seconds, then lowers at the same rate. At 16 ms frames it gains 1.12 per frame, so
			// the rise takes about 63 frames.
			if (raiseholder)
			{
				if (ballholderhight < 70f)
				{
					ballholderhight += 70f * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
				}
				else if (ballholdertimer < ballholdertimermax)
				{
					ballholdertimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
				}
				else
				{
					raiseholder = false;
					ballholdertimer = 0f;
				}
			}
			else if (ballholderhight > 0f)
			{
				ballholderhight -= 70f * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
			}
			// Rotations are wrapped into the -180 to 180 degree range via radians; for example,
			// 190 becomes -170.
			cameraRotation[cameramode] = MathHelper.ToDegrees(MathHelper.WrapAngle(MathHelper.ToRadians(cameraRotation[cameramode])));
			spincameraRotation = MathHelper.ToDegrees(MathHelper.WrapAngle(MathHelper.ToRadians(spincameraRotation)));

			// On becoming covered, the camera settings are backed up once and a spin of 10 degrees
			// per second starts from the current rotation, or from 0 in mode 2. The lerp targets
			// keep following the live camera while covered.
			if (covered)
			{
				if (!backedupcamera)
				{
					backedcameradistance[cameramode] = cameraDistance[cameramode];
					backedcamerarotation[cameramode] = cameraRotation[cameramode];
					backedcameraarc[cameramode] = cameraArc[cameramode];
					backedupcamera = true;
					spincameraRotation = cameraRotation[cameramode];
					if (cameramode == 2)
					{
						spincameraRotation = 0f;
					}
					spinlerptime = 0f;
				}
				spinlerptime += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
				if (spinlerptime > spinlerptimemax)
				{
					spinlerptime = spinlerptimemax;
				}
				spincameraRotation += 10f * (gameTime.ElapsedGameTime.Milliseconds / 1000f);
				backupspincameraRotation = spincameraRotation;
				lerpcameraarc = cameraArc[cameramode];
				lerpcameradistance = cameraDistance[cameramode];
				lerpcamerarotation = cameraRotation[cameramode];
				lerpcameratimer = 0f;
				blendcameraback = false;
			}
			else
			{
				// When uncovered, a camera that was backed up restarts spinlerptime at 0, unless
				// the intro is showing. The backup flag is cleared in every branch.
				spinlerptime += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
				if (spinlerptime > spinlerptimemax)
				{
					spinlerptime = spinlerptimemax;
				}
				if (drawintropass1)
				{
					backedupcamera = false;
				}
				else if (backedupcamera)
				{
					backedupcamera = false;
					spinlerptime = 0f;
				}
				else
				{
					backedupcamera = false;
				}
			}
			// The music player's stopped flag follows the global stopmusic setting every frame.
			if (NormalMappingEffectGame.stopmusic)
			{
				jigProgram.mymusicplayer.stopped = true;
			}
			else
			{
				jigProgram.mymusicplayer.stopped = false;
			}
			// The first-contact foul check runs until groups are set this turn. With a group set,
			// first hitting a ball whose type differs from the player's colours is a foul. This
			// does not apply when shotsleft is 1, or when the group has no balls left and the ball
			// hit is type 3. Without a group, hitting type 3 first is a foul. In nine-ball after
			// the break, first hitting anything but the lowest ball is a foul.
			if (!teamssetthisturn && firstballhit != null)
			{
				if (currentgametype == gametype.eightball || currentgametype == gametype.UkBlackBall)
				{
					if (players[playerturn, teamplayersnumber[playerturn]].teamset)
					{
						if (firstballhit.mytype != players[playerturn, teamplayersnumber[playerturn]].myballcolors && players[playerturn, teamplayersnumber[playerturn]].shotsleft != 1 && (players[playerturn, teamplayersnumber[playerturn]].ballsleft != 0 || firstballhit.mytype != 3) && (players[playerturn, teamplayersnumber[playerturn]].ballsleft != 0 || firstballhit.mytype != 3))
						{
							fouled = true;
						}
					}
					else if (firstballhit.mytype == 3)
					{
						fouled = true;
					}
				}
				else if (currentgametype == gametype.nineball && !onbreak && firstballhit != currentlowestball)
				{
					fouled = true;
				}
			}
			// The XACT audio engine is updated every frame so that cue plays, stops and variable
			// changes take effect.
			audioEngine.Update();
			// ballsmoving is recomputed only on a system that runs the simulation; on the passive
			// side of a live game it keeps its value.
			if (activesystem || !livegame)
			{
				ballsmoving = ballsstopped();
			}
			if (!gameover && players != null)
			{
				updateballsleft();
			}
			// Trial play is capped. The demo-over box appears while this screen has focus and a
			// human's group has fewer than 3 balls left, or in nine-ball once the lowest ball
			// passes 7.
			if (!isExiting && !otherScreenHasFocus && gamestarted && Guide.IsTrialMode)
			{
				if (currentgametype != gametype.nineball)
				{
					if (!players[playerturn, 0].aiplayer && players[playerturn, 0].teamset && players[playerturn, 0].ballsleft < 3)
					{
						screens.poolmessageboxscreen demooverbox = new screens.poolmessageboxscreen(poolResource.demoover);
						demooverbox.Accepted += buyselectedAccepted;
						demooverbox.Cancelled += ConfirmQuitMessageBoxAccepted;
						base.ScreenManager.AddScreen(demooverbox);
					}
				}
				else if (!players[playerturn, 0].aiplayer && currentlowestballnumber > 7)
				{
					screens.poolmessageboxscreen demooverbox = new screens.poolmessageboxscreen(poolResource.demoover);
					demooverbox.Accepted += buyselectedAccepted;
					demooverbox.Cancelled += ConfirmQuitMessageBoxAccepted;
					base.ScreenManager.AddScreen(demooverbox);
				}
			}
			// Dead actors are removed, and the index steps back so the element shifted into the
			// freed slot is still checked.
			listcount = Allactors.Count;
			for (int actorindex = 0; actorindex < listcount; actorindex++)
			{
				if (Allactors[actorindex].dead)
				{
					Allactors.RemoveAt(actorindex);
					listcount--;
					actorindex--;
				}
			}
			// Dead balls are moved to startpos and removed from play. Balls whose type is not 2
			// are also added to pottedballsballs.
			listcount = balls.Count;
			for (int ballindex = 0; ballindex < listcount; ballindex++)
			{
				if (balls[ballindex].dead)
				{
					poolball pottedball = (poolball)balls[ballindex];
					if (pottedball.mytype != 2)
					{
						pottedballsballs.Add(balls[ballindex]);
					}
					balls[ballindex].position = startpos;
					balls.RemoveAt(ballindex);
					listcount--;
					ballindex--;
				}
			}
			foreach (actor actor in Allactors)
			{
				actor.update(gameTime);
			}
			// A ball counts as potted when ballinpocket reports it or it lies more than 400 units
			// from the origin. pocketnumber is always written by ballinpocket, because an out
			// argument must be assigned. The ball is only marked dead here and leaves the list
			// next frame. Potting the cue ball requests a new one.
			foreach (poolball ball in balls)
			{
				int pocketnumber = 90;
				if (ballinpocket(ball, out pocketnumber) || Vector3.Distance(ball.position, Vector3.Zero) > 400f)
				{
					if (firstballpotted == null)
					{
						firstballpotted = ball;
					}
					ballpotted(ball, pocketnumber);
					ball.dead = true;
					if (ball == cueball)
					{
						addnewcueball = true;
					}
				}
			}
			// Collisions step only on a system that runs the simulation.
			if (!livegame || activesystem)
			{
				mycollisionmanager.update(gameTime);
			}
			// The camera follows the normal update only when no intro or side shot is playing.
			if (!drawintropass1 && !drawleftrightshot && !drawlongintropass)
			{
				UpdateCamera(gameTime);
			}
			// disconnectedcontroller is rebuilt by the pad loops each frame. While avatars load it
			// is not cleared first, so it can only turn true.
			if (!loadingavatars)
			{
				disconnectedcontroller = false;
			}
			// controlmethod minus one is cast to PlayerIndex, so 1 gives PlayerIndex.One; control
			// method 5 is skipped. A disconnected pad stores that slot's gamertag, or an empty
			// name if no one is signed in there; the last one found wins.
			for (int playernumber = 0; playernumber < hightestplayernumber[0]; playernumber++)
			{
				if (!players[0, playernumber].aiplayer && players[0, playernumber].controlmethod != 5)
				{
					PlayerIndex playerIndex = (PlayerIndex)(players[0, playernumber].controlmethod - 1);
					if (!GamePad.GetState(playerIndex).IsConnected)
					{
						SignedInGamer gamer = Gamer.SignedInGamers[playerIndex];
						disconnectedname = gamer != null ? gamer.Gamertag : "";
						disconnectedcontroller = true;
					}
				}
			}
			for (int playernumber = 0; playernumber < hightestplayernumber[1]; playernumber++)
			{
				if (!players[1, playernumber].aiplayer && players[1, playernumber].controlmethod != 5)
				{
					PlayerIndex playerIndex = (PlayerIndex)(players[1, playernumber].controlmethod - 1);
					if (!GamePad.GetState(playerIndex).IsConnected)
					{
						SignedInGamer gamer = Gamer.SignedInGamers[playerIndex];
						disconnectedname = gamer != null ? gamer.Gamertag : "";
						disconnectedcontroller = true;
					}
				}
			}
			// A fresh press of A on the pad, or a release of Space, toggles rotateLight.
			if ((currentGamePadState.Buttons.A == ButtonState.Pressed && lastGamePadState.Buttons.A != ButtonState.Pressed) || (currentKeyboardState.IsKeyUp(Keys.Space) && lastKeyboardState.IsKeyDown(Keys.Space)))
			{
				rotateLight = !rotateLight;
			}
			// gelapsedametime keeps this frame's elapsed milliseconds for use outside this method.
			gelapsedametime = gameTime.ElapsedGameTime.Milliseconds;
			// The base screen always updates as if it had focus and was uncovered.
			base.Update(gameTime, false, false);
			// After the base update, any new foul is announced. The turn ends once the balls have
			// stopped while waitingfdorballstostop is set, and the current player updates only
			// where the simulation runs.
			if (gamestarted)
			{
				if (fouled && !playedfoul)
				{
					floatingslidindtext.Add(new poolslidingtext(1.8f, 2f, 1.1f, "Foul", base.ScreenManager.SpriteBatch, floatingnumberfont, tickboxtexture, null, null, this));
					playedfoul = true;
					sendfouledpacket();
				}
				if (waitingfdorballstostop && !ballsmoving)
				{
					endturn(gameTime);
				}
				if ((activesystem || !livegame) && !drawcontroilscreen && !gameover && players != null)
				{
					players[playerturn, teamplayersnumber[playerturn]].update(gameTime);
				}
			}
		}
	}
}
