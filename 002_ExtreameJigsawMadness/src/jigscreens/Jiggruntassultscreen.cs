/*
 * Runs a game mode on top of GruntassultScreen, replacing its player type, enemy and crate
 * spawning, shot pattern, pause menu, music handling and background effects. LoadContent loads a
 * fade texture, sets presence for signed-in gamers and switches the shared music player into
 * overdrive if it is not already there. Update runs the base logic and then, only while
 * gotvalidstorage is true, advances two shared sparkle systems, each player, and a back-and-forth
 * pulse value, screenpulseup. drawcooleffect uses that pulse to tint two overlaid sprites. This
 * screen writes to shared jigProgram objects (music player, ribbon component, particle systems) on
 * most calls.
 */
using System;
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using HexyTrench;


namespace ExtreameJigsawMadness.jigscreens
{
    public class Jiggruntassultscreen : GruntassultScreen
    {
        float fadeboardintimermax = 3f;
        float fadeboardintimer = 0f;
        bool boardedfadedin = false;

        /// <summary>
        /// Bounds for screenpulseup. Update overwrites the minimum with 0.7 every frame, so the 0.3
        /// here is replaced before it matters.
        /// </summary>
        public float screenpulseuptimermax = 1f;
        public float screenpulseuptimermin = 0.3f;
        /// <summary>
        /// Starts at 0. On the first Update, 0 is not above 0.7, so it snaps to 0.7 and the
        /// direction flips to growing.
        /// </summary>
        public float screenpulseup;


        /// <summary>
        /// Direction of the pulse: true moves screenpulseup up toward the maximum, false moves it
        /// down toward the minimum.
        /// </summary>
        public bool screenpulseupbool = false;

        Texture2D cooleffecttexture;
        /// <summary>
        /// Seconds into drawcooleffect's 5-second cycle. It wraps back to 0 after the cycle ends.
        /// </summary>
        float coolfadetime = 0f;

        public override void LoadContent()
        {
            base.LoadContent();
            cooleffecttexture = content.Load<Texture2D>("interface\\coolfade");



            foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
            {

                gamer.Presence.PresenceMode = GamerPresenceMode.MultiPieceChallengeCompleted;
            }

            // The check stops the song from being changed again when the music player is already
            // in overdrive.
            if (jigProgram.mymusicplayer.overdrive == false)
            {

                jigProgram.mymusicplayer.overdrive = true;
                jigProgram.mymusicplayer.changesong();
            }

        }

        /// <summary>
        /// playerdied and addshot cast currentplayers entries to JigGruntassultplayer, so they rely
        /// on players having this type.
        /// </summary>
        public override assultplayer getplayer()
        {

            return new jigruntstuff.JigGruntassultplayer();
        }

        public override void addpausemenu(PlayerIndex testindex)
        {
            // Scales dark blue by currentpluseamount. For example, 0.5 halves each channel.
            Program.menucolour = new Color(Color.DarkBlue.ToVector3() * currentpluseamount);

            jigpausescreen thepausescreen = new jigpausescreen(null);
            thepausescreen.gruntassult = true;
            // The pause screen is tied to the controller that paused the game.
            thepausescreen.onlyrealplayer = true;
            thepausescreen.menupauser = testindex;
            ScreenManager.AddScreen(thepausescreen);
        }

        public override void UnloadContent()
        {

            base.UnloadContent();

        }


