/*
 * Jigsaw lobby variant that fades to black with its transition and swaps in its own font and
 * message-box textures on load. Once everyone confirms ready, it builds the teams and starts a
 * demo-mode jigsawplayscreen through the jigsaw loading screen. It also writes the shared settings
 * file with the same fields and path as the pool lobby.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using HexyTrench;
using ExtreameJigsawMadness;
using ExtreameJigsawMadness.jigscreens;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;
using System.IO;

#endregion


namespace NormalMappingEffect.screens
{
    /// <summary>
    /// Lobby screen where players mark themselves ready before a demo
    /// jigsaw game is started.
    /// </summary>
    class poolmadnesslobby : madnesslobby
    {

        #region Initialization

        public poolmadnesslobby(NetworkSession networkSession)
            :base(networkSession)
        {


        }
        #endregion



        #region Update and Draw

        public override void Draw(GameTime gameTime)
        {
            
            base.Draw(gameTime);
            // The fade amount is 255 - TransitionAlpha: the back buffer is fully black at alpha 0
            // and untouched when the screen is fully on. It runs after base.Draw so the fade
            // covers the lobby itself.
            ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        /// <summary>
        /// Writes the same settings fields to gamesettings\gamesettings.xml as the pool lobby, with
        /// showedhelp forced to true; serialization errors are swallowed after the stream is
        /// closed.
        /// </summary>
        public override void finsishedtutorialforcedsave()
        {
            StorageDevice storageDevice = Program.currentgameinfostorage.singleplayerstorage;


            StorageContainer container = Program.OpenContainer(storageDevice, Program.titlename);
            poolgamesettingsave newsettings = new poolgamesettingsave();
            newsettings.showdepthoffield = NormalMappingEffectGame.depthoffield;
            newsettings.stopmusic = NormalMappingEffectGame.stopmusic;
            newsettings.raisehold = NormalMappingEffectGame.alwaysraiseholder;
            newsettings.hudoffset = Program.hudoverlap;
            newsettings.hudxy.X = Program.hudedgex;
            newsettings.hudxy.Y = Program.hudedgey;
            newsettings.hudoffsetnormal = Program.hudoverlapnormal;
            newsettings.hudxynormal.X = Program.hudedgexnormal;
            newsettings.hudxynormal.Y = Program.hudedgeynormal;
            newsettings.playedtutioral = Program.finishedtutoiral;
            newsettings.showedhelp = true;

            string filename = "gamesettings\\gamesettings.xml";


            // Create the directory if it doesn't exist.
            if (!container.DirectoryExists("gamesettings"))
                container.CreateDirectory("gamesettings");
            Stream stream1 = container.OpenFile(filename, FileMode.Create);
            XmlSerializer serializer1 = new XmlSerializer(typeof(poolgamesettingsave));
            try
            {
                serializer1.Serialize(stream1, newsettings);
                stream1.Close();
            }
            catch
            {
                stream1.Close();
            }
            container.Dispose();

        }

        public override void LoadContent()
        {

            base.LoadContent();

            // These values are set on the shared ScreenManager rather than on this screen, so any
            // screen that reads them afterwards gets the huge font and these message-box asset
            // paths.
            ScreenManager.font = content.Load<SpriteFont>(@"Fonts\mainfonthuge");


            ScreenManager.messageboxbackground = @"textures\newiconbackground";
            ScreenManager.messageboxfill = @"textures\newtickbox";
        }

        public override void ConfirmreadyBoxAccepted(object sender, EventArgs e)
        {

            assignplayerteamscoloures();
            // The storage must be a Jiggameplayinfomationstorage, or the cast throws; classic mode
            // is switched off before the demo play screen is created and handed to the loader.
            Jiggameplayinfomationstorage chosenoptions = (Jiggameplayinfomationstorage)Program.currentgameinfostorage;
            chosenoptions.classicmode = false;
            jigsawplayscreen mygamescreen = new jigsawplayscreen();
            mygamescreen.demomode = true;



            JigLoadingScreen.jigLoad(ScreenManager, true, mygamescreen);




        }




           #endregion

    }
}
