// Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices profiles (Gamer, SignedInGamer,
// GamerCollection, SignedInGamerCollection, GamerPresence, GamerPrivileges): local profiles only.
// Player One is always signed in; each other controller's profile signs in once its pad is
// connected (or through Guide.ShowSignIn). Nobody is signed in to Xbox LIVE.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        string gamertag;

        internal Gamer(string gamertag)
        {
            this.gamertag = gamertag;
        }

        public string Gamertag { get { return gamertag; } }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    public sealed class SignedInGamer : Gamer
    {
        readonly PlayerIndex playerIndex;
        readonly GamerPresence presence = new GamerPresence();
        readonly GamerPrivileges privileges = new GamerPrivileges();

        /// <summary>
        /// Takes the gamertag from the controller slot alone (PlayerIndex.Two gives "Player2"),
        /// unlike XNA, where it is the profile's own name.
        /// </summary>
        internal SignedInGamer(PlayerIndex playerIndex)
            : base("Player" + ((int)playerIndex + 1))
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get { return playerIndex; } }

        /// <summary>
        /// Always false in this stub, while XNA reports true for a guest profile.
        /// </summary>
        public bool IsGuest { get { return false; } }

        public bool IsSignedInToLive { get { return false; } }

        public GamerPresence Presence { get { return presence; } }

        public GamerPrivileges Privileges { get { return privileges; } }

        // Signs in the profile of each connected controller, and Player One always.
        internal static void RefreshSignIns()
        {
            SignedInGamerCollection gamers = SignedInGamers;
            for (int i = 0; i < 4; i++)
            {
                PlayerIndex index = (PlayerIndex)i;
                if (gamers[index] != null)
                    continue;
                bool connected = false;
                try
                {
                    connected = GamePad.GetState(index).IsConnected;
                }
                catch (Exception)
                {
                }
                if (connected)
                    gamers.SignIn(index);
            }
        }
    }

    public class GamerCollection<T> : ReadOnlyCollection<T> where T : Gamer
    {
        internal GamerCollection(IList<T> list)
            : base(list)
        {
        }
    }

    public class SignedInGamerCollection : GamerCollection<SignedInGamer>
    {
        readonly List<SignedInGamer> gamers;

        internal SignedInGamerCollection()
            : this(new List<SignedInGamer>())
        {
        }

        SignedInGamerCollection(List<SignedInGamer> gamers)
            : base(gamers)
        {
            this.gamers = gamers;
            SignIn(PlayerIndex.One);
        }

        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                lock (gamers)
                {
                    foreach (SignedInGamer gamer in gamers)
                        if (gamer.PlayerIndex == index)
                            return gamer;
                }
                return null;
            }
        }

        internal SignedInGamer SignIn(PlayerIndex index)
        {
            lock (gamers)
            {
                SignedInGamer gamer = this[index];
                if (gamer != null)
                    return gamer;
                gamer = new SignedInGamer(index);
                int at = 0;
                while (at < gamers.Count && gamers[at].PlayerIndex < index)
                    at++;
                gamers.Insert(at, gamer);
                return gamer;
            }
        }
    }

    public sealed class GamerPresence
    {
        internal GamerPresence()
        {
        }

        public GamerPresenceMode PresenceMode { get; set; }
    }

    public enum GamerPresenceMode
    {
        FoundSecret,
        Multiplayer,
        Paused,
        SinglePlayer,
        MultiPieceChallengeCompleted,
    }

    // Local profiles only: nothing that needs Xbox LIVE is allowed.
    public sealed class GamerPrivileges
    {
        internal GamerPrivileges()
        {
        }

        public bool AllowOnlineSessions { get { return false; } }
    }

    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException()
            : base("This gamer does not have the privilege to perform that operation.")
        {
        }

        internal GamerPrivilegeException(string message)
            : base(message)
        {
        }
    }
}
