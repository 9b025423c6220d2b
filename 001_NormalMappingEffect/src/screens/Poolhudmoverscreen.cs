/*
 * Lets the player adjust HUD edge offsets on the pool game, prompting, drawing the panel and
 * handling the exit paths. HandleInput turns the pausing player's select, cancel and X presses
 * into confirmation boxes whose Accepted events call saveandquit, quit or restoredefault.
 * LoadContent must run before drawing, because it records the viewport size and loads the textures
 * the draw methods use. saveandquit persists through savedgame and reopens the pool pause menu.
 * quit writes the backup HUD values back to the widescreen or normal program settings before doing
 * the same. The gruntassult flag selects between the base message box and layout and the
 * pool-specific ones throughout.
 */
#region Using Statements
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using HexyTrench;
#endregion

namespace NormalMappingEffect.screens
{
    public class Poolhudmoverscreen : HexyTrench.hudmoverscreen
    {
        #region Constructors


        /// <summary>
        /// Constructor.
        /// </summary>
        public Poolhudmoverscreen(NetworkSession networksession) 
            : base( networksession) {
                // With hideoverlap true, drawinstrustions skips the overlap hint and value box,
                // and savedgame passes the flag on to savesettings.
                hideoverlap = true;
        }
        #endregion
        public override void HandleInput(InputState input )
        {

            if (input == null)
                throw new ArgumentNullException("input");



                // Only presses from pauser count. The three checks are separate ifs, so presses
                // registered in the same frame can each push a box. Both branches wire the same
                // handler and differ only in the box type.
                if (input.IsMenuSelect(pauser))
                {
                    if (gruntassult)
                    {

                        MessageBoxScreen confirmquitMessageBox =
                            new MessageBoxScreen(HexyTrench.Resources.saveandquit);

                        confirmquitMessageBox.Accepted += saveandquit;

                        ScreenManager.AddScreen(confirmquitMessageBox);
                    }
                    else
                    {
                        poolmessageboxscreen confirmquitMessageBox =
                            new poolmessageboxscreen(HexyTrench.Resources.saveandquit);

                        confirmquitMessageBox.Accepted += saveandquit;

                        ScreenManager.AddScreen(confirmquitMessageBox);
                    }


                }


            // Cancel leads to quit, which restores the backed-up HUD values instead of saving.
            if (input.IsMenuCancel(pauser))
            {

                if (gruntassult)
                {

                    MessageBoxScreen confirmquitMessageBox = new MessageBoxScreen(HexyTrench.Resources.exitnosave);
                    confirmquitMessageBox.Accepted += quit;
                    ScreenManager.AddScreen(confirmquitMessageBox);

                }
                else
                {
                    poolmessageboxscreen confirmquitMessageBox = new poolmessageboxscreen(HexyTrench.Resources.exitnosave);
                    confirmquitMessageBox.Accepted += quit;
                    ScreenManager.AddScreen(confirmquitMessageBox);
                }


            }
            // Accepting this box calls restoredefault.
            if (input.IsNewButtonPress(Buttons.X, pauser))
            {
                if (gruntassult)
                {

                    MessageBoxScreen confirmhudMessageBox = new MessageBoxScreen(HexyTrench.Resources.defaultsettings);

                    confirmhudMessageBox.Accepted += restoredefault;

                    ScreenManager.AddScreen(confirmhudMessageBox);

                }
                else
                {

                    poolmessageboxscreen confirmhudMessageBox = new poolmessageboxscreen(HexyTrench.Resources.defaultsettings);

                    confirmhudMessageBox.Accepted += restoredefault;

                    ScreenManager.AddScreen(confirmhudMessageBox);

                }
            }
        }

        /// <summary>
        /// Draws the reconnect controller message.
        /// </summary>

