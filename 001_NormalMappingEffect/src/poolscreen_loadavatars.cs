/*
 * Builds the two player avatars shown on the pool screen and resets the table for a quick all-AI
 * game. loadavatars runs over repeated calls: the first call after getnewavatarresults is set
 * builds avatars for AI and remote sides and starts asynchronous requests for signed-in local
 * players, and later calls finish those requests. Once neither waitingforavatar flag is set, it
 * places both renderers and gives each a bounding box. loadavatarsai does the same placement
 * without waiting, using stored or random AI avatars. quickrackup resets turn, camera and
 * game-over state, creates two AI players and racks the balls through addballpos.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using ExtreameJigsawMadness;
using Quadetix;
using NormalMappingEffect;
using HexyTrench;

namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {




        /// <summary>
        /// Meant to be called repeatedly; the first branch fills or requests avatars, the polling
        /// branch completes at most one pending side per call, and the final block lays both out
        /// only when no side is still pending. Every call blocks for at least 3 ms from the first
        /// Sleep.
        /// </summary>
        private void loadavatars()
        {
            Thread.Sleep(3);
            // if players changed load they other avatar
            if (getnewavatarresults)
            {
                // Cleared so the layout flag stays off until the final block below sees both sides
                // ready again.
                avatarerset = false;

                // Both sides start as pending; the AI and remote branches clear their own flag
                // once a renderer exists, while a local branch leaves it set so the polling branch
                // finishes that side later.
                waitingforavatar[0] = true;
                waitingforavatar[1] = true;


                Random random = new Random();
              

                // A direct cast, so any non-null storage object of another type throws
                // InvalidCastException here.
                poolgameinfostorage temp = (poolgameinfostorage)Program.currentgameinfostorage;




                // A fresh array with null entries; the polling branch relies on a null entry to
                // know that side still needs a renderer.
                nextplayersavatars = new Philambiantavatarrender[2];

                AvatarDescription tempavatar;



                // Side 0 is chosen in order: AI first, then remote (not local), then local.
                if (players[0, 0].aiplayer == true)
                {


                    ailevel = temp.ailevel;
                    // A stored AI description is reused as is; only a newly randomised avatar also
                    // gets a new name from getainame, chosen by the body type.
                    if (aiavatarDescription[0] != null)
                    {
                        tempavatar = aiavatarDescription[0];
                    }
                    else
                    {
                        tempavatar = AvatarDescription.CreateRandom();
                        bool male=false;
                        if (tempavatar.BodyType == AvatarBodyType.Female)
                            male = true;
                        players[0, 0].playername = getainame(male);
                    }


                    waitingforavatar[0] = false;

                    // get this avatar
                    nextplayersavatars[0] = new Philambiantavatarrender(false, random, 456456);
                    nextplayersavatars[0].myscreen = this;

                    // When loadingavatars is set, this pause adds 150 ms to how long the call
                    // blocks.
                    if (loadingavatars == true) Thread.Sleep(150);
                    nextplayersavatars[0].myavatar = new AvatarRenderer(tempavatar);
                }
                else if (temp.teamsplayers[0, 0].localplayer == false)
                {

                    // A null remote description is replaced by a random one before IsValid is
                    // read, so the validity check never sees null; an invalid one is also
                    // replaced.
                    AvatarDescription recievedavatar = remoteavatar;

                    if (remoteavatar == null)
                    {
                        recievedavatar = AvatarDescription.CreateRandom();
                    }

                    if (recievedavatar.IsValid == false)
                    {
                        recievedavatar = AvatarDescription.CreateRandom();
                    }

                    waitingforavatar[0] = false;

                    // get this avatar
                    nextplayersavatars[0] = new Philambiantavatarrender(false, random, 784573);

                    nextplayersavatars[0].myavatar = new AvatarRenderer(recievedavatar);
                    nextplayersavatars[0].myscreen = this;

                }
                else if (temp.teamsplayers[0, 0].localplayer == true)
                {
                    // get players next avatar
                    avatarresults[0] = AvatarDescription.BeginGetFromGamer(Gamer.SignedInGamers[(PlayerIndex)(players[0, 0].controlmethod - 1)], null, null);

                    // The asynchronous request above maps controlmethod to a PlayerIndex by
                    // subtracting one, so controlmethod 1 asks for PlayerIndex.One's gamer.
                    // waitingforavatar[0] stays true and nextplayersavatars[0] stays null, which
                    // is what the polling branch checks.
                    if (loadingavatars == true) Thread.Sleep(150);

                }

                // the second players avatar
                if (players[1, 0].aiplayer == true || temp.poolaigame == true)
                {

                    // This branch is taken when side 1 is AI or when the stored game is flagged as
                    // an AI game, even if players[1, 0] is not marked as AI.
                    if (aiavatarDescription[1] != null)
                    {
                        tempavatar = aiavatarDescription[1];
                    }
                    else
                    {
                        tempavatar = AvatarDescription.CreateRandom();

                        bool male = false;
                        if (tempavatar.BodyType == AvatarBodyType.Female)
                            male = true;
                        players[1, 0].playername = getainame(male);
                    }

                    // get this avatar
                    nextplayersavatars[1] = new Philambiantavatarrender(false, random, 2332);
					
					// With loadingavatars set, this branch blocks for 80 ms before and 80 ms after
					// the renderer is built.
					if (loadingavatars == true) Thread.Sleep(80);

                    nextplayersavatars[1].myavatar = new AvatarRenderer(tempavatar);
                    
					if (loadingavatars == true) Thread.Sleep(80);

                    nextplayersavatars[1].myscreen = this;

                    // Cleared only after the renderer and its screen are assigned, so the final
                    // block never lays out a half-built side.
                    waitingforavatar[1] = false;


                }
                else if (temp.teamsplayers[1, 0].localplayer == false)
                {

                    // Reads the same remoteavatar field as side 0, so if both sides take the
                    // remote branch they get the same description.
                    AvatarDescription recievedavatar = remoteavatar;

                    if (remoteavatar == null)
                    {
                        recievedavatar = AvatarDescription.CreateRandom();
                    }

                    if (recievedavatar.IsValid == false)
                    {
                        recievedavatar = AvatarDescription.CreateRandom();
                    }

    


                    // get this avatar
                    nextplayersavatars[1] = new Philambiantavatarrender(false, random, 987654);

                    if (loadingavatars == true) Thread.Sleep(150);
                    nextplayersavatars[1].myavatar = new AvatarRenderer(recievedavatar);

                    nextplayersavatars[1].myscreen = this;
                    waitingforavatar[1] = false;
                }
                else
                {
                    // Starts the local request for side 1 in the same way as side 0; the flag
                    // stays set for the polling branch.
                    avatarresults[1] = AvatarDescription.BeginGetFromGamer(Gamer.SignedInGamers[(PlayerIndex)(players[1, 0].controlmethod - 1)], null, null);
                    if (loadingavatars == true) Thread.Sleep(150);
                }






				if (loadingavatars == true) Thread.Sleep(80);

                // Cleared so that later calls go to the polling branch; setting it again restarts
                // from a new array and discards any pending renderers.
                getnewavatarresults = false;
            }
            else
            {
                // Polling branch: runs on every call after the first until both sides are ready.
                Random random = new Random();

                // else see if we already tried to get the player avatar results

                if (waitingforavatar[0] == true)
                {
                    // True when side 0 has no renderer and either no request was started or the
                    // request has completed; the second test reads IsCompleted only when
                    // avatarresults[0] is not null, because the first test already handled the
                    // null case.
                    if ((nextplayersavatars[0] == null && avatarresults[0] == null) ||
                        (nextplayersavatars[0] == null && avatarresults[0].IsCompleted == true))
                    {
                        if (loadingavatars == true) Thread.Sleep(150);

                        AvatarDescription tempavatar;
                        if (avatarresults[0] != null)
                        {
                            // EndGetFromGamer is called only once the result is complete or when
                            // no request exists; with no request, a random avatar is used instead.
                            tempavatar = AvatarDescription.EndGetFromGamer(avatarresults[0]);
                        }
                        else
                        {

                            tempavatar = AvatarDescription.CreateRandom();
                        }

                        if (loadingavatars == true) Thread.Sleep(150);

                        // An invalid result, such as one from a gamer without an avatar, is
                        // replaced by a random description.
                        if (tempavatar.IsValid == false)
                        {
                            tempavatar = AvatarDescription.CreateRandom();
                        }

                        waitingforavatar[0] = false;

                        // get this avatar
                        nextplayersavatars[0] = new Philambiantavatarrender(false, random, 987654);

                        if (loadingavatars == true) Thread.Sleep(150);

                        nextplayersavatars[0].myavatar = new AvatarRenderer(tempavatar);

                        nextplayersavatars[0].myscreen = this;
                        // Kept false because side 1 may still be pending; the final block sets it
                        // once both flags are clear.
                        avatarerset = false;


                       
                        Thread.Sleep(80);
                        // Returning here means at most one side finishes per call, and the layout
                        // below runs on a later call.
                        return;
                    }
                }
                // the second players avatar
                if (waitingforavatar[1] == true)
                {
                    // Reached only when side 0 did not finish in this call; uses the same
                    // completion test as side 0.
                    if ((nextplayersavatars[1] == null && avatarresults[1] == null) ||
                        (nextplayersavatars[1] == null && avatarresults[1].IsCompleted == true))
                    {
                        AvatarDescription tempavatar;
                        if (avatarresults[1] != null)
                        {
                            tempavatar = AvatarDescription.EndGetFromGamer(avatarresults[1]);
                        }
                        else
                        {
                            tempavatar = AvatarDescription.CreateRandom();
                        }

                        if (loadingavatars == true) Thread.Sleep(150);

                        if (tempavatar.IsValid == false)
                        {
                            tempavatar = AvatarDescription.CreateRandom();
                        }

                        waitingforavatar[1] = false;

                        // get this avatar
                        nextplayersavatars[1] = new Philambiantavatarrender(false, random, 987654);

                        if (loadingavatars == true) Thread.Sleep(150);

                        nextplayersavatars[1].myavatar = new AvatarRenderer(tempavatar);

                        if (loadingavatars == true) Thread.Sleep(150);
                        nextplayersavatars[1].myscreen = this;
                        avatarerset = false;


                        Thread.Sleep(80);
                        // Same early return as side 0; the next call finds both flags clear and
                        // falls through to the layout.
                        return;
                    }
                }

            }

            // Lays out both renderers; in the first branch this runs in the same call when neither
            // side is local.
            if (waitingforavatar[0] == false && waitingforavatar[1] == false)
            {
                avatarerset = true;

                for (int i = 0; i < 2; i++)
                {
                    Vector3 reesh;

                    if (i == 0)
                    {
                        if (Program.widescreen == true)
                        {
                            {
                                // The world matrix scales by 165, turns 20 degrees about Y, then
                                // moves the model. With XNA's row vectors the scale is applied
                                // first, so the turn happens about the model's own origin. Side 0
                                // sits at X 160 on widescreen and at X 120 with Z 330 otherwise.
                                nextplayersavatars[i].world = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(20f)) * Matrix.CreateTranslation(new Vector3(160f, -94f, 320f));
                                reesh = new Vector3(160f, -94f, 320f);
                            }
                        }
                        else
                        {
                            {
                                nextplayersavatars[i].world = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(20f)) * Matrix.CreateTranslation(new Vector3(120f, -94f, 330f));
                                reesh = new Vector3(120f, -94f, 330f);
                            }
                        }
                    }
                    else
                    {
                        if (Program.widescreen == true)
                        {
                            // Side 1 mirrors side 0, turned -20 degrees at negative X.
                            nextplayersavatars[i].world = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-20f)) * Matrix.CreateTranslation(new Vector3(-160, -94f, 320f));
                            reesh = new Vector3(-160f, -94f, 320f);
                        }
                        else
                        {
                            nextplayersavatars[i].world = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-20f)) * Matrix.CreateTranslation(new Vector3(-120, -94f, 330f));
                            reesh = new Vector3(-120f, -94f, 330f);
                        }
                    }


                    // These values are set on both renderers on every pass of the loop, whatever i
                    // is; side 0 gets supertime 3.5 and side 1 gets 2.5.
                    nextplayersavatars[0].idletime = 0f;
                    nextplayersavatars[1].idletime = 0f;
                    nextplayersavatars[0].supertime = 3.5f;
                    nextplayersavatars[1].supertime = 2.5f;

                    nextplayersavatars[0].playwin = true;
                    nextplayersavatars[1].playwin = true;

                    Vector3[] points = new Vector3[4];
                    // The box spans ±50 in X and Z and 0 to 300 in Y around the placement point;
                    // for widescreen side 0 at (160, -94, 320) that gives a min of (110, -94, 270)
                    // and a max of (210, 206, 370).
                    points[0] = Vector3.Zero + new Vector3(50f, 0, 50f) + reesh;
                    points[1] = Vector3.Zero + new Vector3(-50f, 0, -50f) + reesh;
                    points[2] = Vector3.Zero + new Vector3(50f, 300, 50f) + reesh;
                    points[3] = Vector3.Zero + new Vector3(-50f, 300, -50f) + reesh;

                    // CreateFromPoints takes the per-axis minimum and maximum of the four corners.
                    nextplayersavatars[i].mybox = BoundingBox.CreateFromPoints(points);



                }
            }
        }

        /// <summary>
        /// Builds both avatars in one call with no remote or local fetch: each side uses its stored
        /// AI description or a random one, and then both are laid out as in loadavatars.
        /// </summary>
        private void loadavatarsai()
        {
                waitingforavatar[0] = true;
                waitingforavatar[1] = true;

                Random random = new Random();

                nextplayersavatars = new Philambiantavatarrender[2];


                AvatarDescription tempavatar;



                
                // The name is replaced only when a random avatar is made and that side is marked
                // as AI; otherwise the existing name stays.
                if (aiavatarDescription[0] != null)
                {
                    tempavatar = aiavatarDescription[0];
                }
                else
                {

                        tempavatar = AvatarDescription.CreateRandom();
                        bool male = false;
                        if (tempavatar.BodyType == AvatarBodyType.Female)
                            male = true;
                        if (players[0, 0].aiplayer == true)
                        {
                            players[0, 0].playername = getainame(male);
                        }


                }
                    
                nextplayersavatars[0] = new Philambiantavatarrender(false, random, 456456);
                nextplayersavatars[0].myscreen = this;

                nextplayersavatars[0].myavatar = new AvatarRenderer(tempavatar);

                // the second players avatar

                if (aiavatarDescription[1]!=null)
                {
                    tempavatar = aiavatarDescription[1];
                    
                }
                else
                {
                    
                        tempavatar = AvatarDescription.CreateRandom();

                        bool male = false;
                        if (tempavatar.BodyType == AvatarBodyType.Female)
                            male = true;
                        if (players[1, 0].aiplayer == true)
                        {
                            players[1, 0].playername = getainame(male);
                        }


                }
                    // get this avatar
                    nextplayersavatars[1] = new Philambiantavatarrender(false, random, 2332);

					// Only side 1 has a pause, and only when loadingavatars is set.
					if (loadingavatars == true) Thread.Sleep(80);

                    nextplayersavatars[1].myavatar = new AvatarRenderer(tempavatar);

                    nextplayersavatars[1].myscreen = this;


                // The same placement, timing values and bounding boxes as the final block of
                // loadavatars.
                for (int i = 0; i < 2; i++)
                {
                    Vector3 reesh;

                    if (i == 0)
                    {
                        if (Program.widescreen == true)
                        {
                            {
                                nextplayersavatars[i].world = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(20f)) * Matrix.CreateTranslation(new Vector3(160f, -94f, 320f));
                                reesh = new Vector3(160f, -94f, 320f);
                            }
                        }
                        else
                        {
                            {
                                nextplayersavatars[i].world = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(20f)) * Matrix.CreateTranslation(new Vector3(120f, -94f, 330f));
                                reesh = new Vector3(120f, -94f, 330f);
                            }
                        }
                    }
                    else
                    {
                        if (Program.widescreen == true)
                        {
                            nextplayersavatars[i].world = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-20f)) * Matrix.CreateTranslation(new Vector3(-160, -94f, 320f));
                            reesh = new Vector3(-160f, -94f, 320f);
                        }
                        else
                        {
                            nextplayersavatars[i].world = Matrix.CreateScale(165f) * Matrix.CreateRotationY(MathHelper.ToRadians(-20f)) * Matrix.CreateTranslation(new Vector3(-120, -94f, 330f));
                            reesh = new Vector3(-120f, -94f, 330f);
                        }
                    }


                    nextplayersavatars[0].idletime = 0f;
                    nextplayersavatars[1].idletime = 0f;
                    nextplayersavatars[0].supertime = 3.5f;
                    nextplayersavatars[1].supertime = 2.5f;

                    nextplayersavatars[0].playwin = true;
                    nextplayersavatars[1].playwin = true;

                    Vector3[] points = new Vector3[4];
                    points[0] = Vector3.Zero + new Vector3(50f, 0, 50f) + reesh;
                    points[1] = Vector3.Zero + new Vector3(-50f, 0, -50f) + reesh;
                    points[2] = Vector3.Zero + new Vector3(50f, 300, 50f) + reesh;
                    points[3] = Vector3.Zero + new Vector3(-50f, 300, -50f) + reesh;

                    nextplayersavatars[i].mybox = BoundingBox.CreateFromPoints(points);
                }
            
        }



        /// <summary>
        /// Resets the screen state for a new eight-ball frame between two AI players and racks the
        /// balls.
        /// </summary>
        public void quickrackup()
        {
            // Resets the shot, foul, camera and network-start state, so flags from any earlier
            // frame do not carry over.
            waitingtillballsstopmovingtoupdatelastpower = false;
            ballsenviro = 0;

            cuerotation = -1.62f;
            currentinhandrange = inhandrange.Baulk;
            currentfoulmode = foulmode.Ballinhand;

            waitingforvisitendturn = false;

            controlscreenslideon = false;

            shuveamount = 0;

            multicuehidetimer = 0;

            shoveaddamount = 0;

            storedlastcameramode = false;

            teamssetthisturn = false;

            sentnetworkstartedpacket = false;
            networkstartedmatch = false;

            Random gravity = new Random();

            // Next(0, 2) returns 0 or 1, so either team may take the first turn.
            playerturn = gravity.Next(0, 2);


            addnewcueball = false;

            

            // Only the third camera distance entry is reset here.
            cameraDistance[2] = 400f;

            gameoverfadetextwait = 0;

            gameovershowtimer = 0;

            gameoverfadeout = true;
            gameovertextfade = 0;

            gameovertimer = 0;

            lerpcameratime = 2.0f;

            cameramode = 0;



            showncameracontrolls = false;
            shownbasiccontrolls = false;
            shownplacingwhitecontrolls = false;

            gamestarted = true;


            Vector3 myspot1 = new Vector3(-95f, 15.702782f, 0);

            fouled = false;
            gameover = false;

            pottedballsballs.Clear();

            trajectorylevel = 1;

            // A direct cast; any non-null storage object of another type throws
            // InvalidCastException. Each team is recorded as having one player.
            poolgameinfostorage temp = (poolgameinfostorage)Program.currentgameinfostorage;

            temp.numberofplayer1 = 1;
            temp.numberofplayer2 = 1;




            currentgametype = gametype.eightball;
            balltype = 0;

            onbreak = true;

            controlmethod = 0;
            // Used as the second dimension of players, so each team holds exactly one player.
            int easinessmethod = 1;

  
            callshotsmode = 0;

            twoshotscarry = false;

            // A new 2 by 1 array replaces the old players, so both loops below run once, for j =
            // 0.
            players = new player[2, easinessmethod];

            for (int j = 0; j < 1; j++)
            {
                players[0, j] = new player();
                players[0, j].mygamescreen = this;
                players[0, j].controlmethod = 5;


                players[0, j].aiplayer = true;
                players[0, j].mygamescreen = this;
           
                // Both sides are AI players with controlmethod 5, the same name and ailevel 0.
                players[0, j].playername = "Steve";
                ailevel = 0;
            }


            for (int j = 0; j < 1; j++)
            {
                players[1, j] = new player();
                players[1, j].mygamescreen = this;
                players[1, j].controlmethod = 5;

                players[1, j].aiplayer = true;
                players[1, j].mygamescreen = this;
   
                players[1, j].playername = "Steve";
                ailevel = 0;
            }




            // With one player per team, the reset loops below touch only players[0, 0] and
            // players[1, 0].
            hightestplayernumber[0] = 1;
            hightestplayernumber[1] = 1;

            for (int j = 0; j < hightestplayernumber[0]; j++)
            {
                players[0, j].teamset = false;
                players[0, j].pottedblack = false;
                players[0, j].visits = 0;
                players[0, j].holdinga = false;
            }
            for (int j = 0; j < hightestplayernumber[1]; j++)
            {
                players[1, j].teamset = false;
                players[1, j].pottedblack = false;
                players[1, j].visits = 0;
                players[1, j].holdinga = false;
            }

            pullbackandshoot = false;
            aiholdinga = false;
            // Both lists are emptied before addball runs, so the rack starts from an empty set.
            Allactors.Clear();
            balls.Clear();

            introfadeintime = 1.0f;
            //load the balls
            addball();
            // When the intro is covered and its first pass was drawn, the camera is switched to
            // lerp out of the intro over 2 seconds.
            if (covered == true && drawintropass1 == true)
            {
                lerpoutofintrocamera = true;
                versesfadeout = true;
                introcameratimer = 0;
                introcameratimermax = 2.0f;
                lerpoutofintrocamera = true;
            }



            // Next(0, 1) always returns 0 because the upper bound is exclusive, so each team's
            // current player is index 0.
            teamplayersnumber[0] = gravity.Next(0, hightestplayernumber[0]);
            teamplayersnumber[1] = gravity.Next(0, hightestplayernumber[1]);



            // The triangle rack is used when the game type value is 0 or UkBlackBall; otherwise
            // the nine-ball diamond below is built.
            if (currentgametype == 0 || currentgametype == gametype.UkBlackBall)
            {
                // The rack starts at Z -18; each row steps 9.85 along Z, and each new row moves
                // 8.48 along X and 14.8 back along Z, so the rows zigzag.
                myspot1 = new Vector3(-95f, 15.702782f, -18f);

                float vertical1 = 8.48f;
                float horimove1 = 9.85f;
                float yvertcalbackspace1 = 14.8f;


                int ballnumberinpram = 1;

                int vertical = 5;


                // Row one places balls 1 to 5 at Z -18, -8.15, 1.7, 11.55 and 21.4, leaving Z at
                // 31.25.
                for (int iq = 0; iq < vertical; iq++)
                {

                    addballpos(myspot1, ballnumberinpram);
                    myspot1.Z += horimove1;
                    ballnumberinpram++;
                }

                // X goes to -86.52 and Z to 16.45; balls 6 to 9 then run downward to Z -13.1,
                // centred near 1.7, because 14.8 is close to 1.5 × 9.85.
                myspot1.X += vertical1;
                myspot1.Z -= yvertcalbackspace1;
                for (int i = 0; i < 4; i++)
                {

                    addballpos(myspot1, ballnumberinpram);
                    ballnumberinpram++;
                    myspot1.Z -= horimove1;

                }

                // Row three, balls 10 to 12, sits at X -78.04 and runs from Z -8.15 upward to
                // 11.55.
                myspot1.X += vertical1;
                myspot1.Z += yvertcalbackspace1;


                for (int i = 0; i < 3; i++)
                {

                    addballpos(myspot1, ballnumberinpram);
                    ballnumberinpram++;
                    myspot1.Z += horimove1;

                }

                // Row four, balls 13 and 14, sits at X -69.56 at Z 6.6 and -3.25.
                myspot1.X += vertical1;
                myspot1.Z -= yvertcalbackspace1;

                for (int i = 0; i < 2; i++)
                {

                    addballpos(myspot1, ballnumberinpram);
                    ballnumberinpram++;
                    myspot1.Z -= horimove1;

                }
                myspot1.X += vertical1;
                myspot1.Z += yvertcalbackspace1;

                // Ball 15 is last, at X -61.08 and Z 1.7, making 5 + 4 + 3 + 2 + 1 = 15 balls.
                addballpos(myspot1, ballnumberinpram);



            }
            else
            {

                // Diamond rack from Z 0 with the same spacing: rows of 1, 2, 3, 2 and 1 balls,
                // nine in all.
                float vertical1 = 8.48f;
                float horimove1 = 9.85f;
                float yvertcalbackspace1 = 14.8f;
                int ballnumberinpram = 1;

                // Ball 8 takes the first spot at (-95, 15.70, 0).
                addballpos(myspot1, 8);
                myspot1.Z += horimove1;
                ballnumberinpram++;




                myspot1.X = myspot1.X + vertical1;
                myspot1.Z -= yvertcalbackspace1;

                // Reset to 7, which overrides the increment above; the numbers then count down so
                // that balls 7 and 6 sit at Z -4.95 and 4.9.
                ballnumberinpram = 7;
                for (int ii = 0; ii < 2; ii++)
                {

                    addballpos(myspot1, ballnumberinpram);
                    ballnumberinpram--;
                    myspot1.Z += horimove1;

                }

                myspot1.X = myspot1.X + vertical1;
                myspot1.Z -= yvertcalbackspace1;

                // After this step Z is 9.8, so the middle row is centred at about Z 0.
                myspot1.Z += horimove1;

                for (int rowball = 0; rowball < 3; rowball++)
                {
                    if (rowball != 1)
                    {
                        addballpos(myspot1, ballnumberinpram);
                        ballnumberinpram--;
                    }
                    else
                    {
                        // Ball 9 goes in the centre of the three-ball row at Z -0.05, with ball 5
                        // at 9.8 and ball 4 at -9.9; the counter is not decremented for it.
                        addballpos(myspot1, 9);
                    }
                    myspot1.Z -= horimove1;


                }

                // Undoes the last step so the next row starts at Z 4.9, holding balls 3 and 2 at Z
                // 4.9 and -4.95.
                myspot1.Z += horimove1;
                myspot1.X = myspot1.X + vertical1;
                myspot1.Z += yvertcalbackspace1;

                for (int i = 0; i < 2; i++)
                {

                    addballpos(myspot1, ballnumberinpram);
                    ballnumberinpram--;
                    myspot1.Z -= horimove1;

                }

                myspot1.X = myspot1.X + vertical1;
                myspot1.Z += yvertcalbackspace1;

                // Ball 1 closes the diamond at X -61.08 and Z 0, in line with ball 8.
                addballpos(myspot1, 1);

            }

        }
    }

}
