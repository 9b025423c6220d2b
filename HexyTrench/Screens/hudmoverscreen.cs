/*
 * Lets the pausing player place the HUD live, then keep, drop or reset the change. The constructor
 * copies the current edge and overlap values for this screen kind into working fields and backups.
 * Each Update moves the working values from the pad, clamps them and pushes them into Program
 * through applyhud, so the game behind the popup already shows them. Draw marks the four corners
 * with circles and centres an instruction panel. The A, B and X handlers each act only once their
 * confirm box is accepted: saving serialises six floats to storage, quitting restores the backups,
 * and the default writes and applies fixed values.
 */
#region Using Statements
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// Moves the HUD in from the screen edges (and its overlap), opened from the pause menu. The
    /// pausing player's stick or DPad moves the four circles, the triggers change the overlap,
    /// and the game under it shows the HUD where it will be. A saves (through storage), B leaves
    /// without saving, X puts back the defaults; each asks first. Widescreen and normal screens
    /// keep their own values.
    /// </summary>
    public class hudmoverscreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Only handed on to the pause menu that reopenpause creates.
        /// </summary>
        public NetworkSession networksession;
        /// <summary>
        /// The constructor does not set this, so it keeps the enum default, PlayerIndex.One, unless
        /// assigned after construction; it is the only controller read for input and checked for
        /// disconnection.
        /// </summary>
        public PlayerIndex pauser;
        /// <summary>
        /// Only copied onto the reopened pause menu.
        /// </summary>
        public bool gruntassult;
        /// <summary>
        /// When true, the game is faded fully black, Resources.anytime replaces the overlap line
        /// and its value, and leaving adds no pause menu.
        /// </summary>
        public bool blackout;
        /// <summary>
        /// When true, the triggers do nothing, both overlap lines are hidden, and savedgame stores
        /// 80 and 72 as the overlaps.
        /// </summary>
        public bool hideoverlap;

        public ContentManager content;
        public Texture2D buttonATexture;
        public Texture2D buttonBTexture;
        public Texture2D buttonXTexture;
        public Texture2D iconbackgroundtexture;
        public Texture2D dottexture;
        public Texture2D tickboxtexture;

        /// <summary>
        /// Replaced in LoadContent by the viewport size; the clamps in Update and the mirrored
        /// circle positions depend on it.
        /// </summary>
        public float hudsizex = 1280;
        public float hudsizey = 720;
        public float hudxamount;
        public float hudyamount;
        public float hudoverlap;
        /// <summary>
        /// The values as they were when the screen opened; quit puts them back.
        /// </summary>
        public float backuphudoverlap;
        public float backuphudxamount;
        public float backuphudyamount;

        public bool disconnectedcontroller;
        /// <summary>
        /// Runs from 0 to 1 and is advanced in drawreconnectcontroller, not in Update.
        /// </summary>
        public float connectcontrollerfade;
        public string disconnectedname = "";

        /// <summary>
        /// Relative to the storage container; writehudsettings creates the folder when it is
        /// missing.
        /// </summary>
        const string settingsfilename = "gamesettings\\hudsettings.xml";

        #endregion

        #region Initialization

        public hudmoverscreen(NetworkSession networksession)
        {
            this.networksession = networksession;
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // The same Program.widescreen test picks the set in applyhud and restoredefault, so
            // one visit edits only one set.
            if (Program.widescreen)
            {
                backuphudxamount = Program.hudedgex;
                backuphudyamount = Program.hudedgey;
                backuphudoverlap = Program.hudoverlap;
            }
            else
            {
                backuphudxamount = Program.hudedgexnormal;
                backuphudyamount = Program.hudedgeynormal;
                backuphudoverlap = Program.hudoverlapnormal;
            }
            // The working values start equal to the backups, so leaving without moving anything
            // changes nothing.
            hudxamount = backuphudxamount;
            hudyamount = backuphudyamount;
            hudoverlap = backuphudoverlap;
        }

        public override void LoadContent()
        {
            if (content == null)
                content = ScreenManager.Game.Content;

            // At 1280 by 720, Update lets hudxamount reach at most 320 and hudyamount 180.
            hudsizex = ScreenManager.GraphicsDevice.Viewport.Width;
            hudsizey = ScreenManager.GraphicsDevice.Viewport.Height;

            buttonATexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonA");
            buttonBTexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonB");
            buttonXTexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonX");
            iconbackgroundtexture = content.Load<Texture2D>(ScreenManager.messageboxbackground);
            dottexture = content.Load<Texture2D>("textures\\huddot");
            tickboxtexture = content.Load<Texture2D>(ScreenManager.messageboxfill);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Nothing changes here. Each button only opens a confirm box whose Accepted handler does
        /// the work, and because these are separate ifs, two buttons pressed in one frame stack two
        /// boxes.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.IsMenuSelect(pauser))
            {
                MessageBoxScreen confirm = new MessageBoxScreen(Resources.saveandquit);
                confirm.Accepted += saveandquit;
                ScreenManager.AddScreen(confirm);
            }
            if (input.IsMenuCancel(pauser))
            {
                MessageBoxScreen confirm = new MessageBoxScreen(Resources.exitnosave);
                confirm.Accepted += quit;
                ScreenManager.AddScreen(confirm);
            }
            if (input.IsNewButtonPress(Buttons.X, pauser))
            {
                MessageBoxScreen confirm = new MessageBoxScreen(Resources.defaultsettings);
                confirm.Accepted += restoredefault;
                ScreenManager.AddScreen(confirm);
            }
        }

        /// <summary>
        /// Saves the HUD values, then goes back to the pause menu (or just closes when blacked out).
        /// </summary>
        public virtual void saveandquit(object sender, EventArgs e)
        {
            // savedgame reads Program, which applyhud has kept equal to the working values, so the
            // file holds what is shown; the other screen kind's values are written back unchanged.
            savedgame();
            ExitScreen();
            reopenpause();
        }

        /// <summary>
        /// Leaves without saving: the values from before are put back.
        /// </summary>
        public virtual void quit(object sender, EventArgs e)
        {
            // Update has been writing into Program every frame, so the backups must be reapplied
            // through applyhud to undo the edits.
            hudxamount = backuphudxamount;
            hudyamount = backuphudyamount;
            hudoverlap = backuphudoverlap;
            applyhud();
            ExitScreen();
            reopenpause();
        }

        /// <summary>
        /// The default layout: written as the saved settings and shown at once.
        /// </summary>
        public void restoredefault(object sender, EventArgs e)
        {
            // The file receives the defaults for both kinds, and the working values below get the
            // same numbers for the current kind. The screen stays open and the backups are
            // untouched, so a later B still restores the values from before the screen opened.
            createnewsavedgame();
            if (Program.widescreen)
            {
                hudxamount = 132;
                hudyamount = 74;
                hudoverlap = 80;
            }
            else
            {
                hudxamount = 103;
                hudyamount = 78;
                hudoverlap = 72;
            }
            applyhud();
        }

        void reopenpause()
        {
            // Under blackout the screen just closes.
            if (blackout)
                return;
            PauseMenuScreen pause = new PauseMenuScreen(networksession);
            pause.gruntassult = gruntassult;
            pause.menupauser = pauser;
            pause.onlyrealplayer = true;
            ScreenManager.AddScreen(pause);
        }

        /// <summary>
        /// Called every Update and after quit and restoredefault, so the game behind reflects
        /// changes on the same frame; it also sets Program.adjustinghud.
        /// </summary>
        void applyhud()
        {
            if (Program.widescreen)
            {
                Program.hudedgex = hudxamount;
                Program.hudedgey = hudyamount;
                Program.hudoverlap = hudoverlap;
            }
            else
            {
                Program.hudedgexnormal = hudxamount;
                Program.hudedgeynormal = hudyamount;
                Program.hudoverlapnormal = hudoverlap;
            }
            Program.adjustinghud = true;
        }

        #endregion

        #region Saving

        /// <summary>
        /// Writes the HUD values of both screen kinds into the player's storage.
        /// </summary>
        public virtual void savedgame()
        {
            // Six floats in a fixed order: widescreen x, y and overlap, then normal x, y and
            // overlap. createnewsavedgame uses the same order.
            writehudsettings(new float[] { Program.hudedgex, Program.hudedgey, hideoverlap ? 80 : Program.hudoverlap,
                Program.hudedgexnormal, Program.hudedgeynormal, hideoverlap ? 72 : Program.hudoverlapnormal });
        }

        /// <summary>
        /// Writes the default HUD values into the player's storage.
        /// </summary>
        public virtual void createnewsavedgame()
        {
            writehudsettings(new float[] { 132, 74, 80, 103, 78, 72 });
        }

        void writehudsettings(float[] values)
        {
            StorageContainer container = Program.OpenContainer(Program.currentgameinfostorage.singleplayerstorage, Program.titlename);
            if (!container.DirectoryExists("gamesettings"))
                container.CreateDirectory("gamesettings");
            // FileMode.Create replaces any earlier file, so nothing from a previous save remains
            // after the new array.
            Stream stream = container.OpenFile(settingsfilename, FileMode.Create);
            try
            {
                new XmlSerializer(typeof(float[])).Serialize(stream, values);
            }
            finally
            {
                // Runs even if serialising throws, so the stream is closed and the container
                // disposed before the exception propagates.
                stream.Close();
                container.Dispose();
            }
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The pad is read before the focus check so that disconnection is tracked even while a
            // confirm box is up. The shown name is the signed-in gamer's tag, or empty if there is
            // none.
            GamePadState pad = GamePad.GetState(pauser);
            disconnectedcontroller = !pad.IsConnected;
            if (disconnectedcontroller)
            {
                SignedInGamer gamer = Gamer.SignedInGamers[pauser];
                disconnectedname = gamer != null ? gamer.Gamertag : "";
            }
            // No movement while a confirm box has focus, the screen is inactive, or the controller
            // is unplugged.
            if (otherScreenHasFocus || !IsActive || disconnectedcontroller)
                return;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The full stick moves 120 pixels a second and the DPad a slower 30 for fine steps;
            // the two add together. Stick Y is negated because stick up is positive while screen Y
            // grows downward. Example: the full stick held right for half a second adds 60 to
            // hudxamount.
            Vector2 move = pad.ThumbSticks.Left * 120 * elapsed;
            move.Y = -move.Y;
            if (pad.DPad.Left == ButtonState.Pressed) move.X -= 30 * elapsed;
            if (pad.DPad.Right == ButtonState.Pressed) move.X += 30 * elapsed;
            if (pad.DPad.Up == ButtonState.Pressed) move.Y -= 30 * elapsed;
            if (pad.DPad.Down == ButtonState.Pressed) move.Y += 30 * elapsed;

            // Each edge distance stays between 0 and a quarter of the screen size.
            hudxamount = MathHelper.Clamp(hudxamount + move.X, 0, hudsizex / 4);
            hudyamount = MathHelper.Clamp(hudyamount + move.Y, 0, hudsizey / 4);
            // The right trigger grows the overlap and the left shrinks it, by up to 60 a second,
            // kept within 0 to 200.
            if (!hideoverlap)
                hudoverlap = MathHelper.Clamp(hudoverlap + (pad.Triggers.Right - pad.Triggers.Left) * 60 * elapsed, 0, 200);
            applyhud();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // Under a normal pause the game is dimmed only to a third, so the moved HUD stays
            // visible.
            ScreenManager.FadeBackBufferToBlack(blackout ? TransitionAlpha : TransitionAlpha / 3);

            // A circle in each corner, hudxamount and hudyamount in from the edges.
            spriteBatch.Begin();
            Vector2 origin = new Vector2(dottexture.Width / 2f, dottexture.Height / 2f);
            // Each circle is scaled to 32 pixels wide and centred on its point by origin.
            float dotscale = 32f / dottexture.Width;
            Color dotcolour = Color.White * (TransitionAlpha / 255f);
            spriteBatch.Draw(dottexture, new Vector2(hudxamount, hudyamount), null, dotcolour, 0, origin, dotscale, SpriteEffects.None, 0);
            // The corners mirror across the centre: with hudxamount 132 at 1280 wide, the circles
            // sit at x 132 and 1148.
            spriteBatch.Draw(dottexture, new Vector2(hudsizex - hudxamount, hudyamount), null, dotcolour, 0, origin, dotscale, SpriteEffects.None, 0);
            spriteBatch.Draw(dottexture, new Vector2(hudxamount, hudsizey - hudyamount), null, dotcolour, 0, origin, dotscale, SpriteEffects.None, 0);
            spriteBatch.Draw(dottexture, new Vector2(hudsizex - hudxamount, hudsizey - hudyamount), null, dotcolour, 0, origin, dotscale, SpriteEffects.None, 0);
            spriteBatch.End();

            drawinstrustions();

            // The warning keeps drawing after reconnection until its fade reaches 0.
            if (disconnectedcontroller || connectcontrollerfade > 0)
                drawreconnectcontroller(gameTime);
        }

        /// <summary>
        /// A panel in the middle: heading, how to move the circles, the values and the buttons.
        /// </summary>
        public virtual void drawinstrustions()
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            float alpha = TransitionAlpha / 255f;
            Vector2 shadow = new Vector2(1, 1);

            // Null entries drop a line from both measuring and drawing. scales matches lines by
            // index, so the two arrays must keep the same length and order.
            string[] lines =
            {
                Resources.hudstment,
                Resources.movecircles,
                "X= " + hudxamount.ToString("0") + "  Y= " + hudyamount.ToString("0"),
                hideoverlap ? null : (blackout ? Resources.anytime : Resources.hudoverlap),
                (hideoverlap || blackout) ? null : "HUD Overlap= " + hudoverlap.ToString("0"),
                "    Confirm,       Cancel,       Default",
            };
            float[] scales = { 1.2f, 0.8f, 0.8f, 0.8f, 0.8f, 0.7f };

            float height = 0, width = 0;
            for (int n = 0; n < lines.Length; n++)
            {
                if (lines[n] == null) continue;
                Vector2 size = font.MeasureString(lines[n]) * scales[n];
                height += size.Y + 10;
                width = Math.Max(width, size.X);
            }

            // The panel is the widest line plus 60 and the stacked heights plus 40, centred on the
            // screen.
            Rectangle panel = new Rectangle((int)(hudsizex / 2 - width / 2 - 30), (int)(hudsizey / 2 - height / 2 - 20), (int)width + 60, (int)height + 40);
            Rectangle inner = panel;
            inner.Inflate(-2, -2);

            spriteBatch.Begin();
            spriteBatch.Draw(iconbackgroundtexture, panel, new Color(Program.menucolour.ToVector3() * 0.8f) * alpha);
            spriteBatch.Draw(tickboxtexture, inner, new Color(Program.menucolour.ToVector3() * 0.3f) * alpha);

            float y = panel.Y + 20;
            for (int n = 0; n < lines.Length; n++)
            {
                if (lines[n] == null) continue;
                Vector2 size = font.MeasureString(lines[n]) * scales[n];
                Vector2 pos = new Vector2(hudsizex / 2 - size.X / 2, y);
                spriteBatch.DrawString(font, lines[n], pos + shadow, Color.Black * alpha, 0, Vector2.Zero, scales[n], SpriteEffects.None, 0);
                spriteBatch.DrawString(font, lines[n], pos, Color.White * alpha, 0, Vector2.Zero, scales[n], SpriteEffects.None, 0);
                if (n == lines.Length - 1)
                {
                    // The button icons sit in the gaps of the prompt line.
                    float iconscale = size.Y / buttonATexture.Height;
                    spriteBatch.Draw(buttonATexture, pos, null, Color.White * alpha, 0, Vector2.Zero, iconscale, SpriteEffects.None, 0);
                    // The leading spaces in the prompt leave room for the icons. Each next icon
                    // starts after the measured width of the previous word and its padding, at the
                    // line's scale.
                    pos.X += font.MeasureString("    Confirm,   ").X * scales[n];
                    spriteBatch.Draw(buttonBTexture, pos, null, Color.White * alpha, 0, Vector2.Zero, iconscale, SpriteEffects.None, 0);
                    pos.X += font.MeasureString("    Cancel,   ").X * scales[n];
                    spriteBatch.Draw(buttonXTexture, pos, null, Color.White * alpha, 0, Vector2.Zero, iconscale, SpriteEffects.None, 0);
                }
                y += size.Y + 10;
            }
            spriteBatch.End();
        }

        /// <summary>
        /// Asks for the pausing player's controller while it is unplugged, fading in and out.
        /// </summary>
        public virtual void drawreconnectcontroller(GameTime gameTime)
        {
            float step = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The fade rises while the controller is unplugged and falls after reconnection, at
            // one unit per second, so the warning fades in or out over one second.
            connectcontrollerfade = MathHelper.Clamp(connectcontrollerfade + (disconnectedcontroller ? step : -step), 0, 1);
            if (connectcontrollerfade <= 0)
                return;

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            string text = disconnectedname + " Reconnect Controller!";
            // The text is centred by its size at the 1.2 scale it is drawn with.
            Vector2 position = new Vector2(hudsizex, hudsizey) / 2 - font.MeasureString(text) * 1.2f / 2;

            ScreenManager.FadeBackBufferToBlack((int)(255 * connectcontrollerfade * 2.3f) / 3);
            spriteBatch.Begin();
            spriteBatch.DrawString(font, text, position + new Vector2(1, 1), Color.Black * connectcontrollerfade, 0, Vector2.Zero, 1.2f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, text, position, Color.White * connectcontrollerfade, 0, Vector2.Zero, 1.2f, SpriteEffects.None, 0);
            spriteBatch.End();
        }

        #endregion
    }
}
