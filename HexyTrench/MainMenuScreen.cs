#region Using Statements
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// The main menu. Besides the entries it keeps the start-up duties: once a gamer is signed
    /// in it asks for a storage device, reads the saved settings from it, and asks again when
    /// the device goes away. A tip box beside the menu describes the highlighted entry. Trial
    /// games get a Buy entry, locked features lead to buying, and leaving a trial game shows
    /// the buy screen.
    /// </summary>
    public class MainMenuScreen : MenuScreen
    {
        #region Fields

        public ContentManager content;
        public SpriteFont gameFont;
        public Random random = new Random();
        public Color myscreencoloure = Color.SkyBlue;

        public Texture2D logotexture;
        public Texture2D textboxtexture;
        public Texture2D tickboxtexture;
        public Texture2D buttonXTexture;
        public InstancedModel instancedModel;

        /// <summary>
        /// Where the title sits, and where its small heading sits inside it.
        /// </summary>
        public Vector2 starttitleoffset = new Vector2(65, 50);
        public Vector2 titleoffset = new Vector2(10, 10);

        /// <summary>
        /// The idle timer: seconds without a press, shown when drawaitimer is set.
        /// </summary>
        public bool drawaitimer = false;
        public float aigametimer;

        public float outlineamount = .002f;

        /// <summary>
        /// Storage progress: the guide was started (a gamer is signed in and a device is to be
        /// chosen), the device chooser was asked for, it has finished, a device was got, and
        /// the saved settings were read from it.
        /// </summary>
        public bool startedguideguide;
        public bool GameSaveRequested;
        public bool guidefinished;
        public bool gotstoragedavice;
        public bool everythingloaded;

        public bool gamestopping;
        public bool exitgame;
        public bool showinghighscore;

        IAsyncResult storageresult;
        string tipboxtext = "";
        float modelrotation;

        const string settingsdirectory = "gamesettings";
        const string tutorialfilename = "gamesettings\\tutorial.xml";
        const string hudfilename = "gamesettings\\hudsettings.xml";

        #endregion

        #region Initialization

        public MainMenuScreen()
            : base("Main Menu")
        {
            setmenuentries();
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            gameFont = ScreenManager.Font;
            logotexture = content.Load<Texture2D>("interface\\titlebasebackground");
            textboxtexture = content.Load<Texture2D>("interface\\newtickboxcornoroutline");
            tickboxtexture = content.Load<Texture2D>("interface\\newtickboxcornor");
            buttonXTexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonX");

            if (Program.currentgameinfostorage == null)
            {
                getnewstorage();
            }
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        /// <summary>
        /// Fills the menu.
        /// </summary>
        public virtual void setmenuentries()
        {
            resetmenu();
        }

        /// <summary>
        /// The entries of the engine's own menu.
        /// </summary>
        public virtual void resetmenu()
        {
            MenuEntries.Clear();

            MenuEntry tutMenuEntry = new MenuEntry(Resources.tutiorallobby);
            tutMenuEntry.Selected += tutMenuEntrySelected;
            MenuEntries.Add(tutMenuEntry);

            MenuEntry gruntMenuEntry = new MenuEntry("Grunt Assault");
            gruntMenuEntry.Selected += gruntassultMenuEntrySelected;
            MenuEntries.Add(gruntMenuEntry);

            if (Guide.IsTrialMode)
            {
                MenuEntry buyMenuEntry = new MenuEntry(Resources.buygame);
                buyMenuEntry.Selected += buymeEntrySelected;
                MenuEntries.Add(buyMenuEntry);
            }

            MenuEntry creditsMenuEntry = new MenuEntry(Resources.credits);
            creditsMenuEntry.Selected += creditsMenuEntrySelected;
            MenuEntries.Add(creditsMenuEntry);

            MenuEntry exitMenuEntry = new MenuEntry(Resources.Exit);
            exitMenuEntry.Selected += OnCancel;
            MenuEntries.Add(exitMenuEntry);
        }

        /// <summary>
        /// Starts a new storage record; the device prompt runs again.
        /// </summary>
        public virtual void getnewstorage()
        {
            Program.currentgameinfostorage = new gameinfostorage();
            guidefinished = false;
            startedguideguide = false;
        }

        #endregion

        #region Storage

        /// <summary>
        /// The sign-in and storage steps, one a frame: wait for a signed-in gamer, show the
        /// device chooser for them, keep the chosen device and read the settings from it. When
        /// every gamer signs out or the device goes away, it starts over.
        /// </summary>
        void updatestorage()
        {
            if (Program.currentgameinfostorage == null)
            {
                getnewstorage();
            }

            if (SignedInGamer.SignedInGamers.Count == 0)
            {
                if (startedguideguide || gotstoragedavice)
                {
                    getnewstorage();
                    GameSaveRequested = false;
                    gotstoragedavice = false;
                    everythingloaded = false;
                    Program.gotballrooling = false;
                }
                return;
            }

            if (!startedguideguide)
            {
                startedguideguide = true;
                GameSaveRequested = false;
            }

            StorageDevice device = Program.currentgameinfostorage.singleplayerstorage;
            if (gotstoragedavice && GameSaveRequested && (device == null || !device.IsConnected))
            {
                // The device went away: forget it and ask again.
                Program.currentgameinfostorage.singleplayerstorage = null;
                gotstoragedavice = false;
                everythingloaded = false;
                GameSaveRequested = false;
                guidefinished = false;
                Program.gotballrooling = false;
                MessageBoxScreen removedbox = new MessageBoxScreen(Resources.strageremoved, false);
                removedbox.showbuttions = false;
                ScreenManager.AddScreen(removedbox);
                return;
            }

            if (!GameSaveRequested)
            {
                if (!Guide.IsVisible)
                {
                    GameSaveRequested = true;
                    guidefinished = false;
                    gotstoragedavice = false;
                    storageresult = StorageDevice.BeginShowSelector(getstorageplayer(), null, null);
                }
                return;
            }

            if (GameSaveRequested && !guidefinished && storageresult != null && storageresult.IsCompleted)
            {
                guidefinished = true;
                StorageDevice chosendevice = StorageDevice.EndShowSelector(storageresult);
                storageresult = null;
                if (chosendevice != null && chosendevice.IsConnected)
                {
                    Program.currentgameinfostorage.singleplayerstorage = chosendevice;
                    Program.currentgameinfostorage.playerstoragedeveces[(int)getstorageplayer()] = chosendevice;
                    gotstoragedavice = true;
                }
                else
                {
                    // No device chosen: say what it is for, and ask again.
                    GameSaveRequested = false;
                    MessageBoxScreen choosebox = new MessageBoxScreen(Resources.chosestorage, false);
                    choosebox.showbuttions = false;
                    ScreenManager.AddScreen(choosebox);
                }
            }

            if (gotstoragedavice && !everythingloaded)
            {
                loadsettings();
                everythingloaded = true;
                Program.gotballrooling = true;
            }
        }

        /// <summary>
        /// The signed-in gamer whose device is used: the current player when signed in,
        /// otherwise the first signed-in gamer.
        /// </summary>
        PlayerIndex getstorageplayer()
        {
            if (SignedInGamer.SignedInGamers[Program.currentplayerindex] != null)
                return Program.currentplayerindex;
            return SignedInGamer.SignedInGamers[0].PlayerIndex;
        }

        /// <summary>
        /// Reads the finished-tutorial flag and the HUD placement saved on the device.
        /// </summary>
        void loadsettings()
        {
            StorageContainer container = Program.OpenContainer(Program.currentgameinfostorage.singleplayerstorage, Program.titlename);
            try
            {
                if (container.FileExists(tutorialfilename))
                {
                    using (Stream stream = container.OpenFile(tutorialfilename, FileMode.Open, FileAccess.Read))
                    {
                        Program.finishedtutoiral = (bool)new XmlSerializer(typeof(bool)).Deserialize(stream);
                    }
                }
                if (container.FileExists(hudfilename))
                {
                    float[] values;
                    using (Stream stream = container.OpenFile(hudfilename, FileMode.Open, FileAccess.Read))
                    {
                        values = (float[])new XmlSerializer(typeof(float[])).Deserialize(stream);
                    }
                    if (values != null && values.Length == 6)
                    {
                        Program.hudedgex = values[0];
                        Program.hudedgey = values[1];
                        Program.hudoverlap = values[2];
                        Program.hudedgexnormal = values[3];
                        Program.hudedgeynormal = values[4];
                        Program.hudoverlapnormal = values[5];
                        Program.adjustinghud = true;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // A damaged settings file leaves the defaults in place.
            }
            finally
            {
                container.Dispose();
            }
        }

        /// <summary>
        /// Records at once that the tutorial has been seen.
        /// </summary>
        public virtual void finsishedtutorialforcedsave()
        {
            Program.finishedtutoiral = true;
            if (Program.currentgameinfostorage == null || Program.currentgameinfostorage.singleplayerstorage == null)
                return;

            StorageContainer container = Program.OpenContainer(Program.currentgameinfostorage.singleplayerstorage, Program.titlename);
            if (!container.DirectoryExists(settingsdirectory))
                container.CreateDirectory(settingsdirectory);
            Stream stream = container.OpenFile(tutorialfilename, FileMode.Create);
            try
            {
                new XmlSerializer(typeof(bool)).Serialize(stream, true);
            }
            finally
            {
                stream.Close();
                container.Dispose();
            }
        }

        #endregion

        #region Menu entries

        /// <summary>
        /// True when a gamer is signed in; otherwise the sign-in guide is shown.
        /// </summary>
        bool signedin()
        {
            if (SignedInGamer.SignedInGamers.Count == 0)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, false);
                }
                return false;
            }
            return true;
        }

        public virtual void tutMenuEntrySelected(object sender, EventArgs e)
        {
            if (!signedin())
                return;
            if (!Program.finishedtutoiral)
            {
                finsishedtutorialforcedsave();
            }
            LoadingScreen.Load(ScreenManager, false, new tutoriallobby(null));
        }

        public virtual void gruntassultMenuEntrySelected(object sender, EventArgs e)
        {
            if (!signedin())
                return;
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }
            LoadingScreen.Load(ScreenManager, false, new gruntassultlobby(null));
        }

        public virtual void creditsMenuEntrySelected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new creditsscreen());
        }

        public virtual void buymeEntrySelected(object sender, EventArgs e)
        {
            if (!signedin())
                return;
            ScreenManager.AddScreen(new buymescreen());
        }

        /// <summary>
        /// A feature of the full game was chosen in the trial: offer to buy it.
        /// </summary>
        public virtual void lockedfeatureselectedSelected()
        {
            MessageBoxScreen messageBox = new MessageBoxScreen("This is in the full game only. Buy it now?");
            messageBox.Accepted += buyselectedAccepted;
            ScreenManager.AddScreen(messageBox);
        }

        public void buyselectedAccepted(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new buymescreen());
        }

        /// <summary>
        /// Leaving the menu asks whether to quit the game.
        /// </summary>
        protected override void OnCancel()
        {
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(Resources.ConfirmQuitGame);
            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmExitMessageBox);
        }

        /// <summary>
        /// Quitting a trial game shows the buy screen instead; otherwise the game ends.
        /// </summary>
        public virtual void ConfirmExitMessageBoxAccepted(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                ScreenManager.AddScreen(new buymescreen());
                return;
            }
            gamestopping = true;
            exitgame = true;
        }

        #endregion

        #region Update and Input

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (exitgame)
            {
                ScreenManager.Game.Exit();
                return;
            }

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            modelrotation += elapsed * 0.5f;
            if (IsActive)
            {
                aigametimer += elapsed;
            }

            if (!IsExiting && !coveredByOtherScreen)
            {
                updatestorage();
            }

            if (selectedEntry < MenuEntries.Count)
            {
                tipboxtext = updatetipbox(MenuEntries[selectedEntry].Text);
            }
        }

        public override void HandleInput(InputState input)
        {
            if (Guide.IsVisible)
                return;

            int lastentry = selectedEntry;
            base.HandleInput(input);
            if (lastentry != selectedEntry)
            {
                aigametimer = 0;
                ScreenManager.soundBank.PlayCue("menuselect");
            }
        }

        /// <summary>
        /// The tip box text for the entry with the given text.
        /// </summary>
        public virtual string updatetipbox(string test)
        {
            if (test == Resources.storagedevier)
                return Resources.chosestorage;
            if (test == Resources.control)
                return Resources.anytime;
            if (test == Resources.buygame)
                return Resources.buygame;
            return "";
        }

        #endregion

        #region Draw

        /// <summary>
        /// Where the first entry is drawn.
        /// </summary>
        public virtual Vector2 getmenulocation()
        {
            return new Vector2(130, 320);
        }

        /// <summary>
        /// The moving background behind the menu.
        /// </summary>
        public virtual void drawcooleffect()
        {
        }

        /// <summary>
        /// Draws the title; the base title is the menu title.
        /// </summary>
        public virtual void drawtitle(Vector2 texttitalpos, Vector2 titlePosition, SpriteBatch spriteBatch, float hexyscale, Color titleColorblack, Color titleColor)
        {
            spriteBatch.DrawString(gameFont, menuTitle, texttitalpos + new Vector2(2, 2), titleColorblack);
            spriteBatch.DrawString(gameFont, menuTitle, texttitalpos, titleColor);
        }

        /// <summary>
        /// Draws the tip box frame: wantedhight in 124-pixel rows, wantedwith in 400-pixel
        /// columns, its left edge and vertical centre where the tip text goes.
        /// </summary>
        public virtual void drawinfobox(float wantedhight, float wantedwith, bool gruntassult, string text)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 position = new Vector2(530, 445);
            if (Program.widescreen)
            {
                position = new Vector2(620, 438);
            }
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * (800 * 1.95f);
            else
                position.X -= transitionOffset * (800 * 2.515f);

            float hight = 124 * wantedhight;
            float with = 400 * wantedwith;
            Rectangle box = new Rectangle((int)position.X - 10, (int)(position.Y - hight / 2), (int)with + 20, (int)hight);
            Rectangle fill = new Rectangle(box.X + 2, box.Y + 2, box.Width - 4, box.Height - 4);

            Color boxcolour = gruntassult ? Program.menucolour : myscreencoloure;
            float fade = TransitionAlpha / 255f;

            spriteBatch.Begin();
            spriteBatch.Draw(textboxtexture, box, boxcolour * fade);
            spriteBatch.Draw(tickboxtexture, fill, new Color(boxcolour.ToVector3() * 0.3f) * (0.85f * fade));
            spriteBatch.End();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            float fade = TransitionAlpha / 255f;

            drawcooleffect();
            drawpieces();

            // The title slides in from above.
            Vector2 titlePosition = starttitleoffset;
            titlePosition.Y -= transitionOffset * 300;
            Vector2 texttitalpos = titlePosition + titleoffset;
            float hexyscale = Program.widescreen ? 0.6f : 0.5f;
            Color titleColor = Color.White * fade;
            Color titleColorblack = Color.Black * fade;

            spriteBatch.Begin();
            if (logotexture != null)
            {
                spriteBatch.Draw(logotexture, titlePosition, null, myscreencoloure * fade, 0, Vector2.Zero, hexyscale, SpriteEffects.None, 0);
            }
            drawtitle(texttitalpos, titlePosition, spriteBatch, hexyscale, titleColorblack, titleColor);
            spriteBatch.End();

            // The entries slide in from the left, shrunk when needed so that all of them fit
            // between the menu location and the bottom of the screen.
            Vector2 position = getmenulocation();
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X -= transitionOffset * 512;

            float menuheight = 0;
            foreach (MenuEntry entry in MenuEntries)
                menuheight += entry.GetHeight(this);
            float room = ScreenManager.GraphicsDevice.Viewport.Height - position.Y - 10;
            float menuscale = (menuheight > room && menuheight > 0) ? room / menuheight : 1;
            Matrix menutransform = Matrix.CreateTranslation(-position.X, -position.Y, 0) * Matrix.CreateScale(menuscale) * Matrix.CreateTranslation(position.X, position.Y, 0);
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null, menutransform);

            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];
                bool isSelected = IsActive && (i == selectedEntry);
                menuEntry.Draw(this, position, isSelected, gameTime);
                position.Y += menuEntry.GetHeight(this);
            }

            if (drawaitimer)
            {
                string idletext = ((int)aigametimer).ToString();
                spriteBatch.DrawString(gameFont, idletext, new Vector2(position.X, position.Y + 10), Color.White * fade, 0, Vector2.Zero, .6f, SpriteEffects.None, 0);
            }
            spriteBatch.End();

            // The tip box waits for the storage, since it may show what was saved there.
            if (everythingloaded && !string.IsNullOrEmpty(tipboxtext))
            {
                Vector2 textsize = gameFont.MeasureString(tipboxtext) * .7f;
                float wantedwith = Math.Max(textsize.X, showinghighscore ? 420 : 0) / 400f;
                float wantedhight = showinghighscore ? 2f : Math.Max(1f, (textsize.Y + 40) / 124f);
                drawinfobox(wantedhight, wantedwith, false, tipboxtext);
            }
        }

        /// <summary>
        /// Three 3D pieces turning beside the menu.
        /// </summary>
        void drawpieces()
        {
            if (instancedModel == null)
                return;

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Matrix view = Matrix.CreateLookAt(new Vector3(0, 0, 60), Vector3.Zero, Vector3.Up);
            Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, viewport.AspectRatio, 1, 200);
            float slide = (float)Math.Pow(TransitionPosition, 2) * 40;

            // A column of pieces at the right-hand edge, sliding out with the transition.
            Matrix[] pieces = new Matrix[3];
            for (int i = 0; i < pieces.Length; i++)
            {
                pieces[i] = Matrix.CreateRotationY(modelrotation + i * 2.1f) * Matrix.CreateRotationX(0.4f * i)
                          * Matrix.CreateTranslation(36 + slide, 14 - i * 14, 0);
            }
            instancedModel.DrawInstances(pieces, view, projection);
        }

        #endregion
    }
}
