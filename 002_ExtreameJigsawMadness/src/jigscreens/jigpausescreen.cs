/*
 * Pause menu that overrides three item handlers. The HUD item closes the pause screen and opens a
 * HUD mover screen carrying the pauser and the gruntassult flag. The controls item opens a help
 * screen chosen by that flag, and confirming quit loads the main menu.
 */
using System;
using HexyTrench;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ExtreameJigsawMadness.jigscreens
{
    class jigpausescreen:PauseMenuScreen
    {

        public jigpausescreen(NetworkSession networkSession)
            : base(networkSession)
        {
            
        }
        public override void hudmentselected(object sender, EventArgs e)
        {
            // The pause screen begins exiting before the HUD mover screen is added.
            ExitScreen();
            jighudmoverscreen globenuscreen = new jighudmoverscreen(null);
            globenuscreen.pauser = menupauser;
            globenuscreen.gruntassult = gruntassult;
            ScreenManager.AddScreen(globenuscreen);
        }
        public override void contolmentselected(object sender, EventArgs e)
        {

            // The gruntassult flag picks which help screen is shown; the pause screen stays open
            // under it.
            if (!gruntassult)
            {
                jighelpscreen contolscreen = new jighelpscreen();
            ScreenManager.AddScreen(contolscreen);
            }
            else
            {
                gruntassulthelpscreen contolscreen = new gruntassulthelpscreen();
                ScreenManager.AddScreen(contolscreen);
            }

        }
        public override void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
            // Slow loading with no message box.
            ScreenManager.loadmainmenu(true,null);
           
        }
        
     
        
    }
}
