/*
 * The Pool helpers take the pool game from its splash to a running frame, and play shots by
 * feeding pad input to its screens. The tests then check eight-ball, nine-ball, foul,
 * computer-break, tournament and settings behaviour against poolscreen's own state. Pool reads and
 * writes poolscreen's private fields by reflection to set up ball positions, the turn and the
 * groups, skipping the play that would lead there. Shoot waits on the flags the shot code checks,
 * so a shot starts only when the frame would accept one.
 */
using System;
using System.Linq;
using System.Reflection;
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using NormalMappingEffect;
using NormalMappingEffect.screens;
using Xunit;

namespace GameTests
{
    /// <summary>The pool's menus up to a frame, and a frame's shots, played through poolscreen's own code.</summary>
    static class Pool
    {
        public static NormalMappingEffectGame Menu(bool newstorage = true)
        {
            // With newstorage false, the previous game's temporary storage is kept, so settings
            // saved there are read again.
            if (newstorage) Harness.UseTempStorage();
            // Program.currentgameinfostorage is static and survives from game to game, so it is
            // cleared here and again in Dispose.
            Program.currentgameinfostorage = null; // as at a fresh start: the last test's game left its match here
            NormalMappingEffectGame game = Harness.New<NormalMappingEffectGame>();
            Harness.RunUntil(game, () => Harness.Top<poolopeningsplashscreen>(game.screenManager) != null, 60, "pool splash");
            Harness.Top<poolopeningsplashscreen>(game.screenManager).HandleInput(Harness.Keys(Keys.Enter));
            // Waits up to 900 frames for a main menu that has finished loading its storage.
            Active<poolmainmenu>(game, 900, m => m.everythingloaded);
            return game;
        }

        public static T Active<T>(Game game, int frames = 300, Func<T, bool> also = null) where T : GameScreen
        {
            // Only a NormalMappingEffectGame has screenManager, so the cast limits this helper to
            // the pool game.
            ScreenManager manager = ((NormalMappingEffectGame)game).screenManager;
            // The optional also check lets callers wait for more than being on top, such as
            // everythingloaded.
            Harness.RunUntil(game, () => manager.GetScreens().LastOrDefault() is T s && s.IsActive && (also == null || also(s)), frames, typeof(T).Name);
            return (T)manager.GetScreens().Last();
        }

        /// <summary>Main menu entry (0 Quick Play, 1 Tourney) -> lobby: pad one joins Team 1, readies, Y, confirms -> options (gametype) -> Start; the intro skipped with A.</summary>
        public static poolscreen Frame(NormalMappingEffectGame game, int entry = 0, int gametype = 0, bool twopads = false)
        {
            poolmainmenu menu = Active<poolmainmenu>(game);
            // The presses count from the top entry, Quick Play at 0.
            for (int i = 0; i < entry; i++) menu.HandleInput(Harness.Pad(Buttons.DPadDown));
            menu.HandleInput(Harness.Pad(Buttons.A));
            locallobby lobby = Active<locallobby>(game);
            if (twopads) // pad two signs in, joins Team 1, moves to Team 2 and readies, all before the next frame reads the real pads
                foreach (Buttons b in new[] { Buttons.A, Buttons.A, Buttons.DPadRight, Buttons.A }) lobby.HandleInput(Pads(0, b));
            // Pad one joins, readies and presses Y while pad two stays idle in each state, and the
            // confirm box then takes A.
            lobby.HandleInput(Pads(Buttons.A));
            lobby.HandleInput(Pads(Buttons.A));
            lobby.HandleInput(Pads(Buttons.Y));
            Active<MessageBoxScreen>(game).HandleInput(Harness.Pad(Buttons.A));
            poolgametypeselectscreen options = Active<poolgametypeselectscreen>(game);
            options.HandleInput(Harness.Pad(Buttons.DPadDown)); // from Start Game round to GameType
            // Each right moves GameType on by one, and 1 gives the ten-ball nine-ball rack that
            // the nine-ball test checks.
            for (int i = 0; i < gametype; i++) options.HandleInput(Harness.Pad(Buttons.DPadRight));
            // Back up to Start Game, where A begins the frame.
            options.HandleInput(Harness.Pad(Buttons.DPadUp));
            options.HandleInput(Harness.Pad(Buttons.A));
            // The frame is taken from the static currentpoolscreen straight after the press, and
            // the wait below needs it to become the top screen.
            poolscreen ps = NormalMappingEffectGame.currentpoolscreen;
            // The intro is skipped only once the frame is on top, covreedtimer is past 0.5 and the
            // long intro is no longer drawn.
            Harness.RunUntil(game, () => game.screenManager.GetScreens().Last() == ps && Get<float>(ps, "covreedtimer") > 0.5f && !Get<bool>(ps, "drawlongintropass"), 1200, "versus intro"); // about 940 Updates
            ps.HandleInput(Harness.Pad(Buttons.A));
            // Then the helper waits for the break, with gamestarted true and the cue ball being
            // placed.
            Harness.RunUntil(game, () => Get<bool>(ps, "gamestarted") && Get<bool>(ps, "placingwhite"), 600, "break");
            Set(ps, "playerturn", 0); // player one breaks: a computer that drew the break must not start its shot
            if (Get<bool>(ps, "drawcontroilscreen")) // the trial's controls help at the first break: A closes it
            {
                ps.HandleInput(Harness.Pad(Buttons.A));
                Harness.RunUntil(game, () => !Get<bool>(ps, "drawcontroilscreen") && Get<float>(ps, "covreedtimer") > 0.5f, 300, "help closed");
            }
            return ps;
        }

