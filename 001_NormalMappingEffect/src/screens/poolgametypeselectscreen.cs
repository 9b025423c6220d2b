/*
 * Runs the gameplay options menu for a pool match. Each option is an int index into one of the
 * static label arrays below; its Selected, left and right handlers cycle that index, and
 * SetMenuEntryText turns the indices into entry labels. The constructor calls addmenuentried,
 * which picks region-based defaults, creates and wires the entries, and preselects Start Game at
 * the bottom. Each frame, Update checks for signed-out players and locks most entries in trial
 * mode, while HandleInput sends left/right presses to the selected entry. Start Game copies every
 * index into the shared poolgameinfostorage and calls newgame on the current pool screen, and Draw
 * shows a reconnect prompt while a needed gamepad is missing.
 */
using System;
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Net;
using Quadetix;
using HexyTrench;

namespace NormalMappingEffect.screens
{
    /// <summary>
    /// All option state is held in plain int fields. Each one must stay inside the bounds of its
    /// matching static array, because SetMenuEntryText indexes the arrays directly and an
    /// out-of-range value throws IndexOutOfRangeException. Every handler below keeps this by
    /// wrapping the index at both ends.
    /// </summary>
    public class poolgametypeselectscreen : Basegridscreen
    {
        /// <summary>
        /// The index order carries meaning elsewhere. startgameMenuEntrySelected treats 0 and 3 as
        /// having no two-shot rule, SetMenuEntryText shows the two-shots-carry value only for 1 and
        /// 2, and gametypechanged picks 2 for game type 2.
        /// </summary>
        static string[] foullevels = new string[]
        {
            "Ball in hand",
            "2 Shots",
            "Ball in hand, 2 shots",
            "None" 
        };
        /// <summary>
        /// Stored as gameinfo.inhandrange. Index 1 is preset by gametypechanged for game type 2 and
        /// by the GB defaults in addmenuentried.
        /// </summary>
        static string[] ballinhandpos = new string[]
        {
            "Whole Table",
            "Baulk",
        };
        /// <summary>
        /// Copied to gameinfo.balltype. For game type 1 the menu shows N/A, but the index is still
        /// stored when the game starts.
        /// </summary>
        static string[] balltypelevels = new string[]
        {
            "Spots&Stripes",
            "Coloured"
        };
        /// <summary>
        /// Only index 0 turns the rule on: startgameMenuEntrySelected maps 0 to twoshotscarry true
        /// and every other value to false.
        /// </summary>
        static string[] twoshotscarrylevels = new string[]
        {
            "On",
            "Off",
        };
        /// <summary>
        /// gametypechanged gives each of the three indices its own presets, and SetMenuEntryText
        /// hides the ball type for index 1.
        /// </summary>
        static string[] gametypelevels = new string[]
        {
            "8 Ball",
            "9 Ball",
            "UK Black Ball", 
        };
        /// <summary>
        /// Ordered from hardest at 0 to easiest at 4. The field default of 2 selects Normal, and
        /// the index goes both to the live pool screen and to gameinfo.ailevel.
        /// </summary>
        static string[] ailevels = new string[]
        {
            "Extreme",
            "Hard",
            "Normal",
            "Easy",
            "SuperEasy"
        };
        /// <summary>
        /// Copied to gameinfo.trajectorylevel; the field default of 1 selects Normal.
        /// </summary>
        static string[] trajectorylevels = new string[]
        {
            "Full",
            "Normal",
            "Short",
            "Minimal"
        };
        /// <summary>
        /// Copied to gameinfo.calledshots; with three values, stepping forward from 2 wraps to 0.
        /// </summary>
        static string[] calledshotlevels = new string[]
        {
            "None",
           "Black Only",
           "All"
        };
        /// <summary>
        /// Copied to gameinfo.controltype; with two values, left and right both just flip between 0
        /// and 1.
        /// </summary>
        static string[] controltypelevels = new string[]
       {
            "Charge",
           "Set"
       };
        /// <summary>
        /// Starts at 1 (Off). addmenuentried sets it to 1 again in both region branches, and
        /// startgameMenuEntrySelected forces it back to 1 for foul levels 0 and 3.
        /// </summary>
        public int twoshotscarrylevel = 1;
        public string tip = Resources.normalai;
        /// <summary>
        /// 2 is Normal in ailevels.
        /// </summary>
        public int ailevel = 2;
        public int trajectorylevel = 1;
        /// <summary>
        /// These entries are created in addmenuentried, which the constructor runs. LoadContent,
        /// Update and SetMenuEntryText dereference them without null checks, so they rely on that
        /// order.
        /// </summary>
        public poolmenuentry AiMenuEntry;
        public poolmenuentry startgameMenuEntry;
        public poolmenuentry tragactoryMenuEntry;
        public poolmenuentry gametypeMenuEntry;
        public poolmenuentry calledshotsMenuEntry;
        public poolmenuentry controltypeMenuEntry;
        public poolmenuentry balltypeMenuEntry;
        public poolmenuentry twoshowscarryMenuEntry;
        public poolmenuentry foulMenuEntry;
        public int foullevel;
        public poolmenuentry ballinhandposMenuEntry;
        public int ballinhandposlevel;
        public int balltypelevel;
        public Texture2D backgroundtexture;
        public Texture2D spiningblocktexture;
        public Texture2D arrowtexture;
        public int gametypelevel;
        public int calledshotlevel;
        public int controltypelevel;
        /// <summary>
        /// Filled from the game's shared ContentManager in LoadContent, but only if nothing has
        /// assigned one first.
        /// </summary>
        public ContentManager content;
        public string currentadvice;
        public Texture2D textboxtexture;
        public Texture2D tickboxtexture;
        public Texture2D iconbackgroundtexture;
        public Texture2D keyboardtexture;
        /// <summary>
        /// Opacity of the reconnect prompt, kept between 0 and 1 by drawreconnectcontroller. It
        /// rises by the elapsed seconds while a pad is missing and falls afterwards, so the prompt
        /// fades in and out over about one second.
        /// </summary>
        public float connectcontrollerfade;
        /// <summary>
        /// Recomputed on every Draw: set to true if any gamepad this menu needs reports as not
        /// connected.
        /// </summary>
        public bool disconnectedcontroller;
        /// <summary>
        /// Name shown in the reconnect prompt. It is overwritten only when the missing pad's index
        /// has a signed-in gamer, so otherwise it keeps its last value.
        /// </summary>
        public string disconnectedname = "Jordan";

