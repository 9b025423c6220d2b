using System;
using Microsoft.Xna.Framework.Net;

namespace HexyTrench
{
    /// <summary>
    /// The local lobby in front of Grunt Assault. Once everyone is ready, two or more real
    /// players choose versus (Accept) or co-op (Cancel); one player plays versus on his own.
    /// </summary>
    public class gruntassultlobby : locallobby
    {
        public gruntassultlobby(NetworkSession networkSession)
            : base(networkSession)
        {
        }

        public override void ConfirmreadyBoxAccepted(object sender, EventArgs e)
        {
            assignplayerteamscoloures();
            if (numberofrealplayer > 1)
            {
                MessageBoxScreen versusorcoop = new MessageBoxScreen(Resources.verseco, false);
                versusorcoop.Accepted += confirmvs;
                versusorcoop.Cancelled += Confirmcoop;
                ScreenManager.AddScreen(versusorcoop);
            }
            else
            {
                Program.currentgameinfostorage.gruntassultvs = true;
                loadscreen();
            }
        }

        public void confirmvs(object sender, EventArgs e)
        {
            Program.currentgameinfostorage.gruntassultvs = true;
            loadscreen();
        }

        public void Confirmcoop(object sender, EventArgs e)
        {
            Program.currentgameinfostorage.gruntassultvs = false;
            loadscreen();
        }

        /// <summary>
        /// Goes through the loading screen to the game.
        /// </summary>
        public virtual void loadscreen()
        {
            LoadingScreen.Load(ScreenManager, true, new GruntassultScreen());
        }
    }
}
