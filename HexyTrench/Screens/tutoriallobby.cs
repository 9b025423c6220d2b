#region Using Statements
using System;
using Microsoft.Xna.Framework.Net;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// The lobby in front of the tutorial: the local lobby, whose ready box starts the tutorial.
    /// </summary>
    public class tutoriallobby : locallobby
    {
        public tutoriallobby(NetworkSession networkSession)
            : base(networkSession)
        {
        }

        public override void setdefaultvalues()
        {
            base.setdefaultvalues();
            titalstring = Resources.tutiorallobby;
        }

        public override void ConfirmreadyBoxAccepted(object sender, EventArgs e)
        {
            ConfirmaiMessageBoxAccepted(sender, e);
        }

        /// <summary>
        /// The players are confirmed: their teams go into the game info and the tutorial loads.
        /// </summary>
        public virtual void ConfirmaiMessageBoxAccepted(object sender, EventArgs e)
        {
            assignplayerteamscoloures();
            ScreenManager.hexyloadgame(true, new tutorialscreen(networkSession));
        }
    }
}
