// Stands in for XNA 4's Microsoft.Xna.Framework.Net enums, event arguments and exceptions
// (NetworkSessionType, NetworkSessionState, NetworkSessionJoinError, SendDataOptions,
// GamerLeft/GameStarted event args, NetworkException, NetworkNotAvailableException,
// NetworkSessionJoinException, NetworkSessionProperties).
using System;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        Local = 0,
        SystemLink = 1,
        PlayerMatch = 2,
        Ranked = 3,
    }

    public enum NetworkSessionState
    {
        Lobby = 1,
        Playing = 2,
        Ended = 3,
    }

    public enum NetworkSessionJoinError
    {
        SessionNotFound = 0,
        SessionNotJoinable = 1,
        SessionFull = 2,
    }

    [Flags]
    public enum SendDataOptions
    {
        InOrder = 2,
        ReliableInOrder = 3,
    }

    public class GamerLeftEventArgs : EventArgs
    {
        internal GamerLeftEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }

        public NetworkGamer Gamer { get; private set; }
    }

    public class GameStartedEventArgs : EventArgs
    {
        internal GameStartedEventArgs()
        {
        }
    }

    // The project only tells these exceptions apart; the stand-ins throw NetworkSessionJoinException alone.
    public class NetworkException : Exception
    {
        internal NetworkException(string message)
            : base(message)
        {
        }
    }

    public class NetworkNotAvailableException : NetworkException
    {
        NetworkNotAvailableException()
            : base("The network is not available.")
        {
        }
    }

    public class NetworkSessionJoinException : NetworkException
    {
        internal NetworkSessionJoinException(string message, NetworkSessionJoinError joinError)
            : base(message)
        {
            JoinError = joinError;
        }

        public NetworkSessionJoinError JoinError { get; private set; }
    }

    // Only named in BeginCreate's and BeginFind's signatures: the project passes null, so it holds nothing.
    public class NetworkSessionProperties
    {
        NetworkSessionProperties()
        {
        }
    }
}
