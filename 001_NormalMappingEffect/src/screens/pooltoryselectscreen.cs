/*
 * Provides the tournament options menu, reusing the game-type selection screen's levels and toggle
 * handlers. Building the entries sets rule defaults from the current region, creates the option
 * entries, wires each to its select, left and right handlers, adds them in display order and
 * selects Start Game. Starting the game exits every screen except the pool screen. It then copies
 * the chosen levels into the shared storage, marks the game as a tournament against the AI, and
 * calls newgame on the current pool screen. The storage cast requires the shared game info to be a
 * poolgameinfostorage.
 */
#region Using Statements

using System;
using System.IO.IsolatedStorage;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;

using NormalMappingEffect.screens;
using HexyTrench;


using System.Xml.Serialization;
using System.Globalization;
#endregion

namespace NormalMappingEffect.screens
{
    public class pooltoryselectscreen : poolgametypeselectscreen
    {
        
        public pooltoryselectscreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            menuTitle = "Tournament Options";
        }

        /// <summary>
        /// Event handler for when the start game menu entry is selected.
        /// </summary>

        public override void startgameMenuEntrySelected(object sender, EventArgs e)
        {
            // The screen array is fetched before the loop; each screen that is not a poolscreen is
            // told to exit, which leaves only the table.
            GameScreen[] guicomps = ScreenManager.GetScreens();
            for (int i = 0; i < guicomps.Length; ++i)
            {
                if (!(guicomps[i] is poolscreen))
                {
                    guicomps[i].ExitScreen();
                }
            }
            NormalMappingEffectGame.currentpoolscreen.ailevel = 0;
            NormalMappingEffectGame.currentpoolscreen.ailevel = ailevel;
            // This cast throws InvalidCastException if the shared storage is any other type.
            poolgameinfostorage storage = (poolgameinfostorage)Program.currentgameinfostorage;
            storage.trajectorylevel = trajectorylevel;
            storage.calledshots = calledshotlevel;
            storage.gametype = gametypelevel;
            storage.balltype = balltypelevel;
            storage.controltype = controltypelevel;
            // A tournament is marked by torny being true and poolaigame being false, and the
            // chosen AI level also becomes the first-round AI level.
            storage.poolaigame =false;
            storage.torny = true;
            storage.ailevel = ailevel;
            storage.tornyfirstrundailevel = ailevel;
            storage.foullevel = foullevel;
            storage.inhandrange = ballinhandposlevel;
            // Foul levels 0 and 3 force twoshotscarrylevel to 1 on this screen, so twoshotscarry
            // ends up false whatever the menu showed. For example, foullevel 3 with the menu at 0
            // gives false.
            if (foullevel == 0 || foullevel == 3)
            {
                twoshotscarrylevel = 1;
            }
            // Level 0 maps to true; any other level maps to false.
            if (twoshotscarrylevel == 0)
            {
                storage.twoshotscarry = true;
            }
            else
            {
                storage.twoshotscarry = false;
            }
            // newgame is called only after every storage field above has been written.
            NormalMappingEffectGame.currentpoolscreen.newgame();
        }


        /// <summary>
        /// Builds the tournament option entries, with rule defaults taken from the current region.
        /// </summary>
        public override void addmenuentried()
        {
            // The region name is the two-letter ISO code. Only GB and US change the defaults; any
            // other region keeps the levels the screen already holds.
            RegionInfo myRegion = RegionInfo.CurrentRegion;
            if (myRegion.Name == "GB")
            {
                gametypelevel = 2;
                foullevel = 2;
                twoshotscarrylevel = 1;
                balltypelevel = 1;
                ballinhandposlevel = 1;
            }
            else if (myRegion.Name == "US")
            {
                gametypelevel = 0;
                foullevel = 0;
                twoshotscarrylevel = 1;
                balltypelevel = 0;
                ballinhandposlevel = 0;
            }
            // Most entries start with empty text; only Start Game and Trajectory Guide get fixed
            // labels here. SetMenuEntryText is called once all entries are added.
            AiMenuEntry = new poolmenuentry("");
            startgameMenuEntry = new poolmenuentry("Start Game");
            tragactoryMenuEntry = new poolmenuentry("Trajectory Guide");
            gametypeMenuEntry=new poolmenuentry("");
            balltypeMenuEntry = new poolmenuentry("");
            calledshotsMenuEntry = new poolmenuentry("");
            controltypeMenuEntry = new poolmenuentry("");
            twoshowscarryMenuEntry = new poolmenuentry("");
            foulMenuEntry = new poolmenuentry("");
            ballinhandposMenuEntry = new poolmenuentry("");

            // Each option entry gets three handlers, for select, toggle left and toggle right,
            // while Start Game gets only a select handler.
            ballinhandposMenuEntry.Selected += ballinhandposMenuEntrySelected;
            ballinhandposMenuEntry.toggledleft += ballinhandposMenuEntryleft;
            ballinhandposMenuEntry.toggledright += ballinhandposMenuEntryright;

            twoshowscarryMenuEntry.Selected += twoshotscarryMenuEntrySelected;
            twoshowscarryMenuEntry.toggledleft += twoshotscarryMenuEntryleft;
            twoshowscarryMenuEntry.toggledright += twoshotscarryMenuEntryright;

            foulMenuEntry.Selected += foulMenuEntrySelected;
            foulMenuEntry.toggledleft += foulMenuEntryleft;
            foulMenuEntry.toggledright += foulMenuEntryright;

            calledshotsMenuEntry.Selected += calledshotMenuEntrySelected;
            calledshotsMenuEntry.toggledleft += calledshotMenuEntryleft;
            calledshotsMenuEntry.toggledright += calledshotMenuEntryright;

            gametypeMenuEntry.Selected += gametypeMenuEntrySelected;
            gametypeMenuEntry.toggledleft += gametypeMenuEntryleft;
            gametypeMenuEntry.toggledright += gametypeMenuEntryright;

            controltypeMenuEntry.Selected += controltypeMenuEntrySelected;
            controltypeMenuEntry.toggledleft += controltypeMenuEntryleft;
            controltypeMenuEntry.toggledright += controltypeMenuEntryright;

            balltypeMenuEntry.Selected += balltypeMenuEntrySelected;
            balltypeMenuEntry.toggledleft += balltypeMenuEntryleft;
            balltypeMenuEntry.toggledright += balltypeMenuEntryright;

            AiMenuEntry.Selected += AiMenuEntrySelected;
            AiMenuEntry.toggledleft += AiMenuEntryleft;
            AiMenuEntry.toggledright += AiMenuEntryright;

            tragactoryMenuEntry.Selected += trajEntrySelected;
            tragactoryMenuEntry.toggledleft += trajEntryleft;
            tragactoryMenuEntry.toggledright += trajEntryright;


            startgameMenuEntry.Selected += startgameMenuEntrySelected;
            currentadvice = Resources.selectai;
            menuEntries.Add(gametypeMenuEntry);
            MenuEntries.Add(AiMenuEntry);
            MenuEntries.Add(tragactoryMenuEntry);
            MenuEntries.Add(balltypeMenuEntry);
            MenuEntries.Add(calledshotsMenuEntry);
            MenuEntries.Add(controltypeMenuEntry);
            MenuEntries.Add(foulMenuEntry);
            MenuEntries.Add(ballinhandposMenuEntry);
            MenuEntries.Add(twoshowscarryMenuEntry);
            MenuEntries.Add(startgameMenuEntry);
            // Count - 1 selects the last entry added, Start Game, so the menu opens with it
            // highlighted.
            selectedEntry = MenuEntries.Count - 1;
            SetMenuEntryText();
        }
    }
}
