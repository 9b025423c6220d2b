/*
 * Each test builds a fresh pool game through Pool.Menu and usually plays into a frame with
 * Pool.Frame. From there it presses pad buttons straight into a screen's HandleInput, and waits
 * with Pool.Active or Closed for the screen stack to change. Private state, such as the menus'
 * entries, the credits page and poolscreen's flags, is read and written by reflection through
 * Pool.Get, Pool.Set and Page. Dispose puts back the static state these tests change: the game
 * info, the trial flag and the potted balls display. That way the next test in the shared game
 * collection starts as the game does.
 */
using System;
using System.Linq;
using HexyTrench;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using NormalMappingEffect;
using NormalMappingEffect.screens;
using Xunit;

namespace GameTests
{
    /// <summary>The pool's pause menu, trial cut-off, tournament ends, high scores and credits, through the pool's own screens.</summary>
    [Collection("game")]
    public class PoolMenuTests : IDisposable
    {
        /// <summary>
        /// xUnit calls Dispose after each test, so this cleanup runs even when an assertion has
        /// failed.
        /// </summary>
        public void Dispose() { Program.currentgameinfostorage = null; Guide.SimulateTrialMode = true; NormalMappingEffectGame.alwaysraiseholder = false; }

        static void Press(GameScreen screen, params Buttons[] buttons)
        {
            // Each button goes in as its own input state with no frame run in between, so several
            // buttons make a quick series of separate presses.
            foreach (Buttons b in buttons) screen.HandleInput(Harness.Pad(b));
        }

        /// <summary>
        /// menuEntries is private and read by reflection. Its indices match the DPadDown counts the
        /// tests press, such as Potted Balls Display at 4.
        /// </summary>
        static System.Collections.Generic.List<MenuEntry> Entries(MenuScreen menu) => Pool.Get<System.Collections.Generic.List<MenuEntry>>(menu, "menuEntries");

