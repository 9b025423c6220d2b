using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace GameTests
{
    /// <summary>A game started with its splash screen texture missing shows CrashDebugGame, which Back on the pad ends.</summary>
    [Collection("game")]
    public class CrashTests
    {
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] static extern int XDisplayWidth(IntPtr display, int screen);
        [DllImport("libX11.so.6")] static extern int XDisplayHeight(IntPtr display, int screen);
        [DllImport("libX11.so.6")] static extern IntPtr XGetImage(IntPtr display, IntPtr drawable, int x, int y, uint width, uint height, ulong planes, int format);
        [DllImport("libX11.so.6")] static extern int XDestroyImage(IntPtr image);

        static readonly IntPtr display = XOpenDisplay(null);

        /// <summary>Whether anything bright (the crash log's white text) is on the otherwise black screen.
        /// A ZPixmap XImage (64-bit): height at 4, data at 16, bytes_per_line at 44; 32 bits a pixel, the fourth byte unused.</summary>
        static bool Lit()
        {
            IntPtr image = XGetImage(display, XDefaultRootWindow(display), 0, 0,
                (uint)XDisplayWidth(display, 0), (uint)XDisplayHeight(display, 0), ulong.MaxValue, 2);
            byte[] pixels = new byte[Marshal.ReadInt32(image, 4) * Marshal.ReadInt32(image, 44)];
            Marshal.Copy(Marshal.ReadIntPtr(image, 16), pixels, 0, pixels.Length);
            XDestroyImage(image);
            for (int i = 0; i < pixels.Length; i++)
                if (i % 4 != 3 && pixels[i] > 128) return true;
            return false;
        }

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
            Assert.NotEqual(IntPtr.Zero, display);
            Assert.False(Lit(), "the screen is not black before the game starts");
            ProcessStartInfo start = new ProcessStartInfo("dotnet", game) { WorkingDirectory = dir };
            start.Environment["ALSOFT_DRIVERS"] = "null";
            start.Environment["DOTNET_STARTUP_HOOKS"] = Path.Combine(dir, "VirtualGamePad.dll");
            start.Environment["VIRTUAL_PAD_FILE"] = Path.Combine(dir, "pad");
            Process process = Process.Start(start);
            Stopwatch guard = Stopwatch.StartNew();   // hang guard only
            try
            {
                while (!Lit())
                {
                    if (process.HasExited) Assert.Fail(game + " ended with exit code " + process.ExitCode + " before the crash screen showed");
                    Assert.True(guard.Elapsed < TimeSpan.FromMinutes(10), "no crash screen after 10 minutes");
                    Thread.Sleep(200);
                }
                File.AppendAllText(Path.Combine(dir, "pad"), "press Back\n");   // the pad stand-in waits for its file, then holds Back
                Assert.True(process.WaitForExit(TimeSpan.FromMinutes(10)), "Back did not end the crash screen");
                Assert.Equal(0, process.ExitCode);
            }
            finally
            {
                if (!process.HasExited) process.Kill(true);
                Directory.Delete(dir, true);
            }
        }
    }
}
