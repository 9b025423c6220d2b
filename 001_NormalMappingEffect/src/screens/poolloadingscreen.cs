using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using HexyTrench;

namespace NormalMappingEffect.screens
{
 	/// <summary>
 	/// Loading screen for pool. It runs the load once, then lingers at the end of the screen list
 	/// to fade out.
 	/// </summary>
 	class poolloadingscreen : LoadingScreen
	{
        bool firsttimeround;
        public override bool drawmessage()
        {
            return true;
        }
		/// <summary>
		/// Every current screen is told to exit first. The load in Update waits until
		/// otherScreensAreGone.
		/// </summary>
		public static  void poolLoad(ScreenManager screenManager, bool loadingIsSlow,
                                    params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Create and activate the loading screen.
            poolloadingscreen loadingScreen = new poolloadingscreen(screenManager,
                                                              loadingIsSlow,
                                                              screensToLoad);

            screenManager.AddScreen(loadingScreen);
        }

     public override void getnewtip()
        {
            tip = "";
        }
     /// <summary>
     /// This repeats the usual transition handling, then performs the load a single time.
     /// </summary>
     public override  void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                    bool coveredByOtherScreen)
     {
        
         this.otherScreenHasFocus = otherScreenHasFocus;

         // If we are the only active screen, that means all the previous screens
         // must have finished transitioning off.

         if (isExiting)
         {
             screenState = ScreenState.TransitionOff;

             // UpdateTransition returns false once the fade is complete. Only then is the screen
             // removed for good.
             if (!UpdateTransition(gameTime, transitionOffTime, 1))
             {
                 // When the transition finishes, remove the loading screen.
                 ScreenManager.RemoveScreen(this);
             }
         }
         else if (coveredByOtherScreen)
         {
             if (UpdateTransition(gameTime, transitionOffTime, 1))
             {
                 // Still busy transitioning.
                 screenState = ScreenState.TransitionOff;
             }
             else
             {
                 // Transition finished!
                 screenState = ScreenState.Hidden;
             }
         }
         else
         {
             // Otherwise the screen should transition on and become active.
             if (UpdateTransition(gameTime, transitionOnTime, -1))
             {
                 // Still busy transitioning.
                 screenState = ScreenState.TransitionOn;
             }
             else
             {
                 // Transition finished!
                 screenState = ScreenState.Active;
             }
         }

         // firsttimeround stops this block running again after the screen is re-added to the list
         // below.
         if (!IsExiting && otherScreensAreGone && !firsttimeround)
         {
             if (backgroundThread != null)
             {
                 // This could be a good time to record how long loading took,
                 // so we can display a progress bar on the next load.
                 loadStartTime = gameTime;

                 // Start up the background thread.
                 backgroundThread.Start();
             }

             // Make sure the next draw is a long one, to get rid of whatever
             // loading time we have left over.
             ScreenManager.Game.ResetElapsedTime();
             // Create the screens that we're loading.
             foreach (GameScreen screen in screensToLoad)
             {
                 // Null entries in screensToLoad are skipped.
                 if (screen != null)
                 {
                     ScreenManager.AddScreen(screen);
                 }
             }

             // This is reset again because adding the screens can load content for a long time.
             ScreenManager.Game.ResetElapsedTime();
             // We don't want to see a "slide to exit" transition when
             // switching to the new screen, so tell the screens we are exiting,
             // and remove ourselves from the manager.

             ExitScreen();
             // Removing and then appending straight to the list keeps this screen alive. The
             // exiting branch above can then fade it out and remove it later.
             ScreenManager.RemoveScreen(this);
             ScreenManager.screens.Add(this);// move this screen to the end of the screen list

             if (backgroundThread != null)
             {
                 // Signal the background thread to quit.We can do this now because
                 // the switch to the new level will have completed in the call to
                 // ScreenManager.AddScreens above.
                 backgroundThreadExit.Set();
                 // Join blocks until the background thread has stopped.
                 backgroundThread.Join();
             }
             firsttimeround = true;

         }
     }
        public poolloadingscreen(ScreenManager screenManager, bool loadingIsSlow,
                                 GameScreen[] screensToLoad)
            : base(screenManager, loadingIsSlow, screensToLoad)
        {
            // Both fades take 1 second.
            TransitionOnTime = TimeSpan.FromSeconds(1);
            TransitionOffTime = TimeSpan.FromSeconds(1);
        }
		public override  void LoadContent()
        {
            spinningblockscale = .5f;
            spinningcolor = Color.White;
            spinngingblockspeed = 2.6f;
            base.LoadContent();
            // This is loaded after base.LoadContent, so it replaces any font set there.
            ScreenManager.font = content.Load<SpriteFont>("Fonts\\Poolmenufont");

        }
		public override void getbackgroundtexture(ContentManager content)
        {

            backgroundtexture = content.Load<Texture2D>("poolinterface\\poolloadingscreen");
            spiningblocktexture = content.Load<Texture2D>("poolinterface\\loadingscreen8ball");
        }
	}
}
