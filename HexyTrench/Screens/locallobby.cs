/*
 * Lets up to five controllers on one machine pick teams before a game. controllerslots holds
 * exactly one true entry per controller. HandleInput moves that entry with movecontroller, using
 * nextfreecolumn and freeslot so each team column takes at most one controller, while readytoplay
 * records who has said ready. Y checks joinedplayers and alljoinedready and opens a confirm box;
 * accepting it runs assignplayerteamscoloures, which writes control methods and colours into
 * Program.currentgameinfostorage. Update drives the pulse, the tip timer and the B delay, and Draw
 * is built from virtual pieces that derived lobbies can replace.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// Lobby for players on one machine. Every controller has a row and sits in one column:
    /// column 0 holds the controllers that are not playing, the other columns are the teams, each
    /// drawn in its team colour. Controller 0 is the keyboard, 1 to 4 are the game pads One to
    /// Four. A joins a team (then A again says ready), left and right change team, B steps back
    /// (and from column 0 leaves to the main menu), X signs in, Y asks whether everyone is ready
    /// and the right trigger shows the help.
    /// </summary>
    public class locallobby : GameScreen
    {
        #region Fields

        public NetworkSession networkSession;
        public ContentManager content;
        /// <summary>
        /// The ScreenManager's shared batch, taken in LoadContent. Some draw methods call Begin and
        /// End themselves, while others run inside the batch that Draw opens.
        /// </summary>
        public SpriteBatch spriteBatch;

        public Texture2D textboxtexture;
        public Texture2D tickboxtexture;
        public Texture2D buttonATexture;
        public Texture2D buttonBTexture;
        public Texture2D buttonXTexture;
        public Texture2D buttonYTexture;
        public Texture2D righttriggerTexture;
        public Texture2D keyboardtexture;
        public Texture2D keyboardtexturegreen;
        public Texture2D controllertexture;
        public Texture2D controllertexturegreen;
        public Texture2D controllertexturedisconnected;

        /// <summary>
        /// Drawn as the heading by drawtitle.
        /// </summary>
        public string titalstring = "Lobby";
        public string title = "";
        public string tip = "";
        /// <summary>
        /// Tints the background, the panel, column 0 and the tip box.
        /// </summary>
        public Color myscreencoloure = Color.SkyBlue;
        public Color menutitlecolor = Color.White;

        public float hudsizex = 1280;
        public float hudsizey = 720;
        /// <summary>
        /// Recomputed every Update; it stays between 0.7 and 1.0.
        /// </summary>
        public float linepulseamount = 1;
        /// <summary>
        /// Seconds with focus since the last reset. B in column 0 only leaves once this passes 0.3.
        /// </summary>
        public float bbuttontimer;

        /// <summary>
        /// Number of columns, including column 0; at 5 there are four teams.
        /// </summary>
        public int numberofslots;
        /// <summary>
        /// Set by assignplayerteamscoloures and copied into the game info.
        /// </summary>
        public int numberofrealplayer;

        /// <summary>
        /// [column, controller]: true where the controller sits.
        /// </summary>
        public bool[,] controllerslots;

        /// <summary>
        /// Per controller (0 keyboard, 1-4 pads).
        /// </summary>
        public bool[] readytoplay = new bool[5];

        /// <summary>
        /// Counts to 10 seconds, then asks for a new tip.
        /// </summary>
        float tiptime;
        float pulsetime;

        #endregion

        #region Initialization

        public locallobby(NetworkSession networkSession)
        {
            this.networkSession = networkSession;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            // This is a virtual call in the constructor, so an override runs before any derived
            // constructor body.
            setdefaultvalues();
        }

        /// <summary>
        /// A column for the controllers that are not playing and one per team colour; everyone
        /// starts out of the game.
        /// </summary>
        public virtual void setdefaultvalues()
        {
            // From here on, every controller's row has exactly one true column: all start in
            // column 0, and movecontroller always sets exactly one.
            numberofslots = 5;
            controllerslots = new bool[numberofslots, 5];
            for (int j = 0; j < 5; j++)
                controllerslots[0, j] = true;
        }

        public override void LoadContent()
        {
            if (content == null)
                content = ScreenManager.Game.Content;
            spriteBatch = ScreenManager.SpriteBatch;

            textboxtexture = content.Load<Texture2D>("textures\\newiconbackground");
            tickboxtexture = content.Load<Texture2D>("textures\\newtickbox");
            buttonATexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonA");
            buttonBTexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonB");
            buttonXTexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonX");
            buttonYTexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonY");
            righttriggerTexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerRightTrigger");
            keyboardtexture = content.Load<Texture2D>("textures\\coolhud\\keyboardtexture");
            keyboardtexturegreen = content.Load<Texture2D>("textures\\coolhud\\keyboardtexturegreen");
            controllertexture = content.Load<Texture2D>("textures\\coolhud\\controllertexture");
            controllertexturegreen = content.Load<Texture2D>("textures\\coolhud\\controllertexturegreen");
            controllertexturedisconnected = content.Load<Texture2D>("textures\\coolhud\\controllertexturedisconnected");

            hudsizex = ScreenManager.GraphicsDevice.Viewport.Width;
            hudsizey = ScreenManager.GraphicsDevice.Viewport.Height;
            // Empty unless getnewtip is overridden, which hides the tip box.
            tip = getnewtip();
        }

        #endregion

        #region Handle Input

        public override void HandleInput(InputState input)
        {
            // Controllers are handled in order 0 to 4. Help, Y and leaving return at once, so
            // later controllers' presses in that frame are not read.
            for (int i = 0; i < 5; i++)
            {
                bool a, b, x, y, left, right, help;
                if (i == 0)
                {
                    // The keyboard maps Enter or Space to A, Escape or Backspace to B, the Y key
                    // to Y, the arrow keys to left and right, and F1 to help; it has no sign-in,
                    // so x is false.
                    a = input.IsNewKeyPress(Keys.Enter) || input.IsNewKeyPress(Keys.Space);
                    b = input.IsNewKeyPress(Keys.Escape) || input.IsNewKeyPress(Keys.Back);
                    x = false;
                    y = input.IsNewKeyPress(Keys.Y);
                    left = input.IsNewKeyPress(Keys.Left);
                    right = input.IsNewKeyPress(Keys.Right);
                    help = input.IsNewKeyPress(Keys.F1);
                }
                else
                {
                    // Controller i reads pad i minus one, so controller 1 is PlayerIndex.One.
                    PlayerIndex pad = (PlayerIndex)(i - 1);
                    if (!input.CurrentGamePadStates[i - 1].IsConnected)
                    {
                        // An unplugged pad leaves its team.
                        movecontroller(i, 0);
                        // This runs every frame the pad stays unplugged. Moving to column 0 also
                        // clears its ready flag, and the rest of its input is skipped.
                        continue;
                    }
                    a = input.IsNewButtonPress(Buttons.A, pad);
                    b = input.IsNewButtonPress(Buttons.B, pad);
                    x = input.IsNewButtonPress(Buttons.X, pad);
                    y = input.IsNewButtonPress(Buttons.Y, pad);
                    left = input.IsNewButtonPress(Buttons.DPadLeft, pad) || input.IsNewButtonPress(Buttons.LeftThumbstickLeft, pad);
                    right = input.IsNewButtonPress(Buttons.DPadRight, pad) || input.IsNewButtonPress(Buttons.LeftThumbstickRight, pad);
                    help = input.IsNewButtonPress(Buttons.RightTrigger, pad);

                    // X, or A from a pad with no signed-in gamer, opens the sign-in guide with
                    // four panes, not online-only, unless the guide is already showing. The press
                    // goes no further, so an unsigned pad cannot join from column 0.
                    if (x || (a && Gamer.SignedInGamers[pad] == null))
                    {
                        if (!Guide.IsVisible)
                            Guide.ShowSignIn(4, false);
                        continue;
                    }
                }

                // Falls back to 0 if no column is set.
                int column = currentcolumn(i);

                if (help)
                {
                    showhelpscreen();
                    return;
                }
                if (y)
                {
                    // alljoinedready is true when nobody has joined, so joinedplayers guards the
                    // empty lobby.
                    if (joinedplayers() > 0 && alljoinedready())
                        everyoneready();
                    else
                        warnthatvalidplayerneeded();
                    return;
                }
                if (a)
                {
                    // From column 0, A takes the first empty team from column 1 on; if all four
                    // are taken, the press does nothing. Example: with teams 1 and 2 taken,
                    // nextfreecolumn(0, 1) returns 3.
                    if (column == 0)
                    {
                        int free = nextfreecolumn(0, 1);
                        if (free > 0)
                            movecontroller(i, free);
                    }
                    else
                    {
                        // In a team, A marks the controller ready, which blocks changing team
                        // until B clears it.
                        readytoplay[i] = true;
                    }
                }
                else if (b)
                {
                    // B undoes one step at a time: ready becomes not ready, a team becomes column
                    // 0, and column 0 goes back to the main menu.
                    if (readytoplay[i])
                    {
                        readytoplay[i] = false;
                    }
                    else if (column != 0)
                    {
                        movecontroller(i, 0);
                    }
                    else if (bbuttontimer > 0.3f)
                    {
                        // The delay means a B arriving within 0.3 seconds of a box closing, which
                        // resets the timer, does not leave the lobby.
                        backtomainmenu();
                        return;
                    }
                }
                else if ((left || right) && column != 0 && !readytoplay[i])
                {
                    // Left searches down and right searches up, wrapping among the team columns
                    // and skipping taken ones; a ready controller never gets here.
                    int free = nextfreecolumn(column, left ? -1 : 1);
                    if (free > 0)
                        movecontroller(i, free);
                }
            }
        }

        int currentcolumn(int controller)
        {
            for (int k = 0; k < numberofslots; k++)
                if (controllerslots[k, controller])
                    return k;
            return 0;
        }

        /// <summary>
        /// Clears the controller's flag in every column except the target. Only moving to column 0
        /// clears the ready flag.
        /// </summary>
        void movecontroller(int controller, int column)
        {
            for (int k = 0; k < numberofslots; k++)
                controllerslots[k, controller] = (k == column);
            if (column == 0)
                readytoplay[controller] = false;
        }

        /// <summary>
        /// The next team column from start in the given direction that has room, or -1.
        /// </summary>
        int nextfreecolumn(int start, int direction)
        {
            // Tries at most numberofslots minus one columns. Past the last column it wraps to 1,
            // and below 1 it wraps to the last, so column 0 is never returned. Example with 5
            // slots, start 2 and direction -1: it tries 1, then 4, then 3, then 2, which is start
            // and is skipped.
            int column = start;
            for (int n = 1; n < numberofslots; n++)
            {
                column += direction;
                if (column >= numberofslots) column = 1;
                if (column < 1) column = numberofslots - 1;
                if (column != start && freeslot(column))
                    return column;
            }
            return -1;
        }

        int joinedplayers()
        {
            int count = 0;
            // Counts true flags in the team columns only; column 0 is skipped.
            for (int k = 1; k < numberofslots; k++)
                for (int i = 0; i < 5; i++)
                    if (controllerslots[k, i]) count++;
            return count;
        }

        bool alljoinedready()
        {
            for (int k = 1; k < numberofslots; k++)
                for (int i = 0; i < 5; i++)
                    if (controllerslots[k, i] && !readytoplay[i]) return false;
            return true;
        }

        /// <summary>
        /// Whether a controller can move into the column: every team colour takes one player.
        /// </summary>
        public virtual bool freeslot(int myslot)
        {
            // Column 0 has no limit; a team column is free only when no controller sits in it.
            if (myslot == 0) return true;
            for (int i = 0; i < 5; i++)
                if (controllerslots[myslot, i]) return false;
            return true;
        }

        public virtual void warnthatvalidplayerneeded()
        {
            MessageBoxScreen warning = new MessageBoxScreen("Join a team with A and press A again when ready.");
            // Both answers reset the ready flags through ConfirmreadyBoxcancled.
            warning.Accepted += ConfirmreadyBoxcancled;
            warning.Cancelled += ConfirmreadyBoxcancled;
            ScreenManager.AddScreen(warning);
        }

        public virtual void everyoneready()
        {
            MessageBoxScreen confirmready = new MessageBoxScreen(Resources.Everyoneready);
            confirmready.Accepted += ConfirmreadyBoxAccepted;
            confirmready.Cancelled += ConfirmreadyBoxcancled;
            ScreenManager.AddScreen(confirmready);
        }

        /// <summary>
        /// Everyone is ready: the teams go into the game info. Subclasses start their game here.
        /// </summary>
        public virtual void ConfirmreadyBoxAccepted(object sender, EventArgs e)
        {
            // The base version only fills the game info and does not leave the lobby.
            assignplayerteamscoloures();
        }

        /// <summary>
        /// Not ready after all: everyone has to say ready again.
        /// </summary>
        public void ConfirmreadyBoxcancled(object sender, EventArgs e)
        {
            // Clears every ready flag, including for controllers in column 0, and restarts the B
            // delay.
            for (int i = 0; i < readytoplay.Length; i++)
                readytoplay[i] = false;
            bbuttontimer = 0;
        }

        public virtual void showhelpscreen()
        {
            MessageBoxScreen help = new MessageBoxScreen("A: join a team, then A again when ready.\nLeft/Right: change team.  B: leave.\nY: start when everyone is ready.", false);
            help.Accepted += helpover;
            help.Cancelled += helpover;
            ScreenManager.AddScreen(help);
        }

        /// <summary>
        /// The help has been read: like the main menu's help, this is saved at once.
        /// </summary>
        public void helpover(object sender, EventArgs e)
        {
            bbuttontimer = 0;
            // The flag is set and saved only once, and only when game info with single-player
            // storage exists to save into.
            if (!Program.showedhelp && Program.currentgameinfostorage != null && Program.currentgameinfostorage.singleplayerstorage != null)
            {
                Program.showedhelp = true;
                finsishedtutorialforcedsave();
            }
        }

        /// <summary>
        /// Records that the help was shown; the games that keep settings write them here.
        /// </summary>
        public virtual void finsishedtutorialforcedsave()
        {
        }

        public virtual void backtomainmenu()
        {
            ScreenManager.loadmainmenu(false, null);
        }

        /// <summary>
        /// Writes the players in the team columns into the game info: their control method
        /// (0 keyboard and mouse, 1-4 pad) and their team colour, in column order.
        /// </summary>
        public virtual void assignplayerteamscoloures()
        {
            // Creates the game info if there is none, then replaces its player lists.
            if (Program.currentgameinfostorage == null)
                Program.currentgameinfostorage = new gameinfostorage();
            gameinfostorage info = Program.currentgameinfostorage;

            // New four-entry arrays each time, so only the first numberofrealplayer entries are
            // filled; the rest keep 0 and the default colour.
            info.controlmethods = new int[4];
            info.coloures = new Color[4];
            numberofrealplayer = 0;
            // Players are numbered by team column first, then by controller. Example: pad Two in
            // column 1 and the keyboard in column 2 give player 0 control method 2 with
            // playercoloures[0], and player 1 control method 0 with playercoloures[1].
            for (int k = 1; k < numberofslots; k++)
            {
                for (int i = 0; i < 5; i++)
                {
                    // The limit of 4 keeps writes inside the four-entry arrays.
                    if (controllerslots[k, i] && numberofrealplayer < 4)
                    {
                        info.controlmethods[numberofrealplayer] = i;
                        // The colour index wraps modulo the table length if there are more team
                        // columns than colours.
                        info.coloures[numberofrealplayer] = Program.playercoloures[(k - 1) % Program.playercoloures.Length];
                        numberofrealplayer++;
                    }
                }
            }
            info.numberofrealplayer = numberofrealplayer;
        }

        public virtual string getnewtip()
        {
            return "";
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            pulsetime += elapsed;
            // Swings between 0.7 and 1.0, one cycle about every 2.1 seconds.
            linepulseamount = 0.85f + 0.15f * (float)Math.Sin(pulsetime * 3);

            // Only counts while no other screen has focus, so time spent in a message box does not
            // count toward the B delay.
            if (!otherScreenHasFocus)
                bbuttontimer += elapsed;

            tiptime += elapsed;
            // Every ten seconds, tiptime restarts and a new tip is fetched.
            if (tiptime > 10)
            {
                tiptime = 0;
                tip = getnewtip();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // drawbackground and drawcurrentmaps open their own batches. Title, tip and prompts
            // share the batch below, so they must not call Begin themselves; drawbloom runs last,
            // over everything.
            drawbackground();
            drawcurrentmaps();

            spriteBatch.Begin();
            drawtitle();
            drawtip();
            drawbuttompropmts();
            spriteBatch.End();

            drawbloom(gameTime);
        }

        public virtual void drawbackground()
        {
            spriteBatch.Begin();
            spriteBatch.Draw(textboxtexture, new Rectangle(0, 0, (int)hudsizex, (int)hudsizey),
                new Color(myscreencoloure.ToVector3() * 0.25f) * (TransitionAlpha / 255f));
            spriteBatch.End();
        }

        void drawtitle()
        {
            SpriteFont font = ScreenManager.Font;
            // The square eases the slide: 0 at TransitionPosition 0 and 1 at 1. The title rises by
            // up to 100 pixels.
            float ease = (float)Math.Pow(TransitionPosition, 2);
            Vector2 pos = new Vector2(hudsizex / 2 - font.MeasureString(titalstring).X * 1.2f / 2, Program.widescreen ? 50 : 70);
            pos.Y -= ease * 100;
            spriteBatch.DrawString(font, titalstring, pos + new Vector2(3, 3), Color.Black * (TransitionAlpha / 255f), 0, Vector2.Zero, 1.2f, 0, 0);
            spriteBatch.DrawString(font, titalstring, pos, menutitlecolor * (TransitionAlpha / 255f), 0, Vector2.Zero, 1.2f, 0, 0);
        }

        public virtual void drawtip()
        {
            if (string.IsNullOrEmpty(tip)) return;
            SpriteFont font = ScreenManager.Font;
            float scale = 0.65f;
            Vector2 size = font.MeasureString(tip) * scale;
            Vector2 pos = new Vector2(hudsizex / 2 - size.X / 2, hudsizey - 175);
            float ease = (float)Math.Pow(TransitionPosition, 2);
            // The tip slides down by up to 300 pixels as the screen transitions.
            pos.Y += ease * 300;

            // The box extends 17 pixels past the text on each side and 4 above and below; the
            // inner rectangle is 1 pixel smaller all round.
            Rectangle outer = new Rectangle((int)pos.X - 17, (int)pos.Y - 4, (int)size.X + 34, (int)size.Y + 8);
            Rectangle inner = new Rectangle(outer.X + 1, outer.Y + 1, outer.Width - 2, outer.Height - 2);
            Vector4 back = myscreencoloure.ToVector4() * linepulseamount * 0.7f;
            spriteBatch.Draw(textboxtexture, outer, new Color(back) * (TransitionAlpha / 255f));
            spriteBatch.Draw(tickboxtexture, inner, new Color(back * 0.5f) * (TransitionAlpha / 255f));
            spriteBatch.DrawString(font, tip, pos + new Vector2(1, 1), Color.Black * (TransitionAlpha / 255f), 0, Vector2.Zero, scale, 0, 0);
            spriteBatch.DrawString(font, tip, pos, Color.White * (TransitionAlpha / 255f), 0, Vector2.Zero, scale, 0, 0);
        }

        public virtual void drawbuttompropmts()
        {
            SpriteFont font = ScreenManager.Font;
            string[] words = { ":Join/Ready", ":Back", ":Sign in", ":Everyone Ready", ":Help" };
            Texture2D[] icons = { buttonATexture, buttonBTexture, buttonXTexture, buttonYTexture, righttriggerTexture };
            float scale = 0.7f;
            float iconwidth = 34;
            float width = 0;
            // Each entry takes a 34-pixel icon slot, its scaled text and a 20-pixel gap; the total
            // centres the row.
            foreach (string word in words)
                width += iconwidth + font.MeasureString(word).X * scale + 20;

            Vector2 pos = new Vector2(hudsizex / 2 - width / 2, hudsizey - 110);
            float ease = (float)Math.Pow(TransitionPosition, 2);
            // While transitioning on, the row slides in from the left; otherwise it slides out to
            // the right, scaled by ease.
            pos.X += (ScreenState == ScreenState.TransitionOn ? -556 : 1012) * ease;

            for (int n = 0; n < words.Length; n++)
            {
                // Icons are scaled to 28 pixels tall; Max avoids dividing by a zero height.
                float iconscale = 28f / Math.Max(icons[n].Height, 1);
                spriteBatch.Draw(icons[n], pos, null, Color.White * (TransitionAlpha / 255f), 0, Vector2.Zero, iconscale, 0, 0);
                pos.X += iconwidth;
                spriteBatch.DrawString(font, words[n], pos + new Vector2(2, 2), Color.Black * (TransitionAlpha / 255f), 0, Vector2.Zero, scale, 0, 0);
                spriteBatch.DrawString(font, words[n], pos, Color.White * (TransitionAlpha / 255f), 0, Vector2.Zero, scale, 0, 0);
                pos.X += font.MeasureString(words[n]).X * scale + 20;
            }
        }

        /// <summary>
        /// The columns, each with a row per controller.
        /// </summary>
        public virtual void drawcurrentmaps()
        {
            float alpha = TransitionAlpha / 255f;
            float ease = (float)Math.Pow(TransitionPosition, 2);
            float columnwidth = 126.48f;
            float gap = 8.16f;
            float rowheight = 60;
            // With five columns: 126.48 times 5, plus 40, plus 8.16 times 5, gives 713.2 wide, and
            // 5 times 60 plus 70 gives 370 tall; at 1280 wide the panel starts at x 283.4.
            float width = columnwidth * numberofslots + 40 + gap * numberofslots;
            float height = rowheight * 5 + 70;
            float offset = hudsizex / 2f - width / 2;
            float starty = Program.widescreen ? 130 : 150;
            offset += (ScreenState == ScreenState.TransitionOn ? -556 : 1012) * ease;

            spriteBatch.Begin();
            spriteBatch.Draw(textboxtexture, new Rectangle((int)offset, (int)starty, (int)width, (int)height),
                new Color(myscreencoloure.ToVector3() * 0.8f * linepulseamount) * alpha);
            spriteBatch.Draw(tickboxtexture, new Rectangle((int)offset + 2, (int)starty + 2, (int)width - 4, (int)height - 4),
                new Color(myscreencoloure.ToVector3() * 0.4f) * alpha);

            float x = offset + 20;
            for (int k = 0; k < numberofslots; k++)
            {
                float y = starty + 40;
                // Column 0 gets a dim tint of the screen colour; team k gets playercoloures[k -
                // 1], wrapping like assignplayerteamscoloures.
                Color columncolour = k == 0
                    ? new Color(myscreencoloure.ToVector3() * 0.3f)
                    : Program.playercoloures[(k - 1) % Program.playercoloures.Length];
                spriteBatch.Draw(textboxtexture, new Rectangle((int)x, (int)y - 10, (int)columnwidth, (int)(rowheight * 5 + 20)), columncolour * alpha);

                if (k > 0)
                    drawteamtext(k, new Vector2(x + columnwidth / 2, y - 32));

                for (int i = 0; i < 5; i++)
                {
                    if (controllerslots[k, i])
                    {
                        Texture2D icon;
                        // The keyboard always counts as present. A pad shows green when ready and
                        // plain when not, but the disconnected icon whenever it is unplugged or
                        // has no signed-in gamer, whatever its ready flag.
                        if (i == 0)
                            icon = readytoplay[0] ? keyboardtexturegreen : keyboardtexture;
                        else if (GamePad.GetState((PlayerIndex)(i - 1)).IsConnected && Gamer.SignedInGamers[(PlayerIndex)(i - 1)] != null)
                            icon = readytoplay[i] ? controllertexturegreen : controllertexture;
                        else
                            icon = controllertexturedisconnected;

                        // Fits the icon inside the cell margins while keeping its aspect ratio: a
                        // 128 by 64 icon gets min(116.48 / 128, 54 / 64), which is 0.84.
                        float iconscale = Math.Min((columnwidth - 10) / icon.Width, (rowheight - 6) / icon.Height);
                        Vector2 iconpos = new Vector2(x + columnwidth / 2 - icon.Width * iconscale / 2, y);
                        spriteBatch.Draw(icon, iconpos, null, Color.White * alpha, 0, Vector2.Zero, iconscale, 0, 0);
                    }
                    // Each controller keeps its row in every column.
                    y += rowheight;
                }
                x += columnwidth + gap;
            }
            spriteBatch.End();
        }

        /// <summary>
        /// The name over a team column; called inside drawcurrentmaps' sprite batch.
        /// </summary>
        public virtual void drawteamtext(int team, Vector2 pos)
        {
            SpriteFont font = ScreenManager.Font;
            string teamname = "Team " + team;
            // Centred using the text width at the 0.8 scale it is drawn with.
            pos.X -= font.MeasureString(teamname).X * 0.8f / 2;
            spriteBatch.DrawString(font, teamname, pos + new Vector2(2, 2), Color.Black * (TransitionAlpha / 255f), 0, Vector2.Zero, 0.8f, 0, 0);
            spriteBatch.DrawString(font, teamname, pos, Color.LightGray * (TransitionAlpha / 255f), 0, Vector2.Zero, 0.8f, 0, 0);
        }

        /// <summary>
        /// Drawn over the finished lobby; nothing by default.
        /// </summary>
        public virtual void drawbloom(GameTime gameTime)
        {
        }

        #endregion
    }
}