        public override void addgrunt()
        {
            Random RandomNumbers = new Random();
            jigruntstuff.Jigcharginggrunt tempgrunt = new jigruntstuff.Jigcharginggrunt();
            float tempx = 0f;
            float tempy = 0f;
            bool gotvalidlocation = true;
            // The loop runs while the flag is true and stops once a sample falls outside the play
            // area padded by 4000 in x and 2000 in y. The y test treats playareaymin as the upper
            // edge and playareaymax as the lower. For example, with playareaxmax at 5000, any x
            // above 9000 is accepted whatever y is.
            while (gotvalidlocation)
            {
                tempy = RandomNumbers.Next(-10000, 10000);
                tempx = RandomNumbers.Next(-11000, 11000);
                if (!(tempx > playareaxmin - 4000f && tempx < playareaxmax + 4000f && tempy < playareaymin + 2000f && tempy > playareaymax - 2000f))
                {
                    gotvalidlocation = false;
                }
            }


            tempgrunt.position3D = new Vector3(tempx, tempy, 0);
            // Same 90-degree pitch that addshot gives shots.
            tempgrunt.pitch = MathHelper.ToRadians(90f);
            tempgrunt.yaw = 0f;
            tempgrunt.roll = 0;





            // Next(100) gives 0 to 99. 0-19 gives chargingonly at speed 50 (20%). 20-29 gives
            // crazychasing at speed 70 (10%). 30-59 gives normalchasing at its default speed
            // (30%). 60-89 gives runtowardsplayerunseen (30%). 90-99 gives chanceplayer at speed
            // 45 (10%).
            int randomnumberforspawn = RandomNumbers.Next(100);

            if (randomnumberforspawn < 20)
            {//fast
                tempgrunt.myaistate = charginggrunt.gruntAiState.chargingonly;
                tempgrunt.mycolour = Color.MediumPurple;//faster

                tempgrunt.speed = 50;
            }
            else if (randomnumberforspawn < 30)
            {

                tempgrunt.myaistate = charginggrunt.gruntAiState.crazychasing;
                tempgrunt.mycolour = Color.Firebrick;
                tempgrunt.speed = 70;
            }
            else if (randomnumberforspawn < 60)
            {

                tempgrunt.myaistate = charginggrunt.gruntAiState.normalchasing;
                tempgrunt.mycolour = Color.MediumSeaGreen;
            }
            else if (randomnumberforspawn < 90)
            {

                tempgrunt.myaistate = charginggrunt.gruntAiState.runtowardsplayerunseen;
                // gettargetspot receives this screen directly, because mygameplaysreen is not
                // assigned until after the branch.
                tempgrunt.targetspot = tempgrunt.gettargetspot(this);
                tempgrunt.mycolour = new Color(129, 000, 129, 255);//purpleish

            }
            else
            {

                tempgrunt.myaistate = charginggrunt.gruntAiState.chanceplayer;
                tempgrunt.speed = 45;
                tempgrunt.mycolour = new Color(239, 021, 133, 255);
            }

            tempgrunt.mygameplaysreen = this;
            mytroops.Add(tempgrunt);

        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            // Extra input handling is skipped until storage is valid. The base handler still runs.
            if (gotvalidstorage == false)
            {
                return;
            }

            // Y or either shoulder button skips to another song.
            if (input.IsNewButtonPress(Buttons.Y) || input.IsNewButtonPress(Buttons.LeftShoulder)
                || input.IsNewButtonPress(Buttons.RightShoulder))
            {

                jigProgram.mymusicplayer.changesong();
            }
        }



        /// <summary>
        /// Keeps the music player marked as playing and mirrors the current screen colour into it
        /// on every call.
        /// </summary>
        public override void updatemusic()
        {



            jigProgram.mymusicplayer.stopped = false;
            jigProgram.mymusicplayer.screencolor = myscreencolour;
        }

        public override void playerdied(int playernumber)
        {
            base.playerdied(playernumber);
            // The cast happens after base.playerdied, so the base death handling runs first.
            jigruntstuff.JigGruntassultplayer theplayer = (jigruntstuff.JigGruntassultplayer)currentplayers[playernumber];
            theplayer.scattershot = false;
            theplayer.scattershottimer = 0;

            // Moves the trail to the player's position and resets it, so the ribbon starts again
            // from there rather than joining the old path.
            theplayer.mytrail.Position = theplayer.playerposition;
            theplayer.mytrail.resettrail();
            // With no lives left, the trail is taken out of the shared ribbon component and
            // dropped.
            if (currentplayers[playernumber].lives <= 0)
            {
                if (theplayer.mytrail != null)
                {
                    jigProgram.jiggameribbonComp.removetrail(theplayer.mytrail);
                    theplayer.mytrail = null;
                }
            }
        }

        public override void newgame()
        {

            base.newgame();
            // Clears trails held by the shared ribbon component after the base reset.
            jigProgram.jiggameribbonComp.clearremovetrails();
        }

