#region Using Statements
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// The loading screen coordinates transitions between the menu system and the game itself.
    /// All the existing screens are told to transition off; the loading screen comes on at the
    /// same time and watches them. When only it is left, it adds the next screens, which may
    /// take a long time to load their data; meanwhile it shows a background, a spinning block
    /// and a tip.
    /// </summary>
    public class LoadingScreen : GameScreen
    {
        #region Fields

        public bool loadingIsSlow;
        public bool otherScreensAreGone;

        public GameScreen[] screensToLoad;

        /// <summary>
        /// A worker a loading screen may run while the next screens load. The graphics device
        /// of MonoGame's OpenGL build belongs to the main thread, so this screen starts none
        /// itself.
        /// </summary>
        public Thread backgroundThread;
        public EventWaitHandle backgroundThreadExit;
        public GameTime loadStartTime;

        public ContentManager content;
        public string tip = "";
        public Texture2D backgroundtexture;
        public Texture2D spiningblocktexture;
        public float spinningblockscale = 0.5f;
        public float spinngingblockspeed = 2f;
        public Color spinningcolor = Color.White;
        float spinamount;

        #endregion

        #region Initialization

        public LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,
                             GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;
            ScreenManager = screenManager;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);

            getnewtip();
        }

        /// <summary>
        /// Activates the loading screen: every current screen is told to exit first.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Create and activate the loading screen.
            LoadingScreen loadingScreen = new LoadingScreen(screenManager,
                                                            loadingIsSlow,
                                                            screensToLoad);

            screenManager.AddScreen(loadingScreen);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            getbackgroundtexture(content);
        }

        public override void UnloadContent()
        {
            if (content != null)
                content.Unload();
        }

        /// <summary>
        /// Picks the tip shown while loading; a game supplies its own tips.
        /// </summary>
        public virtual void getnewtip()
        {
            tip = "";
        }

        /// <summary>
        /// Loads the background and the spinning block.
        /// </summary>
        public virtual void getbackgroundtexture(ContentManager content)
        {
            backgroundtexture = content.Load<Texture2D>("textures\\hexyloadingscreen");
            spiningblocktexture = content.Load<Texture2D>("textures\\loadingspin");
        }

        /// <summary>
        /// Whether the background, spinner and tip are drawn: only for slow loads.
        /// </summary>
        public virtual bool drawmessage()
        {
            return loadingIsSlow;
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Once the previous screens have gone, adds the screens that are being loaded.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            spinamount += spinngingblockspeed * (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (otherScreensAreGone)
            {
                if (backgroundThread != null)
                {
                    loadStartTime = gameTime;
                    backgroundThread.Start();
                }

                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }

                if (backgroundThread != null)
                {
                    backgroundThreadExit.Set();
                    backgroundThread.Join();
                }

                // Once the load has finished, ResetElapsedTime tells the game that a long
                // frame just happened, so it does not try to catch up.
                ScreenManager.Game.ResetElapsedTime();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // When this is the only screen left and fully on, the others have gone; the next
            // Update performs the load, after this frame has shown the loading screen alone.
            if ((ScreenState == ScreenState.Active) &&
                (ScreenManager.GetScreens().Length == 1))
            {
                otherScreensAreGone = true;
            }

            if (!drawmessage())
                return;

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            float fade = TransitionAlpha / 255f;

            spriteBatch.Begin();

            if (backgroundtexture != null)
            {
                spriteBatch.Draw(backgroundtexture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White * fade);
            }

            // The spinning block sits in the bottom right corner, inside the title safe area.
            Vector2 spinnerposition = new Vector2(viewport.Width * 0.9f, viewport.Height * 0.85f);
            if (spiningblocktexture != null)
            {
                Vector2 origin = new Vector2(spiningblocktexture.Width / 2f, spiningblocktexture.Height / 2f);
                spriteBatch.Draw(spiningblocktexture, spinnerposition, null, spinningcolor * fade, spinamount, origin, spinningblockscale, SpriteEffects.None, 0);
            }

            const string message = "Loading...";
            Vector2 textSize = font.MeasureString(message) * 0.8f;
            Vector2 textPosition = spinnerposition - new Vector2(textSize.X + 60, textSize.Y / 2);
            spriteBatch.DrawString(font, message, textPosition + new Vector2(2, 2), Color.Black * fade, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, message, textPosition, Color.White * fade, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);

            if (!string.IsNullOrEmpty(tip))
            {
                Vector2 tipSize = font.MeasureString(tip) * 0.6f;
                Vector2 tipPosition = new Vector2((viewport.Width - tipSize.X) / 2, viewport.Height * 0.72f);
                spriteBatch.DrawString(font, tip, tipPosition + new Vector2(2, 2), Color.Black * fade, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, tip, tipPosition, Color.White * fade, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
            }

            spriteBatch.End();
        }

        #endregion
    }
}
