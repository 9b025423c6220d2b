/*
 * Runs a top-down shooter on one screen. LoadContent sets up the camera and play area, builds the
 * players from the stored game setup, and calls newgame to reset them. Each Update advances the
 * timers, spawns grunts and weapon crates, then moves shots, grunts and crates, marking anything
 * finished as dead and removing it in the same pass. Once every player is out of lives, endgame
 * runs three seconds later: it saves the score and opens the high-score screen, whose Accepted and
 * Cancelled events lead back to newgame or to the main menu. HandleInput turns pad, keyboard or
 * mouse input into moveandfire calls, which use the elapsed time recorded by the last Update. Draw
 * rebuilds one coloured triangle list every frame and then draws the HUD.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace HexyTrench
{
    /// <summary>
    /// Grunt Assault: a top-down shooter. The camera looks down the z axis with +y up, so
    /// playareaymin is the top edge (the larger y) and playareaymax the bottom one. Players fly
    /// with the left stick and fire with the right stick (or the right trigger straight ahead),
    /// B or the left trigger sets off a bomb, Start pauses. Grunts come in from outside the play
    /// area; one that reaches a player costs that player a life. When every player is out of
    /// lives the score goes into the saved high-score table and the high-score screen opens.
    /// The host game fills in getplayer, addgrunt, addspecialcrate, addshot and the other hooks.
    /// </summary>
    public class GruntassultScreen : GameScreen
    {
        /// <summary>
        /// Created in LoadContent only if the host has not set it already, and unloaded in
        /// UnloadContent.
        /// </summary>
        public ContentManager content;
        public SoundBank soundBank;

        /// <summary>
        /// Indexed by player number 0 to numberofplayers - 1; shot.myteam and grunt.mykiller hold
        /// these same indexes.
        /// </summary>
        public assultplayer[] currentplayers;
        public int numberofplayers;
        /// <summary>
        /// Grunts, shots and crates are flagged dead during a pass and removed with RemoveAll at
        /// the end of their own update.
        /// </summary>
        public List<charginggrunt> mytroops = new List<charginggrunt>();
        public List<assultshot> myshots = new List<assultshot>();
        public List<gruntassultweaponscrate> currentcrates = new List<gruntassultweaponscrate>();

        public float playareaxmin;
        public float playareaxmax;
        /// <summary>
        /// Set by setupcamera: playareaymin is the positive top edge and playareaymax the negative
        /// bottom edge.
        /// </summary>
        public float playareaymin;
        public float playareaymax;
        public Matrix projectionMatrix;
        public Matrix viewMatrix;
        // Size of the play area on screen in units of 124 pixels, for a border drawn around it.
        public float textboxwith;
        public float textboxhight;

        /// <summary>
        /// Update does nothing past the storage check while this is false.
        /// </summary>
        public bool gotvalidstorage = false;
        public Color myscreencolour = Color.CadetBlue;
        // Swings between 0.7 and 1, about once every two seconds.
        public float currentpluseamount = 1f;

        public bool gameover = false;
        /// <summary>
        /// The sum of all kill points; it is shown when players are not in versus mode.
        /// </summary>
        public int teamscore = 0;

        const float camerahight = 10000f;
        const float playareafraction = 0.85f;
        /// <summary>
        /// Speeds are in world units per second and are scaled by elapsed.
        /// </summary>
        const float playerspeed = 5000f;
        const float shotspeed = 15000f;
        /// <summary>
        /// Distances in world units, measured centre to centre with Vector3.Distance.
        /// </summary>
        const float playerhitrange = 450f;
        const float cratepickuprange = 600f;
        const float cratedropspeed = 30000f;
        /// <summary>
        /// Once this many grunts are alive, spawn ticks pass without adding one.
        /// </summary>
        const int maxgrunts = 80;
        const int killscore = 100;

        /// <summary>
        /// The wave colour changes every 30 seconds of play; when there is no stored setup, player
        /// i also takes colour i.
        /// </summary>
        static readonly Color[] wavecolours = { Color.CadetBlue, Color.MediumPurple, Color.MediumSeaGreen, Color.DarkOrange, Color.Firebrick };

        BasicEffect basiceffect;
        List<VertexPositionColor> triangles = new List<VertexPositionColor>();
        Random random = new Random();
        /// <summary>
        /// Seconds covered by the last Update; moveandfire also reads it.
        /// </summary>
        float elapsed;
        /// <summary>
        /// totaltime keeps running while the game is over and drives the pulses; playtime only
        /// counts active play and drives spawn speed and wave colour.
        /// </summary>
        float totaltime;
        float playtime;
        float grunttimer;
        float cratetimer;
        float gameovertimer;
        /// <summary>
        /// Makes sure endgame runs only once per game over; newgame clears it.
        /// </summary>
        bool savedscore;
        /// <summary>
        /// Set by savescore when this game's total beats the stored record, and read by endgame
        /// straight afterwards.
        /// </summary>
        bool gotonscoreboard;

        public GruntassultScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        #region Hooks the host game fills in

        public virtual assultplayer getplayer()
        {
            // The default player; LoadContent then fills in its control method and colour.
            return new assultplayer();
        }

        public virtual void addpausemenu(PlayerIndex testindex)
        {
            // The pause menu is tied to the pad index that asked for it.
            PauseMenuScreen thepausescreen = new PauseMenuScreen(null);
            thepausescreen.gruntassult = true;
            thepausescreen.onlyrealplayer = true;
            thepausescreen.menupauser = testindex;
            ScreenManager.AddScreen(thepausescreen);
        }

        /// <summary>
        /// One grunt on a circle just outside the play area, chasing normally.
        /// </summary>
        public virtual void addgrunt()
        {
            charginggrunt grunt = new charginggrunt();
            float angle = (float)(random.NextDouble() * MathHelper.TwoPi);
            // For example, with a 16:9 viewport the play area is about 6259 by 3521 in half
            // extents, so the radius is 9259. Its corners lie only about 7181 from the centre, so
            // every spawn point is outside the play area.
            float radius = Math.Max(playareaxmax, playareaymin) + 3000f;
            grunt.position3D = new Vector3((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius, 0);
            grunt.pitch = MathHelper.ToRadians(90f);
            grunt.myaistate = charginggrunt.gruntAiState.normalchasing;
            grunt.mycolour = Color.MediumSeaGreen;
            grunt.mygameplaysreen = this;
            mytroops.Add(grunt);
        }

        public virtual void addspecialcrate()
        {
            gruntassultweaponscrate crate = new gruntassultweaponscrate();
            // A uniformly random spot inside the play area.
            crate.position3D = new Vector3(MathHelper.Lerp(playareaxmin, playareaxmax, (float)random.NextDouble()),
                MathHelper.Lerp(playareaymax, playareaymin, (float)random.NextDouble()), 0);
            crate.mygameplaysreen = this;
            // Starts 38000 high; updatecrates lowers it at 30000 per second, so it lands after
            // about 1.27 s, and drawworld shows it once it falls below 9500, about 0.95 s in.
            crate.dropdawnhight = 38000f;
            soundBank.PlayCue("weapondrop");
            currentcrates.Add(crate);
        }

        /// <summary>
        /// velocity is the unit direction of the shot; it starts 800 units ahead of the ship.
        /// </summary>
        public virtual void addshot(Vector3 velocity, int playernumber, float yaw)
        {
            soundBank.PlayCue("ARRP");
            assultshot shot = new assultshot();
            // velocity must be a unit vector: the shot starts 800 units ahead of the ship and
            // updateshots moves it at shotspeed along this direction.
            shot.position3D = currentplayers[playernumber].playerposition + (velocity * 800);
            shot.velocity = velocity;
            // Records the owner's index; drawworld uses it to tint the shot.
            shot.myteam = playernumber;
            shot.pitch = MathHelper.ToRadians(90f);
            shot.yaw = yaw;
            shot.mygameplaysreen = this;
            myshots.Add(shot);
        }

        /// <summary>
        /// Takes a life, puts the ship back on its start spot with two seconds of safety and
        /// clears the grunts off the board.
        /// </summary>
        public virtual void playerdied(int playernumber)
        {
            assultplayer player = currentplayers[playernumber];
            // Lives can reach zero here; such a player is skipped by input, collisions and
            // drawing, and Update ends the game once every player is at zero.
            player.lives--;
            player.rapidfiretime = 0f;
            // Two seconds in which updategrunts ignores this ship and drawworld makes it blink.
            player.respawntimer = 2f;
            player.playerposition = getstartposition(playernumber);
            foreach (charginggrunt grunt in mytroops)
            {
                if (!grunt.dead)
                {
                    grunt.dead = true;
                    // A mykiller of -1 means no points are awarded for these grunts in
                    // updategrunts.
                    grunt.mykiller = -1;
                }
            }
        }

        /// <summary>
        /// Runs from LoadContent and again on a rematch; it clears gameover and savedscore, so
        /// Update resumes normal play.
        /// </summary>
        public virtual void newgame()
        {
            mytroops.Clear();
            myshots.Clear();
            currentcrates.Clear();
            for (int i = 0; i < numberofplayers; i++)
            {
                assultplayer player = currentplayers[i];
                player.lives = 3;
                player.bombs = 1;
                player.score = 0;
                player.rapidfiretime = 0f;
                player.firetimer = 0f;
                player.respawntimer = 2f;
                // PiOver2 points the ship along +y, toward the top of the screen.
                player.yaw = MathHelper.PiOver2;
                player.playerposition = getstartposition(i);
            }
            teamscore = 0;
            playtime = 0f;
            grunttimer = 0f;
            cratetimer = 0f;
            gameover = false;
            gameovertimer = 0f;
            savedscore = false;
            gotonscoreboard = false;
        }

        public virtual void updatemusic()
        {
        }

        public virtual void drawcoolstuff(GameTime gameTime)
        {
        }

        public virtual void drawcooleffect(SpriteBatch spritebatch, GameTime gameTime)
        {
        }

        #endregion

        #region Loading

        public override void LoadContent()
        {
            if (content == null)
            {
                // The content root is "Content" under the game's services.
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            soundBank = ScreenManager.soundBank;
            basiceffect = new BasicEffect(ScreenManager.GraphicsDevice);
            basiceffect.VertexColorEnabled = true;
            setupcamera();

            gameinfostorage storage = Program.currentgameinfostorage;
            numberofplayers = 1;
            // Without stored setup, or with a player count of zero, the game runs for one player.
            if (storage != null && storage.numberofrealplayer > 0)
            {
                numberofplayers = storage.numberofrealplayer;
            }
            currentplayers = new assultplayer[numberofplayers];
            for (int i = 0; i < numberofplayers; i++)
            {
                assultplayer player = getplayer();
                if (storage != null && storage.controlmethods != null)
                {
                    // controllmethod 0 means keyboard and mouse; a value n above zero means pad n,
                    // mapped to PlayerIndex n - 1 below.
                    player.controllmethod = storage.controlmethods[i];
                    player.myplayercoloure = storage.coloures[i];
                }
                else
                {
                    // Without stored setup, player i gets pad i + 1, so a single player uses pad
                    // One.
                    player.controllmethod = i + 1;
                    player.myplayercoloure = wavecolours[i];
                }
                if (player.controllmethod > 0)
                {
                    player.myplayerindex = (PlayerIndex)(player.controllmethod - 1);
                }
                currentplayers[i] = player;
            }
            newgame();
            // Keeps the time spent loading out of the first frame's elapsed time.
            ScreenManager.Game.ResetElapsedTime();
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        /// <summary>
        /// Camera straight above the origin; the play area is the middle 85% of what it sees.
        /// </summary>
        void setupcamera()
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            float fieldofview = MathHelper.PiOver4;
            viewMatrix = Matrix.CreateLookAt(new Vector3(0, 0, camerahight), Vector3.Zero, Vector3.Up);
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(fieldofview, viewport.AspectRatio, 100f, 100000f);

            // tan(π/8) is about 0.414, so the visible half height at z = 0 is about 4142, and 85%
            // of that is about 3521. At 16:9 the half width is then about 6259.
            float halfhight = camerahight * (float)Math.Tan(fieldofview / 2) * playareafraction;
            float halfwidth = halfhight * viewport.AspectRatio;
            playareaxmin = -halfwidth;
            playareaxmax = halfwidth;
            playareaymin = halfhight;
            playareaymax = -halfhight;

            // Projects the play area corners to screen pixels; screen y grows downward, so both
            // differences are positive.
            Vector3 topleft = viewport.Project(new Vector3(playareaxmin, playareaymin, 0), projectionMatrix, viewMatrix, Matrix.Identity);
            Vector3 bottomright = viewport.Project(new Vector3(playareaxmax, playareaymax, 0), projectionMatrix, viewMatrix, Matrix.Identity);
            // For example, at 1280x720 the play area covers 85% of each axis, which is about
            // 1088x612 pixels, or about 8.77 by 4.94 units of 124.
            textboxwith = (bottomright.X - topleft.X) / 124f;
            textboxhight = (bottomright.Y - topleft.Y) / 124f;
        }

        Vector3 getstartposition(int playernumber)
        {
            // Spreads the players evenly across the half of the width nearest the centre. For
            // example, with two players at 16:9, the fractions 1/3 and 2/3 give x = ±2086, halved
            // to about ±1043; a single player starts at 0.
            float x = MathHelper.Lerp(playareaxmin, playareaxmax, (playernumber + 1f) / (numberofplayers + 1f)) * 0.5f;
            return new Vector3(x, 0, 0);
        }

        #endregion

        #region Update

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update runs first, so IsActive and the transition values are current for
            // the checks below.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            gotvalidstorage = testforvalidsingleplayerstorage();
            if (gotvalidstorage == false)
            {
                return;
            }
            updatemusic();

            elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            totaltime += elapsed;
            // The pulse is updated before the IsActive check, so the border keeps pulsing under a
            // pause menu.
            currentpluseamount = 0.85f + 0.15f * (float)Math.Sin(totaltime * 3f);

            if (!IsActive)
            {
                return;
            }

            // Freezes the board for three seconds, leaving the HUD's Game Over text in view before
            // the high-score screen opens.
            if (gameover)
            {
                gameovertimer += elapsed;
                if (gameovertimer > 3f && !savedscore)
                {
                    savedscore = true;
                    endgame();
                }
                return;
            }

            playtime += elapsed;
            // Cycles through the five colours every 150 seconds: for example, 75 s of play gives
            // index 2.
            myscreencolour = wavecolours[((int)(playtime / 30f)) % wavecolours.Length];

            for (int i = 0; i < numberofplayers; i++)
            {
                assultplayer player = currentplayers[i];
                // firetimer only counts up here; moveandfire resets it to zero when a shot is
                // fired.
                player.firetimer += elapsed;
                if (player.respawntimer > 0f)
                {
                    player.respawntimer -= elapsed;
                }
                if (player.rapidfiretime > 0f)
                {
                    player.rapidfiretime -= elapsed;
                }
            }

            // A grunt every 1.2 seconds at first, one every 0.25 seconds after about 95 seconds.
            grunttimer += elapsed;
            float grunttime = Math.Max(0.25f, 1.2f - playtime * 0.01f);
            if (grunttimer >= grunttime)
            {
                // The timer resets even when the cap blocks a spawn, so a skipped grunt is dropped
                // rather than queued.
                grunttimer = 0f;
                if (mytroops.Count < maxgrunts)
                {
                    addgrunt();
                }
            }

            cratetimer += elapsed;
            // A crate drops every 12 seconds, with at most two on the board at once.
            if (cratetimer >= 12f)
            {
                cratetimer = 0f;
                if (currentcrates.Count < 2)
                {
                    addspecialcrate();
                }
            }

            // Shots move first, then grunts and their collisions, then crates; game over is
            // checked last, after all of them.
            updateshots();
            updategrunts(gameTime);
            updatecrates();

            bool someonealive = false;
            for (int i = 0; i < numberofplayers; i++)
            {
                if (currentplayers[i].lives > 0)
                {
                    someonealive = true;
                }
            }
            if (!someonealive)
            {
                gameover = true;
            }
        }

        void updateshots()
        {
            for (int i = 0; i < myshots.Count; i++)
            {
                assultshot shot = myshots[i];
                shot.position3D += shot.velocity * shotspeed * elapsed;
                // The y test reads inverted because playareaymin is the top (larger) edge.
                if (shot.position3D.X < playareaxmin || shot.position3D.X > playareaxmax ||
                    shot.position3D.Y > playareaymin || shot.position3D.Y < playareaymax)
                {
                    shot.dead = true;
                }
            }
            myshots.RemoveAll(s => s.dead);
        }

        /// <summary>
        /// The first five states are kinds a grunt is spawned with; each hunts in its own way:
        /// a charger runs straight in, a crazy one zigzags, a normal one dodges the shots coming
        /// at it, an unseen runner heads for spots around the player, a chancer just keeps coming.
        /// </summary>
        void updategruntai(charginggrunt grunt)
        {
            // Each spawn state becomes its paired state the first time the grunt is updated; all
            // other states pass through unchanged, so the switch acts at most once per grunt.
            switch (grunt.myaistate)
            {
                case charginggrunt.gruntAiState.chargingonly:
                    grunt.myaistate = charginggrunt.gruntAiState.killme;
                    break;
                case charginggrunt.gruntAiState.crazychasing:
                    grunt.myaistate = charginggrunt.gruntAiState.zig;
                    break;
                case charginggrunt.gruntAiState.normalchasing:
                    grunt.myaistate = charginggrunt.gruntAiState.killer;
                    break;
                case charginggrunt.gruntAiState.runtowardsplayerunseen:
                    grunt.myaistate = charginggrunt.gruntAiState.follow;
                    break;
                case charginggrunt.gruntAiState.chanceplayer:
                    grunt.myaistate = charginggrunt.gruntAiState.runaway;
                    break;
            }
        }

        void updategrunts(GameTime gameTime)
        {
            // First pass: each living grunt gets its AI step and its own Update, which may mark it
            // dead, and then a collision check against players who have lives and are not
            // respawning.
            for (int i = 0; i < mytroops.Count; i++)
            {
                charginggrunt grunt = mytroops[i];
                if (grunt.dead)
                {
                    continue;
                }
                updategruntai(grunt);
                grunt.Update(gameTime);
                if (grunt.dead)
                {
                    continue;
                }
                for (int p = 0; p < numberofplayers; p++)
                {
                    assultplayer player = currentplayers[p];
                    if (player.lives > 0 && player.respawntimer <= 0f &&
                        Vector3.Distance(player.playerposition, grunt.position3D) < playerhitrange)
                    {
                        grunt.dead = true;
                        grunt.mykiller = -1;
                        playerdied(p);
                        // One grunt can cost only one player a life.
                        break;
                    }
                }
            }
            // Second pass: any grunt flagged dead with a valid killer, including those killed by
            // bombs since the last pass, scores killscore for that player and for the team. It is
            // credited only once because it is removed just below.
            for (int i = 0; i < mytroops.Count; i++)
            {
                charginggrunt grunt = mytroops[i];
                if (grunt.dead && grunt.mykiller >= 0 && grunt.mykiller < numberofplayers)
                {
                    currentplayers[grunt.mykiller].score += killscore;
                    teamscore += killscore;
                }
            }
            mytroops.RemoveAll(g => g.dead);
        }

        void updatecrates()
        {
            for (int i = 0; i < currentcrates.Count; i++)
            {
                gruntassultweaponscrate crate = currentcrates[i];
                // A falling crate can neither expire nor be picked up; timeleft only starts
                // counting after it lands.
                if (crate.dropdawnhight > 0f)
                {
                    crate.dropdawnhight = Math.Max(0f, crate.dropdawnhight - cratedropspeed * elapsed);
                    continue;
                }
                crate.timeleft -= elapsed;
                if (crate.timeleft <= 0f)
                {
                    crate.dead = true;
                    continue;
                }
                // Players are checked in index order, so when two are in range the lower-numbered
                // player gets the power-up.
                for (int p = 0; p < numberofplayers; p++)
                {
                    assultplayer player = currentplayers[p];
                    if (player.lives > 0 && Vector3.Distance(player.playerposition, crate.position3D) < cratepickuprange)
                    {
                        crate.addpowerup(p);
                        crate.dead = true;
                        break;
                    }
                }
            }
            currentcrates.RemoveAll(c => c.dead);
        }

        /// <summary>
        /// Kills every grunt on the board for the player who set it off.
        /// </summary>
        void usebomb(int playernumber)
        {
            assultplayer player = currentplayers[playernumber];
            // Without bombs, the press does nothing.
            if (player.bombs <= 0)
            {
                return;
            }
            player.bombs--;
            soundBank.PlayCue("smartbomb");
            foreach (charginggrunt grunt in mytroops)
            {
                if (!grunt.dead)
                {
                    grunt.dead = true;
                    // Credits the bomber: in updategrunts each of these grunts is worth killscore,
                    // so clearing 12 grunts earns 1200.
                    grunt.mykiller = playernumber;
                }
            }
        }

        #endregion

        #region Input

        public override void HandleInput(InputState input)
        {
            // currentplayers is null until LoadContent runs; once the game is over, input stops
            // until newgame.
            if (gameover || currentplayers == null)
            {
                return;
            }
            for (int i = 0; i < numberofplayers; i++)
            {
                assultplayer player = currentplayers[i];
                if (player.controllmethod > 0)
                {
                    int index = (int)player.myplayerindex;
                    GamePadState gamepad = input.CurrentGamePadStates[index];
                    GamePadState lastgamepad = input.LastGamePadStates[index];
                    bool disconnected = !gamepad.IsConnected && lastgamepad.IsConnected;
                    // Pressing Start, or a pad losing its connection, opens the pause menu and
                    // returns at once, so no later player is handled this frame. Players with no
                    // lives can still pause.
                    if (disconnected || (gamepad.IsButtonDown(Buttons.Start) && lastgamepad.IsButtonUp(Buttons.Start)))
                    {
                        addpausemenu(player.myplayerindex);
                        return;
                    }
                    if (player.lives <= 0)
                    {
                        continue;
                    }
                    Vector2 move = gamepad.ThumbSticks.Left;
                    // A held D-pad direction overrides that stick axis with a full deflection.
                    if (gamepad.IsButtonDown(Buttons.DPadLeft)) move.X = -1f;
                    if (gamepad.IsButtonDown(Buttons.DPadRight)) move.X = 1f;
                    if (gamepad.IsButtonDown(Buttons.DPadUp)) move.Y = 1f;
                    if (gamepad.IsButtonDown(Buttons.DPadDown)) move.Y = -1f;
                    Vector2 aim = gamepad.ThumbSticks.Right;
                    // With the right stick inside its 0.3 dead zone, holding the right trigger
                    // fires along the ship's current yaw.
                    if (aim.Length() < 0.3f && gamepad.Triggers.Right > 0.3f)
                    {
                        aim = new Vector2((float)Math.Cos(player.yaw), (float)Math.Sin(player.yaw));
                    }
                    // Triggers on edges only: a new B press, or the left trigger crossing 0.5
                    // upward.
                    bool bomb = (gamepad.IsButtonDown(Buttons.B) && lastgamepad.IsButtonUp(Buttons.B)) ||
                        (gamepad.Triggers.Left > 0.5f && lastgamepad.Triggers.Left <= 0.5f);
                    moveandfire(i, move, aim, bomb);
                }
                else
                {
                    if (input.IsNewKeyPress(Keys.Escape))
                    {
                        // Escape pauses as PlayerIndex.One, which the keyboard player has no pad
                        // index of its own to replace.
                        addpausemenu(PlayerIndex.One);
                        return;
                    }
                    if (player.lives <= 0)
                    {
                        continue;
                    }
                    KeyboardState keyboard = input.CurrentKeyboardStates[0];
                    Vector2 move = Vector2.Zero;
                    if (keyboard.IsKeyDown(Keys.A)) move.X -= 1f;
                    if (keyboard.IsKeyDown(Keys.D)) move.X += 1f;
                    if (keyboard.IsKeyDown(Keys.W)) move.Y += 1f;
                    if (keyboard.IsKeyDown(Keys.S)) move.Y -= 1f;
                    Vector2 aim = Vector2.Zero;
                    if (keyboard.IsKeyDown(Keys.Left)) aim.X -= 1f;
                    if (keyboard.IsKeyDown(Keys.Right)) aim.X += 1f;
                    if (keyboard.IsKeyDown(Keys.Up)) aim.Y += 1f;
                    if (keyboard.IsKeyDown(Keys.Down)) aim.Y -= 1f;
                    // The mouse aims from the ship to the pointer while the left button is held.
                    MouseState mouse = Mouse.GetState();
                    if (mouse.LeftButton == ButtonState.Pressed)
                    {
                        Vector3 shipscreen = ScreenManager.GraphicsDevice.Viewport.Project(player.playerposition, projectionMatrix, viewMatrix, Matrix.Identity);
                        // The aim is in pixels with y flipped to point up, so it passes the 0.3
                        // threshold unless the pointer is right on the ship; moveandfire
                        // normalises it.
                        aim = new Vector2(mouse.X - shipscreen.X, shipscreen.Y - mouse.Y);
                    }
                    moveandfire(i, move, aim, input.IsNewKeyPress(Keys.Space));
                }
            }
        }

        /// <summary>
        /// move and aim are stick-style vectors (+y up); aim shorter than 0.3 holds fire.
        /// </summary>
        void moveandfire(int playernumber, Vector2 move, Vector2 aim, bool bomb)
        {
            assultplayer player = currentplayers[playernumber];
            // Caps diagonal input such as keyboard (1, 1), which has length 1.41, to length 1 so
            // it is no faster than straight input.
            if (move.Length() > 1f)
            {
                move.Normalize();
            }
            if (move.Length() > 0.1f)
            {
                // Moves up to 5000 units per second, then clamps the ship inside the play area;
                // the y clamp runs from playareaymax to playareaymin because ymax is the bottom
                // edge.
                player.playerposition += new Vector3(move, 0) * playerspeed * elapsed;
                player.playerposition.X = MathHelper.Clamp(player.playerposition.X, playareaxmin, playareaxmax);
                player.playerposition.Y = MathHelper.Clamp(player.playerposition.Y, playareaymax, playareaymin);
                // The ship faces its movement, but the aim below overrides this, so while firing
                // it faces where it shoots.
                player.yaw = (float)Math.Atan2(move.Y, move.X);
            }
            if (aim.Length() >= 0.3f)
            {
                player.yaw = (float)Math.Atan2(aim.Y, aim.X);
                float wait = player.rateoffire;
                if (player.rapidfiretime > 0f)
                {
                    // Rapid fire halves the wait; for example, a rateoffire of 0.2 becomes 0.1
                    // seconds between shots.
                    wait = wait * 0.5f;
                }
                if (player.firetimer >= wait)
                {
                    player.firetimer = 0f;
                    // Normalised so addshot receives a unit direction, whatever the source of the
                    // aim.
                    aim.Normalize();
                    addshot(new Vector3(aim, 0), playernumber, player.yaw);
                }
            }
            if (bomb)
            {
                usebomb(playernumber);
            }
        }

        #endregion

        #region Game over

        void endgame()
        {
            gruntassultsavefile savedscores;
            try
            {
                // Any exception from storage sends the game to the main menu with a message box
                // and clears the stored single-player storage device.
                savedscores = savescore();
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

            philssuperhighscorescreen scorescreen = new philssuperhighscorescreen("Grunt Assault HighScores");
            scorescreen.currentadvice = "Grunt Assault HighScores";
            scorescreen.currentsavedgame = savedscores;
            scorescreen.partofgruntassult = true;
            if (numberofplayers != 1)
            {
                // Games with more than one player open on the page that holds their records.
                scorescreen.currentpage = 1;
            }
            if (gotonscoreboard)
            {
                scorescreen.highlightscore = true;
                // For one player this highlights row 0; for more it is the player count, which the
                // score screen compares with n + 2.
                scorescreen.highlightslot = numberofplayers == 1 ? 0 : numberofplayers;
            }
            // A leads to a rematch through newgame, and B quits to the main menu.
            scorescreen.Accepted += highscorerestart;
            scorescreen.Cancelled += highscorequit;
            ScreenManager.AddScreen(scorescreen);
        }

        void highscorerestart(object sender, EventArgs e)
        {
            newgame();
        }

        void highscorequit(object sender, EventArgs e)
        {
            ScreenManager.loadmainmenu(true, null);
        }

        /// <summary>
        /// Reads the high-score table (jigsaves\jigsavedfile.xml in the single-player storage),
        /// puts this game's total in the record for its number of players when it beats it, and
        /// writes the table back. A table that is missing or unreadable starts afresh.
        /// </summary>
        gruntassultsavefile savescore()
        {
            StorageDevice device = Program.currentgameinfostorage.singleplayerstorage;
            StorageContainer container = Program.OpenContainer(device, Program.titlename);
            // Creates the save directory if it is missing.
            if (!container.DirectoryExists("jigsaves\\"))
            {
                container.CreateDirectory("jigsaves\\");
            }
            string filename = "jigsaves\\" + "jigsavedfile.xml";
            XmlSerializer serializer = new XmlSerializer(typeof(gruntassultsavefile));
            gruntassultsavefile table = null;
            // An unreadable file is treated like a missing one: table stays null and a fresh one
            // is built below.
            if (container.FileExists(filename))
            {
                Stream stream = container.OpenFile(filename, FileMode.Open, FileAccess.Read);
                try
                {
                    table = (gruntassultsavefile)serializer.Deserialize(stream);
                }
                catch
                {
                    table = null;
                }
                stream.Close();
            }
            // A fresh table has ten blank names and ten zero scores, which are the rows the score
            // screen reads on page 0.
            if (table == null || table.singleplayerscoresnames == null || table.singleplayerscoresnumbers == null)
            {
                table = new gruntassultsavefile();
                table.singleplayerscoresnames = new List<string>(10);
                table.singleplayerscoresnumbers = new List<float>(10);
                for (int i = 0; i < 10; i++)
                {
                    table.singleplayerscoresnames.Add("");
                    table.singleplayerscoresnumbers.Add(0);
                }
            }
            // Fills in missing record arrays so the score screen always has arrays to draw.
            if (table.twoplayernames == null) table.twoplayernames = new string[2];
            if (table.threeplayernames == null) table.threeplayernames = new string[3];
            if (table.fourplayernames == null) table.fourplayernames = new string[4];

            int total = 0;
            string[] names = new string[numberofplayers];
            // The record holds the sum of every player's score together with their names in player
            // order.
            for (int i = 0; i < numberofplayers; i++)
            {
                total += currentplayers[i].score;
                names[i] = getplayername(i);
            }

            // Only the record for this exact player count is compared. The test is strictly
            // greater, so a tie leaves the stored record as it is.
            if (numberofplayers == 1 && total > table.singleplayerhighscore)
            {
                table.singleplayerhighscore = total;
                table.grunthighscorename = names[0];
                gotonscoreboard = true;
            }
            if (numberofplayers == 2 && total > table.twoplayerhighscore)
            {
                table.twoplayerhighscore = total;
                // The whole names array is replaced by this game's names, one per player.
                table.twoplayernames = names;
                gotonscoreboard = true;
            }
            if (numberofplayers == 3 && total > table.threeplayerhighscore)
            {
                table.threeplayerhighscore = total;
                table.threeplayernames = names;
                gotonscoreboard = true;
            }
            if (numberofplayers == 4 && total > table.fourplayerhighscore)
            {
                table.fourplayerhighscore = total;
                table.fourplayernames = names;
                gotonscoreboard = true;
            }

            // The file is always rewritten, even when no record was beaten; FileMode.Create
            // replaces its old contents.
            Stream savestream = container.OpenFile(filename, FileMode.Create, FileAccess.ReadWrite);
            serializer.Serialize(savestream, table);
            savestream.Close();
            container.Dispose();
            return table;
        }

        /// <summary>
        /// The gamertag signed in on the player's pad (pad One for the keyboard player), or "".
        /// </summary>
        string getplayername(int playernumber)
        {
            PlayerIndex index = PlayerIndex.One;
            // Pad players use their own index; the keyboard player (control 0) uses pad One.
            if (currentplayers[playernumber].controllmethod > 0)
            {
                index = currentplayers[playernumber].myplayerindex;
            }
            SignedInGamer gamer = SignedInGamer.SignedInGamers[index];
            if (gamer != null)
            {
                return gamer.Gamertag;
            }
            return "";
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice device = ScreenManager.GraphicsDevice;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // Clears to black first; drawcooleffect then draws behind the world.
            device.Clear(Color.Black);

            drawcooleffect(spriteBatch, gameTime);

            // Depth testing and culling are off, so later triangles cover earlier ones and the
            // winding of rotated quads does not matter.
            device.BlendState = BlendState.AlphaBlend;
            device.DepthStencilState = DepthStencilState.None;
            device.RasterizerState = RasterizerState.CullNone;
            drawworld(device);

            drawcoolstuff(gameTime);

            drawhud(spriteBatch);

            if (TransitionPosition > 0)
            {
                // Fades the screen in and out with the transition: fully black when
                // TransitionAlpha is 0.
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            }
        }

        void drawworld(GraphicsDevice device)
        {
            // The list is rebuilt every frame in drawing order: the border, then crates, grunts
            // and shots, and finally the ships on top.
            triangles.Clear();

            // The edge of the play area.
            float edge = 60f;
            Color edgecolour = new Color(myscreencolour.ToVector3() * currentpluseamount);
            // Each border bar is centred on one edge and extended by the edge thickness, so the
            // corners overlap and leave no gaps.
            addquad(new Vector3(0, playareaymin, 0), playareaxmax - playareaxmin + edge, edge, 0f, edgecolour);
            addquad(new Vector3(0, playareaymax, 0), playareaxmax - playareaxmin + edge, edge, 0f, edgecolour);
            addquad(new Vector3(playareaxmin, 0, 0), edge, playareaymin - playareaymax + edge, 0f, edgecolour);
            addquad(new Vector3(playareaxmax, 0, 0), edge, playareaymin - playareaymax + edge, 0f, edgecolour);

            foreach (gruntassultweaponscrate crate in currentcrates)
            {
                // A crate stays hidden while its height is within 500 of the camera's, and it is
                // raised in z by its drop height so it seems to fall toward the board.
                if (crate.dropdawnhight < camerahight - 500f)
                {
                    Color cratecolour = Color.Gold;
                    // In its last three seconds the crate toggles between gold and dark gold every
                    // 1/6 second.
                    if (crate.timeleft < 3f && ((int)(crate.timeleft * 6)) % 2 == 0)
                    {
                        cratecolour = Color.DarkGoldenrod;
                    }
                    // Using totaltime as the angle makes the crate spin at one radian per second.
                    addquad(crate.position3D + new Vector3(0, 0, crate.dropdawnhight), 500f, 500f, totaltime, cratecolour);
                }
            }

            foreach (charginggrunt grunt in mytroops)
            {
                // Turning the square by 45° draws the grunt as a diamond.
                addquad(grunt.position3D, 400f, 400f, grunt.yaw + MathHelper.PiOver4, grunt.mycolour);
            }

            foreach (assultshot shot in myshots)
            {
                Color shotcolour = Color.White;
                // Shots whose owner index is outside the player list stay white.
                if (shot.myteam < numberofplayers)
                {
                    shotcolour = Color.Lerp(currentplayers[shot.myteam].myplayercoloure, Color.White, 0.5f);
                }
                // A 300x70 bar laid along the shot's yaw.
                addquad(shot.position3D, 300f, 70f, shot.yaw, shotcolour);
            }

            for (int i = 0; i < numberofplayers; i++)
            {
                assultplayer player = currentplayers[i];
                if (player.lives <= 0)
                {
                    continue;
                }
                // While respawning, the ship is hidden in alternate 1/8-second steps, which makes
                // it blink.
                if (player.respawntimer > 0f && ((int)(player.respawntimer * 8)) % 2 == 0)
                {
                    continue;
                }
                addship(player.playerposition, player.yaw, 350f, player.myplayercoloure);
            }

            if (triangles.Count == 0)
            {
                // Returns early when the list is empty, so no draw call is made.
                return;
            }
            basiceffect.World = Matrix.Identity;
            basiceffect.View = viewMatrix;
            basiceffect.Projection = projectionMatrix;
            VertexPositionColor[] vertices = triangles.ToArray();
            foreach (EffectPass pass in basiceffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // The list holds three vertices per triangle.
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, vertices.Length / 3);
            }
        }

        /// <summary>
        /// Rotates a length-by-width rectangle about the z axis by angle, moves it to centre, and
        /// appends it as two triangles, a-b-c and a-c-d. Length lies along the local x axis, which
        /// is the direction yaw points.
        /// </summary>
        void addquad(Vector3 centre, float length, float width, float angle, Color colour)
        {
            Matrix turn = Matrix.CreateRotationZ(angle) * Matrix.CreateTranslation(centre);
            Vector3 a = Vector3.Transform(new Vector3(-length / 2, -width / 2, 0), turn);
            Vector3 b = Vector3.Transform(new Vector3(length / 2, -width / 2, 0), turn);
            Vector3 c = Vector3.Transform(new Vector3(length / 2, width / 2, 0), turn);
            Vector3 d = Vector3.Transform(new Vector3(-length / 2, width / 2, 0), turn);
            triangles.Add(new VertexPositionColor(a, colour));
            triangles.Add(new VertexPositionColor(b, colour));
            triangles.Add(new VertexPositionColor(c, colour));
            triangles.Add(new VertexPositionColor(a, colour));
            triangles.Add(new VertexPositionColor(c, colour));
            triangles.Add(new VertexPositionColor(d, colour));
        }

        /// <summary>
        /// Appends one triangle with its nose size units along the ship's yaw. For example, a size
        /// of 350 puts the back corners 245 units behind the centre and 210 units to either side.
        /// </summary>
        void addship(Vector3 centre, float angle, float size, Color colour)
        {
            Matrix turn = Matrix.CreateRotationZ(angle) * Matrix.CreateTranslation(centre);
            triangles.Add(new VertexPositionColor(Vector3.Transform(new Vector3(size, 0, 0), turn), colour));
            triangles.Add(new VertexPositionColor(Vector3.Transform(new Vector3(-size * 0.7f, size * 0.6f, 0), turn), colour));
            triangles.Add(new VertexPositionColor(Vector3.Transform(new Vector3(-size * 0.7f, -size * 0.6f, 0), turn), colour));
        }

        void drawhud(SpriteBatch spriteBatch)
        {
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Color fade = Color.White * (TransitionAlpha / 255f);
            // Versus mode is the default when there is no stored setup.
            bool versus = Program.currentgameinfostorage == null || Program.currentgameinfostorage.gruntassultvs;
            float scale = 0.6f;
            Vector2 shadow = new Vector2(2, 2);

            spriteBatch.Begin();
            // Splits 90% of the width among the players. For example, at 1280 wide with two
            // players each slot is 576 pixels, starting at x = 64 and x = 640.
            float slotwidth = viewport.Width * 0.9f / Math.Max(1, numberofplayers);
            for (int i = 0; i < numberofplayers; i++)
            {
                assultplayer player = currentplayers[i];
                // A negative lives count is shown as 0.
                string text = "P" + (i + 1) + "  Lives " + Math.Max(0, player.lives) + "  Bombs " + player.bombs;
                if (versus)
                {
                    text += "  Score " + player.score;
                }
                if (player.rapidfiretime > 0f)
                {
                    text += "  Rapid";
                }
                Vector2 position = new Vector2(viewport.Width * 0.05f + slotwidth * i, viewport.Height * 0.02f);
                spriteBatch.DrawString(font, text, position + shadow, Color.Black * (TransitionAlpha / 255f), 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, text, position, new Color(player.myplayercoloure.ToVector3()) * (TransitionAlpha / 255f), 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            }
            if (!versus)
            {
                string text = "Team Score " + teamscore;
                Vector2 size = font.MeasureString(text) * scale;
                Vector2 position = new Vector2((viewport.Width - size.X) / 2, viewport.Height * 0.98f - size.Y);
                spriteBatch.DrawString(font, text, position + shadow, Color.Black * (TransitionAlpha / 255f), 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, text, position, fade, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            }
            if (gameover)
            {
                string text = "Game Over";
                if (versus && numberofplayers > 1)
                {
                    int best = 0;
                    // The comparison is strictly greater, so in a tie the lowest player number is
                    // named the winner.
                    for (int i = 1; i < numberofplayers; i++)
                    {
                        if (currentplayers[i].score > currentplayers[best].score)
                        {
                            best = i;
                        }
                    }
                    text += "  Player " + (best + 1) + " Wins";
                }
                Vector2 size = font.MeasureString(text);
                spriteBatch.DrawString(font, text, (new Vector2(viewport.Width, viewport.Height) - size) / 2 + shadow, Color.Black * (TransitionAlpha / 255f));
                spriteBatch.DrawString(font, text, (new Vector2(viewport.Width, viewport.Height) - size) / 2, fade);
            }
            spriteBatch.End();
        }

        #endregion
    }
}
