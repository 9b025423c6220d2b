/*
 * Handles the rules and turn flow of a pool game, plus sphere-against-triangle collision.
 * ballpinpocket and ballpotted judge each pocketed ball against the player's colours, call-shot
 * nomination and game type, setting fouled, team colours, pottedblack and twoballetypespotted.
 * endturn then reads and clears those flags to pick a winner or re-rack, decide shots, visits and
 * ball in hand, and move playerturn and teamplayersnumber to the next player. In a networked game
 * each change is mirrored as a packet that starts with an int tag and goes reliably, in order,
 * through the first local gamer, mostly only while activesystem is set. collideTriangle uses
 * CheckPointInTriangle and getLowestRoot to sweep a moving sphere against one triangle and keep
 * the earliest hit in a collision package passed by ref.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using HexyTrench;
//networking
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

using ExtreameJigsawMadness;


using System.Xml.Serialization;

namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {
        #region MultiplayerStuff2
        /// <summary>
        /// Sends a tag-only packet with no payload. It sends nothing unless the game is live and
        /// this machine holds activesystem.
        /// </summary>
        public void sendimpactpacket()
        {
            if (livegame)
            {
                // Look up our custom data structure using the gamer tag.
                LocalNetworkGamer localGamer;
                // Only the first local gamer is used as the sender, both here and in every other
                // send in this class.
                localGamer = networkSession.LocalGamers[0];

                // Write the data to a packet.
                if (activesystem && localGamer != null)
                {

                    packetWriter.Write((int)6);

                    localGamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                }
            }
        }
        /// <summary>
        /// Tells the remote machine about a foul by sending just the int tag. endturn calls this
        /// once per turn: it checks playedfoul first and sets it afterwards.
        /// </summary>
        void sendfouledpacket()
        {
            if (livegame)
            {
                // Look up our custom data structure using the gamer tag.
                LocalNetworkGamer localGamer;
                localGamer = networkSession.LocalGamers[0];

                // Write the data to a packet.
                if (localGamer != null && activesystem)
                {

                    
                    packetWriter.Write((int)5); // we are saying that this is a foul packet.

                    localGamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                }
            }
        }
        #endregion

        
        /// <summary>
        /// Closes a shot. It settles fouls, win and rematch cases, then decides whether the same
        /// player shoots again, uses a visit or hands over to the other team. It then syncs the
        /// result over the network and resets the per-turn flags. It reads flags that ballpotted
        /// set during the shot, so it must run after all balls of the shot have been judged. The
        /// winner and rematch paths return early, so the per-turn reset at the end is skipped on
        /// those paths.
        /// </summary>
        public void endturn(GameTime gameTime)
        {
            multicuehidetimer = 0;

            //so if this turn is over then basically the next turn if someone has potted s bunch of balls then they would die off, so these uses need to be saved. 
            bool gettingnewvisit = false;

            waitingforvisitendturn = false;
            waitingtillballsstopmovingtoupdatelastpower = false;
            // players is indexed [team, member], and teamplayersnumber[team] selects the active
            // member. A player who has cleared all their colour with a team already assigned is on
            // the final ball.
            if (players[playerturn, teamplayersnumber[playerturn]].ballsleft == 0 && players[playerturn, teamplayersnumber[playerturn]].teamset)
            {
                gettingnewvisit = true;
            }




            // Without twoshotscarry, a player on the final ball keeps no carried visits and at
            // most one shot. For example, shotsleft 2 becomes 1. The same clamp runs again further
            // down for the incoming player.
            if (twoshotscarry == false)
            {
                if (gettingnewvisit)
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
            }


            //I know we are defying logic here but if this is the guy who is in control of the simulation then he need to faithfully 
            //update it to be the same as mine basically. so we will leave it be like this. cos there could be some omnipotent one holding power for some reason.
            if (networkSession != null)
            {
                // Power is reset to 100 and the charge level to 3 in the simulation, display and
                // previous cue states and in the player's poweramount. This happens whenever a
                // session exists, so every machine starts the next shot from the same values.
                cuepoweramount = 100;
                lastsetpower = cuepoweramount;
                cuesimulationState.cuepower = cuepoweramount;
                cuesimulationState.chargedpower = 3;
                players[playerturn, teamplayersnumber[playerturn]].poweramount = (int)3;
                cuedisplayState.cuepower = cuepoweramount;
                cuedisplayState.chargedpower = 3;
                cuepreviousState.cuepower = cuepoweramount;
                cuepreviousState.chargedpower = 3;
            }

            //basically this is the rest point in my head where states will never stay the same past this point.

            chipmode = false;
            cuehight = 100;
            // In nine ball teamssetthisturn is cleared here. For the colour games it survives
            // until the AI team re-pick check further down.
            if (currentgametype == gametype.nineball)
            {
                teamssetthisturn = false;
            }


            changednomanatedball = false;
            changednomanatedpocket = false;
            drawplacingwhitecontrolsthisturn = false;
            drawcameracontrolsthisturn = false;
            drawbasiccontrolsthisturn = false;
            // oldturn is compared with playerturn after the hand-over logic. Only a real change of
            // team triggers the turn banner, the ball-in-hand rules and the full turn packet.
            int oldturn = playerturn;
            // A shot that touched no ball is a foul. playedfoul keeps the Foul banner and the foul
            // packet to once per turn. It is cleared only after the turn has been settled.
            if (firstballhit == null)
            {
                fouled = true;
                if (playedfoul == false)
                {
                    if (networkSession != null)
                    {
                        sendfouledpacket();
                    }

                    poolslidingtext newsliding = new poolslidingtext(1.8f, 2f, 1.1f, "Foul", ScreenManager.SpriteBatch, floatingnumberfont, tickboxtexture,null,null,this);
                    floatingslidindtext.Add(newsliding);

                }

                playedfoul = true;
            }

            // On a break, onbreak stays true only when the cue ball hit nothing. Any contact ends
            // the break state.
            if (onbreak)
            {
                if (firstballhit == null)
                {
                    onbreak = true;
                }
                else
                {
                    onbreak = false;
                }
            }

            waitingfdorballstostop = false;
            // The camera blend restarts from the current pose, with the time reset to zero.
            if (networkSession != null)
            {
                lerpcameratime = 0;
                lerpcamraposition = cameraposition;
                lerpcameralookat = cameralookat;
                lerpcameraup = cameraup;
            }

            ballpottedthisturn = false;

            // pottedblack is set by ballpotted for the whole team when the black, or the 9 in nine
            // ball, goes down.
            if (players[playerturn, teamplayersnumber[playerturn]].pottedblack == true)
            {
                // Potting the black on the break before any team is assigned forces a rematch. The
                // table is re-racked, the cue ball is re-added and the game is restarted. Packet
                // 12 then carries playerturn, and the method returns without changing turn.
                if (players[playerturn, teamplayersnumber[playerturn]].teamset == false && onbreak)
                {
                    rematch = true;
                    rackup();
                    addball();
                    gameover = false;
                    gamestarted = true;
                    #region netstuff
                    if (networkSession != null)
                    {
                        // Look up our custom data structure using the gamer tag.
                        LocalNetworkGamer localGamer;
                        localGamer = networkSession.LocalGamers[0];

                        // Write the data to a packet.

                        if (localGamer != null)
                        {

                            packetWriter.Write((int)12); // we are saying that this is a rematch packet.
                            packetWriter.Write(playerturn);
                            localGamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                        }

                    }

                    #endregion

                    return;
                }
                // The shooter loses after potting the black with a foul, or with no team set
                // outside nine ball. The winner becomes the other team, wrapping 0 to 1 and 1 to
                // 0. Otherwise the shooting team wins.
                if (fouled == true || (players[playerturn, teamplayersnumber[playerturn]].teamset == false && currentgametype != gametype.nineball))
                {
                    winner = playerturn + 1;
                    if (winner > 1)
                    {
                        winner = 0;
                    }

                }
                else
                {
                    winner = playerturn;
                }


                introfadeintime = 1;
                // The intro camera pass is only started when the stored game info marks this as a
                // non-AI game and covered is false.
                poolgameinfostorage thinginfo = (poolgameinfostorage)HexyTrench.Program.currentgameinfostorage;
                if (thinginfo.poolaigame == false)
                {
                    if (covered == false)
                    {

                        drawintropass1 = true;


                        lerpintoofintrocamera = true;
                    }

                }

                gameover = true;

                gameoverfadetextwait = 0;
                if (tornuy)
                {
                    hightornyround = tornyround;
                }


                // The winner's name is always taken from member 0 of the winning team, whoever
                // made the final shot.
                winnername = players[winner, 0].playername;
                firstballhit = null;
                firstballpotted = null;

                teamssetthisturn = false;
                #region networkstuff
                if (networkSession != null)
                {
                    // Look up our custom data structure using the gamer tag.
                    LocalNetworkGamer localGamer;
                    localGamer = networkSession.LocalGamers[0];
                    if (activesystem && localGamer != null)
                    {
                        // The winner packet carries the winning team index. It is only sent by the
                        // machine holding activesystem.
                        packetWriter.Write((int)7); // we are saying that this is a winner packet.
                        packetWriter.Write(winner);
                        localGamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                    }
                }
                #endregion
                // Returning here leaves playerturn, fouled and the shot counts unchanged. The
                // gameover flag is what moves the game on from this point.
                return;
            }

            // Only the first ball potted this turn decides the outcome. Your own colour without a
            // foul gives one more shot. An opponent ball that is neither colour 2 nor 3 keeps
            // shotsleft at 1 only if it already was 1. Everything else is a foul, including
            // colours 2 and 3 or an opponent ball while two shots are held.
            if (firstballpotted != null)
            {
                if (firstballpotted.mytype == players[playerturn, teamplayersnumber[playerturn]].myballcolors)
                {
                    if (fouled == false)
                    {
                        players[playerturn, teamplayersnumber[playerturn]].shotsleft = 1;
                    }
                }
                else if (firstballpotted.mytype != players[playerturn, teamplayersnumber[playerturn]].myballcolors && firstballpotted.mytype != 2 && firstballpotted.mytype != 3 && players[playerturn, teamplayersnumber[playerturn]].shotsleft == 1)
                {
                    if (fouled == false)
                    {
                        players[playerturn, teamplayersnumber[playerturn]].shotsleft = 1;
                    }
                }
                else // you made a wrong ball in but woudl still be allowed a hit.
                {
                    // The foul packet is sent before fouled is set here. playedfoul prevents a
                    // second packet when the no-contact foul above already sent one.
                    if (networkSession != null && playedfoul == false)
                    {
                        sendfouledpacket();
                    }
                    fouled = true;
                }
            }


            #region bailinhandtwoshot



            // When the cue ball must be put back, the turn always ends: shotsleft goes to 0 before
            // the hand-over check.
            if (addnewcueball)
            {
                players[playerturn, teamplayersnumber[playerturn]].shotsleft = 0;
            }


            // A foul with no shots left drops the count to -1. The <= 0 test below treats that the
            // same as 0.
            if (fouled == true && players[playerturn, teamplayersnumber[playerturn]].shotsleft == 0)
            {
                players[playerturn, teamplayersnumber[playerturn]].shotsleft--;
            }
            #endregion


            #region changeplayers

            // Out of shots: a stored visit is used up first and the same player keeps the table
            // (gotavisit). Only with no visits left does play pass to the other team.
            if (players[playerturn, teamplayersnumber[playerturn]].shotsleft <= 0)
            {
                bool gotavisit = false;
                if (players[playerturn, teamplayersnumber[playerturn]].visits > 0)
                {
                    players[playerturn, teamplayersnumber[playerturn]].visits--;
                    gotavisit = true;
                }
                else
                {
                    // The AI player's frag value is reset when it loses the table. ballpotted
                    // builds it up again on each pot.
                    if (players[playerturn, teamplayersnumber[playerturn]].aiplayer)
                    {
                        if (players[playerturn, teamplayersnumber[playerturn]].myai != null)
                        {
                            players[playerturn, teamplayersnumber[playerturn]].myai.frag = 0;
                        }
                    }

                    gettingnewvisit = false;

                    // Play alternates between teams 0 and 1. It is the incoming team's member
                    // index that advances, wrapping at hightestplayernumber. For example, with 3
                    // members, index 2 goes to 3 and wraps to 0.
                    playerturn++;
                    if (playerturn > 1)
                    {
                        playerturn = 0;
                    }


                    teamplayersnumber[playerturn]++;

                    if (teamplayersnumber[playerturn] >= hightestplayernumber[playerturn])
                    {
                        teamplayersnumber[playerturn] = 0;
                    }
                }
                // Ball counts are refreshed before the new shot allowance, so the final-ball clamp
                // below sees the current table.
                updateballsleft();
                // In twoShots and Ballinhand2shots modes a foul gives the next shooter 2 shots,
                // unless twoshotscarry is on. In every other case the next shooter gets exactly 1.
                if ((currentfoulmode == foulmode.twoShots && fouled == true && twoshotscarry == false) || (currentfoulmode == foulmode.Ballinhand2shots && fouled == true && twoshotscarry == false))//if you potted the wrong ball and do not have those rules on
                {
                    players[playerturn, teamplayersnumber[playerturn]].shotsleft = 2;
                }
                else
                {

                    players[playerturn, teamplayersnumber[playerturn]].shotsleft = 1;
                }
                // With twoshotscarry, a foul gives the incoming player a visit instead of a second
                // shot, as long as they still have balls or no team. Ball in hand is added in None
                // and Ballinhand2shots modes. When a stored visit was just used, those modes give
                // ball in hand without checking fouled.
                if (twoshotscarry)
                {
                    if (gotavisit == false)
                    {
                        if (fouled == true && (players[playerturn, teamplayersnumber[playerturn]].ballsleft != 0 || players[playerturn, teamplayersnumber[playerturn]].teamset == false))
                        {
                            players[playerturn, teamplayersnumber[playerturn]].visits = 1;
                            players[playerturn, teamplayersnumber[playerturn]].shotsleft = 1;

                            if ((currentfoulmode == foulmode.None) || currentfoulmode == foulmode.Ballinhand2shots)
                            {
                                gotballinhand = true;
                            }
                        }
                    }
                    else
                    {
                        if ((currentfoulmode == foulmode.None) || currentfoulmode == foulmode.Ballinhand2shots)
                        {
                            gotballinhand = true;
                        }
                    }
                }
            }
            // The per-shot results are cleared here, before the incoming player's final-ball check
            // and the packets. fouled itself stays set until after the packets are written.
            playedfoul = false;
            firstballhit = null;
            firstballpotted = null;
            gettingnewvisit = false;
        
            // Repeats the final-ball check and clamp, this time for whoever shoots next.
            updateballsleft();
            if (players[playerturn, teamplayersnumber[playerturn]].ballsleft == 0 && players[playerturn, teamplayersnumber[playerturn]].teamset)
            {
                gettingnewvisit = true;
            }

            if (twoshotscarry == false)
            {
                if (gettingnewvisit)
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
            }


            #region aiplayers
            // If an AI is next and both colours went down on the break in the turn that set teams,
            // its colour is re-chosen from getlowestballnumberteam. twoballetypespotted is set by
            // ballpotted.
            if (players[playerturn, teamplayersnumber[playerturn]].aiplayer)
            {
                if (teamssetthisturn)
                {
                    if (twoballetypespotted)
                    {
                        changesetteam(getlowestballnumberteam());
                        twoballetypespotted = false;
                    }
                }
            }

            teamssetthisturn = false;
            #endregion

            #endregion
            #region Talkingfloatingtext
            // For a human player, helpdisplay moves on one step per turn once help has started.
            if (players[playerturn, teamplayersnumber[playerturn]].aiplayer == false)
            {
                if (startedhelp == true)
                {
                    helpaddedthisturn = true;
                    helpdisplay++;

                }
            }
            // The "'s Turn" banner names the member of the new team who was just selected.
            if (oldturn != playerturn)
            {
                poolslidingtext newsliding = new poolslidingtext(1.8f, 2.3f, 0.9f, players[playerturn, teamplayersnumber[playerturn]].playername + "'s Turn", ScreenManager.SpriteBatch, floatingnumberfont, tickboxtexture,null,null,this);
                floatingslidindtext.Add(newsliding);




                #region ballinhand
 
                // Ball in hand after a foul: always in Ballinhand mode, and in Ballinhand2shots
                // mode only when shotsleft is not 1, meaning the two-shot award. In None mode ball
                // in hand is cleared and shots are capped at 1, overriding any earlier grant.
                if ((currentfoulmode == foulmode.Ballinhand) && fouled == true)//if you potted the wrong ball and do not have those rules, then you get ball in hand.
                {
                    gotballinhand = true;
                }
                if ((currentfoulmode == foulmode.Ballinhand2shots) && players[playerturn, teamplayersnumber[playerturn]].shotsleft != 1 && fouled == true)//if you potted the wrong ball and do not have those rules, then you get ball in hand.
                {
                    gotballinhand = true;
                }
                if (currentfoulmode == foulmode.None)
                {
                    if (players[playerturn, teamplayersnumber[playerturn]].shotsleft > 1)
                    {
                        players[playerturn, teamplayersnumber[playerturn]].shotsleft = 1;
                    }
                    gotballinhand = false;
                }
                #endregion


                #region netstuff2
                // The full hand-over is sent only when a remote gamer exists. Ball positions go
                // first via WriteNetworkPacketballs, then packet 3 with the turn fields.
                if (networkSession != null && livegame == true)
                {

                    // Look up our custom data structure using the gamer tag.
                    LocalNetworkGamer localGamer;
                    localGamer = networkSession.LocalGamers[0];

                    // Write the data to a packet.

                    if (networkSession.RemoteGamers.Count > 0)
                    {
                        if (activesystem && localGamer != null)
                        {
                            WriteNetworkPacketballs(packetWriter, gameTime, true);

                            localGamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                        

                            // Field order is playerturn, shotsleft, visits, fouled, addnewcueball,
                            // gotballinhand, onbreak. The reader must take them in exactly this
                            // order.
                            packetWriter.Write((int)3); // we are saying that this is a custom data packet.

                            packetWriter.Write(playerturn);
                            packetWriter.Write(players[playerturn, teamplayersnumber[playerturn]].shotsleft);
                            packetWriter.Write(players[playerturn, teamplayersnumber[playerturn]].visits);
                            packetWriter.Write(fouled);
                            packetWriter.Write(addnewcueball);
                            packetWriter.Write(gotballinhand);
                            packetWriter.Write(onbreak);

                            localGamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                            // After handing over, this machine clears its own ball-in-hand copy
                            // and drops activesystem. From then on ballinpocket returns false and
                            // ballpotted stops sending pot packets until activesystem is set
                            // again.
                            gotballinhand = false;
                            activesystem = false;
                        }
                    }
                }
                #endregion
            }
            else
            {
                // The same team keeps the table, so only packet 11 is sent. Its order is visits,
                // gotballinhand, addnewcueball, shotsleft, onbreak, which differs from packet 3.
                // It is sent without the remote-count or activesystem checks.
                if (networkSession != null && livegame)
                {

                    LocalNetworkGamer localGamer;
                    localGamer = networkSession.LocalGamers[0];

                    if (localGamer != null)
                    {

                        packetWriter.Write((int)11); // we are saying that this is a custom data packet.
                        packetWriter.Write(players[playerturn, teamplayersnumber[playerturn]].visits);
                        packetWriter.Write(gotballinhand);
                        packetWriter.Write(addnewcueball);
                        packetWriter.Write(players[playerturn, teamplayersnumber[playerturn]].shotsleft);
                        packetWriter.Write(onbreak);

                        localGamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);



                    }
                }
            }
            #endregion
            // fouled is cleared only after both packets are written, so they carry this shot's
            // foul state.
            fouled = false;
            #region bailinhandtwoshots
            // Re-adding the cue ball cancels ball in hand. The ball is then placed by addball and
            // the request flag is reset.
            if (addnewcueball)
            {
                gotballinhand = false;
            }
            #endregion

            updateballsleft();

            if (addnewcueball == true)
            {
                addball();
                addnewcueball = false;
            }

            #region updatechargelevel
            // The incoming player's poweramount takes cuepoweramount, which was reset to 100 above
            // whenever a session exists.
            if (networkSession != null)
            {
                players[playerturn, teamplayersnumber[playerturn]].poweramount = cuepoweramount;
            }
            #endregion

            // Call-shot nomination restarts from index 0, after the lowest ball has been
            // recomputed for the new position.
            getlowestballnumber();
            nomanatedballindex = 0;
            getnextnomanatedball(nomanatedballindex);
        }

        /// <summary>
        /// Resets a match to its starting state: network start handshake flags, intro and
        /// tournament fades, fouls and the camera. It ends by re-racking and recomputing the lowest
        /// ball.
        /// </summary>
        public void newgame()
        {
            tryingtobuygame = false;
            #region networkstuff
            // finishedplacingwhite is set in all three cue states together, so the simulation,
            // display and previous state agree at the start.
            cuesimulationState.finishedplacingwhite = true;
            recivedsatartmatch = false;
            cuedisplayState.finishedplacingwhite = true;
            cuepreviousState.finishedplacingwhite = true;
            waitingatstartresenttimer = 0;
            resendwaitingatstartresenttimer = false;
            #endregion
            lerpoutofintrocamera = false;
            waitingatstart = false;
            otherplayeratstart = false;
            gameoverfade = 0;
            tornyfadeout = true;
            rematch = false;
            loadedavatars = false;

           


            drawintropass1 = true;
            drawlongintropass = true;
            lerptolongintrocameratime = 0;
            longintropasstimer = 0;
            // tornyround starts at -1, before any tournament round.
            tornyround = -1;

            fouled = false;


            firsttornymatch = true;
            // Camera slot 0 is placed at the spin rotation with arc 10 and distance 480.
            cameraRotation[0] = spincameraRotation;
            cameraArc[0] = 10;
            cameraDistance[0] = 480;
            rackup();
            getlowestballnumber();
        }
        /// <summary>
        /// Tests whether a point lies inside a triangle, with points on an edge counting as inside.
        /// After shifting the vertices by the point, the cross products b×c, c×a and a×b are the
        /// normals of the three sub-triangles. The point is inside when no pair of these points in
        /// opposite directions. Example: triangle (0,0,0), (1,0,0), (0,1,0) with point
        /// (0.25,0.25,0) gives z components 0.5, 0.25 and 0.25, all positive, so the result is
        /// true.
        /// </summary>
        bool CheckPointInTriangle(Vector3 point, Vector3 a,
    Vector3 b, Vector3 c)
        {
            a -= point;
            b -= point;
            c -= point;
            // The point should be moved too, so they are both
            // relative, but because we don't use the point
            // itself after this, we can just do it on the
            // vectors that are declared as parameters.
            // Same as:
            // Vec3 pa = a - point, pb = b - point, pc = c - point;
            Vector3 ab = Vector3.Cross(b, c);
            // Compute the cross products of PaPb and PaPc
            Vector3 bc = Vector3.Cross(c, a);
            // A negative dot product means two sub-triangles face opposite ways, which puts the
            // point outside. A point exactly on an edge makes one cross product zero, the dot
            // product is 0, and the test passes.
            if (Vector3.Dot(ab, bc) < 0.0f)
            {
                return false;
                // If the two vectors point in different directions,
                // ignoring the length of the vectors, then the
                // point is not inside the triangle.
            }
            Vector3 ca = Vector3.Cross(a, b);
            // Same again.
            if (Vector3.Dot(ab, ca) < 0.0f)
            {
                return false;
                // Ignore the magnitudes of the vectors, they just
                // distract
            }
            return true;
        }

        /// <summary>
        /// Solves a t² + b t + c = 0 and returns the smaller root that lies strictly between 0 and
        /// maxR, writing it to root. A root equal to 0 or to maxR is rejected. Example: a=1, b=-5,
        /// c=6 gives a discriminant of 1 and roots 2 and 3. With maxR 2.5 the result is 2; with
        /// maxR 1 it is false.
        /// </summary>
        bool getLowestRoot(float a, float b, float c, float maxR, ref float root)
        {
            // Check if a solution exists
            float determinant = b * b - 4.0f * a * c;
            // If determinant is negative it means no solutions.
            if (determinant < 0.0f) return false;
            // a == 0 covers zero velocity in the sweep tests, so a sphere that isn't moving never
            // reports a vertex or edge hit.
            if (a == 0)
                return false;

            // The roots are swapped after this when needed. The edge tests pass a negative a,
            // which makes (-b - sqrtD)/(2a) the larger root.
            float sqrtD = (float)Math.Sqrt(determinant);
            float r1 = (-b - sqrtD) / (2 * a);
            float r2 = (-b + sqrtD) / (2 * a);

            // Sort so x1 <= x2
            if (r1 > r2)
            {
                float temp = r2;
                r2 = r1;
                r1 = temp;
            }

            // Get lowest root:
            if (r1 > 0 && r1 < maxR)
            {
                root = r1;
                return true;
            }

            // It is possible that we want x2 - this can happen if x1 < 0
            if (r2 > 0 && r2 < maxR)
            {
                root = r2;
                return true;
            }
            // No (valid) solutions
            return false;
        }

        /// <summary>
        /// Sweeps a sphere of radius m_radius from m_position along m_velocity, where t in [0,1]
        /// spans one step. It first tries a contact on the triangle face, then the earliest contact
        /// with a vertex or edge. It returns true only when this triangle becomes the nearest hit
        /// stored in colPackage. A hit that is farther than one already stored returns false.
        /// </summary>
        public bool collideTriangle(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 n, ref actor.CollisionPacket colPackage)
        {
            // The normal is rebuilt from the vertices, so whatever was passed in as n is replaced.
            // Its sign follows the vertex winding, and dist is the signed distance of the sphere
            // centre from the triangle's plane.
            n = Vector3.Cross(p2 - p1, p1 - p3);
            n.Normalize();
            double t0, t1;
            bool embeeded = false;
            double dist = Vector3.Dot(colPackage.m_position - p2, n);

            float nDotVelocity = Vector3.Dot(n, colPackage.m_velocity);
            // Moving parallel to the plane: no hit if the centre stays a full radius away.
            // Otherwise the sphere is embedded for the whole step and only vertex and edge tests
            // can find a contact.
            if (nDotVelocity == 0.0f)
            {
                if (Math.Abs(dist) >= colPackage.m_radius)
                    return false;
                else
                {
                    embeeded = true;
                    t0 = 0.0;
                    t1 = 1.0;
                }
            }
            else
            {
                // t0 and t1 are the fractions of the step at which the signed distance reaches
                // -radius and +radius. Example: dist 5, radius 2, n·v -6 gives t0 = 7/6 and t1 =
                // 0.5. After the swap and the clamp the interval is 0.5 to 1.
                t0 = (-colPackage.m_radius - dist) / nDotVelocity;
                t1 = (colPackage.m_radius - dist) / nDotVelocity;

                if (t0 > t1)
                {
                    double temp = t1;
                    t1 = t0;
                    t0 = temp;
                }
                // If the plane-touching interval lies entirely before or after this step, the
                // sphere cannot reach the triangle.
                if (t0 > 1.0 || t1 < 0.0)
                {
                    return false;
                }

                // Clamp to [0,1]
                if (t0 < 0.0) t0 = 0.0;
                if (t1 < 0.0) t1 = 0.0;

                if (t0 > 1.0) t0 = 1.0;
                if (t1 > 1.0) t1 = 1.0;
            }

            // At this point we have t0 and t1, if any part of the velocity vector
            // intersects with the plane, then t0 and t1 will be between 0 and 1
            // and form an iterval on the velocity vector. This iterval represents
            // the parts of the velocity vector that intersect with the plane.
            // If the embededd flag is set we won't use this values however, we will
            // use the embeeded code
            // Now what we need to know is if the sphere intersects with the triangle
            // centre during the intersection. If so it is given that the closest
            // distance to the plane is where the intsection occurs.

            Vector3 collisionPoint = new Vector3();

            // if found collision during this frame of movement
            bool foundCollison = false;
            // Smallest u value or "time"
            float t = 1.0f;
            ///////////
            // first we check for the easy case - collision inside the triangle
            // if this happens it must be at t0 and this is when the sphere rests on the 
            // front side of the triangle plane. This can only happen if the sphere is 
            // not embedded in the triangle plane.
            Vector3 planeIntersectionPoint;
            float distanceToTriangle;
            if (!embeeded)
            {
                planeIntersectionPoint = colPackage.m_position - n + Vector3.Multiply(colPackage.m_velocity, (float)t0);
                // The contact point on the plane is the centre at t0, moved one radius toward the
                // plane. The sign of dist chooses which side of the plane that is.
                distanceToTriangle = (dist > 0) ? colPackage.m_radius : -colPackage.m_radius;
                planeIntersectionPoint = colPackage.m_position + colPackage.m_velocity * ((float)t0) - n * distanceToTriangle;

                if (CheckPointInTriangle(planeIntersectionPoint, p1, p2, p3))
                {
                    // When the sphere already overlaps the plane, m_position is pushed along n by
                    // the overlap plus 0.9. Example: radius 5 and dist 3 move it 2.9. The change
                    // is written back through colPackage.
                    if (Math.Abs(dist) < colPackage.m_radius)//this is in case the collision had been added to slightly after the collision
                    {

                        colPackage.m_position += n * (float)(colPackage.m_radius - Math.Abs(dist) + 0.9f);
                    }
                  
                    foundCollison = true;
                    t = (float)t0;
                    collisionPoint = planeIntersectionPoint;
                }

            }
            if (foundCollison == false)
            {
                Vector3 velocity = colPackage.m_velocity;
                Vector3 position = colPackage.m_position;

                float a, b, c; // params for equation
                float newt;

                // Each vertex test solves |position + t·velocity − p|² = r² with a = |v|², b =
                // 2v·(position − p) and c = |p − position|² − r². Passing the current t as maxR
                // means only an earlier contact replaces the one already found.
                float cLS = colPackage.m_radius * colPackage.m_radius;

                // For each vertex or edge a quadratic quation has to
                // be solved of the form:
                // a*t^2 + b*t + c = 0
                // We parameterize this equation for each of the entities and then solve
                // for all possibilities and see which one occurs earliest in the interval
                // [0,1] where t=0 represents start oc the sphere movement and t=1 is the 
                // end of the graph.
                a = velocity.LengthSquared();
                newt = 0;

                // check for collison with p1
                b = 2.0f * Vector3.Dot(velocity, (position - p1));
                c = (p1 - position).LengthSquared() - cLS;
                if (getLowestRoot(a, b, c, t, ref newt))
                {
                    t = newt;
                    foundCollison = true;
                    collisionPoint = p1;
                }

                // check for collison with p2
                b = 2.0f * Vector3.Dot(velocity, (position - p2));
                c = (p2 - position).LengthSquared() - cLS;
                if (getLowestRoot(a, b, c, t, ref newt))
                {
                    t = newt;
                    foundCollison = true;
                    collisionPoint = p2;
                }

                // check for collison with p3
                b = 2.0f * Vector3.Dot(velocity, (position - p3));
                c = (p3 - position).LengthSquared() - cLS;
                if (getLowestRoot(a, b, c, t, ref newt))
                {
                    t = newt;
                    foundCollison = true;
                    collisionPoint = p3;
                }

                // check for collison with edges

                // first edge
                Vector3 vertexA = (p2 - p1);
                // The edge tests solve the same distance condition against the infinite line
                // through each edge. They then keep only contacts whose projection falls on the
                // segment itself.
                Vector3 vertexB = (p1 - position);
                float edgeSquaredLength = vertexA.LengthSquared();
                float edgeDotSphereVelocity = Vector3.Dot(vertexA, velocity);
                float edgeDotBaseToVertex = Vector3.Dot(vertexA, vertexB);

                // calc params for quadratic
                a = edgeSquaredLength * -velocity.LengthSquared() + edgeDotSphereVelocity * edgeDotSphereVelocity;
                b = edgeSquaredLength * (2 * Vector3.Dot(velocity, vertexB))
                  - 2.0f * edgeDotSphereVelocity * edgeDotBaseToVertex;
                c = edgeSquaredLength * (cLS - vertexB.LengthSquared()) + edgeDotBaseToVertex * edgeDotBaseToVertex;
                if (getLowestRoot(a, b, c, t, ref newt))
                {
                    // f is where the contact lies along the edge, as a fraction from the start
                    // vertex: 0 is the start vertex, 1 the end, and values outside that range fall
                    // beyond the segment.
                    double f = (double)((edgeDotSphereVelocity * newt - edgeDotBaseToVertex) / edgeSquaredLength);
                    if (f >= 0.0 && f <= 1.0)
                    {
                        t = newt;
                        foundCollison = true;
                        collisionPoint = p1 + (float)f * vertexA;
                    }
                }


                // second edge
                vertexA = (p3 - p2);
                // The second edge runs from p2 to p3, and the third from p3 back to p1. Both use
                // the same parameters with a different base vertex.
                vertexB = p2 - position;
                edgeSquaredLength = vertexA.LengthSquared();
                edgeDotSphereVelocity = Vector3.Dot(vertexA, velocity);
                edgeDotBaseToVertex = Vector3.Dot(vertexA, vertexB);
                a = edgeSquaredLength * -velocity.LengthSquared() + edgeDotSphereVelocity * edgeDotSphereVelocity;
                b = edgeSquaredLength * (2 * Vector3.Dot(velocity, vertexB))
                  - 2.0f * edgeDotSphereVelocity * edgeDotBaseToVertex;
                c = edgeSquaredLength * (cLS - vertexB.LengthSquared()) + edgeDotBaseToVertex * edgeDotBaseToVertex;
                if (getLowestRoot(a, b, c, t, ref newt))
                {
                    double f = (double)((edgeDotSphereVelocity * newt - edgeDotBaseToVertex) / edgeSquaredLength);
                    if (f >= 0.0 && f <= 1.0)
                    {
                        t = newt;
                        foundCollison = true;
                        collisionPoint = p2 + (float)f * vertexA;
                    }
                }



                // third edge
                vertexA = (p1 - p3);
                vertexB = p3 - position;
                edgeSquaredLength = vertexA.LengthSquared();
                edgeDotSphereVelocity = Vector3.Dot(vertexA, velocity);
                edgeDotBaseToVertex = Vector3.Dot(vertexA, vertexB);
                a = edgeSquaredLength * -velocity.LengthSquared() + edgeDotSphereVelocity * edgeDotSphereVelocity;
                b = edgeSquaredLength * (2 * Vector3.Dot(velocity, vertexB))
                  - 2.0f * edgeDotSphereVelocity * edgeDotBaseToVertex;
                c = edgeSquaredLength * (cLS - vertexB.LengthSquared()) + edgeDotBaseToVertex * edgeDotBaseToVertex;
                if (getLowestRoot(a, b, c, t, ref newt))
                {
                    double f = (double)((edgeDotSphereVelocity * newt - edgeDotBaseToVertex) / edgeSquaredLength);
                    if (f >= 0.0 && f <= 1.0)
                    {
                        t = newt;
                        foundCollison = true;
                        collisionPoint = p3 + (float)f * vertexA;
                    }
                }


            }
            // Set result:
            if (foundCollison == true)
            {
                // distance to collision: ’t’ is time of collision
                float distToCollision = t * colPackage.m_velocity.Length();
                // Does this triangle qualify for the closest hit?
                // it does if it's the first hit or the closest
                if (colPackage.m_collisionFound == false || distToCollision < colPackage.nearestDistance)
                {
                    // Collision information nessesary for sliding
                    colPackage.nearestDistance = distToCollision;
                    // distToCollision is t times the step length. For example, t 0.25 on a step of
                    // length 8 stores a distance of 2. This is the value later triangles must
                    // beat.
                    colPackage.m_collisionPoint = collisionPoint;
                    colPackage.m_collisionFound = true;
                    colPackage.m_collisionTime = t;

                    // The collision normal points from the contact point to the sphere centre at
                    // the moment of contact, which gives the direction for sliding along the
                    // surface.
                    Vector3 newdir = colPackage.m_position + (colPackage.m_velocity * t);
                    colPackage.m_collisionNormal = newdir - collisionPoint;
                    colPackage.m_collisionNormal.Normalize();
                    return true;
                }
                return false;
            }
            return false;
        }

        bool pointInTriangle(Vector3 point, Vector3 pa, Vector3 pb, Vector3 pc)
        {
            return false;
        }

        /// <summary>
        /// Judges one pocketed ball. It sets fouled, team colours, pottedblack and
        /// twoballetypespotted, which endturn reads afterwards. It also plays the sound and avatar
        /// reactions and tells the remote machine which ball went into which pocket.
        /// </summary>
        public void ballpotted(poolball pottedball, int pocket)
        {
            #region multiplayerstuff
            
            LocalNetworkGamer localGamer;
            // The pot packet carries the ball number and the pocket index. Only the machine
            // running the shot sends it.
            if (livegame == true && activesystem == true)
            {


                localGamer = networkSession.LocalGamers[0];

                // Write the data to a packet.
                if (localGamer != null)
                {


                    packetWriter.Write((int)2); // we are saying that this is a ball pot packet.

                    packetWriter.Write(pottedball.myballnumber);
                    packetWriter.Write(pocket);

                    localGamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                }



            }
            #endregion

            soundBank.PlayCue("ballpocket");
            int ballcolor = pottedball.mytype;

            // Call-shot checking: mode 1 applies only when teamonlastball is set, and mode 2 on
            // every shot. Only the first pot of a turn is judged, and only once a nomination
            // exists. A wrong ball, or the right ball in the wrong pocket, is a foul.
            if (callshotsmode != 0)
            {
                if (players[playerturn, teamplayersnumber[playerturn]].teamset || (currentgametype == gametype.nineball && onbreak == false))
                {

                    if ((teamonlastball && callshotsmode == 1) || callshotsmode == 2)
                    {
                        if (ballpottedthisturn == false)
                        {
                            if (nomanatepocket == true)
                            {


                                if (nomanatedpoolball != pottedball && (networkSession == null || activesystem))
                                {
                                    fouled = true;
                                }
                                if (nomanatedpoolball == pottedball && (networkSession == null || (networkSession != null && activesystem == true)))
                                {
                                    if (pocket != nomanateedpocket)
                                    {
                                        fouled = true;
                                    }
                                }
                            }
                        }
                    }

                }
                
            }

            // ballpottedthisturn limits the call-shot check to the first pot. endturn clears it at
            // the start of the next turn.
            ballpottedthisturn = true;

            if (currentgametype == gametype.eightball || currentgametype == gametype.UkBlackBall)
            {
                //no team chosen yet
                if (players[playerturn, teamplayersnumber[playerturn]].teamset == false)
                {
                    // The first coloured ball potted before teams are set claims that colour for
                    // every member of the shooting team and gives the other colour to the opposing
                    // team. Example: team 1 pots colour 0, so team 1 gets 0, team 0 gets 1, and
                    // both teams are marked as set.
                    if (ballcolor == 0 || ballcolor == 1)
                    {
                        int setteamaredyoutme;
                        for (setteamaredyoutme = 0; setteamaredyoutme < hightestplayernumber[playerturn]; setteamaredyoutme++)
                        {
                            players[playerturn, setteamaredyoutme].teamset = true;
                            players[playerturn, setteamaredyoutme].myballcolors = ballcolor;
                            teamssetthisturn = true;
                        }
                        int changedteamson;
                        changedteamson = playerturn + 1;
                        if (changedteamson > 1)
                        {
                            changedteamson = 0;
                        }
                        if (ballcolor == 0)
                        {
                            for (int meetsteam = 0; meetsteam < hightestplayernumber[changedteamson]; meetsteam++)
                            {
                                players[changedteamson, meetsteam].myballcolors = 1;
                            }
                        }
                        if (ballcolor == 1)
                        {
                            for (int meetsteam = 0; meetsteam < hightestplayernumber[changedteamson]; meetsteam++)
                            {
                                players[changedteamson, meetsteam].myballcolors = 0;
                            }
                        }
                        for (int gottheteam = 0; gottheteam < hightestplayernumber[changedteamson]; gottheteam++)
                        {
                            players[changedteamson, gottheteam].teamset = true;
                        }
                        teamssetthisturn = true;
                    }

                    //black ball

                    else if (ballcolor == 3)
                    {
                        // Potting the black marks it for the whole team. It is a foul while the
                        // current member still has balls left, and endturn then awards the game to
                        // the other team.
                        for (int blackattack = 0; blackattack < hightestplayernumber[playerturn]; blackattack++)
                        {
                            players[playerturn, blackattack].pottedblack = true;
                        }
                        if (players[playerturn, teamplayersnumber[playerturn]].ballsleft != 0)
                        {
                            fouled = true;
                        }
                    }
                    //white ball
                    else if (ballcolor == 2)
                    {
                        fouled = true;
                    }
                }
                else
                {
                   
                    
                    //black ball
                    if (ballcolor == 3)
                    {
                        for (int blackattack = 0; blackattack < hightestplayernumber[playerturn]; blackattack++)
                        {
                            players[playerturn, blackattack].pottedblack = true;
                        }
                        if (players[playerturn, teamplayersnumber[playerturn]].ballsleft != 0)
                        {
                            fouled = true;
                        }
                    }
                    else if (ballcolor != 2 && teamssetthisturn && players[playerturn, teamplayersnumber[playerturn]].teamset && onbreak)
                    {
                        // A non-cue ball potted after teams were set during this same break turn
                        // is recorded. endturn uses this to let an AI re-pick its colour.
                        twoballetypespotted = true;
                    }
                    //are you hitting your own ball in?
                    else if (ballcolor != players[playerturn, teamplayersnumber[playerturn]].myballcolors && players[playerturn, teamplayersnumber[playerturn]].shotsleft != 1 || ballcolor == 2)
                    {

                        // The condition groups as (not your colour and shotsleft not 1) or the cue
                        // ball, because && binds tighter than ||. Potting an opponent's ball is
                        // therefore excused only when shotsleft is exactly 1.
                        fouled = true;
                        if (playersavatars != null)
                        {
                            playersavatars[playerturn].Playboo();
                            int booerchear = playerturn + 1;
                            if (booerchear > 1)
                            {
                                booerchear = 0;
                            }
                            playersavatars[booerchear].Playchear();
                        }
                    }
                    // This check runs even when an earlier branch matched. Potting your own colour
                    // makes your avatar cheer and the opponent's avatar boo.
                    if (ballcolor == players[playerturn, teamplayersnumber[playerturn]].myballcolors)
                    {
                        if (playersavatars != null)
                        {
                            if (playersavatars[playerturn] != null)
                            {
                                playersavatars[playerturn].Playchear();
                            }
                            int booerchear = playerturn + 1;
                            if (booerchear > 1)
                            {
                                booerchear = 0;
                            }
                            if (playersavatars[booerchear] != null)
                            {
                                playersavatars[booerchear].Playboo();
                            }
                        }
                    }
                }
                // Coloured balls and the black raise the ball holder and restart its timer. The
                // cue ball does not.
                if (ballcolor == 0 || ballcolor == 1 || ballcolor == 3)
                {
                    raiseholder = true;
                    ballholdertimer = 0;
                }
            }
            else if (currentgametype == gametype.nineball)
            {
                // In nine ball, the ball numbered 9 sets pottedblack for the shooting team,
                // whatever its colour type. The win or loss is then decided in endturn.
                if (pottedball.myballnumber == 9)
                {
                    for (int blackattack = 0; blackattack < hightestplayernumber[playerturn]; blackattack++)
                    {
                        players[playerturn, blackattack].pottedblack = true;
                    }
                }
                if (ballcolor == 2)
                {
                    fouled = true;
                }
                if (ballcolor == 0 || ballcolor == 1 || ballcolor == 3)
                {
                    raiseholder = true;
                    ballholdertimer = 0;
                }

            }
            if (players[playerturn, teamplayersnumber[playerturn]].aiplayer)
            {
                // Each pot raises the AI's frag by 0.001 times its skill level. For example, skill
                // 5 adds 0.005. endturn resets frag to 0 when the AI loses the table.
                players[playerturn, teamplayersnumber[playerturn]].myai.frag += 0.001f * players[playerturn, teamplayersnumber[playerturn]].myai.skilllevel;
            }
        }

        /// <summary>
        /// Returns whether the ball overlaps any pocket. pocketnumber is the index of the first
        /// matching pocket in the order of pockets, and stays 90 when none matches.
        /// </summary>
        public bool ballinpocket(poolball testball, out int pocketnumber)
        {
            pocketnumber = 90;
            // In a live game, only the machine holding activesystem detects pots. The other
            // machine always gets false here.
            if (!activesystem && livegame)
            {
                return false;
            }

            int counter = 0;

            foreach (pocket thepocket in pockets)
            {
                // Squared distances avoid a square root. Example: pocket radius 3 and ball radius
                // 1 count as inside when the centres are closer than 4, that is a squared distance
                // under 16. Touching at exactly 4 does not count.
                if (Vector3.DistanceSquared(testball.position,thepocket.position)<(thepocket.radius+testball.Radius)*(thepocket.radius+testball.Radius))
                {
                    pocketnumber = counter;
                    return true;
                }
                counter++;
            }
            return false;
        }
        

        private string getplayernameremote()
        {
            // Reads the tag of the first remote gamer, so at least one remote gamer must be in the
            // session.
            return networkSession.RemoteGamers[0].Gamertag;
        }

        /// <summary>
        /// Maps a control method to a signed-in gamer tag. 0 and 1 both read PlayerIndex.One, and 2
        /// reads PlayerIndex.Two. A fixed placeholder string is returned when that slot has no
        /// signed-in gamer.
        /// </summary>
        private string getplayernamer(int controlmethod)
        {
            if (controlmethod == 0)
            {
                Gamer thegamer = Gamer.SignedInGamers[PlayerIndex.One];
                if (thegamer != null)
                {
                    return (thegamer.Gamertag);
                }
            }
            else
            {
                Gamer thegamer = Gamer.SignedInGamers[(PlayerIndex)(controlmethod-1)];
                if (thegamer != null)
                {
                    return (thegamer.Gamertag);
                }
            }
            return ("EEEEEE");
        }
        void endGetProfile(IAsyncResult result)
        {

            
        }
    }
}
