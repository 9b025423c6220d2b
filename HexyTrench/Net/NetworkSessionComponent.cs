#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// Game component that keeps the network session of a match alive: it updates the session
    /// every frame and, when the session ends or fails, leaves it and takes the player back out of
    /// the session's screens. A game adds it (and the NetworkSession service) once the session is
    /// created or joined, and registers a subclass to choose its own screens and messages.
    /// </summary>
    public class NetworkSessionComponent : GameComponent
    {
        #region Fields

        public ScreenManager screenManager;
        public NetworkSession networkSession;

        /// <summary>
        /// Why the session ended, shown once it has been left; null or empty shows nothing.
        /// </summary>
        public string sessionEndMessage;

        #endregion

        #region Initialization

        public NetworkSessionComponent(ScreenManager screenManager, NetworkSession networkSession)
            : base(screenManager.Game)
        {
            this.screenManager = screenManager;
            this.networkSession = networkSession;
        }

        #endregion

        #region Update

        /// <summary>
        /// Updates the session. A session that has ended under this machine (its host left or
        /// removed it) is left through kickedfromSession; one whose update fails is left with a
        /// network error message.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (networkSession == null)
                return;

            try
            {
                networkSession.Update();

                if (networkSession != null &&
                    networkSession.SessionState == NetworkSessionState.Ended)
                {
                    kickedfromSession(screenManager);
                }
            }
            catch (Exception)
            {
                if (networkSession != null)
                {
                    sessionEndMessage = Resources.ErrorNetwork;
                    LeaveSession();
                }
            }
        }

        #endregion

        #region Leaving

        /// <summary>
        /// This machine is no longer in the session: leave it and say so.
        /// </summary>
        public virtual void kickedfromSession(ScreenManager screenManager)
        {
            MessageBoxScreen kickedmessage = new MessageBoxScreen(Resources.kicked, false);
            kickedmessage.showbuttions = false;

            LeaveSession();

            screenManager.AddScreen(kickedmessage);
        }

        /// <summary>
        /// Removes this component and the NetworkSession service, disposes the session, and
        /// returns to the main menu: the one on the screen stack if there is one (every screen
        /// above it exits), otherwise a new one. sessionEndMessage, if set, is shown over it.
        /// </summary>
        public virtual void LeaveSession()
        {
            Game.Components.Remove(this);

            Game.Services.RemoveService(typeof(NetworkSession));

            networkSession.Dispose();
            networkSession = null;

            MessageBoxScreen message = null;
            if (!string.IsNullOrEmpty(sessionEndMessage))
            {
                message = new MessageBoxScreen(sessionEndMessage, false);
                message.showbuttions = false;
            }

            GameScreen[] screens = screenManager.GetScreens();
            for (int i = 0; i < screens.Length; i++)
            {
                if (screens[i] is MainMenuScreen)
                {
                    for (int j = i + 1; j < screens.Length; j++)
                    {
                        screens[j].ExitScreen();
                    }

                    if (message != null)
                    {
                        screenManager.AddScreen(message);
                    }
                    return;
                }
            }

            screenManager.loadmainmenu(false, message);
        }

        /// <summary>
        /// Leaves the game's network session, if it has one, without touching the screens: for a
        /// caller that is about to put up its own next screen.
        /// </summary>
        public static void quitSession(ScreenManager screenManager)
        {
            NetworkSessionComponent self = FindSessionComponent(screenManager.Game);

            if (self != null)
            {
                self.Game.Components.Remove(self);

                self.Game.Services.RemoveService(typeof(NetworkSession));

                self.networkSession.Dispose();
                self.networkSession = null;
            }
        }

        /// <summary>
        /// The game's session component, or null when it is not in a network session.
        /// </summary>
        public static NetworkSessionComponent FindSessionComponent(Game game)
        {
            return game.Components.OfType<NetworkSessionComponent>().FirstOrDefault();
        }

        #endregion
    }
}