        /// <summary>
        /// Unlike addgrunt, crates must land inside the play area. x is resampled in [-10000,
        /// 10000) until it lies strictly between playareaxmin and playareaxmax. y is then resampled
        /// until it lies between playareaymax and playareaymin.
        /// </summary>
        public override void addspecialcrate()
        {

            Random RandomNumbers = new Random();


            float tempx = 0f;
            float tempy = 0f;

            bool gotvalidlocation = true;
            while (gotvalidlocation)
            {
                tempx = RandomNumbers.Next(-10000, 10000);
                if (tempx > playareaxmin && tempx < playareaxmax)
                {
                    gotvalidlocation = false;
                }
            }

            //y
            bool gotvalidlocation2 = true;
            while (gotvalidlocation2)
            {
                tempy = RandomNumbers.Next(-10000, 10000);
                if (tempy < playareaymin && tempy > playareaymax)
                {
                    gotvalidlocation2 = false;
                }
            }

            jigruntstuff.jiggruntassultcrate crate = new jigruntstuff.jiggruntassultcrate();
            crate.position3D = new Vector3(tempx, tempy, 0);
            crate.mygameplaysreen = this;
            // The crate begins this high and drops to its position.
            crate.dropdawnhight = 38000f;
            soundBank.PlayCue("weapondrop");


            currentcrates.Add(crate);
        }

        public override void addshot(Vector3 velocity, int playernumber, float yaw)
        {
            soundBank.PlayCue("ARRP");

            // One shot normally, three with scattershot. Shot 0 goes straight. Shot 1 is rotated
            // +0.2 radians (about 11.5 degrees) about Z, and shot 2 is rotated -0.2. Yaw is
            // adjusted by the same amount so each sprite faces its path.
            int maxshots = 1;


            jigruntstuff.JigGruntassultplayer theplayer = (jigruntstuff.JigGruntassultplayer)currentplayers[playernumber];
            if (theplayer.scattershot)
            {
                maxshots = 3;
            }

            for (int i = 0; i < maxshots; i++)
            {


                assultshot shot = new assultshot();
                // Every shot starts at the player's position plus the unrotated velocity times
                // 800, so the side shots spread out only after leaving that point.
                shot.position3D = currentplayers[playernumber].playerposition + (velocity * 800);
                shot.myteam = playernumber;

                shot.pitch = MathHelper.ToRadians(90f);
                shot.yaw = yaw;
                float yawadjust = 0.2f;
                shot.roll = 0f;



                shot.velocity = velocity;

                shot.mygameplaysreen = this;

                if (i == 1)
                {
                    shot.velocity = Vector3.Transform(velocity, Matrix.CreateRotationZ(yawadjust));
                    shot.yaw = shot.yaw + yawadjust;
                }
                if (i == 2)
                {
                    shot.yaw = shot.yaw + -yawadjust;
                    shot.velocity = Vector3.Transform(velocity, Matrix.CreateRotationZ(-yawadjust));
                }
                myshots.Add(shot);


            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);


            // Past this point nothing runs until storage is valid, so particles, players and the
            // pulse stay frozen.
            if (gotvalidstorage == false)
            {
                return;
            }

            jigProgram.sparkleparticlesred.Update(gameTime);
            jigProgram.sparkleparticles.Update(gameTime);



            for (int i = 0; i < numberofplayers; i++)
            {


                currentplayers[i].update(gameTime);
            }

            screenpulseuptimermin = 0.7f;


            // At 0.06 per second, going from 0.7 to 1 takes 0.3 / 0.06 = 5 seconds, so one full
            // grow-and-shrink cycle lasts about 10 seconds.
            float speedofthingy = 0.06f;
            if (screenpulseupbool == true)
            {
                //grow
                if (screenpulseup < screenpulseuptimermax)
                {
                    screenpulseup = screenpulseup + (speedofthingy * (float)gameTime.ElapsedGameTime.Milliseconds / 1000);

                }
                else
                {
                    screenpulseup = screenpulseuptimermax;
                    screenpulseupbool = false;
                }

            }
            else
            {
                //shirnk
                if (screenpulseup > screenpulseuptimermin)
                {
                    screenpulseup = screenpulseup - (speedofthingy * (float)gameTime.ElapsedGameTime.Milliseconds / 1000);
                }
                else
                {
                    screenpulseup = screenpulseuptimermin;
                    screenpulseupbool = true;
                }
            }
        }