        public override void drawreconnectcontroller(GameTime gameTime)
        {

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Vector2 origin = new Vector2();
            // While the controller is connected the overlay fades out by elapsed seconds per frame
            // and stops drawing at zero. At 16 ms per frame a full fade from 1 takes about 63
            // frames.
            if (!disconnectedcontroller)
            {
                if (connectcontrollerfade > 0)
                    connectcontrollerfade -= (gameTime.ElapsedGameTime.Milliseconds / 1000f);

                else
                {
                    connectcontrollerfade = 0;
                    return;
                }

                // Catches the step that overshoots below zero, so a negative alpha is never used
                // for drawing.
                if (connectcontrollerfade < 0)
                {
                    connectcontrollerfade = 0;
                    return;
                }
            }
            else
            {
                // While disconnected the fade climbs to 1 and is clamped there, and the overlay
                // keeps drawing every frame.
                if (connectcontrollerfade < 1)
                    connectcontrollerfade += (gameTime.ElapsedGameTime.Milliseconds / 1000f);

                else
                {
                    connectcontrollerfade = 1;
                }
            }


            Vector2 offset = new Vector2(1, 1);
            // At fade 1 this is (int)(586.5) = 586, then integer-divided by 3 = 195, so the
            // darkening caps well below full black.
            ScreenManager.FadeBackBufferToBlack((int)(255 * connectcontrollerfade * 2.3f) / 3);

            Vector2 pos = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);
            Vector2 position = pos;

            string line = disconnectedname + " Reconnect Controller!";

            spriteBatch.Begin();

            // Both scales divide by the texture width, so for a square texture the box is 920 by
            // 100 pixels.
            float itemspacer  = 920f / tickboxtexture.Width;
            float itemspacerheight = 100f / (tickboxtexture.Width);

            float screenCenterX = HexyTrench.Program.graphics.PreferredBackBufferWidth / 2;
            float screenCenterY = HexyTrench.Program.graphics.PreferredBackBufferHeight / 2;

            // The first draw is scaled 0.001 larger in full menu colour and sits behind the second
            // draw at 40% brightness, leaving a thin coloured rim.
            spriteBatch.Draw(tickboxtexture, new Vector2(screenCenterX, screenCenterY), null, HexyTrench.Program.menucolour * connectcontrollerfade, 0,
                     new Vector2(tickboxtexture.Width / 2.0f, (tickboxtexture.Width) / 2.0f), new Vector2(itemspacer + 0.001f, itemspacerheight + 0.001f), SpriteEffects.None, 0.0f);
            spriteBatch.Draw(tickboxtexture, new Vector2(screenCenterX, screenCenterY), null, new Color(new Vector4(HexyTrench.Program.menucolour.ToVector3() * .4f, 1)) * connectcontrollerfade, 0,
                new Vector2(tickboxtexture.Width / 2.0f, tickboxtexture.Height / 2.0f), new Vector2(itemspacer, itemspacerheight), SpriteEffects.None, 0.0f);

            float fontsize = 1.2f;
            SpriteFont gagefont = ScreenManager.Font;
            // Shifts the start left and up by half the scaled text size so the line is centred on
            // the screen middle.
            position -= gagefont.MeasureString(line) / 2 * fontsize;

            // Black copy one pixel down-right is drawn first as a shadow, then white on top; the
            // later labels use the same pattern.
            spriteBatch.DrawString
                (gagefont, line, position + offset, Color.Black * connectcontrollerfade, 0,
                origin, fontsize, SpriteEffects.None, 0);

            spriteBatch.DrawString
                (gagefont, line, position, Color.White * connectcontrollerfade, 0,
                origin, fontsize, SpriteEffects.None, 0);



            spriteBatch.End();


        }

