/*
 * Sets up the game on top of HexyTrench.Program. The constructor registers a ribbon trail, a
 * screen manager that opens on a splash screen, two sparkle particle systems and a music player as
 * game components. It also stores them in static fields, so other code can reach them without a
 * game reference. Static helpers build the catalogue of jigsaw images (a five-entry list in trial
 * or demo mode, 53 entries otherwise) and pick random tips from resource strings. Initialize hooks
 * the graphics device reset events, and the resetting handler can raise a flag on the base class.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace ExtreameJigsawMadness
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class jigProgram : HexyTrench.Program
    {
        /// <summary>
        /// Static, so one shared instance is reached through the type name. The constructor assigns
        /// it a particals.Sparkles, so it is null before a jigProgram has been constructed, and a
        /// second jigProgram would replace it.
        /// </summary>
        public static particals.jigpartcalsystem sparkleparticles;
        /// <summary>
        /// Holds the particals.Sparklesred system made in the constructor. It starts disabled and
        /// hidden, so code that wants it running and drawn must set Enabled and Visible itself.
        /// </summary>
        public static particals.jigpartcalsystem sparkleparticlesred;
        /// <summary>
        /// Created first in the constructor and left disabled and hidden until other code switches
        /// it on.
        /// </summary>
        public static jigRibbonTrailComponent jiggameribbonComp;
        /// <summary>
        /// Assigned by addmusicplayer, which the constructor calls, so a subclass that overrides
        /// addmusicplayer decides whether this field gets a value.
        /// </summary>
        public static Quadetix.Supermusicplayer mymusicplayer;
        public static HexyTrench.gruntassultsavefile jigsavedhighscores;
        /// <summary>
        /// When true, generatenewbaselist returns the five-image demo list even when the game is
        /// not in trial mode. It starts false.
        /// </summary>
        public static bool jigdemo = false;

        /// <summary>
        /// Gates graphics_DeviceResetting: only while this is true is a device reset reported to
        /// the base class flag. It starts false.
        /// </summary>
        public bool testfordevicereset = false;
        /// <summary>
        /// base.Initialize runs before the device event handlers are attached, so the handlers only
        /// see resets that happen after base initialization has finished.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            graphics.DeviceReset +=graphics_DeviceReset;
            graphics.DeviceResetting += graphics_DeviceResetting;
        }
        /// <summary>
        /// Tries to set the back buffer to the requested size and reports whether it did; when it
        /// returns false no graphics setting has been changed. For a full-screen request, only
        /// width and height are compared against the supported modes, so any supported mode of the
        /// right size is enough, whatever its format or refresh rate.
        /// </summary>
        private bool InitGraphicsMode(int iWidth, int iHeight, bool bFullScreen)
        {
            // Windowed requests are checked against the current desktop mode rather than the
            // supported mode list. For example, 1280x720 passes on a 1920x1080 desktop while
            // 2560x1440 is rejected.
            if (bFullScreen == false)
            {
                // Both dimensions must fit. A width that fits paired with a height that does not
                // still falls through to return false.
                if ((iWidth <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width)
                    && (iHeight <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height))
                {
                    graphics.PreferredBackBufferWidth = iWidth;
                    graphics.PreferredBackBufferHeight = iHeight;
                    graphics.IsFullScreen = bFullScreen;
                    // ApplyChanges commits the preferred settings to the device; the property
                    // writes above do not reach the device until it runs.
                    graphics.ApplyChanges();
                    // true tells the caller the requested size is now in effect.
                    return true;
                }
            }
            else
            {
                // If we Are using full screen mode, we should check to make sure that the display 
                // adapter can handle the video mode we are trying to set.  To do this, we will 
                // iterate thorugh the display modes supported by the adapter and check them against 
                // the mode we want to set.
                foreach (DisplayMode dm
                    in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
                {
                    // Check the width and height of each mode against the passed values
                    if ((dm.Width == iWidth) && (dm.Height == iHeight))
                    {
                        // The mode is supported, so set the buffer formats, apply changes and return
                        graphics.PreferredBackBufferWidth = iWidth;
                        graphics.PreferredBackBufferHeight = iHeight;
                        // Returning inside the loop stops at the first mode of matching size, so
                        // later modes of the same size are never examined.
                        graphics.ApplyChanges();
                        return true;
                    }
                }
            }
            // If we couldn't find an acceptable graphics mode, return false
            return false;
        }
        /// <summary>
        /// Overrides the base hook with an empty body and no base call, so whatever
        /// HexyTrench.Program does at this hook does not run for this game.
        /// </summary>
        public override void setupinvites()
        {
        }
        /// <summary>
        /// Virtual and called from the constructor. A subclass override therefore runs before that
        /// subclass's own constructor body, and an override that does not assign mymusicplayer
        /// leaves it null.
        /// </summary>
        public virtual void addmusicplayer()
        {
            mymusicplayer = new Quadetix.Supermusicplayer(this);
            // Adding it to Components lets the game drive it with its other components instead of
            // this class calling it directly.
            Components.Add(mymusicplayer);
        }
        /// <summary>
        /// Builds every component in a fixed order: ribbon trail, screen manager (through
        /// jigaddscreenmanger), sparkles, music player, red sparkles, then sets the inherited
        /// titlename. Because jigaddscreenmanger and addmusicplayer are virtual, subclass overrides
        /// of them run inside this constructor.
        /// </summary>
        public  jigProgram()
        {
            jiggameribbonComp = new jigRibbonTrailComponent(this);
            this.Components.Add(jiggameribbonComp);
            // Starts inert: Enabled false stops its updates and Visible false stops its drawing
            // until other code turns them back on.
            jiggameribbonComp.Enabled = false;
            jiggameribbonComp.Visible = false;

             // The screen manager is built here rather than through the base addscreenmanger hook,
             // which this class overrides with an empty body.
             jigaddscreenmanger();
             // Passes the game's own ContentManager, so the particle system loads its assets
             // through the same content manager as the rest of the game.
             sparkleparticles = new particals.Sparkles(this, this.Content);
             this.Components.Add(sparkleparticles);
             sparkleparticles.Enabled = false;
             sparkleparticles.Visible = false;
             addmusicplayer();

             // Enabled and Visible are set before Add here, unlike the sparkles above; both end up
             // disabled and hidden once added.
             sparkleparticlesred = new ExtreameJigsawMadness.particals.Sparklesred(this, this.Content);
             sparkleparticlesred.Enabled = false;
             sparkleparticlesred.Visible = false;
             this.Components.Add(sparkleparticlesred);
            
            titlename = "JigsawMadness";
        }
        /// <summary>
        /// Registers XNA's GamerServicesComponent. The Guide.IsTrialMode check in
        /// generatenewbaselist depends on gamer services being available.
        /// </summary>
        public override void addgamerseveives()
        {

            GamerServicesComponent gamer = new GamerServicesComponent(this);
            gamer.Enabled = true;
            Components.Add(gamer);
        }
        /// <summary>
        /// Builds a fresh list of the seven tip strings from jigResource1 on each call and returns
        /// one of them. To add a tip, add it to this list; the random pick adapts because it uses
        /// tips.Count.
        /// </summary>
        public static string jiggetnewtip()
        {
            List<string> tips = new List<string>();
            tips.Add(jigResource1.tip1);
            tips.Add(jigResource1.tip2);
            tips.Add(jigResource1.tip3);
            tips.Add(jigResource1.tip4);
            tips.Add(jigResource1.tip5);
            tips.Add(jigResource1.tip6);
            tips.Add(jigResource1.tip7);
            Random randow = new Random();

            // Random.Next(n) returns 0 to n-1, so with seven tips the index is 0 to 6 and every
            // tip can be chosen, while the index can never run past the end.
            int index = randow.Next(tips.Count);
            return tips[index];
        }
        /// <summary>
        /// Same scheme with the two grunt tips from jigResource1.
        /// </summary>
        public static string gruntassultgetnewtip()
        {
            List<string> tips = new List<string>();
            tips.Add(jigResource1.grunttip1);
            tips.Add(jigResource1.grunttip2);
            Random randow = new Random();

            // With two entries Next(2) returns 0 or 1, so each call yields one of the two grunt
            // tips.
            int index = randow.Next(tips.Count);
            return tips[index];
        }
        /// <summary>
        /// Creates the JigScreenManager, stores it in the inherited screenManager field, sets its
        /// message box textures and draw order, and gives it the opening splash screen. Virtual, so
        /// a subclass can replace the whole setup.
        /// </summary>
        public virtual void jigaddscreenmanger()
        {

            screenManager = new jigscreens.JigScreenManager(this);
            Components.Add(screenManager);
            // Texture content paths kept on the screen manager for its message boxes. They are
            // plain strings, so nothing here checks that the content exists.
            screenManager.messageboxbackground = "textures\\newiconbackground";
            screenManager.messageboxfill ="textures\\newtickbox";
           // XNA draws visible components in ascending DrawOrder, so the screen manager at 3 draws
           // over components that keep the default DrawOrder of 0.
           screenManager.DrawOrder = 3;
            // The opening splash screen is the only screen added at construction, so it is the
            // first one the manager holds.
            screenManager.AddScreen(new HexyTrench.openingsplashscreen());

        }
        /// <summary>
        /// Empty override with no base call. The screen manager comes from jigaddscreenmanger in
        /// the constructor instead, and whatever the base version does at this hook does not run.
        /// </summary>
        public override void   addscreenmanger()
        {
        }
        /// <summary>
        /// Returns a new list of five entries, each with an artist, a title and the content paths
        /// of the full image and its thumbnail. The loop index only picks which branch fills the
        /// entry, and each index from 0 to 4 has a branch.
        /// </summary>
        public static List<ExtreameJigsawMadness.jigscreens.jigsawplayscreen.jigsawbaseimage> generatedemolist()
        {
            List<ExtreameJigsawMadness.jigscreens.jigsawplayscreen.jigsawbaseimage> baseimagelist = new List<ExtreameJigsawMadness.jigscreens.jigsawplayscreen.jigsawbaseimage>();

            // Five passes, one per demo entry; this bound must stay in step with the branches
            // below.
            for (int i = 0; i < 5; i++)
            {

                ExtreameJigsawMadness.jigscreens.jigsawplayscreen.jigsawbaseimage imagetoadd;

               imagetoadd = new ExtreameJigsawMadness.jigscreens.jigsawplayscreen.jigsawbaseimage();
                   
                   
                if (i == 0)
                {

                    imagetoadd.artistname = "Jordan Blake";
                    imagetoadd.title = "Celeste";
                    imagetoadd.imagepath = "jigsaws\\celeste";
                    imagetoadd.thumbpath = "jigsaws\\celestethumb";
                }
                else if (i == 1)
                {
                    imagetoadd.artistname = "Robin Hale";
                    imagetoadd.title = "Sunrise on the farm";
                    imagetoadd.imagepath = "jigsaws\\sunriseatwhitegateswinter";
                    imagetoadd.thumbpath = "jigsaws\\sunriseatwhitegateswinterthumb";
                }
                    
                else if (i == 2) {
                    imagetoadd.artistname = "Robin Hale";
                    imagetoadd.title = "Durban Beach";
                    imagetoadd.imagepath = "jigsaws\\THEWALKALONGDURBANBACH";
                    imagetoadd.thumbpath = "jigsaws\\THEWALKALONGDURBANBACHthumb";

                }
                else if (i == 3) {
                    imagetoadd.artistname = "Photol.com";
                    imagetoadd.title = "Sunflowers";
                    imagetoadd.imagepath = "jigsaws\\sunflower";
                    imagetoadd.thumbpath = "jigsaws\\sunflowerthumb";
                }
               
               
                  else if (i == 4)
                {

                    imagetoadd.artistname = "Sam Ellis";
                    imagetoadd.title = "Monkey!!!";
                    imagetoadd.imagepath = "jigsaws\\monkeygrouplogo";
                    imagetoadd.thumbpath = "jigsaws\\monkeygrouplogothumb";
                }
                    // Added after the branch chain on every pass, so the list order follows the
                    // index order, 0 to 4.
                    baseimagelist.Add(imagetoadd);
            }

            return baseimagelist;
        }
        /// <summary>
        /// Chooses the catalogue. In trial mode, or with jigdemo set, it returns the five demo
        /// images; otherwise it builds 53 entries, one for each index from 0 to 52. Each call
        /// allocates a new list, so a caller can reorder or trim its copy without affecting later
        /// calls.
        /// </summary>
        public static List<ExtreameJigsawMadness.jigscreens.jigsawplayscreen.jigsawbaseimage> generatenewbaselist()
        {

            // || short-circuits, so jigdemo is only read when the game is not in trial mode;
            // either condition alone leads to the demo list.
            if (Guide.IsTrialMode || jigdemo)
            {
                // Returning here means the 53-entry loop below only runs for the full version.
                return generatedemolist();
            }
            List<ExtreameJigsawMadness.jigscreens.jigsawplayscreen.jigsawbaseimage> baseimagelist = new List<ExtreameJigsawMadness.jigscreens.jigsawplayscreen.jigsawbaseimage>();
             // The bound of 53 must match the branches below. Raising it without adding a branch
             // appends entries whose fields are never filled, and lowering it drops the last
             // images.
             for (int i = 0; i < 53; i++)
             {
                 ExtreameJigsawMadness.jigscreens.jigsawplayscreen.jigsawbaseimage imagetoadd;

                 imagetoadd = new ExtreameJigsawMadness.jigscreens.jigsawplayscreen.jigsawbaseimage();
                     // The five demo titles reappear in this list at indices 0, 22, 24, 38 and 47,
                     // so every demo title is also in the full catalogue.
                     if (i == 0)
                    {



                        imagetoadd.artistname = "Photol.com";
                        imagetoadd.title = "Sunflowers";
                        imagetoadd.imagepath = "jigsaws\\sunflower";
                        imagetoadd.thumbpath = "jigsaws\\sunflowerthumb";
                    }
                     else if (i == 1)
                     {

                         imagetoadd.artistname = "Photol.com";
                         imagetoadd.title = "Lilacs";
                         imagetoadd.imagepath = "jigsaws\\Lilacs";
                         imagetoadd.thumbpath = "jigsaws\\Lilacsthumb";
                     }
                  else if (i == 2)
                    {
                        imagetoadd.artistname = "Photol.com";
                        imagetoadd.title = "Singer";
                        imagetoadd.imagepath = "jigsaws\\dreadgirl";
                        imagetoadd.thumbpath = "jigsaws\\dreadgirlthumb";
                    }
                 else if (i == 3)
                    {
                        imagetoadd.artistname = "Sam Ellis";
                        imagetoadd.title = "Scottish Holiday";
                        imagetoadd.imagepath = "jigsaws\\castlescot";
                        imagetoadd.thumbpath = "jigsaws\\castlescotthumb";
                    }
                 else if (i == 4)
                    {
                        imagetoadd.artistname = "Sam Ellis";
                        imagetoadd.title = "The Coliseum";
                        imagetoadd.imagepath = "jigsaws\\collus";
                        imagetoadd.thumbpath = "jigsaws\\collusthumb";
                    }
                 else if (i == 5)
                    {
                        imagetoadd.artistname = "Sam Ellis";
                        imagetoadd.title = "I swear he didn't start it";
                        imagetoadd.imagepath = "jigsaws\\firestarter";
                        imagetoadd.thumbpath = "jigsaws\\firestarterthumb";
                    }
                 else if (i == 6)
                    {
                        imagetoadd.artistname = "FreeRange Stock";
                        imagetoadd.title = "Golden Gate Bridge";
                        imagetoadd.imagepath = "jigsaws\\goldenbridge";
                        imagetoadd.thumbpath = "jigsaws\\goldenbridgethumb";
                    }
                 else if (i == 7)
                    {
                        imagetoadd.artistname = "FreeRange Stock";
                        imagetoadd.title = "I wonder who she is";
                        imagetoadd.imagepath = "jigsaws\\aisangirl";
                        imagetoadd.thumbpath = "jigsaws\\aisangirlthumb";
                    }
                 else if (i == 8)
                    {
                        imagetoadd.artistname = "Photol.com";
                        imagetoadd.title = "Watergirl";
                        imagetoadd.imagepath = "jigsaws\\watergirl";
                        imagetoadd.thumbpath = "jigsaws\\watergirlthumb";
                    }
                 else if (i == 9)
                    {
                        imagetoadd.artistname = "Photol.com";
                        imagetoadd.title = "LOLCATZ";
                        imagetoadd.imagepath = "jigsaws\\readingcat";
                        imagetoadd.thumbpath = "jigsaws\\readingcatthumb";
                    }
                 else if (i == 10)
                    {
                        imagetoadd.artistname = "Sam Ellis";
                        imagetoadd.title = "Grain Market";
                        imagetoadd.imagepath = "jigsaws\\grainmarket";
                        imagetoadd.thumbpath = "jigsaws\\grainmarketthumb";
                    }
                  else if (i == 11)
                    {
                        imagetoadd.artistname = "Sam Ellis";
                        imagetoadd.title = "Italy";
                        imagetoadd.imagepath = "jigsaws\\italapalace";
                        imagetoadd.thumbpath = "jigsaws\\italapalacethumb";
                    }
                  else if (i == 12)
                    {
                        imagetoadd.artistname = "Sam Ellis";
                        imagetoadd.title = "Rome";
                        imagetoadd.imagepath = "jigsaws\\rome";
                        imagetoadd.thumbpath = "jigsaws\\romethumb";
                    }
                  else if (i == 13)
                    {
                        imagetoadd.artistname = "Robin Hale";
                        imagetoadd.title = "Sunset";
                        imagetoadd.imagepath = "jigsaws\\sunset";
                        imagetoadd.thumbpath = "jigsaws\\sunsetthumb";
                    }
                  else if (i == 14)
                    {
                        imagetoadd.artistname = "Sam Ellis";
                        imagetoadd.title = "Musical fruit";
                        imagetoadd.imagepath = "jigsaws\\beans";
                        imagetoadd.thumbpath = "jigsaws\\beansthumb";
                    }
                  else if (i == 15)
                    {
                        imagetoadd.artistname = "Photol.com";
                        imagetoadd.title = "SnowDrops";
                        imagetoadd.imagepath = "jigsaws\\snowdrops";
                        imagetoadd.thumbpath = "jigsaws\\snowdropsthumb";
                    }
                  else if (i == 16)
                    {
                        imagetoadd.artistname = "Photol.com";
                        imagetoadd.title = "On the otherside";
                        imagetoadd.imagepath = "jigsaws\\greenbush";
                        imagetoadd.thumbpath = "jigsaws\\greenbushthumb";
                    }
                  else if (i == 17)
                    {
                        imagetoadd.artistname = "Sam Ellis";
                        imagetoadd.title = "Hexy Team Go!";
                        imagetoadd.imagepath = "jigsaws\\HexTrenchScreen6";
                        imagetoadd.thumbpath = "jigsaws\\HexTrenchScreen6thumb";
                    }
                  else if (i == 18)
                    {
                        imagetoadd.artistname = "Photol.com";
                        imagetoadd.title = "By any other name";
                        imagetoadd.imagepath = "jigsaws\\rose";
                        imagetoadd.thumbpath = "jigsaws\\rosethumb";
                    }
                  else if (i == 19)
                    {
                        imagetoadd.artistname = "Photol.com";
                        imagetoadd.title = "Petals";
                        imagetoadd.imagepath = "jigsaws\\petals";
                        imagetoadd.thumbpath = "jigsaws\\petalsthumb";
                    }
                  else if (i == 20)
                    {
                        imagetoadd.artistname = "Photol.com";
                        imagetoadd.title = "Greenleaf";
                        imagetoadd.imagepath = "jigsaws\\greenleaf";
                        imagetoadd.thumbpath = "jigsaws\\greenleafthumb";
                    }
                  else if (i == 21)
                    {
                        imagetoadd.artistname = "Photol.com";
                        imagetoadd.title = "LadyBug";
                        imagetoadd.imagepath = "jigsaws\\ladybug";
                        imagetoadd.thumbpath = "jigsaws\\ladybugthumb";
                    }
                  else if (i == 22)
                    {

                        imagetoadd.artistname = "Jordan Blake";
                        imagetoadd.title = "Celeste";
                        imagetoadd.imagepath = "jigsaws\\celeste";
                        imagetoadd.thumbpath = "jigsaws\\celestethumb";
                    }
                  else if (i == 23)
                    {

                        imagetoadd.artistname = "Robin Hale";
                        imagetoadd.title = "Another flower";
                        imagetoadd.imagepath = "jigsaws\\spainflowers3";
                        imagetoadd.thumbpath = "jigsaws\\spainflowers3thumb";
                    }
                  else if (i == 24)
                    {

                        imagetoadd.artistname = "Sam Ellis";
                        imagetoadd.title = "Monkey!!!";
                        imagetoadd.imagepath = "jigsaws\\monkeygrouplogo";
                        imagetoadd.thumbpath = "jigsaws\\monkeygrouplogo";
                    }
                    else if (i == 25)
                    {

                        imagetoadd.artistname = "Robin Hale";
                        imagetoadd.title = "To be young again...";
                        imagetoadd.imagepath = "jigsaws\\kidsplaying";
                        imagetoadd.thumbpath = "jigsaws\\kidsplayingthumb";
                    }
                    else if (i == 26)
                    {

                        imagetoadd.artistname = "Robin Hale";
                        imagetoadd.title = "Seville";
                        imagetoadd.imagepath = "jigsaws\\BRIDGEINSAVILLE2";
                        imagetoadd.thumbpath = "jigsaws\\BRIDGEINSAVILLE2thumb";
                    }
                    else if (i == 27)
                    {

                        imagetoadd.artistname = "Sam Ellis";
                        imagetoadd.title = "Me and my family";
                        imagetoadd.imagepath = "jigsaws\\familly";
                        imagetoadd.thumbpath = "jigsaws\\familly";
                    }
                    else if (i == 28)
                    {

                        imagetoadd.artistname = "PixelFox";
                        imagetoadd.title = "Red bra";
                        imagetoadd.imagepath = "jigsaws\\bra";
                        imagetoadd.thumbpath = "jigsaws\\brathumb";
                    }
                    else if (i == 29)
                    {

                        imagetoadd.artistname = "FreeRange Stock";
                        imagetoadd.title = "Mischievous Monkey Girl";
                        imagetoadd.imagepath = "jigsaws\\supergirl";
                        imagetoadd.thumbpath = "jigsaws\\supergirlthumb";
                    }
                    else if (i == 30)
                    {

                        imagetoadd.artistname = "Jordan Blake";
                        imagetoadd.title = "Building";
                        imagetoadd.imagepath = "jigsaws\\building";
                        imagetoadd.thumbpath = "jigsaws\\buildingthumb";
                    }
                    else if (i == 31)
                    {

                        imagetoadd.artistname = "Jordan Blake";
                        imagetoadd.title = "City Life";
                        imagetoadd.imagepath = "jigsaws\\citylife";
                        imagetoadd.thumbpath = "jigsaws\\citylifethumb";
                    }
                    else if (i == 32)
                    {

                        imagetoadd.artistname = "Jordan Blake";
                        imagetoadd.title = "Eye";
                        imagetoadd.imagepath = "jigsaws\\eye1";
                        imagetoadd.thumbpath = "jigsaws\\eye1thumb";
                    }
                    else if (i == 33)
                    {

                        imagetoadd.artistname = "Jordan Blake";
                        imagetoadd.title = "Nadia";
                        imagetoadd.imagepath = "jigsaws\\nadia";
                        imagetoadd.thumbpath = "jigsaws\\nadiathumb";
                    }
                    else if (i == 34)
                    {

                        imagetoadd.artistname = "Jordan Blake";
                        imagetoadd.title = "Lena";
                        imagetoadd.imagepath = "jigsaws\\girlchair";
                        imagetoadd.thumbpath = "jigsaws\\girlchairthumb";
                    }
                    else if (i == 35)
                    {

                        imagetoadd.artistname = "Jordan Blake";
                        imagetoadd.title = "Geology";
                        imagetoadd.imagepath = "jigsaws\\gelogy4";
                        imagetoadd.thumbpath = "jigsaws\\gelogy4thumb";
                    }
                    else if (i == 36)
                    {

                        imagetoadd.artistname = "Jordan Blake";
                        imagetoadd.title = "Refinery";
                        imagetoadd.imagepath = "jigsaws\\refiniry";
                        imagetoadd.thumbpath = "jigsaws\\refinirythumb";
                    }
                    else if (i == 37)
                    {

                        imagetoadd.artistname = "Jordan Blake";
                        imagetoadd.title = "Butterflower";
                        imagetoadd.imagepath = "jigsaws\\butterflower";
                        imagetoadd.thumbpath = "jigsaws\\butterflowerthumb";
                    }
                    else if (i == 38)
                    {
                        imagetoadd.artistname = "Robin Hale";
                        imagetoadd.title = "Durban Beach";
                        imagetoadd.imagepath = "jigsaws\\THEWALKALONGDURBANBACH";
                        imagetoadd.thumbpath = "jigsaws\\THEWALKALONGDURBANBACHthumb";

                    }
                     // From here on each index is tested with a separate if rather than else if.
                     // Because i equals only one value per pass, each entry is still filled
                     // exactly once, but every remaining test is evaluated.
                     if (i == 39)
                     {

                         imagetoadd.artistname = "Morgan Reed";
                         imagetoadd.title = "Easy Peely";
                         imagetoadd.imagepath = "jigsaws\\EasyPeely";
                         imagetoadd.thumbpath = "jigsaws\\EasyPeelythumb";
                     }
                     if (i == 40)
                     {
                         imagetoadd.artistname = "Morgan Reed";
                         imagetoadd.title = "Spectrum";
                         imagetoadd.imagepath = "jigsaws\\Spectrum";
                         imagetoadd.thumbpath = "jigsaws\\Spectrumthumb";

                     }
                     if (i == 41)
                     {
                         imagetoadd.artistname = "Morgan Reed";
                         imagetoadd.title = "Light Smear";
                         imagetoadd.imagepath = "jigsaws\\LightSmear";
                         imagetoadd.thumbpath = "jigsaws\\LightSmearthumb";

                     }
                     if (i == 42)
                     {
                         imagetoadd.artistname = "Morgan Reed";
                         imagetoadd.title = "Prickly";
                         imagetoadd.imagepath = "jigsaws\\Prickly";
                         imagetoadd.thumbpath = "jigsaws\\Pricklythumb";

                     }




                     if (i == 43)
                     {
                         imagetoadd.artistname = "Robin Hale";
                         imagetoadd.title = "Spain";
                         imagetoadd.imagepath = "jigsaws\\riverspain";
                         imagetoadd.thumbpath = "jigsaws\\riverspainthumb";

                     }

                     if (i == 44)
                     {
                         imagetoadd.artistname = "Robin Hale";
                         imagetoadd.title = "Another Sunset";
                         imagetoadd.imagepath = "jigsaws\\gatessunset";
                         imagetoadd.thumbpath = "jigsaws\\gatessunsetthumb";

                     }
                     if (i == 45)
                     {
                         imagetoadd.artistname = "Robin Hale";
                         imagetoadd.title = "Land of Hope and Glory";
                         imagetoadd.imagepath = "jigsaws\\hopeandglory";
                         imagetoadd.thumbpath = "jigsaws\\hopeandglorythumb";

                     }
                     if (i == 46)
                     {
                         imagetoadd.artistname = "Robin Hale";
                         imagetoadd.title = "Another flower";
                         imagetoadd.imagepath = "jigsaws\\flowerspain7";
                         imagetoadd.thumbpath = "jigsaws\\flowerspain7thumb";

                     }
                     if (i == 47)
                     {
                         imagetoadd.artistname = "Robin Hale";
                         imagetoadd.title = "Sunrise on the farm";
                         imagetoadd.imagepath = "jigsaws\\sunriseatwhitegateswinter";
                         imagetoadd.thumbpath = "jigsaws\\sunriseatwhitegateswinterthumb";

                     }
                     if (i == 48)
                     {
                         imagetoadd.artistname = "Robin Hale";
                         imagetoadd.title = "Sunrise at Castle Eden";
                         imagetoadd.imagepath = "jigsaws\\SunsetatCastleEden";
                         imagetoadd.thumbpath = "jigsaws\\SunsetatCastleEdenthumb";

                     }
                     if (i == 49)
                     {
                         imagetoadd.artistname = "Robin Hale";
                         imagetoadd.title = "Summer Solstice";
                         imagetoadd.imagepath = "jigsaws\\solsist";
                         imagetoadd.thumbpath = "jigsaws\\solsistthumb";

                     }
                     if (i == 50)
                     {
                         imagetoadd.artistname = "Robin Hale";
                         imagetoadd.title = "Easington Sunset";
                         imagetoadd.imagepath = "jigsaws\\easingtonsunset";
                         imagetoadd.thumbpath = "jigsaws\\easingtonsunsetthumb";

                     }
                     if (i == 51)
                     {
                         imagetoadd.artistname = "Robin Hale";
                         imagetoadd.title = "Bambrough";
                         imagetoadd.imagepath = "jigsaws\\sunriseatBanbrough";
                         imagetoadd.thumbpath = "jigsaws\\sunriseatBanbroughthumb";

                     }
                     if (i == 52)
                     {
                         imagetoadd.artistname = "Robin Hale";
                         imagetoadd.title = "Rockies";
                         imagetoadd.imagepath = "jigsaws\\TherockysMounains";
                         imagetoadd.thumbpath = "jigsaws\\TherockysMounainsthumb";

                     }

                 // One entry is added per pass, so the returned list holds 53 items in index
                 // order.
                 baseimagelist.Add(imagetoadd);
              }
                 return baseimagelist;
        }

        /// <summary>
        /// Runs when the graphics device begins resetting. With testfordevicereset true it sets the
        /// static HexyTrench.Program.graphicsdevicereset flag, which is shared across the process
        /// and is not cleared by this class. With the default false the handler does nothing.
        /// </summary>
        private void graphics_DeviceResetting(object sender, EventArgs e)
        {
            if (testfordevicereset)
            {
                HexyTrench.Program.graphicsdevicereset = true;

            }
        }

        private void graphics_DeviceReset(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// The game is disposed only after Run returns normally. If it throws out of Run, it is left
        /// undisposed: disposing it would quit SDL and leave its GL context for the next game's run
        /// loop to delete. A second game, CrashDebugGame, then starts with the caught exception, so
        /// a failure ends in a separate game instead of an unhandled crash. An exception thrown by
        /// CrashDebugGame itself is not caught here.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                jigProgram game = new jigProgram();
                game.Run();
                game.Dispose();

            }
            catch (Exception e)
            {

                // The using block disposes CrashDebugGame whether its Run returns or throws, so it
                // is torn down before any exception from it leaves Main.
                using (CrashDebugGame newgame = new CrashDebugGame(e))
                {
                    newgame.Run();

                }
            }


        }
    }
}
