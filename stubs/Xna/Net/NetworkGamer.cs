// Stands in for XNA 4's Microsoft.Xna.Framework.Net.NetworkGamer and LocalNetworkGamer: a gamer
// of an in-process session (see NetworkSession.cs). Each NetworkSession object sees its own
// gamers as local and the gamers of the other NetworkSession objects of that session as remote.
// Sent packets reach every other gamer of the session, in the order they were sent.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public class NetworkGamer : Gamer
    {
        internal readonly SessionGamer Entry;
        internal readonly NetworkSession Session;

        internal NetworkGamer(NetworkSession session, SessionGamer entry)
            : base(entry.Gamertag)
        {
            Session = session;
            Entry = entry;
        }

        public bool IsLocal
        {
            get { return Entry.Owner == Session; }
        }

        public bool IsHost
        {
            get { return Entry.IsHost; }
        }

        public bool IsReady
        {
            get { return Entry.IsReady; }
        }

        // Every gamer of an in-process session is on this machine.
        public TimeSpan RoundtripTime
        {
            get { return TimeSpan.Zero; }
        }
    }

    public sealed class LocalNetworkGamer : NetworkGamer
    {
        internal LocalNetworkGamer(NetworkSession session, SessionGamer entry)
            : base(session, entry)
        {
        }

        public new bool IsReady
        {
            get { return Entry.IsReady; }
            set { Entry.IsReady = value; }
        }

        public SignedInGamer SignedInGamer
        {
            get { return Entry.SignedInGamer; }
        }

        public bool IsDataAvailable
        {
            get
            {
                lock (SessionHub.Sync)
                    return Entry.Inbox.Count > 0;
            }
        }

        public void SendData(PacketWriter data, SendDataOptions options)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            byte[] bytes = data.TakeData();
            lock (SessionHub.Sync)
            {
                if (Session.IsDisposed || Entry.HasLeft)
                    throw new ObjectDisposedException("NetworkSession");
                foreach (SessionGamer other in Entry.Hub.Gamers)
                    if (other != Entry)
                        other.Inbox.Enqueue(new SessionPacket(bytes, Entry));
            }
        }

        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            SessionPacket packet;
            lock (SessionHub.Sync)
            {
                if (Entry.Inbox.Count == 0)
                    throw new InvalidOperationException("No packet is waiting for this gamer.");
                packet = Entry.Inbox.Dequeue();
                sender = Session.GamerFor(packet.Sender);
            }
            data.SetData(packet.Data);
            return packet.Data.Length;
        }
    }

    internal sealed class SessionPacket
    {
        internal readonly byte[] Data;
        internal readonly SessionGamer Sender;

        internal SessionPacket(byte[] data, SessionGamer sender)
        {
            Data = data;
            Sender = sender;
        }
    }

    // One gamer of an in-process session, shared by all the NetworkSession objects that see it.
    internal sealed class SessionGamer
    {
        internal SessionHub Hub;
        internal NetworkSession Owner;
        internal SignedInGamer SignedInGamer;
        internal string Gamertag;
        internal bool IsHost;
        internal bool IsReady;
        internal bool HasLeft;
        internal readonly Queue<SessionPacket> Inbox = new Queue<SessionPacket>();
    }
}
