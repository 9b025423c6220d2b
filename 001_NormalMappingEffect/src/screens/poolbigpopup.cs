/*
 * Shows a modal message box with a title, a centred body message and a "Press A to Continue"
 * prompt with the A button image. The constructor stores the text, adding the usage text resource
 * when asked, and sets the screen up as a popup with 0.2 second transitions. LoadContent loads the
 * three textures that Draw uses. Draw dims what lies behind, sizes the box around the measured
 * message, and places the title above and the prompt below the screen centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NormalMappingEffect;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace NormalMappingEffect.screens
{
    public class poolbigpopup : HexyTrench.MessageBoxScreen
    {
        public string tital;

        /// <summary>
        /// message holds the text that is drawn; basemessage holds it without the usage suffix.
        /// </summary>
        public poolbigpopup(string message, bool includeUsageText, string tital): base(message, includeUsageText)
        {
            this.basemessage = message;
            if (includeUsageText)
            {
                this.message = message + HexyTrench.Resources.MessageBoxUsage;
            }
            else
            {
                this.message = message;
            }
            this.tital = tital;
            this.showusagetext = includeUsageText;
            base.IsPopup = true;
            base.TransitionOnTime = System.TimeSpan.FromSeconds(0.2);
            base.TransitionOffTime = System.TimeSpan.FromSeconds(0.2);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            SpriteFont font = this.ScreenManager.Font;
            float messagescale = 0.9f;
            // Darkens what lies behind by 80% of the current transition alpha, so the backdrop
            // fades with the popup.
            this.ScreenManager.FadeBackBufferToBlack((int)((float)base.TransitionAlpha * 0.8f));
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportsize = new Vector2((float)viewport.Width, (float)viewport.Height);
            Vector2 messagesize = font.MeasureString(this.message) * messagescale;
            Vector2 messageposition = (viewportsize - messagesize) / 2f;
            // Pads the message by 42 pixels at each side and 86 above and below, with the gradient
            // inset 2 pixels. Example: a 400x100 message on a 1280x720 viewport sits at (440,310),
            // giving a background of (398,224,484,272) and a gradient of (400,226,480,268).
            Rectangle rectangle = new Rectangle((int)messageposition.X - 42 + 2, (int)messageposition.Y - 86 + 2, (int)messagesize.X + 84 - 4, (int)messagesize.Y + 172 - 4);
            Rectangle destinationRectangle = new Rectangle((int)messageposition.X - 42, (int)messageposition.Y - 86, (int)messagesize.X + 84, (int)messagesize.Y + 172);
            Color color = new Color((int)Color.Green.R, (int)Color.Green.G, (int)Color.Green.B, (int)base.TransitionAlpha);
            color = HexyTrench.Program.menucolour;
            spriteBatch.Begin();
            // Applied after both rectangles are built, so the text sits 5 pixels above the box's
            // centre.
            messageposition.Y = messageposition.Y - 5f;
            spriteBatch.Draw(this.backgroundTexture, destinationRectangle, color);
            spriteBatch.Draw(this.gradientTexture, rectangle, new Color(color.ToVector3() * 0.3f));
            Vector2 shadowoffset = new Vector2(2f, 2f);
            spriteBatch.DrawString(font, this.message, messageposition + shadowoffset, new Color(0, 0, 0, (int)base.TransitionAlpha), 0f, Vector2.Zero, messagescale, SpriteEffects.None, 0f);
            spriteBatch.DrawString(font, this.message, messageposition, new Color(255, 255, 255, (int)base.TransitionAlpha), 0f, Vector2.Zero, messagescale, SpriteEffects.None, 0f);
            Vector2 lineposition = messageposition;
            // The title and prompt are centred on the preferred back buffer size, whereas the box
            // uses the viewport.
            Vector2 screencentre = new Vector2(HexyTrench.Program.graphics.PreferredBackBufferWidth / 2f, HexyTrench.Program.graphics.PreferredBackBufferHeight / 2f);
            lineposition = screencentre;
            // Puts the prompt's centre 33 pixels below the bottom edge of a message centred on the
            // screen.
            lineposition.Y += messagesize.Y / 2f + 43f - 10f;
            string text = "Press A to Continue";
            float textscale = 0.75f;
            Vector2 textposition = lineposition;
            // Subtracting half the scaled size centres the prompt on lineposition instead of using it
            // as the top-left corner.
            textposition -= font.MeasureString(text) * textscale / 2f;
            spriteBatch.DrawString(font, text, textposition + shadowoffset, new Color(0, 0, 0, (int)base.TransitionAlpha), 0f, Vector2.Zero, textscale, SpriteEffects.None, 0f);
            spriteBatch.DrawString(font, text, textposition, new Color(255, 255, 255, (int)base.TransitionAlpha), 0f, Vector2.Zero, textscale, SpriteEffects.None, 0f);
            // The A button image goes 78 pixels right of and 3 below the prompt's top-left corner,
            // scaled to 0.4.
            textposition.X += 78f;
            textposition.Y += 3f;
            spriteBatch.Draw(this.buttonATexture, textposition, null, new Color(255, 255, 255, (int)base.TransitionAlpha), 0f, new Vector2(0f, 0f), 0.4f, SpriteEffects.None, 0f);
            lineposition = screencentre;
            textscale = 1.2f;
            // The title's centre sits 43 pixels above the top edge of a message centred on the
            // screen, drawn larger at 1.2.
            lineposition.Y -= messagesize.Y / 2f + 43f;
            text = tital;
            textposition = lineposition;
            textposition -= font.MeasureString(text) * textscale / 2f;
            spriteBatch.DrawString(font, text, textposition + shadowoffset, new Color(0, 0, 0, (int)base.TransitionAlpha), 0f, Vector2.Zero, textscale, SpriteEffects.None, 0f);
            spriteBatch.DrawString(font, text, textposition, new Color(255, 255, 255, (int)base.TransitionAlpha), 0f, Vector2.Zero, textscale, SpriteEffects.None, 0f);
            spriteBatch.End();
        }
        public override void LoadContent()
        {
            ContentManager content = base.ScreenManager.Game.Content;
            this.gradientTexture = content.Load<Texture2D>(this.ScreenManager.messageboxfill);
            this.backgroundTexture = content.Load<Texture2D>(this.ScreenManager.messageboxbackground);
            // The A button path is fixed here, while the fill and background names come from the
            // screen manager.
            this.buttonATexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonA");
        }
    }
}
