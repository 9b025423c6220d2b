/*
 * Loading screen for grunt assault levels, with its own background, spinner settings and tip
 * source. The static GruntassultLoad exits every current screen and then adds a new instance that
 * loads the given screens.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using HexyTrench;

namespace ExtreameJigsawMadness.jigscreens
{
	public class Gruntassultloadingscreen : LoadingScreen
	{
		/// <summary>
		/// Call this instead of constructing the screen, so the old screens are told to exit before
		/// loading starts.
		/// </summary>
		public static void  GruntassultLoad(ScreenManager screenManager, bool loadingIsSlow, params GameScreen[] screensToLoad)
		{
			// Tell all the current screens to transition off.
			foreach (GameScreen screen in screenManager.GetScreens())
			{
				screen.ExitScreen();
			}
			
			// Create and activate the loading screen.
			Gruntassultloadingscreen loadingScreen = new Gruntassultloadingscreen(screenManager, loadingIsSlow, screensToLoad);
			screenManager.AddScreen(loadingScreen);
		}

        public override void getnewtip()
        {
            // Tips come from jigProgram rather than the base loading screen.
            tip = jigProgram.gruntassultgetnewtip();

           
        }
		public Gruntassultloadingscreen(ScreenManager screenManager, bool loadingIsSlow, GameScreen[] screensToLoad) :base(screenManager, loadingIsSlow, screensToLoad)
		{
		}

        public override void LoadContent()
        {
           // These fields are set before base.LoadContent so that the base sees the new spinner
           // scale, colour and speed.
           spinningblockscale = 0.11f;
           spinningcolor = Color.Turquoise;
            spinngingblockspeed = 2.6f;
            base.LoadContent();
        }

        public override void getbackgroundtexture(ContentManager content)
        {
           // Both textures load through the passed ContentManager by asset path.
           backgroundtexture = content.Load<Texture2D>("textures\\gruntassultloadingscreen");
           spiningblocktexture = content.Load<Texture2D>("textures\\loadingspin");


        }
	}
}
