// Stands in for XNA 4's Microsoft.Xna.Framework.Net enums, event arguments and exceptions
// (NetworkSessionType, NetworkSessionState, NetworkSessionEndReason, NetworkSessionJoinError,
// SendDataOptions, GamerJoined/GamerLeft/GameStarted/GameEnded/NetworkSessionEnded event args,
// NetworkException, NetworkNotAvailableException, NetworkSessionJoinException,
// NetworkSessionProperties).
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
        Creating = 0,
        Lobby = 1,
        Playing = 2,
        Ended = 3,
    }

    public enum NetworkSessionEndReason
    {
        ClientSignedOut = 0,
        HostEndedSession = 1,
        RemovedByHost = 2,
        Disconnected = 3,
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
        None = 0,
        Reliable = 1,
        InOrder = 2,
        ReliableInOrder = 3,
        Chat = 4,
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        public GamerJoinedEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }

        public NetworkGamer Gamer { get; private set; }
    }

    public class GamerLeftEventArgs : EventArgs
    {
        public GamerLeftEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }

        public NetworkGamer Gamer { get; private set; }
    }

    public class GameStartedEventArgs : EventArgs
    {
    }

    public class GameEndedEventArgs : EventArgs
    {
    }

    public class NetworkSessionEndedEventArgs : EventArgs
    {
        public NetworkSessionEndedEventArgs(NetworkSessionEndReason endReason)
        {
            EndReason = endReason;
        }

        public NetworkSessionEndReason EndReason { get; private set; }
    }

    public class NetworkException : Exception
    {
        public NetworkException()
            : base("A network error occurred.")
        {
        }

        public NetworkException(string message)
            : base(message)
        {
        }

        public NetworkException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class NetworkNotAvailableException : NetworkException
    {
        public NetworkNotAvailableException()
            : base("The network is not available.")
        {
        }

        public NetworkNotAvailableException(string message)
            : base(message)
        {
        }

        public NetworkNotAvailableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class NetworkSessionJoinException : NetworkException
    {
        public NetworkSessionJoinException()
            : base("The network session could not be joined.")
        {
        }

        public NetworkSessionJoinException(string message)
            : base(message)
        {
        }

        public NetworkSessionJoinException(string message, NetworkSessionJoinError joinError)
            : base(message)
        {
            JoinError = joinError;
        }

        public NetworkSessionJoinException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public NetworkSessionJoinError JoinError { get; set; }
    }

    // Eight optional integer slots a game may use to describe its session.
    public class NetworkSessionProperties
    {
        readonly int?[] values = new int?[8];

        public int? this[int index]
        {
            get { return values[index]; }
            set { values[index] = value; }
        }

        public int Count
        {
            get { return values.Length; }
        }
    }
}