        /// <summary>
        /// The title passed to the base is replaced right away by menuTitle. addmenuentried runs
        /// inside the constructor, so the entries and default indices exist before LoadContent or
        /// Update are called.
        /// </summary>
        public poolgametypeselectscreen()
            : base("Change Me")
        {
            // Both slide transitions last half a second; Draw squares TransitionPosition to ease
            // the movement.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            menuTitle = "Gameplay Options";
            addmenuentried();
        }

        /// <summary>
        /// Removes every screen that isn't a poolscreen, so the table behind the menu stays while
        /// this menu and anything above it exit. It then writes the chosen options into the shared
        /// storage and starts a new game.
        /// </summary>
        public virtual void startgameMenuEntrySelected(object sender, EventArgs e)
        {
            GameScreen[] screens = ScreenManager.GetScreens();
            for (int i = 0; i < screens.Length; i++)
            {
                if (!(screens[i] is poolscreen))
                {
                    screens[i].ExitScreen();
                }

            }



            // The AI level reaches the live pool screen directly, as well as through
            // gameinfo.ailevel further down.
            NormalMappingEffectGame.currentpoolscreen.ailevel = 0;
            NormalMappingEffectGame.currentpoolscreen.ailevel = ailevel;
            // The shared storage must be a poolgameinfostorage; any other type throws
            // InvalidCastException here.
            poolgameinfostorage gameinfo = (poolgameinfostorage)Program.currentgameinfostorage;

            gameinfo.trajectorylevel = trajectorylevel;
            gameinfo.calledshots = calledshotlevel;
            gameinfo.gametype = gametypelevel;
            gameinfo.balltype = balltypelevel;
            gameinfo.controltype = controltypelevel;
            // Both flags are cleared on every start from this menu. quittomainmenu sets poolaigame
            // back to true when the player leaves instead.
            gameinfo.poolaigame = false;
            gameinfo.ailevel = ailevel;
            gameinfo.torny = false;

            gameinfo.foullevel = foullevel;
            gameinfo.inhandrange = ballinhandposlevel;

            // Foul levels 0 (Ball in hand) and 3 (None) have no two-shot penalty, so the carry
            // option is forced to Off whatever the menu held. For example, foul 3 with carry 0
            // still stores false, and the field itself is written back to 1.
            if (foullevel == 0 || foullevel == 3)
            {
                twoshotscarrylevel = 1;
            }
            // Only index 0 ("On") gives true; index 1 and anything else give false.
            if (twoshotscarrylevel == 0)
            {
                gameinfo.twoshotscarry = true;
            }
            else
            {
                gameinfo.twoshotscarry = false;
            }
            // newgame is called only after every gameinfo field is set, so the new game reads the
            // final options.
            NormalMappingEffectGame.currentpoolscreen.newgame();
        }

        /// <summary>
        /// Selected and right both step forward with wraparound. For example, with two levels 1 + 1
        /// = 2 exceeds Length - 1 = 1, so the index wraps to 0. In trial mode the index is left
        /// alone and the locked-feature box opens instead.
        /// </summary>
        public void controltypeMenuEntrySelected(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }

            controltypelevel++;
            if (controltypelevel > controltypelevels.Length - 1)
            {
                controltypelevel = 0;
            }
            SetMenuEntryText();
        }
        /// <summary>
        /// Steps back, wrapping from 0 to the last index: 0 - 1 = -1 becomes Length - 1 = 1.
        /// </summary>
        public void controltypeMenuEntryleft(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }

