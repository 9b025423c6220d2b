/*
 * Starts the pool game on top of the jigsaw program: it sets the title, puts in the pool screen
 * manager (which opens on the splash screen) and the pool music player, and holds the shared
 * statics that screens and saved settings use. Update retries loadgamesettings every frame until
 * it succeeds, because the single-player storage device may not be chosen yet. Main runs the game
 * and, if anything it throws escapes, runs CrashDebugGame with that exception instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using ExtreameJigsawMadness;
using HexyTrench;
using NormalMappingEffect.screens;

namespace NormalMappingEffect
{
    /// <summary>
    /// The pool game: the jigsaw program with the pool screen manager, splash screen and music
    /// player. The statics hold the shared pool screen, main menu and the saved settings.
    /// </summary>
    public class NormalMappingEffectGame : jigProgram
    {
        public static poolscreen currentpoolscreen;
        public static poolmainmenu currentmainmenu;
        public static bool depthoffield;
        public static bool stopmusic;
        public static bool alwaysraiseholder;
        public static bool firstmatch = true;
        /// <summary>
        /// Set once gamesettings\gamesettings.xml has been read from the single-player storage
        /// device, or found missing there.
        /// </summary>
        public static bool loadedgamesettings;

        public NormalMappingEffectGame()
        {
            titlename = "SnakePool";
        }
        public override void jigaddscreenmanger()
        {
            // The manager is added as a component before the splash screen is pushed, and
            // DrawOrder 3 sets where it draws among the other components.
            screenManager = new poolscreenmanager(this);
            Components.Add(screenManager);
            screenManager.DrawOrder = 3;
            screenManager.AddScreen(new poolopeningsplashscreen());
        }
        public override void addmusicplayer()
        {
            mymusicplayer = new poolmusicplayer(this);
            Components.Add(mymusicplayer);
        }
        /// <summary>
        /// Picks one of nine resource tips at random.
        /// </summary>
        public static string poolgetnewtip()
        {
            List<string> tips = new List<string>();
            tips.Add(poolResource.pooltip1);
            tips.Add(poolResource.pooltip2);
            tips.Add(poolResource.pooltip3);
            tips.Add(poolResource.pooltip4);
            tips.Add(poolResource.pooltip5);
            tips.Add(poolResource.pooltip6);
            tips.Add(poolResource.pooltip7);
            tips.Add(poolResource.pooltip8);
            tips.Add(poolResource.pooltip9);
            // A new Random is made on every call, so two calls very close together can draw the
            // same tip.
            Random randow = new Random();
            return tips[randow.Next(tips.Count)];
        }
        protected override void Update(GameTime gameTime)
        {
            // Stays true once set, so the storage read happens at most once per run.
            if (!loadedgamesettings)
            {
                loadgamesettings();
            }
            base.Update(gameTime);
        }
        /// <summary>
        /// Reads the settings that poolscreenmanager.savesettings writes, once a single-player
        /// storage device has been chosen.
        /// </summary>
        public static void loadgamesettings()
        {
            // Returning here leaves loadedgamesettings false, so Update tries again next frame
            // until a connected device exists.
            if (Program.currentgameinfostorage == null) return;
            StorageDevice device = Program.currentgameinfostorage.singleplayerstorage;
            if (device == null || !device.IsConnected) return;
            StorageContainer container = Program.OpenContainer(device, Program.titlename);
            string filename = "gamesettings\\gamesettings.xml";
            // A missing file still ends with loadedgamesettings set to true, so the current static
            // values are kept.
            if (container.FileExists(filename))
            {
                Stream stream = container.OpenFile(filename, FileMode.Open);
                // Every field is copied only after Deserialize succeeds, so a file that fails to
                // read changes none of the settings.
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(poolgamesettingsave));
                    poolgamesettingsave save = (poolgamesettingsave)serializer.Deserialize(stream);
                    Program.hudoverlap = save.hudoffset;
                    Program.hudedgex = save.hudxy.X;
                    Program.hudedgey = save.hudxy.Y;
                    Program.hudoverlapnormal = save.hudoffsetnormal;
                    Program.hudedgexnormal = save.hudxynormal.X;
                    Program.hudedgeynormal = save.hudxynormal.Y;
                    Program.finishedtutoiral = save.playedtutioral;
                    Program.showedhelp = save.showedhelp;
                    depthoffield = save.showdepthoffield;
                    stopmusic = save.stopmusic;
                    alwaysraiseholder = save.raisehold;
                }
                catch
                {
                }
                stream.Close();
            }
            // The container is disposed whether or not the file existed, before the flag is set.
            container.Dispose();
            loadedgamesettings = true;
        }
        static void Main(string[] args)
        {
            // Any exception that leaves Run falls to the catch, which shows it with
            // CrashDebugGame, and the failed game is not disposed.
            try
            {
                NormalMappingEffectGame game = new NormalMappingEffectGame();
                game.Run();
                game.Dispose();
            }
            catch (Exception e)
            {
                using (CrashDebugGame newgame = new CrashDebugGame(e))
                {
                    newgame.Run();
                }
            }
        }
    }
}
