#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// The screen manager is a component which manages one or more GameScreen instances. It
    /// keeps a stack of screens, calls their Update and Draw methods, and routes input to the
    /// topmost active screen. It also holds what the screens share: sprite batch, menu font,
    /// basic effect, the menu sounds and the message-box art.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region Fields

        public List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        InputState input = new InputState();

        public SpriteBatch spriteBatch;
        public SpriteFont font;
        Texture2D blankTexture;
        public BasicEffect basicEffect;

        public AudioEngine audioEngine;
        public WaveBank waveBank;
        public SoundBank soundBank;

        /// <summary>
        /// Asset names of the message box's background and fill textures.
        /// </summary>
        public string messageboxbackground = "textures\\newiconbackground";
        public string messageboxfill = "textures\\newtickbox";

        /// <summary>
        /// True while a save runs, so storage checks leave the game alone meanwhile.
        /// </summary>
        public bool issaving;

        bool isInitialized;

        #endregion

        #region Properties

        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        public SpriteFont Font
        {
            get { return font; }
        }

        #endregion

        #region Initialization

        public ScreenManager(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            isInitialized = true;
        }

        protected override void LoadContent()
        {
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            loadfont(content);
            blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            blankTexture.SetData(new Color[] { Color.White });
            basicEffect = new BasicEffect(GraphicsDevice);

            audioEngine = new AudioEngine("Content\\sounds\\jigsounds.xgs");
            waveBank = new WaveBank(audioEngine, "Content\\sounds\\jigWave Bank.xwb");
            soundBank = new SoundBank(audioEngine, "Content\\sounds\\jigSound Bank.xsb");

            // Tell each of the screens to load their content.
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }

        /// <summary>
        /// Loads the menu font; a game may use its own.
        /// </summary>
        public virtual void loadfont(ContentManager content)
        {
            font = content.Load<SpriteFont>("Fonts\\mainfonthuge");
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Lets each screen run its logic; only the topmost active screen gets the input.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            input.Update();
            if (audioEngine != null && !audioEngine.IsDisposed)
            {
                audioEngine.Update();
            }

            // Copy the list, so adding or removing screens during the loop is safe.
            screensToUpdate.Clear();

            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // The first active screen gets the input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        otherScreenHasFocus = true;
                    }

                    // An active screen that is not a popup covers the ones below it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens.ToArray())
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }

        #endregion

        #region Public Methods

        public void AddScreen(GameScreen screen)
        {
            AddScreen(screen, null);
        }

        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);
        }

        /// <summary>
        /// Removes a screen at once; ExitScreen lets it transition off first.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        /// <summary>
        /// A copy of the screen list, so screens can be walked while others are added or removed.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// Draws a translucent black fullscreen sprite, to darken the screens behind popups.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();

            spriteBatch.Draw(blankTexture,
                             new Rectangle(0, 0, viewport.Width, viewport.Height),
                             Color.Black * (alpha / 255f));

            spriteBatch.End();
        }

        /// <summary>
        /// Loads the game through the game's loading screen; a game names its own.
        /// </summary>
        public virtual void hexyloadgame(bool isslowloading, GameScreen messageboxscreen)
        {
            LoadingScreen.Load(this, isslowloading, messageboxscreen);
        }

        /// <summary>
        /// Brings back the main menu, with an optional message box over it; a game names its own
        /// menu.
        /// </summary>
        public virtual void loadmainmenu(bool isslowloading, MessageBoxScreen messageboxscreen)
        {
            LoadingScreen.Load(this, isslowloading, new MainMenuScreen(), messageboxscreen);
        }

        /// <summary>
        /// Saves the game's settings; a game that keeps settings saves them here.
        /// </summary>
        public virtual void savesettings(bool hideoverlap)
        {
        }

        #endregion
    }
}