            controltypelevel--;
            if (controltypelevel < 0)
            {
                controltypelevel = controltypelevels.Length - 1;
            }
            SetMenuEntryText();
        }
        public void controltypeMenuEntryright(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }

            controltypelevel++;
            if (controltypelevel > controltypelevels.Length - 1)
            {
                controltypelevel = 0;
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// The value can change even while the label reads N/A for the current foul level.
        /// startgameMenuEntrySelected overrides it for foul levels 0 and 3 when the game starts.
        /// </summary>
        public void twoshotscarryMenuEntrySelected(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            twoshotscarrylevel++;
            if (twoshotscarrylevel > twoshotscarrylevels.Length - 1)
            {
                twoshotscarrylevel = 0;
            }
            SetMenuEntryText();
        }
        /// <summary>
        /// Steps back with wraparound, so with two values this flips 0 and 1 just as the forward
        /// step does.
        /// </summary>
        public void twoshotscarryMenuEntryleft(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            twoshotscarrylevel--;
            if (twoshotscarrylevel < 0)
            {
                twoshotscarrylevel = twoshotscarrylevels.Length - 1;
            }
            SetMenuEntryText();
        }
        public void twoshotscarryMenuEntryright(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            twoshotscarrylevel++;
            if (twoshotscarrylevel > twoshotscarrylevels.Length - 1)
            {
                twoshotscarrylevel = 0;
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// Steps forward through three values: 0 → 1 → 2 → 0.
        /// </summary>
        public void calledshotMenuEntrySelected(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }

            calledshotlevel++;
            if (calledshotlevel > calledshotlevels.Length - 1)
            {
                calledshotlevel = 0;
            }
            SetMenuEntryText();
        }
        /// <summary>
        /// Steps back, wrapping 0 to 2 ("All").
        /// </summary>
        public void calledshotMenuEntryleft(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }

            calledshotlevel--;
            if (calledshotlevel < 0)
            {
                calledshotlevel = calledshotlevels.Length - 1;
            }
            SetMenuEntryText();
        }
        public void calledshotMenuEntryright(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }

            calledshotlevel++;
            if (calledshotlevel > calledshotlevels.Length - 1)
            {
                calledshotlevel = 0;
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// Changing the foul level also changes whether the two-shots-carry label shows a value,
        /// because SetMenuEntryText reads foullevel.
        /// </summary>
        public void foulMenuEntrySelected(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            foullevel++;
            if (foullevel > foullevels.Length - 1)
            {
                foullevel = 0;
            }
            SetMenuEntryText();
        }
        /// <summary>
        /// Steps back, wrapping 0 ("Ball in hand") to 3 ("None").
        /// </summary>
        public void foulMenuEntryleft(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            foullevel--;
            if (foullevel < 0)
            {
                foullevel = foullevels.Length - 1;
            }
            SetMenuEntryText();
        }
        public void foulMenuEntryright(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            foullevel++;
            if (foullevel > foullevels.Length - 1)
            {
                foullevel = 0;
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// With only two positions, forward and back both flip between Whole Table (0) and Baulk
        /// (1).
        /// </summary>
        public void ballinhandposMenuEntrySelected(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            ballinhandposlevel++;
            if (ballinhandposlevel > ballinhandpos.Length - 1)
            {
                ballinhandposlevel = 0;
            }
            SetMenuEntryText();
        }
        public void ballinhandposMenuEntryleft(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            ballinhandposlevel--;
            if (ballinhandposlevel < 0)
            {
                ballinhandposlevel = ballinhandpos.Length - 1;
            }
            SetMenuEntryText();
        }
        public void ballinhandposMenuEntryright(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            ballinhandposlevel++;
            if (ballinhandposlevel > ballinhandpos.Length - 1)
            {
                ballinhandposlevel = 0;
            }
            SetMenuEntryText();
        }
        /// <summary>
        /// These game type handlers have no trial check, and Update never disables this entry, so
        /// game type can still be changed in trial mode. After the index wraps, gametypechanged
        /// overwrites the foul, ball-in-hand and ball-type choices.
        /// </summary>
        public void gametypeMenuEntrySelected(object sender, EventArgs e)
        {
            gametypelevel++;
            if (gametypelevel > gametypelevels.Length - 1)
            {
                gametypelevel = 0;
            }

            gametypechanged();
            SetMenuEntryText();
        }

        /// <summary>
        /// Resets the dependent options to fixed presets for the chosen game type, discarding any
        /// manual choice. Types 0 and 1 get Ball in hand, Whole Table and Spots&amp;Stripes; type 2
        /// gets "Ball in hand, 2 shots", Baulk and Coloured. AI, trajectory, called shots, control
        /// type and two-shots-carry keep their values.
        /// </summary>
        private void gametypechanged()
        {
            if (gametypelevel == 0)
            {
                foullevel = 0;
                balltypelevel = 0;
                ballinhandposlevel = 0;
            }
            if (gametypelevel == 1)
            {
                foullevel = 0;
                ballinhandposlevel = 0;
                balltypelevel = 0;
            }
            if (gametypelevel == 2)
            {
                foullevel = 2;
                ballinhandposlevel = 1;
                balltypelevel = 1;
            }
        }

        /// <summary>
        /// Steps back, so 0 wraps to 2 and applies the type-2 presets.
        /// </summary>
        public void gametypeMenuEntryleft(object sender, EventArgs e)
        {
            gametypelevel--;
            if (gametypelevel < 0)
            {
                gametypelevel = gametypelevels.Length - 1;
            }

            gametypechanged();
            SetMenuEntryText();
        }

        /// <summary>
        /// Same as Selected: 2 + 1 wraps to 0 and applies the type-0 presets.
        /// </summary>
        public void gametypeMenuEntryright(object sender, EventArgs e)
        {
            gametypelevel++;
            if (gametypelevel > gametypelevels.Length - 1)
            {
                gametypelevel = 0;
            }

            gametypechanged();
            SetMenuEntryText();
        }

        /// <summary>
        /// Steps forward through the two ball sets, wrapping 1 to 0.
        /// </summary>
        public void balltypeMenuEntrySelected(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            balltypelevel++;
            if (balltypelevel > balltypelevels.Length - 1)
            {
                balltypelevel = 0;
            }
            SetMenuEntryText();
        }
        /// <summary>
        /// With two values, stepping back also flips between 0 and 1.
        /// </summary>
        public void balltypeMenuEntryleft(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            balltypelevel--;
            if (balltypelevel < 0)
            {
                balltypelevel = balltypelevels.Length - 1;
            }
            SetMenuEntryText();
        }
        public void balltypeMenuEntryright(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            balltypelevel++;
            if (balltypelevel > balltypelevels.Length - 1)
            {
                balltypelevel = 0;
            }
            SetMenuEntryText();
        }
        /// <summary>
        /// Called when the locked-feature box is accepted. For a signed-in, non-guest profile that
        /// is online, it opens the marketplace, but only when the system guide isn't already
        /// showing. A guest or offline profile gets a message box without buttons instead, and an
        /// empty gamer slot at Program.currentplayerindex does nothing.
        /// </summary>
        public virtual void buyselectedAccepted(object sender, EventArgs e)
        {
            try
            {

                if (Gamer.SignedInGamers[Program.currentplayerindex] != null)
                {

                    if (!Gamer.SignedInGamers[Program.currentplayerindex].IsGuest && Gamer.SignedInGamers[Program.currentplayerindex].IsSignedInToLive)
                    {
                        if (!Guide.IsVisible)
                        {
                            Guide.ShowMarketplace(Gamer.SignedInGamers[Program.currentplayerindex].PlayerIndex);
                        }
                    }
                    else
                    {
                        MessageBoxScreen mbs = new MessageBoxScreen(Resources.nomarketplace, false);
                        mbs.showbuttions = false;
                        ScreenManager.AddScreen(mbs);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Shared trial-mode response for every locked handler. Each call pushes a new message box
        /// whose Accepted event leads to buyselectedAccepted.
        /// </summary>
        public void lockedfeatureselectedSelected()
        {
            poolmessageboxscreen mbs = new poolmessageboxscreen(poolResource.selectedfeaturelocked);
            mbs.Accepted += new EventHandler<EventArgs>(buyselectedAccepted);
            ScreenManager.AddScreen(mbs);
        }
        /// <summary>
        /// Steps forward toward easier levels, wrapping 4 (SuperEasy) to 0 (Extreme).
        /// </summary>
        public void AiMenuEntrySelected(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            ailevel++;
            if (ailevel > ailevels.Length - 1)
            {
                ailevel = 0;
            }

            SetMenuEntryText();
        }

        /// <summary>
        /// Left also steps forward, toward the easy end. For example, Normal at 2 becomes Easy at
        /// 3, and 4 wraps to 0.
        /// </summary>
        public void AiMenuEntryleft(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            ailevel++;
            if (ailevel > ailevels.Length - 1)
            {
                ailevel = 0;
            }
            SetMenuEntryText();
        }
        /// <summary>
        /// Right steps back toward the hard end, wrapping Extreme at 0 to SuperEasy at 4.
        /// </summary>
        public void AiMenuEntryright(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            ailevel--;
            if (ailevel < 0)
            {
                ailevel = ailevels.Length - 1;
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// Selected steps back, for example Normal at 1 to Full at 0, and Full at 0 wraps to
        /// Minimal at 3.
        /// </summary>
        public void trajEntrySelected(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            trajectorylevel--;
            if (trajectorylevel < 0)
            {
                trajectorylevel = trajectorylevels.Length - 1;
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// Left steps forward toward shorter guides, wrapping Minimal at 3 to Full at 0.
        /// </summary>
        public void trajEntryleft(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            trajectorylevel++;
            if (trajectorylevel > trajectorylevels.Length - 1)
            {
                trajectorylevel = 0;
            }
            SetMenuEntryText();
        }
        /// <summary>
        /// Right steps back, the same as Selected.
        /// </summary>
        public void trajEntryright(object sender, EventArgs e)
        {
            if (Guide.IsTrialMode)
            {
                lockedfeatureselectedSelected();
                return;
            }


            trajectorylevel--;
            if (trajectorylevel < 0)
            {
                trajectorylevel = trajectorylevels.Length - 1;
            }
            SetMenuEntryText();
        }

        /// <summary>
        /// Rebuilds every entry label from the current indices. Labels aren't bound to the fields,
        /// so every handler calls this after changing an index. Each index must be in range for its
        /// array.
        /// </summary>
        public void SetMenuEntryText()
        {
            AiMenuEntry.Text = "AI Level: " + ailevels[ailevel];
            tragactoryMenuEntry.Text = "Trajectory Guide: " + trajectorylevels[trajectorylevel];
            gametypeMenuEntry.Text = "GameType: " + gametypelevels[gametypelevel];
            calledshotsMenuEntry.Text = "Called Shots: " + calledshotlevels[calledshotlevel];
            twoshowscarryMenuEntry.Text = "Two Shots Carry: " + twoshotscarrylevels[twoshotscarrylevel];
            controltypeMenuEntry.Text = "Control Type : " + controltypelevels[controltypelevel];

            // The final two-shots text depends on the foul level. Only 1 and 2 show the carry
            // value; for example, foul 3 (None) shows N/A.
            if (foullevel == 2 || foullevel == 1)
            {
                twoshowscarryMenuEntry.Text = "Two Shots Carry: " + twoshotscarrylevels[twoshotscarrylevel];
            }
            else
            {
                twoshowscarryMenuEntry.Text = "Two Shots Carry: N/A";
            }
            foulMenuEntry.Text = "Foul: " + foullevels[foullevel];
            ballinhandposMenuEntry.Text = "In hand range: " + ballinhandpos[ballinhandposlevel];
            // Game type 1 shows N/A for ball type, but balltypelevel keeps its value.
            if (gametypelevel == 1)
            {
                balltypeMenuEntry.Text = "BallType: N/A";
            }
            else
            {
                balltypeMenuEntry.Text = "BallType: " + balltypelevels[balltypelevel];
            }

            // Reapplied on every relabel, including to the Start Game entry.
            foreach (poolmenuentry e in menuEntries)
            {
                e.center = true;
            }
        }

        /// <summary>
        /// Virtual so a derived screen can replace the setup. Because the base constructor calls
        /// it, an override runs before the derived constructor's own body. GB gets the game type 2
        /// presets, which match gametypechanged for 2; every other region gets the game type 0
        /// presets.
        /// </summary>
        public virtual void addmenuentried()
        {
            // RegionInfo.CurrentRegion follows the user's regional settings, and Name is its
            // two-letter country code.
            RegionInfo dfg = RegionInfo.CurrentRegion;
            if (dfg.Name == "GB")
            {
                gametypelevel = 2;
                foullevel = 2;
                twoshotscarrylevel = 1;
                balltypelevel = 1;
                ballinhandposlevel = 1;
            }
            else
            {
                gametypelevel = 0;
                foullevel = 0;
                twoshotscarrylevel = 1;
                balltypelevel = 0;
                ballinhandposlevel = 0;
            }

            // Most labels start empty and are filled by the SetMenuEntryText call at the end.
            AiMenuEntry = new poolmenuentry("");
            startgameMenuEntry = new poolmenuentry("Start Game");
            tragactoryMenuEntry = new poolmenuentry("Trajectory Guide");
            gametypeMenuEntry = new poolmenuentry("");
            balltypeMenuEntry = new poolmenuentry("");
            calledshotsMenuEntry = new poolmenuentry("");
            controltypeMenuEntry = new poolmenuentry("");
            twoshowscarryMenuEntry = new poolmenuentry("");
            foulMenuEntry = new poolmenuentry("");
            ballinhandposMenuEntry = new poolmenuentry("");

            // Each option entry gets three handlers: Selected for the select button, and
            // toggledleft/toggledright for the entry's left and right toggles, which
            // toggleselectionleft and toggleselectionRight trigger.
            ballinhandposMenuEntry.Selected += new EventHandler<EventArgs>(ballinhandposMenuEntrySelected);
            ballinhandposMenuEntry.toggledleft += new EventHandler<EventArgs>(ballinhandposMenuEntryleft);
            ballinhandposMenuEntry.toggledright += new EventHandler<EventArgs>(ballinhandposMenuEntryright);

            twoshowscarryMenuEntry.Selected += new EventHandler<EventArgs>(twoshotscarryMenuEntrySelected);
            twoshowscarryMenuEntry.toggledleft += new EventHandler<EventArgs>(twoshotscarryMenuEntryleft);
            twoshowscarryMenuEntry.toggledright += new EventHandler<EventArgs>(twoshotscarryMenuEntryright);

            foulMenuEntry.Selected += new EventHandler<EventArgs>(foulMenuEntrySelected);
            foulMenuEntry.toggledleft += new EventHandler<EventArgs>(foulMenuEntryleft);
            foulMenuEntry.toggledright += new EventHandler<EventArgs>(foulMenuEntryright);

            calledshotsMenuEntry.Selected += new EventHandler<EventArgs>(calledshotMenuEntrySelected);
            calledshotsMenuEntry.toggledleft += new EventHandler<EventArgs>(calledshotMenuEntryleft);
            calledshotsMenuEntry.toggledright += new EventHandler<EventArgs>(calledshotMenuEntryright);

            gametypeMenuEntry.Selected += new EventHandler<EventArgs>(gametypeMenuEntrySelected);
            gametypeMenuEntry.toggledleft += new EventHandler<EventArgs>(gametypeMenuEntryleft);
            gametypeMenuEntry.toggledright += new EventHandler<EventArgs>(gametypeMenuEntryright);

            controltypeMenuEntry.Selected += new EventHandler<EventArgs>(controltypeMenuEntrySelected);
            controltypeMenuEntry.toggledleft += new EventHandler<EventArgs>(controltypeMenuEntryleft);
            controltypeMenuEntry.toggledright += new EventHandler<EventArgs>(controltypeMenuEntryright);


            balltypeMenuEntry.Selected += new EventHandler<EventArgs>(balltypeMenuEntrySelected);
            balltypeMenuEntry.toggledleft += new EventHandler<EventArgs>(balltypeMenuEntryleft);
            balltypeMenuEntry.toggledright += new EventHandler<EventArgs>(balltypeMenuEntryright);

            AiMenuEntry.Selected += new EventHandler<EventArgs>(AiMenuEntrySelected);
            AiMenuEntry.toggledleft += new EventHandler<EventArgs>(AiMenuEntryleft);
            AiMenuEntry.toggledright += new EventHandler<EventArgs>(AiMenuEntryright);

            tragactoryMenuEntry.Selected += new EventHandler<EventArgs>(trajEntrySelected);
            tragactoryMenuEntry.toggledleft += new EventHandler<EventArgs>(trajEntryleft);
            tragactoryMenuEntry.toggledright += new EventHandler<EventArgs>(trajEntryright);

            // Start Game has only a Selected handler, so its left/right toggles do nothing here.
            startgameMenuEntry.Selected += new EventHandler<EventArgs>(startgameMenuEntrySelected);
            currentadvice = Resources.selectai;
            // This is the on-screen order. Draw pins the last entry to a fixed Y position, so
            // Start Game has to stay last.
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

            // Starts the cursor on Start Game, the last entry, so the defaults can be accepted
            // with one press.
            selectedEntry = MenuEntries.Count - 1;
            SetMenuEntryText();
        }

        /// <summary>
        /// The same arrow texture goes to every option entry but not to Start Game.
        /// iconbackgroundtexture and textboxtexture load the same asset.
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
                content = ScreenManager.Game.Content;
            arrowtexture = content.Load<Texture2D>("textures//arrow");
            keyboardtexture = content.Load<Texture2D>("textures//coolhud//keyboardtexture");
            iconbackgroundtexture = content.Load<Texture2D>("poolinterface//poolmenuboxbackgroundoutside");
            tickboxtexture = content.Load<Texture2D>("poolinterface//poolmenuboxbackground");
            textboxtexture = content.Load<Texture2D>("poolinterface//poolmenuboxbackgroundoutside");
            AiMenuEntry.arrowtexture = arrowtexture;
            tragactoryMenuEntry.arrowtexture = arrowtexture;
            gametypeMenuEntry.arrowtexture = arrowtexture;

            calledshotsMenuEntry.arrowtexture = arrowtexture;
            balltypeMenuEntry.arrowtexture = arrowtexture;
            twoshowscarryMenuEntry.arrowtexture = arrowtexture;
            controltypeMenuEntry.arrowtexture = arrowtexture;
            foulMenuEntry.arrowtexture = arrowtexture;
            ballinhandposMenuEntry.arrowtexture = arrowtexture;
        }

        /// <summary>
        /// Casts the selected entry to poolmenuentry, so every entry in the list must be that type.
        /// A disabled entry, such as one locked in trial mode, ignores the press without a sound;
        /// otherwise the entry's left toggle fires and the select cue plays.
        /// </summary>
        public virtual void toggleselectionleft()
        {
            poolmenuentry s = (poolmenuentry)menuEntries[selectedEntry];
            if (!s.disabled)
            {
                s.Ontogleleft();
                ScreenManager.soundBank.PlayCue("menuselect");
            }


        }

        /// <summary>
        /// The right-hand counterpart of toggleselectionleft, with the same cast and the same
        /// disabled check.
        /// </summary>
        public virtual void toggleselectionRight()
        {
            poolmenuentry s = (poolmenuentry)menuEntries[selectedEntry];
            if (!s.disabled)
            {
                s.Ontogleright();
                ScreenManager.soundBank.PlayCue("menuselect");
            }

        }

        /// <summary>
        /// controlermethod is 1-based: 1 maps to PlayerIndex.One (0), and 3 maps to
        /// PlayerIndex.Three (2).
        /// </summary>
        public Boolean currentplayerstillsignedin(int controlermethod)
        {
            PlayerIndex index = (PlayerIndex)controlermethod - 1;
            Gamer gamer = Gamer.SignedInGamers[index];
            if (gamer == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Marks the stored game as an AI game again before cancelling out of this menu.
        /// </summary>
        public override void quittomainmenu()
        {
            poolgameinfostorage pg = (poolgameinfostorage)Program.currentgameinfostorage;
            pg.poolaigame = true;
            OnCancel();
        }
        /// <summary>
        /// Runs only while this screen is active and not exiting. Every human player on both teams
        /// is checked. Each one found signed out calls quittomainmenu and then pushes a message box
        /// without buttons, so several signed-out players give several boxes in the same frame.
        /// </summary>
        public virtual void testforsignout(bool otherScreenHasFocus, bool coveredByOtherScreen)
        {


            if (!isExiting && !otherScreenHasFocus && !coveredByOtherScreen)
            {
                poolgameinfostorage pg = (poolgameinfostorage)Program.currentgameinfostorage;

                if (pg != null)
                {
                    for (int f = 0; f < pg.numberofplayer1; f++)
                    {
                        if (!pg.teamsplayers[0, f].aiplayer)
                        {
                            if (!currentplayerstillsignedin(pg.teamsplayers[0, f].controlermethod))
                            {
                                poolmessageboxscreen mbs = new poolmessageboxscreen(Resources.signedout, false);
                                mbs.showbuttions = false;
                                quittomainmenu();
                                ScreenManager.AddScreen(mbs);
                            }
                        }
                    }
                    for (int f = 0; f < pg.numberofplayer2; f++)
                    {
                        if (!pg.teamsplayers[1, f].aiplayer)
                        {
                            if (!currentplayerstillsignedin(pg.teamsplayers[1, f].controlermethod))
                            {
                                poolmessageboxscreen mbs = new poolmessageboxscreen(Resources.signedout, false);
                                mbs.showbuttions = false;
                                quittomainmenu();
                                ScreenManager.AddScreen(mbs);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The sign-out and storage checks run first. The disabled flags are then recomputed every
        /// frame, so they follow the trial state as it changes. Game type and Start Game are never
        /// disabled.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            testforsignout(otherScreenHasFocus, coveredByOtherScreen);
            this.testforvalidsingleplayerstorage();
            base.testforvalidplayerstorage();

            if (Guide.IsTrialMode)
            {
                AiMenuEntry.disabled = true;
                tragactoryMenuEntry.disabled = true;

                balltypeMenuEntry.disabled = true;
                calledshotsMenuEntry.disabled = true;
                controltypeMenuEntry.disabled = true;
                foulMenuEntry.disabled = true;
                ballinhandposMenuEntry.disabled = true;
                twoshowscarryMenuEntry.disabled = true;

            }
            else
            {
                AiMenuEntry.disabled = false;
                tragactoryMenuEntry.disabled = false;

                balltypeMenuEntry.disabled = false;
                calledshotsMenuEntry.disabled = false;
                controltypeMenuEntry.disabled = false;
                foulMenuEntry.disabled = false;
                ballinhandposMenuEntry.disabled = false;
                twoshowscarryMenuEntry.disabled = false;

            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);


        }

        /// <summary>
        /// Returns true when indextotest belongs to a human player on either team, using the
        /// 1-based controlermethod. AI slots are skipped, so their controller numbers never grant
        /// input.
        /// </summary>
        private Boolean playerindexingame(PlayerIndex indextotest)
        {
            poolgameinfostorage pg = (poolgameinfostorage)Program.currentgameinfostorage;

            for (int f = 0; f < pg.numberofplayer1; f++)
            {
                if (!pg.teamsplayers[0, f].aiplayer)
                {
                    if (indextotest == (PlayerIndex)pg.teamsplayers[0, f].controlermethod - 1)
                        return true;
                }
            }
            for (int f = 0; f < pg.numberofplayer2; f++)
            {
                if (!pg.teamsplayers[1, f].aiplayer)
                {
                    if (indextotest == (PlayerIndex)pg.teamsplayers[1, f].controlermethod - 1)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With onlyrealplayer set, only menupauser's left/right presses are read here, and up,
        /// down, select and cancel go to base.HandleInput. Otherwise the four pad indices are
        /// polled, only pads owned by a human in the game act, and this method handles navigation
        /// itself without calling the base.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");
            if (onlyrealplayer)
            {
                if (input.IsNewButtonPress(Buttons.DPadLeft, menupauser))
                {
                    toggleselectionleft();
                }



                if (input.IsNewButtonPress(Buttons.DPadRight, menupauser))
                {
                    toggleselectionRight();
                }
                if (input.IsNewButtonPress(Buttons.LeftThumbstickLeft, menupauser))
                {
                    toggleselectionleft();
                }
                if (input.IsNewButtonPress(Buttons.LeftThumbstickRight, menupauser))
                {
                    toggleselectionRight();
                }
                if (input.IsNewButtonPress(Buttons.RightThumbstickLeft, menupauser))
                {
                    toggleselectionleft();
                }
                if (input.IsNewButtonPress(Buttons.RightThumbstickRight, menupauser))
                {
                    toggleselectionRight();
                }
                if (input.IsNewKeyPress(Keys.Left, menupauser))
                {
                    toggleselectionleft();
                }
                if (input.IsNewKeyPress(Keys.Right, menupauser))
                {
                    toggleselectionRight();
                }
                base.HandleInput(input);
                return;
            }
            else
            {


                // Indices 0 to 3 map to PlayerIndex.One to PlayerIndex.Four.
                for (int i = 0; i < 4; i++)
                {

                    PlayerIndex playerIndex = ((PlayerIndex)(i));
                    if (playerindexingame(playerIndex))
                    {


                        // The left/right checks don't return, so a D-pad and a thumbstick press in
                        // the same frame each toggle once. The up/down/select/cancel branches
                        // return on the first hit, so later pads aren't checked that frame.
                        if (input.IsNewButtonPress(Buttons.DPadLeft, playerIndex))
                        {
                            toggleselectionleft();
                        }



                        if (input.IsNewButtonPress(Buttons.DPadRight, playerIndex))
                        {
                            toggleselectionRight();
                        }
                        if (input.IsNewButtonPress(Buttons.LeftThumbstickLeft, playerIndex))
                        {
                            toggleselectionleft();
                        }
                        if (input.IsNewButtonPress(Buttons.LeftThumbstickRight, playerIndex))
                        {
                            toggleselectionRight();
                        }
                        if (input.IsNewButtonPress(Buttons.RightThumbstickLeft, playerIndex))
                        {
                            toggleselectionleft();
                        }
                        if (input.IsNewButtonPress(Buttons.RightThumbstickRight, playerIndex))
                        {
                            toggleselectionRight();
                        }
                        if (input.IsNewKeyPress(Keys.Left, playerIndex))
                        {
                            toggleselectionleft();
                        }
                        if (input.IsNewKeyPress(Keys.Right, playerIndex))
                        {
                            toggleselectionRight();
                        }
                        // Moving up from the first entry wraps to the last one, Start Game.
                        if (input.IsMenuUp(playerIndex))
                        {
                            selectedEntry--;

                            if (selectedEntry < 0)
                                selectedEntry = menuEntries.Count - 1;
                            ScreenManager.soundBank.PlayCue("menuselect");
                            return;
                        }
                        else
                            // Move to the next menu entry?
                            if (input.IsMenuDown(playerIndex))
                            {
                                // Moving down past Start Game wraps to the first entry.
                                selectedEntry++;

                                if (selectedEntry >= menuEntries.Count)
                                    selectedEntry = 0;
                                ScreenManager.soundBank.PlayCue("menuselect");
                                return;
                            }
                            else
                                // Accept or cancel the menu?
                                if (input.IsMenuSelect(playerIndex))
                                {
                                    ScreenManager.soundBank.PlayCue("BEEP1C");
                                    // Records which pad pressed select, so buyselectedAccepted
                                    // later uses that profile's gamer slot.
                                    Program.currentplayerindex = playerIndex;
                                    OnSelectEntry(selectedEntry, playerIndex);
                                    return;
                                }
                                else if (input.IsMenuCancel(playerIndex))
                                {
                                    // The cancelling pad becomes the current player index before
                                    // the screen backs out.
                                    Program.currentplayerindex = playerIndex;
                                    ScreenManager.soundBank.PlayCue("menuback");
                                    OnCancel();
                                    return;
                                }
                    }
                }
            }
        }

        protected override void OnCancel()
        {
            base.OnCancel();
        }

        /// <summary>
        /// Draws two centred panels, then the entries and the title, and then rechecks the gamepads
        /// to decide on the reconnect overlay.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Squaring eases the slide. At TransitionPosition 0.5 the offset is 0.25, which moves
            // things 0.25 × 1024 = 256 px right while transitioning off, or 0.25 × 556 = 139 px
            // left while transitioning on.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);


            float xOffset = Program.graphics.PreferredBackBufferWidth / 2;
            float yoffset = Program.graphics.PreferredBackBufferHeight / 2;

            if (ScreenState == ScreenState.TransitionOn)
            {

                xOffset -= transitionOffset * 556;

            }
            else
            {
                xOffset += transitionOffset * 1024;
            }

            // The scales are ratios over 1024: 690/1024 ≈ 0.674 draws a 1024-wide texture about
            // 690 px wide. The frame layer gets +0.001 so it sits slightly larger than the fill
            // drawn over it.
            float xwidth = 690f / 1024f;
            float yheight = 600f / 1024f;

            spriteBatch.Begin();

            spriteBatch.Draw(textboxtexture, new Vector2(xOffset, yoffset), null, myscreencoloure * ((float)TransitionAlpha / 255), 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2((float)xwidth + 0.001f, (float)yheight + 0.001f), 0, 0);
            // The fill colour is the screen colour at 40% brightness with full alpha, faded along
            // with the frame by TransitionAlpha/255.
            spriteBatch.Draw(tickboxtexture, new Vector2(xOffset, yoffset), null, new Color(new Vector4(myscreencoloure.ToVector3() * 0.4f, (float)1)) * ((float)TransitionAlpha / 255), 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2((float)xwidth, (float)yheight), 0, 0);

            spriteBatch.End();

            // The second, smaller panel (about 640 by 470 of a 1024 source) is drawn over the
            // first, giving a double border.
            xwidth = 640f / 1024f;
            yheight = 470f / 1024f;

            spriteBatch.Begin();

            spriteBatch.Draw(textboxtexture, new Vector2(xOffset, yoffset), null, myscreencoloure * ((float)TransitionAlpha / 255), 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2((float)xwidth + 0.001f, (float)yheight + 0.001f), 0, 0);
            spriteBatch.Draw(tickboxtexture, new Vector2(xOffset, yoffset), null, new Color(new Vector4(myscreencoloure.ToVector3() * 0.4f, (float)1)) * ((float)TransitionAlpha / 255), 0, new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2((float)xwidth, (float)yheight), 0, 0);

            spriteBatch.End();




            // Entries start 150 px from the top, moved down 10 on a 4:3 display and up 12 on
            // widescreen.
            Vector2 position = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2f, 150);
            if (!Program.widescreen)
            {
                position.Y += 10;
            }
            else
            {
                position.Y -= 12;
            }
            // update each menu entry's location in turn
            spriteBatch.Begin();



            for (int i = 0; i < menuEntries.Count; i++)
            {
                // X is reset for each entry because the transition offset is applied again each
                // time.
                position.X = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2f;
                if (ScreenState == ScreenState.TransitionOn)
                {

                    position.X -= transitionOffset * 556;

                }
                else
                {
                    position.X += transitionOffset * 1024;
                }
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                // The last entry, Start Game, is placed at a fixed Y (600 on widescreen, 620
                // otherwise) instead of below the previous entry.
                if (i == menuEntries.Count - 1)
                {
                    if (Program.widescreen)
                    {
                        position.Y = 600;
                    }
                    else
                    {
                        position.Y = 620;
                    }
                }


                menuEntry.Draw(this, position, isSelected, gameTime);

                // The next entry starts 5 px below the current entry's height.
                position.Y += menuEntry.GetHeight(this) + 5;
            }

            Vector2 shadowsize = new Vector2(3f, 3f);
            // The title is centred at Y 90 (113 on a 4:3 display) and slides with the same
            // transition offsets as the entries.
            Vector2 titlePosition = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2f, 90);
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            if (!Program.widescreen)
            {
                titlePosition.Y += 23;
            }

            Color titleColor = Color.White*((float)TransitionAlpha / 255);
            float titleScale = 1.25f;

            if (ScreenState == ScreenState.TransitionOn)
            {

                titlePosition.X -= transitionOffset * 556;

            }
            else
            {
                titlePosition.X += transitionOffset * 1024;
            }
            // A black copy offset by 3 px is drawn first as a drop shadow under the white title.
            spriteBatch.DrawString(font, menuTitle, titlePosition + shadowsize, Color.Black * ((float)TransitionAlpha / 255), 0,
                titleOrigin, titleScale, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                titleOrigin, titleScale, SpriteEffects.None, 0);
            spriteBatch.End();


            // Cleared every frame and set again if any needed pad is missing. With several missing
            // pads, the name shown is that of the last checked one that has a signed-in gamer.
            this.disconnectedcontroller = false;

            // In multi-player mode every human player's pad must be connected; otherwise only
            // menupauser's pad is checked.
            if (!onlyrealplayer)
            {
                poolgameinfostorage pg = (poolgameinfostorage)Program.currentgameinfostorage;


                for (int f = 0; f < pg.numberofplayer1; f++)
                {
                    if (!pg.teamsplayers[0, f].aiplayer)
                    {
                        // controlermethod is 1-based, so subtracting 1 gives the PlayerIndex of
                        // that player's pad.
                        PlayerIndex tempcontrol1 = (PlayerIndex)(pg.teamsplayers[0, f].controlermethod - 1);
                        GamePadState gg = GamePad.GetState(tempcontrol1);
                        if (!gg.IsConnected)
                        {
                            if (Gamer.SignedInGamers[tempcontrol1] != null)
                                this.disconnectedname = Gamer.SignedInGamers[tempcontrol1].Gamertag;
                            this.disconnectedcontroller = true;
                        }
                    }
                }
                for (int f = 0; f < pg.numberofplayer2; f++)
                {
                    if (!pg.teamsplayers[1, f].aiplayer)
                    {
                        PlayerIndex tempcontrol1 = (PlayerIndex)(pg.teamsplayers[1, f].controlermethod - 1);
                        GamePadState gg = GamePad.GetState(tempcontrol1);
                        if (!gg.IsConnected)
                        {
                            if (Gamer.SignedInGamers[tempcontrol1] != null)
                                this.disconnectedname = Gamer.SignedInGamers[tempcontrol1].Gamertag;
                            this.disconnectedcontroller = true;
                        }
                    }
                }
            }
            else
            {
                GamePadState gg = GamePad.GetState(menupauser);
                if (!gg.IsConnected)
                {
                    if (Gamer.SignedInGamers[menupauser] != null)
                        this.disconnectedname = Gamer.SignedInGamers[menupauser].Gamertag;
                    this.disconnectedcontroller = true;

                }
            }
            // The overlay keeps drawing after a reconnect until connectcontrollerfade drains to
            // zero.
            if (this.disconnectedcontroller || this.connectcontrollerfade > 0)
            {
                this.drawreconnectcontroller(gameTime);
            }
        }

        /// <summary>
        /// The fade value changes only here, so it only moves on frames when Draw calls this. At 60
        /// fps, ElapsedGameTime.Milliseconds is about 16, adding 0.016 per frame and reaching 1
        /// after about 63 frames. When the pad is back, the value falls at the same rate, and
        /// drawing stops once it reaches zero.
        /// </summary>
        public virtual void drawreconnectcontroller(GameTime gameTime)
        {
            #region texture
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Vector2 zero = new Vector2(0, 0);

            if (!disconnectedcontroller)
            {
                if (connectcontrollerfade > 0)
                {
                    connectcontrollerfade -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);
                }
                else
                {
                    connectcontrollerfade = 0;
                    return;
                }
                // The subtraction can undershoot, for example 0.01 - 0.016, so it is clamped to
                // zero and nothing is drawn that frame.
                if (connectcontrollerfade < 0)
                {
                    connectcontrollerfade = 0;
                    return;
                }
            }
            else
            {
                // The value rises only while below 1 and is held at 1 after that. One step can
                // overshoot slightly, for example 0.99 + 0.016.
                if (connectcontrollerfade < 1)
                {
                    connectcontrollerfade += ((float)gameTime.ElapsedGameTime.Milliseconds / 1000);
                }
                else
                    connectcontrollerfade = 1;
            }

            Vector2 shadowsize = new Vector2(1f, 1f);
            Vector2 shadowposition = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);
            Vector2 titlePosition = shadowposition;

            String titleText = this.disconnectedname + " Reconnect Controller!";
            #endregion
            // Dimming tracks the fade: at 1, 255 × 2.3 = 586.5, which truncates to 586, and 586 /
            // 3 = 195 in integer division.
            this.ScreenManager.FadeBackBufferToBlack((int)(255 * connectcontrollerfade * 2.3f) / 3);

            #region draw
            spriteBatch.Begin();
            // Both factors divide by the texture width. With a 1024-wide texture they come to
            // about 0.898 and 0.098, a bar roughly 920 by 100 px.
            float xwidth = 920f / tickboxtexture.Width;
            float yheight = 100f / tickboxtexture.Width;
            float xOffset = Program.graphics.PreferredBackBufferWidth / 2;
            float yoffset = Program.graphics.PreferredBackBufferHeight / 2;
            spriteBatch.Draw(tickboxtexture, new Vector2(xOffset, yoffset), null, Program.menucolour * connectcontrollerfade, 0, new Vector2(tickboxtexture.Width / 2f, tickboxtexture.Width / 2f), new Vector2((float)xwidth + 0.001f, (float)yheight + 0.001f), 0, 0);
            // The darker fill is the menu colour at 40% brightness, faded by the same
            // connectcontrollerfade as the frame and the text.
            spriteBatch.Draw(tickboxtexture, new Vector2(xOffset, yoffset), null, new Color(new Vector4(Program.menucolour.ToVector3() * 0.4f, (float)1)) * connectcontrollerfade, 0, new Vector2(tickboxtexture.Width / 2f, tickboxtexture.Height / 2f), new Vector2((float)xwidth, (float)yheight), 0, 0);

            float scale = 1.2f;
            SpriteFont font = ScreenManager.Font;
            // Subtracts half the scaled text size so the message is centred on the screen
            // midpoint.
            titlePosition -= font.MeasureString(titleText) / 2 * scale;

            // The black copy, offset by 1 px, is the shadow; the white text is drawn over it at
            // the same fade.
            spriteBatch.DrawString(font, titleText, titlePosition + shadowsize, Color.Black * connectcontrollerfade, 0, zero, scale, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, titleText, titlePosition, Color.White * connectcontrollerfade, 0, zero, scale, SpriteEffects.None, 0);

            spriteBatch.End();
            #endregion
        }

    }
}
