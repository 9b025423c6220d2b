using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace GameTests
{
    /// <summary>A game started with its splash screen texture missing shows CrashDebugGame, which Back on the pad ends.</summary>
    [Collection("game")]
    public class CrashTests
    {
        [Theory]
        [InlineData("ExtreameJigsawMadness.dll")]
        [InlineData("NormalMappingEffect.dll")]
        public void MissingAssetShowsCrashScreenThatBackEnds(string game)
        {
            Harness.UseTempStorage();
            string dir = Path.Combine(Path.GetTempPath(), "hexytests", Guid.NewGuid().ToString("N"));
            string from = AppContext.BaseDirectory;   // the test's output holds both games' build output
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // its own files are copied (dotnet follows a linked dll back to the output), the rest (content, natives) linked
                string to = Path.Combine(dir, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                if (Path.GetDirectoryName(to) == dir) File.Copy(file, to); else File.CreateSymbolicLink(to, file);
            }
            File.Delete(Path.Combine(dir, "Content", "textures", "splashscreen.xnb"));   // the first asset both games load
            // Back is held from the start: the game throws in LoadContent, before any Update, so only the crash screen reads it
            File.WriteAllText(Path.Combine(dir, "pad"), "press Back\n");
            ProcessStartInfo start = new ProcessStartInfo("dotnet", game) { WorkingDirectory = dir, RedirectStandardError = true };
            start.Environment["ALSOFT_DRIVERS"] = "null";
            start.Environment["DOTNET_STARTUP_HOOKS"] = Path.Combine(dir, "VirtualGamePad.dll");
            start.Environment["VIRTUAL_PAD_FILE"] = Path.Combine(dir, "pad");
            using (Process process = Process.Start(start))
            {
                string errors = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Directory.Delete(dir, true);
                Assert.True(process.ExitCode == 0, game + " ended with exit code " + process.ExitCode + ": " + errors);
            }
        }
    }
}
