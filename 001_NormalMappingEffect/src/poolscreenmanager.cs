/*
 * Sets up the pool game's screen manager, building on the general ScreenManager with pool-specific
 * assets and behaviour. Content loading brings in the menu font and the controller button
 * textures. Settings are gathered from static fields on Program and NormalMappingEffectGame and
 * written as XML to the player's storage container. Returning to the main menu reuses a pool table
 * screen that is already running, or loads a new one behind the menu.
 */
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;
using Microsoft.Xna.Framework.Storage;
using ExtreameJigsawMadness;
using NormalMappingEffect.screens;
using System.Xml.Serialization;

namespace NormalMappingEffect
{
    class poolscreenmanager : ScreenManager
    {
        public poolscreenmanager(Game game)
            : base(game)
        {
            // Replaces the message box texture asset paths with the pool interface assets.
            messageboxbackground = "poolinterface\\poolmenuboxbackground";
            messageboxfill = "poolinterface\\poolmenuboxbackgroundoutside";
        }
        public override void loadfont(ContentManager content)
        {
            font = content.Load<SpriteFont>(@"Fonts\Poolmenufont");
        }
        protected override void LoadContent()
        {
            base.LoadContent();
            ContentManager content = Game.Content;
            Texture2D tempgamepadbuttontexture;
            // Each result is discarded. ContentManager caches every asset it loads, so later loads
            // of these paths get the cached texture instead of reading it from disk again.
            tempgamepadbuttontexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonA");
            tempgamepadbuttontexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonB");
            tempgamepadbuttontexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonX");
            tempgamepadbuttontexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonY");
            tempgamepadbuttontexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerLeftThumbstick");
            tempgamepadbuttontexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerRightTrigger");
        }
        public override void savesettings(bool hideoverlap)
        {
            StorageDevice storagedevice = Program.currentgameinfostorage.singleplayerstorage;
            StorageContainer storagecontainer = Program.OpenContainer(storagedevice, Program.titlename);
            // When hideoverlap is true, the two hudoffset fields are never assigned and keep
            // whatever default(poolgamesettingsave) gives them.
            poolgamesettingsave save = default(poolgamesettingsave);
            if (!hideoverlap) save.hudoffset = Program.hudoverlap;
            save.hudxy = new Vector2(Program.hudedgex, Program.hudedgey);
            if (!hideoverlap) save.hudoffsetnormal = Program.hudoverlapnormal;
            save.hudxynormal = new Vector2(Program.hudedgexnormal, Program.hudedgeynormal);
            save.playedtutioral = Program.finishedtutoiral;
            save.showedhelp = Program.showedhelp;
            save.showdepthoffield = NormalMappingEffectGame.depthoffield;
            save.stopmusic = NormalMappingEffectGame.stopmusic;
            save.raisehold =NormalMappingEffectGame.alwaysraiseholder;
            string filename = @"gamesettings\gamesettings.xml";
            // The directory is created first so that the file can be opened inside it.
            if (!storagecontainer.DirectoryExists("gamesettings"))
                storagecontainer.CreateDirectory("gamesettings");
            // FileMode.Create overwrites any settings file saved earlier.
            Stream stream = storagecontainer.OpenFile(filename, FileMode.Create);
            XmlSerializer serializer = new XmlSerializer(typeof(poolgamesettingsave));
            // The stream is closed on both paths. A serialization exception is caught and dropped,
            // so the caller never learns that a save failed.
            try
            {
                serializer.Serialize(stream, save);
                stream.Close();
                
            }
            catch { stream.Close(); }
            // The container is disposed only after the stream has been closed.
            storagecontainer.Dispose();
        }
        public override void loadmainmenu(bool isslowloading, MessageBoxScreen messageboxscreen)
        {
            
            GameScreen[] screens = GetScreens();
            bool wasanygamescreenhere = false;
            // Every screen that is not a poolscreen is exited. A running table stays in place
            // underneath the new menu.
            for (int i = 0; i < screens.Length; i++)
            {
                if (screens[i] is poolscreen)
                {
                    wasanygamescreenhere = true;
                }

                if (!(screens[i] is poolscreen))
                {
                    screens[i].ExitScreen();
                }
            }
            // If a table already exists, only a new menu is pushed. The optional message box is
            // added after the menu so it sits above it.
            if (wasanygamescreenhere)
            {

                poolmainmenu tempmainmenu = new poolmainmenu();
                NormalMappingEffectGame.currentmainmenu = tempmainmenu;
                AddScreen(tempmainmenu);
                if(messageboxscreen != null)AddScreen(messageboxscreen);
                
            }
            else
            {
                // With no table present, a new game screen and a new menu are created and stored
                // in the static fields. They go to the loading screen together with the message
                // box, which may be null here.
                poolmainmenu tempmainmenu = new poolmainmenu();
                NormalMappingEffectGame.currentmainmenu = tempmainmenu;
                poolscreen tempgame = new poolscreen();
                NormalMappingEffectGame.currentpoolscreen = tempgame;
                poolloadingscreen.poolLoad(this, true, new GameScreen[] { tempgame, tempmainmenu, messageboxscreen });
            }
        }
    }
}
