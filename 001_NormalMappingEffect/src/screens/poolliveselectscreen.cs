/*
 * Reuses the game-type options menu for a network match. Start copies the chosen levels into the
 * shared game info, marks the match as neither AI nor tournament, and begins creating a session
 * for the gamers picked for menupauser. A busy screen waits for the create and passes its
 * completion to createcompleted when that is set; if the create cannot begin, an error screen is
 * shown.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using HexyTrench;

namespace NormalMappingEffect.screens
{
    /// <summary>
    /// The gameplay options for a network match. Start keeps the options in the game info and
    /// creates the session; createcompleted is told when the create has finished.
    /// </summary>
    public class poolliveselectscreen : poolgametypeselectscreen
    {
        public NetworkSessionType sessionType;
        /// <summary>
        /// When left null, nothing learns that the create finished.
        /// </summary>
        public EventHandler<OperationCompletedEventArgs> createcompleted;

        public poolliveselectscreen()
        {
            menuTitle = "Session Options";
        }

        public override void startgameMenuEntrySelected(object sender, EventArgs e)
        {
            poolgameinfostorage gameinfo = (poolgameinfostorage)Program.currentgameinfostorage;
            gameinfo.trajectorylevel = trajectorylevel;
            gameinfo.calledshots = calledshotlevel;
            gameinfo.gametype = gametypelevel;
            gameinfo.balltype = balltypelevel;
            gameinfo.controltype = controltypelevel;
            gameinfo.poolaigame = false;
            gameinfo.torny = false;
            gameinfo.foullevel = foullevel;
            gameinfo.inhandrange = ballinhandposlevel;
            // Example: twoshotscarrylevel 0 with foullevel 1 gives true; foullevel 0 or 3, or any
            // other twoshotscarrylevel, gives false.
            gameinfo.twoshotscarry = twoshotscarrylevel == 0 && foullevel != 0 && foullevel != 3;
            try
            {
                IEnumerable<SignedInGamer> localGamers = poolCreateOrFindSessionScreen.ChooseGamers(sessionType, menupauser);
                // Creates the session with MaxGamers slots and no private slots.
                IAsyncResult asyncResult = NetworkSession.BeginCreate(sessionType, localGamers,
                    poolNetworkSessionComponent.MaxGamers, 0, null, null, null);
                poolNetworkBusyScreen busyScreen = new poolNetworkBusyScreen(asyncResult);
                if (createcompleted != null)
                {
                    busyScreen.OperationCompleted += createcompleted;
                }
                // The options screen leaves before the busy screen is added, so on a create
                // failure the player goes back to the screens below it.
                ExitScreen();
                ScreenManager.AddScreen(busyScreen, menupauser);
            }
            catch (Exception exception)
            {
                // This catch only covers failures while starting; failures at the end of the
                // create reach createcompleted.
                ScreenManager.AddScreen(new poolNetworkErrorScreen(exception), menupauser);
            }
        }
    }
}
