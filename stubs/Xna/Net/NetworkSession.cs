// Stands in for XNA 4's Microsoft.Xna.Framework.Net.NetworkSession, AvailableNetworkSession and
// AvailableNetworkSessionCollection (Xbox LIVE / system link matchmaking): sessions live in this
// process. BeginCreate opens a session holding the given signed-in local gamers (the first is the
// host); BeginFind returns the open, joinable sessions of that type that this process has created;
// BeginJoin adds the find's local gamers to such a session as another NetworkSession object, which
// sees the first one's gamers as remote. Events are raised by each object's Update. Local profiles
// are not signed in to LIVE, so PlayerMatch and Ranked sessions refuse with
// GamerPrivilegeException. Begin*/End* complete at once.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public sealed class NetworkSession : IDisposable
    {
        readonly SessionHub hub;
        readonly List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();
        readonly List<NetworkGamer> remoteGamers = new List<NetworkGamer>();
        readonly List<NetworkGamer> allGamers = new List<NetworkGamer>();
        readonly Dictionary<SessionGamer, NetworkGamer> views = new Dictionary<SessionGamer, NetworkGamer>();
        readonly List<Action> pendingEvents = new List<Action>();
        readonly GamerCollection<LocalNetworkGamer> localCollection;
        readonly GamerCollection<NetworkGamer> remoteCollection;
        readonly GamerCollection<NetworkGamer> allCollection;

        NetworkSession(SessionHub hub)
        {
            this.hub = hub;
            localCollection = new GamerCollection<LocalNetworkGamer>(localGamers);
            remoteCollection = new GamerCollection<NetworkGamer>(remoteGamers);
            allCollection = new GamerCollection<NetworkGamer>(allGamers);
        }

        public event EventHandler<GamerLeftEventArgs> GamerLeft;
        public event EventHandler<GameStartedEventArgs> GameStarted;

        public GamerCollection<LocalNetworkGamer> LocalGamers
        {
            get { return localCollection; }
        }

        public GamerCollection<NetworkGamer> RemoteGamers
        {
            get { return remoteCollection; }
        }

        public GamerCollection<NetworkGamer> AllGamers
        {
            get { return allCollection; }
        }

        public bool IsHost
        {
            get
            {
                lock (SessionHub.Sync)
                {
                    foreach (LocalNetworkGamer gamer in localGamers)
                        if (gamer.Entry.IsHost)
                            return true;
                }
                return false;
            }
        }

        public bool IsDisposed { get; private set; }

        public NetworkSessionState SessionState
        {
            get { return hub.State; }
        }

        // Packets are delivered at once.
        public TimeSpan SimulatedLatency
        {
            get { return TimeSpan.Zero; }
        }

        #region Create, Find, Join

        static NetworkSession Create(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers, int maxGamers)
        {
            CheckPrivileges(sessionType);
            List<SignedInGamer> gamers = ListOf(localGamers);
            if (maxGamers < gamers.Count)
                throw new ArgumentOutOfRangeException("maxGamers");

            lock (SessionHub.Sync)
            {
                SessionHub hub = new SessionHub();
                hub.Type = sessionType;
                hub.MaxGamers = maxGamers;
                NetworkSession session = new NetworkSession(hub);
                hub.Sessions.Add(session);
                for (int i = 0; i < gamers.Count; i++)
                    session.AddLocal(gamers[i], i == 0);
                if (sessionType != NetworkSessionType.Local)
                    SessionHub.Open.Add(hub);
                return session;
            }
        }

        // The project asks for no private slots and no session properties; neither is kept.
        public static IAsyncResult BeginCreate(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers, int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties, AsyncCallback callback, object asyncState)
        {
            return StubAsyncResult.Run(() => Create(sessionType, localGamers, maxGamers), callback, asyncState);
        }

        public static NetworkSession EndCreate(IAsyncResult result)
        {
            return StubAsyncResult.End<NetworkSession>(result);
        }

        static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers)
        {
            if (sessionType == NetworkSessionType.Local)
                throw new ArgumentException("Local sessions cannot be found.", "sessionType");
            CheckPrivileges(sessionType);
            List<SignedInGamer> gamers = ListOf(localGamers);

            List<AvailableNetworkSession> found = new List<AvailableNetworkSession>();
            lock (SessionHub.Sync)
            {
                foreach (SessionHub hub in SessionHub.Open)
                {
                    if (hub.Type != sessionType || hub.JoinError(gamers.Count) != null)
                        continue;
                    found.Add(new AvailableNetworkSession(hub, gamers));
                }
            }
            return new AvailableNetworkSessionCollection(found);
        }

        // The project searches without properties; any given are not compared.
        public static IAsyncResult BeginFind(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers, NetworkSessionProperties searchProperties, AsyncCallback callback, object asyncState)
        {
            return StubAsyncResult.Run(() => Find(sessionType, localGamers), callback, asyncState);
        }

        public static AvailableNetworkSessionCollection EndFind(IAsyncResult result)
        {
            return StubAsyncResult.End<AvailableNetworkSessionCollection>(result);
        }

        static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            if (availableSession == null)
                throw new ArgumentNullException("availableSession");
            lock (SessionHub.Sync)
            {
                SessionHub hub = availableSession.Hub;
                List<SignedInGamer> gamers = availableSession.LocalGamers;
                NetworkSessionJoinError? error = hub.JoinError(gamers.Count);
                if (error != null)
                    throw new NetworkSessionJoinException("The network session could not be joined.", error.Value);

                NetworkSession session = new NetworkSession(hub);
                foreach (SessionGamer entry in hub.Gamers)
                    session.Seen(entry);
                hub.Sessions.Add(session);
                foreach (SignedInGamer gamer in gamers)
                    session.AddLocal(gamer, false);
                return session;
            }
        }

        public static IAsyncResult BeginJoin(AvailableNetworkSession availableSession, AsyncCallback callback, object asyncState)
        {
            return StubAsyncResult.Run(() => Join(availableSession), callback, asyncState);
        }

        public static NetworkSession EndJoin(IAsyncResult result)
        {
            return StubAsyncResult.End<NetworkSession>(result);
        }

        static void CheckPrivileges(NetworkSessionType sessionType)
        {
            if (sessionType == NetworkSessionType.PlayerMatch || sessionType == NetworkSessionType.Ranked)
                throw new GamerPrivilegeException("Xbox LIVE sessions need a gamer signed in to Xbox LIVE.");
        }

        static List<SignedInGamer> ListOf(IEnumerable<SignedInGamer> localGamers)
        {
            if (localGamers == null)
                throw new ArgumentNullException("localGamers");
            List<SignedInGamer> gamers = new List<SignedInGamer>(localGamers);
            if (gamers.Count == 0)
                throw new ArgumentException("At least one signed-in gamer is needed.", "localGamers");
            return gamers;
        }

        #endregion

        #region Game state

        public void StartGame()
        {
            lock (SessionHub.Sync)
            {
                if (!IsHost)
                    throw new InvalidOperationException("Only the host can start the game.");
                if (hub.State != NetworkSessionState.Lobby)
                    throw new InvalidOperationException("The session is not in the lobby.");
                hub.State = NetworkSessionState.Playing;
                foreach (NetworkSession session in hub.Sessions)
                    session.Raise(() => session.GameStarted, new GameStartedEventArgs());
            }
        }

        // Raises the events that happened since the last call.
        public void Update()
        {
            if (IsDisposed)
                throw new ObjectDisposedException("NetworkSession");
            List<Action> events;
            lock (SessionHub.Sync)
            {
                events = new List<Action>(pendingEvents);
                pendingEvents.Clear();
            }
            foreach (Action raise in events)
                raise();
        }

        // Leaves the session. When the host leaves, the session ends for everyone.
        public void Dispose()
        {
            lock (SessionHub.Sync)
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                hub.Sessions.Remove(this);
                bool wasHost = false;
                foreach (LocalNetworkGamer gamer in localGamers)
                {
                    SessionGamer entry = gamer.Entry;
                    wasHost |= entry.IsHost;
                    entry.HasLeft = true;
                    entry.Inbox.Clear();
                    hub.Gamers.Remove(entry);
                    foreach (NetworkSession other in hub.Sessions)
                        other.Left(entry);
                }
                if (wasHost || hub.Sessions.Count == 0)
                {
                    // Ends the session without raising SessionEnded, unlike XNA, which raises that
                    // event on each session object when the session ends.
                    hub.State = NetworkSessionState.Ended;
                    SessionHub.Open.Remove(hub);
                }
            }
        }

        #endregion

        #region Gamers

        void AddLocal(SignedInGamer signedInGamer, bool isHost)
        {
            SessionGamer entry = hub.AddGamer(this, signedInGamer, isHost);
            foreach (NetworkSession session in hub.Sessions)
                session.Seen(entry);
        }

        // This object's view of a gamer of the session; a new gamer is added.
        void Seen(SessionGamer entry)
        {
            if (views.ContainsKey(entry))
                return;
            // Adds gamers to the lists without any GamerJoined event, which XNA raises for each
            // gamer, local ones included; this stub declares only GamerLeft and GameStarted.
            NetworkGamer gamer = GamerFor(entry);
            allGamers.Add(gamer);
            if (gamer.IsLocal)
                localGamers.Add((LocalNetworkGamer)gamer);
            else
                remoteGamers.Add(gamer);
        }

        void Left(SessionGamer entry)
        {
            NetworkGamer gamer = GamerFor(entry);
            allGamers.Remove(gamer);
            remoteGamers.Remove(gamer);
            Raise(() => GamerLeft, new GamerLeftEventArgs(gamer));
        }

        internal NetworkGamer GamerFor(SessionGamer entry)
        {
            NetworkGamer gamer;
            if (!views.TryGetValue(entry, out gamer))
            {
                gamer = entry.Owner == this ? new LocalNetworkGamer(this, entry) : new NetworkGamer(this, entry);
                views[entry] = gamer;
            }
            return gamer;
        }

        void Raise<T>(Func<EventHandler<T>> handler, T args) where T : EventArgs
        {
            pendingEvents.Add(delegate
            {
                EventHandler<T> h = handler();
                if (h != null)
                    h(this, args);
            });
        }

        #endregion
    }

    public sealed class AvailableNetworkSession
    {
        internal readonly SessionHub Hub;
        internal readonly List<SignedInGamer> LocalGamers;

        internal AvailableNetworkSession(SessionHub hub, List<SignedInGamer> localGamers)
        {
            Hub = hub;
            LocalGamers = localGamers;
        }

        public int CurrentGamerCount
        {
            get { lock (SessionHub.Sync) return Hub.Gamers.Count; }
        }

        public string HostGamertag
        {
            get
            {
                lock (SessionHub.Sync)
                {
                    foreach (SessionGamer entry in Hub.Gamers)
                        if (entry.IsHost)
                            return entry.Gamertag;
                }
                return string.Empty;
            }
        }
    }

    public sealed class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>, IDisposable
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions)
            : base(sessions)
        {
        }

        public void Dispose()
        {
        }
    }

    // One in-process session: its gamers, state and the NetworkSession objects that share it.
    internal sealed class SessionHub
    {
        internal static readonly object Sync = new object();
        internal static readonly List<SessionHub> Open = new List<SessionHub>();

        internal NetworkSessionType Type;
        internal int MaxGamers;
        internal NetworkSessionState State = NetworkSessionState.Lobby;
        internal readonly List<SessionGamer> Gamers = new List<SessionGamer>();
        internal readonly List<NetworkSession> Sessions = new List<NetworkSession>();

        internal NetworkSessionJoinError? JoinError(int joiningGamers)
        {
            if (State == NetworkSessionState.Ended || !Open.Contains(this))
                return NetworkSessionJoinError.SessionNotFound;
            if (State == NetworkSessionState.Playing)
                return NetworkSessionJoinError.SessionNotJoinable;
            if (Gamers.Count + joiningGamers > MaxGamers)
                return NetworkSessionJoinError.SessionFull;
            return null;
        }

        // Gamertags are unique within a session: a profile already in it gets a "(n)" suffix.
        internal SessionGamer AddGamer(NetworkSession owner, SignedInGamer signedInGamer, bool isHost)
        {
            string tag = signedInGamer.Gamertag;
            for (int n = 1; TagTaken(tag); n++)
                tag = signedInGamer.Gamertag + "(" + n + ")";
            SessionGamer entry = new SessionGamer();
            entry.Hub = this;
            entry.Owner = owner;
            entry.SignedInGamer = signedInGamer;
            entry.Gamertag = tag;
            entry.IsHost = isHost;
            Gamers.Add(entry);
            return entry;
        }

        bool TagTaken(string tag)
        {
            foreach (SessionGamer entry in Gamers)
                if (entry.Gamertag == tag)
                    return true;
            return false;
        }
    }
}
