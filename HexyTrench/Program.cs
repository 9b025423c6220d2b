#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// The base game: the graphics device, the screen manager and the values every screen
    /// shares (storage, HUD placement, menu colour). A game derives from it and may replace the
    /// gamer services, the screen manager and the invite handling.
    /// </summary>
    public class Program : Game
    {
        #region Fields

        public static GraphicsDeviceManager graphics;

        /// <summary>
        /// The players' storage devices and the choices of the lobby for the next game.
        /// </summary>
        public static gameinfostorage currentgameinfostorage;

        /// <summary>
        /// The name of the storage container the game's files live in.
        /// </summary>
        public static string titlename = "HexyTrench";

        public static bool widescreen = true;
        public static Color menucolour = Color.SkyBlue;
        public static Color[] playercoloures = new Color[] { Color.Red, Color.Blue, Color.Green, Color.Yellow };
        public static PlayerIndex currentplayerindex = PlayerIndex.One;

        /// <summary>
        /// HUD corner and overlap, for widescreen and for normal screens.
        /// </summary>
        public static float hudedgex = 132;
        public static float hudedgey = 74;
        public static float hudoverlap = 80;
        public static float hudedgexnormal = 103;
        public static float hudedgeynormal = 78;
        public static float hudoverlapnormal = 72;
        public static bool adjustinghud;

        public static bool finishedtutoiral;
        public static bool showedhelp;
        public static string poollobbyhelp = "";

        /// <summary>
        /// Set once a storage device has been chosen and the saved settings read.
        /// </summary>
        public static bool gotballrooling;
        public static bool graphicsdevicereset;

        public static BloomComponent gamesbloom;

        public ScreenManager screenManager;

        #endregion

        #region Initialization

        public Program()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            widescreen = true;

            Content.RootDirectory = "Content";

            // The bloom is drawn by the screens that use it, so it starts switched off.
            gamesbloom = new BloomComponent(this);
            Components.Add(gamesbloom);
            gamesbloom.Enabled = false;
            gamesbloom.Visible = false;

            addgamerseveives();
            addscreenmanger();
            setupinvites();
        }

        /// <summary>
        /// Adds the gamer services component, which Guide and the signed-in gamers need.
        /// </summary>
        public virtual void addgamerseveives()
        {
            Components.Add(new GamerServicesComponent(this));
        }

        /// <summary>
        /// Adds the screen manager, starting on the opening splash screen.
        /// </summary>
        public virtual void addscreenmanger()
        {
            screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            screenManager.AddScreen(new openingsplashscreen());
        }

        /// <summary>
        /// Hook for accepting invites into network sessions; the base game takes none.
        /// </summary>
        public virtual void setupinvites()
        {
        }

        #endregion

        #region Storage

        /// <summary>
        /// Opens the named container on a storage device and waits until it is open.
        /// </summary>
        public static StorageContainer OpenContainer(StorageDevice storageDevice, string name)
        {
            IAsyncResult result = storageDevice.BeginOpenContainer(name, null, null);

            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = storageDevice.EndOpenContainer(result);

            result.AsyncWaitHandle.Close();

            return container;
        }

        #endregion

        #region Draw

        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);

            base.Draw(gameTime);
        }

        #endregion
    }
}
