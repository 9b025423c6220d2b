/*
 * Draws a popup while an asynchronous network operation runs. It fades the screens beneath, draws
 * two nested framed boxes at the centre of the back buffer, spins the eight-ball texture, and
 * draws the busy message and a smaller reading-data line, each with a drop shadow. LoadContent
 * must run before Draw, because Draw uses the three textures it loads. Every draw colour is scaled
 * by TransitionAlpha / 255, so the whole popup fades in and out with the screen transition.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using HexyTrench;
#endregion

namespace NormalMappingEffect.screens
{
    /// <summary>
    /// Popup shown while a network operation is in progress, drawn in the pool menu style.
    /// </summary>
    public class poolNetworkBusyScreen : NetworkBusyScreen
    {
        /// <summary>
        /// The async result goes to the base constructor and is also stored in the field here; the
        /// short transition times make the popup appear and leave quickly.
        /// </summary>
        public poolNetworkBusyScreen(IAsyncResult asyncResult)
            : base(asyncResult)
        {
            this.asyncResult = asyncResult;
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.1);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack((int)(TransitionAlpha * 2.3f / 3f));
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            string message = Resources.NetworkBusy;

            // Center the message text and spinning ball in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // The ball texture is treated as square, because its width is used for both axes.
            Vector2 catSize = new Vector2(catTexture.Width);
            // The block being centred is as wide as the wider of the text and the ball, and as
            // tall as the text plus the ball plus 70 pixels of spacing.
            textSize.X = Math.Max(textSize.X, catSize.X);
            textSize.Y += catSize.Y + 70;
            Vector2 textPosition = (viewportSize - textSize) / 2;

            spriteBatch.Begin();
            // The boxes are centred on half of the preferred back-buffer size, while the text and
            // ball are centred on the viewport.
            Vector2 centre = new Vector2(Program.graphics.PreferredBackBufferWidth / 2,
                                         Program.graphics.PreferredBackBufferHeight / 2);
            // The larger box is drawn first and the smaller one over it, which gives two nested
            // frames.
            drawbox(spriteBatch, centre, new Vector2(0.5566406f, 0.45898438f));
            drawbox(spriteBatch, centre, new Vector2(0.48828125f, 0.36132812f));

            // Spin the loading ball.
            catRotation += (float)gameTime.ElapsedGameTime.TotalSeconds * 3;
            // The ball sits centred horizontally at the bottom of the block and is then raised 55
            // pixels.
            Vector2 catPosition = new Vector2(textPosition.X + textSize.X / 2,
                                              textPosition.Y + textSize.Y - catSize.Y / 2);
            catPosition.Y -= 55;
            // The origin is half the ball size, so the texture spins around its own centre.
            spriteBatch.Draw(catTexture, catPosition, null, Color.White * (TransitionAlpha / 255f), catRotation, catSize / 2, 1f, SpriteEffects.None, 0f);

            // The message is drawn 20 pixels above the top of the centred block.
            textPosition.Y -= 20;
            Color textcolour = Color.White * (TransitionAlpha / 255f);
            Vector2 shadowoffset = new Vector2(2, 2);
            spriteBatch.DrawString(font, message, textPosition + shadowoffset, Color.Black * (TransitionAlpha / 255f));
            spriteBatch.DrawString(font, message, textPosition, textcolour);

            // The reading-data line is placed 210 pixels lower and 73 pixels further left, and is
            // drawn at half scale.
            textPosition.Y += 210;
            textPosition.X -= 73;
            // This shadow colour is built from the transition alpha itself, unlike the shadow
            // above, which scales Color.Black.
            spriteBatch.DrawString(font, Resources.readingdata, textPosition + shadowoffset, new Color(0, 0, 0, (int)TransitionAlpha), 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
            spriteBatch.DrawString(font, Resources.readingdata, textPosition, textcolour, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
            spriteBatch.End();
        }

        /// <summary>
        /// Draws one framed box (gradient border under a tinted background) centred on the screen.
        /// </summary>
        void drawbox(SpriteBatch spriteBatch, Vector2 centre, Vector2 scale)
        {
            // The gradient is centred and scaled 0.001 larger than the background, so a thin rim
            // of it shows as a border around the background drawn next.
            spriteBatch.Draw(gradientTexture, centre, null, Program.menucolour * (TransitionAlpha / 255f), 0f,
                new Vector2(gradientTexture.Width / 2f, gradientTexture.Height / 2f),
                scale + new Vector2(0.001f, 0.001f), SpriteEffects.None, 0f);
            // The background uses the menu colour at 40% brightness with full alpha, and is then
            // faded by the transition.
            spriteBatch.Draw(backgroundTexture, centre, null,
                new Color(new Vector4(Program.menucolour.ToVector3() * 0.4f, 1f)) * (TransitionAlpha / 255f), 0f,
                new Vector2(backgroundTexture.Width / 2f, backgroundTexture.Height / 2f),
                scale, SpriteEffects.None, 0f);
        }

        public override void LoadContent()
        {
            // The textures come from the game's shared content manager.
            ContentManager content = ScreenManager.Game.Content;
            gradientTexture = content.Load<Texture2D>("poolinterface\\poolmenuboxbackgroundoutside");
            catTexture = content.Load<Texture2D>("poolinterface\\loadingscreen8ball");
            backgroundTexture = content.Load<Texture2D>("poolinterface\\poolmenuboxbackground");
        }
    }
}
