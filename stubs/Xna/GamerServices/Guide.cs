// Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.Guide (the console's system guide).
// No guide is ever shown: calls complete at once. The title stays a trial (unpaid) unless a test
// itself sets SimulateTrialMode to false; ShowMarketplace buys nothing.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        static bool simulateTrialMode = true;

        public static bool IsTrialMode
        {
            get { return simulateTrialMode; }
        }

        public static bool SimulateTrialMode
        {
            get { return simulateTrialMode; }
            set { simulateTrialMode = value; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        // Signs in the next local profile that is not signed in yet.
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            for (int i = 0; i < 4; i++)
            {
                if (Gamer.SignedInGamers[(PlayerIndex)i] == null)
                {
                    Gamer.SignedInGamers.SignIn((PlayerIndex)i);
                    return;
                }
            }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }
}
