/*
 * Resets and racks a pool match, applies a cue strike, handles leaving the match, and draws the
 * ball-type choice overlay, all as part of the poolscreen class. rackup reads the global
 * HexyTrench.Program.currentgameinfostorage and replaces it with a fresh two-AI setup when it is
 * null or marked as an AI game. It then rebuilds the players array, resets per-match fields and
 * lays out nine or fifteen balls with addballpos. playshot turns the aimed cue state into cue-ball
 * velocity and spin, resets the shooter's per-shot values and, in a network session, sends message
 * 13 to the other gamers. The three exit methods set poolaigame on the same global storage before
 * leaving, so the next rackup takes the AI branch, and GamerLeft, subscribed in rackup, ends a
 * network match for the gamer who stays.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using HexyTrench;
using NormalMappingEffect.screens;

namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {

        /// <summary>
        /// Prepares a new rack: clears turn, shove, camera, game-over and network-handshake fields,
        /// settles who plays on each team, then empties the ball list and places the object balls.
        /// The players, currentgametype, ailevel and trajectorylevel fields that the rest of this
        /// class reads are set here from the shared game info storage, which this method may also
        /// rewrite.
        /// </summary>
        public void rackup()
        {

            cuerotation=-1.62f;

            waitingtillballsstopmovingtoupdatelastpower = false;
            shuveamount = 0;
            this.ballsenviro = 0;
            shoveaddamount = 0;
            multicuehidetimer = 0;
            sentsatartmatch = false;
            waitingforvisitendturn = false; 
            controlscreenslideon = false;
            // Only the host of a network session becomes the active system, the side that gets the
            // ball-type prompt in drawtwoballselect; without a session activesystem keeps its
            // previous value, and drawtwoballselect does not consult it offline.
            if (this.networkSession != null)
            {
                if (this.networkSession.IsHost)
                {
                    this.activesystem = true;
                    
                }
                else
                {
                    this.activesystem = false;
                }
            }

            this.setlights = false;
            this.GenerateRandomLights();
            teamssetthisturn = false;
            sentnetworkstartedpacket = false;
            networkstartedmatch = false;
            this.storedlastcameramode = false;

            
                this.gameoverfadetextwait = 0;


                // Clock-seeded generator used below for the offline first shooter and for picking
                // which member of each team opens.
                System.Random rgen = new Random();


                // A null storage stays null through this cast and is handled by the AI branch
                // below; a storage of any other type would throw InvalidCastException.
                poolgameinfostorage gameinfo = (poolgameinfostorage)HexyTrench.Program.currentgameinfostorage;

                // Network games hook GamerLeft so a departure ends the match; offline the first
                // turn goes to team 0 or 1 at random, since Next(2) returns only 0 or 1.
                if (this.networkSession != null)
                {
                    this.networkSession.GamerLeft += new EventHandler<GamerLeftEventArgs>(GamerLeft);
                }
                else
                {
                    //reset stuff
                    this.playerturn = rgen.Next(2);
                }




                this.addnewcueball = false;

                this.ballholderhight = 0;
                this.raiseholder = false;

                cameraDistance[2] = 400;


                this.gameoverfadetextwait = 0;
                this.gameovershowtimer = 0;

                gameoverfadeout = true;

                gameovertextfade = 0;




                this.gameovertimer = 0;
                // Power starts at the midpoint of the scale, 150 of 300, and lastsetpower is
                // seeded with the same value.
                maxpower = 300;
                cuepoweramount = 150;
                lastsetpower = cuepoweramount;

                lerpcameratime = 2;

                this.cameramode = 0;





                showncameracontrolls = false;
                shownbasiccontrolls = false;
                shownplacingwhitecontrolls = false;

                // With no storage, or one flagged as an AI game, a new storage is built for a
                // level-0 AI-versus-AI game and the match is marked started at once; any other
                // storage leaves gamestarted false.
                if ((gameinfo == null) || (gameinfo.poolaigame))
                {

                    bool backupfound = false;
                    if (gameinfo != null)
                    {
                        // Any exception while reading singleplayerstorage is swallowed and leaves
                        // backupfound false, so nothing is copied into the new storage.
                        try
                        {

                            this.backupstorage = HexyTrench.Program.currentgameinfostorage.singleplayerstorage;
                            backupfound = true;
                        }
                        catch
                        {
                        }
                    }
                    // The fresh object replaces the global storage, so every later read of
                    // currentgameinfostorage sees the AI setup.
                    gameinfo = new poolgameinfostorage();

                    HexyTrench.Program.currentgameinfostorage = gameinfo;

                    if (gameinfo != null)
                    {

                        if (backupfound)
                        {

                            try
                            {

                                gameinfo.singleplayerstorage = this.backupstorage;
                            }
                            catch
                            {
                            }
                        }

                        // One AI player on each team, both at level 0; singleplayerstorage is the
                        // only value carried over from the old storage.
                        gameinfo.ailevel = 0;

                        gameinfo.numberofplayer1 = 1;
                        gameinfo.numberofplayer2 = 1;

                        gameinfo.teamsplayers[0, 0].aiplayer = true;
                        gameinfo.teamsplayers[1, 0].aiplayer = true;



                        gameinfo.poolaigame = true;
                        gamestarted = true;

                    }

                }
                else
                {
                    gamestarted = false;
                }

                // Only human matches reset the intro, versus and game-over fade fields, and the
                // first match after NormalMappingEffectGame.firstmatch is set clears playedhelp
                // and consumes that flag. poolaigame set later at the empty-second-team check does
                // not affect this test.
                if (!gameinfo.poolaigame)
                {

                    if (NormalMappingEffectGame.firstmatch)
                    {
                        playedhelp = false;
                        NormalMappingEffectGame.firstmatch = false;
                    }

                    introfadeintime = 0;



                    versesfadeout = false;
                    startedgameoverpass = false;

                    gameovertimer = 0;

                    versesfade = 0f;
                }

                // tornyround grows on every rackup, AI games included; GamerLeft copies it into
                // hightornyround in tournaments.
                tornyround++;

                // Default start of the rack at height 15.702782; the nine-ball layout begins here,
                // while the eight-ball layout moves Z to -18.
                Vector3 firstballpos = new Vector3(-95, 15.702782f, 0);



                this.fouled = false;
                this.gameover = false;


                this.pottedballsballs.Clear();


            



                // In a tournament the first match uses tornyfirstrundailevel and each later match
                // lowers ailevel by one, never below 0: with a first-round level of 2 the matches
                // play at 2, 1, 0, 0.
                this.tornuy = gameinfo.torny;
                if (this.tornuy)
                {

                    if (!firsttornymatch)
                    {
                        gameinfo.ailevel--;
                    }
                    else
                    {
                        gameinfo.ailevel = gameinfo.tornyfirstrundailevel;
                    }
                    if (gameinfo.ailevel < 0)
                    {
                        gameinfo.ailevel = 0;
                    }
                }



                this.trajectorylevel = gameinfo.trajectorylevel;



                // An empty first team (index 0) is filled with one AI player so the player loops
                // below have at least one slot to build.
                if (gameinfo.numberofplayer1 == 0)
                {
                    gameinfo.teamsplayers[0, 0].aiplayer = true;
                    gameinfo.numberofplayer1 = 1;

                }




                // gametype 0 is eight-ball and 2 is UK black ball, both keeping the chosen
                // balltype; every other value, including 1, selects nine-ball and forces balltype
                // to 0.
                if (gameinfo.gametype == 0)
                {
                    this.currentgametype = gametype.eightball;
                    this.balltype = gameinfo.balltype;
                }
                
                else if (gameinfo.gametype == 2)
                {
                    this.currentgametype = gametype.UkBlackBall;
                    this.balltype = gameinfo.balltype;
                }
                else
                {
                    this.currentgametype = gametype.nineball;
                    this.balltype = 0;
                }

                this.onbreak = true;


                // An empty second team also gets one AI player and marks the storage as an AI
                // game; the poolaigame test at the AI intro settings further down sees this value,
                // while the earlier tests in rackup do not.
                if (gameinfo.numberofplayer2 == 0)
                {
                    gameinfo.teamsplayers[1, 0].aiplayer = true;
                    gameinfo.numberofplayer2 = 1;
                    gameinfo.poolaigame = true;
                    gameinfo.aigame = true;

                }

                this.controlmethod = gameinfo.controltype;

                // The players array is sized by the larger team: with 2 and 1 players it is [2, 2]
                // and players[1, 1] stays null. The loops below run only to each team's own count,
                // so that slot is never touched.
                int hightestnumberofplayer = gameinfo.numberofplayer1;
                callshotsmode = gameinfo.calledshots;
                this.currentinhandrange = (inhandrange)gameinfo.inhandrange;


                this.currentfoulmode = (foulmode)gameinfo.foullevel;


                if (gameinfo.numberofplayer2 > hightestnumberofplayer)
                {
                    hightestnumberofplayer = gameinfo.numberofplayer2;

                }
                this.twoshotscarry = gameinfo.twoshotscarry;

                // A rematch keeps the existing player objects, names and avatars; only the
                // per-match flags reset further down are refreshed.
                if (!rematch)
                {

                    this.players = new player[2, hightestnumberofplayer];
                    for (int i = 0; i < gameinfo.numberofplayer1; i++)
                    {
                        this.players[0, i] = new player();
                        players[0, i].mygamescreen = this;
                        this.players[0, i].controlmethod = gameinfo.teamsplayers[0, i].controlermethod;

                        this.players[0, i].aiplayer = gameinfo.teamsplayers[0, i].aiplayer;
                        players[0, i].mygamescreen = this;
                        if (players[0, i].aiplayer)
                        {


                            if (!this.rematch)
                            {
                                // There is one avatar slot per team, indexed by team, overwritten
                                // for each AI player of that team.
                                this.aiavatarDescription[0] = AvatarDescription.CreateRandom();

                            }



                            // getainame receives true when the avatar body is female and false
                            // otherwise.
                            bool isvalidnameandmale = false;
                            if (this.aiavatarDescription[0].BodyType == AvatarBodyType.Female)
                            {
                                isvalidnameandmale = true;
                            }
                            this.players[0, i].playername = this.getainame(isvalidnameandmale);




                            // ailevel is a single field for the whole screen, copied from the
                            // storage for each AI player, so AI players on both teams use the same
                            // level.
                            this.ailevel=gameinfo.ailevel;


                        }
                        else
                        {
                            // Human names come from the controller when the player is local or the
                            // game is offline, otherwise from the remote gamer; the second team
                            // below checks only localplayer.
                            if (gameinfo.teamsplayers[0, i].localplayer || (this.networkSession == null))
                            {
                                this.players[0, i].playername = this.getplayernamer(this.players[0, i].controlmethod);
                            }
                            else
                            {
                                this.players[0, i].playername = this.getplayernameremote();
                            }
                        }

                    }

                    for (int i = 0; i < gameinfo.numberofplayer2; i++)
                    {
                        this.players[1, i] = new player();
                        players[1, i].mygamescreen = this;
                        this.players[1, i].controlmethod = gameinfo.teamsplayers[1, i].controlermethod;
                        this.players[1, i].aiplayer = gameinfo.teamsplayers[1, i].aiplayer;
                        players[1, i].mygamescreen = this;
                        if (this.players[1, i].aiplayer)
                        {
                            if (!this.rematch)
                            {
                                this.aiavatarDescription[1] = AvatarDescription.CreateRandom();

                            }
                            bool isvalidnameandmale = false;
                            if (this.aiavatarDescription[1].BodyType == AvatarBodyType.Female)
                            {
                                isvalidnameandmale = true;
                            }
                            this.players[1, i].playername = this.getainame(isvalidnameandmale);




                            this.ailevel = gameinfo.ailevel;


                        }
                        else
                        {
                            if (gameinfo.teamsplayers[1, i].localplayer)
                            {
                                this.players[1, i].playername = this.getplayernamer(this.players[1, i].controlmethod);
                            }
                            else
                            {
                                this.players[1, i].playername = this.getplayernameremote();
                            }
                        }


                    }

                }


                // Team counts are stored on every rack, rematch or not, and bound the reset loops
                // and the random choice of opening player.
                this.hightestplayernumber[0] = gameinfo.numberofplayer1;
                this.hightestplayernumber[1] = gameinfo.numberofplayer2;

                // teamset, pottedblack, visits and holdinga are cleared for every filled slot of
                // each team, so a rematch starts from the same per-player state as a new match.
                for (int i = 0; i < this.hightestplayernumber[0]; i++)
                {


                    this.players[0, i].teamset = false;
                    this.players[0, i].pottedblack = false;
                    this.players[0, i].visits = 0;
                    players[0, i].holdinga = false;
                }

                for (int i = 0; i < this.hightestplayernumber[1]; i++)
                {


                    this.players[1, i].teamset = false;
                    this.players[1, i].pottedblack = false;
                    this.players[1, i].visits = 0;
                    players[1, i].holdinga = false;
                }

                this.pullbackandshoot = false;

                aiholdinga = false;


                // Next(n) returns 0 to n-1, so a one-player team always opens with index 0 and a
                // three-player team picks 0, 1 or 2.
                this.teamplayersnumber[0] = rgen.Next(this.hightestplayernumber[0]);

                this.teamplayersnumber[1] = rgen.Next(this.hightestplayernumber[1]);


                // Actors and balls are emptied before the new rack is built; in an AI game addball
                // runs before the object balls are placed.
                this.Allactors.Clear();
                this.balls.Clear();

                // AI games set the intro fade to its end value and mark help as played; when the
                // screen is covered during the first intro pass, the camera starts lerping out of
                // the intro with a timer maximum of 2.
                if (gameinfo.poolaigame)
                {
                    this.introfadeintime = 1;
                    this.addball();
                    playedhelp = true;
                    if (covered)
                    {

                        if (drawintropass1)
                        {
                            this.lerpoutofintrocamera = true;
                            this.versesfadeout = true;
                            this.introcameratimer = 0;
                            this.introcameratimermax = 2;
                            this.lerpoutofintrocamera = true;
                        }
                    }
                }

                // Fifteen balls, numbered 1 to 15 in placement order, go in five columns of 5, 4,
                // 3, 2 and 1 along X, 8.48 apart, with balls 9.85 apart in Z. Columns alternate
                // their Z direction; each loop ends one step past its last ball, and the 14.8
                // shift steps back about one and a half spacings, offsetting the next column by
                // half a ball.
                if ((this.currentgametype == gametype.eightball) || (currentgametype == gametype.UkBlackBall))
                {



                    firstballpos = new Vector3(-95, 15.702782f, -18f);
                    float fonemaxjump = 8.48f;
                    float fonesideshiftwider = 9.85f;
                    float fonesideshiftwiderforfinalstartgap = 14.8f;

                    int ballnumberinc = 1;
                    // Trace: Z runs -18, -8.15, 1.7, 11.55, 21.4 for balls 1 to 5 at X -95 and
                    // ends at 31.25; the shift gives X -86.52 and Z 16.45, and that column runs
                    // down to -13.1. Every column stays centred near Z 1.7, and ball 15 ends alone
                    // at X -61.08, Z 1.7.
                    for (int x = 0; x < 5; x++)
                    {


                        this.addballpos(firstballpos, ballnumberinc);




                        firstballpos.Z = firstballpos.Z + fonesideshiftwider;



                        ballnumberinc++;
                    }

                    firstballpos.X = firstballpos.X + fonemaxjump;

                    firstballpos.Z = firstballpos.Z - fonesideshiftwiderforfinalstartgap;

                    for (int x = 0; x < 4; x++)
                    {


                        this.addballpos(firstballpos, ballnumberinc);


                        ballnumberinc++;

                        firstballpos.Z = firstballpos.Z - fonesideshiftwider;



                    }

                    firstballpos.X = firstballpos.X + fonemaxjump;
                    firstballpos.Z = firstballpos.Z + fonesideshiftwiderforfinalstartgap;

                    for (int x = 0; x < 3; x++)
                    {

                        this.addballpos(firstballpos, ballnumberinc);
                        ballnumberinc++;
                        firstballpos.Z = firstballpos.Z + fonesideshiftwider;
                    }


                    firstballpos.X = firstballpos.X + fonemaxjump;
                    firstballpos.Z = firstballpos.Z - fonesideshiftwiderforfinalstartgap;

                    for (int x = 0; x < 2; x++)
                    {
                        this.addballpos(firstballpos, ballnumberinc);
                        ballnumberinc++;
                        firstballpos.Z = firstballpos.Z - fonesideshiftwider;
                    }




                    firstballpos.X = firstballpos.X + fonemaxjump;
                    firstballpos.Z = firstballpos.Z + fonesideshiftwiderforfinalstartgap;

                    this.addballpos(firstballpos, ballnumberinc);
                }
                else
                {


                    // Nine balls form a 1-2-3-2-1 diamond with the same spacings, starting at Z 0:
                    // the 8 alone at X -95, the 9 in the middle of the three-ball column, and the
                    // 1 alone at X -61.08, Z 0. ballnumberdecrime counts from 7 down to 2 for the
                    // remaining balls.
                    float fonemaxjump = 8.48f;
                    float fonesideshiftwider = 9.85f;
                    float fonesideshiftwiderforfinalstartgap = 14.8f;

                    int ballnumberinc = 1;
                    int ballnumberdecrime = 7;

                    this.addballpos(firstballpos, 8);
                    firstballpos.Z = firstballpos.Z + fonesideshiftwider;

                    ballnumberinc++;

                    // After the 8 at Z 0 and the step to 9.85, the 14.8 shift puts the two-ball
                    // column at Z -4.95 and 4.9, holding the 7 and the 6.
                    firstballpos.X = firstballpos.X + fonemaxjump;

                    firstballpos.Z = firstballpos.Z - fonesideshiftwiderforfinalstartgap;

                    ballnumberdecrime = 7;

                    for (int x = 0; x < 2; x++)
                    {


                        this.addballpos(firstballpos, ballnumberdecrime);
                        ballnumberdecrime--;

                        firstballpos.Z = firstballpos.Z + fonesideshiftwider;


                    }
                    firstballpos.X = firstballpos.X + fonemaxjump;
                    firstballpos.Z = firstballpos.Z - fonesideshiftwiderforfinalstartgap;

                    // Adding one spacing back after the shift starts the three-ball column at Z
                    // 9.8, so it runs 9.8, -0.05, -9.9 with the 5, the 9 and the 4.
                    firstballpos.Z = firstballpos.Z + fonesideshiftwider;
                    for (int x = 0; x < 3; x++)
                    {

                        if (x == 1)
                        {
                            this.addballpos(firstballpos, 9);
                            firstballpos.Z = firstballpos.Z - fonesideshiftwider;
                        }
                        else
                        {
                            this.addballpos(firstballpos, ballnumberdecrime);
                            ballnumberdecrime--;
                            firstballpos.Z = firstballpos.Z - fonesideshiftwider;
                        }

                    }

                    // This spacing undoes the overshoot of the downward loop, so the next column
                    // sits at Z 4.9 and -4.95 with the 3 and the 2.
                    firstballpos.Z = firstballpos.Z + fonesideshiftwider;
                    firstballpos.X = firstballpos.X + fonemaxjump;
                    firstballpos.Z = firstballpos.Z + fonesideshiftwiderforfinalstartgap;

                    for (int x = 0; x < 2; x++)
                    {

                        this.addballpos(firstballpos, ballnumberdecrime);
                        ballnumberdecrime--;
                        firstballpos.Z = firstballpos.Z - fonesideshiftwider;
                    }


                    firstballpos.X = firstballpos.X + fonemaxjump;
                    firstballpos.Z = firstballpos.Z + fonesideshiftwiderforfinalstartgap;

                    // The final shift brings Z back to 0, in line with the 8 and the 9.
                    this.addballpos(firstballpos, 1);

                }



        }

  


        /// <summary>
        /// Applies the aimed shot to the cue ball. cuedirection must be non-zero, and not vertical
        /// for the backspin vector, because Vector3.Normalize of a zero vector gives NaN components
        /// that would spread into the ball's velocity.
        /// </summary>
        public void playshot()
        {
            this.camerafadeout = true;
            shuveamount = 0;
            shoveaddamount = 0;
            if (this.drawbasiccontrolsthisturn)
            {
                shownbasiccontrolls = true;
            }

            if (this.drawcameracontrolsthisturn)
            {
                showncameracontrolls = true;
            }

            // With control method 0 the power comes from the current shooter's stored poweramount
            // instead of the current cuepoweramount.
            if (controlmethod == 0)
            {
                cuepoweramount = players[playerturn, teamplayersnumber[playerturn]].poweramount;
            }



            // Normalising makes speed depend only on power: power 150 adds a velocity of length
            // 4.5 (150 × 0.03), the maximum of 300 adds 9. The impulse is added to the ball's
            // existing velocity rather than replacing it.
            this.cuedirection = Vector3.Normalize(this.cuedirection);
            this.cueball.velocity += cuedirection * (cuepoweramount * 0.03f);




            // Simulation, display and previous cue states all receive the same height, power,
            // rotation and charged power, so every copy describes the struck cue identically.
            cuesimulationState.cuehight = cuehight;
            cuesimulationState.cuepower = this.cuepoweramount;
            cuesimulationState.cuerotation = this.cuerotation;



            cuesimulationState.chargedpower = this.cuepoweramount;


            cuedisplayState.cuehight = cuehight;
            cuedisplayState.cuepower = this.cuepoweramount;
            cuedisplayState.cuerotation = this.cuerotation;

            cuedisplayState.chargedpower = this.cuepoweramount;

            cuepreviousState.cuehight = this.cuehight;
            cuepreviousState.cuepower = this.cuepoweramount;
            cuepreviousState.cuerotation = this.cuerotation;

            cuepreviousState.chargedpower = this.cuepoweramount;

            float whereonpowerscale = cuepoweramount / this.maxpower;

            Vector3 leftbacking = Vector3.Cross(this.cuedirection, Vector3.Up);
            leftbacking.Normalize();

            // Backspin acts along the cue direction flattened to the table plane, scaled by three
            // times backspinamount; sidespin is passed on as the raw spinamount.
            Vector3 forwardsbacking = this.cuedirection;
            forwardsbacking.Y = 0;
            forwardsbacking.Normalize();



            this.cueball.forwardsbackspin = forwardsbacking * (this.backspinamount * 3);
            this.cueball.spinnamount = spinamount;


            // The ball's rotation axis is horizontal and perpendicular to the cue direction, from
            // the cross product with Vector3.Up.
            this.cueball.rotationaxix = Vector3.Normalize(Vector3.Cross(this.cuedirection, Vector3.Up));


            this.waitingfdorballstostop = true;
            this.soundBank.PlayCue("cuestrike");


            // The shooter's per-shot values reset after the strike: one shot is spent, stored
            // power drops to 3, and spin and backspin return to 0 so they do not carry into the
            // next shot.
            players[playerturn, teamplayersnumber[playerturn]].holdinga = false;
            players[playerturn, teamplayersnumber[playerturn]].shotsleft--;
            players[playerturn, teamplayersnumber[playerturn]].poweramount = 3;
            spinamount = 0;
            backspinamount = 0;
            getlowestballnumber();


            // Peers are told of the shot by a packet holding only the integer 13, sent in order
            // from the first local gamer; this SendData overload, with no recipient, sends to
            // every gamer in the session.
            if ((networkSession != null))
            {
                LocalNetworkGamer glocalg = networkSession.LocalGamers[0];
                if (glocalg != null)
                {
                    packetWriter.Write((int)13);
                    glocalg.SendData(packetWriter, SendDataOptions.InOrder);
                }
            }
        }

        /// <summary>
        /// Opens the control help at its first page, with the slide-on flag set and the offset
        /// starting at -2000.
        /// </summary>
        public void startcontrolscreen()
        {
            this.currenthelpscreen = 0;
            this.controlscreenslideon = true;
            this.drawcontroilscreen=true;
            controlscreenoffset=-2000;
        }

        /// <summary>
        /// Leaves the match straight for the main menu. Setting poolaigame on the shared storage
        /// makes the next rackup take its AI branch; the cast needs the storage to be a non-null
        /// poolgameinfostorage. After quickrackup and the fade flags, any network session is quit
        /// and the field nulled before the new menu is added and recorded as currentmainmenu.
        /// </summary>
        public void dumptomainmenu()
        {


            poolgameinfostorage orbinfo = (poolgameinfostorage)HexyTrench.Program.currentgameinfostorage;



            orbinfo.poolaigame = true;




            quickrackup();
            this.tornyfadeout = true;
            this.gameoverfadeout = true;

            if (networkSession != null)
            {
                NetworkSessionComponent.quitSession(ScreenManager);
            }


            networkSession = null;
            poolmainmenu newscreen = new poolmainmenu();
            ScreenManager.AddScreen(newscreen);
            NormalMappingEffectGame.currentmainmenu = newscreen;
        }


        /// <summary>
        /// Same exit steps as dumptomainmenu, but in trial mode with valid single-player storage a
        /// buy screen with boottomainmenu set and demoscreen cleared is added instead of a new main
        /// menu.
        /// </summary>
        public override void quittomainmenu()
        {


            poolgameinfostorage orbinfo = (poolgameinfostorage)HexyTrench.Program.currentgameinfostorage;



            orbinfo.poolaigame = true;




            quickrackup();
            this.tornyfadeout = true;
            this.gameoverfadeout = true;

            if (networkSession != null)
            {
                NetworkSessionComponent.quitSession(ScreenManager);
            }


            networkSession = null;
            if (Guide.IsTrialMode && gotvalidsingleplayerstorage())
            {

                poolbuymescreen newscreen2 = new poolbuymescreen();

                newscreen2.boottomainmenu = true;
                newscreen2.demoscreen = false;
                ScreenManager.AddScreen(newscreen2);




            }
            else
            {






                poolmainmenu newscreen = new poolmainmenu();
                ScreenManager.AddScreen(newscreen);
                NormalMappingEffectGame.currentmainmenu = newscreen;


            }
        }

        /// <summary>
        /// Message-box handler with the same exit steps; here trial mode alone chooses the buy
        /// screen, without the single-player storage check.
        /// </summary>
        public void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
            poolgameinfostorage orbinfo = (poolgameinfostorage)HexyTrench.Program.currentgameinfostorage;



            orbinfo.poolaigame = true;




            quickrackup();
            this.tornyfadeout = true;
            this.gameoverfadeout = true;
            
            if (networkSession != null)
            {
                NetworkSessionComponent.quitSession(ScreenManager);
            }



            networkSession = null;
            if (Guide.IsTrialMode)
            {

                poolbuymescreen newscreen2 = new poolbuymescreen();

                newscreen2.boottomainmenu = true;
                newscreen2.demoscreen = false;
                ScreenManager.AddScreen(newscreen2);



            }
            else
            {
                poolmainmenu newscreen = new poolmainmenu();
                ScreenManager.AddScreen(newscreen);
                NormalMappingEffectGame.currentmainmenu = newscreen;
            }
            
        }



        /// <summary>
        /// Signed power curve: the magnitude is raised to the power field and the sign is kept, so
        /// with power 2 an input of -0.5 gives -0.25, and 0 gives 0.
        /// </summary>
        private float PowerCurve(float value)
        {
            return (float)(Math.Pow(Math.Abs(value), power) * Math.Sign(value));
        }


        /// <summary>
        /// Ends a running network match when a gamer leaves, naming as winner the team whose first
        /// player is still present.
        /// </summary>
        void GamerLeft(object sender, GamerLeftEventArgs e)
        {


            // Any exception raised while ending the match is swallowed, leaving the fields set up
            // to that point.
            try
            {
                if (!this.gameover)
                {
                    // Each team whose first player's name differs from the departing gamertag is
                    // written to winner, so the later index wins: if team 0's player left, winner
                    // becomes 1; if team 1's left, it becomes 0; if neither name matches, it ends
                    // at 1.
                    for (int i = 0; i < 2; i++)
                    {

                        if (this.players[i, 0].playername != e.Gamer.Gamertag)
                        {
                            this.winner = i;
                        }
                    }

                    this.winnername = this.players[this.winner, 0].playername;

                    // The game-over path reuses the intro camera: fade set to 1, first intro pass
                    // drawn and the camera lerping into it. In a tournament the reached round is
                    // recorded, and the first hit and first potted balls are cleared.
                    this.introfadeintime = 1;
                    this.drawintropass1 = true;


                    this.lerpintoofintrocamera = true;
                    this.gameover = true;
                    if (tornuy)
                    {
                        this.hightornyround = this.tornyround;
                    }

                    this.firstballhit = null;
                    this.firstballpotted = null;
                    teamssetthisturn = false;
                }

            }
            catch
            {
            }
        }


        /// <summary>
        /// Draws the prompt shown when balls of both types are potted, fading it in and out over
        /// about a second.
        /// </summary>
        void drawtwoballselect(GameTime gameTime)
        {



            // Nothing is drawn and the fade does not advance while the ball holder is raised,
            // unless alwaysraiseholder is set, or while the control screen is open.
            if ((ballholderhight > 0) && (!NormalMappingEffectGame.alwaysraiseholder))
            {
                return;
            }
            if (this.drawcontroilscreen)
            {
                return;
            }
          
            // twoballsmenufade moves toward 1 while twoballetypespotted is set and toward 0
            // otherwise, by elapsed seconds, so a full fade takes one second; at 16 ms per frame
            // each step is 0.016. A step may pass the bound for one frame before the clamp sets it
            // exactly.
            if (!this.twoballetypespotted)
            {
                if (twoballsmenufade > 0)
                {
                    twoballsmenufade -= gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                }
                else
                {
                    twoballsmenufade = 0;
                }
            }
            else
            {
                if (twoballsmenufade < 1.0f)
                {
                    twoballsmenufade += gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                }
                else
                {
                    twoballsmenufade = 1;
                }
            }



            // The batch is drawn on every frame the guards pass, even when the fade is 0 and
            // nothing is visible.
            spriteBatch.Begin();



            Vector2 origin = new Vector2(0, 0);

            Vector2 shadowOffset = new Vector2(1, 1);




            // Only the centre X is kept; Y becomes the back-buffer bottom less 60 and less
            // hudcornor.Y, placing the panel near the bottom edge.
            Vector2 screenCenter = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2,
                                               ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);

            screenCenter.Y = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight;
            screenCenter.Y -= 60;



            screenCenter.Y -= hudcornor.Y;


            Vector2 phelppos = screenCenter;



            string menuText = "Two Balls potted";



            float widerfontwidth = floatingnumberfont.MeasureString(menuText).X * 2.1f;

            if (floatingnumberfont.MeasureString(this.players[1, 0].playername).X * 2.1f > widerfontwidth)
            {
                widerfontwidth = floatingnumberfont.MeasureString(this.players[1, 0].playername).X * 2.1f;
            }


            float tchboxscale = 0.6347656f;

            float tbosmsscale = 0.09765625f;



            float alpha = 1.0f * (float)TransitionAlpha;

            Color tintselected = HexyTrench.Program.menucolour * alpha;



            float lockymenucentrexpos = HexyTrench.Program.graphics.PreferredBackBufferWidth / 2;
            float menucentryslockypos = screenCenter.Y;



            // The background panel is scaled to 0.6347656 by 0.09765625 of its texture, 0.001
            // larger than the tick box drawn over it in the menu colour at 40% brightness and full
            // alpha; both are then multiplied by the fade.
            spriteBatch.Draw(this.textboxtexture, new Vector2(lockymenucentrexpos, menucentryslockypos), null,
            HexyTrench.Program.menucolour * twoballsmenufade, 0.0f, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(tchboxscale + 0.001f, tbosmsscale + 0.001f),
            SpriteEffects.None, 0.0f);


            
            
            
            spriteBatch.Draw(this.tickboxtexture, new Vector2(lockymenucentrexpos, menucentryslockypos), null,
                new Color(new Vector4(HexyTrench.Program.menucolour.ToVector3() * 0.4f, 1)) * twoballsmenufade, 0.0f, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(tchboxscale, tbosmsscale),
                SpriteEffects.None, 0.0f);


            Vector2 buttonpleasepos = screenCenter;

            // Offline players and the network host choose the ball type and see the A and B
            // prompt; other machines in a network session see a waiting message.
            if ((this.networkSession == null)||
                ((this.networkSession != null)&&(this.activesystem)))
            {

                // Button icons are offset per balltype because the Spots/Stripes and Yellow/Red
                // strings differ in length; the runs of spaces in the strings leave room for the
                // icons.
                if (balltype == 0)
                {
                    buttonpleasepos.X -= 170;
                }
                else
                {
                    buttonpleasepos.X -= 160;
                }
                buttonpleasepos.Y += 30;

                spriteBatch.Draw(this.abuttontexture, buttonpleasepos, null,
                Color.White * twoballsmenufade, 0.0f, new Vector2(leftthumbsticktexture.Width / 2f, leftthumbsticktexture.Width / 2f), 0.5f,
                SpriteEffects.None, 0.0f);





                string menuText2 = "Press     to select Spots,     for Stripes";


                if (this.balltype == 1)
                {
                    menuText2 = "Press     to select Yellow,     for Red";
                }





                float fontSize2 = 0.45f;






                phelppos = screenCenter;
                phelppos.Y += 10;

                // Text is centred by subtracting half its measured size times the scale; a string
                // 400 wide at 0.45 moves 90 left.
                phelppos -= (floatingnumberfont.MeasureString(menuText2) / 2) * fontSize2;

                // Each string is drawn twice, black one unit down and right as a shadow, then
                // white on top.
                spriteBatch.DrawString(floatingnumberfont, menuText2, phelppos + shadowOffset,
                Color.Black * twoballsmenufade, 0.0f, origin, fontSize2, SpriteEffects.None, 0.0f);


                spriteBatch.DrawString(floatingnumberfont, menuText2, phelppos,
                    Color.White * twoballsmenufade, 0.0f, origin, fontSize2, SpriteEffects.None, 0.0f);




                buttonpleasepos = screenCenter;
                if (balltype == 0)
                {
                    buttonpleasepos.X += 105;
                }
                else
                {
                    buttonpleasepos.X += 145;
                }

                buttonpleasepos.Y += 10;

                spriteBatch.Draw(this.bbuttontexture, buttonpleasepos, null,
                Color.White * twoballsmenufade, 0.0f, new Vector2(abuttontexture.Width / 2f, abuttontexture.Width / 2f), 0.5f,
                SpriteEffects.None, 0.0f);





                string menuText3 = "Two Ball types potted!";




                float fontSize3 = 0.45f;






                phelppos = screenCenter;
                phelppos.Y -= 30;

                phelppos -= (floatingnumberfont.MeasureString(menuText3) / 2) * fontSize3;

                spriteBatch.DrawString(floatingnumberfont, menuText3, phelppos + shadowOffset,
                Color.Black * twoballsmenufade, 0.0f, origin, fontSize3, SpriteEffects.None, 0.0f);


                spriteBatch.DrawString(floatingnumberfont, menuText3, phelppos,
                    Color.White * twoballsmenufade, 0.0f, origin, fontSize3, SpriteEffects.None, 0.0f);

            }
            else
            {


                // The waiting message uses the same fade timer, so it appears and disappears with
                // the chooser's prompt.
                string menuText2 = "Other Player Choosing Ball Type";

                float fontSize2 = 0.45f;


                phelppos = screenCenter;
                phelppos.Y += 15;

                phelppos -= (floatingnumberfont.MeasureString(menuText2) / 2) * fontSize2;

                spriteBatch.DrawString(floatingnumberfont, menuText2, phelppos + shadowOffset,
                Color.Black * twoballsmenufade, 0.0f, origin, fontSize2, SpriteEffects.None, 0.0f);


                spriteBatch.DrawString(floatingnumberfont, menuText2, phelppos,
                    Color.White * twoballsmenufade, 0.0f, origin, fontSize2, SpriteEffects.None, 0.0f);

                buttonpleasepos = screenCenter;
                if (balltype == 0)
                {
                    buttonpleasepos.X += 105;
                }
                else
                {
                    buttonpleasepos.X += 145;
                }







                string menuText3 = "Two Ball types potted!";




                float fontSize3 = 0.45f;






                phelppos = screenCenter;
                phelppos.Y -= 25;

                phelppos -= (floatingnumberfont.MeasureString(menuText3) / 2) * fontSize3;

                spriteBatch.DrawString(floatingnumberfont, menuText3, phelppos + shadowOffset,
                Color.Black * twoballsmenufade, 0.0f, origin, fontSize3, SpriteEffects.None, 0.0f);


                spriteBatch.DrawString(floatingnumberfont, menuText3, phelppos,
                    Color.White * twoballsmenufade, 0.0f, origin, fontSize3, SpriteEffects.None, 0.0f);



            }





            spriteBatch.End();







        }


        /// <summary>
        /// Reports whether a controller belongs to a human player on either team. controlermethod
        /// is one above the PlayerIndex value, so controlermethod 1 matches PlayerIndex.One (0); AI
        /// players are skipped, and a null storage gives false.
        /// </summary>
        bool playerindexingame(PlayerIndex indextotest)
        {

            if (HexyTrench.Program.currentgameinfostorage != null)
            {
                poolgameinfostorage poolgameinfok = (poolgameinfostorage)HexyTrench.Program.currentgameinfostorage;

                if (poolgameinfok != null)
                {


                    for (int i = 0; i < poolgameinfok.numberofplayer1; i++)
                    {
                        if (!poolgameinfok.teamsplayers[0, i].aiplayer)
                        {

                            if ((int)indextotest == poolgameinfok.teamsplayers[0, i].controlermethod-1)
                            {
                                return true;
                            }
                        }

                    }

                    for (int i = 0; i < poolgameinfok.numberofplayer2; i++)
                    {


                        if (!poolgameinfok.teamsplayers[1, i].aiplayer)
                        {

                            if ((int)indextotest == poolgameinfok.teamsplayers[1, i].controlermethod-1)
                            {
                                return true;
                            }

                        }

                    }



                    return false;
                }
            }
            return false;
        }
    }
}
