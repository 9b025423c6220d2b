/*
 * Game-specific versions of three shared screens. The help screen loads a background and three
 * instruction pages and takes its tips from jigProgram. The credits screen loads nine pages. In
 * the HUD-adjustment screen, the save and the quit handlers both close it and, unless blackout is
 * set, reopen a pause screen carrying over gruntassult and the pauser. If the save path throws,
 * the player goes to the main menu with a message instead.
 */
using System;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace ExtreameJigsawMadness.jigscreens
{
    public class jighelpscreen : HexyTrench.controllscreen
    {
        public override void loadtextuires()
        {
            this.backgroundtexture = content.Load<Texture2D>("interface\\jigloadingscreen");
            this.instructiontexture = content.Load<Texture2D>("interface\\jighelpscreen1");
            this.instructiontextureadvanced = content.Load<Texture2D>("interface\\jighelpscreen3");
            this.instructiontexture2 = content.Load<Texture2D>("interface\\jighelpscreen2");
            // Three instruction textures are loaded above.
            numberofpages = 3;
        }

        public override void getnewtip()
        {
            this.tip = jigProgram.jiggetnewtip();
        }
    }

    public class jigcredits : HexyTrench.creditsscreen
    {
        public override void loadtextures()
        {
            // maxpages sizes the array, so the indexes filled below must stay within 0..8.
            maxpages = 9;
            credits = new Texture2D[maxpages];
            credits[0] = content.Load<Texture2D>("textures\\creditsscreen1");
            credits[1] = content.Load<Texture2D>("credits\\creditsscreenpics1");
            credits[2] = content.Load<Texture2D>("credits\\creditsscreensound1");
            credits[3] = content.Load<Texture2D>("credits\\creditsscreensound2");
            credits[4] = content.Load<Texture2D>("credits\\creditsscreensound3");
            credits[5] = content.Load<Texture2D>("credits\\jigtester");
            credits[6] = content.Load<Texture2D>("credits\\hexytester");
            credits[7] = content.Load<Texture2D>("textures\\creditsscreen3");
            credits[8] = content.Load<Texture2D>("textures\\creditsscreen5");
        }
    }

    public class jighudmoverscreen : HexyTrench.hudmoverscreen
    {
        public jighudmoverscreen(NetworkSession networksession)
            : base(networksession)
        {
            hideoverlap = true;
        }

        public override void saveandquit(object sender, EventArgs e)
        {
            // Any exception while saving or switching screens clears the single-player storage and
            // returns to the main menu with a popup message that shows no buttons.
            try
            {
                savedgame();
                ExitScreen();
                if (blackout == false)
                {
                    jigpausescreen jigps = new jigpausescreen(networksession);
                    jigps.gruntassult = gruntassult;
                    jigps.menupauser = pauser;
                    jigps.onlyrealplayer = true;
                    ScreenManager.AddScreen(jigps);
                }
            }
            catch
            {
                HexyTrench.Program.currentgameinfostorage.singleplayerstorage = null;
                HexyTrench.MessageBoxScreen hexyerror = new HexyTrench.MessageBoxScreen(HexyTrench.Resources.strageremoved, false);
                hexyerror.showbuttions = false;
                hexyerror.isPopup = true;
                ScreenManager.loadmainmenu(false, hexyerror);
            }
        }

        public override void quit(object sender, EventArgs e)
        {
            // quit does not call savedgame; instead it copies the backup HUD values into whichever
            // setting set matches the current screen mode (widescreen or normal) and then sets
            // adjustinghud.
            if (HexyTrench.Program.widescreen)
            {
                HexyTrench.Program.hudoverlap = backuphudoverlap;
                HexyTrench.Program.hudedgex = backuphudxamount;
                HexyTrench.Program.hudedgey = backuphudyamount;
            }
            else
            {
                HexyTrench.Program.hudoverlapnormal = backuphudoverlap;
                HexyTrench.Program.hudedgexnormal = backuphudxamount;
                HexyTrench.Program.hudedgeynormal = backuphudyamount;
            }
            HexyTrench.Program.adjustinghud = true;
            ExitScreen();
            // The pause screen is reopened only when blackout is false, with the same settings as
            // in saveandquit.
            if (blackout == false)
            {
                jigpausescreen jigps = new jigpausescreen(networksession);
                jigps.gruntassult = gruntassult;
                jigps.menupauser = pauser;
                jigps.onlyrealplayer = true;
                ScreenManager.AddScreen(jigps);
            }
        }
    }
}
