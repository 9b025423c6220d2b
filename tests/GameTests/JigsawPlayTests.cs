using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ExtreameJigsawMadness;
using ExtreameJigsawMadness.jigscreens;
using ExtreameJigsawMadness.pieces;
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using NormalMappingEffect;
using NormalMappingEffect.screens;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// The jigsaw jobs played the way a player plays them: with an Xbox pad (an SDL virtual controller
    /// attached to the game's own SDL) from the main menu, through the lobby, into jigsawplayscreen.
    /// </summary>
    [Collection("game")]
    public class JigsawPlayTests
    {
        [Fact]
        public void MadnessRoundIsWonByJoiningEveryPiece()
        {
            Harness.UseTempStorage();
            using (jigProgram game = Harness.New<jigProgram>())
            using (Pad pad = new Pad(game))
            {
                jigsawplayscreen play = pad.StartMadness();
                Assert.False(Field<bool>(play, "classicmode"));
                // level 1: the picture is cut 3 pieces across
                Assert.Equal(3, play.currentboard.GetLength(1));
                pad.Assemble(play);

                Assert.True(play.gameover);
                Assert.True(Field<bool>(play, "playerwon"));
                Assert.Single(play.peicecolections);
                Assert.Equal(3, play.lives);
                // every join scores 100 x the combo so far
                int score = Field<jigsawplayer[]>(play, "currentplayers")[0].score;
                Assert.True(score >= 100 * (play.currentboard.Length - 1) && score % 100 == 0, "score " + score);
                Assert.True(play.highestcombo > 1);

                pad.Until(() => Field<bool>(play, "addedlevel"), 600, "results");
                int stars = Field<int>(play, "starsearned");
                Assert.InRange(stars, 1, 4);
                float timeleft = Field<float>(play, "timeleft");
                Assert.Equal(score, Field<float>(play, "totalcombinedscore"));
                Assert.Equal((score * 0.03f + timeleft) * stars, Field<float>(play, "currentxp"), 1);
                // the level reached sets the score multiplier: level 2 of 12 gives x1.25
                Assert.Equal(1, Field<int>(play, "wantedlevel"));
                Assert.Equal(score * 1.25f, Field<float>(play, "totalscore"));

                // the results panel, then A: "Building Next Puzzle", then A: the next puzzle, a level up
                pad.Until(() => Field<bool>(play, "canskipgameoverscreen"), 1800, "results counted");
                pad.Tap(Pad.A);
                pad.Until(() => Field<bool>(play, "nextpuzzleready"), 3600, "next puzzle built");
                pad.Tap(Pad.A);
                pad.Until(() => !play.gameover, 600, "next puzzle");
                Assert.Equal(1, Field<int>(play, "currentlevel"));
                Assert.Equal(4, play.currentboard.GetLength(1));
                Assert.True(play.peicecolections.Count > 1);
            }
        }

        [Fact]
        public void MadnessRunEndsWithTheHighScoreSavedAndReadBack()
        {
            Harness.UseTempStorage();
            using (jigProgram game = Harness.New<jigProgram>())
            using (Pad pad = new Pad(game))
            {
                jigsawplayscreen play = pad.StartMadness();
                pad.Go(play);
                // the last life, a run worth seventh place on the table, and half a second left on the clock
                // (standing in for three lost puzzles and the points of a long run)
                play.lives = 1;
                SetField(play, "totalscore", 1200000f);
                SetField(play, "timeleft", 0.5f);
                pad.Until(() => play.gameover, 600, "time out");
                Assert.False(Field<bool>(play, "playerwon"));
                pad.Until(() => Field<bool>(play, "addedlevel"), 600, "results");
                Assert.Equal(0, play.lives);

                // results, then A: the final panel, then A: the scores are saved and shown
                pad.Until(() => Field<bool>(play, "canskipgameoverscreen"), 3600, "results counted");
                Assert.True(Field<bool>(play, "gotonscoreboard"));
                pad.Tap(Pad.A);
                pad.Until(() => Field<bool>(play, "drawloadingscreen") && !Field<bool>(play, "movingloadingscreen"), 600, "final panel");
                pad.Tap(Pad.A);
                Jighighscorescreen scores = pad.WaitFor<Jighighscorescreen>();
                Assert.True(scores.highlightscore);
                Assert.Equal(6, scores.highlightslot);
            }

            // a new start reads the table back from storage
            jigProgram.jigsavedhighscores = null;
            using (jigProgram game = Harness.New<jigProgram>())
            using (Pad pad = new Pad(game))
            {
                pad.ToMainMenu();
                pad.Until(() => jigProgram.jigsavedhighscores != null, 600, "saved scores read");
                Assert.Equal("Player1", jigProgram.jigsavedhighscores.singleplayerscoresnames[6]);
                Assert.Equal(1200000f, jigProgram.jigsavedhighscores.singleplayerscoresnumbers[6]);
                Assert.Equal(10, jigProgram.jigsavedhighscores.singleplayerscoresnumbers.Count);
            }
        }

        [Fact]
        public void PoolMenuMadnessRunShowsItsResultsAndTheSavedScoreUnderThePoolHighScores()
        {
            Harness.UseTempStorage();
            HexyTrench.Program.currentgameinfostorage = null;
            jigProgram.jigsavedhighscores = null;
            using (NormalMappingEffectGame game = Harness.New<NormalMappingEffectGame>())
            using (Pad pad = new Pad(game))
            {
                pad.Until(() => pad.Top<openingsplashscreen>() != null, 1200, "splash");
                pad.Tap(Pad.A);
                poolmainmenu menu = pad.WaitFor<poolmainmenu>();
                pad.Until(() => menu.everythingloaded && jigProgram.jigsavedhighscores != null, 600, "saved scores read");
                for (int i = 0; i < 6; i++) // Quick Play, Tourney, Single Player, Multiplayer, Buy (the trial's), Hexy Trench
                    pad.Tap(Pad.DPadDown);
                pad.Tap(Pad.A);
                jigsawplayscreen play = pad.Lobby();
                pad.Go(play);
                // the last life runs out, with a run worth seventh place on the table
                play.lives = 1;
                SetField(play, "totalscore", 1200000f);
                SetField(play, "timeleft", 0.5f);
                pad.Until(() => Field<bool>(play, "canskipgameoverscreen"), 3600, "results counted");
                pad.Tap(Pad.A);
                pad.Until(() => Field<bool>(play, "drawloadingscreen") && !Field<bool>(play, "movingloadingscreen"), 600, "final panel");
                pad.Tap(Pad.A);
                pad.WaitFor<Jighighscorescreen>();
            }
            // a new start of the pool program: its High Scores show the saved table
            using (NormalMappingEffectGame game = Pool.Menu(false))
            {
                poolmainmenu menu = Pool.Active<poolmainmenu>(game);
                for (int i = 0; i < 8; i++) menu.HandleInput(Harness.Pad(Microsoft.Xna.Framework.Input.Buttons.DPadDown));
                menu.HandleInput(Harness.Pad(Microsoft.Xna.Framework.Input.Buttons.A));
                poolsuperhighscorescreen scores = Pool.Active<poolsuperhighscorescreen>(game);
                Assert.Equal("Player1", scores.currentsavedgame.singleplayerscoresnames[6]);
                Assert.Equal(1200000f, scores.currentsavedgame.singleplayerscoresnumbers[6]);
            }
        }

        [Fact]
        public void ClassicPuzzleIsPickedCompletedAndNextOneStarts()
        {
            Harness.UseTempStorage();
            Guide.SimulateTrialMode = false;
            try
            {
                using (jigProgram game = Harness.New<jigProgram>())
                using (Pad pad = new Pad(game))
                {
                    pad.ToMainMenu();
                    pad.Tap(Pad.DPadDown);
                    pad.Tap(Pad.A);
                    pad.WaitFor<jigclassiclobby>();
                    pad.Tap(Pad.A);
                    pad.Tap(Pad.A);
                    pad.Tap(Pad.Y);
                    pad.WaitFor<MessageBoxScreen>();
                    pad.Tap(Pad.A);
                    puzzleselectscreen select = pad.WaitFor<puzzleselectscreen>();
                    pad.Until(() => Field<bool>(select, "gottextures"), 1800, "thumbnails");
                    // the second picture; the cut count row: 4, then back to 3
                    pad.Tap(Pad.DPadRight);
                    pad.Tap(Pad.DPadDown);
                    pad.Tap(Pad.DPadRight);
                    Jiggameplayinfomationstorage choice = (Jiggameplayinfomationstorage)HexyTrench.Program.currentgameinfostorage;
                    Assert.Equal(4, choice.classicmodenextnumberofcuts);
                    pad.Tap(Pad.DPadLeft);
                    Assert.Equal(3, choice.classicmodenextnumberofcuts);
                    string picture = choice.classicmodenexttexture;
                    Assert.Equal(jigProgram.generatenewbaselist()[1].imagepath, picture);
                    pad.Tap(Pad.A);
                    pad.WaitFor<MessageBoxScreen>();
                    pad.Tap(Pad.A);

                    jigsawplayscreen play = pad.WaitFor<jigsawplayscreen>(3600);
                    Assert.True(Field<bool>(play, "classicmode"));
                    Assert.Equal(3, play.currentboard.GetLength(1));
                    pad.Assemble(play);
                    Assert.True(play.gameover);
                    Assert.True(Field<bool>(play, "playerwon"));
                    Assert.Single(play.peicecolections);

                    // "Puzzle Complete!!", then A: pick the next one, "Ready?", and it starts
                    pad.Until(() => Field<bool>(play, "showgameoverscreen"), 3600, "puzzle complete");
                    pad.Tap(Pad.A);
                    select = pad.WaitFor<puzzleselectscreen>();
                    pad.Until(() => Field<bool>(select, "gottextures"), 1800, "thumbnails");
                    pad.Tap(Pad.A);
                    pad.Until(() => pad.Top<MessageBoxScreen>() != null && pad.Top<MessageBoxScreen>().message.StartsWith("Ready?"), 600, "Ready?");
                    pad.Tap(Pad.A);
                    pad.Until(() => Field<bool>(play, "nextpuzzleready") && Field<bool>(play, "drawloadingscreen"), 3600, "next puzzle built");
                    pad.Tap(Pad.A);
                    pad.Until(() => !play.gameover, 600, "next puzzle");
                    Assert.True(play.peicecolections.Count > 1);
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void StartPausesAndQuitGoesToTheMainMenu()
        {
            Harness.UseTempStorage();
            using (jigProgram game = Harness.New<jigProgram>())
            using (Pad pad = new Pad(game))
            {
                jigsawplayscreen play = pad.StartMadness();
                pad.Go(play);
                pad.Until(() => Field<bool>(play, "startready"), 60, "pause allowed");
                pad.Tap(Pad.Start);
                jigpausescreen pause = pad.WaitFor<jigpausescreen>();
                Assert.False(play.IsActive);
                string[] entries = ((IList<MenuEntry>)typeof(MenuScreen).GetProperty("MenuEntries", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pause)).Select(e => e.Text).ToArray();
                Assert.Equal(new[] { Resources.ResumeGame, Resources.control, Resources.hud, Resources.buygame, Resources.QuitGame }, entries);

                // Resume, then pause again and quit
                pad.Tap(Pad.A);
                pad.Until(() => play.IsActive, 600, "resumed");
                pad.Until(() => Field<bool>(play, "startready"), 60, "pause allowed again");
                pad.Tap(Pad.Start);
                pause = pad.WaitFor<jigpausescreen>();
                for (int i = 0; i < entries.Length - 1; i++)
                    pad.Tap(Pad.DPadDown);
                pad.Tap(Pad.A);
                pad.WaitFor<MessageBoxScreen>();
                pad.Tap(Pad.A);
                pad.WaitFor<Jigmainmenu>(3600);
                Assert.Null(pad.Top<jigsawplayscreen>());
            }
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
        }

        static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
        }

        /// <summary>
        /// Player One's Xbox 360 pad: an SDL virtual game controller in the game's own SDL. SDL's events are
        /// pumped before each frame, as the game's run loop does (Game.RunOneFrame alone does not).
        /// </summary>
        sealed class Pad : IDisposable
        {
            public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, LeftShoulder = 9, RightShoulder = 10,
                DPadUp = 11, DPadDown = 12, DPadLeft = 13, DPadRight = 14;
            public const int LeftTrigger = 4, RightTrigger = 5;

            [StructLayout(LayoutKind.Sequential)]
            struct SDL_VirtualJoystickDesc
            {
                public ushort version, type, naxes, nbuttons, nhats, vendor_id, product_id, padding;
                public uint button_mask, axis_mask;
                public IntPtr name, userdata, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLED, SendEffect;
            }
            const string sdl = "libSDL2-2.0.so.0";
            [DllImport(sdl)] static extern int SDL_JoystickAttachVirtualEx(ref SDL_VirtualJoystickDesc desc);
            [DllImport(sdl)] static extern IntPtr SDL_JoystickOpen(int device_index);
            [DllImport(sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
            [DllImport(sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

            public readonly jigProgram game;
            readonly object platform;
            readonly MethodInfo pump;
            // what other threads (the play screen's puzzle builder) hand to the game's thread
            readonly MethodInfo uithread = typeof(Game).Assembly.GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            readonly IntPtr joystick;

            public Pad(jigProgram game) // the pool's game too: it is a jigProgram
            {
                this.game = game;
                game.RunOneFrame();
                platform = typeof(Game).GetField("Platform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
                pump = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.Instance | BindingFlags.NonPublic);
                SDL_VirtualJoystickDesc desc = new SDL_VirtualJoystickDesc();
                desc.version = 1;
                desc.type = 1;
                desc.naxes = 6;
                desc.nbuttons = 15;
                desc.button_mask = (1u << 15) - 1;
                desc.axis_mask = (1u << 6) - 1;
                desc.name = Marshal.StringToHGlobalAnsi("Xbox 360 Controller (test)");
                int index = SDL_JoystickAttachVirtualEx(ref desc);
                Assert.True(index >= 0, "no SDL virtual controller");
                joystick = SDL_JoystickOpen(index);
                Trigger(LeftTrigger, 0);
                Trigger(RightTrigger, 0);
                Step(2);
            }

            public void Dispose()
            {
                // let a puzzle that is being built finish, or the play screen's unload waits for it for ever
                jigsawplayscreen play = Top<jigsawplayscreen>();
                for (int i = 0; i < 600 && play != null && Field<bool>(play, "loadnexttexture"); i++)
                    Step();
            }

            public ScreenManager Screens { get { return game.screenManager; } }

            public void Step(int frames = 1)
            {
                for (int i = 0; i < frames; i++)
                {
                    pump.Invoke(platform, null);
                    game.RunOneFrame();
                    uithread.Invoke(null, null);
                }
            }

            /// <summary>Steps until the condition holds; fails after the given frames (60 a second of game time).</summary>
            public void Until(Func<bool> done, int frames, string what)
            {
                for (int i = 0; !done(); i++)
                {
                    Assert.True(i < frames, "not reached after " + frames + " frames: " + what);
                    Step();
                }
            }

            public void Button(int button, bool down)
            {
                SDL_JoystickSetVirtualButton(joystick, button, (byte)(down ? 1 : 0));
            }

            public void Trigger(int axis, float amount)
            {
                SDL_JoystickSetVirtualAxis(joystick, axis, (short)Math.Clamp(-32768f + amount * 65535f, -32768f, 32767f));
            }

            /// <summary>Press for a few frames, then release and let the game see the release.</summary>
            public void Tap(int button)
            {
                Button(button, true);
                Step(3);
                Button(button, false);
                Step(3);
            }

            public T Top<T>() where T : GameScreen
            {
                return Screens.GetScreens().OfType<T>().LastOrDefault();
            }

            public T WaitFor<T>(int frames = 1800) where T : GameScreen
            {
                Until(() => Top<T>() != null && Top<T>().ScreenState == ScreenState.Active, frames, typeof(T).Name);
                return Top<T>();
            }

            /// <summary>Splash, then the main menu.</summary>
            public void ToMainMenu()
            {
                Until(() => Top<openingsplashscreen>() != null, 1200, "splash");
                Tap(A);
                WaitFor<Jigmainmenu>();
            }

            /// <summary>The lobby: A joins a team, A says ready, Y asks whether everyone is ready and A confirms.</summary>
            public jigsawplayscreen Lobby()
            {
                WaitFor<madnesslobby>();
                Tap(A);
                Tap(A);
                Tap(Y);
                WaitFor<MessageBoxScreen>();
                Tap(A);
                jigsawplayscreen play = WaitFor<jigsawplayscreen>(3600);
                return play;
            }

            public jigsawplayscreen StartMadness()
            {
                ToMainMenu();
                Tap(A);
                return Lobby();
            }

            Vector2 Hand(jigsawplayscreen play)
            {
                return Field<jigsawplayer[]>(play, "currentplayers")[0].mycoursourposition;
            }

            /// <summary>Moves the hand with the d-pad (12 pixels a frame) to within 6 pixels of the target.</summary>
            public bool MoveHand(jigsawplayscreen play, Vector2 target)
            {
                for (int i = 0; i < 600; i++)
                {
                    if (!play.IsActive)
                        return false;
                    Vector2 d = target - Hand(play);
                    bool right = d.X > 6, left = d.X < -6;
                    bool down = !right && !left && d.Y > 6, up = !right && !left && d.Y < -6;
                    Button(DPadRight, right);
                    Button(DPadLeft, left);
                    Button(DPadDown, down);
                    Button(DPadUp, up);
                    if (!right && !left && !up && !down)
                        return true;
                    Step();
                }
                Assert.Fail("the hand did not reach " + target + " (at " + Hand(play) + ")");
                return false;
            }

            /// <summary>3-2-1-Go, the pieces fly out; in the trial the controls overlay shows by itself and Y slides it away.</summary>
            public void Go(jigsawplayscreen play)
            {
                Until(() => play.gamestarted && play.currentboard.Cast<jigsawpiece>().All(p => p.attargetlocation), 1800, "pieces scattered");
                if (Guide.IsTrialMode)
                {
                    Until(() => Field<bool>(play, "drawcontroilscreen"), 600, "controls overlay");
                    Tap(Y);
                    Until(() => !Field<bool>(play, "drawcontroilscreen"), 300, "controls overlay away");
                }
            }

            /// <summary>
            /// Plays the puzzle: grabs a loose piece with A, turns it upright with the right trigger, carries it to
            /// its place and lets go, until one group is left. The top-left piece goes first and is locked in place
            /// with X; the others join onto it. X is pressed again whenever the lock is ready (which also keeps
            /// the lock hint away); if the hint shows anyway, A closes it.
            /// </summary>
            public void Assemble(jigsawplayscreen play)
            {
                Go(play);
                jigsawpiece anchor = play.currentboard[0, 0];
                for (int round = 0; round < 100 && play.peicecolections.Count > 1 && !play.gameover; round++)
                {
                    if (!play.IsActive)
                    {
                        // the lock hint
                        Tap(A);
                        Step(10);
                        continue;
                    }
                    bool anchorhome = Vector2.Distance(anchor.myposition, anchor.myperfectposition) < 20 && Math.Abs(anchor.myrotation) < 1;
                    if (anchorhome && !anchor.mygroup.locked && play.fadeready)
                    {
                        Tap(X);
                        continue;
                    }
                    jigsawpiece next = anchorhome
                        ? play.currentboard.Cast<jigsawpiece>().First(p => p.mygroup != anchor.mygroup)
                        : anchor;
                    if (!MoveHand(play, next.myposition))
                        continue;
                    Step(2);
                    Button(A, true);
                    Step(3);
                    jigsawplayer me = Field<jigsawplayer[]>(play, "currentplayers")[0];
                    if (me.holdingpiece)
                    {
                        jigsawplayscreen.piecegroup group = me.currentgroupholding;
                        jigsawpiece held = play.currentboard[me.currentpiecey, me.currentpiecex];
                        for (int turn = 0; turn < 4 && Math.Abs(held.myrotation) > 1; turn++)
                        {
                            Trigger(RightTrigger, 1);
                            Step(2);
                            Trigger(RightTrigger, 0);
                            Step(1);
                            Until(() => !group.rotate, 300, "turn");
                        }
                        // where the piece goes, measured from where the top-left piece is once that is in place
                        Vector2 place = held == anchor || Vector2.Distance(anchor.myposition, anchor.myperfectposition) >= 20
                            ? held.myperfectposition
                            : anchor.myposition + held.myperfectposition - anchor.myperfectposition;
                        group.findcenterpoint();
                        MoveHand(play, group.groupcenterpoint + place - held.myposition);
                    }
                    Button(A, false);
                    Step(2);
                    if (anchor.mygroup.locked && play.fadeready)
                        Tap(X);
                }
                Step(2);
            }
        }
    }
}
