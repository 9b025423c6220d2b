/*
 * Walks the jigsaw's main menu as a player would, in the trial that the game collection starts in.
 * Menu.Start builds a game on temporary storage and skips the splash. Ready waits for an active
 * main menu whose storage has loaded, and every test ends on it to show that the screen it opened
 * handed control back. Select counts DPadDown presses from a known highlight, so its entry numbers
 * hold only for the trial's menu order. Active waits for a given screen to be on top, which is how
 * each step waits for the previous press to take effect.
 */
using System;
using System.Linq;
using ExtreameJigsawMadness;
using ExtreameJigsawMadness.jigscreens;
using HexyTrench;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GameTests
{
    /// <summary>The jigsaw's start up to its main menu, and choosing entries as a player does.</summary>
    static class Menu
    {
        // Jigmainmenu.resetmenu's order in the trial (the Buy entry is listed only there).
        public const int madness = 0, classic = 1, controls = 2, hexy = 3, buy = 4, grunt = 5, storage = 6, credits = 7, exit = 8;

        /// <summary>Starts jigProgram, skips the splash and waits for the menu with its storage read.</summary>
        public static jigProgram Start()
        {
            Harness.UseTempStorage();
            jigProgram game = Harness.New<jigProgram>();
            Harness.RunUntil(game, () => Harness.Top<openingsplashscreen>(game.screenManager) != null, 60, "splash");
            Harness.Top<openingsplashscreen>(game.screenManager).HandleInput(Harness.Keys(Keys.Enter));
            Ready(game);
            return game;
        }

        /// <summary>Waits until the main menu is the active screen again, with its storage read.</summary>
        public static Jigmainmenu Ready(jigProgram game)
        {
            // Only the last screen is checked, so a main menu hidden under another screen, or one
            // still reading storage with everythingloaded false, keeps the wait going for up to
            // 600 frames.
            Harness.RunUntil(game, () => game.screenManager.GetScreens().LastOrDefault() is Jigmainmenu m && m.IsActive && m.everythingloaded, 600, "main menu");
            return (Jigmainmenu)game.screenManager.GetScreens().Last();
        }

        /// <summary>Moves down from the highlighted entry (the first, unless given) to the entry with the pad and presses A.</summary>
        public static void Select(jigProgram game, int entry, int from = 0)
        {
            // Ready comes first, so the presses never go to a menu that is still loading.
            Jigmainmenu menu = Ready(game);
            // Each press moves the highlight down by one, so entry 3 reached from 1 takes two
            // presses. When from is not below entry, no move is made and A picks whatever is
            // highlighted.
            for (int i = from; i < entry; i++) menu.HandleInput(Harness.Pad(Buttons.DPadDown));
            menu.HandleInput(Harness.Pad(Buttons.A));
        }

        /// <summary>Waits until a screen of the type is on top and active.</summary>
        public static T Active<T>(jigProgram game, int frames = 600) where T : GameScreen
        {
            // The cast below is valid because the wait only ends with an active T as the last
            // screen.
            Harness.RunUntil(game, () => game.screenManager.GetScreens().LastOrDefault() is T s && s.IsActive, frames, typeof(T).Name);
            return (T)game.screenManager.GetScreens().Last();
        }

        public static void Frames(jigProgram game, int frames)
        {
            // Runs a fixed number of frames with no condition, for settling that has no flag to
            // wait on.
            for (int i = 0; i < frames; i++) game.RunOneFrame();
        }
    }

    [Collection("game")]
    public class MenuTests
    {
        [Fact]
        public void MadnessEntryOpensTheLobbyAndBLeavesIt()
        {
            using (jigProgram game = Menu.Start())
            {
                Menu.Select(game, Menu.madness);
                madnesslobby lobby = Menu.Active<madnesslobby>(game);
                // The lobby replaces the main menu rather than covering it.
                Assert.DoesNotContain(game.screenManager.GetScreens(), s => s is MainMenuScreen);
                // B is pressed only after the lobby's bbuttontimer passes 0.3, the same wait the
                // pool's lobby test uses.
                Harness.RunUntil(game, () => lobby.bbuttontimer > 0.3f, 60, "lobby settled");
                lobby.HandleInput(Harness.Pad(Buttons.B));
                Menu.Ready(game);
            }
        }

        [Fact]
        public void LockedEntriesInTheTrialShowTheLockedBoxAndItsABuys()
        {
            using (jigProgram game = Menu.Start())
            {
                // at keeps the highlight where the last Select left it. Classic is one press from
                // 0, Hexy is two from 1, and Grunt is two from 3.
                int at = 0;
                foreach (int entry in new[] { Menu.classic, Menu.hexy, Menu.grunt })
                {
                    Menu.Select(game, entry, at);
                    at = entry;
                    MessageBoxScreen box = Menu.Active<MessageBoxScreen>(game);
                    Assert.Equal(jigResource1.featurelocked, box.basemessage);
                    // B dismisses the first two boxes back to the menu, but A on the last box,
                    // Grunt's, goes on to the buy screen.
                    box.HandleInput(Harness.Pad(entry == Menu.grunt ? Buttons.A : Buttons.B));
                    if (entry != Menu.grunt) Menu.Ready(game);
                }
                Menu.Active<buymescreen>(game);
                // Neither a locallobby nor a LoadingScreen may be left behind the buy screen.
                Assert.DoesNotContain(game.screenManager.GetScreens(), s => s is locallobby || s is LoadingScreen);
            }
        }

        [Fact]
        public void ControlsTurnPagesAndBReturns()
        {
            using (jigProgram game = Menu.Start())
            {
                Menu.Select(game, Menu.controls);
                jighelpscreen help = Menu.Active<jighelpscreen>(game);
                help.HandleInput(Harness.Pad(Buttons.DPadRight));
                Assert.Equal(1, help.currentpage);
                // The pages wrap: right from page 0 gives 1, and two lefts from 1 pass through 0
                // to page 2, the last one.
                help.HandleInput(Harness.Pad(Buttons.DPadLeft));
                help.HandleInput(Harness.Pad(Buttons.DPadLeft));
                Assert.Equal(2, help.currentpage);
                help.HandleInput(Harness.Pad(Buttons.B));
                Menu.Ready(game);
            }
        }

        [Fact]
        public void CreditsPageToTheEndThenReturn()
        {
            using (jigProgram game = Menu.Start())
            {
                Menu.Select(game, Menu.credits);
                jigcredits credits = Menu.Active<jigcredits>(game);
                // Each A moves one page on, so maxpages - 1 presses reach the last page, which
                // must stay open for two more frames.
                for (int i = 1; i < credits.maxpages; i++) credits.HandleInput(Harness.Pad(Buttons.A));
                Menu.Frames(game, 2);
                Assert.False(credits.IsExiting);
                // One more A past the last page starts the exit.
                credits.HandleInput(Harness.Pad(Buttons.A));
                Assert.True(credits.IsExiting);
                Menu.Ready(game);
            }
        }

        [Fact]
        public void BuyEntryStaysUnpaidAndYReturnsAfterFiveSeconds()
        {
            using (jigProgram game = Menu.Start())
            {
                Menu.Select(game, Menu.buy);
                buymescreen buy = Menu.Active<buymescreen>(game);
                // A asks to buy and Y is pressed at once, but within five frames the trial is
                // still on and the same buy screen is still on top.
                buy.HandleInput(Harness.Pad(Buttons.A));
                buy.HandleInput(Harness.Pad(Buttons.Y));
                Menu.Frames(game, 5);
                Assert.True(Guide.IsTrialMode);
                Assert.Same(buy, game.screenManager.GetScreens().Last());
                // changepagetime must pass 5, with up to 400 frames allowed, before Y leaves the
                // screen.
                Harness.RunUntil(game, () => buy.changepagetime > 5f, 400, "five seconds");
                buy.HandleInput(Harness.Pad(Buttons.Y));
                Menu.Ready(game);
            }
        }

        [Fact]
        public void StorageEntryChoosesTheDeviceAgain()
        {
            using (jigProgram game = Menu.Start())
            {
                // The device chosen before is kept, to show that a new one is picked rather than
                // the old one reused.
                Microsoft.Xna.Framework.Storage.StorageDevice before = Program.currentgameinfostorage.singleplayerstorage;
                Menu.Select(game, Menu.storage);
                Jigmainmenu menu = Menu.Ready(game);
                // Choosing storage goes straight back to the menu, with no box in the way.
                Assert.DoesNotContain(game.screenManager.GetScreens(), s => s is MessageBoxScreen);
                Assert.True(menu.gotstoragedavice);
                Assert.NotNull(Program.currentgameinfostorage.singleplayerstorage);
                Assert.NotSame(before, Program.currentgameinfostorage.singleplayerstorage);
            }
        }

        [Fact]
        public void ExitAsksFirstAndInTheTrialShowsTheBuyScreen()
        {
            using (jigProgram game = Menu.Start())
            {
                Menu.Select(game, Menu.exit);
                // The Exit entry asks first, and B on that box cancels and leaves the menu
                // running.
                Menu.Active<MessageBoxScreen>(game).HandleInput(Harness.Pad(Buttons.B));
                Jigmainmenu menu = Menu.Ready(game);
                // B on the main menu itself also asks to quit, and this box's text is checked to
                // be ConfirmQuitGame.
                menu.HandleInput(Harness.Pad(Buttons.B));
                MessageBoxScreen box = Menu.Active<MessageBoxScreen>(game);
                Assert.Equal(Resources.ConfirmQuitGame, box.basemessage);
                box.HandleInput(Harness.Pad(Buttons.A));
                // In the trial, confirming opens jigbuymescreen, and exitgame stays false, so the
                // game is not told to close.
                Menu.Active<jigbuymescreen>(game);
                Assert.False(menu.exitgame);
            }
        }

        [Fact]
        public void XOnMadnessOpensTheHighScoresAndBReturns()
        {
            using (jigProgram game = Menu.Start())
            {
                // X acts on the highlighted entry, Madness at index 0 right after Start, and opens
                // its high scores.
                Menu.Ready(game).HandleInput(Harness.Pad(Buttons.X));
                Jighighscorescreen scores = Menu.Active<Jighighscorescreen>(game);
                scores.HandleInput(Harness.Pad(Buttons.B));
                Menu.Ready(game);
            }
        }
    }
}
