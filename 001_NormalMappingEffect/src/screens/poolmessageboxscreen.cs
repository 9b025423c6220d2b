/*
 * Draws a message box in the pool menu style. It darkens the screens beneath, centres the message
 * in the viewport, and draws two nested frames around it. It then draws the message with a drop
 * shadow, followed by A and B button icons. Where the icons go depends on two inherited flags: a
 * vertical stack under the base message when usage text is shown, or a side-by-side row when only
 * buttons are shown. The hexygrunt field shifts the stacked icons upward. Every colour is scaled
 * by TransitionAlpha / 255, so the box fades with the screen transition.
 */
#region using

using HexyTrench;
using NormalMappingEffect.screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using ExtreameJigsawMadness.jigscreens;

#endregion
namespace NormalMappingEffect.screens
{
    public class poolmessageboxscreen : MessageBoxScreen
    {
        /// <summary>
        /// When true, the stacked A icon is raised 15 pixels and the B icon 30 pixels, because the
        /// second 15-pixel raise adds to the first.
        /// </summary>
        public bool hexygrunt = false;
        public poolmessageboxscreen(string message)
            : base(message)
        {
        }
        public poolmessageboxscreen(string message, bool includeUsageText)
            : base(message, includeUsageText)
        {
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
         
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack((int)(TransitionAlpha * 2.3f / 3f));
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

            // Center the message text in the viewport.
            Vector2 textSize = font.MeasureString(message);
            // This places the text so that its rectangle is centred in the viewport.
            Vector2 textPosition = (viewportSize - textSize) / 2;

            Color messagecolour;
            // The background includes a border somewhat larger than the text itself.
            {
                // This is the outer frame's padding. For a 200x40 message at (540, 340), the outer
                // rectangle is (478, 284) with size 324x152.
                int hPad = 62;
                int vPad = 56;

                Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                              (int)textPosition.Y - vPad,
                                                              (int)textSize.X + hPad * 2,
                                                              (int)textSize.Y + vPad * 2);

                // This second rectangle is inset by 1 pixel on every side, so the menu-coloured
                // background shows as a 1-pixel border around the darker gradient fill.
                Rectangle backgroundRectangle2 = new Rectangle((int)textPosition.X - hPad + 1,
                                                     (int)textPosition.Y - vPad + 1,
                                                           (int)textSize.X + hPad * 2 - 2,
                                                              (int)textSize.Y + vPad * 2 - 2);

                messagecolour = Program.menucolour * (TransitionAlpha / 255f);

                // One Begin covers both frames, the text and the icons, and the single End comes
                // at the end of the method.
                spriteBatch.Begin();
                spriteBatch.Draw(backgroundTexture, backgroundRectangle, messagecolour);
                // The fill uses the menu colour at 40% brightness, so it reads darker than the
                // border.
                spriteBatch.Draw(gradientTexture, backgroundRectangle2, new Color(Program.menucolour.ToVector3() * 0.4f) * (TransitionAlpha / 255f));
           
            }
            {
                // This smaller frame, with 32 and 26 pixels of padding, is drawn over the outer
                // one, which gives two nested borders around the text.
                int hPad = 32;
                int vPad = 26;
                Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                              (int)textPosition.Y - vPad,
                                                              (int)textSize.X + hPad * 2,
                                                              (int)textSize.Y + vPad * 2);

                Rectangle backgroundRectangle2 = new Rectangle((int)textPosition.X - hPad + 1,
                                                     (int)textPosition.Y - vPad + 1,
                                                           (int)textSize.X + hPad * 2 - 2,
                                                              (int)textSize.Y + vPad * 2 - 2);

                messagecolour = Program.menucolour * (TransitionAlpha / 255f);
                spriteBatch.Draw(backgroundTexture, backgroundRectangle, messagecolour);
                spriteBatch.Draw(gradientTexture, backgroundRectangle2, new Color(Program.menucolour.ToVector3() * 0.4f) * (TransitionAlpha / 255f));
            }



            //darker shadow
            Vector2 shadowoffset = new Vector2(2, 2);

            spriteBatch.DrawString(font, message, textPosition + shadowoffset, Color.Black * (TransitionAlpha / 255f));

            spriteBatch.DrawString(font, message, textPosition, Color.White * (TransitionAlpha / 255f));
            Vector2 buttonpos;
            buttonpos = textPosition;
            // With usage text, the icons are stacked under the base message at 0.41 scale and 44
            // pixels apart, offset 6 down and 7 left.
            if (showusagetext == true)
            {
                // The offset measures basemessage rather than the full message, and the measured
                // height is kept in the messageyofset field.
                messageyofset = base.ScreenManager.Font.MeasureString(basemessage).Y;
                buttonpos.Y += messageyofset;
                buttonpos.Y += 6;
                buttonpos.X -= 7;
                if (hexygrunt == true)
                {
                    buttonpos.Y -= 15;
                }
                spriteBatch.Draw(buttonATexture, buttonpos, null, Color.White * (TransitionAlpha / 255f), 0f, new Vector2(0f, 0f), .41f, SpriteEffects.None, 0f);
                buttonpos.Y += 44;

                if (hexygrunt == true)
                {
                    buttonpos.Y -= 15;
                }

                spriteBatch.Draw(buttonBTexture, buttonpos, null, Color.White * (TransitionAlpha / 255f), 0f, new Vector2(0f, 0f), .41f, SpriteEffects.None, 0f);
            }
            else
            {
                // Without usage text, icons appear only when showbuttions is set. They sit side by
                // side at 0.45 scale, starting 110 pixels right and 4 down from the text origin,
                // 160 pixels apart. If neither flag is set, no icons are drawn.
                if (showbuttions == true)
                {
                    buttonpos.Y += 4;
                    buttonpos.X += 110;
                    spriteBatch.Draw(buttonATexture, buttonpos, null, Color.White * (TransitionAlpha / 255f), 0f, new Vector2(0f, 0f), .45f, SpriteEffects.None, 0f);
                    buttonpos.X += 160;
                    spriteBatch.Draw(buttonBTexture, buttonpos, null, Color.White * (TransitionAlpha / 255f), 0f, new Vector2(0f, 0f), .45f, SpriteEffects.None, 0f);

                }
            }
            spriteBatch.End();
        }
    }
}
