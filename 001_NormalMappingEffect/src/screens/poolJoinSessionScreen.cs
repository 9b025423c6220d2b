/*
 * Turns a found session collection into one menu entry per session plus Back. Choosing an entry
 * starts an asynchronous join shown by a busy screen. When that finishes, the session is handed to
 * the network session component and the lobby screen replaces this one. Both success and Back
 * dispose the collection; failures at either step push an error screen and leave this menu open.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using HexyTrench;

namespace NormalMappingEffect.screens
{
    /// <summary>
    /// Lists the sessions a find returned, one entry per host, and joins the chosen one.
    /// </summary>
    class poolJoinSessionScreen : MenuScreen
    {
        AvailableNetworkSessionCollection availableSessions;

        public poolJoinSessionScreen(AvailableNetworkSessionCollection availableSessions)
            : base(Resources.FindSessions)
        {
            this.availableSessions = availableSessions;
            foreach (AvailableNetworkSession availableSession in availableSessions)
            {
                // The label is the host gamertag with current and maximum gamer counts, for
                // example "Name (1/2)" if MaxGamers is 2.
                MenuEntry entry = new MenuEntry(availableSession.HostGamertag + " (" + availableSession.CurrentGamerCount + "/" + poolNetworkSessionComponent.MaxGamers + ")");
                // The copy gives each delegate its own session; capturing the loop variable
                // directly could make every entry join the same one.
                AvailableNetworkSession session = availableSession;
                entry.Selected += delegate { joinsession(session); };
                MenuEntries.Add(entry);
            }
            MenuEntry backMenuEntry = new MenuEntry(Resources.Back);
            backMenuEntry.Selected += OnCancel;
            MenuEntries.Add(backMenuEntry);
        }

        void joinsession(AvailableNetworkSession availableSession)
        {
            try
            {
                // BeginJoin returns at once, and the busy screen waits on the result and raises
                // OperationCompleted.
                IAsyncResult asyncResult = NetworkSession.BeginJoin(availableSession, null, null);
                poolNetworkBusyScreen busyScreen = new poolNetworkBusyScreen(asyncResult);
                busyScreen.OperationCompleted += JoinSessionOperationCompleted;
                ScreenManager.AddScreen(busyScreen, ControllingPlayer);
            }
            catch (Exception exception)
            {
                ScreenManager.AddScreen(new poolNetworkErrorScreen(exception), ControllingPlayer);
            }
        }

        void JoinSessionOperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            try
            {
                // EndJoin throws if the join failed, which sends control to the error screen
                // below.
                NetworkSession networkSession = NetworkSession.EndJoin(e.AsyncResult);
                // The session is registered before the lobby is pushed, and the collection is
                // disposed only after a join has succeeded.
                poolNetworkSessionComponent.poolCreate(ScreenManager, networkSession);
                availableSessions.Dispose();
                ExitScreen();
                ScreenManager.AddScreen(new poolliveLobbyScreen(networkSession), ControllingPlayer);
            }
            catch (Exception exception)
            {
                ScreenManager.AddScreen(new poolNetworkErrorScreen(exception), ControllingPlayer);
            }
        }

        protected override void OnCancel()
        {
            availableSessions.Dispose();
            ExitScreen();
        }
    }
}
