/*
 * Holds the per-level tuning tables for the jigsaw play screen and draws its HUD, floating
 * numbers, sliding text and the controls panel. Initialize picks the HUD corner for the screen
 * shape and then calls resetgame. drawplayershud builds the combo circle in layers: background,
 * combo ring, fade ring, label or padlock, then overlay, followed by the score and the time bar.
 * Each layer that uses a shader effect gets its own SpriteBatch Begin/End in Immediate mode.
 * getnextimage draws from imagestopictfrom without replacement and stores the chosen image's title
 * and artist for later display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
namespace ExtreameJigsawMadness.jigscreens
{
    public partial class jigsawplayscreen: jigsawbasescreen 
    {

        #region varaibles

        /// <summary>
        /// Public list of the piece groups on the board.
        /// </summary>
        public List<piecegroup> peicecolections = new List<piecegroup>();
        List<piecegroup> ffnewpeicecolections = new List<piecegroup>();

        float startaddingtimermax = 0.7f;

        public Vector2 hudcornor = new Vector2(0, 0);

        float secondtimer30max = 15f;
        bool showtimer30 = true;
        float secondtimer60max = 15f;
        bool showtimer60 = true;

        /// <summary>
        /// The twelve-entry tables from here through XPlosslevel line up with levelcolors and
        /// droppicestimermax, which also hold twelve entries, so any index from 0 to 11 is valid
        /// for all of them.
        /// </summary>
        float[] timetakenpar = new float[] { 40f, 60f, 90f, 110f, 120f, 184f, 240f, 255f, 285f, 310f, 320f, 390f };
        int[] maxcombopar = new int[] { 3, 7, 18, 16, 20, 25, 34, 37, 42, 45, 52, 58 };
        float[] scorepar = new float[] { 1230f, 6466f, 24504f, 14566f, 20134f, 80305f, 160405f, 200000f, 230564f, 280556f, 340000f, 500000f };
        float[] startingtime = new float[] { 120f, 120f, 110f, 100f, 100f, 95f, 90f, 90f, 85f, 80f, 70f, 60f };
        float[] scorealllevel = new float[] { 5000f, 9000f, 27000f, 38000f, 62300f, 150000f, 500000f, 800000f, 1700000f, 280000f, 623000f, 1500000f };
        float[] XPaddlevel = new float[] { 900f, 2600f, 4400f, 7900f, 8230f, 15000f, 18000f, 20000f, 24000f, 59000f, 82300f, 150000f };
        float[] XPneeded = new float[] { 600f, 3200f, 9900f, 16306f, 33306f, 61000f, 86060f, 149000f, 283000f, 420306f, 732306f, 1000000f };
        float[] Levelscoremultiplier = new float[] { 1f, 1.25f, 1.5f, 1.75f, 2f, 2.25f, 2.5f, 3.75f, 4f, 4.25f, 5.5f, 5.75f };
        float[] XPlosslevel = new float[] { 350f, 600f, 2000f, 5306f, 9306f, 11000f, 25000f, 45000f, 70000f, 100006f, 150600f, 250000f };

        float srunkhearttimermax = 0.5f;
        float scoreoffset = 0.03f;
        float starttimermax = 0.5f;

        Color[] levelcolors = new Color[] { Color.Turquoise, Color.MediumVioletRed, Color.SteelBlue, Color.GreenYellow, Color.Crimson, Color.LightSeaGreen, Color.RoyalBlue, Color.Orchid, Color.IndianRed, Color.DarkSalmon, Color.Salmon, Color.Silver };

        /// <summary>
        /// starstonextlevel and timeleftpar hold only six entries, so an index above 5 that is
        /// valid for the twelve-entry tables would overrun these two.
        /// </summary>
        int[] starstonextlevel = new int[] { 6, 12, 18, 24, 30, 36 };
        float[] timeleftpar = new float[] { 100f, 80f, 70f, 60f, 50f, 40f };
        float totaltimeleft = 500f;

        float xmoveamount = 164f;
        float ymoveamount = 164f;
        int boarderoffsetx = 60;
        int boarderoffsety = 60;

        float basetexturealpha = 1;

        public float combotimemax = 3;

        public float fadetimemax = 20f;
        public bool fadeready = true;

        Color[] handtexturedata = new Color[1];

        /// <summary>
        /// Countdown in seconds that the HUD time bar and clock read; it starts at 120, matching
        /// basetime.
        /// </summary>
        float timeleft = 120f;
        float nexttimeleft = 120f;
        int basetime = 120;
        public float autolocktimermax = 45f;

        List<slidindtext> currentslidindtext = new List<slidindtext>();
        public List<slidindtext> floatingslidindtext = new List<slidindtext>();
        float slidindtextaddtimemax = 0.1f;

        int numberofplayers  = 1;

        float backgroundfadeamount = 1;
        float backgroundtexturesweepmax = 3f;

        float hudalphamax = 255;

        bool nextpuzzleready = true;
        /// <summary>
        /// Horizontal offset of the controls panel from screen centre. It starts at -600, left of
        /// centre; drawcontrolscreen raises it to 0 to slide the panel in, and past 2000 to slide
        /// it off the right.
        /// </summary>
        float controlscreenoffset = -600;

        float fadeboardintimermax = 3;

        float gameoverslideontimermax = 0.5f;

        float matchstarttimer = 4;

        float loadingslideontimermax = 0.5f;

        float gameoverscreentimermax = 3;

        float startpoptimermax = 1.5f;

        float startbackgroundloadtimermax = 10f;

        float gridaddtimemax = 0.2f;

        float[] droppicestimermax = new float[] { 0.12f, 0.12f, 0.11f, 0.1f, 0.09f, 0.08f, 0.07f, 0.06f, 0.05f, 0.05f, 0.05f, 0.04f };
        int totalstarsneeded = 70;

        public float outlineglowamount = 0.7f;
        float outlineglowamountmax = 0.9f;
        float outlineglowamountmin = 0.4f;

        int numberofxpieces = 8;
        int numberofypieces = 5;

        float handscale = 0.8f;

        float lockdistance = 50f;
        
        public Color screencolor = Color.Purple;

        Color oldcolor = Color.SteelBlue;
        Color currentcolor = Color.SteelBlue;
        Color newcolor = Color.SteelBlue;

        float colorchangetimermax = 3f;

        float arrowpulseamount = 1;
        float arrowpulseamountmin = 0.9f;
        float arrowpulseamountmax = 1.1f;

        public float screenpulseuptimermax = 1;
        public float screenpulseuptimermin = 0.3f;

        Rectangle borderrect = new Rectangle();
        Rectangle backgroundtexturerect = new Rectangle();

        int currenthighscorelevel = 9;


        float nextpuzzlexmoveamount = 44;
        float nextpuzzleymoveamount = 44;
        Vector2 nextpuzzlebasetexturelocation = new Vector2();
        int nextpuzzlenumberofypieces = 6;
        int nextpuzzlenumberofxpieces = 6;

        public int lives = 3;
        float controllstimermax = 2;

        int totallives = 3;
        #endregion

        /// <summary>
        /// Sets linepulseamount and chooses hudcornor from the Program widescreen flag and its HUD
        /// edge values, then calls resetgame.
        /// </summary>
        protected void Initialize()
        {
            linepulseamount = 0.6f;
            if (HexyTrench.Program.widescreen)
                hudcornor = new Vector2(HexyTrench.Program.hudedgex, HexyTrench.Program.hudedgey);
            else
                hudcornor = new Vector2(HexyTrench.Program.hudedgexnormal, HexyTrench.Program.hudedgeynormal);
            resetgame();
        }

        #region gamepieces
        #endregion

        #region helper functions

        void drawplayershud(int playernumber)
        {
            float hudposx = hudcornor.X;
            float hudposy = hudcornor.Y + 5;
            
            // Squaring TransitionPosition eases the slide. At a position of 0.5 the factor is
            // 0.25, so an appearing HUD is offset by 64 px instead of 128.
            float gameslideamount = (float)Math.Pow(TransitionPosition,2);

            // Players 0 and 2 slide upward and players 1 and 3 slide downward. In the Appear state
            // the distance is 256 px; in any other state it is 512, so the HUD leaves twice as far
            // as it enters.
            if(playernumber == 0 || playernumber == 2)
            {
                if(ScreenState == HexyTrench.ScreenState.Appear)
                    hudposy -= gameslideamount*(256);
                else
                    hudposy -= gameslideamount * (512);

            }
            if(playernumber == 1 || playernumber == 3)
            {
                if (ScreenState == HexyTrench.ScreenState.Appear)
                    hudposy += gameslideamount * (256);
                else
                    hudposy += gameslideamount * (512);
            }

            Vector2 zeroposition = new Vector2(0, 0);
            Vector2 shadowoffset = new Vector2(1, 1);
            float hudscale = 0.5f;

            hudsizey = 256 * 1.5f;
            hudscale = 0.3f;
            // Every layer gets its own Begin/End in Immediate mode. In that mode SpriteBatch sends
            // each draw at once, so an effect pass applied after Begin affects the draw that
            // follows it.
            spritebatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            spritebatch.Draw(circlebackground, new Vector2(hudposx, hudposy), null, new Color(new Vector4(screencolor.ToVector3(), hudalphaamount)), 0, new Vector2(0f, 0f), new Vector2(hudscale, hudscale), SpriteEffects.None, 0);
            spritebatch.End();

            if (!classicmode)
            {
                // Passes combotime as a fraction of combotimemax to the combo circle effect. With
                // the default max of 3, a combotime of 1.5 gives 0.5. This ring is drawn only
                // outside classic mode.
                circlepercent.SetValue(combotime / combotimemax);
                spritebatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                circleeffect.CurrentTechnique.Passes[0].Apply();
                spritebatch.Draw(circletexture, new Vector2(hudposx, hudposy), null, new Color(new Vector4(Color.PaleTurquoise.ToVector3(), hudalphaamount)), 0, new Vector2(0f, 0f), new Vector2(hudscale, hudscale), SpriteEffects.None, 0);
                spritebatch.End();
            }
           
            // The fade ring is drawn in both modes. Its value is fadetime over fadetimemax (20),
            // so a fadetime of 5 sends 0.25.
            circlepercentbackwards.SetValue(fadetime / fadetimemax);
            spritebatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            circleeffectbackwards.CurrentTechnique.Passes[0].Apply();
            spritebatch.Draw(fadetexture, new Vector2(hudposx, hudposy), null, new Color(255,255,255, hudalphaamount), 0, new Vector2(0f, 0f), new Vector2(hudscale, hudscale), SpriteEffects.None, 0);
            spritebatch.End();

            float textscale = 1.05f;
            spritebatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            // The circle centre is the HUD corner plus half of circleoverlay's size scaled by
            // hudscale (0.3). A 256-pixel overlay puts the centre 38.4 px in on each axis.
            Vector2 textposition = new Vector2(hudposx, hudposy) + new Vector2(circleoverlay.Width, circleoverlay.Height) / 2f * hudscale;
            Vector2 circlecenter = textposition;
            // The label is "x" followed by the combo count, or by texturesloaded while autoplay is
            // on.
            string s2 = "x";
            if (autoplay)
                s2 += texturesloaded;
            else
                s2 += combo.ToString();

            if (!classicmode)
            {
                // Subtracts half the measured, scaled string size so the label is centred on the
                // circle. It is drawn twice: first in black at +1,+1 as a shadow, then in white.
                textposition -= floatingnumberfont.MeasureString(s2) * textscale / 2;
                spritebatch.DrawString(floatingnumberfont, s2, textposition + shadowoffset, new Color(0, 0, 0, hudalphaamount), 0, zeroposition, textscale, SpriteEffects.None, 0);
                spritebatch.DrawString(floatingnumberfont, s2, textposition, new Color(255, 255, 255, hudalphaamount), 0, zeroposition, textscale, SpriteEffects.None, 0);
            }
            else
            {
                // In classic mode a padlock is drawn at the circle centre at 0.16 scale in place
                // of the combo label.
                textposition = circlecenter;
                spritebatch.Draw(padlocktexture, textposition, null, new Color(255, 255, 255, hudalphaamount), 0, new Vector2(padlocktexture.Width / 2f, padlocktexture.Width / 2f), 0.16f, SpriteEffects.None, 0);
            }

            // The overlay is drawn last, after the text, at the same position and scale as the
            // background so the ring layers line up. It is tinted with screencolor.
            spritebatch.Draw(circleoverlay, new Vector2(hudposx, hudposy), null, new Color(new Vector4(screencolor.ToVector3(), hudalphaamount)), 0, new Vector2(0f, 0f), new Vector2(hudscale, hudscale), SpriteEffects.None, 0);
            spritebatch.End();

            spritebatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            if (!classicmode)
            {
                // total score beside the combo circle
                s2 = totalcombinedscore.ToString("000000000");
                textposition = circlecenter;
                textposition.Y -= 25;
                textposition.X += 50;
                spritebatch.DrawString(floatingnumberfont, s2, textposition + shadowoffset, new Color(0, 0, 0, hudalphaamount), 0, zeroposition, textscale, SpriteEffects.None, 0);
                spritebatch.DrawString(floatingnumberfont, s2, textposition, new Color(255, 255, 255, hudalphaamount), 0, zeroposition, textscale, SpriteEffects.None, 0);

                // time remaining bar on the right side
                textposition = new Vector2(graphics.PreferredBackBufferWidth - hudcornor.X - 150, textposition.Y);
                float timerx = textposition.X - 50;
                float timery = textposition.Y;
                float timerscale = 0.4f;
                hudscalex = 1.3f;
                hudscaley = 0.9f;
                spritebatch.Draw(cooltimertexture, new Vector2(timerx, timery), null, new Color(new Vector4(screencolor.ToVector3(), hudalphaamount)), 0, new Vector2(0f, 0f), timerscale, SpriteEffects.None, 0);

                // The fill texture is cropped from the left in proportion to timeleft over
                // startimetime. With 60 s left out of 120, half the fill width is drawn.
                float timepercent = timeleft / startimetime;
                int fillwidth = (int)(cooltimerfill.Width * timepercent);
                spritebatch.Draw(cooltimerfill, new Vector2(timerx, timery), new Rectangle(0, 0, fillwidth, cooltimerfill.Height), new Color(255, 255, 255, hudalphaamount), 0, new Vector2(0f, 0f), timerscale, SpriteEffects.None, 0);

                TimeSpan timeremaining = TimeSpan.FromSeconds(timeleft);
                // Prints minutes:seconds:milliseconds. Milliseconds.ToString("0") prints the whole
                // millisecond count, so 61.25 s shows as "01:01:250".
                s2 = timeremaining.Minutes.ToString("00") + ":" + timeremaining.Seconds.ToString("00") + ":" + timeremaining.Milliseconds.ToString("0");
                spritebatch.DrawString(floatingnumberfont, s2, textposition + shadowoffset, new Color(0, 0, 0, hudalphaamount), 0, zeroposition, textscale, SpriteEffects.None, 0);
                spritebatch.DrawString(floatingnumberfont, s2, textposition, new Color(255, 255, 255, hudalphaamount), 0, zeroposition, textscale, SpriteEffects.None, 0);
            }
            spritebatch.End();
        }

        void drawflootingnumbers()
        {

            spritebatch.Begin();
            Vector2 zeroposition = new Vector2(0, 0);
            Vector2 shadowoffset = new Vector2(1, 1);
            Vector2 center;
            // Each floating number is centred on its myposition using its own scale. Both the
            // black shadow and the white text are multiplied by aplhaamount, so lowering that
            // value fades the number out.
            for(int i = 0; i < currentfloatingnumbers.Count;i++)
            {
                center = currentfloatingnumbers[i].myposition;

                Vector2 stringscance = floatingnumberfont.MeasureString(currentfloatingnumbers[i].mystring);

                center -= stringscance * currentfloatingnumbers[i].scale / 2;

                spritebatch.DrawString(floatingnumberfont, currentfloatingnumbers[i].mystring, center + shadowoffset, (Color.Black) * currentfloatingnumbers[i].aplhaamount, 0, zeroposition, currentfloatingnumbers[i].scale, SpriteEffects.None, 0);
                spritebatch.DrawString(floatingnumberfont, currentfloatingnumbers[i].mystring, center, Color.White * currentfloatingnumbers[i].aplhaamount, 0, zeroposition, currentfloatingnumbers[i].scale, SpriteEffects.None, 0);
            }
            spritebatch.End();
        }


        List<floatingnumber> currentfloatingnumbers = new List<floatingnumber>();
        List<floatingnumber> floatingnumberstoadd = new List<floatingnumber>();
        float floatingnumberaddtimemax = 0.2f;




        /// <summary>
        /// Opens no SpriteBatch itself; it calls drawslidingstring on each entry of
        /// currentslidindtext in list order. floatingslidindtext is not drawn here.
        /// </summary>
        void drawslidingnumbers()
        {
            for (int i = 0; i < currentslidindtext.Count; i++)
            {
                currentslidindtext[i].drawslidingstring();
            }
        }


        /// <summary>
        /// Pool of images for getnextimage. Each pick is removed, so an image cannot come up again
        /// until it is added back.
        /// </summary>
        public List<jigsawbaseimage> imagestopictfrom = new List<jigsawbaseimage>();

        /// <summary>
        /// Picks a random index in 0..Count-1, stores that image's title and artist in the next*
        /// fields, removes the image from the pool and returns its path. The pool must not be
        /// empty: Next(0) returns 0, and indexing an empty list throws.
        /// </summary>
        string  getnextimage()
        {
            Random rng = new Random();
            int newinteger = rng.Next(imagestopictfrom.Count);
            string nextpath = imagestopictfrom[newinteger].imagepath;
            nextimagetitle = imagestopictfrom[newinteger].title;
            nextimageartist = imagestopictfrom[newinteger].artistname;
            imagestopictfrom.RemoveAt(newinteger);
            return nextpath;
        }
        
        string cuyrrentimagetitle = "I'm a sad panda";

        string cuyrrentimageartist = "Sexual harrastment panda";

        string nextimagetitle = "I'm a sad panda next";

        string nextimageartist = "Sexual harrastment pandanext";

        /// <summary>
        /// Moves the controls panel at 5000 px per second, using the Milliseconds component of the
        /// frame time, so a 16 ms frame moves it 80 px. While sliding on, it stops at 0. While
        /// sliding off, it keeps moving until it reaches 2000 and then clears drawcontroilscreen.
        /// </summary>
        private void drawcontrolscreen(GameTime gameTime)
        {
            Vector2 drawlocation = new Vector2(graphics.PreferredBackBufferWidth / 2f, graphics.PreferredBackBufferHeight / 2f);
            drawlocation.X +=controlscreenoffset;
            
            if (controlscreenslideon)
            {
                if (controlscreenoffset < 0)
                {
                    controlscreenoffset += 5000 * (float)(gameTime.ElapsedGameTime.Milliseconds / 1000.0);

                    if (controlscreenoffset > 0)
                    {
                        controlscreenoffset = 0;
                    }
                }
                
            }else
            {

                if (controlscreenoffset < 2000)
                {
                    controlscreenoffset += 5000 * (float)(gameTime.ElapsedGameTime.Milliseconds / 1000.0);
                    
                }else
                {
                    drawcontroilscreen = false;
                }

            }
            // The panel's opacity follows gameoverslideontimer over its max, and is inverted when
            // slideon is false. A timer of 0.25 out of 0.5 gives 0.5 either way.
            float lerppercent = gameoverslideontimer / gameoverslideontimermax;
            if (!slideon)
            {
                lerppercent = 1 - gameoverslideontimer / gameoverslideontimermax;
            }
            
            spritebatch.Begin();
            // Both panel textures use controlsscreen's half size as the origin, so they are
            // centred on drawlocation. Their colour is scaled by 0.99 and then by lerppercent.
            spritebatch.Draw(controlsscreen, drawlocation, null, new Color(screencolor.ToVector3() * 0.99f) * lerppercent, 0, new Vector2(controlsscreen.Width / 2, controlsscreen.Height / 2), 1, SpriteEffects.None, 0);
            spritebatch.Draw(controlsscreencontrols, drawlocation, null, new Color(Color.White.ToVector3() * 0.99f) * lerppercent, 0, new Vector2(controlsscreen.Width / 2, controlsscreen.Height / 2), 1, SpriteEffects.None, 0);


            Vector2 drawlocationtext = drawlocation;
            drawlocationtext.Y += 230;
            Vector2 shadowoffset = new Vector2(1, 1);
            string newstring = "Press Y To Continue, X for addtional Help";
            
            Vector2 zeroposition = new Vector2(0, 0);

            float samerscale = 0.83f;
            // Centres the prompt horizontally on the panel at 0.83 scale, 230 px below the panel
            // centre.
            drawlocationtext.X -= floatingnumberfont.MeasureString(newstring).X * samerscale / 2;
            spritebatch.DrawString(floatingnumberfont, newstring, drawlocationtext + shadowoffset, Color.Black * lerppercent, 0, zeroposition, samerscale, SpriteEffects.None, 0);
            spritebatch.DrawString(floatingnumberfont, newstring, drawlocationtext, Color.White * lerppercent, 0, zeroposition, samerscale, SpriteEffects.None, 0);



            // The button icons sit at fixed offsets from the start of the prompt: Y at +75 px and
            // X a further 175 px on, both at 0.4 scale and faded with the panel.
            drawlocationtext.X += 75;
            drawlocationtext.Y -= 0;
            spritebatch.Draw(buttonYTexture, drawlocationtext, null, new Color(255, 255, 255) * lerppercent, 0, new Vector2(0, 0), 0.4f, SpriteEffects.None, 0);

            drawlocationtext.X += 175;
            drawlocationtext.Y -= 0;
            spritebatch.Draw(buttonXTexture, drawlocationtext, null, new Color(255, 255, 255) * lerppercent, 0, new Vector2(0, 0), 0.4f, SpriteEffects.None, 0);
            
            spritebatch.End();
        }
        #endregion
    }
}
