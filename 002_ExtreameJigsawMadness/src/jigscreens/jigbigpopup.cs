/*
 * A popup message box with a large title above the message and a "Press A to Continue" prompt with
 * an A-button icon below it. Every element is tinted by TransitionAlpha, so the popup fades in and
 * out over 0.2 s.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using HexyTrench;

namespace ExtreameJigsawMadness.jigscreens
{
	public class jigbigpopup : MessageBoxScreen
	{
		public string tital;
		public jigbigpopup(string message, bool includeUsageText, string tital)
			: base(message, includeUsageText)
		{
			// basemessage keeps the text without the usage suffix, while message is what gets
			// measured and drawn.
			basemessage = message;
			if (includeUsageText)
			{
				this.message = message + Resources.MessageBoxUsage;
			}
			else
			{
				this.message = message;
			}
			this.tital = tital;
			showusagetext = includeUsageText;
			base.IsPopup = true;
			TransitionOnTime = TimeSpan.FromSeconds(0.2);
			TransitionOffTime = TimeSpan.FromSeconds(0.2);
		}
		public override void Draw(GameTime gameTime)
		{
			SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
			SpriteFont font = ScreenManager.Font;
			float textScale = 0.9f;
			// The back buffer darkens to two thirds of the transition alpha, so 255 gives 170.
			ScreenManager.FadeBackBufferToBlack((int)(base.TransitionAlpha * 2 / 3));
			Viewport viewport = ((DrawableGameComponent)ScreenManager).GraphicsDevice.Viewport;
			Vector2 screenSize = new Vector2((float)viewport.Width, (float)viewport.Height);
			Vector2 textSize = font.MeasureString(message) * textScale;
			Vector2 textPosition = (screenSize - textSize) / 2f;
			// The box pads the text by 42 on each side horizontally and 86 vertically, which
			// leaves room for the title and prompt. For example, 400×60 text on a 1280×720
			// viewport sits at (440,330) and gives the box (398,244,484,232).
			Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 42, (int)textPosition.Y - 86, (int)textSize.X + 84, (int)textSize.Y + 172);
			Color color = Program.menucolour;
			spriteBatch.Begin();
			// This shift comes after the box is built, so the message sits 5 pixels above the
			// box's centre.
			textPosition.Y -= 5f;
			spriteBatch.Draw(backgroundTexture, backgroundRectangle, color * (base.TransitionAlpha / 255f));
			Vector2 shadowOffset = new Vector2(2f, 2f);
			spriteBatch.DrawString(font, message, textPosition + shadowOffset, new Color(0, 0, 0) * (base.TransitionAlpha / 255f), 0f, Vector2.Zero, textScale, SpriteEffects.None, 0f);
			spriteBatch.DrawString(font, message, textPosition, new Color(255, 255, 255) * (base.TransitionAlpha / 255f), 0f, Vector2.Zero, textScale, SpriteEffects.None, 0f);
			// This centre uses the preferred back-buffer size rather than the viewport, so the
			// title and prompt line up with the box only when the two sizes match.
			Vector2 screenCentre = new Vector2(Program.graphics.PreferredBackBufferWidth / 2f, Program.graphics.PreferredBackBufferHeight / 2f);
			Vector2 linePosition = screenCentre;
			// The prompt's centre is placed textSize.Y/2 + 33 below the screen centre, inside the
			// box's lower padding.
			linePosition.Y += textSize.Y / 2f + 43f - 10f;
			string text = "Press A to Continue";
			float scale = 0.75f;
			Vector2 drawPosition = linePosition;
			drawPosition -= font.MeasureString(text) * scale / 2f;
			spriteBatch.DrawString(font, text, drawPosition + shadowOffset, new Color(0, 0, 0) * (base.TransitionAlpha / 255f), 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
			spriteBatch.DrawString(font, text, drawPosition, new Color(255, 255, 255) * (base.TransitionAlpha / 255f), 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
			// The icon sits 81 pixels right of the prompt's left edge, a fixed offset tied to this
			// text and its 0.75 scale.
			drawPosition.X += 81f;
			spriteBatch.Draw(buttonATexture, drawPosition, null, new Color(255, 255, 255) * (base.TransitionAlpha / 255f), 0f, new Vector2(0f, 0f), 0.45f, SpriteEffects.None, 0f);
			linePosition = screenCentre;
			scale = 1.2f;
			// The title is centred textSize.Y/2 + 43 above the screen centre, inside the upper
			// padding.
			linePosition.Y -= textSize.Y / 2f + 43f;
			text = tital;
			drawPosition = linePosition;
			drawPosition -= font.MeasureString(text) * scale / 2f;
			spriteBatch.DrawString(font, text, drawPosition + shadowOffset, new Color(0, 0, 0) * (base.TransitionAlpha / 255f), 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
			spriteBatch.DrawString(font, text, drawPosition, new Color(255, 255, 255) * (base.TransitionAlpha / 255f), 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
			spriteBatch.End();
		}
		public override void LoadContent()
		{
			// Both textures come from the game's shared content manager and are assigned to fields
			// that Draw uses.
			ContentManager content = ((GameComponent)ScreenManager).Game.Content;
			backgroundTexture = content.Load<Texture2D>("interface\\ingamecontrollsscreen");
			buttonATexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonA");
		}
	}
}
