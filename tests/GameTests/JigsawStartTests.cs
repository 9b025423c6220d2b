/*
 * Checks the jigsaw's cold start. The opening splash must appear within 60 frames, and Enter on
 * the keyboard dismisses it. Within 600 more frames the top MainMenuScreen must be a Jigmainmenu.
 */
using ExtreameJigsawMadness;
using ExtreameJigsawMadness.jigscreens;
using HexyTrench;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GameTests
{
    [Collection("game")]
    public class JigsawStartTests
    {
        [Fact]
        public void StartShowsSplashThenMainMenu()
        {
            Harness.UseTempStorage();
            using (jigProgram game = Harness.New<jigProgram>())
            {
                Harness.RunUntil(game, () => Harness.Top<openingsplashscreen>(game.screenManager) != null, 60, "splash");
                Harness.Top<openingsplashscreen>(game.screenManager).HandleInput(Harness.Keys(Keys.Enter));
                Harness.RunUntil(game, () => Harness.Top<MainMenuScreen>(game.screenManager) is Jigmainmenu, 600, "main menu");
            }
        }
    }
}