        /// <summary>Pads one and two connected, each pressing its button (0: none).</summary>
        static InputState Pads(Buttons one, Buttons two = 0)
        {
            InputState input = new InputState();
            // A button of 0 gives an empty button list, so that pad's state presses nothing.
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, one == 0 ? new Buttons[0] : new[] { one });
            input.CurrentGamePadStates[1] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, two == 0 ? new Buttons[0] : new[] { two });
            return input;
        }

        public static T Get<T>(object o, string name) => (T)Field(o, name).GetValue(o);
        public static void Set(object o, string name, object value) => Field(o, name).SetValue(o, value);
        /// <summary>
        /// Fields are looked up on the object's runtime type, public or not, so names such as
        /// drawcontroilscreen must match the declared spelling exactly. GetField returns null for
        /// an unknown name, which then throws in Get or Set.
        /// </summary>
        static FieldInfo Field(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>
        /// Column 0 of the players grid is each team's first player.
        /// </summary>
        public static player Player(poolscreen ps, int team) => Get<player[,]>(ps, "players")[team, 0];

        /// <summary>Takes every object ball but the kept ones off the table and gives player one (Team 1) the turn, groups set when asked.</summary>
        public static void Arrange(poolscreen ps, Vector3 cue, bool groupsset, params (poolball ball, Vector3 at)[] keep)
        {
            // Balls of mytype 2 stay, along with the kept ones, and every other ball leaves both
            // balls and Allactors. ToList copies the matches first, so removing them does not
            // disturb the query.
            foreach (poolball b in ps.balls.Cast<poolball>().Where(b => b.mytype != 2 && !keep.Any(k => k.ball == b)).ToList()) { ps.balls.Remove(b); ps.Allactors.Remove(b); }
            foreach (var k in keep) k.ball.position = k.at;
            ps.cueball.position = cue;
            Set(ps, "playerturn", 0);
            // onbreak is set false so the frame counts as past its break.
            Set(ps, "onbreak", false);
            // myballcolors is the team index, so Team 1 owns group 0, the mytype 0 balls the tests
            // keep as player one's.
            for (int t = 0; t < 2; t++) { Player(ps, t).teamset = groupsset; Player(ps, t).myballcolors = t; }
        }

        /// <summary>
        /// Every placed ball gets the same y, and only x and z vary.
        /// </summary>
        public static Vector3 At(float x, float z) => new Vector3(x, 15.702782f, z);

        /// <summary>Player one places the cue ball with A, aims along (dx, dz), waits until a shot is allowed, holds A at the power and releases; runs until the balls stop.</summary>
        public static void Shoot(NormalMappingEffectGame game, poolscreen ps, float dx, float dz, float power)
        {
            // With the cue ball in hand, A puts it down first and one frame is run.
            if (Get<bool>(ps, "placingwhite")) { ps.HandleInput(Harness.Pad(Buttons.A)); game.RunOneFrame(); }
            // The angle is Atan2(dx, dz): (-1, -1) gives -3π/4 and (0, 1) gives 0.
            Set(ps, "cuerotation", (float)Math.Atan2(dx, dz));
            // A builds power only once the balls rest and the cue ball is placed (poolscreen_handleinput.cs)
            Harness.RunUntil(game, () => !ps.ballsmoving && !ps.placingwhite && Get<bool>(ps, "finishedplacingwhite")
                && Get<float>(ps, "twoballsmenufade") <= 0 && Get<float>(ps, "ballinhandfade") <= 0, 600, "ready to shoot");
            // A starts the hold, and the power is then written straight into poweramount instead
            // of being built up over frames.
            ps.HandleInput(Harness.Pad(Buttons.A));
            Assert.True(Player(ps, 0).holdinga);
            Player(ps, 0).poweramount = power;
            // waitingfdorballstostop turns true when the shot is played, within 120 frames, and
            // false once every ball rests, within 1200.
            Harness.RunUntil(game, () => Get<bool>(ps, "waitingfdorballstostop"), 120, "shot");
            Harness.RunUntil(game, () => !Get<bool>(ps, "waitingfdorballstostop"), 1200, "balls stopped");
        }
    }

    [Collection("game")]
    public class PoolPlayTests : IDisposable
    {
        /// <summary>A fresh process starts with no game info; the next test's game must not find this test's match.</summary>
        public void Dispose() { Program.currentgameinfostorage = null; }

        [Fact]
        public void EightBallFrameIsWonByPottingTheBlackLegally()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                using (NormalMappingEffectGame game = Pool.Menu())
                {
                    poolscreen ps = Pool.Frame(game);
                    // The eight-ball rack is fifteen object balls plus the cue ball.
                    Assert.Equal(16, ps.balls.Count);
                    poolball black = ps.balls.Cast<poolball>().Single(b => b.mytype == 3);
                    Pool.Arrange(ps, Pool.At(-100, -36), true, (black, Pool.At(-130, -66)));
                    Pool.Shoot(game, ps, -1, -1, 60);
                    Assert.True(Pool.Get<bool>(ps, "gameover"));
                    Assert.Equal(0, Pool.Get<int>(ps, "winner"));
                    // Player one is the human pad, not the computer.
                    Assert.False(Pool.Player(ps, 0).aiplayer);
                }
            }
            finally { Guide.SimulateTrialMode = true; }
        }

        [Fact]
        public void NineBallFrameIsWonByPottingTheNineLegally()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                using (NormalMappingEffectGame game = Pool.Menu())
                {
                    poolscreen ps = Pool.Frame(game, 0, 1);
                    // The nine-ball rack is nine object balls plus the cue ball.
                    Assert.Equal(10, ps.balls.Count);
                    poolball nine = ps.balls.Cast<poolball>().Single(b => b.myballnumber == 9);
                    // Groups are left unset and ball 9 is the only object ball kept.
                    Pool.Arrange(ps, Pool.At(-100, -36), false, (nine, Pool.At(-130, -66)));
                    Pool.Shoot(game, ps, -1, -1, 60);
                    Assert.True(Pool.Get<bool>(ps, "gameover"));
                    Assert.Equal(0, Pool.Get<int>(ps, "winner"));
                }
            }
            finally { Guide.SimulateTrialMode = true; }
        }

        [Fact]
        public void ShotHittingNoBallIsAFoulGivingTheOpponentBallInHand()
        {
            using (NormalMappingEffectGame game = Pool.Menu())
            {
                // Two pads make player two human, so the passing turn can be checked without the
                // computer shooting.
                poolscreen ps = Pool.Frame(game, 0, 0, true);
                Assert.False(Pool.Player(ps, 1).aiplayer);
                Pool.Set(ps, "playerturn", 0);
                // A weak shot at angle 0, along +z at power 20, which is expected to touch no
                // ball.
                Pool.Shoot(game, ps, 0, 1, 20);
                // One more frame lets the foul hand the turn over.
                game.RunOneFrame();
                Assert.Equal(1, Pool.Get<int>(ps, "playerturn"));
                Assert.True(Pool.Get<bool>(ps, "placingwhite")); // in hand on the whole table: player two places the cue ball
            }
        }

        [Fact]
        public void ComputerPlayerBreaks()
        {
            using (NormalMappingEffectGame game = Pool.Menu())
            {
                poolscreen ps = Pool.Frame(game);
                // The turn goes to Team 2, the computer, which places the cue ball and breaks on
                // its own.
                Pool.Set(ps, "playerturn", 1);
                Assert.True(Pool.Player(ps, 1).aiplayer);
                Harness.RunUntil(game, () => !Pool.Get<bool>(ps, "placingwhite"), 900, "computer placed the cue ball");
                // The shot counts as taken once the cue ball's speed passes 1.
                Harness.RunUntil(game, () => ps.cueball.velocity.Length() > 1, 1200, "computer shot");
                Harness.RunUntil(game, () => !Pool.Get<bool>(ps, "waitingfdorballstostop"), 1800, "balls stopped");
                // After the computer's shot the frame is no longer on its break.
                Assert.False(Pool.Get<bool>(ps, "onbreak"));
            }
        }
        [Fact]
        public void WonTournamentRoundRacksTheNextAgainstAHarderComputer()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                using (NormalMappingEffectGame game = Pool.Menu())
                {
                    poolscreen ps = Pool.Frame(game, 1);
                    poolgameinfostorage info = (poolgameinfostorage)Program.currentgameinfostorage;
                    Assert.True(info.torny);
                    Assert.True(Pool.Player(ps, 1).aiplayer);
                    int level = info.ailevel;
                    Assert.Equal(0, Pool.Get<int>(ps, "tornyround"));
                    poolball black = ps.balls.Cast<poolball>().Single(b => b.mytype == 3);
                    Pool.Arrange(ps, Pool.At(-100, -36), true, (black, Pool.At(-130, -66)));
                    Pool.Shoot(game, ps, -1, -1, 60);
                    Assert.True(Pool.Get<bool>(ps, "gameover"));
                    // Only covreedtimer past 0.5 is waited on here before A moves to the next
                    // round.
                    Harness.RunUntil(game, () => Pool.Get<float>(ps, "covreedtimer") > 0.5f, 120, "game over shown");
                    ps.HandleInput(Harness.Pad(Buttons.A));
                    Assert.Equal(1, Pool.Get<int>(ps, "tornyround"));
                    // The next round's ailevel is one below the first round's: a level of 5 would
                    // become 4.
                    Assert.Equal(level - 1, info.ailevel);
                    Assert.False(Pool.Get<bool>(ps, "gameover"));
                    Assert.Equal(15, ps.balls.Count); // racked again; the cue ball comes at the break
                }
            }
            finally { Guide.SimulateTrialMode = true; }
        }

        [Fact]
        public void PauseSettingsAreSavedAndReadAtTheNextStart()
        {
            using (NormalMappingEffectGame game = Pool.Menu())
            {
                poolscreen ps = Pool.Frame(game);
                ps.HandleInput(Harness.Pad(Buttons.Start));
                poolpausescreen pause = Pool.Active<poolpausescreen>(game);
                // From Resume, two downs reach Music at index 2, and one more reaches Blur Effect
                // at 3.
                pause.HandleInput(Harness.Pad(Buttons.DPadDown));
                pause.HandleInput(Harness.Pad(Buttons.DPadDown));
                pause.HandleInput(Harness.Pad(Buttons.A)); // Music: Off
                pause.HandleInput(Harness.Pad(Buttons.DPadDown));
                pause.HandleInput(Harness.Pad(Buttons.A)); // Blur Effect: On
                // Both choices show at once in NormalMappingEffectGame's statics.
                Assert.True(NormalMappingEffectGame.stopmusic && NormalMappingEffectGame.depthoffield);
                pause.HandleInput(Harness.Pad(Buttons.B));
                Harness.RunUntil(game, () => !game.screenManager.GetScreens().Contains(pause), 120, "pause closed");
            }
            // Clearing the statics and loadedgamesettings makes the second game show that it read
            // the settings back rather than kept them.
            NormalMappingEffectGame.stopmusic = NormalMappingEffectGame.depthoffield = NormalMappingEffectGame.loadedgamesettings = false;
            // Menu(false) keeps the storage the first game wrote its settings to.
            using (NormalMappingEffectGame game = Pool.Menu(false))
            {
                Assert.True(NormalMappingEffectGame.loadedgamesettings);
                Assert.True(NormalMappingEffectGame.stopmusic && NormalMappingEffectGame.depthoffield);
            }
            // Reset so that later tests start with the music on and the blur off.
            NormalMappingEffectGame.stopmusic = NormalMappingEffectGame.depthoffield = false;
        }

        [Fact]
        public void CollisionOctreeKeepsAFaceThatStraddlesTheSplit()
        {
            // nine faces each inside one eighth of the table's box, and one across its centre
            var faces = Enumerable.Range(0, 9).Select(i => Face(new Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1) * 8 + Vector3.One * (2 + i / 8))).ToList();
            // The across face lies at y 5.5 and spans 5.5 to 7.5 in x and z, through the middle of
            // the other faces, which cover 2 to 11 in x and z. For example, face 5 starts at (8,
            // 0, 8) + 2 = (10, 2, 10), and face 8 at (3, 3, 3), since i / 8 is 1 only for i = 8.
            poolscreen.colissionface across = Face(new Vector3(5.5f, 5.5f, 5.5f), 2);
            faces.Add(across);
            NormalMappingEffect.poolocttreee.poolOcttree tree = new NormalMappingEffect.poolocttreee.poolOcttree();
            // Distribute sorts the faces into the tree's child leaves.
            tree.Distribute(faces);
            // The straddling face is matched by its points array and must sit in at least one
            // child leaf.
            Assert.Contains(tree.ChildLeaves, leaf => leaf.ContainedObjects.Any(f => f.points == across.points));
        }

        static poolscreen.colissionface Face(Vector3 at, float size = 1)
        {
            poolscreen.colissionface face = new poolscreen.colissionface();
            // The points are at, at plus size along x and at plus size along z, so each face lies
            // flat at its own y.
            face.points = new[] { at, at + Vector3.UnitX * size, at + Vector3.UnitZ * size };
            // The bounding box comes from the three points, so a flat face has a box with no
            // height.
            face.myboundingbox = BoundingBox.CreateFromPoints(face.points);
            return face;
        }
    }
}
