/*
 * Shows a pause menu over a running game and hands off to the help, HUD mover, buy and quit or
 * leave-session screens. The entries are built once in the constructor; the quit-or-leave entry
 * depends on whether a network session was passed in. With onlyrealplayer set, every input pass
 * ties the menu to menupauser. Update checks each frame whether that player's pad is still
 * connected. Draw then fades a reconnect prompt in or out, and connectcontrollerfade carries that
 * fade from one frame to the next.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// The pause menu over a game: resume, controls, HUD, buy (in the trial) and quit, or leave
    /// the session in a network game. With onlyrealplayer set only the player who paused
    /// (menupauser) works it; while that player's controller is unplugged it asks for it back.
    /// </summary>
    public class PauseMenuScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// A null session means a local game: setmenuitems adds Quit instead of Leave Session, and
        /// it is passed on as is to the HUD mover.
        /// </summary>
        public NetworkSession networkSession;
        public bool gruntassult;
        public bool onlyrealplayer;
        /// <summary>
        /// Read only when onlyrealplayer is set or when it is handed to the HUD mover and the buy
        /// flow.
        /// </summary>
        public PlayerIndex menupauser;
        public bool changedsettings;
        public bool disconnectedcontroller;
        /// <summary>
        /// Runs from 0 (hidden) to 1 (fully shown); it is changed only in drawreconnectcontroller.
        /// </summary>
        public float connectcontrollerfade;
        public string disconnectedname = "";

        #endregion

        #region Initialization

        public PauseMenuScreen(NetworkSession networkSession)
            : base("Paused")
        {
            this.networkSession = networkSession;
            // Being a popup lets the game screen stay drawn beneath, which the partial fade in
            // Draw relies on.
            IsPopup = true;
            setmenuitems();
        }

        /// <summary>
        /// Builds the entries afresh.
        /// </summary>
        public virtual void setmenuitems()
        {
            // Clearing first means a repeat call rebuilds the entries rather than adding a second
            // set.
            MenuEntries.Clear();

            MenuEntry resumeGameMenuEntry = new MenuEntry(Resources.ResumeGame);
            // Resume reuses the menu's cancel handler, so choosing it does the same as backing
            // out.
            resumeGameMenuEntry.Selected += OnCancel;
            MenuEntries.Add(resumeGameMenuEntry);

            MenuEntry controlMenuEntry = new MenuEntry(Resources.control);
            controlMenuEntry.Selected += contolmentselected;
            MenuEntries.Add(controlMenuEntry);

            MenuEntry hudMenuEntry = new MenuEntry(Resources.hud);
            hudMenuEntry.Selected += hudmentselected;
            MenuEntries.Add(hudMenuEntry);

            // Checked only when the entries are built, so the buy entry stays until setmenuitems
            // runs again, even if the game is bought in the meantime.
            if (Guide.IsTrialMode)
            {
                MenuEntry buyGameMenuEntry = new MenuEntry(Resources.buygame);
                buyGameMenuEntry.Selected += buymeEntrySelected;
                MenuEntries.Add(buyGameMenuEntry);
            }

            if (networkSession == null)
            {
                MenuEntry quitGameMenuEntry = new MenuEntry(Resources.QuitGame);
                quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;
                MenuEntries.Add(quitGameMenuEntry);
            }
            else
            {
                MenuEntry leaveSessionMenuEntry = new MenuEntry(Resources.LeaveSession);
                leaveSessionMenuEntry.Selected += LeaveSessionMenuEntrySelected;
                MenuEntries.Add(leaveSessionMenuEntry);
            }
        }

        #endregion

        #region Handle Input

        public override void HandleInput(InputState input)
        {
            // Setting this on every pass, before the base handler runs, keeps the menu bound to
            // the pausing player.
            if (onlyrealplayer)
                ControllingPlayer = menupauser;
            base.HandleInput(input);
        }

        public virtual void contolmentselected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new controllscreen());
        }

        /// <summary>
        /// The HUD mover takes the place of the pause menu and brings it back when done.
        /// </summary>
        public virtual void hudmentselected(object sender, EventArgs e)
        {
            // The pause menu exits before the mover is added, so the two are never on the stack
            // together.
            ExitScreen();
            hudmoverscreen mover = new hudmoverscreen(networkSession);
            mover.pauser = menupauser;
            mover.gruntassult = gruntassult;
            ScreenManager.AddScreen(mover);
        }

        public void buymeEntrySelected(object sender, EventArgs e)
        {
            buymescreen.buy(ScreenManager, menupauser);
        }

        public virtual void QuitGameMenuEntrySelected(object sender, EventArgs e)
        {
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(Resources.ConfirmQuitGame);
            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmQuitMessageBox);
        }

        public virtual void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
            ScreenManager.loadmainmenu(true, null);
        }

        public virtual void LeaveSessionMenuEntrySelected(object sender, EventArgs e)
        {
            MessageBoxScreen confirmLeaveMessageBox = new MessageBoxScreen(Resources.ConfirmLeaveSession);
            confirmLeaveMessageBox.Accepted += ConfirmLeaveSessionMessageBoxAccepted;
            ScreenManager.AddScreen(confirmLeaveMessageBox);
        }

        void ConfirmLeaveSessionMessageBoxAccepted(object sender, EventArgs e)
        {
            // The session is quit through the component before it is disposed. Setting the field
            // to null afterwards stops this screen from reaching a disposed session.
            NetworkSessionComponent.quitSession(ScreenManager);
            networkSession.Dispose();
            networkSession = null;
            ScreenManager.loadmainmenu(true, null);
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Computed after base.Update on every frame, so the flag clears as soon as the pad
            // comes back.
            disconnectedcontroller = onlyrealplayer && !GamePad.GetState(menupauser).IsConnected;
            if (disconnectedcontroller)
            {
                SignedInGamer gamer = Gamer.SignedInGamers[menupauser];
                // With no profile signed in on that pad the name is empty, so the prompt reads
                // just " Reconnect Controller!".
                disconnectedname = gamer != null ? gamer.Gamertag : "";
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Darkens the game to two thirds of the transition alpha: at a full 255 the fade is
            // 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            base.Draw(gameTime);
            // Still drawn while the fade is above zero, so the prompt fades out after the pad
            // returns instead of vanishing.
            if (disconnectedcontroller || connectcontrollerfade > 0)
                drawreconnectcontroller(gameTime);
        }

        /// <summary>
        /// Asks for the pausing player's controller while it is unplugged, fading in and out.
        /// </summary>
        public virtual void drawreconnectcontroller(GameTime gameTime)
        {
            float step = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Rises by the elapsed seconds while the pad is unplugged and falls otherwise, clamped
            // to 0..1, so a full fade takes one second. At 60 frames a second that is about 0.0167
            // per frame.
            connectcontrollerfade = MathHelper.Clamp(connectcontrollerfade + (disconnectedcontroller ? step : -step), 0, 1);
            if (connectcontrollerfade <= 0)
                return;

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            string text = disconnectedname + " Reconnect Controller!";
            // Centres the text after the same 1.2 scale used to draw it.
            Vector2 position = new Vector2(viewport.Width, viewport.Height) / 2 - font.MeasureString(text) * 1.2f / 2;

            // Extra darkening follows the fade. At fade 1 it is (int)(255 × 2.3) = 586, then 586 /
            // 3 = 195; at fade 0.5 it is 97.
            ScreenManager.FadeBackBufferToBlack((int)(255 * connectcontrollerfade * 2.3f) / 3);
            spriteBatch.Begin();
            spriteBatch.DrawString(font, text, position + new Vector2(1, 1), Color.Black * connectcontrollerfade, 0, Vector2.Zero, 1.2f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, text, position, Color.White * connectcontrollerfade, 0, Vector2.Zero, 1.2f, SpriteEffects.None, 0);
            spriteBatch.End();
        }

        #endregion
    }
}
