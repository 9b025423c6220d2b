/*
 * Drives the jigsaw game from its main menu into the Hexy lobby with the trial switched off. It
 * starts the tutorial, checks that every lesson in its four-entry playlist exists beside the test
 * binaries, and then uses B to bring the main menu back. The trial flag is restored in a finally
 * block, so the other tests in the game collection still start in the trial.
 */
using System.IO;
using ExtreameJigsawMadness;
using ExtreameJigsawMadness.jigscreens;
using HexyTrench;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GameTests
{
    [Collection("game")]
    public class HexyTests
    {
        // Jigmainmenu's Hexy demo entry once the game is bought.
        const int hexyentry = 3;

        [Fact]
        public void HexyLobbyLoadsTheTutorialWithItsPlaylistAndBReturns()
        {
            // Off for this test only, because in the trial the Hexy entry shows the locked box
            // instead of its lobby, as MenuTests checks.
            Guide.SimulateTrialMode = false;
            try
            {
                using (jigProgram game = Menu.Start())
                {
                    Menu.Select(game, hexyentry);
                    JigHexylobby lobby = Menu.Active<JigHexylobby>(game);
                    // Two A presses, then Y, then A on the confirm box take the lobby to its
                    // loading screen, in the same order Pool.Frame uses for the pool's lobby.
                    lobby.HandleInput(Harness.Pad(Buttons.A));
                    lobby.HandleInput(Harness.Pad(Buttons.A));
                    lobby.HandleInput(Harness.Pad(Buttons.Y));
                    Menu.Active<MessageBoxScreen>(game).HandleInput(Harness.Pad(Buttons.A));
                    Assert.Contains(game.screenManager.GetScreens(), s => s is hexyloadingscreen);
                    Assert.Equal(4, Program.currentgameinfostorage.playlist.Count);
                    foreach (string lesson in Program.currentgameinfostorage.playlist)
                        Assert.True(File.Exists(Path.Combine(System.AppContext.BaseDirectory, lesson.Replace('\\', '/'))), lesson);
                    tutorialscreen tutorial = Menu.Active<tutorialscreen>(game);
                    Assert.Single(game.screenManager.GetScreens());
                    tutorial.HandleInput(Harness.Pad(Buttons.B));
                    Menu.Ready(game);
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }
    }
}
