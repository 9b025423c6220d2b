#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using HexyTrench;
#endregion

namespace ExtreameJigsawMadness.jigscreens
{
    /// <summary>
    /// The loading screen coordinates transitions between the menu system and the
    /// game itself. Normally one screen will transition off at the same time as
    /// the next screen is transitioning on, but for larger transitions that can
    /// take a longer time to load their data, we want the menu system to be entirely
    /// gone before we start loading the game. This is done as follows:
    /// 
    /// - Tell all the existing screens to transition off.
    /// - Activate a loading screen, which will transition on at the same time.
    /// - The loading screen watches the state of the previous screens.
    /// - When it sees they have finished transitioning off, it activates the real
    ///   next screen, which may take a long time to load its data. The loading
    ///   screen will be the only thing displayed while this load is taking place.
    /// </summary>
    public class hexyloadingscreen : LoadingScreen
    {
        #region Initialization

        #region new stuff
        /// <summary>
        /// Every current screen is told to exit before the loading screen is added, so the loading
        /// screen is not exited along with them.
        /// </summary>
        public static void hexyLoad(ScreenManager screenManager, bool loadingIsSlow,
                                            params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Create and activate the loading screen.
            hexyloadingscreen loadingScreen = new hexyloadingscreen(screenManager,
                                                      loadingIsSlow, screensToLoad);

            screenManager.AddScreen(loadingScreen);
        }
#endregion


        public hexyloadingscreen(ScreenManager screenManager, bool loadingIsSlow, GameScreen[] screensToLoad)
            : base(screenManager, loadingIsSlow, screensToLoad)
        {


        }


        public override void  LoadContent()
        {
 	        // These values are set before base.LoadContent so the base loading screen uses them
 	        // when it sets up.
 	        spinningblockscale = 0.11f;
            spinningcolor = Color.Turquoise;
            spinngingblockspeed = 2.6f ;
            
            base.LoadContent();
        }


        public override void getbackgroundtexture(ContentManager content)
        {
            backgroundtexture = content.Load<Texture2D>("textures\\hexyloadingscreen");
            spiningblocktexture = content.Load<Texture2D>("textures\\loadingspin");
        }
        #endregion
        
    }
}
