/*
 * Shows the trial purchase screen: a drifting picture, the title and pulsing prompts. Any pad's
 * buy buttons open the marketplace through the static buy method, which the pause menu also calls.
 * Update drives two timers. totaltime animates the pulse and drift, and changepagetime gates the Y
 * exit until five seconds have passed. Update also closes the screen once the trial has ended.
 * When boottomainmenu is set, both leaving and buying go to the main menu, and leavinggame keeps
 * the screen opaque while it does.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// The trial's buy screen. Any button opens the marketplace for the player who pressed it.
    /// After five seconds Y leaves: out of the game to the main menu when boottomainmenu is set,
    /// otherwise back to the screen beneath. Once the game is bought the screen closes.
    /// </summary>
    public class buymescreen : GameScreen
    {
        public ContentManager content;
        public Texture2D buymetexture1;
        public Texture2D buttonYTexture;
        public bool boottomainmenu;
        /// <summary>
        /// Only switches the first prompt to the demo-over wording.
        /// </summary>
        public bool demoscreen;
        /// <summary>
        /// Keeps Draw at full opacity during the transition off, so the game beneath is not shown
        /// while the main menu loads.
        /// </summary>
        public bool leavinggame;
        public bool moveyacross = true;
        public float fadeamount;
        /// <summary>
        /// Seconds since the screen was created; it is public, so it can be preset to shorten or
        /// skip the five-second wait.
        /// </summary>
        public float changepagetime;

        float totaltime;

        /// <summary>
        /// Y is left out on purpose: it is reserved for leaving and does nothing during the first
        /// five seconds.
        /// </summary>
        static readonly Buttons[] buybuttons = { Buttons.A, Buttons.B, Buttons.X, Buttons.Start, Buttons.Back,
            Buttons.LeftShoulder, Buttons.RightShoulder };

        public buymescreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = ScreenManager.Game.Content;
            buttonYTexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonY");
            loadtextures();
        }

        public virtual void loadtextures()
        {
        }

        public virtual string gettitalname()
        {
            return Program.titlename;
        }

        public virtual string getexit()
        {
            if (boottomainmenu)
                return "Main Menu";
            return "Exit";
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            totaltime += elapsed;
            changepagetime += elapsed;
            // Pulses between 0.2 and 1.0 with a period of 2π/3, about 2.1 seconds.
            fadeamount = 0.6f + 0.4f * (float)Math.Sin(totaltime * 3);

            // The IsExiting check stops the exit from firing again on every frame while the screen
            // fades out after a purchase.
            if (!Guide.IsTrialMode && !IsExiting)
            {
                if (boottomainmenu)
                    ScreenManager.loadmainmenu(false, null);
                else
                    ExitScreen();
            }
        }

        public override void HandleInput(InputState input)
        {
            if (changepagetime > 5f && (input.IsNewButtonPress(Buttons.Y) || input.IsNewKeyPress(Keys.Escape)))
            {
                if (boottomainmenu)
                {
                    leavinggame = true;
                    ScreenManager.loadmainmenu(false, null);
                }
                else
                {
                    ExitScreen();
                }
                return;
            }
            // Pads are checked in order One to Four. Only the first new press is acted on, and the
            // marketplace opens for that pad.
            for (int i = 0; i < 4; i++)
            {
                foreach (Buttons button in buybuttons)
                {
                    if (input.IsNewButtonPress(button, (PlayerIndex)i))
                    {
                        buy(ScreenManager, (PlayerIndex)i);
                        return;
                    }
                }
            }
            // The keyboard has no owning pad, so it buys for player one.
            if (input.IsNewKeyPress(Keys.Enter))
                buy(ScreenManager, PlayerIndex.One);
        }

        /// <summary>
        /// Opens the marketplace for the player's profile, or the sign-in when the pad has none.
        /// </summary>
        internal static void buy(ScreenManager screenManager, PlayerIndex player)
        {
            // Returns while the Guide is already up, so repeated presses do not try to open it
            // again.
            if (Guide.IsVisible)
                return;
            if (Gamer.SignedInGamers[player] == null)
            {
                // Asks for one profile without requiring an online one. The player has to press
                // again after signing in.
                Guide.ShowSignIn(1, false);
                return;
            }
            try
            {
                Guide.ShowMarketplace(player);
            }
            catch (GamerPrivilegeException)
            {
                MessageBoxScreen nomarketplace = new MessageBoxScreen(Resources.nomarketplace, false);
                nomarketplace.showbuttions = false;
                screenManager.AddScreen(nomarketplace);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            float alpha = TransitionAlpha / 255f;
            if (ScreenState == ScreenState.TransitionOff && leavinggame)
                alpha = 1;
            Color loadingcolor = Color.White * alpha;

            ScreenManager.FadeBackBufferToBlack((int)(alpha * 255));
            spriteBatch.Begin();
            if (buymetexture1 != null)
            {
                // The picture is stretched 40 pixels past each side, spanning -40 to width+40. The
                // offset of at most ±40 then always keeps 0..width covered. One swing of the sine
                // takes 2π/0.3, about 21 seconds.
                Rectangle picture = new Rectangle(0, 0, viewport.Width, viewport.Height);
                if (moveyacross)
                {
                    // The picture drifts slowly from side to side.
                    picture.Inflate(40, 0);
                    picture.X += (int)(Math.Sin(totaltime * 0.3f) * 40);
                }
                spriteBatch.Draw(buymetexture1, picture, loadingcolor);
            }

            string title = "Buy " + gettitalname();
            // Centred at the 1.2 scale it is drawn at, 60 pixels from the top, with a 3-pixel
            // shadow.
            Vector2 titlepos = new Vector2(viewport.Width / 2 - font.MeasureString(title).X * 1.2f / 2, 60);
            spriteBatch.DrawString(font, title, titlepos + new Vector2(3, 3), Color.Black * alpha, 0, Vector2.Zero, 1.2f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, title, titlepos, Color.White * alpha, 0, Vector2.Zero, 1.2f, SpriteEffects.None, 0);

            drawmessage(spriteBatch, new Vector2(viewport.Width / 2, viewport.Height - 160), loadingcolor);
            spriteBatch.End();
        }

        /// <summary>
        /// The prompts: buy with any button, and after five seconds Y to leave.
        /// </summary>
        public virtual void drawmessage(SpriteBatch spriteBatch, Vector2 position, Color loadingcolor)
        {
            SpriteFont font = ScreenManager.Font;
            Vector2 shadow = new Vector2(1, 1);
            // Color.White * alpha scales A too, so this recovers the transition alpha from the
            // colour passed in.
            float alpha = loadingcolor.A / 255f;
            string message = demoscreen ? "The demo is over. Press any button to buy" : "Press any button to buy";

            Vector2 messagepos = position - new Vector2(font.MeasureString(message).X / 2, 0);
            spriteBatch.DrawString(font, message, messagepos + shadow, Color.Black * (fadeamount * alpha));
            spriteBatch.DrawString(font, message, messagepos, Color.White * (fadeamount * alpha));

            if (changepagetime > 5f)
            {
                // The spaces leave a gap that the Y button icon fills.
                message = "Press     to " + getexit();
                messagepos = position + new Vector2(-font.MeasureString(message).X / 2, 45);
                spriteBatch.DrawString(font, message, messagepos + shadow, Color.Black * alpha);
                spriteBatch.DrawString(font, message, messagepos, Color.White * alpha);
                // The icon starts where "Press " ends, 4 pixels lower, and is scaled to 0.8 of the
                // font's line height.
                Vector2 iconpos = messagepos + new Vector2(font.MeasureString("Press ").X, 4);
                spriteBatch.Draw(buttonYTexture, iconpos, null, loadingcolor, 0, Vector2.Zero,
                    font.LineSpacing * 0.8f / buttonYTexture.Height, SpriteEffects.None, 0);
            }
        }
    }
}
