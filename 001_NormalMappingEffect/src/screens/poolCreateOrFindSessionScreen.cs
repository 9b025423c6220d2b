/*
 * Shows a multiplayer menu where the gamer at menupauser creates or finds either an Xbox Live
 * PlayerMatch or a SystemLink session, drawn as a sliding framed panel with section headings.
 * Create entries open poolliveselectscreen with CreateSessionOperationCompleted as its callback,
 * which finishes the create, passes the session to poolNetworkSessionComponent and opens the
 * lobby. Find entries run NetworkSession.BeginFind behind a busy screen, and its completion opens
 * either the join screen or a no-sessions message. Each handler writes the shared sessionType
 * field first, and exceptions go to a poolNetworkErrorScreen. Update watches for sign-out, and
 * Draw watches for a disconnected gamepad and fades in a reconnect overlay.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using NormalMappingEffect;
using ExtreameJigsawMadness;
using HexyTrench;

namespace NormalMappingEffect.screens
{
    class poolCreateOrFindSessionScreen : Basegridscreen
    {
        /// <summary>
        /// Each menu handler overwrites this before use, so after construction it holds the type of
        /// the latest create or find attempt, not the type the screen was built with.
        /// </summary>
        NetworkSessionType sessionType;
        public Texture2D textboxtexture;
        public Texture2D tickboxtexture;
        public Texture2D iconbackgroundtexture;
        public Texture2D keyboardtexture;
        /// <summary>
        /// Opacity of the reconnect overlay, from 0 to 1. Draw keeps calling
        /// drawreconnectcontroller while it is above 0, so the overlay fades out after the pad
        /// comes back.
        /// </summary>
        public float connectcontrollerfade = 0;
        /// <summary>
        /// Gamertag shown in the overlay; it is empty when no gamer is signed in at menupauser.
        /// </summary>
        public string disconnectedname;
        /// <summary>
        /// Draw resets this to false on every frame and sets it again from the menupauser gamepad's
        /// connection state.
        /// </summary>
        public Boolean disconnectedcontroller = false;
        /// <summary>
        /// The base title comes from GetMenuTitle, so only PlayerMatch or SystemLink may be passed;
        /// any other type throws NotSupportedException before the menu is built.
        /// </summary>
        public poolCreateOrFindSessionScreen(NetworkSessionType sessionType)
            : base(GetMenuTitle(sessionType))
        {
            this.sessionType = sessionType;
            poolmenuentry createMenuEntry = new poolmenuentry(Resources.CreateSession);
            poolmenuentry findMenuEntry = new poolmenuentry(Resources.FindSessions);
            poolmenuentry backMenuEntry = new poolmenuentry(Resources.Back);

            createMenuEntry.Selected += CreateSessionMenuEntrySelected;
            findMenuEntry.Selected += FindSessionsMenuEntrySelected;
            backMenuEntry.Selected += OnCancel;

            // Draw depends on this entry order: indexes 0 and 1 are the Live pair, 2 and 3 are the
            // System Link pair, and the last entry is Back.
            MenuEntries.Add(createMenuEntry);
            MenuEntries.Add(findMenuEntry);

            MenuEntry linkPlayEntry = new poolmenuentry(Resources.quickmatch);
            poolmenuentry createMenuEntryLink = new poolmenuentry(Resources.CreateSession);
            poolmenuentry findMenuEntryLink = new poolmenuentry(Resources.FindSessions);

            createMenuEntryLink.Selected += linkCreateSessionMenuEntrySelected;
            findMenuEntryLink.Selected += linkFindSessionsMenuEntrySelected;

            // Replaces the title from GetMenuTitle, so the heading is the same whichever session
            // type was passed in.
            menuTitle = "Multiplayer";

            MenuEntries.Add(createMenuEntryLink);
            MenuEntries.Add(findMenuEntryLink);

            // Back is added last so that Draw's last-index rule pins it to the bottom.
            MenuEntries.Add(backMenuEntry);
        }

        /// <summary>
        /// Makes sure a poolmainmenu is left behind when this screen closes. If one is already in
        /// the screen stack, the screen just exits; otherwise a new one is created, recorded in
        /// NormalMappingEffectGame.currentmainmenu and added before exiting.
        /// </summary>
        protected override void OnCancel()
        {
            GameScreen[] Screens = ScreenManager.GetScreens();
            Boolean isgamemodescreen = false;
            for (int i = 0; i < Screens.Length; i++)
            {

                if (Screens[i] is poolmainmenu)
                {
                    isgamemodescreen = true;
                }
            }
            if (isgamemodescreen)
            {
                ExitScreen();
            }
            else
            {
            	poolmainmenu thismainmenu = new poolmainmenu();
                NormalMappingEffectGame.currentmainmenu = thismainmenu;
                ScreenManager.AddScreen(thismainmenu);

                ExitScreen();
            }
        }
        
        /// <summary>
        /// Starts a SystemLink search for the menupauser gamer. ChooseGamers only checks that the
        /// gamer is signed in here, because IsOnlineSessionType returns false for SystemLink.
        /// </summary>
        private void linkFindSessionsMenuEntrySelected(object sender, EventArgs e)
        {
                sessionType = NetworkSessionType.SystemLink;
                try
                {
                    IEnumerable<SignedInGamer> localGamers =
                    ChooseGamers(sessionType, menupauser);

                    IAsyncResult asyncResult =
                        NetworkSession.BeginFind(sessionType, localGamers, null, null, null);

                    // The busy screen is given the async result, and its OperationCompleted event
                    // is wired to FindSessionsOperationCompleted, the same completion used for
                    // Live searches.
                    poolNetworkBusyScreen busyScreen =
                        new poolNetworkBusyScreen(asyncResult);

                    busyScreen.OperationCompleted += FindSessionsOperationCompleted;

                    ScreenManager.AddScreen(busyScreen, ControllingPlayer);
                }
                catch (Exception exception)
                {
                    // Sign-in failures from ChooseGamers and errors thrown by BeginFind both land
                    // here and are shown in place of the busy screen.
                    poolNetworkErrorScreen errorScreen =
                        new poolNetworkErrorScreen(exception);

                    ScreenManager.AddScreen(errorScreen, ControllingPlayer);
                }
        }
        /// <summary>
        /// Creating a SystemLink session is handed to poolliveselectscreen, which gets the gamer
        /// index, the session type and CreateSessionOperationCompleted as its completion callback.
        /// No sign-in check runs before it opens.
        /// </summary>
        private void linkCreateSessionMenuEntrySelected(object sender, EventArgs e)
        {
            poolliveselectscreen thisscreen2 = new poolliveselectscreen();
            thisscreen2.menupauser = menupauser;
            thisscreen2.sessionType = NetworkSessionType.SystemLink;
            thisscreen2.createcompleted = CreateSessionOperationCompleted;
            sessionType = NetworkSessionType.SystemLink;
            thisscreen2.onlyrealplayer = true;
            ScreenManager.AddScreen(thisscreen2);
        }


        /// <summary>
        /// Only PlayerMatch and SystemLink have titles; the switch throws NotSupportedException for
        /// Local, Ranked or any other value.
        /// </summary>
        static string GetMenuTitle(NetworkSessionType sessionType)
        {
            switch (sessionType)
            {
                case NetworkSessionType.PlayerMatch: return Resources.PlayerMatch;
                case NetworkSessionType.SystemLink: return Resources.SystemLink;

                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Splits session types into online ones (Ranked, PlayerMatch) and others (Local,
        /// SystemLink). ChooseGamers uses this to decide whether the Live checks apply; unknown
        /// values throw.
        /// </summary>
        public static bool IsOnlineSessionType(NetworkSessionType sessionType)
        {
            switch (sessionType)
            {
                case NetworkSessionType.Local:
                case NetworkSessionType.SystemLink:
                    return false;

                case NetworkSessionType.Ranked:
                case NetworkSessionType.PlayerMatch:
                    return true;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Loads through the game-wide ScreenManager.Game.Content, so these textures live as long
        /// as the game's content manager, not this screen. textboxtexture and iconbackgroundtexture
        /// use the same asset.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            iconbackgroundtexture = content.Load<Texture2D>("poolinterface\\poolmenuboxbackgroundoutside");
            tickboxtexture = content.Load<Texture2D>("poolinterface\\poolmenuboxbackground");
            textboxtexture = content.Load<Texture2D>("poolinterface\\poolmenuboxbackgroundoutside");
        }
        /// <summary>
        /// Everything is placed around the screen centre and uses one horizontal slide offset, so
        /// the panel, entries and headings move together during transitions.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Squaring TransitionPosition eases the slide. At position 0.5 the offset is 0.25,
            // which moves content 139 pixels left while transitioning on (0.25 × 556) or 256
            // pixels right while transitioning off (0.25 × 1024).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            float extraoffset = 0.5859375f;
            float extraoffsetheight = 0.5371094f;
            // The preferred back buffer sizes are ints and are divided before the conversion to
            // float, so an odd width loses its half pixel.
            float Sxt = HexyTrench.Program.graphics.PreferredBackBufferWidth / 2, Sy = HexyTrench.Program.graphics.PreferredBackBufferHeight / 2;
            if (ScreenState == ScreenState.TransitionOn)
                Sxt -= transitionOffset * 556;
            else
                Sxt += transitionOffset * 1024;

            // Draw the backdrop with shadow.
            spriteBatch.Begin();
            // Each pair draws the frame texture in myscreencoloure at a scale 0.001 larger, then
            // the fill in the same colour at 40% brightness with alpha forced to 1. This leaves a
            // thin rim of frame around the darker fill, and both layers fade with TransitionAlpha.
            spriteBatch.Draw(textboxtexture, new Vector2(Sxt, Sy), null, myscreencoloure * ((float)TransitionAlpha / 255f), 0f,
                 new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(extraoffset+0.001f, extraoffsetheight+0.001f), SpriteEffects.None, 0f);
            spriteBatch.Draw(tickboxtexture, new Vector2(Sxt, Sy), null, new Color(new Vector4(myscreencoloure.ToVector3() * 0.4f, 1f)) * ((float)TransitionAlpha / 255f), 0f,
                 new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(extraoffset, extraoffsetheight), SpriteEffects.None, 0f);
            spriteBatch.End();

            // A second, smaller panel is drawn over the first with the same frame-then-fill
            // pattern.
            extraoffset = 0.5371094f;
            extraoffsetheight = 0.40039062f;
            spriteBatch.Begin();
            spriteBatch.Draw(textboxtexture, new Vector2(Sxt, Sy), null, myscreencoloure * ((float)TransitionAlpha / 255f), 0f,
                 new Vector2(textboxtexture.Width / 2f, textboxtexture.Width / 2f), new Vector2(extraoffset + 0.001f, extraoffsetheight + 0.001f), SpriteEffects.None, 0f);
            spriteBatch.Draw(tickboxtexture, new Vector2(Sxt, Sy), null, new Color(new Vector4(myscreencoloure.ToVector3() * 0.4f, 1f)) * ((float)TransitionAlpha / 255f), 0f,
                 new Vector2(textboxtexture.Width / 2f, textboxtexture.Height / 2f), new Vector2(extraoffset, extraoffsetheight), SpriteEffects.None, 0f);
            spriteBatch.End();

            // Start at Y = 230; each X value is generated per entry.
            Vector2 position = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2f, 230);
            // Non-widescreen layouts push the entries down by 30 pixels.
            if (!HexyTrench.Program.widescreen)
            {
                position.Y += 30;
            }
            // Draw each menu entry in turn.
        
            spriteBatch.Begin();
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // X is reset on every pass because the slide offset is added per entry and would
                // otherwise build up.
                position.X = ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2f;

                if (ScreenState == ScreenState.TransitionOn)
                    position.X -= transitionOffset * 556;
                else
                    position.X += transitionOffset * 1024;
                MenuEntry menuEntry = menuEntries[i];

                // Only a focused screen highlights its selected entry.
                bool isSelected = IsActive && (i == selectedEntry);
                // The last entry (Back) ignores the running Y and is pinned at 570, or 599 on
                // non-widescreen, so it stays at the bottom whatever the other entries' heights.
                if (i == (menuEntries.Count - 1))
                {
                    if (HexyTrench.Program.widescreen)
                    {
                        position.Y = 570;
                    }
                    else
                    {
                        position.Y = 599;
                    }
                }
                menuEntry.Draw(this, position, isSelected, gameTime);
                // Each entry steps down by its own height plus 20 pixels.
                position.Y += menuEntry.GetHeight(this) + 20;
                // An extra 60-pixel gap after the second entry separates the Xbox Live pair from
                // the System Link pair.
                if (i == 1)
                {
                    position.Y += 60;
                }
            }
            // Every entry is cast to poolmenuentry here, so adding any other MenuEntry type to
            // MenuEntries throws InvalidCastException. The flag is set after the entries are
            // drawn, so the first frame draws them without it.
            foreach (poolmenuentry thisthign in menuEntries)
            {
                thisthign.center = true;
            }
            var menushadowoffset = new Vector2(3, 3);
            {
                // The title sits at Y 120 (143 on non-widescreen) and is drawn twice: first a
                // black copy offset by 3 pixels as a shadow, then the white text, both at scale
                // 1.25 and faded by TransitionAlpha.
                Vector2 titleposition = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2f, 120);
                if (!HexyTrench.Program.widescreen)
                {
                    titleposition.Y += 23;
                }
                {
                    Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
                    {
                        Color titleColor
                                = new Color(255, 255, 255)
                            * (TransitionAlpha / 255f);
                        {
                            float titleScale = 1.25f;

                            if (ScreenState == ScreenState.TransitionOn)
                                titleposition.X -= transitionOffset * 556;
                            else
                                titleposition.X += transitionOffset * 1024;

                            spriteBatch.DrawString(font, menuTitle,
                                                   titleposition + menushadowoffset, new Color(0, 0, 0) * (TransitionAlpha / 255f),
                                                   0, titleOrigin, titleScale, SpriteEffects.None,
                                                   0);
                            spriteBatch.DrawString(font, menuTitle, titleposition,
                                                   titleColor, 0, titleOrigin,
                                                   titleScale, SpriteEffects.None, 0);

                            titleposition = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2f, 200);
                            if (!HexyTrench.Program.widescreen)
                            {
                                titleposition.Y += 23;
                            }
                            {
                                // Section headings use the same shadow, scale, fade and slide as
                                // the title; this one sits at Y 200, or 223 on non-widescreen.
                                String titleString = "Xbox Live";
                                titleOrigin = font.MeasureString(titleString) / 2;

                                if (ScreenState == ScreenState.TransitionOn)
                                    titleposition.X -= transitionOffset * 556;
                                else
                                    titleposition.X += transitionOffset * 1024;

                                spriteBatch.DrawString(font, titleString,
                                                       titleposition + menushadowoffset, new Color(0, 0, 0) * (TransitionAlpha / 255f),
                                                       0, titleOrigin, titleScale, SpriteEffects.None,
                                                       0);
                                spriteBatch.DrawString(font, titleString, titleposition,
                                                       titleColor, 0, titleOrigin,
                                                       titleScale, SpriteEffects.None, 0);

                                titleposition = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2f, 385);
                                if (!HexyTrench.Program.widescreen)
                                {
                                    titleposition.Y += 23;
                                }
                                // Second heading at Y 385, or 408 on non-widescreen.
                                titleString = "System Link";
                                titleOrigin = font.MeasureString(titleString) / 2;

                                if (ScreenState == ScreenState.TransitionOn)
                                    titleposition.X -= transitionOffset * 556;
                                else
                                    titleposition.X += transitionOffset * 1024;
                                spriteBatch.DrawString(font, titleString,
                                                       titleposition + menushadowoffset, new Color(0, 0, 0) * (TransitionAlpha / 255f),
                                                       0, titleOrigin, titleScale, SpriteEffects.None,
                                                       0);
                                spriteBatch.DrawString(font, titleString, titleposition,
                                                       titleColor, 0, titleOrigin,
                                                       titleScale, SpriteEffects.None, 0);
                                // The batch ends before the overlay check because
                                // drawreconnectcontroller fades the back buffer and opens its own
                                // batch.
                                spriteBatch.End();
                                disconnectedcontroller = false;


                                // The gamertag is looked up only when the pad is disconnected; if
                                // no gamer is signed in, the name is empty.
                                if (!GamePad.GetState(menupauser).IsConnected)
                                    {
                                        SignedInGamer gamer = Gamer.SignedInGamers[menupauser];
                                        disconnectedname = gamer != null ? gamer.Gamertag : "";
                                        disconnectedcontroller = true;
                                    }

                                // Drawing continues after the pad reconnects for as long as
                                // connectcontrollerfade is above 0, which lets the overlay fade
                                // out.
                                if (disconnectedcontroller || (connectcontrollerfade > 0.0f))
                                {
                                    drawreconnectcontroller(gameTime);
                                    
                                }

                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The sign-in and storage checks run only while this screen is active and not exiting;
        /// base.Update runs in every case.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (! this.isExiting && !otherScreenHasFocus && !coveredByOtherScreen)
            {
                var signedInGamer = Gamer.SignedInGamers[menupauser];
                // If the menupauser gamer has signed out, the menu cancels back to a main menu and
                // a signed-out message with no buttons is shown.
                if (signedInGamer == null)
                {
                    OnCancel();
                    poolmessageboxscreen thismessageboxscreen = new poolmessageboxscreen(Resources.signedout,false);
                    thismessageboxscreen.showbuttions = false;
                    ScreenManager.AddScreen(thismessageboxscreen);

                }

                // IsExiting is checked again after the sign-out branch, so the storage tests run
                // only while the screen is still not exiting.
                if (!IsExiting)
                {
                    testforvalidsingleplayerstorage();
                    testforvalidplayerstorage();
                }
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        /// <summary>
        /// Moves connectcontrollerfade toward 1 while the pad is disconnected and toward 0 once it
        /// is reconnected, then draws the centred panel and message at that opacity. When the fade
        /// reaches 0, it returns without drawing.
        /// </summary>
        public virtual void drawreconnectcontroller(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            var shadowoffset = new Vector2(0, 0);
            if (disconnectedcontroller)
            {
                if (connectcontrollerfade < 1)
                {
                    // Uses the Milliseconds part of the elapsed time. At 60 frames per second,
                    // about 16 ms per frame adds 0.016, so full opacity takes roughly 63 frames.
                    // The value can pass 1 by one step before the next call clamps it.
                    connectcontrollerfade += gameTime.ElapsedGameTime.Milliseconds / 1000f;
                }
                else
                {
                    connectcontrollerfade = 1;
                }
            }
            else
            {
                if (connectcontrollerfade > 0.0f)
                {
                    connectcontrollerfade -= gameTime.ElapsedGameTime.Milliseconds / 1000f;
                }
                else
                {
                    connectcontrollerfade = 0;
                    return;
                }
                // Catches a step that drops below zero, so no negative opacity is ever drawn.
                if (connectcontrollerfade < 0)
                {
                    connectcontrollerfade = 0;
                    return;
                }
            }

            var shadowoffset2 = new Vector2(1, 1);
            Vector2 position = new Vector2(ScreenManager.GraphicsDevice.PresentationParameters.BackBufferWidth / 2, ScreenManager.GraphicsDevice.PresentationParameters.BackBufferHeight / 2);

            Vector2 position2 = position;

            string text2 = disconnectedname + " Reconnect Controller!";
            // How dark the back buffer gets follows the fade. At full fade, (int)(255 × 1 × 2.3) =
            // 586, and integer division by 3 gives 195; at 0.5 it gives 293 / 3 = 97.
            ScreenManager.FadeBackBufferToBlack((int)(255*connectcontrollerfade*2.3f) / 3);
            spriteBatch.Begin();
            // Both scale factors divide by the texture width, so the panel is 920 pixels wide and,
            // for a square texture, 100 pixels tall.
            float extraoffsetwidth = 920f / tickboxtexture.Width;
            float extraoffsetheight = (100f) / tickboxtexture.Width;
            float Sxt = HexyTrench.Program.graphics.PreferredBackBufferWidth / 2, Sy = HexyTrench.Program.graphics.PreferredBackBufferHeight / 2;

            // First the frame in menucolour at a scale 0.001 larger, then the same texture in that
            // colour at 40% brightness, which gives a thin rim. Both layers fade with
            // connectcontrollerfade.
            spriteBatch.Draw(tickboxtexture, new Vector2(Sxt, Sy), null, HexyTrench.Program.menucolour * connectcontrollerfade, 0f,
                 new Vector2(tickboxtexture.Width / 2f, tickboxtexture.Width / 2f), new Vector2(extraoffsetwidth+0.001f, extraoffsetheight+0.001f), SpriteEffects.None, 0f);
            spriteBatch.Draw(tickboxtexture, new Vector2(Sxt, Sy), null, new Color(new Vector4(HexyTrench.Program.menucolour.ToVector3() * 0.4f, 1f)) * connectcontrollerfade, 0f,
                 new Vector2(tickboxtexture.Width / 2f, tickboxtexture.Height / 2f), new Vector2(extraoffsetwidth,extraoffsetheight), SpriteEffects.None, 0f);
            float scale2 = 1.2f;
            SpriteFont font = ScreenManager.Font;
            // Centres the text by subtracting half its scaled size, because the origin passed to
            // DrawString is the zero vector.
            position2 -= font.MeasureString(text2) / 2 * scale2;
            
            // A black copy one pixel down and right acts as the shadow under the white text.
            spriteBatch.DrawString(font, text2, position2 + shadowoffset2,
                Color.Black * connectcontrollerfade, 0, shadowoffset, scale2, SpriteEffects.None,
                0);
            spriteBatch.DrawString(font, text2, position2, Color.White * connectcontrollerfade, 0, shadowoffset, scale2, SpriteEffects.None, 0);

            spriteBatch.End();
        }

        /// <summary>
        /// Returns a one-element list holding the gamer at playerIndex. It throws
        /// GamerPrivilegeException if that gamer is not signed in, or, for online session types, is
        /// not signed in to Live or lacks AllowOnlineSessions. Unsupported types throw
        /// NotSupportedException from IsOnlineSessionType.
        /// </summary>
        public static IEnumerable<SignedInGamer> ChooseGamers(NetworkSessionType sessionType, PlayerIndex playerIndex)
        {
            List<SignedInGamer> gamers = new List<SignedInGamer>();

            // Make sure the host player is signed in.
            SignedInGamer theSignedInGamer =
                Gamer.SignedInGamers[playerIndex];

            if (theSignedInGamer == null)
                throw new GamerPrivilegeException();

            if (IsOnlineSessionType(sessionType))
            {
                // Online sessions need an online profile.
                if (!theSignedInGamer.IsSignedInToLive)
                    throw new GamerPrivilegeException();

                // Make sure we have the privileges needed to host an online session.
                if (!theSignedInGamer.Privileges.AllowOnlineSessions)
                    throw new GamerPrivilegeException();
            }

            gamers.Add(theSignedInGamer);
            return gamers;
        }

        /// <summary>
        /// ChooseGamers is called for its checks: a signed-out or unprivileged gamer raises an
        /// exception and gets the error screen instead of poolliveselectscreen.
        /// </summary>
        void CreateSessionMenuEntrySelected(object sender, EventArgs e)
        {
            try
            {
                sessionType = NetworkSessionType.PlayerMatch;
                IEnumerable<SignedInGamer> localGamers = ChooseGamers(sessionType, menupauser);
                
                poolliveselectscreen thisscreen2 = new poolliveselectscreen();
                thisscreen2.sessionType = sessionType;
                thisscreen2.onlyrealplayer = true;
                thisscreen2.menupauser = menupauser;
                thisscreen2.createcompleted = CreateSessionOperationCompleted;
                ScreenManager.AddScreen(thisscreen2);
            }
            catch (Exception exception)
            {
                poolNetworkErrorScreen errorScreen =
                    new poolNetworkErrorScreen(exception);

                ScreenManager.AddScreen(errorScreen, ControllingPlayer);
            }
        }


        /// <summary>
        /// Completion callback given to poolliveselectscreen. EndCreate finishes the asynchronous
        /// create, the session and ScreenManager go to poolNetworkSessionComponent.poolCreate, and
        /// then the lobby opens. A failure at any of these steps shows the error screen.
        /// </summary>
        void CreateSessionOperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            try
            {
                NetworkSession networkSession = NetworkSession.EndCreate(e.AsyncResult);

                poolNetworkSessionComponent.poolCreate(ScreenManager, networkSession);

                ScreenManager.AddScreen(new poolliveLobbyScreen(networkSession));
            }
            catch (Exception exception)
            {
                poolNetworkErrorScreen errorScreen =
                    new poolNetworkErrorScreen(exception);

                ScreenManager.AddScreen(errorScreen, ControllingPlayer);
            }
        }

        /// <summary>
        /// Live counterpart of linkFindSessionsMenuEntrySelected, forcing PlayerMatch so
        /// ChooseGamers also applies the Live sign-in and privilege checks.
        /// </summary>
        void FindSessionsMenuEntrySelected(object sender, EventArgs e)
        {
            

            sessionType = NetworkSessionType.PlayerMatch;

            try
            {
                IEnumerable<SignedInGamer> localGamers =
                    ChooseGamers(sessionType, menupauser);

                IAsyncResult asyncResult =
                    NetworkSession.BeginFind(sessionType, localGamers, null, null, null);

                poolNetworkBusyScreen busyScreen =
                    new poolNetworkBusyScreen(asyncResult);
                // Set before AddScreen so that ControllingPlayer on that call is the menupauser
                // pad.
                controllingPlayer = menupauser;
                busyScreen.OperationCompleted += FindSessionsOperationCompleted;

                ScreenManager.AddScreen(busyScreen, ControllingPlayer);
            }
            catch (Exception exception)
            {
                poolNetworkErrorScreen errorScreen =
                    new poolNetworkErrorScreen(exception);

                ScreenManager.AddScreen(errorScreen, ControllingPlayer);
            }
        }


        void FindSessionsOperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            // Shared completion for both searches; controllingPlayer is set to menupauser first,
            // so every outcome screen is added for that pad.
            controllingPlayer = menupauser;
            GameScreen nextScreen;
            try
            {
                AvailableNetworkSessionCollection availableSessions =
                    NetworkSession.EndFind(e.AsyncResult);

                // An empty collection is disposed here; a non-empty one is handed to
                // poolJoinSessionScreen without being disposed here.
                if (availableSessions.Count == 0)
                {
                    availableSessions.Dispose();
                    nextScreen = new poolmessageboxscreen(Resources.NoSessionsFound);
                }
                else
                    nextScreen = new poolJoinSessionScreen(availableSessions);
            }
            catch (Exception exception)
            {
                nextScreen = new poolNetworkErrorScreen(exception);
            }

            // Every branch assigns nextScreen, so exactly one screen is added whatever the
            // outcome.
            ScreenManager.AddScreen(nextScreen, ControllingPlayer);
        }

    }
}
