/*
 * Shows a network failure as a pool-style message box. The constructor turns the exception into
 * display text through a static method, because the text must exist before the base constructor
 * runs. GetErrorMessage tests the exception type in order, and the first match decides the text.
 * Any exception that matches none of the tests falls through to a generic unknown-error message.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using HexyTrench;

namespace NormalMappingEffect.screens
{
    /// <summary>
    /// The screen which gets displayed when we have a network error.
    /// </summary>
    class poolNetworkErrorScreen : poolmessageboxscreen
    {
        public poolNetworkErrorScreen(Exception exception)
            : base(GetErrorMessage(exception))
        {
        }
        /// <summary>
        /// Converts a network or gamer exception into an error message suitable for display onscreen.
        /// </summary>
        static string GetErrorMessage(Exception exception)
        {
            if (exception is GamerPrivilegeException)
            {
                // A privilege failure while the game runs in trial mode gets its own short text
                // instead of the privilege message.
                if (Guide.IsTrialMode)
                {
                    return "trial mode";
                }
                else
                {
                    return Resources.ErrorGamerPrivilege;
                }
            }
            else if (exception is NetworkSessionJoinException)
            {
                // A join error other than the three listed leaves the switch and falls through to
                // the generic unknown-error message at the end.
                switch (((NetworkSessionJoinException)exception).JoinError)
                {
                    case NetworkSessionJoinError.SessionFull:
                        return Resources.ErrorSessionFull;

                    case NetworkSessionJoinError.SessionNotFound:
                        return Resources.ErrorSessionNotFound;

                    case NetworkSessionJoinError.SessionNotJoinable:
                        return Resources.ErrorSessionNotJoinable;
                }
            }
            else if (exception is NetworkNotAvailableException)
            {
                return "Networking is not available.";
            }
            else if (exception is NetworkException)
            {
                return Resources.ErrorNetwork;
            }

            return "An unknown network error occurred.";
        }
    }
}