        /// <summary>
        /// GetField is called on typeof(creditsscreen) rather than on the object's type, because a
        /// private field of a base class is not found through a derived type. The call with a
        /// poolcredits shows that poolcredits is a creditsscreen.
        /// </summary>
        static int Page(creditsscreen credits) => (int)typeof(creditsscreen).GetField("currentpage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(credits);

        static poolpausescreen Pause(NormalMappingEffectGame game, poolscreen ps)
        {
            // Start on the frame opens the pause menu, and the result is returned once that menu
            // is active on top.
            ps.HandleInput(Harness.Pad(Buttons.Start));
            return Pool.Active<poolpausescreen>(game);
        }

        /// <summary>
        /// Waits up to 120 frames for the screen to leave the stack entirely, not just to lose
        /// focus.
        /// </summary>
        static void Closed(NormalMappingEffectGame game, GameScreen screen) =>
            Harness.RunUntil(game, () => !game.screenManager.GetScreens().Contains(screen), 120, screen.GetType().Name + " closed");

        [Fact]
        public void PauseEntriesResumeShowControlsTogglePottedBallsAndMoveTheHud()
        {
            using (NormalMappingEffectGame game = Pool.Menu())
            {
                poolscreen ps = Pool.Frame(game);
                poolpausescreen pause = Pause(game, ps);
                // The exact texts fix the indices used below: Music at 2, Blur Effect at 3, Potted
                // Balls Display at 4, HUD at 5, Buy Game at 6 and Quit Game at 7.
                Assert.Equal(new[] { "Resume Game", "Controls", "Music: On", "Blur Effect: Off", "Potted Balls Display: Off", "HUD", "Buy Game", "Quit Game" },
                    Entries(pause).Select(e => e.Text).ToArray());
                Press(pause, Buttons.A); // Resume
                Closed(game, pause);
                // Resume hands back to the same poolscreen object, not to a new frame.
                Assert.Same(ps, Pool.Active<poolscreen>(game));

                pause = Pause(game, ps);
                Press(pause, Buttons.DPadDown, Buttons.A); // Controls: the pool's help pages
                Closed(game, pause);
                // drawcontroilscreen is the frame's own flag, so Controls draws help inside
                // poolscreen instead of pushing a screen.
                Assert.True(Pool.Get<bool>(ps, "drawcontroilscreen"));
                Press(ps, Buttons.A); // the pausing pad closes the help
                // The flag clears on a later frame rather than at the press, so it is waited on
                // for up to 300 frames.
                Harness.RunUntil(game, () => !Pool.Get<bool>(ps, "drawcontroilscreen"), 300, "help closed");

                pause = Pause(game, ps);
                // Four downs from Resume reach index 4.
                for (int i = 0; i < 4; i++) Press(pause, Buttons.DPadDown);
                Press(pause, Buttons.A); // Potted Balls Display: On
                // The press flips the static alwaysraiseholder at once and renames the same entry,
                // and Dispose sets the static back to false.
                Assert.True(NormalMappingEffectGame.alwaysraiseholder);
                Assert.Equal("Potted Balls Display: On", Entries(pause)[4].Text);

                Press(pause, Buttons.DPadDown, Buttons.A); // HUD: the mover takes the pause menu's place
                Poolhudmoverscreen mover = Pool.Active<Poolhudmoverscreen>(game);
                Closed(game, pause);
                // The mover's amount and the live Program.hudedgex are both moved by 10, so
                // leaving without saving has a change to undo.
                float x = Program.hudedgex;
                mover.hudxamount = x + 10;
                Program.hudedgex = x + 10;
                Press(mover, Buttons.B); // leave without saving: the old place comes back
                // B asks first, and A on that box confirms leaving, after which hudedgex must be
                // back to x.
                Press(Pool.Active<poolmessageboxscreen>(game), Buttons.A);
                Assert.Equal(x, Program.hudedgex);
                // The pause menu comes back in the mover's place, with onlyrealplayer expected
                // true for this one-pad frame.
                pause = Pool.Active<poolpausescreen>(game);
                Assert.True(pause.onlyrealplayer);
            }
        }

        [Fact]
        public void PauseBuyLeavesTheTrialOnAndQuitConfirmedGoesBackToThePoolMenu()
        {
            using (NormalMappingEffectGame game = Pool.Menu())
            {
                poolscreen ps = Pool.Frame(game);
                poolpausescreen pause = Pause(game, ps);
                // Six downs from Resume reach index 6.
                for (int i = 0; i < 6; i++) Press(pause, Buttons.DPadDown);
                Assert.Equal("Buy Game", Entries(pause)[6].Text);
                Press(pause, Buttons.A); // the marketplace buys nothing: still a trial, still paused
                // One frame is run so that a purchase, had one happened, could show in
                // Guide.IsTrialMode.
                game.RunOneFrame();
                Assert.True(Guide.IsTrialMode);
                Assert.Same(pause, Pool.Active<poolpausescreen>(game));

                Press(pause, Buttons.DPadDown, Buttons.A); // Quit Game -> confirm
                Press(Pool.Active<poolmessageboxscreen>(game), Buttons.A);
                Pool.Active<poolmainmenu>(game);
                // After the quit, the static game info is still the pool's, and its poolaigame is
                // true.
                Assert.True(((poolgameinfostorage)Program.currentgameinfostorage).poolaigame);
                // The pause screen has left the stack as well, so the quit did not just cover it.
                Closed(game, pause);
            }
        }

        [Fact]
        public void TrialDemoEndsNearTheWinAndLeadsToTheBuyScreen()
        {
            using (NormalMappingEffectGame game = Pool.Menu())
            {
                Assert.True(Guide.IsTrialMode);
                poolscreen ps = Pool.Frame(game, 1); // a tournament frame: the entry is open in the trial
                // Player one gets the turn before the computer can begin a shot.
                Pool.Set(ps, "playerturn", 0);
                // Two balls of group 0 are kept, so the frame is near its end. The trial must stop
                // it there with the demoover box within 60 frames and no shot taken.
                poolball[] group = ps.balls.Cast<poolball>().Where(b => b.mytype == 0).Take(2).ToArray();
                // The cue ball goes to (-100, -36) and the kept balls to (-130, -66) and (-60, 0).
                // With groups set, Arrange gives Team 1 myballcolors 0, so these are player one's
                // balls.
                Pool.Arrange(ps, Pool.At(-100, -36), true, (group[0], Pool.At(-130, -66)), (group[1], Pool.At(-60, 0)));
                poolmessageboxscreen demoover = Pool.Active<poolmessageboxscreen>(game, 60);
                Assert.Equal(poolResource.demoover, demoover.basemessage);
                Press(demoover, Buttons.A); // buy: the profile is not on LIVE, so no marketplace, and the box leads on
                MessageBoxScreen nomarket = Pool.Active<MessageBoxScreen>(game);
                Assert.Equal(Resources.nomarketplace, nomarket.basemessage);
                Press(nomarket, Buttons.A);
                poolbuymescreen buy = Pool.Active<poolbuymescreen>(game);
                // boottomainmenu is expected true here, and Y is shown below to lead to
                // poolmainmenu.
                Assert.True(buy.boottomainmenu);
                Press(buy, Buttons.A); // buys nothing
                game.RunOneFrame();
                Assert.True(Guide.IsTrialMode);
                // Y is awaited until changepagetime passes 5, with up to 900 frames allowed.
                Harness.RunUntil(game, () => buy.changepagetime > 5, 900, "exit offered");
                Press(buy, Buttons.Y);
                Pool.Active<poolmainmenu>(game, 600);
                // Sixty more frames show that the menu stays on top, exactly one poolmainmenu is
                // on the stack and no buy screen lingers under it.
                for (int i = 0; i < 60; i++) game.RunOneFrame();
                Assert.IsType<poolmainmenu>(game.screenManager.GetScreens().Last());
                Assert.Single(game.screenManager.GetScreens().OfType<poolmainmenu>());
                Assert.Empty(game.screenManager.GetScreens().OfType<poolbuymescreen>());
            }
        }

        /// <summary>A tournament frame in which player one either pots the black legally or pots it early and loses.</summary>
        static poolscreen TournyFrame(NormalMappingEffectGame game, bool win)
        {
            // Entry 1 on the main menu starts the tournament.
            poolscreen ps = Pool.Frame(game, 1);
            Pool.Set(ps, "playerturn", 0); // before a computer that drew the break starts its shot
            // The single ball of mytype 3 is used as the black, and the first of mytype 0 as one
            // of player one's own balls.
            poolball black = ps.balls.Cast<poolball>().Single(b => b.mytype == 3);
            poolball own = ps.balls.Cast<poolball>().First(b => b.mytype == 0);
            // Shoot(-1, -1) from (-100, -36) runs along (-30, -30) to the black at (-130, -66). To
            // win, only the black is left. To lose, one own ball is also left at (60, 40), off
            // that line, so potting the black is early.
            if (win) Pool.Arrange(ps, Pool.At(-100, -36), true, (black, Pool.At(-130, -66)));
            else Pool.Arrange(ps, Pool.At(-100, -36), true, (black, Pool.At(-130, -66)), (own, Pool.At(60, 40)));
            return ps;
        }

        static void GameOverA(NormalMappingEffectGame game, poolscreen ps)
        {
            // A is taken as the game-over choice only once covreedtimer is above 0.5 and
            // gameoverfadetextwait is above 2.
            Harness.RunUntil(game, () => Pool.Get<float>(ps, "covreedtimer") > 0.5f && Pool.Get<float>(ps, "gameoverfadetextwait") > 2, 900, "game over shown"); // about 675 Updates
            Press(ps, Buttons.A);
        }

        [Fact]
        public void LostTournamentRoundEndsTheTournament()
        {
            // The trial is off for the tournament, and Dispose turns it back on.
            Guide.SimulateTrialMode = false;
            using (NormalMappingEffectGame game = Pool.Menu())
            {
                poolscreen ps = TournyFrame(game, false);
                poolgameinfostorage info = (poolgameinfostorage)Program.currentgameinfostorage;
                // The first round's ailevel is kept, to show that a restart goes back to it.
                int first = info.ailevel;
                Pool.Shoot(game, ps, -1, -1, 60); // the black goes down with a ball of the group left
                Assert.True(Pool.Get<bool>(ps, "gameover"));
                // winner 1 is Team 2, the computer's side.
                Assert.Equal(1, Pool.Get<int>(ps, "winner"));
                GameOverA(game, ps); // not the next round: the tournament's end
                // After A the frame is still over, the round is still 0, there is no fade to a
                // next round and the tournament is not won.
                Assert.True(Pool.Get<bool>(ps, "gameover"));
                Assert.Equal(0, Pool.Get<int>(ps, "tornyround"));
                Assert.False(ps.tornyfadeout);
                Assert.False(Pool.Get<bool>(ps, "wontorny"));
                Press(ps, Buttons.A); // restart: round one against the first round's computer
                Assert.False(Pool.Get<bool>(ps, "gameover"));
                Assert.Equal(0, Pool.Get<int>(ps, "tornyround"));
                Assert.Equal(first, info.ailevel);
            }
        }

        [Fact]
        public void WinningTheLastTournamentRoundWinsTheTournament()
        {
            Guide.SimulateTrialMode = false;
            using (NormalMappingEffectGame game = Pool.Menu())
            {
                poolscreen ps = TournyFrame(game, true);
                Pool.Set(ps, "tornyround", ps.tornyroundmax); // the fourth round
                Pool.Shoot(game, ps, -1, -1, 60);
                Assert.True(Pool.Get<bool>(ps, "gameover"));
                Assert.Equal(0, Pool.Get<int>(ps, "winner"));
                GameOverA(game, ps); // no fifth round: the tournament's end
                Assert.True(Pool.Get<bool>(ps, "wontorny"));
                Assert.True(Pool.Get<bool>(ps, "gameover"));
                Assert.False(ps.tornyfadeout);
                // hightornyround records the furthest round reached, here tornyroundmax.
                Assert.Equal(ps.tornyroundmax, Pool.Get<int>(ps, "hightornyround"));
            }
        }

        [Fact]
        public void SinglePlayerAndMultiplayerOpenInTheTrialAndSystemLinkCreateReachesTheSessionLobby()
        {
            using (NormalMappingEffectGame game = Pool.Menu())
            {
                Assert.True(Guide.IsTrialMode);
                Press(Pool.Active<poolmainmenu>(game), Buttons.DPadDown, Buttons.DPadDown, Buttons.A); // Single Player
                poolsingleplayerlobby lobby = Pool.Active<poolsingleplayerlobby>(game);
                // B is pressed only after the lobby's bbuttontimer passes 0.3, as in the jigsaw's
                // lobby test.
                Harness.RunUntil(game, () => lobby.bbuttontimer > 0.3f, 60, "lobby settled");
                Press(lobby, Buttons.B); // back to a new main menu
                // B builds a new main menu, so the wait is for one whose storage has loaded again,
                // up to 900 frames. Three downs then reach Multiplayer.
                Press(Pool.Active<poolmainmenu>(game, 900, m => m.everythingloaded), Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.A); // Multiplayer
                Press(Pool.Active<poolCreateOrFindSessionScreen>(game), Buttons.DPadDown, Buttons.DPadDown, Buttons.A); // System Link: Create
                Press(Pool.Active<poolliveselectscreen>(game), Buttons.A); // Start Game
                // Reaching the lobby means a NetworkSession exists. It is taken from the game's
                // services and disposed, so it does not outlive the game.
                Pool.Active<poolliveLobbyScreen>(game);
                ((Microsoft.Xna.Framework.Net.NetworkSession)game.Services.GetService(typeof(Microsoft.Xna.Framework.Net.NetworkSession))).Dispose();
            }
        }

        [Fact]
        public void HighScoresAndCreditsOpenFromThePoolMenuAndPage()
        {
            using (NormalMappingEffectGame game = Pool.Menu())
            {
                poolmainmenu menu = Pool.Active<poolmainmenu>(game);
                // The index is found by text, so the presses follow wherever the menu lists High
                // Scores.
                int high = Entries(menu).FindIndex(e => e.Text == "High Scores");
                for (int i = 0; i < high; i++) Press(menu, Buttons.DPadDown);
                Press(menu, Buttons.A);
                poolsuperhighscorescreen scores = Pool.Active<poolsuperhighscorescreen>(game);
                // The first single-player name must come from the table stored on the device.
                Assert.Equal("Nomad Player 77", scores.currentsavedgame.singleplayerscoresnames[0]); // the table saved on the device
                Press(scores, Buttons.DPadRight);
                Assert.Equal(1, scores.currentpage);
                game.RunOneFrame(); // the 2-4 player page draws
                // The pages wrap: right from 1 gives 0, and left from 0 gives 1, so there are two
                // pages.
                Press(scores, Buttons.DPadRight);
                Assert.Equal(0, scores.currentpage);
                Press(scores, Buttons.DPadLeft);
                Assert.Equal(1, scores.currentpage);
                Press(scores, Buttons.Y);
                Closed(game, scores);

                menu = Pool.Active<poolmainmenu>(game);
                Press(menu, Buttons.DPadDown, Buttons.A); // Credits, the entry below
                poolcredits credits = Pool.Active<poolcredits>(game);
                // Ten pages have indices 0 to 9, and nine A presses, each followed by a frame,
                // reach page 9.
                Assert.Equal(10, credits.maxpages);
                Assert.All(credits.credits, t => Assert.NotNull(t));
                for (int i = 0; i < 9; i++) { Press(credits, Buttons.A); game.RunOneFrame(); }
                Assert.Equal(9, Page(credits));
                // DPadLeft steps back one page, to 8.
                Press(credits, Buttons.DPadLeft);
                Assert.Equal(8, Page(credits));
                Press(credits, Buttons.A, Buttons.A); // past the last page closes
                Closed(game, credits);
                // Closing the credits returns to the pool's main menu.
                Pool.Active<poolmainmenu>(game);
            }
        }
    }
}
