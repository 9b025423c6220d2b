/*
 * Screen manager that routes game loads through hexyloadingscreen.hexyLoad and main-menu loads
 * through LoadingScreen.Load with a new Jigmainmenu and the given message box screen.
 */
using HexyTrench;
using Microsoft.Xna.Framework;

namespace ExtreameJigsawMadness.jigscreens
{
    class JigScreenManager : ScreenManager
    {
        public JigScreenManager(Game game)
            : base(game)
        {

        }
        public override void hexyloadgame(bool isslowloading, GameScreen messageboxscreen)
        {
            hexyloadingscreen.hexyLoad(this, isslowloading, messageboxscreen);
        }
        public override void loadmainmenu(bool isslowloading, MessageBoxScreen messageboxscreen)
        {
            LoadingScreen.Load(this, isslowloading, new Jigmainmenu(), messageboxscreen);
        }
    }
}
