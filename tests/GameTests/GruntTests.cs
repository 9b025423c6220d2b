/*
 * Plays Grunt Assault through the game's own menus with simulated gamepad input, with the trial
 * lock lifted for each test. Pads builds one frame of input for the first few controllers, and
 * Play feeds such frames through the menu entry, the lobby and its message boxes until the game
 * screen is active. The tests then drive that screen: a full round checked against the high-score
 * table, a crate's powerup, and the two-player choice between versus and coop.
 */
using System;
using System.Linq;
using ExtreameJigsawMadness;
using ExtreameJigsawMadness.jigruntstuff;
using ExtreameJigsawMadness.jigscreens;
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GameTests
{
    /// <summary>Grunt Assault behind the trial lock, which each test lifts for itself and puts back.</summary>
    [Collection("game")]
    public class GruntTests : IDisposable
    {
        // Jigmainmenu's Grunt Assault entry once the game is bought (no Buy entry above it).
        const int gruntentry = 4;

        /// <summary>
        /// xUnit builds a new instance for every test and disposes it afterwards, so this pair
        /// lifts and restores the lock around each test; Guide.SimulateTrialMode is static, and
        /// sharing the "game" collection stops other tests in it from running meanwhile.
        /// </summary>
        public GruntTests() { Guide.SimulateTrialMode = false; }
        public void Dispose() { Guide.SimulateTrialMode = true; }

        /// <summary>The given pads all pressing the button (or aiming the right stick).</summary>
        static InputState Pads(int count, Buttons button, Vector2 aim = default)
        {
            InputState input = new InputState();
            for (int i = 0; i < count; i++)
                input.CurrentGamePadStates[i] = new GamePadState(Vector2.Zero, aim, 0, 0, button);
            return input;
        }

        /// <summary>From the menu entry through the lobby (pads join, say ready, Y, A) to the game.</summary>
        static Jiggruntassultscreen Play(jigProgram game, int pads, Buttons versus)
        {
            Menu.Select(game, gruntentry);
            jiggruntassultlobby lobby = Menu.Active<jiggruntassultlobby>(game);
            for (int i = 0; i < 3; i++) lobby.HandleInput(Pads(pads, Buttons.A));
            lobby.HandleInput(Pads(1, Buttons.Y));
            Menu.Active<MessageBoxScreen>(game).HandleInput(Harness.Pad(Buttons.A));
            // Only a game with more than one pad gets the versus box, which A or B answers, as
            // paired in the theory's data.
            if (pads > 1)
            {
                MessageBoxScreen choice = Menu.Active<MessageBoxScreen>(game);
                Assert.Equal(Resources.verseco, choice.basemessage);
                choice.HandleInput(Harness.Pad(versus));
            }
            return Menu.Active<Jiggruntassultscreen>(game, 900);
        }

        [Fact]
        public void RoundFromTheMenuToGameOverPutsTheScoreInTheTable()
        {
            using (jigProgram game = Menu.Start())
            {
                Jiggruntassultscreen screen = Play(game, 1, Buttons.A);
                assultplayer player = screen.currentplayers[0];
                for (int frames = 0; !screen.gameover; frames++)
                {
                    // Fails the test after 6000 frames instead of letting a round that never ends
                    // hang it.
                    Assert.True(frames < 6000, "no game over");
                    charginggrunt grunt = screen.mytroops.OrderBy(t => Vector3.Distance(t.position3D, player.playerposition)).FirstOrDefault();
                    // Aims at the nearest grunt until the score reaches 300, then centres the
                    // stick, so the loop waits for game over with the score the later asserts
                    // need; the X and Y of the 3D direction become the stick.
                    Vector3 aim = grunt == null || player.score >= 300 ? Vector3.Zero : Vector3.Normalize(grunt.position3D - player.playerposition);
                    game.RunOneFrame();
                    screen.HandleInput(Pads(1, Buttons.LeftStick, new Vector2(aim.X, aim.Y)));
                }
                Assert.True(player.score >= 300);
                philssuperhighscorescreen scores = Menu.Active<philssuperhighscorescreen>(game);
                Assert.Equal(player.score, scores.currentsavedgame.singleplayerhighscore);
                // "Player1" is the gamertag the stub gives the profile on controller one.
                Assert.Equal("Player1", scores.currentsavedgame.grunthighscorename);
                Assert.True(scores.highlightscore);
                scores.HandleInput(Harness.Pad(Buttons.B));
                Menu.Ready(game);
                Assert.Equal(player.score, jigProgram.jigsavedhighscores.singleplayerhighscore);
            }
        }

        [Fact]
        public void CratePickedUpGivesItsPowerup()
        {
            using (jigProgram game = Menu.Start())
            {
                Jiggruntassultscreen screen = Play(game, 1, Buttons.A);
                JigGruntassultplayer player = (JigGruntassultplayer)screen.currentplayers[0];
                screen.addspecialcrate();
                // Setting the player onto the new crate lets the game's own frames pick it up
                // within RunUntil's limit.
                player.playerposition = screen.currentcrates[0].position3D;
                Harness.RunUntil(game, () => screen.currentcrates.Count == 0, 300, "crate picked up");
                // Passes on any of the three powerups the crate may give.
                Assert.True(player.bombs == 2 || player.rapidfiretime > 0 || player.scattershot);
            }
        }

        [Theory]
        [InlineData(Buttons.A, true)]
        [InlineData(Buttons.B, false)]
        public void TwoPlayersChooseVersusOrCoop(Buttons choice, bool versus)
        {
            using (jigProgram game = Menu.Start())
            {
                Jiggruntassultscreen screen = Play(game, 2, choice);
                Assert.Equal(versus, Program.currentgameinfostorage.gruntassultvs);
                Assert.Equal(2, screen.numberofplayers);
                screen.HandleInput(Harness.Pad(Buttons.Start));
                Menu.Active<PauseMenuScreen>(game);
            }
        }
    }
}
