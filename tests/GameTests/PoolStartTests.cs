/*
 * Starts the game on temporary storage and checks the pool startup order: a pool splash screen
 * comes up, Enter on it leads to the pool main menu, and a pool screen is still present under that
 * menu. The first screen held by the screen manager must be the object in the game's static
 * currentpoolscreen field.
 */
using HexyTrench;
using Microsoft.Xna.Framework.Input;
using NormalMappingEffect;
using NormalMappingEffect.screens;
using Xunit;

namespace GameTests
{
    [Collection("game")]
    public class PoolStartTests
    {
        [Fact]
        public void StartShowsPoolSplashThenMainMenuOverTheRack()
        {
            Harness.UseTempStorage();
            using (NormalMappingEffectGame game = Harness.New<NormalMappingEffectGame>())
            {
                Harness.RunUntil(game, () => Harness.Top<poolopeningsplashscreen>(game.screenManager) != null, 60, "pool splash");
                Harness.Top<poolopeningsplashscreen>(game.screenManager).HandleInput(Harness.Keys(Keys.Enter));
                // The menu gets a much larger count than the splash (900 against 60) because it
                // comes up only after the splash has been dismissed.
                Harness.RunUntil(game, () => Harness.Top<poolmainmenu>(game.screenManager) != null, 900, "pool main menu");
                Assert.NotNull(Harness.Top<poolscreen>(game.screenManager));
                // Assert.Same compares references, so the screen at index 0 must be that exact
                // instance, not an equal copy.
                Assert.Same(game.screenManager.GetScreens()[0], NormalMappingEffectGame.currentpoolscreen);
            }
        }
    }
}
