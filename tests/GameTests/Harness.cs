using System;
using System.IO;
using System.Linq;
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace GameTests
{
    /// <summary>MonoGame keeps one game at a time: every test that makes a game runs in this one collection.</summary>
    [CollectionDefinition("game", DisableParallelization = true)]
    public class GameCollection { }

    static class Harness
    {
        /// <summary>Storage goes to a fresh temporary folder for each game a test makes.</summary>
        public static void UseTempStorage()
        {
            string dir = Path.Combine(Path.GetTempPath(), "hexytests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", dir);
        }

        /// <summary>
        /// Makes the game as the program does, stepping one Update of TargetElapsedTime a frame: RunOneFrame
        /// would otherwise catch up with the wall clock, and a loaded machine would run more game time a frame.
        /// </summary>
        public static T New<T>() where T : Game, new()
        {
            T game = new T();
            game.MaxElapsedTime = game.TargetElapsedTime;
            return game;
        }

        /// <summary>Steps the game one frame at a time until the condition holds; fails after maxFrames.</summary>
        public static void RunUntil(Game game, Func<bool> done, int maxFrames = 600, string what = "condition")
        {
            for (int i = 0; i < maxFrames; i++)
            {
                game.RunOneFrame();
                if (done()) return;
            }
            Assert.Fail("not reached after " + maxFrames + " frames: " + what);
        }

        public static T Top<T>(ScreenManager manager) where T : GameScreen
        {
            return manager.GetScreens().OfType<T>().LastOrDefault();
        }

        /// <summary>An InputState in which the given keys are newly pressed on player one's keyboard.</summary>
        public static InputState Keys(params Keys[] keys)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = new KeyboardState(keys);
            return input;
        }

        /// <summary>An InputState in which the given buttons are newly pressed on player one's pad.</summary>
        public static InputState Pad(params Buttons[] buttons)
        {
            InputState input = new InputState();
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
            return input;
        }
    }
}
