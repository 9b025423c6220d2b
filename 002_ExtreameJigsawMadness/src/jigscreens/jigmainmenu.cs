/*
 * Main menu screen for the jigsaw game. It builds the menu entries and sends each selection to a
 * lobby, help, credits or high-score screen after checking sign-in and trial state. It also draws
 * a title, a tip box and a drifting background of jigsaw pieces. Update seeds fifteen falling
 * pieces once and moves them every frame. While a storage device is held, Update loads or creates
 * the XML high-score save through createnewjigmadnesssave, which puts the result in
 * jigProgram.jigsavedhighscores. updatetipbox sets the madness flag when given the madness entry's
 * text; drawinfobox and HandleInput both read that flag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using HexyTrench;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
namespace ExtreameJigsawMadness.jigscreens
{
    class Jigmainmenu : MainMenuScreen
    {
        /// <summary>
        /// True only while updatetipbox was last called with the madness menu text. It gates the
        /// top-five table in drawinfobox and the X/U shortcut in HandleInput.
        /// </summary>
        bool madness;
        /// <summary>
        /// Sprites for the two falling-piece variants, picked by fallingpiece.type 0 or 1, and the
        /// title text image drawn over the logo.
        /// </summary>
        Texture2D fallingpicestexture;
        Texture2D titaltexttexture;
        Texture2D fallingpicestexture2;
        /// <summary>
        /// Set after Update has filled fallingpices, so the fifteen pieces are created only once
        /// per screen instance.
        /// </summary>
        bool setupfallingpices;
        /// <summary>
        /// Background pieces drawn by drawcooleffect and moved in Update; each one recycles itself
        /// to the top after it falls off the bottom.
        /// </summary>
        List<fallingpiece> fallingpices = new List<fallingpiece>();
        /// <summary>
        /// Replaces the global storage-info object with a fresh one and clears both guide flags, so
        /// storage state chosen before is dropped.
        /// </summary>
        public override void getnewstorage()
        {
            Program.currentgameinfostorage = new Jiggameplayinfomationstorage();
            guidefinished = false;
            startedguideguide = false;

        }
        /// <summary>
        /// Draws the caption twice at 0.6 scale, first in black shifted one pixel right and down as
        /// a shadow, then in the title colour. It then draws the title-text texture at
        /// titlePosition, scaled by hexyscale.
        /// </summary>
        public override void drawtitle(Vector2 texttitalpos, Vector2 titlePosition, SpriteBatch spriteBatch, float hexyscale, Color titleColorblack, Color titleColor)
        {
            Vector2 titleoffset2 = new Vector2(1, 1);
            spriteBatch.DrawString(gameFont, "Jordan Ashby Presents:", texttitalpos + titleoffset2, titleColorblack, 0, new Vector2(0, 0), .6f, SpriteEffects.None, 0);
            spriteBatch.DrawString(gameFont, "Jordan Ashby Presents:", texttitalpos, titleColor, 0, new Vector2(0, 0), .6f, SpriteEffects.None, 0);
            spriteBatch.Draw(titaltexttexture, titlePosition, null, Color.White, 0, new Vector2(0, 0), hexyscale, SpriteEffects.None, 0);
        }
        /// <summary>
        /// The base load runs first so the inherited content manager and screen manager are ready.
        /// The asset paths are relative to the content root.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            fallingpicestexture = content.Load<Texture2D>("interface\\fallinpiece1");
            fallingpicestexture2 = content.Load<Texture2D>("interface\\fallinpiece2");

                // The 3D jigsaw model is wrapped in an InstancedModel bound to the screen
                // manager's graphics device, which must already exist here.
                instancedModel = new InstancedModel(content.Load<Model>("3dmodels\\3djigsaw"), ScreenManager.GraphicsDevice);

            logotexture = content.Load<Texture2D>("interface\\titlebasebackground");
            titaltexttexture = content.Load<Texture2D>("interface\\titlebasetext");
            textboxtexture = content.Load<Texture2D>("interface\\newtickboxcornoroutline");
            tickboxtexture = content.Load<Texture2D>("interface\\newtickboxcornor");
        }
        /// <summary>
        /// Draws every falling piece with its own position, rotation, scale and flip, rotating
        /// about the texture centre. The tint is the screen colour at 8% strength scaled by
        /// TransitionAlpha/255, so at TransitionAlpha 255 the pieces are 8% opaque, and at 0 they
        /// vanish.
        /// </summary>
        public override void drawcooleffect()
        {
            SpriteBatch tempspriteBatch = ScreenManager.SpriteBatch;
            SpriteFont tempfont = ScreenManager.Font;
            tempspriteBatch.Begin();
            for (int i = 0; i < fallingpices.Count; i++)
            {
                if (fallingpices[i].type == 0)
                {
                    tempspriteBatch.Draw(fallingpicestexture, fallingpices[i].screenpos, null, myscreencoloure * (.08f * (TransitionAlpha / 255f)), fallingpices[i].rotation, new Vector2(fallingpicestexture.Width / 2f, fallingpicestexture.Height / 2f), fallingpices[i].scale, fallingpices[i].myeffect, 0);
                }
                else if (fallingpices[i].type == 1)
                {
                    tempspriteBatch.Draw(fallingpicestexture2, fallingpices[i].screenpos, null, myscreencoloure * (.08f * (TransitionAlpha / 255f)), fallingpices[i].rotation, new Vector2(fallingpicestexture.Width / 2f, fallingpicestexture.Height / 2f), fallingpices[i].scale, fallingpices[i].myeffect, 0);
                }
            }
            tempspriteBatch.End();
        }
        /// <summary>
        /// One background sprite. Speeds are per second: fallspeed in pixels and rotationspeed in
        /// radians. type picks the texture (0 or 1), and myeffect sets an optional horizontal flip.
        /// </summary>
        class fallingpiece
        {
            public Vector2 screenpos;
            public float fallspeed;
            public float rotation;
            public float scale;
            public float rotationspeed;
            public int type;
            public SpriteEffects myeffect;
            /// <summary>
            /// Advances the piece by the frame's elapsed seconds. With fallspeed 50 and a 16.67 ms
            /// frame, it moves about 0.83 pixels down.
            /// </summary>
            public void update(GameTime gametime)
            {
                screenpos = screenpos + new Vector2(0, fallspeed) * (float)(gametime.ElapsedGameTime.TotalMilliseconds / 1000);
                rotation = rotation + rotationspeed * (float)(gametime.ElapsedGameTime.TotalMilliseconds / 1000);

                // A piece counts as gone once its Y passes the back-buffer height plus 512×scale.
                // With height 720 and scale 0.5 that is Y > 976. It then respawns at Y = -256,
                // just above the screen.
                if (screenpos.Y > Program.graphics.PreferredBackBufferHeight + 512 * scale)
                {
                    Random myrandom = new Random();
                    // New values on respawn: scale 0.2–0.6, a random X across the width, type 0 or
                    // 1, fall speed 10–80 px/s, spin -0.5 to 0.5 rad/s, and an even chance of a
                    // horizontal flip.
                    scale = .2f + (float)(.4f * myrandom.NextDouble());
                    screenpos.Y = 0 - 512 * scale;
                    screenpos.X = myrandom.Next(Program.graphics.PreferredBackBufferWidth);
                    type = myrandom.Next(2);
                    fallspeed = 10 + (float)(70d * myrandom.NextDouble());
                    rotationspeed = (float)(-.5f + myrandom.NextDouble());
                   
                    if(myrandom.NextDouble()>.5)
                    {
                        myeffect = SpriteEffects.FlipHorizontally;
                    }
                    else
                    {
                        myeffect = SpriteEffects.None;
                    }
                }
            }
        }
        /// <summary>
        /// Loads the high-score save from the single-player storage device into
        /// jigProgram.jigsavedhighscores, or writes a default one if none exists. Exceptions from
        /// opening the device or container are not caught here; they reach Update's catch.
        /// </summary>
        internal static void createnewjigmadnesssave()
        {
            gruntassultsavefile tempsave = new gruntassultsavefile();
            StorageDevice device = Program.currentgameinfostorage.singleplayerstorage;
            StorageContainer container = Program.OpenContainer(device, Program.titlename);
            // The jigsaves folder must exist before the file check and the create below.
            if (!container.DirectoryExists("jigsaves\\"))
            {
                container.CreateDirectory("jigsaves\\");
            }
            string filename = "jigsaves\\" + "jigsavedfile.xml";
            // No save yet: build a default table with placeholder names and scores for the two-,
            // three- and four-player records and the single-player high score.
            if (container.FileExists(filename) == false)
            {
                tempsave.singleplayerhighscore = 123;
                tempsave.grunthighscorename = "Jordan Ashby";
                tempsave.twoplayernames = new string[2];
                for (int i = 0; i < 2; i++)
                {
                    if (i == 0)
                    {
                        tempsave.twoplayernames[i] = "Nomad Player 77";
                    }
                    else if (i == 1)
                    {
                        tempsave.twoplayernames[i] = "Dana Holt";
                    }
                }
                tempsave.twoplayerhighscore = 3823050;
                tempsave.threeplayernames = new string[3];
                for (int i = 0; i < 3; i++)
                {
                    if (i == 0)
                    {
                        tempsave.threeplayernames[i] = "Nomad Player 77";
                    }
                    else if (i == 1)
                    {
                        tempsave.threeplayernames[i] = "Dana Holt";
                    }
                    else if (i == 2)
                    {
                        tempsave.threeplayernames[i] = "Evan Rowe";
                    }
                }
                tempsave.threeplayerhighscore = 5435567;
                tempsave.fourplayernames = new string[4];
                for (int i = 0; i < 4; i++)
                {
                    if (i == 0)
                    {
                        tempsave.fourplayernames[i] = "Nomad Player 77";
                    }
                    else if (i == 1)
                    {
                        tempsave.fourplayernames[i] = "Dana Holt";
                    }
                    else if (i == 2)
                    {
                        tempsave.fourplayernames[i] = "Evan Rowe";
                    }
                    else if (i == 3)
                    {
                        tempsave.fourplayernames[i] = "Lena Marsh";
                    }
                }
                tempsave.fourplayerhighscore = 8390585;
                // Ten single-player entries with names and scores in two parallel lists kept at
                // the same index, ordered from highest to lowest score. drawmadnesshighscore reads
                // the first five.
                tempsave.singleplayerscoresnames = new List<string>(10);
                tempsave.singleplayerscoresnumbers = new List<float>(10);
                for (int i = 0; i < 10; i++)
                {
                    if (i == 0)
                    {
                        tempsave.singleplayerscoresnames.Add("Nomad Player 77");
                        tempsave.singleplayerscoresnumbers.Add(12558776);
                    }
                    else if (i == 1)
                    {
                        tempsave.singleplayerscoresnames.Add("Washington Irving");
                        tempsave.singleplayerscoresnumbers.Add(9457456);
                    }
                    else if (i == 2)
                    {
                        tempsave.singleplayerscoresnames.Add("Irving Washington");
                        tempsave.singleplayerscoresnumbers.Add(8546807);
                    }
                    else if (i == 3)
                    {
                        tempsave.singleplayerscoresnames.Add("John Yossarian");
                        tempsave.singleplayerscoresnumbers.Add(5546807);
                    }
                    else if (i == 4)
                    {
                        tempsave.singleplayerscoresnames.Add("Deadweight");
                        tempsave.singleplayerscoresnumbers.Add(4525193);
                    }
                    else if (i == 5)
                    {
                        tempsave.singleplayerscoresnames.Add("Milo Minderbinder");
                        tempsave.singleplayerscoresnumbers.Add(3055684);
                    }
                    else if (i == 6)
                    {
                        tempsave.singleplayerscoresnames.Add("Lieutenant Nately");
                        tempsave.singleplayerscoresnumbers.Add(1086687);
                    }
                    else if (i == 7)
                    {
                        tempsave.singleplayerscoresnames.Add("Hungry Joe");
                        tempsave.singleplayerscoresnumbers.Add(696685);
                    }
                    else if (i == 8)
                    {
                        tempsave.singleplayerscoresnames.Add("Kid Sampson");
                        tempsave.singleplayerscoresnumbers.Add(495665);
                    }
                    else if (i == 9)
                    {
                        tempsave.singleplayerscoresnames.Add("Orr");
                        tempsave.singleplayerscoresnumbers.Add(296625);
                    }
                }
                // FileMode.Create truncates any existing file. If serializing fails, the partial
                // file is deleted, the container is disposed and the method returns without
                // setting jigsavedhighscores.
                Stream stream = container.OpenFile(filename, FileMode.Create, FileAccess.ReadWrite);
                XmlSerializer serializer = new XmlSerializer(typeof(gruntassultsavefile));
                try
                {
                    serializer.Serialize(stream, tempsave);
                    stream.Close();
                }
                catch
                {
                    stream.Close();
                    container.DeleteFile(filename);
                    container.Dispose();
                    return;
                }
                // The global is set only after a successful write.
                jigProgram.jigsavedhighscores = tempsave;
                container.Dispose();
            }
            else
            {
                // The file existed at the first check; the directory and file are checked again
                // before opening, and the method returns if the file is gone.
                if (!container.DirectoryExists("jigsaves\\"))
                {
                    container.CreateDirectory("jigsaves\\");
                }
                filename = "jigsaves\\" + "jigsavedfile.xml";
                if (container.FileExists(filename) == false)
                {
                    return;
                }

                Stream stream = container.OpenFile(filename, FileMode.Open, FileAccess.Read);
                XmlSerializer serializer = new XmlSerializer(typeof(gruntassultsavefile));
                bool createnewsave = false;

                try
                {
                    // The global takes the deserialized save before validation, so a save with
                    // missing arrays is still in place until the rebuild below replaces it.
                    tempsave = (gruntassultsavefile)serializer.Deserialize(stream);

                    jigProgram.jigsavedhighscores = tempsave;
                    stream.Close();
                    // If any name collection is null, the file is deleted and a rebuild is
                    // flagged. Because the file is gone, the recursive call below takes the create
                    // branch, so the recursion goes only one level deep.
                    if (tempsave.singleplayerscoresnames == null || tempsave.twoplayernames == null || tempsave.threeplayernames == null || tempsave.fourplayernames == null)
                    {

                        container.DeleteFile(filename);
                        createnewsave = true;
                    }
                    container.Dispose();
                }
                catch
                {
                    stream.Close();
                    container.DeleteFile(filename);
                    jigProgram.jigsavedhighscores = tempsave;
                    container.Dispose();
                    return;
                }

                // The rebuild runs after the container has been disposed, so the recursive call
                // opens its own container.
                if (createnewsave)
                {
                    createnewjigmadnesssave();
                }
            }
        }
        /// <summary>
        /// Layout values, the screen colour and the AI timer are reassigned on every update, before
        /// base.Update runs. Music is marked stopped and given the menu colour while the menu is
        /// showing.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                   bool coveredByOtherScreen)
        {
            if (Program.widescreen)
            {
                starttitleoffset = new Vector2(65, 40);
            }
            else
            {
                starttitleoffset = new Vector2(65, 50);
            }
            titleoffset = new Vector2(10, 10);



            drawaitimer = false;
            outlineamount = .002f;
            if (jigProgram.mymusicplayer != null)
            {
                jigProgram.mymusicplayer.screencolor = myscreencoloure;
                jigProgram.mymusicplayer.stopped = true;
            }
            // On the first update, fifteen pieces are spread across the width at Y from -200 up to
            // about 1.2× the height minus 200. With a 720-pixel buffer that is about -200 to 663,
            // so some start on screen. The first fall speeds are 30–90 px/s, faster than the 10–80
            // range used on respawn.
            if (!setupfallingpices)
            {
                for (int i = 0; i < 15; i++)
                {
                    fallingpiece tempsheet = new fallingpiece();
                    fallingpices.Add(tempsheet);
                    tempsheet.screenpos = new Vector2(random.Next(Program.graphics.PreferredBackBufferWidth), -200 + ((float)(1.2d * random.Next(Program.graphics.PreferredBackBufferHeight))));
                    tempsheet.scale = .2f + (float)(.4f * random.NextDouble());
                    tempsheet.type = random.Next(2);
                    tempsheet.fallspeed = 30 + (float)(60d * random.NextDouble());
                    tempsheet.rotationspeed = (float)(-.5f + random.NextDouble());
                    if(random.NextDouble()>.5)
                    {
                        tempsheet.myeffect = SpriteEffects.FlipHorizontally;
                    }
                    else
                    {
                        tempsheet.myeffect = SpriteEffects.None;
                    }
                }
                setupfallingpices = true;
            }
            for (int i = 0; i < fallingpices.Count; i++)
            {
                fallingpices[i].update(gameTime);
            }

            myscreencoloure = Color.MediumTurquoise;
            aigametimer = 0;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // While a storage device is held, the save is loaded or created on each update. Any
            // exception clears all four player devices and the single-player device, resets the
            // loading and guide flags, and pushes a popup message box with no buttons.
            if (gotstoragedavice)
            {
                try
                {
                    createnewjigmadnesssave();
                }
                catch
                {
                    for (int i = 0; i < 4; i++)
                    {
                        Program.currentgameinfostorage.playerstoragedeveces[i] = null;
                        
                    }
                    Program.currentgameinfostorage.singleplayerstorage = null;
                    Program.gotballrooling = false;
                    GameSaveRequested = false;
                    startedguideguide = true;
                    everythingloaded = false;
                    gotstoragedavice = false;
                    MessageBoxScreen tempscreen = new MessageBoxScreen(Resources.strageremoved, false);
                    tempscreen.showbuttions = false;
                    tempscreen.isPopup = true;
                    ScreenManager.AddScreen(tempscreen);
                }
            }
        }

        /// <summary>
        /// Requires at least one signed-in gamer. If there is none, it opens the sign-in guide for
        /// one pane unless the guide is already visible, and does nothing else. The other menu
        /// handlers repeat this gate.
        /// </summary>
        public void highscreMenuEntrySelected(object sender, EventArgs e)
        {
            if (SignedInGamer.SignedInGamers.Count == 0)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, false);
                }
                return;
            }

            Jighighscorescreen temploader = new Jighighscorescreen("ftftf");
            ScreenManager.soundBank.PlayCue("menuselect");
            ScreenManager.AddScreen(temploader);
        }
        /// <summary>
        /// Signed-in gate, then a trial-mode gate that shows the locked-feature box instead of
        /// loading. It ends by loading the classic lobby through the loading screen.
        /// </summary>
        public void classicMenuEntrySelected(object sender, EventArgs e)
        {
            if (SignedInGamer.SignedInGamers.Count == 0)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, false);
                }
                return;
            }
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }




            LoadingScreen.Load(ScreenManager, false, new jigclassiclobby(null));
        }
        /// <summary>
        /// Signed-in gate only; the import screen is also open in trial mode.
        /// </summary>
        public void importMenuEntrySelected(object sender, EventArgs e)
        {
            if (SignedInGamer.SignedInGamers.Count == 0)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, false);
                }
                return;
            }

            LoadingScreen.Load(ScreenManager, false, new jigimportscreen());
        }
        /// <summary>
        /// Signed-in gate only; the madness lobby is also open in trial mode.
        /// </summary>
        public void maingameMenuEntrySelected(object sender, EventArgs e)
        {
            if (SignedInGamer.SignedInGamers.Count == 0)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, false);
                }
                return;
            }

            LoadingScreen.Load(ScreenManager, false, new madnesslobby(null));
        }
        /// <summary>
        /// Signed-in gate, then trial-mode lock, then the grunt assault lobby.
        /// </summary>
        public override void gruntassultMenuEntrySelected(object sender, EventArgs e)
        {
            if (SignedInGamer.SignedInGamers.Count == 0)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, false);
                }
                return;
            }
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            LoadingScreen.Load(ScreenManager, false, new jiggruntassultlobby(null));
        }
        /// <summary>
        /// Before the help screen is pushed, the tutorial is marked finished with a forced save if
        /// it was not already. The help screen is added on top, not loaded through the loading
        /// screen.
        /// </summary>
        public virtual void helpMenuEntrySelected(object sender, EventArgs e)
        {
            if (SignedInGamer.SignedInGamers.Count == 0)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, false);
                }
                return;
            }
            if (!Program.finishedtutoiral)
            {
                finsishedtutorialforcedsave();
            }

            ScreenManager.AddScreen(new jighelpscreen());
        }
        /// <summary>
        /// In trial mode, accepting exit shows the buy screen and the game keeps running. Otherwise
        /// gamestopping is set, the audio engine, sound bank and wave bank are disposed, and
        /// exitgame is set.
        /// </summary>
        public override void ConfirmExitMessageBoxAccepted(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                jigbuymescreen tempscreen = new jigbuymescreen();
                ScreenManager.AddScreen(tempscreen);
                return;
            }
            gamestopping = true;
            ScreenManager.audioEngine.Dispose();
            ScreenManager.soundBank.Dispose();
            ScreenManager.waveBank.Dispose();
            exitgame = true;
        }
        /// <summary>
        /// Shows the locked-feature message; accepting it goes to buyselectedAccepted.
        /// </summary>
        public override void lockedfeatureselectedSelected()
        {
            MessageBoxScreen messageBox = new MessageBoxScreen(jigResource1.featurelocked);
            messageBox.Accepted += new EventHandler<PlayerIndexEventArgs>(buyselectedAccepted);
            ScreenManager.AddScreen(messageBox);
        }
        /// <summary>
        /// Same sign-in and trial gates as classic mode, plus the tutorial-finished save used by
        /// help, before loading the demo lobby.
        /// </summary>
        public override void tutMenuEntrySelected(object sender, EventArgs e)
        {

            if (SignedInGamer.SignedInGamers.Count == 0)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, false);
                }
                return;
            }
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }
            if (!Program.finishedtutoiral)
            {
                finsishedtutorialforcedsave();
            }
            LoadingScreen.Load(ScreenManager, false, new JigHexylobby(null));
        }
        /// <summary>
        /// Credits need no sign-in and stay open in trial mode.
        /// </summary>
        public override void creditsMenuEntrySelected(object sender, EventArgs e)
        {
            jigcredits tempscreen = new jigcredits();
            ScreenManager.AddScreen(tempscreen);
        }
        /// <summary>
        /// After the signed-in gate, it drops every stored device, both the four per-player slots
        /// and the single-player one. It clears GameSaveRequested and everythingloaded and sets
        /// startedguideguide. Unlike the failure path in Update, it leaves gotstoragedavice and
        /// gotballrooling unchanged.
        /// </summary>
        public void chosestorageMenuEntrySelected(object sender, EventArgs e)
        {
            if (SignedInGamer.SignedInGamers.Count == 0)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, false);
                }
                return;
            }


            for (int i = 0; i < 4; i++)
            {
                Program.currentgameinfostorage.playerstoragedeveces[i] = null;

            }
            Program.currentgameinfostorage.singleplayerstorage = null;
            GameSaveRequested = false;
            startedguideguide = true;
            everythingloaded = false;
        }
        /// <summary>
        /// Rebuilds the menu from scratch in this order: madness, classic, controls, demo, buy
        /// (trial only), grunt assault, storage, credits, exit. updatetipbox matches entries by
        /// their display text, so these strings and its checks must change together.
        /// </summary>
        public override void resetmenu()
        {
            MenuEntries.Clear();
            MenuEntry maingameMenuEntry = new MenuEntry(jigResource1.menuJigsawmadnesstiltal);
            MenuEntries.Add(maingameMenuEntry);
            maingameMenuEntry.Selected += maingameMenuEntrySelected;
            MenuEntry ClassicMenuEntry = new MenuEntry(jigResource1.menuclassic);
            MenuEntries.Add(ClassicMenuEntry);
            ClassicMenuEntry.Selected += classicMenuEntrySelected;



            MenuEntry helpMenuEntry = new MenuEntry(Resources.control);
            helpMenuEntry.Selected += helpMenuEntrySelected;
            MenuEntries.Add(helpMenuEntry);

            MenuEntry tutotrialMenuEntry = new MenuEntry(jigResource1.hexygame);
            tutotrialMenuEntry.Selected += tutMenuEntrySelected;
            MenuEntries.Add(tutotrialMenuEntry);



            // The buy entry and its handler are always created, but the entry is added only in
            // trial mode.
            MenuEntry buyMenuEntry = new MenuEntry(Resources.buygame);
            buyMenuEntry.Selected += buymeEntrySelected;
            if (Guide.IsTrialMode)
            {
                MenuEntries.Add(buyMenuEntry);
            }


            MenuEntry gruntMenuEntry = new MenuEntry(jigResource1.menugruntassult);
            MenuEntries.Add(gruntMenuEntry);
            gruntMenuEntry.Selected += gruntassultMenuEntrySelected;




            MenuEntry chosestorageMenuEntry = new MenuEntry(Resources.storagedevier);
            MenuEntries.Add(chosestorageMenuEntry);
            chosestorageMenuEntry.Selected += chosestorageMenuEntrySelected;
            MenuEntry creditsMenuEntry = new MenuEntry(Resources.credits);
            MenuEntries.Add(creditsMenuEntry);
            creditsMenuEntry.Selected += creditsMenuEntrySelected;

            MenuEntry exitMenuEntry = new MenuEntry(Resources.Exit);
            MenuEntries.Add(exitMenuEntry);
            // Exit goes through OnCancel, the same route as backing out of the menu.
            exitMenuEntry.Selected += OnCancel;
        }
        public override void setmenuentries()
        {
            resetmenu();
        }


        /// <summary>
        /// Top-left of the menu list: (130, 320) normally, (190, 330) in widescreen.
        /// </summary>
        public override Vector2 getmenulocation()
        {
            Vector2 menuPosition = new Vector2(130, 320);
            if (Program.widescreen)
            {
                menuPosition = new Vector2(190, 330);
            }
            return menuPosition;
        }
        /// <summary>
        /// Draws the tip text on the base info box, sliding it out by the square of
        /// TransitionPosition. During TransitionOn, a position of 0.5 gives 0.25 × 1560 = 390
        /// pixels left; in other states the factor is 2012.
        /// </summary>
        public override void drawinfobox(float wantedhight, float wantedwith, bool gruntassult, string text)
        {
            base.drawinfobox(wantedhight, wantedwith, gruntassult, text);
            SpriteBatch tempspriteBatch = ScreenManager.SpriteBatch;
            SpriteFont tempfont = ScreenManager.Font;
            float tempTransitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 position = new Vector2(530, 445);
            if (Program.widescreen)
            {
                position = new Vector2(620, 438);
            }
            if (ScreenState == ScreenState.TransitionOn)
            {
                position.X -= tempTransitionOffset * (800 * 1.95f);
            }
            else
            {
                position.X -= tempTransitionOffset * (800 * 2.515f);
            }
            float hight = (124 * wantedhight) / 2;

            tempspriteBatch.Begin();

            Vector2 textPosition = (position);

            float spirtescaling = .7f;
            textPosition.X += 10;
            // The text is vertically centred on the anchor by subtracting half its measured height
            // at 0.7 scale.
            textPosition.Y -= tempfont.MeasureString(text).Y / 2f * spirtescaling;


            Color titleColor = new Color(232, 232, 232, (int)TransitionAlpha);
            Color titleColorblack = new Color(0, 0, 0, (int)TransitionAlpha);
            Vector2 texttitalpos = textPosition;
            // While the high-score table shows, the heading moves up 87 pixels to make room for
            // the rows below it.
            if (showinghighscore)
            {
                texttitalpos.Y -= 87;
            }
            Vector2 titleoffset1 = new Vector2(1, 1);
            tempspriteBatch.DrawString(gameFont, text, texttitalpos + titleoffset1, titleColorblack, 0, new Vector2(0, 0), spirtescaling, SpriteEffects.None, 0);
            tempspriteBatch.DrawString(gameFont, text, texttitalpos, titleColor, 0, new Vector2(0, 0), spirtescaling, SpriteEffects.None, 0);
            tempspriteBatch.End();
            // The table is drawn in its own sprite batch after this one has ended, using the same
            // anchor and transition offset.
            if (madness)
            {
                drawmadnesshighscore(position, texttitalpos, tempTransitionOffset);
            }
        }
        /// <summary>
        /// Draws ranks 1–5, each 30 pixels below the last, starting 30 below the heading. The rank
        /// goes at textoffset2, the name 30 pixels further right, and the score centred on
        /// position.X + 310. This needs at least five entries in both single-player lists; the
        /// default save has ten.
        /// </summary>
        public virtual void drawmadnesshighscore(Vector2 position, Vector2 texttitalpos, float transitionOffset)
        {
            SpriteBatch tempspriteBatch = ScreenManager.SpriteBatch;
            tempspriteBatch.Begin();
            float textoffset = position.X + 310;
            float textoffset2 = position.X + 10;
            float spritescaling = .61f;

            Vector2 titleoffset1 = new Vector2(1, 1);
            SpriteFont tempfont = ScreenManager.Font;
            float x;
            float y;
            string text = "wew";

            Color titleColor = new Color(232, 232, 232, (int)TransitionAlpha);
            Color titleColorblack = new Color(0, 0, 0, (int)TransitionAlpha);

            // The table slides with its own factors, 556 during TransitionOn and 1012 otherwise,
            // which differ from the tip text's factors.
            if (ScreenState == ScreenState.TransitionOn)
            {
                textoffset -= transitionOffset * 556f;
                textoffset2 -= transitionOffset * 556f;
            }
            else
            {
                textoffset -= transitionOffset * 1012f;
                textoffset2 -= transitionOffset * 1012f;
            }

            x = texttitalpos.X;
            y = texttitalpos.Y;
            Vector2 textPosition = new Vector2(x, y);
            for (int i = 0; i < 5; i++)
            {
                text = ((i + 1) + ":");
                x = textoffset2;
                y += 30;
                textPosition = (new Vector2(x, y));
                tempspriteBatch.DrawString(tempfont, text, textPosition + titleoffset1, new Color(0, 0, 0, (int)TransitionAlpha), 0, new Vector2(0, 0), spritescaling, SpriteEffects.None, 0);
                tempspriteBatch.DrawString(tempfont, text, textPosition, titleColor, 0, new Vector2(0, 0), spritescaling, SpriteEffects.None, 0);
                x = ScreenManager.GraphicsDevice.Viewport.Width / 2;
                if (jigProgram.jigsavedhighscores.singleplayerscoresnames != null)
                {
                    if (jigProgram.jigsavedhighscores.singleplayerscoresnames[i] != null)
                    {
                        text = jigProgram.jigsavedhighscores.singleplayerscoresnames[i];
                        x = textoffset2 + 30;
                        textPosition = (new Vector2(x, y));
                        tempspriteBatch.DrawString(tempfont, text, textPosition + titleoffset1, new Color(0, 0, 0, (int)TransitionAlpha), 0, new Vector2(0, 0), spritescaling, SpriteEffects.None, 0);
                        tempspriteBatch.DrawString(tempfont, text, textPosition, titleColor, 0, new Vector2(0, 0), spritescaling, SpriteEffects.None, 0);
                        // Scores are stored as floats and printed with format "0", so they show as
                        // whole numbers with no decimals.
                        text = (jigProgram.jigsavedhighscores.singleplayerscoresnumbers[i].ToString("0"));
                        x = textoffset;
                        Vector2 pointsize2 = tempfont.MeasureString(text);
                        x -= pointsize2.X / 2 * spritescaling;
                        textPosition = (new Vector2(x, y));

                        tempspriteBatch.DrawString(tempfont, text, textPosition + titleoffset1, new Color(0, 0, 0, (int)TransitionAlpha), 0, new Vector2(0, 0), spritescaling, SpriteEffects.None, 0);
                        tempspriteBatch.DrawString(tempfont, text, textPosition, titleColor, 0, new Vector2(0, 0), spritescaling, SpriteEffects.None, 0);
                    }
                }
                else
                {
                    try
                    {
                        StorageDevice device = Program.currentgameinfostorage.singleplayerstorage;
                        StorageContainer container = Program.OpenContainer(device, Program.titlename);
                        if (!container.DirectoryExists("\\jigsaves\\"))
                        {
                            container.CreateDirectory("\\jigsaves\\");
                        }
                        string filename = "\\jigsaves\\" + "jigsavedfile.xml";
                        if (container.FileExists(filename))
                        {
                            container.DeleteFile(filename);
                            container.Dispose();
                            createnewjigmadnesssave();
                        }
                        else
                        {
                            container.Dispose();
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // The footer line uses a slightly larger 0.71 scale. The X button icon is placed 82
            // pixels right and 3 pixels down from it, at 0.35 scale.
            spritescaling = .71f;
            x = textoffset2;
            y += 30;
            textPosition = (new Vector2(x, y));
            text = ("Press X for full Highscores");
            tempspriteBatch.DrawString(tempfont, text, textPosition + titleoffset1, new Color(0, 0, 0, (int)TransitionAlpha), 0, new Vector2(0, 0), spritescaling, SpriteEffects.None, 0);
            tempspriteBatch.DrawString(tempfont, text, textPosition, titleColor, 0, new Vector2(0, 0), spritescaling, SpriteEffects.None, 0);

            Vector2 buttonXtextPosition = textPosition;
            buttonXtextPosition.X += 82;
            buttonXtextPosition.Y += 3;
            tempspriteBatch.Draw(buttonXTexture, buttonXtextPosition, null, new Color(255, 255, 255, (int)TransitionAlpha), 0, new Vector2(0, 0), .35f, SpriteEffects.None, 0);
            tempspriteBatch.End();
        }
        /// <summary>
        /// After base input handling, a new X button or U key press while the madness entry is
        /// active opens the full high-score screen with the menu-select sound. The return stops the
        /// loop so only one screen is pushed.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            foreach (SignedInGamer signedInGamer in SignedInGamer.SignedInGamers)

                if (signedInGamer != null)
                {
                    PlayerIndex buyerIndex = signedInGamer.PlayerIndex;
                    if (input.IsNewButtonPress(Buttons.X) || input.IsNewKeyPress(Keys.U))
                    {
                        if (madness)
                        {
                            Jighighscorescreen temploader = new Jighighscorescreen("ftftf");
                            ScreenManager.soundBank.PlayCue("menuselect");
                            ScreenManager.AddScreen(temploader);
                            return;
                        }
                    }

                }

        }
        /// <summary>
        /// Starts from the base description and replaces it for known entries, matched by exact
        /// display text. madness is cleared on every call and set only for the madness entry. This
        /// method sets showinghighscore when madness is on but never clears it.
        /// </summary>
        public override string updatetipbox(string test)
        {
            string tipboxdiscription = base.updatetipbox(test);

            madness = false;
            if (test == jigResource1.menuJigsawmadnesstiltal)
            {
                madness = true;
                tipboxdiscription = "Madness HighScores";
            }

            else if (test == jigResource1.menuclassic)
            {
                tipboxdiscription = jigResource1.menuclassictip;
            }
            else if (test == Resources.control)
            {
                tipboxdiscription = jigResource1.menuhelp;
                madness = false;
            }
            else if (test == "HexyTrench Demo")
            {
                tipboxdiscription = jigResource1.hexyhelp;
                madness = false;
            }
            else if (test == Resources.buygame)
            {
                tipboxdiscription = jigResource1.buymadness;
                madness = false;
            }
            else if (test == Resources.storagedevier)
            {
                tipboxdiscription = Resources.chosestorage;
                madness = false;
            }
            if (madness)
            {
                showinghighscore = true;
            }

            return tipboxdiscription;
        }
    }
}