        public override void drawinstrustions()
        {
            // With gruntassult set the base class layout is used and none of the pool layout below
            // runs.
            if (gruntassult)
            {
                base.drawinstrustions();
                return;
            }

            
            

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont gagefont = ScreenManager.Font;
            spriteBatch.Begin();

            string line = "hello";
            float hudze = 22f;
            float hudsize = 3.1451614f;
            float hudsizeheight = 6.653226f;
            float textsize = gagefont.MeasureString(line).X + 180;

            try
            {
                // Compares 76.26 per playlist entry plus two, with hudze padding on each side,
                // against the text width. For 3 entries that is 76.26*5+44 = 425.3. Any exception
                // thrown in the check is swallowed.
                if (HexyTrench.Program.currentgameinfostorage != null && HexyTrench.Program.currentgameinfostorage.playlist != null && 76.26f * (HexyTrench.Program.currentgameinfostorage.playlist.Count + 2) + hudze * 2 < textsize)
                {
                    hudsizeheight = textsize / 124f;
                    hudze = (textsize - 76.26f * (HexyTrench.Program.currentgameinfostorage.playlist.Count + 2)) / 2f;
                }
            }
            catch { }



            // Outer panel scales: x 0.806 and y 0.439 of the texture size, since the scale vector
            // is (hudsizeheight, hudsize).
            hudsize = 0.43945312f;
            hudsizeheight = 0.80566406f;

            float screenCenterX = hudsizex / 2f;
            float screenCenterY = hudsizey / 2f;
            Vector2 origin = new Vector2(0, 0);
            Vector2 offset = new Vector2(1, 1);

            // Two layers share position, origin and scale: the background texture at 20% menu
            // colour, then the fill texture at 50%. Alpha follows TransitionAlpha / 255.
            spriteBatch.Draw(iconbackgroundtexture, new Vector2(screenCenterX, screenCenterY), null,
                 new Color(new Vector4(HexyTrench.Program.menucolour.ToVector3() * 0.2f, 1)) * (TransitionAlpha / 255f), 0,
                      new Vector2(iconbackgroundtexture.Width / 2f, iconbackgroundtexture.Height / 2f), new Vector2(hudsizeheight, hudsize), SpriteEffects.FlipHorizontally, 0.0f);

            spriteBatch.Draw(tickboxtexture, new Vector2(screenCenterX, screenCenterY), null,
                   new Color(new Vector4(HexyTrench.Program.menucolour.ToVector3() * 0.5f, 1)) * (TransitionAlpha / 255f), 0,
                  new Vector2(iconbackgroundtexture.Width / 2f, iconbackgroundtexture.Height / 2f), new Vector2(hudsizeheight, hudsize), SpriteEffects.FlipHorizontally, 0.0f);

            screenCenterX = hudsizex / 2f;
            screenCenterY = hudsizey / 2f;
            // Inner panel scales: x 0.703 and y 0.332, drawn over the outer panel in the same
            // two-layer way.
            float itemspacer = 0.33203125f;
            float itemspacerheight = 0.703125f;




            spriteBatch.Draw(iconbackgroundtexture, new Vector2(screenCenterX, screenCenterY), null,
                 new Color(new Vector4(HexyTrench.Program.menucolour.ToVector3() * 0.3f, 1)) * (TransitionAlpha / 255f), 0,
                      new Vector2(iconbackgroundtexture.Width / 2f, iconbackgroundtexture.Height / 2f), new Vector2(itemspacerheight, itemspacer), SpriteEffects.None, 0.0f);

            spriteBatch.Draw(tickboxtexture, new Vector2(screenCenterX, screenCenterY), null,
                 (HexyTrench.Program.menucolour) * (TransitionAlpha / 255f), 0,
                  new Vector2(iconbackgroundtexture.Width / 2f, iconbackgroundtexture.Height / 2f), new Vector2(itemspacerheight, itemspacer), SpriteEffects.None, 0.0f);
            screenCenterX = hudsizex / 2f - 1024 * itemspacerheight / 2f;
             // Treats the panel texture as 1024 pixels tall, giving the inner panel's top edge: on
             // a 720 viewport, 360 - 170 = 190.
             screenCenterY = hudsizey / 2f - 1024 * itemspacer / 2f;

            float fontsize = 0.8f;

            string text = HexyTrench.Resources.movecircles;

            // Centres the text horizontally by its measured width times the font scale.
            screenCenterX = hudsizex / 2f - (gagefont.MeasureString(text).X / 2) * fontsize;

            // On a 720 viewport the hint line sits at 220, 30 below the inner panel's top.
            screenCenterY = screenCenterY + 30;




            spriteBatch.DrawString
                    (gagefont, text, new Vector2(screenCenterX, screenCenterY) + offset, Color.Black * (TransitionAlpha / 255f), 0,
                    origin, fontsize, SpriteEffects.None, 0);

            spriteBatch.DrawString
                (gagefont, text, new Vector2(screenCenterX, screenCenterY), Color.White * (TransitionAlpha / 255f), 0,
                origin, fontsize, SpriteEffects.None, 0);


            fontsize = 1.2f;


            text = HexyTrench.Resources.hudstment;
            screenCenterX = hudsizex / 2f - (gagefont.MeasureString(text).X / 2) * fontsize;

            // The title goes 90 above the hint line (130 on a 720 viewport), above the inner
            // panel.
            screenCenterY = screenCenterY - 90;




            spriteBatch.DrawString
                    (gagefont, text, new Vector2(screenCenterX, screenCenterY) + offset, Color.Black * (TransitionAlpha / 255f), 0,
                    origin, fontsize, SpriteEffects.None, 0);

            spriteBatch.DrawString
                (gagefont, text, new Vector2(screenCenterX, screenCenterY), Color.White * (TransitionAlpha / 255f), 0,
                origin, fontsize, SpriteEffects.None, 0);


            screenCenterY = screenCenterY + 130;

            fontsize = 0.8f;
            text = "X= " + hudxamount.ToString("0");
            Vector2 Hudsizex = gagefont.MeasureString(text);

            // The X label starts 98.4 left of centre, and the Y label is placed 100 to its right.
            screenCenterX = hudsizex / 2f - 98.4f ;

           


            // Net +230 from the title, so on a 720 viewport the X and Y values row sits at 360.
            screenCenterY = screenCenterY + 100;
            Rectangle rec;
            Rectangle rec2;

            // rec is inset 2 pixels and is 4 smaller in each direction than rec2, so the fill sits
            // inside a visible rim. Both start 25 left of and 10 above the text.
            rec = new Rectangle((int)screenCenterX - 25 + 2, ((int)screenCenterY - 10 + 2), 242, 55);
            rec2 = new Rectangle((int)screenCenterX - 25, ((int)screenCenterY - 10), (246), 59);



            Vector4 MENULOADCOLOUR = HexyTrench.Program.menucolour.ToVector4();
            MENULOADCOLOUR *= 0.8f;
            // W is set to TransitionAlpha on the 0-255 scale; the Color(Vector4) constructor
            // clamps components to 0..1, so alpha is full before the later multiply by
            // TransitionAlpha / 255.
            MENULOADCOLOUR.W = TransitionAlpha;
            Color colour = new Color(MENULOADCOLOUR) * (TransitionAlpha / 255f);

            // The rim behind the X/Y box is 30% of the menu-load colour, darker than the fill.
            spriteBatch.Draw(iconbackgroundtexture, rec2, new Color(MENULOADCOLOUR * 0.3f) * (TransitionAlpha / 255f));

            spriteBatch.Draw(tickboxtexture, rec, colour);

            spriteBatch.DrawString
                    (gagefont, text, new Vector2(screenCenterX, screenCenterY) + offset, Color.Black * (TransitionAlpha / 255f), 0,
                    origin, fontsize, SpriteEffects.None, 0);

            spriteBatch.DrawString
                (gagefont, text, new Vector2(screenCenterX, screenCenterY), Color.White * (TransitionAlpha / 255f), 0,
                origin, fontsize, SpriteEffects.None, 0);


            text = " Y= " + hudyamount.ToString("0");

            screenCenterX = screenCenterX + 100;




            spriteBatch.DrawString
                    (gagefont, text, new Vector2(screenCenterX, screenCenterY) + offset, Color.Black * (TransitionAlpha / 255f), 0,
                    origin, fontsize, SpriteEffects.None, 0);

            spriteBatch.DrawString
                (gagefont, text, new Vector2(screenCenterX, screenCenterY), Color.White * (TransitionAlpha / 255f), 0,
                origin, fontsize, SpriteEffects.None, 0);

            // Shown only when hideoverlap is false; blackout picks which hint text appears.
            if (!hideoverlap)
            {
                if (!blackout)
                    text = HexyTrench.Resources.hudoverlap;
                else
                    text = HexyTrench.Resources.anytime;


                screenCenterX = hudsizex / 2f - gagefont.MeasureString(text).X / 2 * fontsize;

                screenCenterY += 60;




                spriteBatch.DrawString
                        (gagefont, text, new Vector2(screenCenterX, screenCenterY) + offset, Color.Black * (TransitionAlpha / 255f), 0,
                        origin, fontsize, SpriteEffects.None, 0);

                spriteBatch.DrawString
                    (gagefont, text, new Vector2(screenCenterX, screenCenterY), Color.White * (TransitionAlpha / 255f), 0,
                    origin, fontsize, SpriteEffects.None, 0);



            }

            // The non-short-circuit & evaluates both flags but gives the same result as &&. This
            // box is wider (290/294) for the longer label, and its rim uses the full colour rather
            // than 30%.
            if (!blackout & !hideoverlap)
            {
                text = "HUD Overlap= " + hudoverlap.ToString("0");
                Vector2 texthalf = gagefont.MeasureString(text);

                screenCenterX = hudsizex / 2f - 122;
                screenCenterY = screenCenterY + 100;



                rec = new Rectangle((int)screenCenterX - 25 + 2, ((int)screenCenterY - 10 + 2), 290, 55);
                rec2 = new Rectangle((int)screenCenterX - 25, ((int)screenCenterY - 10), (294), 59);





                spriteBatch.Draw(iconbackgroundtexture, rec2, colour);

                spriteBatch.Draw(tickboxtexture, rec, colour);

                spriteBatch.DrawString
                        (gagefont, text, new Vector2(screenCenterX, screenCenterY) + offset, Color.Black * (TransitionAlpha / 255f), 0,
                        origin, fontsize, SpriteEffects.None, 0);

                spriteBatch.DrawString
                    (gagefont, text, new Vector2(screenCenterX, screenCenterY), Color.White * (TransitionAlpha / 255f), 0,
                    origin, fontsize, SpriteEffects.None, 0);
            }


            // Spaces in the legend leave gaps where the A, B and X button icons are drawn over the
            // text.
            string hudoffsettext = "   Confirm,      Cancel,        Default";
            Vector2 pos;
                    pos = new Vector2();
                    pos.X = hudsizex/ 2f - gagefont.MeasureString(hudoffsettext).X / 2 * 0.7f;
                    pos.Y = 80;
                    // The legend sits at y 540 on widescreen and 560 otherwise.
                    if (HexyTrench.Program.widescreen)
                        pos.Y = pos.Y + 460;
                    else
                        pos.Y = pos.Y + 480;

                    spriteBatch.DrawString(gagefont, hudoffsettext, pos + offset, Color.Black * (TransitionAlpha / 255f), 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);


                    spriteBatch.DrawString(gagefont, hudoffsettext, pos, Color.White * (TransitionAlpha / 255f), 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
                    // Icons start 13 left and 1 above the legend and step 152 pixels right each,
                    // drawn at 0.45 scale.
                    Vector2 buttonapos = pos;
                    buttonapos.X -= (13);
                    buttonapos.Y -= (1);
                    spriteBatch.Draw(
                        buttonATexture,
                        buttonapos,
                     default(Rectangle?),
                        Color.White * (TransitionAlpha / 255f),
                        0f, new Vector2(0, 0), 0.45f, SpriteEffects.None, 0f);
                    buttonapos.X += (152);



                    spriteBatch.Draw(
                        buttonBTexture,
                        buttonapos,
                        default(Rectangle?),
                        Color.White * (TransitionAlpha / 255f), 0f,
                        new Vector2(0, 0), 0.45f, SpriteEffects.None, 0f);

                    buttonapos.X += (152);


                    spriteBatch.Draw(
                        buttonXTexture,
                     buttonapos,
                        default(Rectangle?),
                        Color.White * (TransitionAlpha / 255f), 0f,
                        new Vector2(0, 0), 0.45f, SpriteEffects.None, 0f);

             

                spriteBatch.End();

            
        }

        public override void LoadContent()

        {
            // Falls back to the game's shared content manager when the screen has none of its own.
            if (content == null)
                content = ScreenManager.Game.Content;
            

            // The viewport size is captured once here, so drawinstrustions centres on the size at
            // load time.
            hudsizex = ScreenManager.GraphicsDevice.Viewport.Width;
            hudsizey = ScreenManager.GraphicsDevice.Viewport.Height;

            buttonATexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonA");
                buttonBTexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonB");
                buttonXTexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonX");

            // The panel textures come from ScreenManager's message box asset names, so this panel
            // matches the message boxes.
            iconbackgroundtexture = content.Load<Texture2D>(ScreenManager.messageboxbackground);
            dottexture = content.Load<Texture2D>("textures\\huddot");
            tickboxtexture = content.Load<Texture2D>(ScreenManager.messageboxfill);
        }

        public override void createnewsavedgame()
        {
            // Requires singleplayerstorage to be set before the call.
            StorageDevice test = HexyTrench.Program.currentgameinfostorage.singleplayerstorage;
            StorageContainer container = HexyTrench.Program.OpenContainer(test, HexyTrench.Program.titlename);


            poolgamesettingsave poolgamesetting;
            poolgamesetting = new poolgamesettingsave();
            // The fields without the normal suffix pair with the widescreen program settings, as
            // in quit: 80 and (132,74) there, 72 and (103,78) for normal.
            poolgamesetting.hudoffsetnormal = 72f;
            poolgamesetting.hudxynormal = new Vector2(103, 78);
            poolgamesetting.hudoffset = 80;
            poolgamesetting.hudxy = new Vector2(132,74);


            string gamesettingsfilename = "gamesettings\\gamesettings.xml";



            // FileMode.Create replaces any existing settings file.
            Stream gamesettingstream = container.OpenFile(gamesettingsfilename, FileMode.Create);

            XmlSerializer gamesettingserializer = new XmlSerializer(typeof(poolgamesettingsave));

            // A serialization failure is swallowed after the stream is closed, and the container
            // is disposed on both paths.
            try
            {

                gamesettingserializer.Serialize(gamesettingstream, poolgamesetting);
                gamesettingstream.Close();
            }
            catch
            {
                gamesettingstream.Close();
            }


            container.Dispose();
        }


       public override void savedgame()
        {


            // Saving goes through ScreenManager, with hideoverlap passed so the stored settings
            // reflect it.
            ScreenManager.savesettings(hideoverlap);
        }

       public override  void saveandquit(object sender, EventArgs e)
        {
            // Any exception from saving, exiting or opening the pause menu is treated as lost
            // storage.
            try
            {
                savedgame();

                ExitScreen();
                if (!blackout)
                {
                    // The pause menu returns only when blackout is false. gruntassult goes both to
                    // the constructor and to the field, and the menu is limited to the pausing
                    // player.
                    poolpausescreen pausescreen = new poolpausescreen(networksession, gruntassult);
                    pausescreen.gruntassult = gruntassult;
                    pausescreen.menupauser = pauser;
                    pausescreen.onlyrealplayer = true;



                    ScreenManager.AddScreen(pausescreen);
                }

            }
            catch
            {

                // Clears the storage reference and returns to the main menu with a popup that has
                // no buttons.
                HexyTrench.Program.currentgameinfostorage.singleplayerstorage = null;
                poolmessageboxscreen confirmfailedstoragePopup = new poolmessageboxscreen(HexyTrench.Resources.strageremoved, false);
                confirmfailedstoragePopup.showbuttions = false;
                confirmfailedstoragePopup.isPopup = true;

                ScreenManager.loadmainmenu(false, confirmfailedstoragePopup);

            }

        }

        public override void quit(object sender, EventArgs e)
        {

            // Restores the backups into whichever settings set, widescreen or normal, is active,
            // undoing unsaved changes.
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

            // adjustinghud is set before ExitScreen, so it is already true when the screen exits.
            HexyTrench.Program.adjustinghud = true;
            ExitScreen();
            if (!blackout)
            {
                poolpausescreen pausescreen = new poolpausescreen(networksession, gruntassult);
                pausescreen.gruntassult = gruntassult;
                pausescreen.menupauser = pauser;
                pausescreen.onlyrealplayer = true;
                // Unlike saveandquit, this path calls setmenuitems before adding the pause screen.
                pausescreen.setmenuitems();
                ScreenManager.AddScreen(pausescreen);
            }
        }
    }
}
