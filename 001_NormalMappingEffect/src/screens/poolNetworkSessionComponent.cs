using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using HexyTrench;

namespace NormalMappingEffect.screens
{
    public class poolNetworkSessionComponent:HexyTrench.NetworkSessionComponent
    {
        public const int MaxGamers = 2;
        public const int MaxLocalGamers = 1;
        public static void strightLeaveSession(ScreenManager screenManager)
        {
            NetworkSessionComponent temp = FindSessionComponent(screenManager.Game);

            if (temp != null)
            {
                temp.LeaveSession();
            }
        }
        public static void quickLeaveSession(ScreenManager screenManager)
        {
            // This cast throws if the registered component is a plain NetworkSessionComponent
            // rather than this subclass.
            poolNetworkSessionComponent temp = (poolNetworkSessionComponent)FindSessionComponent(screenManager.Game);

            if (temp != null)
            {
                temp.bodyquickLeaveSession();
            }
        }
        /// <summary>
        /// Tears down like LeaveSession but never touches the screen stack and shows no end
        /// message; the caller decides what the player sees next.
        /// </summary>
        public virtual void bodyquickLeaveSession()
        {
            // Removing the component and the service before disposing means nothing looks up a
            // disposed session; networkSession is nulled so later use fails at once.
            Game.Components.Remove(this);

            // Clear the NetworkSession service.
            Game.Services.RemoveService(typeof(NetworkSession));

            // Dispose the network session.
            networkSession.Dispose();
            networkSession = null;
        }
        public override void kickedfromSession(ScreenManager screenManager)
        {
            // With buttons hidden the notice only informs the player. Leaving runs first, so the
            // notice is added after the stack is unwound.
            poolmessageboxscreen confirmLeaveSession = new poolmessageboxscreen(HexyTrench.Resources.kicked, false);
            confirmLeaveSession.showbuttions = false;
            NetworkSessionComponent temp = NetworkSessionComponent.FindSessionComponent(screenManager.Game);
            if (temp != null)
            {
                temp.LeaveSession();
            }

            screenManager.AddScreen(confirmLeaveSession) ;
        }
        public static void poolLeaveSession(ScreenManager screenManager)
        {
            // Unlike the other leave helpers this takes the first matching component found in the
            // list and reads networkSession with no null check, so it expects an active session
            // component.
            foreach (IGameComponent component in screenManager.Game.Components)
            {
                if (component is NetworkSessionComponent)
                {
                    NetworkSessionComponent self = (NetworkSessionComponent)component;

                    // Show a message box confirming the user wants to end the session.
                    string message;

                    // The host is warned that leaving ends the session for both players; a client
                    // only leaves.
                    if (self.networkSession.IsHost)
                    {
                        message = HexyTrench.Resources.ConfirmEndSession;
                    }
                    else
                    {
                        message = HexyTrench.Resources.ConfirmLeaveSession;
                    }
                    poolmessageboxscreen confirmLeaveSession = new poolmessageboxscreen(message);

                    confirmLeaveSession.Accepted += delegate
                    {
                        // If the user agreed to that message box, then tell
                        // the session component to leave the network session.
                        self.LeaveSession();
                    };

                    screenManager.AddScreen(confirmLeaveSession);
                    // Stop after the first session component so only one confirmation box is
                    // shown.
                    break;
                }
            }
        }
        public static void LeaveSession(ScreenManager screenManager,PlayerIndex playerIndex)
        {
            {
                NetworkSessionComponent self = FindSessionComponent(screenManager.Game);

                if (self != null)
                {
                    // Show a message box confirming the user wants to end the session.
                    string message;

                    if (self.networkSession.IsHost)
                    {
                        message = HexyTrench.Resources.ConfirmEndSession;
                    }
                    else
                    {
                        message = HexyTrench.Resources.ConfirmLeaveSession;
                    }
                    poolmessageboxscreen confirmLeaveSession = new poolmessageboxscreen(message);

                    confirmLeaveSession.Accepted += delegate
                    {
                        // If the user agreed to that message box, then tell
                        // the session component to leave the network session.
                        self.LeaveSession();
                    };

                    // The box is tied to this player index so only that controller can accept it.
                    screenManager.AddScreen(confirmLeaveSession,playerIndex);
                }
            }
        }
        public poolNetworkSessionComponent(ScreenManager screenManager,NetworkSession networkSession):base(screenManager, networkSession)
        {
        }
        public static void poolCreate(ScreenManager screenManager, NetworkSession networkSession)
        {
            Game game = screenManager.Game;

            // Register the service before adding the component so the session is available as a
            // service by the time the component starts updating.
            game.Services.AddService(typeof(NetworkSession), networkSession);

            game.Components.Add(new poolNetworkSessionComponent(screenManager, networkSession));
        }
        public override void LeaveSession()
        {
            // Remove the session component from the game.
            Game.Components.Remove(this);

            // Clear the NetworkSession service.
            Game.Services.RemoveService(typeof(NetworkSession));

            // Dispose the network session.
            networkSession.Dispose();
            networkSession = null;

            // The end message is built before the stack is unwound but shown only after the
            // gameplay screens exit, so it lands on top of the session screen and is not removed
            // with them.
            poolmessageboxscreen message;
            if (!string.IsNullOrEmpty(sessionEndMessage))
            {
                // If we have a disconnect message to show the user, create a
                // message box to display it.
                message = new poolmessageboxscreen(sessionEndMessage);
                message.showbuttions = false;
            }
            else
            {
                message = null;
            }

            // Remove any gameplay screens from the screen manager.
            GameScreen[] screens = screenManager.GetScreens();

            // The stack is walked from the bottom, so the first session screen found is the lowest
            // one; every screen above it is exited, and the screen itself stays as the point to
            // return to.
            for (int i = 0; i < screens.Length; i++)
            {
                if (screens[i] is poolCreateOrFindSessionScreen)
                {
                    // Once we've found the session screen in the stack,
                    // we have removed all the gameplay screens. This then
                    // leaves us at the right point to show the disconnect
                    // message.

                    for (int j = i + 1; j < screens.Length; j++)
                    {
                    	screens[j].ExitScreen();
                    }
                    
                    // If we made a disconnect message, show it now.
                    if (message != null)
                    {
                       screenManager.AddScreen(message);
                    }

                    return;
                }
            }
            // Reached only when no poolCreateOrFindSessionScreen is on the stack: the cast assumes
            // the stored game info is a poolgameinfostorage, and the flag switches the next rack
            // to play against the computer.
            poolgameinfostorage currentgameinfostorage = (poolgameinfostorage)(HexyTrench.Program.currentgameinfostorage);
            currentgameinfostorage.poolaigame = true;
            // Rack up before adding the session screen so the current pool screen is reset for the
            // computer game while the new screen opens above it.
            NormalMappingEffectGame.currentpoolscreen.rackup();
            // No session screen was found, so start a game against the
            // computer and show a new session screen.
            screenManager.AddScreen( new poolCreateOrFindSessionScreen(NetworkSessionType.SystemLink));
        }
    }
}
