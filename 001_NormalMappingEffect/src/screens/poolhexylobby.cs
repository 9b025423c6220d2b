/*
 * Specialises the base lobby for pool. It forces the screen colour before each update and draw,
 * fades the whole back buffer with the transition, and sets the font and message box textures.
 * Accepting the AI message box stops the music, assigns team colours, stores a four-file tutorial
 * playlist in the shared game info, and loads a tutorial screen. The forced save copies the
 * current static settings into a settings object and writes it as XML to the single-player storage
 * device.
 */
#region Using Statements
using ExtreameJigsawMadness;
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using System;
using ExtreameJigsawMadness.jigscreens;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
#endregion

namespace NormalMappingEffect.screens
{
    class poolhexylobby :JigHexylobby
    {
        #region Initialization

        public poolhexylobby(NetworkSession networkSession)
            : base(networkSession)
        {

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The colour is set before calling the base method so that the base update uses it;
            // Draw does the same.
            myscreencoloure = Color.CadetBlue;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void Draw(GameTime gameTime)
        {
            myscreencoloure = Color.CadetBlue;
            base.Draw(gameTime);
            // Gradually fade in or out.
            ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }
        #endregion

        #region Handling Input
        public override void ConfirmaiMessageBoxAccepted(object sender, EventArgs e)
        {
            ExtreameJigsawMadness.jigProgram.mymusicplayer.stopped = true;
            ExtreameJigsawMadness.jigProgram.mymusicplayer.changesong();
            assignplayerteamscoloures();
            // The tutorial files are added in a fixed order, and the list is stored on the shared
            // game info storage before the loading screen starts.
            List<string> storyCutscenes = new List<string>();
            string storyCutscene = @"Content\tutorials\Tutorial1.xml";
            storyCutscenes.Add(storyCutscene);
            storyCutscene = @"Content\tutorials\bunkertut.xml";
            storyCutscenes.Add(storyCutscene);
            storyCutscene = @"Content\tutorials\machineguntut.xml";
            storyCutscenes.Add(storyCutscene);
            storyCutscene = @"Content\tutorials\artut.xml";
            storyCutscenes.Add(storyCutscene);
            Program.currentgameinfostorage.playlist = storyCutscenes;
            // The loading screen is given exactly one screen to show, a tutorial screen built with
            // a null argument.
            hexyloadingscreen.hexyLoad(ScreenManager, true,
                new GameScreen[] { new poolhexytutioralscreen(null) });
        }
        #endregion
        #region Save game settings
        public override void finsishedtutorialforcedsave()
        {
            // This writes to the single-player storage device held in the shared game info, inside
            // a container opened under the title name.
            StorageDevice device = Program.currentgameinfostorage.singleplayerstorage;
            StorageContainer container = Program.OpenContainer(device, Program.titlename);
            poolgamesettingsave gamesettings;
            gamesettings = new poolgamesettingsave();
            gamesettings.showdepthoffield = NormalMappingEffectGame.depthoffield;
            gamesettings.stopmusic = NormalMappingEffectGame.stopmusic;
            gamesettings.raisehold = NormalMappingEffectGame.alwaysraiseholder;
            gamesettings.hudoffset = Program.hudoverlap;
            gamesettings.hudxy.X = Program.hudedgex;
            gamesettings.hudxy.Y = Program.hudedgey;

            gamesettings.hudoffsetnormal = Program.hudoverlapnormal;
            gamesettings.hudxynormal.X = Program.hudedgexnormal;
            gamesettings.hudxynormal.Y = Program.hudedgeynormal;
            // Most fields are copied from the current static settings; showedhelp is set to true
            // here no matter what it was before.
            gamesettings.playedtutioral = Program.finishedtutoiral;
            gamesettings.showedhelp = true;
            // The resulting path is gamesettings/gamesettings.xml inside the container; the
            // directory is created first if it does not exist.
            string filename = Path.Combine("gamesettings", "gamesettings" + ".xml");
            if (!container.DirectoryExists("gamesettings"))
            {
                container.CreateDirectory("gamesettings");
            }
            // Open the file, creating it if necessary
            Stream stream = container.OpenFile(filename, FileMode.Create);
            XmlSerializer serializer = new XmlSerializer(typeof(poolgamesettingsave));
            // The stream is closed whether serialization succeeds or throws, and any exception is
            // caught and discarded, so the method still returns normally and disposes the
            // container.
            try
            {
                // Convert the object to XML data and put it in the stream
                serializer.Serialize(stream, gamesettings);
                // Close the file
                stream.Close();
            }
            catch
            {
                stream.Close();
            }
            // Dispose the container, to commit changes
            container.Dispose();
        }
        #endregion

        public override void LoadContent()
        {
            // These values are set after base.LoadContent, so they replace any font or message box
            // textures the base assigned.
            base.LoadContent();
            ScreenManager.font = content.Load<SpriteFont>("Fonts\\mainfonthuge");
            ScreenManager.messageboxbackground = "textures\\newiconbackground";
            ScreenManager.messageboxfill = "textures\\newtickbox";
        }
    }
}
