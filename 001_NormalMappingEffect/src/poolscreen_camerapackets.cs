/*
 * Drives the pool screen's camera from keyboard and gamepad input, answers rule questions about
 * the balls on the table, blends two avatar animations, and reads and writes the network messages
 * that keep two machines in step. UpdateCamera changes the arc, rotation, distance and pan arrays
 * for the current camera mode and then clamps them. The packet writers and readers share one field
 * order per message. After an integer tag, each reader consumes the fields in exactly the order
 * its writer emits them. The readers store incoming values in the simulation states, then reset
 * smoothing so the display states blend toward them. updatestartwait runs a host/client handshake
 * that decides who breaks.
 */
#region Using Statements

using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using ExtreameJigsawMadness;
using Quadetix;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Content;
#endregion
#region Using Statements
using System;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;
#endregion

namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {
        #region update camera

        /// <summary>
        /// Reads camera input for one frame and leaves cameraArc, cameraRotation, cameraDistance
        /// and topdowncamerapanpoint clamped to the limits of the active camera mode.
        /// </summary>
        void UpdateCamera(GameTime gameTime)
        {
            // Speeds are per millisecond. At a 16 ms frame, holding Up adds 16 × 0.1 = 1.6 to the
            // arc.
            float timeDelta = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            //forworard and backward
            if (currentKeyboardState.IsKeyDown(Keys.Up) || currentKeyboardState.IsKeyDown(Keys.W))
            {
                // Keyboard arc changes apply before any branch, so they work whether the current
                // player is a human or AI.
                cameraArc[cameramode] += timeDelta * 0.1f;
            }
            if (currentKeyboardState.IsKeyDown(Keys.Down) || currentKeyboardState.IsKeyDown(Keys.S))
            {
                cameraArc[cameramode] -= timeDelta * 0.1f;
            }
            // power is set to 3 on every call, whatever value it held before.
            power = 3.0f;
            float rspeed = 0.15f;
            // When the player at the table is AI or uses control method 5, the camera is not tied
            // to that player. It follows every human team member on either team whose control
            // method is not 5. Each one's pad adds its input, so two such players stack their
            // stick input in the same frame.
            if (players[playerturn, teamplayersnumber[playerturn]].aiplayer == true || players[playerturn, teamplayersnumber[playerturn]].controlmethod == 5)
            {
                //get controls from first human player
                for (int i = 0; i < hightestplayernumber[0]; i++)
                {
                    // Both teams are scanned up to hightestplayernumber for that team. An entry
                    // only counts if it is human and has a control method other than 5.
                    if (players[0, i].aiplayer == false && players[0, i].controlmethod != 5)
                    {
                        // Control methods count from 1, so method 1 maps to PlayerIndex.One,
                        // method 2 to PlayerIndex.Two, and so on.
                        PlayerIndex player1 = (PlayerIndex)(players[0, i].controlmethod - 1);
                        // This overwrites the shared currentGamePadState field, so after the loops
                        // it holds the pad of the last matching player.
                        currentGamePadState = GamePad.GetState(player1);

                        //forworard and backward
                        cameraArc[cameramode] += PowerCurve(currentGamePadState.ThumbSticks.Right.Y) * timeDelta * 0.125f;

                        // In top-down mode 2 the right stick pans a point across the table instead
                        // of rotating. Its Y axis still changes the arc through the line above.
                        if (cameramode == 2)
                        {
                            // Stick right lowers X and stick up raises Z. For example, X = 1 held
                            // for 10 ms moves the point by −1.5 on X.
                            topdowncamerapanpoint -= new Vector3(currentGamePadState.ThumbSticks.Right.X, 0.0f, -currentGamePadState.ThumbSticks.Right.Y) * 0.15f * timeDelta;
                            // The pan point stays within ±260 on X and ±200 on Z, whatever the
                            // stick input.
                            topdowncamerapanpoint.X = MathHelper.Clamp(topdowncamerapanpoint.X, -260, 260);
                            topdowncamerapanpoint.Z = MathHelper.Clamp(topdowncamerapanpoint.Z, -200, 200);
                        }
                        else
                        {
                            //rotation
                            cameraRotation[cameramode] += PowerCurve(currentGamePadState.ThumbSticks.Right.X) * timeDelta * rspeed;
                        }

                        // The arc is clamped here before the keyboard rotation and zoom run, and
                        // again after the trigger zoom, so every step sees a value in [−10, 89].
                        if (cameraArc[cameramode] > 89)
                        {
                            cameraArc[cameramode] = 89;
                        }
                        else if (cameraArc[cameramode] < -10)
                        {
                            cameraArc[cameramode] = -10;
                        }


                        // These keyboard rotation and zoom checks sit inside the loop, so they
                        // apply once for every matching human player. With two such players,
                        // holding D turns the camera twice as fast.
                        if (currentKeyboardState.IsKeyDown(Keys.Right) || currentKeyboardState.IsKeyDown(Keys.D))
                        {
                            cameraRotation[cameramode] += timeDelta * 0.09f;
                        }

                        if (currentKeyboardState.IsKeyDown(Keys.Left) || currentKeyboardState.IsKeyDown(Keys.A))
                        {
                            cameraRotation[cameramode] -= timeDelta * 0.095f;
                        }
                        //zoom
                        if (currentKeyboardState.IsKeyDown(Keys.Z))
                        {
                            cameraDistance[cameramode] += timeDelta * 0.5f;
                        }

                        if (currentKeyboardState.IsKeyDown(Keys.X))
                        {
                            cameraDistance[cameramode] -= timeDelta * 0.5f;
                        }

                        // The left trigger pulls the camera back and the right trigger pushes it
                        // in. Distance limits are only enforced after all input has been applied.
                        cameraDistance[cameramode] += PowerCurve(currentGamePadState.Triggers.Left) * 0.4f * timeDelta;
                        cameraDistance[cameramode] -= PowerCurve(currentGamePadState.Triggers.Right) * 0.4f * timeDelta;

                        //validate controls
                        if (cameraArc[cameramode] > 89)
                        {
                            cameraArc[cameramode] = 89;
                        }
                        else if (cameraArc[cameramode] < -10)
                        {
                            cameraArc[cameramode] = -10;
                        }
                    }
                }

                // The second team is handled the same way as the first. It uses a slightly slower
                // arc factor of 0.095 and a left-rotation factor of 0.1.
                for (int i = 0; i < hightestplayernumber[1]; i++)
                {
                    if (players[1, i].aiplayer == false && players[1, i].controlmethod != 5)
                    {
                        // This uses the same mapping from control method to PlayerIndex as for the
                        // first team.
                        PlayerIndex player1 = (PlayerIndex)(players[1, i].controlmethod - 1);
                        currentGamePadState = GamePad.GetState(player1);

                        //forworard and backward
                        cameraArc[cameramode] += PowerCurve(currentGamePadState.ThumbSticks.Right.Y) * timeDelta * 0.095f;
                        if (cameramode == 2)
                        {
                            topdowncamerapanpoint -= new Vector3(currentGamePadState.ThumbSticks.Right.X, 0.0f, -currentGamePadState.ThumbSticks.Right.Y) * 0.15f * timeDelta;
                            topdowncamerapanpoint.X = MathHelper.Clamp(topdowncamerapanpoint.X, -260, 260);
                            topdowncamerapanpoint.Z = MathHelper.Clamp(topdowncamerapanpoint.Z, -200, 200);
                        }
                        else
                        {
                            //rotation
                            cameraRotation[cameramode] += PowerCurve(currentGamePadState.ThumbSticks.Right.X) * timeDelta * rspeed;
                        }
                        if (cameraArc[cameramode] > 89)
                        {
                            cameraArc[cameramode] = 89;
                        }
                        else if (cameraArc[cameramode] < -10)
                        {
                            cameraArc[cameramode] = -10;
                        }

                        if (currentKeyboardState.IsKeyDown(Keys.Right) || currentKeyboardState.IsKeyDown(Keys.D))
                        {
                            cameraRotation[cameramode] += timeDelta * 0.09f;
                        }

                        if (currentKeyboardState.IsKeyDown(Keys.Left) || currentKeyboardState.IsKeyDown(Keys.A))
                        {
                            cameraRotation[cameramode] -= timeDelta * 0.1f;
                        }


                        if (currentKeyboardState.IsKeyDown(Keys.Z))
                        {
                            cameraDistance[cameramode] += timeDelta * 0.5f;
                        }

                        if (currentKeyboardState.IsKeyDown(Keys.X))
                        {
                            cameraDistance[cameramode] -= timeDelta * 0.5f;
                        }


                        cameraDistance[cameramode] += PowerCurve(currentGamePadState.Triggers.Left) * 0.4f * timeDelta;
                        cameraDistance[cameramode] -= PowerCurve(currentGamePadState.Triggers.Right) * 0.4f * timeDelta;
                        //validate controls

                        if (cameraArc[cameramode] > 89)
                        {
                            cameraArc[cameramode] = 89;
                        }
                        else if (cameraArc[cameramode] < -10)
                        {
                            cameraArc[cameramode] = -10;
                        }
                    }
                }
            }
            else
            {
                // A human is at the table, so currentGamePadState is used as it stands when this
                // method is called. It is not polled here, so it must already hold that player's
                // pad.
                cameraArc[cameramode] += PowerCurve(currentGamePadState.ThumbSticks.Right.Y) * timeDelta * 0.1f;


                if (currentKeyboardState.IsKeyDown(Keys.Right) || currentKeyboardState.IsKeyDown(Keys.D))
                {
                    cameraRotation[cameramode] += timeDelta * 0.1f;
                }

                if (currentKeyboardState.IsKeyDown(Keys.Left) || currentKeyboardState.IsKeyDown(Keys.A))
                {
                    cameraRotation[cameramode] -= timeDelta * 0.1f;
                }

                // Stick panning and rotation are applied only when the current player is not AI.
                if (!players[playerturn, teamplayersnumber[playerturn]].aiplayer)
                {
                    if (cameramode == 2)
                    {
                        topdowncamerapanpoint -= new Vector3(currentGamePadState.ThumbSticks.Right.X, 0.0f, -currentGamePadState.ThumbSticks.Right.Y) * 0.15f * timeDelta;
                        topdowncamerapanpoint.X = MathHelper.Clamp(topdowncamerapanpoint.X, -260, 260);
                        topdowncamerapanpoint.Z = MathHelper.Clamp(topdowncamerapanpoint.Z, -200, 200);
                    }
                    else
                    {
                        //rotation
                        cameraRotation[cameramode] += PowerCurve(currentGamePadState.ThumbSticks.Right.X) * timeDelta * rspeed;
                    }
                }

                if (currentKeyboardState.IsKeyDown(Keys.Z))
                {
                    cameraDistance[cameramode] += timeDelta * 0.5f;
                }

                if (currentKeyboardState.IsKeyDown(Keys.X))
                {
                    cameraDistance[cameramode] -= timeDelta * 0.5f;
                }
                // Trigger zoom also requires a human current player. Keyboard zoom above works
                // either way.
                if (!players[playerturn, teamplayersnumber[playerturn]].aiplayer)
                {
                    cameraDistance[cameramode] += PowerCurve(currentGamePadState.Triggers.Left) * 0.4f * timeDelta;
                    cameraDistance[cameramode] -= PowerCurve(currentGamePadState.Triggers.Right) * 0.4f * timeDelta;
                }
            }
            // This is the shared arc limit for every mode after all input sources have been added.
            if (cameraArc[cameramode] > 89)
            {
                cameraArc[cameramode] = 89;
            }
            else if (cameraArc[cameramode] < -10)
            {
                cameraArc[cameramode] = -10;
            }

            // Mode 1 keeps the arc at 14 or above and the distance between 96 and 300. With the
            // shared clamp above, its arc ends within [14, 89].
            if (cameramode == 1)
            {
                if (cameraArc[1] < 14.0f)
                {
                    cameraArc[1] = 14.0f;
                }

                if (cameraArc[1] > 300)
                {
                    cameraArc[1] = 300;
                }

                // For example, a distance of 310 in mode 1 becomes 300 here. The general [50, 480]
                // clamp below then leaves it unchanged.
                if (cameraDistance[1] > 300)
                {
                    cameraDistance[1] = 300;
                }
                if (cameraDistance[1] < 96)
                {
                    cameraDistance[1] = 96;
                }
            }
            // Mode 2 keeps the camera between 133 and 360 away.
            if (cameramode == 2)
            {
                if (cameraDistance[2] > 360)
                {
                    cameraDistance[2] = 360;
                }

                if (cameraDistance[2] < 133)
                {
                    cameraDistance[2] = 133;
                }
            }
            // This is the final distance range for every mode. The mode-specific ranges above
            // already sit inside it.
            if (cameraDistance[cameramode] > 480)
            {
                cameraDistance[cameramode] = 480;
            }
            else if (cameraDistance[cameramode] < 50)
            {
                cameraDistance[cameramode] = 50;
            }


            // O and P step the colour index forward and back, wrapping at both ends. With four
            // colours, index 3 plus O gives 0 and index 0 plus P gives 3. The key is checked every
            // frame it is held, so the index keeps moving while the key is down.
            if (currentKeyboardState.IsKeyDown(Keys.O))
            {
                cnumber++;
                if (cnumber > colors.Length - 1)
                {
                    cnumber = 0;
                }
            }

            if (currentKeyboardState.IsKeyDown(Keys.P))
            {
                cnumber--;
                if (cnumber < 0)
                {
                    cnumber = colors.Length - 1;
                }
            }
        }

        #endregion


        #region other overall functions

        /// <summary>
        /// Counts the live balls of type 0 and type 1 and returns the type with more balls left.
        /// </summary>
        int getlowestballnumberteam()
        {
            int stripecount = 0;
            int spotcount = 0;

            foreach (poolball ball in balls)
            {
                if (!ball.dead)
                {
                    if (ball.mytype == 0)
                    {
                        stripecount++;
                    }
                    if (ball.mytype == 1)
                    {
                        spotcount++;
                    }
                }
            }
            // A tie returns 1. For example, three live balls of each type gives 1.
            if (stripecount > spotcount)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Recomputes ballsleft for the player at the table only. It counts the live balls whose
        /// type matches that player's myballcolors.
        /// </summary>
        public void updateballsleft()
        {
            // Every pass resets the same current player, so other players' counts are left as they
            // were.
            for (int i = 0; i < players.Length; i++)
            {
                players[playerturn, teamplayersnumber[playerturn]].ballsleft = 0;
            }

            foreach (poolball ball in balls)
            {
                if (!ball.dead)
                {
                    // Before the player's ball type is set, the count stays at 0.
                    if (players[playerturn, teamplayersnumber[playerturn]].teamset)
                    {
                        if (players[playerturn, teamplayersnumber[playerturn]].myballcolors == 0)
                        {
                            if (ball.mytype == 0)
                            {
                                players[playerturn, teamplayersnumber[playerturn]].ballsleft += 1;
                            }
                        }
                        else
                        {
                            if (players[playerturn, teamplayersnumber[playerturn]].myballcolors == 1)
                            {
                                if (ball.mytype == 1)
                                {
                                    players[playerturn, teamplayersnumber[playerturn]].ballsleft += 1;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns true when gameplayObject can travel in a straight line to targetposition without
        /// touching any actor other than itself and ignoreobject.
        /// </summary>
        public bool canhitpoint(Vector3 targetposition, poolball gameplayObject, poolball ignoreobject)
        {
            // ray keeps the full path vector, because dir is reassigned for each actor below.
            Vector3 dir = targetposition - gameplayObject.position;
            float lenght = dir.Length();

            // A target at the ball's own centre counts as unreachable.
            if (lenght <= 0) return false;

            Vector3 ray = dir;
            // Every actor is tested against the swept path, and the first blocking one ends the
            // search with false.
            foreach (actor gameplayObject2 in Allactors)
            {
                if (gameplayObject2 != gameplayObject)
                {
                    if (gameplayObject2 != ignoreobject)
                    {
                        // The gap between the two surfaces acts as a cheap early test. Actors
                        // whose gap exceeds the path length cannot be reached and are skipped.
                        double surfacedistance = Vector3.Distance(gameplayObject2.position, gameplayObject.position);
                        float outerRadius2 = gameplayObject2.Radius + gameplayObject.Radius;
                        surfacedistance -= outerRadius2;
                        dir = ray;
                        if (dir.Length() >= surfacedistance)
                        {
                            Vector3 direction = dir;
                            direction.Normalize();
                            Vector3 tocentre = gameplayObject2.position - gameplayObject.position;
                            // alongpath is how far along the path the actor's centre projects. A value
                            // of 0 or less means the actor is behind the ball.
                            double alongpath = Vector3.Dot(direction, tocentre);
                            if (alongpath > 0.0)
                            {
                                double centredistance = tocentre.Length();
                                // perpendicularsquared is the squared perpendicular distance from the actor's
                                // centre to the path. The path misses the actor when this is at
                                // least the squared combined radius.
                                double perpendicularsquared = centredistance * centredistance - alongpath * alongpath;
                                double radiussquared = outerRadius2 * outerRadius2;
                                if (perpendicularsquared < radiussquared)
                                {
                                    // This value is positive because of the check above, so the
                                    // square root below is always defined.
                                    double halfchordsquared = radiussquared - perpendicularsquared;
                                    if (halfchordsquared >= 0.0)
                                    {
                                        // contactdistance is the distance to first contact. For example,
                                        // with alongpath = 10, combined radius 3 and perpendicular
                                        // distance 0, contact comes at 10 - 3 = 7, so the path is
                                        // blocked if the target is 7 or more away.
                                        double contactdistance = alongpath - Math.Sqrt(halfchordsquared);
                                        // If contact would come after the target, for example at 7
                                        // when the target is 5 away, the path counts as clear for
                                        // this actor.
                                        double pathlength = ray.Length();
                                        if (pathlength >= contactdistance)
                                        {
                                            return false;

                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            // No actor blocked the path, including the case where Allactors holds only the ball
            // and the ignored object.
            return true;
        }


        #endregion

        #region animation
        /// <summary>
        /// Helper method concatenates all the bone transform matrices
        /// into a single array suitable for passing to the GPU.
        /// </summary>
        void UpdateTransforms()
        {            
            // Both animations are indexed by bone number, so they must have at least as many
            // entries as finalBoneTransforms.
            ReadOnlyCollection<Matrix> celebrateTransforms = celebrateAnimation.BoneTransforms;
            ReadOnlyCollection<Matrix> waveTransforms = waveAnimation.BoneTransforms;

            // The celebrate pose is copied to every bone, then only the bones listed in
            // rightArmBones are replaced with the wave pose. The order matters, because the arm
            // must be written last. In any other playback mode finalBoneTransforms keeps its
            // previous contents.
            if (animationPlaybackMode == AnimationPlaybackMode.CelebrateAndWave)
            {
                for (int i = 0; i < finalBoneTransforms.Count; i++)
                {
                    finalBoneTransforms[i] = celebrateTransforms[i];
                }

                for (int i = 0; i < rightArmBones.Count; i++)
                {
                    int bone = rightArmBones[i];
                    finalBoneTransforms[bone] = waveTransforms[bone];
                }
            }
            else if (animationPlaybackMode == AnimationPlaybackMode.Celebrate)
            {
                for (int i = 0; i < finalBoneTransforms.Count; i++)
                {
                    finalBoneTransforms[i] = celebrateTransforms[i];
                }
            }
            else if (animationPlaybackMode == AnimationPlaybackMode.Wave)
            {
                for (int i = 0; i < finalBoneTransforms.Count; i++)
                {
                    finalBoneTransforms[i] = waveTransforms[i];
                }
            }
        }
        #endregion

        #region networking
        /// <summary>
        /// Writes the ball-state message with tag 1: send time, end-turn flag, placingwhite, cue
        /// power, ball count, then each ball's number, velocity, position and onGround.
        /// ReadNetworkPacketballs reads the same fields after the tag.
        /// </summary>
        public void WriteNetworkPacketballs(PacketWriter packetWriter, GameTime gameTime, bool endturn)
        {
            // The tag is written here but not read by the matching reader, which starts at the
            // send time. The tag is consumed before the reader is called.
            packetWriter.Write((int)1);

            packetWriter.Write((float)gameTime.TotalGameTime.TotalSeconds);

            packetWriter.Write(endturn);

            packetWriter.Write(placingwhite);


            packetWriter.Write(cuepoweramount);

            // Write all the physics object states.
            int gameplayObjectCount = 0;

            // The count includes only non-null entries. The loop below then sends that many balls
            // starting from index 0.
            for (int gameplayObjectIndex = 0; gameplayObjectIndex < balls.Count; gameplayObjectIndex++)
            {
                if (balls[gameplayObjectIndex] != null)
                {
                    gameplayObjectCount++;
                }
            }

            packetWriter.Write(gameplayObjectCount);

            // Velocity is written before position. The reader relies on this order.
            for (int gameplayObjectIndex = 0; gameplayObjectIndex < gameplayObjectCount; gameplayObjectIndex++)
            {
                poolball gameplayObject = (poolball)balls[gameplayObjectIndex];
                packetWriter.Write(gameplayObject.myballnumber);
                packetWriter.Write(balls[gameplayObjectIndex].velocity);

                packetWriter.Write(balls[gameplayObjectIndex].position);
                packetWriter.Write(balls[gameplayObjectIndex].onGround);

                // The sender sets its own simulation, display and previous states to the values
                // just sent. This keeps its smoothing from drifting away from what the receiver is
                // given.
                gameplayObject.simulationState.onground = balls[gameplayObjectIndex].onGround;
                gameplayObject.simulationState.Position = balls[gameplayObjectIndex].position;
                gameplayObject.simulationState.Velocity = balls[gameplayObjectIndex].velocity;

                gameplayObject.displayState.onground = balls[gameplayObjectIndex].onGround;
                gameplayObject.displayState.Position = balls[gameplayObjectIndex].position;
                gameplayObject.displayState.Velocity = balls[gameplayObjectIndex].velocity;

                gameplayObject.previousState.onground = balls[gameplayObjectIndex].onGround;
                gameplayObject.previousState.Position = balls[gameplayObjectIndex].position;
                gameplayObject.previousState.Velocity = balls[gameplayObjectIndex].velocity;
                // A smoothing value of 1 is set on the sender after each ball's states are
                // overwritten.
                gameplayObject.currentSmoothing = 1f;
            }
        }

        /// <summary>
        /// Writes the aiming message with tag 0, which ReadNetworkPacket reads field by field in
        /// the same order after the tag.
        /// </summary>
        public void WriteNetworkPacket(PacketWriter packetWriter)
        {
            packetWriter.Write((int)0);


            packetWriter.Write(cuerotation);
            packetWriter.Write(cuepoweramount);
            packetWriter.Write(cuehight);

            // The active player's poweramount is sent in the slot the reader stores as
            // chargedpower.
            packetWriter.Write(players[playerturn, teamplayersnumber[playerturn]].poweramount);

            packetWriter.Write(players[playerturn, teamplayersnumber[playerturn]].holdinga);
            // A zero vector keeps the field count fixed when there is no cue ball, so the reader
            // always consumes a position.
            if (cueball != null)
            {
                packetWriter.Write(cueball.position);
            }
            else
            {
                packetWriter.Write(Vector3.Zero);
            }
            packetWriter.Write(placingwhite);

            packetWriter.Write(nomanateedpocket);
            packetWriter.Write(nomanatedball);

            packetWriter.Write(chipmode);


            packetWriter.Write(shuveamount);

            packetWriter.Write(gotballinhand);

            packetWriter.Write(pullbackandshoot);

            packetWriter.Write(onbreak);
            packetWriter.Write(spinamount);
            packetWriter.Write(backspinamount);
            packetWriter.Write(callshotsmode);
        }

        /// <summary>
        /// Applies an end-of-turn message. The fields are the new turn index, shots left, visits, a
        /// follow-ball flag, a place-cue-ball flag, ball-in-hand and the break flag.
        /// </summary>
        public void ReadNetworkPacketendturn(PacketReader packetReader, GameTime gameTime, TimeSpan latency,
                                 bool enablePrediction, bool enableSmoothing)
        {
            // An out-of-range team index stops here before any state changes. The remaining fields
            // are then left unread.
            int newplayerturn = packetReader.ReadInt32();
            if (newplayerturn < 0 || newplayerturn >= players.GetLength(0))
            {
                return;
            }

            waitingforvisitendturn = false;
            waitingtillballsstopmovingtoupdatelastpower = false;
            // Cue power is reset here, and the same reset runs again at the end. Lines between
            // them copy display values into cuepoweramount, so the second reset decides the final
            // value.
            if (networkSession != null)
            {
                cuepoweramount = maxpower / 2.0f;
                cuesimulationState.cuepower = cuepoweramount;
                cuesimulationState.chargedpower = 3.0f;
                players[playerturn, teamplayersnumber[playerturn]].poweramount = 3.0f;

                cuedisplayState.cuepower = cuepoweramount;
                cuedisplayState.chargedpower = 3.0f;

                cuepreviousState.cuepower = cuepoweramount;
                cuepreviousState.chargedpower = 3.0f;
            }

            multiplayertimer = 30f;
            multicuehidetimer = 0.0f;

            // The new team's first player takes the shot, because the member index is reset to 0
            // just below.
            playerturn = newplayerturn;


            multiplayertimer = 30f;

            // The fields below are read into that first member of the new team.
            teamplayersnumber[playerturn] = 0;

            players[playerturn, teamplayersnumber[playerturn]].shotsleft = packetReader.ReadInt32();
            players[playerturn, teamplayersnumber[playerturn]].poweramount = 3.0f;
            players[playerturn, teamplayersnumber[playerturn]].visits = packetReader.ReadInt32();

            // The current camera pose is saved as the start of a camera blend, and lerpcameratime
            // restarts at 0.
            lerpcameratime = 0;
            lerpcamraposition = cameraposition;
            lerpcameralookat = cameralookat;
            lerpcameraup = cameraup;
            bool followballcam = packetReader.ReadBoolean();

            fouled = false;

            // An "<name>'s Turn" sliding text is queued for the player who now has the turn.
            poolslidingtext platinumfloatingnumber = (new poolslidingtext(1.8f, 2.3f, 0.9f,
                                                                   players[playerturn, teamplayersnumber[playerturn]].playername + "'s Turn",
                                                                   base.ScreenManager.SpriteBatch, floatingnumberfont,
                                                                   (this.tickboxtexture as Texture2D), null, null, this));
            this.floatingslidindtext.Add(platinumfloatingnumber);

            // When the sender asks for the cue ball to be placed, a ball is added and placing mode
            // begins.
            bool placewhiteball = (bool)packetReader.ReadBoolean();
            if (placewhiteball == true)
            {
                addball();
                addnewcueball = false;
                placingwhite = true;

            }

            cuehight = 100;
            chipmode = false;


            changednomanatedball = false;
            changednomanatedpocket = false;
            drawplacingwhitecontrolsthisturn = false;
            drawcameracontrolsthisturn = false;
            drawbasiccontrolsthisturn = false;

            firstballhit = null;
            firstballpotted = null;

            // When a session exists, chargedpower was just set to 3, so cuepoweramount is 3 here.
            // The block below then replaces it with maxpower / 2.
            cuehight = cuedisplayState.cuehight;
            cuepoweramount = cuedisplayState.chargedpower;
            cuedisplayState.holdinga = false;

            gotballinhand = packetReader.ReadBoolean();

            // Placing the cue ball takes priority over the received ball-in-hand flag.
            if (placingwhite == true)
            {
                gotballinhand = false;
            }

            onbreak = packetReader.ReadBoolean();

            cuesimulationState.holdinga = false;
            players[playerturn, teamplayersnumber[playerturn]].holdinga = false;
            players[playerturn, teamplayersnumber[playerturn]].poweramount = 3.0f;


            teamssetthisturn = false;

            playedfoul = false;
            // Marking the balls as moving with the local system active makes this machine run the
            // next stretch of play.
            ballsmoving = true;
            activesystem = true;
            getlowestballnumber();

            if (networkSession != null)
            {
                cuepoweramount = maxpower / 2.0f;
                cuesimulationState.cuepower = cuepoweramount;
                cuesimulationState.chargedpower = 3.0f;
                players[playerturn, teamplayersnumber[playerturn]].poweramount = 3.0f;

                cuedisplayState.cuepower = cuepoweramount;
                cuedisplayState.chargedpower = 3.0f;

                cuepreviousState.cuepower = cuepoweramount;
                cuepreviousState.chargedpower = 3.0f;
            }
            playedfoul = false;
        }

        /// <summary>
        /// Reads a tag 1 ball-state message. Ball positions are applied only while activesystem is
        /// false, meaning the other side is simulating.
        /// </summary>
        public void ReadNetworkPacketballs(PacketReader packetReader, GameTime gameTime, TimeSpan latency,
                                 bool enablePrediction, bool enableSmoothing)
        {

            // While the other side is simulating, the balls are treated as moving.
            if (!activesystem)
            {
                ballsmoving = true;
            }
            float packetSendTime = (float)packetReader.ReadSingle();
            bool lastupdate = packetReader.ReadBoolean();
            cuesimulationState.finishedplacingwhite = packetReader.ReadBoolean();
            cuesimulationState.cuepower = packetReader.ReadSingle();
            // Every ball's fields are read even when they are not applied, so the reader stays
            // aligned with the message.
            int gameplayObjectCount = packetReader.ReadInt32();

            for (int gameplayObjectIndex = 0; gameplayObjectIndex < gameplayObjectCount; gameplayObjectIndex++)
            {

                // The writer sends velocity before position, so the local named position receives
                // the velocity and velocity receives the position. The call below passes them
                // swapped into setballposvelocity(pos, velo), so pos ends up with the sender's
                // position.
                int ballnumber = packetReader.ReadInt32();

                Vector3 position = packetReader.ReadVector3();

                Vector3 velocity = packetReader.ReadVector3();

                bool onground = packetReader.ReadBoolean();
                if (!activesystem)
                {
                    setballposvelocity(velocity, position, ballnumber, onground, gameTime, latency, packetSendTime, lastupdate);
                }
            }
        }

        /// <summary>
        /// Finds the first ball with the given number and sets its simulation state to the received
        /// values. Display smoothing then blends from the old display state.
        /// </summary>
        void setballposvelocity(Vector3 pos, Vector3 velo, int ballnumber, bool onground, GameTime gameTime, TimeSpan latency, float packetSendTime, bool lastupdate)
        {
            foreach (poolball ball in balls)
            {
                if (ball.myballnumber == ballnumber)
                {
                    // The current display state is saved as the starting point for smoothing
                    // toward the new simulation state.
                    ball.previousState = ball.displayState;
                    ball.simulationState.Position = pos;
                    ball.simulationState.Velocity = velo;
                    ball.simulationState.onground = onground;
                    ball.currentSmoothing = 1f;

                    // Prediction moves the ball forward by the latency, but it is skipped on the
                    // final update so the last position lands exactly as sent.
                    if (usepredticion && lastupdate == false)
                    {
                        ball.ApplyPrediction(gameTime, latency, packetSendTime);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Applies a winner message. An index outside the team range is ignored before anything
        /// else changes.
        /// </summary>
        void ReadNetworkPacketwinner(PacketReader packetReader, GameTime gameTime, TimeSpan latency,
                                bool enablePrediction, bool enableSmoothing)
        {
            int newwinner = packetReader.ReadInt32();
            if (newwinner < 0 || newwinner >= players.GetLength(0))
            {
                return;
            }
            winner = newwinner;
            introfadeintime = 1f;
            drawintropass1 = true;
            lerpintoofintrocamera = true;

            gameover = true;

            // In tournament mode the round reached is recorded as the high round.
            if (tornuy == true)
            {
                hightornyround = tornyround;
            }

            // The winner's name is taken from the winning team's first player.
            winnername = players[winner, 0].playername;

            firstballhit = null;
            firstballpotted = null;

            teamssetthisturn = false;
        }
        /// <summary>
        /// Reads a tag 0 aiming message into the cue simulation state and related flags, in the
        /// order WriteNetworkPacket writes them.
        /// </summary>
        public void ReadNetworkPacket(PacketReader packetReader, GameTime gameTime, TimeSpan latency,
                                 bool enablePrediction, bool enableSmoothing)
        {
            // An aiming update means the shot has not been taken, so the balls are treated as
            // still while the other side simulates.
            if (!activesystem)
            {
                ballsmoving = false;
            }
            // The displayed cue pose becomes the starting point, and currentSmoothing = 1 restarts
            // the blend toward the new values.
            cuepreviousState = cuedisplayState;

            cuesimulationState.cuerotation = packetReader.ReadSingle();

            cuesimulationState.cuepower = packetReader.ReadSingle();
            cuesimulationState.cuehight = packetReader.ReadSingle();
            cuesimulationState.chargedpower = packetReader.ReadSingle();
            cuesimulationState.holdinga = packetReader.ReadBoolean();
            currentSmoothing = 1f;

            // The position is always read to keep the message aligned. It is applied only when a
            // cue ball exists.
            Vector3 position = packetReader.ReadVector3();
            if (cueball != null)
            {
                cueball.previousState = cueball.displayState;
                cueball.simulationState.Position = position;
                cueball.currentSmoothing = 1f;
            }
            cuesimulationState.finishedplacingwhite = packetReader.ReadBoolean();

            nomanateedpocket = packetReader.ReadInt32();
            nomanatedball = packetReader.ReadInt32();


            chipmode = packetReader.ReadBoolean();
            // When chip mode is off, the cue height is reset to 100.
            if (chipmode == false)
            {
                cuehight = 100;
            }
            cuesimulationState.shoveamount = packetReader.ReadSingle();
            gotballinhand = packetReader.ReadBoolean();

            pullingbacktoshoot = packetReader.ReadBoolean();

           
            onbreak = packetReader.ReadBoolean();

            // While the remote player is holding or pulling back, and controlmethod is 0, the
            // shown power follows the charged power.
            if (cuesimulationState.holdinga || pullingbacktoshoot)
            {
                if (controlmethod == 0)
                {
                    cuesimulationState.cuepower = cuesimulationState.chargedpower;
                }
            }

            spinamount = packetReader.ReadSingle();
            backspinamount = packetReader.ReadSingle();

            // The value is always read. Only a non-host applies it, so the host's call-shots
            // setting is the one both sides use.
            int tcallshotsmode = packetReader.ReadInt32();
            if (networkSession != null)
            {
                if (!networkSession.IsHost)
                {
                    callshotsmode = tcallshotsmode;
                }
            }
        }


        /// <summary>
        /// Handles a potted-ball message. Every ball with the sent number is passed to ballpotted
        /// with the pocket and marked dead.
        /// </summary>
        private void readballpottedpacket(PacketReader packetReader, GameTime gameTime, TimeSpan latency,
                        bool enablePrediction, bool enableSmoothing)
        {
            int ballnumber = packetReader.ReadInt32();

            int locationpocket = packetReader.ReadInt32();

            foreach (poolball ball in balls)
            {
                if (ball.myballnumber == ballnumber)
                {
                    ballpotted(ball, locationpocket);
                    ball.dead = true;
                }
            }

            // In nine-ball the lowest ball is recomputed, because a ball has just left the table.
            if (currentgametype == gametype.nineball)
            {
                getlowestballnumber();
            }
        }

        /// <summary>
        /// Runs the start handshake each frame. networkSession must be non-null because it is used
        /// without a check. The client sends tag 8 once it reaches the first intro pass. The host
        /// waits until both sides are ready, then sends tag 9 with the chosen first player.
        /// </summary>
        void updatestartwait(GameTime gameTime)
        {
            // The host handles its side of the handshake and returns. The client code below never
            // runs on the host.
            if (networkSession.IsHost)
            {
                if (drawintropass1 == true && drawlongintropass == false)
                {
                    waitingatstart = true;
                }

                // The timer grows only while both sides are waiting, and resets to 0 as soon as
                // either is not.
                if (waitingatstart && otherplayeratstart)
                {
                    // Milliseconds is only the millisecond part of the elapsed time. For frames
                    // under one second it equals the frame time, so 16 ms adds 0.016.
                    networkstartedtimer += (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    // sentsatartmatch ensures tag 9 is sent once, after the wait passes
                    // networkstartedtimermax.
                    if (sentsatartmatch == false && networkstartedtimer > networkstartedtimermax)
                    {

                        try
                        {
                            sentsatartmatch = true;
                            waitingatstart = false;
                            Random rrandom = new Random();
                            LocalNetworkGamer gamer = networkSession.LocalGamers[0];
                            if (gamer != null)
                            {
                                packetWriter.Write((int)9);//confirm start game
                                // Next(2) returns 0 or 1, so either team may break. The choice is
                                // set locally and also sent to the client.
                                playerturn = rrandom.Next(2);
                                packetWriter.Write(playerturn);
                                gamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                            }

                            // The intro camera exit starts only once, with a 2-unit timer.
                            if (lerpoutofintrocamera == false)
                            {
                                versesfadeout = true;
                                introcameratimer = 0;
                                introcameratimermax = 2f;
                                lerpoutofintrocamera = true;
                                networkstartedmatch = true;
                            }
                        }
                        catch
                        {
                            // After a failure the flags are restored, so the send is tried again
                            // on a later frame.
                            sentsatartmatch = false;
                            waitingatstart = true;
                        }
                    }
                }
                else
                {
                    networkstartedtimer = 0;
                }
                return;
            }

            // The client reports readiness once it is showing the first intro pass and not the
            // long intro.
            if (drawintropass1 == true && drawlongintropass == false)
            {
                waitingatstart = true;
                if (sentnetworkstartedpacket == false)
                {
                    try
                    {
                        LocalNetworkGamer gamer = networkSession.LocalGamers[0];
                        if (gamer != null)
                        {
                            // Tag 8 tells the host this side is ready. It is sent reliably and in
                            // order.
                            packetWriter.Write((int)8);//tell server ready to start game
                            gamer.SendData(packetWriter, SendDataOptions.ReliableInOrder);
                            sentnetworkstartedpacket = true;
                        }
                    }
                    catch
                    {
                        // A failed send clears the sent flag so the next frame tries again, and
                        // records that the catch was hit.
                        sentnetworkstartedpacket = false;
                        this.hittrycatch = true;
                    }
                    // The resend timer flag is set whether the send worked or failed.
                    this.resendwaitingatstartresenttimer = true;
                 }
            }
        }

        #endregion

    }
}
