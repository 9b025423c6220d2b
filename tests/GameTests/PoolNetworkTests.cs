using System;
using System.Linq;
using System.Reflection;
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using NormalMappingEffect;
using NormalMappingEffect.screens;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// A System Link match between two machines in one process: this game is the client (pad Two's
    /// profile finds and joins through the pool's own screens); the host is a second poolscreen
    /// with pad One's profile, stepped by the test with its own seating in the game info.
    /// </summary>
    [Collection("game")]
    public class PoolNetworkTests
    {
        NormalMappingEffectGame game;
        poolscreen host;
        gameinfostorage hostinfo;
        GameTime hostTime = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));

        static InputState PadTwo(Buttons button)
        {
            InputState input = new InputState();
            input.CurrentGamePadStates[1] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, button);
            return input;
        }

        static bool Flag(poolscreen screen, string name)
        {
            return (bool)typeof(poolscreen).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(screen);
        }

        /// <summary>
        /// One frame of each machine: the game (the client), then the host's pool screen with the
        /// host machine's own game info in place.
        /// </summary>
        void Step()
        {
            game.RunOneFrame();
            if (host == null) return;
            hostTime = new GameTime(hostTime.TotalGameTime + hostTime.ElapsedGameTime, hostTime.ElapsedGameTime);
            gameinfostorage clientinfo = Program.currentgameinfostorage;
            Program.currentgameinfostorage = hostinfo;
            host.Update(hostTime, false, false);
            host.Draw(hostTime);
            hostinfo = Program.currentgameinfostorage;
            Program.currentgameinfostorage = clientinfo;
        }

        void Until(Func<bool> done, int frames, string what)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
                if (done()) return;
            }
            Assert.Fail("not reached after " + frames + " frames: " + what);
        }

        T Top<T>() where T : GameScreen
        {
            Until(() => game.screenManager.GetScreens().LastOrDefault() is T s && s.IsActive, 600, typeof(T).Name);
            return (T)game.screenManager.GetScreens().Last();
        }

        /// <summary>The player on turn places the cue ball, aims (the cue is drawn) and plays a shot at power 150.</summary>
        void Shoot(poolscreen side, Action before)
        {
            side.cuedirection = Vector3.Zero;
            Until(() => { side.placingwhite = false; return side.cuedirection != Vector3.Zero; }, 300, "cue aimed");
            before();
            side.players[side.playerturn, 0].poweramount = 150;
            side.playshot();
            Assert.True(side.cueball.velocity.Length() > 1f);
        }

        [Fact]
        public void SystemLinkShotMovesBallsAndPotAndEndTurnReachTheOtherSide()
        {
            Harness.UseTempStorage();
            using (game = Harness.New<NormalMappingEffectGame>())
            {
                ScreenManager sm = game.screenManager;
                Until(() => Harness.Top<poolopeningsplashscreen>(sm) != null, 60, "pool splash");
                Harness.Top<poolopeningsplashscreen>(sm).HandleInput(Harness.Keys(Keys.Enter));
                Top<poolmainmenu>();
                Guide.ShowSignIn(1, false);

                // The other machine hosts a System Link session with pad One's profile.
                using NetworkSession hostSession = NetworkSession.EndCreate(NetworkSession.BeginCreate(NetworkSessionType.SystemLink,
                    new[] { Gamer.SignedInGamers[PlayerIndex.One] }, poolNetworkSessionComponent.MaxGamers, 0, null, null, null));

                // This game finds it from the multiplayer screen (System Link Find) and joins it.
                poolCreateOrFindSessionScreen sessions = new poolCreateOrFindSessionScreen(NetworkSessionType.SystemLink);
                sessions.menupauser = PlayerIndex.Two;
                sm.AddScreen(sessions);
                Top<poolCreateOrFindSessionScreen>();
                for (int i = 0; i < 3; i++) sessions.HandleInput(PadTwo(Buttons.DPadDown));
                sessions.HandleInput(PadTwo(Buttons.A));
                poolJoinSessionScreen join = Top<poolJoinSessionScreen>();
                join.HandleInput(PadTwo(Buttons.A));
                poolliveLobbyScreen lobby = Top<poolliveLobbyScreen>();
                Assert.Equal(2, hostSession.AllGamers.Count);

                // Both ready; the host starts, and each side reaches its pool screen with the session.
                lobby.HandleInput(PadTwo(Buttons.A));
                hostSession.LocalGamers[0].IsReady = true;
                poolscreen client = NormalMappingEffectGame.currentpoolscreen;
                Until(() => { hostSession.Update(); if (hostSession.AllGamers.All(g => g.IsReady) && hostSession.SessionState == NetworkSessionState.Lobby) hostSession.StartGame(); return client.networkSession != null; }, 60, "client match");

                // The host machine: its pool screen loads with a computer rack (no game info yet), then
                // gets what poolliveLobbyScreen's GameStarted seats there (team 0 local on pad One).
                host = new poolscreen();
                host.ScreenManager = sm;
                poolgameinfostorage info = new poolgameinfostorage();
                hostinfo = info;
                gameinfostorage clientinfo = Program.currentgameinfostorage;
                Program.currentgameinfostorage = null;
                host.LoadContent();
                info.singleplayerstorage = clientinfo.singleplayerstorage;
                info.poolaigame = false;
                info.numberofplayer1 = info.numberofplayer2 = 1;
                info.teamsplayers[0, 0].controlermethod = 1;
                info.teamsplayers[0, 0].localplayer = true;
                info.teamsplayers[1, 0].controlermethod = 5;
                Program.currentgameinfostorage = info;
                host.networkSession = hostSession;
                host.newgame();
                Program.currentgameinfostorage = clientinfo;

                Until(() => Flag(host, "gamestarted") && Flag(client, "gamestarted"), 2400, "both sides past the intro");
                Assert.Equal(host.playerturn, client.playerturn);
                poolscreen active = host.activesystem ? host : client, passive = active == host ? client : host;
                Assert.True(active.activesystem && !passive.activesystem);
                int turn = active.playerturn;

                // A shot on the active side, with one object ball put over a pocket so it is potted.
                poolball target = active.balls.Cast<poolball>().First(b => b != active.cueball);
                int potted = passive.pottedballsballs.Count;
                var before = passive.balls.ToDictionary(b => b, b => b.position);
                Shoot(active, () => target.position = active.pockets[0].position);
                Until(() => passive.balls.Any(b => before.TryGetValue(b, out Vector3 at) && Vector3.Distance(b.position, at) > 1f), 300, "balls moving on the other side");
                Until(() => passive.pottedballsballs.Count > potted, 600, "pot on the other side");

                // Further shots from whoever is on, until the turn passes: the end of turn arrives.
                for (int shot = 0; shot < 4 && passive.playerturn == turn; shot++)
                {
                    Until(() => !active.ballsmoving && !passive.ballsmoving, 3000, "balls stopped");
                    if (passive.playerturn != turn) break;
                    Shoot(active, () => { });
                }
                Until(() => passive.playerturn != turn && passive.activesystem && !active.activesystem, 3000, "end of turn on the other side");
                Assert.Equal(passive.playerturn, active.playerturn);

                // The client leaves through pause's Leave Session: back to the create/find screen,
                // and the host, left alone, wins.
                Assert.False(host.gameover);
                poolNetworkSessionComponent.poolLeaveSession(sm);
                Top<poolmessageboxscreen>().HandleInput(PadTwo(Buttons.A));
                Top<poolCreateOrFindSessionScreen>();
                Until(() => host.gameover, 60, "host wins when the client leaves");
                Assert.Equal(0, host.winner);
            }
        }

        [Fact]
        public void LiveCreateFindNothingAndFullSessionShowTheirMessages()
        {
            Harness.UseTempStorage();
            Guide.SimulateTrialMode = false;
            try
            {
                using (game = Harness.New<NormalMappingEffectGame>())
                {
                    ScreenManager sm = game.screenManager;
                    Until(() => Harness.Top<poolopeningsplashscreen>(sm) != null, 60, "pool splash");
                    Harness.Top<poolopeningsplashscreen>(sm).HandleInput(Harness.Keys(Keys.Enter));
                    Top<poolmainmenu>();
                    Guide.ShowSignIn(1, false);
                    Guide.ShowSignIn(1, false);
                    poolCreateOrFindSessionScreen sessions = new poolCreateOrFindSessionScreen(NetworkSessionType.PlayerMatch);
                    sessions.menupauser = PlayerIndex.One;
                    sm.AddScreen(sessions);

                    // Live Create: the local profile is not signed in to LIVE.
                    Top<poolCreateOrFindSessionScreen>().HandleInput(Harness.Pad(Buttons.A));
                    poolNetworkErrorScreen error = Top<poolNetworkErrorScreen>();
                    Assert.StartsWith(Resources.ErrorGamerPrivilege, error.message);
                    error.HandleInput(Harness.Pad(Buttons.A));

                    // System Link Find with no session open.
                    for (int i = 0; i < 3; i++) Top<poolCreateOrFindSessionScreen>().HandleInput(Harness.Pad(Buttons.DPadDown));
                    sessions.HandleInput(Harness.Pad(Buttons.A));
                    poolmessageboxscreen none = Top<poolmessageboxscreen>();
                    Assert.StartsWith(Resources.NoSessionsFound, none.message);
                    none.HandleInput(Harness.Pad(Buttons.A));

                    // Live Create after the System Link search still needs LIVE.
                    for (int i = 0; i < 3; i++) Top<poolCreateOrFindSessionScreen>().HandleInput(Harness.Pad(Buttons.DPadUp));
                    Top<poolCreateOrFindSessionScreen>().HandleInput(Harness.Pad(Buttons.A));
                    error = Top<poolNetworkErrorScreen>();
                    Assert.StartsWith(Resources.ErrorGamerPrivilege, error.message);
                    error.HandleInput(Harness.Pad(Buttons.A));
                    for (int i = 0; i < 3; i++) Top<poolCreateOrFindSessionScreen>().HandleInput(Harness.Pad(Buttons.DPadDown));

                    // Found, but full by the time it is joined.
                    using NetworkSession other = NetworkSession.EndCreate(NetworkSession.BeginCreate(NetworkSessionType.SystemLink,
                        new[] { Gamer.SignedInGamers[PlayerIndex.Two] }, poolNetworkSessionComponent.MaxGamers, 0, null, null, null));
                    Top<poolCreateOrFindSessionScreen>().HandleInput(Harness.Pad(Buttons.A));
                    poolJoinSessionScreen join = Top<poolJoinSessionScreen>();
                    using NetworkSession third = NetworkSession.EndJoin(NetworkSession.BeginJoin(NetworkSession.EndFind(NetworkSession.BeginFind(NetworkSessionType.SystemLink,
                        new[] { Gamer.SignedInGamers[PlayerIndex.Three] }, null, null, null))[0], null, null));
                    join.HandleInput(Harness.Pad(Buttons.A));
                    Assert.StartsWith(Resources.ErrorSessionFull, Top<poolNetworkErrorScreen>().message);
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
