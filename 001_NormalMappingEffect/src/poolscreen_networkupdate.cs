/*
 * Handles online play for a pool game: a marketplace purchase prompt, sign-in and storage-device
 * checks, and the per-frame network session update. UpdateNetworkSession decides which machine is
 * active from playerturn and host status. While active it sends cue or ball state every third
 * frame, and it reads every incoming packet by type into the screen's shared turn, ball, foul and
 * rematch fields. When this machine is not active, remote balls and the cue are advanced each
 * frame, and updatecuestuff with ApplySmoothing blends the shown cue from the previous cue state
 * toward the simulated one as currentSmoothing falls to zero.
 */
#region Using Statements
using System;
using System.Linq;
using Quadetix;
using HexyTrench;

using System.Net.Sockets;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
#endregion


namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {


        /// <summary>
        /// Sets tryingtobuygame before anything else, whatever the outcome. A signed-in, non-guest
        /// Live player gets the marketplace, but only if the guide is not already open. Any other
        /// signed-in player gets a button-less message box whose accept and cancel both go to
        /// ConfirmQuitMessageBoxAccepted. With no gamer signed in at currentplayerindex, the
        /// sign-in guide opens instead.
        /// </summary>
        public void buyselectedAccepted(object sender, EventArgs e)
        {
            tryingtobuygame = true;

            // Any exception from the gamer or guide calls is swallowed, so the handler returns
            // silently.
            try
            {
                if (Gamer.SignedInGamers[Program.currentplayerindex] != null)
                {
                    if (Gamer.SignedInGamers[Program.currentplayerindex].IsGuest == false && Gamer.SignedInGamers[Program.currentplayerindex].IsSignedInToLive == true)
                    {
                        // If the guide isn't already showing, open the marketplace.
                        if (Guide.IsVisible == false)
                        {


                            Guide.ShowMarketplace(Gamer.SignedInGamers[Program.currentplayerindex].PlayerIndex);


                        }
                    }
                    else
                    {
                        var confirmMainMenuMessageBox = new MessageBoxScreen(Resources.nomarketplace, false);
                        confirmMainMenuMessageBox.showbuttions = false;

                        confirmMainMenuMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
                        confirmMainMenuMessageBox.Cancelled += ConfirmQuitMessageBoxAccepted;

                        ScreenManager.AddScreen(confirmMainMenuMessageBox);
                    }
                }
                else
                {
                    // Asks for one sign-in pane and allows only online-enabled profiles.
                    Guide.ShowSignIn(1, true);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// controlermethod is one-based and maps to the zero-based PlayerIndex, so 1 gives
        /// PlayerIndex.One and 2 gives PlayerIndex.Two. Returns whether a gamer is signed in on
        /// that index.
        /// </summary>
        public bool currentplayerstillsignedin(int controlermethod)
        {
            PlayerIndex playerindexx = (PlayerIndex)(controlermethod - 1);
            Gamer signedinplayer = Gamer.SignedInGamers[playerindexx];

            if (signedinplayer == null)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Always passes while ScreenManager.issaving is set. Otherwise a missing info storage, a
        /// missing device or a disconnected device fails the check. Each failure drops the device
        /// reference, calls quittomainmenu, queues a button-less popup with Resources.strageremoved
        /// and returns false.
        /// </summary>
        public override bool testforvalidsingleplayerstorage()
        {
            if (ScreenManager.issaving)
            {
                return true;
            }

            if (Program.currentgameinfostorage != null)
            {
                if (Program.currentgameinfostorage.singleplayerstorage != null)
                {
                    if (Program.currentgameinfostorage.singleplayerstorage.IsConnected == false)
                    {
                        Program.currentgameinfostorage.singleplayerstorage = null;

                        MessageBoxScreen confirmMainMenuMessageBox = new MessageBoxScreen(Resources.strageremoved, false);
                        confirmMainMenuMessageBox.showbuttions = false;

                        confirmMainMenuMessageBox.isPopup = true;
                        quittomainmenu();
                        ScreenManager.AddScreen(confirmMainMenuMessageBox);

                        return false;
                    }
                }
                else
                {
                    Program.currentgameinfostorage.singleplayerstorage = null;
                    MessageBoxScreen confirmMainMenuMessageBox = new MessageBoxScreen(Resources.strageremoved, false);
                    confirmMainMenuMessageBox.isPopup = true;
                    confirmMainMenuMessageBox.showbuttions = false;
                    quittomainmenu();
                    ScreenManager.AddScreen(confirmMainMenuMessageBox);

                    return false;
                }
            }
            else
            {
                if (Program.currentgameinfostorage != null)
                {
                    Program.currentgameinfostorage.singleplayerstorage = null;
                }

                MessageBoxScreen confirmMainMenuMessageBox = new MessageBoxScreen(Resources.strageremoved, false);
                confirmMainMenuMessageBox.isPopup = true;
                confirmMainMenuMessageBox.showbuttions = false;
                quittomainmenu();
                ScreenManager.AddScreen(confirmMainMenuMessageBox);

                return false;
            }


            return true;
        }

        /// <summary>
        /// Runs the same checks as testforvalidsingleplayerstorage but changes no state and shows
        /// nothing, so it can be polled freely.
        /// </summary>
        public bool gotvalidsingleplayerstorage()
        {
            if (ScreenManager.issaving)
            {
                return true;
            }

            if (Program.currentgameinfostorage != null)
            {
                if (Program.currentgameinfostorage.singleplayerstorage != null)
                {
                    if (Program.currentgameinfostorage.singleplayerstorage.IsConnected == false)
                    {

                        return false;
                    }
                }
                else
                {

                    return false;
                }
            }
            else
            {


                return false;
            }


            return true;
        }

        /// <summary>
        /// Returns turn only if it indexes a row of players; otherwise playerturn is kept. With two
        /// rows, 1 comes back as 1, while 5 or -1 leave the current turn unchanged.
        /// </summary>
        private int validplayerturn(int turn)
        {
            if (turn >= 0 && turn < players.GetLength(0))
            {
                return turn;
            }
            return playerturn;
        }

    #region Update and Draw


        /// <summary>
        /// Once per frame, this runs the start handshake timers, sends local state, applies every
        /// queued remote packet, and then updates the remote display when it is not this machine's
        /// turn.
        /// </summary>
        private void UpdateNetworkSession(GameTime gameTime)
        {
            if (networkSession != null)
            {

                // The host plays turn 0 and the guest turn 1, so activesystem is true only on the
                // machine whose turn it is. A playerturn other than 0 or 1 leaves activesystem
                // unchanged.
                if (playerturn == 1)
                {
                    if (networkSession.IsHost)
                    {
                        activesystem = false;
                    }
                    else
                    {
                        activesystem = true;
                    }
                }
                if (playerturn == 0)
                {
                    if (networkSession.IsHost)
                    {
                        activesystem = true;
                    }
                    else
                    {
                        activesystem = false;
                    }
                }
            }

            // While waiting in the first intro pass, and not in the long intro pass, the timer
            // counts up. When it reaches waitingatstartresenttimermax it clears
            // sentnetworkstartedpacket and restarts, so the start packet counts as unsent again.
            // Resending stops for good once the game starts or ends.
            if (!networkstartedmatch)
            {
                if (resendwaitingatstartresenttimer)
                {
                    if (!gamestarted && !gameover)
                    {
                        if (drawintropass1)
                        {
                            if (!drawlongintropass)
                            {
                                if (waitingatstartresenttimer < waitingatstartresenttimermax)
                                {
                                    // Milliseconds is the whole-millisecond part of the frame
                                    // time, so a 16 ms frame adds 0.016 seconds.
                                    waitingatstartresenttimer += (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);
                                }
                                else
                                {
                                    sentnetworkstartedpacket = false;
                                    waitingatstartresenttimer = 0;

                                }
                            }
                        }
                    }
                    else
                    {
                        resendwaitingatstartresenttimer = false;
                    }
                }
                
            }

            if (!networkstartedmatch)
            {
                updatestartwait(gameTime);
            }

            // Fixed every frame: a packet goes out on every third call, and prediction is off. The
            // counter runs 1, 2, 3, sends at 3, resets to 0, and repeats.
            framesBetweenPackets = 3;
            usepredticion = false ;
            bool sendpacket = false;
            framesSinceLastSend++;

            if (framesSinceLastSend >= framesBetweenPackets)
            {
                sendpacket = true;
                framesSinceLastSend = 0;
            }

            // A failing session update disposes and nulls the session, and the null check below
            // then ends the frame.
            try
            {
                networkSession.Update();
            }
            catch (Exception)
            {
                networkSession.Dispose();
                networkSession = null;
            }

            if (networkSession == null)
            {
                return;
            }
            // Fewer than two gamers in the session marks this player as left alone.
            if (networkSession.AllGamers.Count < 2)
            {
                onlyonplayerleft = true;
            }
            else
            {
                onlyonplayerleft = false;
            }


            // Once both sides have asked for a rematch, the table is racked a single time; the
            // gameoverfadeout guard stops it repeating. The start handshake flags are cleared so
            // the match start runs again.
            if (wantsrematch && wantsrematchother && !gameoverfadeout)
            {
                gameoverfadeout = true;
                rackup();
                sentnetworkstartedpacket = false;
                networkstartedmatch = false;
            }

            // Only the first local gamer sends and receives.
            LocalNetworkGamer localGamer = networkSession.LocalGamers[0];

            if (localGamer != null)
            {
                // Only the active machine sends. It sends cue state while the balls are still and
                // ball state while they move, both reliable and in order. Before the game starts,
                // during the first intro pass, an extra ball packet follows each send.
                if (activesystem && sendpacket)
                {
                    if (!ballsmoving )
                    {

                           WriteNetworkPacket(packetWriter);
                        
                    }
                      else {
                        WriteNetworkPacketballs(packetWriter,gameTime, false);
                    }
                        
                    localGamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);

                    if (!gameover && !gamestarted && drawintropass1)
                    {
                        WriteNetworkPacketballs(packetWriter,gameTime, false);
                        localGamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                    }
                }

                // Drains every queued packet this frame, so no backlog carries over.
                while (localGamer.IsDataAvailable)
                {
                    NetworkGamer sender;
                    localGamer.ReceiveData(packetReader, out sender);

                    // Discard packets sent by local gamers: we already know their state!
                    if (sender.IsLocal)
                    {
                        continue;
                    }



                    // Latency is estimated as simulated latency plus half the round trip, so a 100
                    // ms round trip gives 50 ms.
                    TimeSpan latency = networkSession.SimulatedLatency +
                                            TimeSpan.FromTicks(sender.RoundtripTime.Ticks / 2);
                    // Every packet starts with an Int32 packet type. The remaining fields must be
                    // read in exactly the order the sender wrote them, or later fields are
                    // misread.
                    PacketTypes packetType = (PacketTypes)packetReader.ReadInt32();
                    switch (packetType)
                    {
                        case PacketTypes.cuehightrotationpower:
                            // Read a remote gamer state packet sent by calling WriteNetworkPacket.
                            ReadNetworkPacket(packetReader, gameTime, latency,
                            enablePrediction, enableSmoothing);

                            break;

                        case PacketTypes.ballpos:
                            ReadNetworkPacketballs(packetReader, gameTime, latency,
                          enablePrediction, enableSmoothing);
                            break;
                        case PacketTypes.ballpotted:
                            readballpottedpacket(packetReader, gameTime, latency,
                          enablePrediction, enableSmoothing);
                            break;
                        case PacketTypes.endturn:
                            ReadNetworkPacketendturn(packetReader, gameTime, latency,
                          enablePrediction, enableSmoothing);
                            break;
                        case PacketTypes.quickrestart:
                            // A quick restart racks and resets locally before reading the sender's
                            // turn. An out-of-range turn falls back to the turn held before the
                            // packet.
                            int previousturn = playerturn;
                            rematch = true;
                            rackup();
                             addball(); 
                            gameover = false;
                            gamestarted = true;

                            


                            playerturn = packetReader.ReadInt32();


                            

                            if (validplayerturn(playerturn) != playerturn || playerturn < 0 || playerturn >= players.GetLength(0))
                            {
                                playerturn = previousturn;
                            }
                            break;
                        case PacketTypes.playerturn:


                            

                            // The new turn is validated, then activesystem is recomputed at once
                            // with the same host and guest rule used above. This lets sending
                            // switch within this frame.
                            playerturn = validplayerturn(packetReader.ReadInt32());


                            if (playerturn == 1)
                            {
                                if (networkSession.IsHost)
                                {
                                    activesystem = false;
                                }
                                else
                                {
                                    activesystem = true;
                                }
                            }
                            if (playerturn == 0)
                            {
                                if (networkSession.IsHost)
                                {
                                    activesystem = true;
                                }
                                else
                                {
                                    activesystem = false;
                                }
                            }
                            break;
                        case PacketTypes.changedteam:
                            // Ball colour sets for the first member of each side, in side order 0
                            // then 1.
                            players[0, 0].myballcolors = packetReader.ReadInt32();
                            players[1, 0].myballcolors = packetReader.ReadInt32();
                            twoballetypespotted = false;
                            break;
                        case PacketTypes.fouled:
                            // The sliding foul text is shown only once per turn. playedfoul is
                            // cleared again when a visits packet ends the turn.
                            fouled = true;
                            if (playedfoul == false)
                            {
                                poolslidingtext slidingnum = new poolslidingtext(1.8f, 2, 1.1f, "Foul", base.ScreenManager.SpriteBatch, floatingnumberfont, tickboxtexture, null, null, this);
                                floatingslidindtext.Add(slidingnum);
                                playedfoul = true;
                            }
                            break;
                        case PacketTypes.impact:
                            soundBank.PlayCue("ballimpact");
                            break;
                        case PacketTypes.winner:
                            ReadNetworkPacketwinner(packetReader, gameTime, latency,
                          enablePrediction, enableSmoothing);
                            break;
                        case PacketTypes.wantsrematch:
                            wantsrematchother = true;
                            break;
                        case PacketTypes.visits:

                            
                            multicuehidetimer = 0;

                            // Fields arrive in this order: visits, ball in hand, new cue ball,
                            // shots left, on break. Visits and shots left go to the current member
                            // of the side whose turn it is.
                            players[playerturn, teamplayersnumber[playerturn]].visits = packetReader.ReadInt32();
                            multiplayertimer = 30;
                            gotballinhand = packetReader.ReadBoolean();
                            addnewcueball = packetReader.ReadBoolean();

                            players[playerturn, teamplayersnumber[playerturn]].shotsleft = packetReader.ReadInt32();
                            onbreak = packetReader.ReadBoolean();

                            waitingforvisitendturn = false;

                            // A new cue ball overrides ball in hand. The ball is added and the
                            // flag cleared, so it is added only once.
                            if (addnewcueball)
                            {
                                gotballinhand = false;
                            }
                            if (addnewcueball)
                            {
                                addball();
                                addnewcueball = false;
                            }

                            // Per-shot state is reset for the next visit: spin, foul flags and the
                            // team-set flag.
                            spinamount = 0;
                            backspinamount = 0;
                            playedfoul = false;
                            fouled = false;

                          
                            teamssetthisturn = false;
                            break;
                        case PacketTypes.lerpoutofintrocamera:
                            // The sender's turn is adopted and a 2-second camera move out of the
                            // intro begins. Setting networkstartedmatch stops the start-wait
                            // updates and resend timers above.
                            recivedsatartmatch = true;
                            playerturn = validplayerturn(packetReader.ReadInt32());

                            versesfadeout = true;
                            introcameratimermax = 2.0f;

                            introcameratimer = 0;

                            lerpoutofintrocamera = true;
                            networkstartedmatch = true;
                            break;
                        case PacketTypes.playedshot:
                            soundBank.PlayCue("cuestrike");

                            // A remote shot plays the strike sound and uses up one shot for the
                            // current member of the side whose turn it is.
                            players[playerturn, teamplayersnumber[playerturn]].shotsleft --;

                            spinamount = 0;
                            backspinamount = 0;
                            break;

                        case PacketTypes.playeratstart:
                            otherplayeratstart = true;
                            break;
                    }
                }
            }


            // On the waiting machine, balls and cue follow the received state every frame, using
            // the same packet spacing for smoothing.
            if (!activesystem)
            {
                foreach (poolball poot in balls)
                {
                    poot.UpdateRemote(framesBetweenPackets, usepredticion);
                }

                updatecuestuff(framesBetweenPackets, false);
            }
        }




        /// <summary>
        /// currentSmoothing drops by 1/framesBetweenPackets per call and is clamped at 0. With 3
        /// frames it runs 1 → 0.667 → 0.333 → 0. While above zero the shown state is blended; at
        /// zero the simulation state is shown directly.
        /// </summary>
        private void updatecuestuff(int framesBetweenPackets,bool enablePrediction)
        {
            float smoothingStep = 1.0f / framesBetweenPackets;

            currentSmoothing -= smoothingStep;

            if (currentSmoothing < 0)
            {
                currentSmoothing = 0;
            }


            if (currentSmoothing > 0)
            {
                ApplySmoothing();
            }
            else
            {
                // Or if there is no smoothing in effect, display the simulation
                // state directly.
                cuedisplayState = cuesimulationState;
            }

            // Copy the display state into the cue values shown for the remote player.


            cuerotation = cuedisplayState.cuerotation;
            cuehight = cuedisplayState.cuehight;



            cuepoweramount = cuedisplayState.cuepower;



            shuveamount = cuedisplayState.shoveamount;

            // The held flag and charged power go to the current member of the side whose turn it
            // is.
            players[playerturn, teamplayersnumber[playerturn]].holdinga = cuedisplayState.holdinga;
            players[playerturn, teamplayersnumber[playerturn]].poweramount = cuedisplayState.chargedpower;


            placingwhite = cuedisplayState.finishedplacingwhite;
        }


        /// <summary>
        /// Lerp(simulation, previous, s) shows the previous state at s = 1 and the simulation at s
        /// = 0. For example, simulation 10, previous 4 and s 0.333 give 10 + (4 − 10) × 0.333 = 8.
        /// holdinga can't be blended, so it switches to the simulation value once s drops below
        /// 0.5, and finishedplacingwhite always takes the simulation value.
        /// </summary>
        void ApplySmoothing()
        {
            cuedisplayState.chargedpower = MathHelper.Lerp(cuesimulationState.chargedpower,
                                                          cuepreviousState.chargedpower,
                                                                currentSmoothing);


            cuedisplayState.cuehight = MathHelper.Lerp(cuesimulationState.cuehight,
                                                          cuepreviousState.cuehight,
                                                                currentSmoothing);



            cuedisplayState.cuepower = MathHelper.Lerp(cuesimulationState.cuepower,
                                                          cuepreviousState.cuepower,
                                                                currentSmoothing);

            cuedisplayState.cuerotation = MathHelper.Lerp(cuesimulationState.cuerotation,
                                                          cuepreviousState.cuerotation,
                                                                currentSmoothing);
            if (currentSmoothing < 0.5f)
            {
                cuedisplayState.holdinga = cuesimulationState.holdinga;
            }
            else
            {
                cuedisplayState.holdinga = cuepreviousState.holdinga;
            }


            cuedisplayState.shoveamount = MathHelper.Lerp(cuesimulationState.shoveamount,
                                                          cuepreviousState.shoveamount,
                                                                currentSmoothing);


            cuedisplayState.finishedplacingwhite = cuesimulationState.finishedplacingwhite;
        }




    #endregion
    }
}
