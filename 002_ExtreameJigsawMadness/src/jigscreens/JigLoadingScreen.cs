/*
 * Customises the shared loading screen with this game's background, spinner texture, spinner
 * colour, scale and speed, and tips. jigLoad tells every current screen to exit, then adds a new
 * JigLoadingScreen carrying the screens to load, and the base loading screen takes over from
 * there.
 */
using System;
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ExtreameJigsawMadness.jigscreens
{
    public class JigLoadingScreen:LoadingScreen
    {
        /// <summary>
        /// Exiting screens are only told to transition off here; the loading screen itself is added
        /// afterwards, so it arrives on top.
        /// </summary>
        public static void jigLoad(ScreenManager screenManager, bool loadingIsSlow, params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Create and activate the loading screen.
            JigLoadingScreen loadingScreen = new JigLoadingScreen(screenManager, loadingIsSlow, screensToLoad);

            screenManager.AddScreen(loadingScreen);
        }
        /// <summary>
        /// Tips come from jigProgram's tip source rather than the base screen's own.
        /// </summary>
        public override void getnewtip()
        {
            tip = jigProgram.jiggetnewtip();
        }
        public JigLoadingScreen(ScreenManager screenManager,bool loadingIsSlow,GameScreen[] screensToLoad):base(screenManager,loadingIsSlow,screensToLoad)
        {
            
        }
        public override void LoadContent()
        {
            // Spinner settings are assigned before base.LoadContent, while the transition times
            // are set after it.
            spinningblockscale = 0.11f;
            spinningcolor = Color.Turquoise;
            spinngingblockspeed = 2.6f;
            base.LoadContent();
            
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            // A 10 second transition off, against 1 second on.
            TransitionOffTime = TimeSpan.FromSeconds(10.0);
            
        }
        public override void getbackgroundtexture(ContentManager content)
        {
            // Both textures load from paths under the content root.
            backgroundtexture = content.Load<Texture2D>(@"interface\jigloadingscreen");
            spiningblocktexture = content.Load<Texture2D>(@"textures\loadingspin");
        }
    }
}
