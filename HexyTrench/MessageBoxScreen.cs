#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// A popup message box screen, used to display "are you sure?" confirmation messages and
    /// notices. A accepts, B cancels; the box closes itself unless told otherwise.
    /// </summary>
    public class MessageBoxScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// The text drawn, with the usage lines when they are shown.
        /// </summary>
        public string message;

        /// <summary>
        /// The text without the usage lines.
        /// </summary>
        public string basemessage;

        public Texture2D backgroundTexture;
        public Texture2D gradientTexture;
        public Texture2D buttonATexture;
        public Texture2D buttonBTexture;

        /// <summary>
        /// When set, the A and B icons are drawn beside the usage lines.
        /// </summary>
        public bool showusagetext;

        /// <summary>
        /// When set (and the usage lines are off), the A and B icons are drawn under the text.
        /// </summary>
        public bool showbuttions = true;

        /// <summary>
        /// Whether accepting or cancelling also closes the box.
        /// </summary>
        public bool closeonexcepted = true;
        public bool coloseoncancle = true;

        /// <summary>
        /// Height of the message without the usage lines, where the button icons start.
        /// </summary>
        public float messageyofset;

        #endregion

        #region Events

        List<EventHandler<PlayerIndexEventArgs>> acceptedhandlers = new List<EventHandler<PlayerIndexEventArgs>>();
        List<EventHandler<PlayerIndexEventArgs>> cancelledhandlers = new List<EventHandler<PlayerIndexEventArgs>>();

        /// <summary>
        /// Raised when A is pressed. The handlers are kept in a list, so handlers made as
        /// EventHandler&lt;EventArgs&gt; and as EventHandler&lt;PlayerIndexEventArgs&gt; can
        /// both listen to one box.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted
        {
            add { acceptedhandlers.Add(value); }
            remove { acceptedhandlers.Remove(value); }
        }

        /// <summary>
        /// Raised when B is pressed.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled
        {
            add { cancelledhandlers.Add(value); }
            remove { cancelledhandlers.Remove(value); }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor automatically includes the standard "A=ok, B=cancel" usage text.
        /// </summary>
        public MessageBoxScreen(string message)
            : this(message, true)
        {
        }

        public MessageBoxScreen(string message, bool includeUsageText)
        {
            basemessage = message;
            if (includeUsageText)
                this.message = message + Resources.MessageBoxUsage;
            else
                this.message = message;
            showusagetext = includeUsageText;

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        /// <summary>
        /// Loads the message-box art the screen manager names, and the A and B button icons.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            backgroundTexture = content.Load<Texture2D>(ScreenManager.messageboxbackground);
            gradientTexture = content.Load<Texture2D>(ScreenManager.messageboxfill);
            buttonATexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonA");
            buttonBTexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonB");
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                foreach (EventHandler<PlayerIndexEventArgs> handler in acceptedhandlers.ToArray())
                    handler(this, new PlayerIndexEventArgs(playerIndex));

                if (closeonexcepted)
                    ExitScreen();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                foreach (EventHandler<PlayerIndexEventArgs> handler in cancelledhandlers.ToArray())
                    handler(this, new PlayerIndexEventArgs(playerIndex));

                if (coloseoncancle)
                    ExitScreen();
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Darkens the screens beneath, then draws the framed message with its button icons.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The frame is a little larger than the text; the fill sits one pixel inside it.
            const int hPad = 32;
            const int vPad = 16;
            int buttonsrow = (showbuttions && !showusagetext) ? 48 : 0;

            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                          (int)textPosition.Y - vPad,
                                                          (int)textSize.X + hPad * 2,
                                                          (int)textSize.Y + vPad * 2 + buttonsrow);
            Rectangle fillRectangle = new Rectangle(backgroundRectangle.X + 1, backgroundRectangle.Y + 1,
                                                    backgroundRectangle.Width - 2, backgroundRectangle.Height - 2);

            float fade = TransitionAlpha / 255f;

            spriteBatch.Begin();

            spriteBatch.Draw(backgroundTexture, backgroundRectangle, Program.menucolour * fade);
            spriteBatch.Draw(gradientTexture, fillRectangle, new Color(Program.menucolour.ToVector3() * 0.4f) * fade);

            spriteBatch.DrawString(font, message, textPosition + new Vector2(2, 2), Color.Black * fade);
            spriteBatch.DrawString(font, message, textPosition, Color.White * fade);

            Vector2 buttonpos = textPosition;
            if (showusagetext)
            {
                // One icon at the start of each usage line.
                messageyofset = font.MeasureString(basemessage).Y;
                buttonpos.Y += messageyofset + 6;
                buttonpos.X -= 7;
                spriteBatch.Draw(buttonATexture, buttonpos, null, Color.White * fade, 0, Vector2.Zero, .41f, SpriteEffects.None, 0);
                buttonpos.Y += font.LineSpacing;
                spriteBatch.Draw(buttonBTexture, buttonpos, null, Color.White * fade, 0, Vector2.Zero, .41f, SpriteEffects.None, 0);
            }
            else if (showbuttions)
            {
                // A and B side by side below the text.
                buttonpos.Y += textSize.Y + 4;
                buttonpos.X += textSize.X / 2 - 50;
                spriteBatch.Draw(buttonATexture, buttonpos, null, Color.White * fade, 0, Vector2.Zero, .41f, SpriteEffects.None, 0);
                buttonpos.X += 60;
                spriteBatch.Draw(buttonBTexture, buttonpos, null, Color.White * fade, 0, Vector2.Zero, .41f, SpriteEffects.None, 0);
            }

            spriteBatch.End();
        }

        #endregion
    }
}