        public override void drawcoolstuff(GameTime gameTime)
        {

            Matrix cameraViewMatrix = Matrix.CreateLookAt(new Vector3(0.0f, 0.0f, 1f),
             Vector3.Zero, Vector3.Up);



            jigProgram.jiggameribbonComp.cameradirection = new Vector3(0f, 0f, 1f);

            // Particles and ribbons use this screen's viewMatrix and projectionMatrix, not the
            // local look-at matrix above.
            jigProgram.sparkleparticles.SetCamera(viewMatrix, projectionMatrix);
            jigProgram.sparkleparticlesred.SetCamera(viewMatrix, projectionMatrix);



            jigProgram.jiggameribbonComp.viewMatrix = viewMatrix;
            jigProgram.jiggameribbonComp.projMatrix = projectionMatrix;

            jigProgram.jiggameribbonComp.Update(gameTime);


            jigProgram.sparkleparticlesred.Draw(gameTime);

            // Each particle system is drawn here by hand and then hidden.
            jigProgram.sparkleparticlesred.Visible = false;

            jigProgram.sparkleparticlesred.settings.MaxEndSize = 10000f;

            jigProgram.sparkleparticles.Draw(gameTime);

            jigProgram.sparkleparticles.Visible = false;



            jigProgram.jiggameribbonComp.Draw((float)gameTime.ElapsedGameTime.Milliseconds / 1000);
        }

        /// <summary>
        /// Draws two sprites of the fade texture centred on the back buffer. The first has a fixed
        /// size of the text box plus 0.6, colour times 0.4 times the pulse, and full alpha. The
        /// second grows from the text box size by up to 2.8 over the cycle, with its x growth
        /// scaled by the box's width-to-height ratio. Its alpha is (1 - t) * ramp * 0.7 * pulse. At
        /// 1 second, t = 0.2 and ramp = 0.5, so before the 0.7 and pulse factors the alpha is 0.8 *
        /// 0.5 = 0.4.
        /// </summary>
        public override void drawcooleffect(SpriteBatch spritebatch,GameTime gameTime)
        {
            float tempwith = textboxwith;
            float extrawidth = 0.021f;
            float temphight = textboxhight;

            // NonPremultiplied blending reads the colour's alpha as straight alpha. The second
            // sprite needs this for its fade.
            spritebatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);


            Vector2 middlepoint = new Vector2(Program.graphics.PreferredBackBufferWidth / 2f, Program.graphics.PreferredBackBufferHeight / 2f);

            float screensize = 1f;

            int thetotaltime = 5;

            // When the timer reaches 5 it resets to 0 on the following call. The frame where it is
            // at 5 gives t = 1 and a fully transparent second sprite.
            if (coolfadetime < thetotaltime)
            {
                coolfadetime = coolfadetime + (float)gameTime.ElapsedGameTime.Milliseconds / 1000;
            }
            else
            {
                coolfadetime = 0f;
            }



            float tempnormaltime = coolfadetime / thetotaltime;


            float alphatime = 1f;
            // Alpha ramps in over the first 2 seconds, then stays at 1.
            if (coolfadetime < 2f)
            {
                alphatime = coolfadetime / 2;
            }



            float tempadentdedwidth = 2.8f * tempnormaltime;


            // For example, a box of 1.6 by 0.9 gives about 1.78, so the horizontal growth keeps
            // the box's proportions.
            float widthscaler = ((float)tempwith / (float)temphight);



            spritebatch.Draw(cooleffecttexture, new Vector2(middlepoint.X, middlepoint.Y),
               null, new Color(myscreencolour.ToVector3() * 0.4f * screenpulseup), 0f, new Vector2(62f, 62f), new Vector2(
               0 + (tempwith + extrawidth + (0.6f * widthscaler)) * screensize, 0 + (temphight + extrawidth + 0.6f) * screensize), SpriteEffects.None, 0f);

            spritebatch.Draw(cooleffecttexture, new Vector2(middlepoint.X, middlepoint.Y),
              null, new Color(new Vector4(myscreencolour.ToVector3(), 1f * ((1f - tempnormaltime) * alphatime)) * 0.7f * screenpulseup),
              0f, new Vector2(62f, 62f), new Vector2(0 + (tempwith + extrawidth + (tempadentdedwidth * widthscaler)) * screensize,
              0 + (temphight + extrawidth + tempadentdedwidth) * screensize), SpriteEffects.None, 0f);


            spritebatch.End();
        }


    }
}
