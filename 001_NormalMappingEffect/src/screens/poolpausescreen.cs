/*
 * Pause menu for the pool game, plus a menu entry type that draws selection arrows. setmenuitems
 * rebuilds the entry list from static game settings and the gruntassult flag. Each toggle handler
 * flips a setting, marks changedsettings and rebuilds the list, and UnloadContent saves settings
 * once if any toggle happened. Draw slides two layered panels, the entries and the title in from
 * the left and out to the right. Each frame it also checks the pausing player's controller and
 * fades in a reconnect warning through drawreconnectcontroller while that pad is unplugged.
 * poolmenuentry draws pulsing text and stores its current scale, which the screen's Draw reads to
 * center each entry.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using HexyTrench;
#endregion
namespace NormalMappingEffect.screens
{
    public class poolpausescreen : PauseMenuScreen
    {
        /// <summary>
        /// Set in LoadContent. It is the game's shared content manager, so the two panel textures
        /// are not owned by this screen alone.
        /// </summary>
        ContentManager Content;
        /// <summary>
        /// Both textures are used by Draw and drawreconnectcontroller, so LoadContent must run
        /// before the first draw.
        /// </summary>
        public Texture2D textboxtexture;
        public Texture2D tickboxtexture;

        public poolpausescreen(NetworkSession networkSession, bool isgruntassult)
            : base(networkSession)
        {
            // gruntassult must be assigned before setmenuitems, because it decides whether the
            // settings entries are built at all.
            this.gruntassult = isgruntassult;
            setmenuitems();
        }
        /// <summary>
        /// connectcontrollerfade works as a 0 to 1 opacity that carries over between frames. It
        /// rises while the pad is disconnected and falls after reconnection, and the warning stops
        /// drawing once it reaches 0.
        /// </summary>
        public override void drawreconnectcontroller(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Vector2 zeroVector = new Vector2(0, 0);
            if (disconnectedcontroller)
            {
                //increase it
                if (connectcontrollerfade < 1f)
                {
                    // Adds the frame's elapsed seconds, so a full fade-in takes about one second.
                    // For example, at 60 frames per second each step adds 0.016.
                    connectcontrollerfade += gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                }
                else
                {
                    // Clamp once the value has reached 1, so the overlay stays fully opaque while
                    // the pad is still missing.
                    connectcontrollerfade = 1;
                }

            }
            else
            {
                if (connectcontrollerfade > 0)
                {
                    // Fades out at the same rate after the controller comes back, so the warning
                    // does not vanish abruptly.
                    connectcontrollerfade -= gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
                }
                else
                {
                    connectcontrollerfade = 0;
                    return;//so as to not draw it
                }

                // A subtraction can overshoot below zero. In that case it is clamped and nothing
                // is drawn, so the next frame starts from exactly 0.
                if (connectcontrollerfade < 0)
                {
                    connectcontrollerfade = 0;
                    return;//so as to not draw it
                }
            }
            Vector2 shadow = new Vector2(1, 1);
            // Backdrop darkness follows the fade. At fade 1 the value is (int)(586.5)/3 = 195, and
            // at fade 0.5 it is 293/3 = 97.
            ScreenManager.FadeBackBufferToBlack((int)(255.0f * connectcontrollerfade * 2.3f) / 3);

            Vector2 position = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);
            Vector2 textmiddle = position;
            string text = disconnectedname + " Reconnect Controller!";

            spriteBatch.Begin();

            // Draw the background rectangle.
            float scale = 920.0f / tickboxtexture.Width;
            // Both factors divide by the texture width. The box is therefore 920 pixels wide, and
            // its height is 100 pixels when the texture is square.
            float scalee = 100.0f / tickboxtexture.Width;
            Color menuColor = Program.menucolour * (float)TransitionAlpha;
            float optionaldepthscale = 0.0f;
            float xx = (Program.graphics.PreferredBackBufferWidth / 2);
            float yy = (Program.graphics.PreferredBackBufferHeight / 2);
            // Two passes make a framed box. The outer pass uses the full menu colour at a slightly
            // larger scale, and the inner pass is the same colour darkened to 40%. Both use the
            // fade as alpha and are centered on the preferred back-buffer middle.
            spriteBatch.Draw(tickboxtexture, new Vector2(xx, yy), null, Program.menucolour * (connectcontrollerfade), 0.0f, new Vector2(tickboxtexture.Width / 2.0f, tickboxtexture.Width / 2.0f), new Vector2(scale + 0.001f, scalee + 0.001f), SpriteEffects.None, optionaldepthscale);
            spriteBatch.Draw(tickboxtexture, new Vector2(xx, yy), null, new Color(new Vector4(Program.menucolour.ToVector3() * 0.4f, 1)) * (connectcontrollerfade), 0.0f, new Vector2(tickboxtexture.Width / 2.0f, tickboxtexture.Height / 2.0f), new Vector2(scale, scalee), SpriteEffects.None, optionaldepthscale);





            SpriteFont font = ScreenManager.Font;

            float textscale = 1.2f;

            // Shifts the anchor left and up by half the scaled text size so the text is centered.
            // For example, a 400 by 40 measurement at scale 1.2 moves it by 240 and 24.
            textmiddle = textmiddle - ((font.MeasureString(text) / 2) * textscale);


            // A black copy offset by one pixel is drawn first, so the white text sits on a drop
            // shadow.
            spriteBatch.DrawString(font, text, textmiddle + shadow, Color.Black * connectcontrollerfade, 0, zeroVector, textscale, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, text, textmiddle, Color.White * connectcontrollerfade, 0, zeroVector, textscale, SpriteEffects.None, 0);
            spriteBatch.End();
        }

        /// <summary>
        /// Called from UnloadContent only when a setting changed, so leaving the menu untouched
        /// writes nothing.
        /// </summary>
        public virtual void savedgame()
        {

            ScreenManager.savesettings(false);
        }
        /// <summary>
        /// Like the other two toggles, this flips a static game-wide flag, marks the settings for
        /// saving and rebuilds the entries so their labels show the new value.
        /// </summary>
        public virtual void holderraisselected(object sender, EventArgs e)
        {
            NormalMappingEffectGame.alwaysraiseholder = !NormalMappingEffectGame.alwaysraiseholder;
            changedsettings = true;
            setmenuitems();
        }
        public virtual void depthoffieldselected(object sender, EventArgs e)
        {
            NormalMappingEffectGame.depthoffield = !NormalMappingEffectGame.depthoffield;
            setmenuitems();
            changedsettings = true;
        }
        public virtual void musicselected(object sender, EventArgs e)
        {
            NormalMappingEffectGame.stopmusic = !NormalMappingEffectGame.stopmusic;
            changedsettings = true;
            setmenuitems();
        }
        /// <summary>
        /// Safe to call repeatedly: the list is cleared first, so rebuilding after a toggle does
        /// not duplicate entries. A local, full, non-grunt game gets 7 entries: resume, control,
        /// music, blur, potted balls, hud and quit. A grunt trial network game gets 4: resume, hud,
        /// buy and leave.
        /// </summary>
        public override void setmenuitems()
        {
            MenuEntries.Clear();

            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry(Resources.ResumeGame);
            MenuEntry controlmeny;
            MenuEntry musicmentry;
            MenuEntry depthoffieldtry;
            MenuEntry raisetry;
            MenuEntry hudmentry;

            MenuEntry buyGameMenuEntry = new MenuEntry(Resources.buygame);
            MenuEntry vibrateMenuEntry;
            MenuEntry quitGameMenuEntry;

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += OnCancel; MenuEntries.Add(resumeGameMenuEntry);
            // The control entry and the three setting toggles exist only outside gruntassult mode.
            if (!gruntassult)
            {
                controlmeny = new MenuEntry(Resources.control); controlmeny.Selected += contolmentselected; MenuEntries.Add(controlmeny);

                // Created with the hud resource string only as a placeholder. The text field is
                // overwritten just below from the current setting.
                musicmentry = new MenuEntry(Resources.hud);
                if (NormalMappingEffectGame.stopmusic)
                {
                    musicmentry.text = "Music: Off";
                }
                else
                {
                    musicmentry.text = "Music: On";
                }
                musicmentry.Selected += musicselected; MenuEntries.Add(musicmentry);


                depthoffieldtry = new MenuEntry(Resources.hud);
                if (NormalMappingEffectGame.depthoffield)
                {
                    depthoffieldtry.text = "Blur Effect: On";
                }
                else
                {
                    depthoffieldtry.text = "Blur Effect: Off";
                }
                depthoffieldtry.Selected += depthoffieldselected; MenuEntries.Add(depthoffieldtry);

                raisetry = new MenuEntry(Resources.hud);
                if (NormalMappingEffectGame.alwaysraiseholder)
                {
                    raisetry.text = "Potted Balls Display: On";
                }
                else
                {
                    raisetry.text = "Potted Balls Display: Off";
                }
                raisetry.Selected += holderraisselected; MenuEntries.Add(raisetry);
            }

            hudmentry = new MenuEntry(Resources.hud);
            hudmentry.Selected += hudmentselected; MenuEntries.Add(hudmentry);

            // The handler is hooked up in every case, but the entry is listed only in trial mode.
            buyGameMenuEntry.Selected += buymeEntrySelected;
            if (Guide.IsTrialMode)
            {
                MenuEntries.Add(buyGameMenuEntry);
            }


            // With no network session, the last entry asks to quit. Inside a session, it leaves
            // the session instead.
            if (networkSession == null)
            {
                quitGameMenuEntry = new MenuEntry(Resources.QuitGame); quitGameMenuEntry.Selected += QuitGameMenuEntrySelected; MenuEntries.Add(quitGameMenuEntry);
            }
            else
            {
                string leavemenu = Resources.LeaveSession;

                quitGameMenuEntry = new MenuEntry(leavemenu); quitGameMenuEntry.Selected += LeaveSessionMenuEntrySelected; MenuEntries.Add(quitGameMenuEntry);
            }

            for (int i = 0; i < menuEntries.Count; i++)
            {

                MenuEntry entry = menuEntries[i];
                // Resets every entry's scale to 1 so Draw's centering has a value before any entry
                // has drawn itself.
                entry.scale = 1.0f;//by default, all menu options will grow when selected
            }
        }



        /// <summary>
        /// The quit confirmation box shows a gruntassult variant when that mode is on. Accepting it
        /// runs ConfirmQuitMessageBoxAccepted.
        /// </summary>
        public override void QuitGameMenuEntrySelected(object sender, EventArgs e)
        {
            poolmessageboxscreen confirmQuitMessageBox = new poolmessageboxscreen(Resources.ConfirmQuitGame);

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted; if (gruntassult)
            {
                confirmQuitMessageBox.hexygrunt = true;
            }

            ScreenManager.AddScreen(confirmQuitMessageBox);
        }
        public override void LoadContent()
        {
            // The base screen loads its content first, and then the two panel textures that the
            // drawing code depends on are fetched.
            base.LoadContent();
            Content = ScreenManager.Game.Content;
            tickboxtexture = Content.Load<Texture2D>("poolinterface\\poolmenuboxbackground");
            textboxtexture = Content.Load<Texture2D>("poolinterface\\poolmenuboxbackgroundoutside");
        }
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Color menuColor = Program.menucolour;
            // Squaring the transition position slows the slide as it finishes. For example, a
            // position of 0.5 gives 0.25, so while coming on the panel sits 139 pixels left of
            // center.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            float xx = (Program.graphics.PreferredBackBufferWidth / 2);
            float yy = (Program.graphics.PreferredBackBufferHeight / 2);
            if (ScreenState == ScreenState.TransitionOn)
            {
                // Coming on, everything slides in from the left by up to 556 pixels; going off, it
                // slides right by up to 1024.
                xx = xx - (transitionOffset * 556.0f);
            }
            else
            {
                xx = xx + (transitionOffset * 1024.0f);
            }
            Color menutransparent = Program.menucolour * (float)TransitionAlpha;
            float scale = 0.546875f;
            float scalee = 0.49804688f;
            // Trial mode lists the extra buy entry, so the outer panel gets a taller vertical
            // scale (0.566 instead of 0.498).
            if (Guide.IsTrialMode)
            {
                scale = 0.546875f;
                scalee = 0.56640625f;
            }
            spriteBatch.Begin();
            if (!gruntassult)
            {
                // Draw the background rectangle.
                spriteBatch.Draw(textboxtexture, new Vector2(xx, yy), null, menuColor * (TransitionAlpha / 255f), 0.0f, new Vector2(textboxtexture.Width / 2.0f, textboxtexture.Width / 2.0f), new Vector2(scale + 0.001f, scalee + 0.001f), SpriteEffects.None, 0.0f);
                // Each panel is a full-colour layer with a 40% darkened layer over it, faded by
                // TransitionAlpha. The panels are skipped entirely in gruntassult mode.
                spriteBatch.Draw(tickboxtexture, new Vector2(xx, yy), null, new Color(new Vector4(menuColor.ToVector3() * 0.4f, 1)) * (TransitionAlpha / 255f), 0.0f, new Vector2(textboxtexture.Width / 2.0f, textboxtexture.Height / 2.0f), new Vector2(scale, scalee), SpriteEffects.None, 0.0f);
            }
            spriteBatch.End();


            // Once the game is no longer in trial mode, the buy entry is found by its text and
            // removed from the list during drawing.
            if (!Guide.IsTrialMode)
            {
                for (int i = 0; i < menuEntries.Count; i++)
                {
                    MenuEntry entry = menuEntries[i];

                    if (entry.Text == Resources.buygame)
                    {
                        menuEntries.Remove(entry);
                    }
                }
            }

            // Every frame, each signed-in gamer's presence is set to Paused and their controller
            // vibration is stopped.
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                gamer.Presence.PresenceMode = GamerPresenceMode.Paused;
                GamePad.SetVibration(gamer.PlayerIndex, 0.0f, 0.0f);
            }

            // This second, smaller panel is drawn over the first to make an inner frame, again
            // taller in trial mode.
            scale = 0.5175781f;
            scalee = 0.40039062f;
            if (Guide.IsTrialMode)
            {
                scale = 0.5175781f;
                scalee = 30.0f / 64.0f;
            }
            spriteBatch.Begin();
            if (!gruntassult)
            {
                // Draw the background rectangle.
                spriteBatch.Draw(textboxtexture, new Vector2(xx, yy), null, menuColor * (TransitionAlpha / 255f), 0.0f, new Vector2(textboxtexture.Width / 2.0f, textboxtexture.Width / 2.0f), new Vector2(scale + 0.001f, scalee + 0.001f), SpriteEffects.None, 0.0f);
                spriteBatch.Draw(tickboxtexture, new Vector2(xx, yy), null, new Color(new Vector4(menuColor.ToVector3() * 0.4f, 1)) * (TransitionAlpha / 255f), 0.0f, new Vector2(textboxtexture.Width / 2.0f, textboxtexture.Height / 2.0f), new Vector2(scale, scalee), SpriteEffects.None, 0.0f);
            }
            spriteBatch.End();

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).

            // Draw each menu entry in turn.

            Vector2 position = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2f, 195.0f);
            // The entry column starts at y 195 with the title at 128. On non-widescreen displays
            // they start at 220 and 155, and trial mode raises both by 35, so a 4:3 trial screen
            // uses 185 and 120.
            Vector2 position1 = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2f, 128.0f);

            if (!Program.widescreen)
            {
                position1.Y = 155.0f;
                position.Y = 220.0f;
            }

            if (Guide.IsTrialMode)
            {
                position.Y -= 35.0f;
                position1.Y -= 35.0f;
            }
            spriteBatch.Begin();
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // X is recomputed for every entry from the screen center plus the same slide
                // offset as the panels.
                position.X = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2f;
                if (ScreenState == ScreenState.TransitionOn)
                {
                    position.X = position.X - (transitionOffset * 556.0f);
                }
                else
                {
                    position.X = position.X + (transitionOffset * 1024.0f);
                }
                MenuEntry entry = menuEntries[i];

                // Highlighting happens only while this screen is active, so a popup on top leaves
                // no entry highlighted.
                bool isSelected = IsActive && (i == selectedEntry);
                // Shifts left by half the text width times the scale each entry stored during its
                // last draw, which keeps pulsing entries horizontally centered.
                position.X = position.X - ((ScreenManager.Font.MeasureString(entry.Text).X * entry.scale) / 2);
                entry.Draw(this, position, isSelected, gameTime);

                // Entries are spaced by their own height plus a 20-pixel gap.
                position.Y = position.Y + (entry.GetHeight(this) + 20);
            }
            // Draw the menu title and tagline
            SpriteFont spritefont = ScreenManager.Font;
            Vector2 shadow = new Vector2(3, 3);



            // Using half the measured title size as origin centers the 1.25-scaled title on
            // position1. A black copy is drawn 3 pixels offset first as a shadow.
            Vector2 origin1 = spritefont.MeasureString(menuTitle) / 2;
            Color color1 = Color.White * (TransitionAlpha / 255f);

            float titlescale1 = 1.25f;
            if (ScreenState == ScreenState.TransitionOn)
            {
                position1.X = position1.X - (transitionOffset * 556.0f);
            }
            else
            {
                position1.X = position1.X + (transitionOffset * 1024.0f);
            }
            spriteBatch.DrawString(spritefont, menuTitle, position1 + shadow, Color.Black * (TransitionAlpha / 255f), 0,
                                       origin1, titlescale1, SpriteEffects.None, 0);
            spriteBatch.DrawString(spritefont, menuTitle, position1, color1, 0,
                                       origin1, titlescale1, SpriteEffects.None, 0);

            spriteBatch.End();
            // The flag is cleared every frame and set again only while the pausing player's pad
            // reports disconnected, so reconnecting starts the fade-out on the next draw.
            disconnectedcontroller = false;
            if (!GamePad.GetState(menupauser).IsConnected)
            {
                // Indexing SignedInGamers by the pausing player's index gives the gamertag shown
                // in the warning, or no name when nobody is signed in at that index.
                SignedInGamer pausinggamer = Gamer.SignedInGamers[menupauser];
                disconnectedname = pausinggamer != null ? pausinggamer.Gamertag : "";
                disconnectedcontroller = true;
            }
            // The overlay keeps drawing while the fade is above zero, so it can fade out after the
            // pad reconnects.
            if (disconnectedcontroller || connectcontrollerfade > 0)
            {
                drawreconnectcontroller(gameTime);
            }
        }
        /// <summary>
        /// This screen closes, and the hud screen opens carrying the pausing player index and the
        /// gruntassult mode.
        /// </summary>
        public override void hudmentselected(object sender, EventArgs e)
        {
            ExitScreen();
            Poolhudmoverscreen levelsScreen = new Poolhudmoverscreen(networkSession); levelsScreen.pauser = menupauser; levelsScreen.gruntassult = gruntassult;

            ScreenManager.AddScreen(levelsScreen);
        }
        /// <summary>
        /// Opens the help or controls view on the current pool screen, lets any player cancel it
        /// and closes this menu.
        /// </summary>
        public override void contolmentselected(object sender, EventArgs e)
        {
            NormalMappingEffectGame.currentpoolscreen.startcontrolscreen();
            NormalMappingEffectGame.currentpoolscreen.anyonecancelhelp = true;
            ExitScreen();
        }

        public override void LeaveSessionMenuEntrySelected(object sender, EventArgs e)
        {
            poolNetworkSessionComponent.poolLeaveSession(ScreenManager);
        }

        /// <summary>
        /// Settings are written only if a toggle set changedsettings during this screen's life.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
            if (changedsettings)
            {
                savedgame();
            }
        }
        /// <summary>
        /// In gruntassult mode this only returns to the main menu. Otherwise it casts the stored
        /// game info to pool info, which throws if it is another type, marks the game as an AI
        /// game, re-racks the table and opens the pool main menu.
        /// </summary>
        public override void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
            if (gruntassult)
            {
                ScreenManager.loadmainmenu(true, null);
                return;
            }
            poolgameinfostorage thinggg = (poolgameinfostorage)Program.currentgameinfostorage; thinggg.poolaigame = true;
            NormalMappingEffectGame.currentpoolscreen.quickrackup();
            ScreenManager.AddScreen(new poolmainmenu());
            ExitScreen();
        }
    }
    /// <summary>
    /// The screen's Draw reads scale from this entry to center it. Draw here updates scale every
    /// frame, so the two stay in step.
    /// </summary>
    public class poolmenuentry : MenuEntry
    {
        /// <summary>
        /// A disabled entry draws in gray and never shows arrows.
        /// </summary>
        public bool disabled;
        public Texture2D arrowtexture;
        /// <summary>
        /// When true, the text is centered on the given position; when false, it is left-aligned
        /// and vertically centered on it.
        /// </summary>
        public bool center;
        #region Events

        /// <summary>
        /// Event raised when the menu entry is toggled left.
        /// </summary>
        public event EventHandler<EventArgs> toggledleft;


        /// <summary>
        /// Event raised when the menu entry is toggled right.
        /// </summary>
        public event EventHandler<EventArgs> toggledright;
        #endregion
        public poolmenuentry(string text)
            : base(text)
        {
        }
        public override void Draw(MenuScreen screen, Vector2 position,
                                  bool isSelected, GameTime gameTime)
        {

            // Gold marks the selected entry and white the others. Disabled entries use light gray
            // when selected and gray otherwise.
            Color color = isSelected ? Color.Gold : Color.White;
            if (disabled)
            {
                color = isSelected ? Color.LightGray : Color.Gray;
            }
            double time = gameTime.TotalGameTime.TotalSeconds;

            // The sine wave plus 1 ranges from 0 to 2, so the scale swings between 1 and 1 + 0.04
            // × selectionFade. For example, at a selectionFade of 1 and the wave's peak it reaches
            // 1.04.
            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 1 + pulsate * 0.02f * selectionFade;
            this.scale = scale;



            // Text colour fades with the screen transition, so entries appear and disappear
            // together with the panels.
            color *= screen.TransitionAlpha / 255f;
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;
            Vector2 shadow = new Vector2(3, 3);
            Vector2 origin = new Vector2((font.MeasureString(text).X * scale) / 2, font.LineSpacing / 2);
            origin = Vector2.Zero;
            // When centered, the origin ends up as half the unscaled text width and zero
            // vertically.
            origin.X = font.MeasureString(text).X / 2;
            if (!center)
            {
                // Left-aligned entries use no horizontal origin and half the line spacing (integer
                // division) as the vertical origin.
                origin = new Vector2(0, font.LineSpacing / 2);
            }
            spriteBatch.DrawString(font, text, position + shadow, Color.Black * (screen.TransitionAlpha / 255f), 0,
                                       origin, scale, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, text, position, color, 0,
                                       origin, scale, SpriteEffects.None, 0);


            // Arrows need all three: the entry is enabled, an arrow texture is set and the entry
            // is selected.
            if (!disabled)
            {
                if (arrowtexture != null)
                {


                    if (isSelected)
                    {
                        Vector2 pposition = position;
                        pposition.Y += 7;
                        // The right arrow goes 10 scaled pixels past the right edge of the text,
                        // measured from the text center, and 7 pixels down. This assumes position
                        // is the text's center.
                        pposition.X += font.MeasureString(text).X / 2f * scale;

                        pposition.X += 10 * scale;
                        spriteBatch.Draw(arrowtexture, new Vector2(pposition.X, pposition.Y) + shadow, null, Color.Black * (screen.TransitionAlpha / 255f), 0.0f, new Vector2(0.0f, 0.0f), new Vector2(0.3f, 0.3f), SpriteEffects.None, 0.0f);
                        spriteBatch.Draw(arrowtexture, new Vector2(pposition.X, pposition.Y), null, color, 0.0f, new Vector2(0.0f, 0.0f), new Vector2(0.3f, 0.3f), SpriteEffects.None, 0.0f);

                        pposition.X = position.X;
                        // The left copy is flipped and placed 38.4 scaled pixels plus a 10-pixel
                        // gap left of the text's left edge, mirroring the right arrow.
                        pposition.X -= (font.MeasureString(text).X / 2f + 38.4f) * scale;
                        pposition.X -= 10 * scale;
                        spriteBatch.Draw(arrowtexture, new Vector2(pposition.X, pposition.Y) + shadow, null, Color.Black * (screen.TransitionAlpha / 255f), 0.0f, new Vector2(0.0f, 0.0f), new Vector2(0.3f, 0.3f), SpriteEffects.FlipHorizontally, 0.0f);
                        spriteBatch.Draw(arrowtexture, new Vector2(pposition.X, pposition.Y), null, color, 0.0f, new Vector2(0.0f, 0.0f), new Vector2(0.3f, 0.3f), SpriteEffects.FlipHorizontally, 0.0f);
                    }
                }
            }

        }
        /// <summary>
        /// Raises toggledleft with this entry as sender. Nothing happens when no handler is
        /// attached.
        /// </summary>
        protected internal virtual void Ontogleleft()
        {
            if (toggledleft != null)
                toggledleft(this, new EventArgs());
        }
        /// <summary>
        /// Raises toggledright with this entry as sender. Nothing happens when no handler is
        /// attached.
        /// </summary>
        protected internal virtual void Ontogleright()
        {
            if (toggledright != null)
                toggledright(this, new EventArgs());
        }
    }
}
