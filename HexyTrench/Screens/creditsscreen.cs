/*
 * Shows credits as full-screen pictures, one per page, over a fully blackened screen. HandleInput
 * steps through the pages and closes the screen after the last one. maxpages and the credits array
 * are set separately by loadtextures, so Draw checks both before showing a picture.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// Credits: one picture per page. A or right goes on (past the last page closes), left goes
    /// back, B or Back closes.
    /// </summary>
    public class creditsscreen : GameScreen
    {
        public ContentManager content;
        /// <summary>
        /// Starts empty rather than null, so Draw's length check works before anything is loaded.
        /// </summary>
        public Texture2D[] credits = new Texture2D[0];
        /// <summary>
        /// The count shown in the label and used for paging; it can differ from credits.Length.
        /// </summary>
        public int maxpages;

        int currentpage;

        public creditsscreen()
        {
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = ScreenManager.Game.Content;
            loadtextures();
        }

        /// <summary>
        /// Sets maxpages and fills credits with that many pages.
        /// </summary>
        public virtual void loadtextures()
        {
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsNewButtonPress(Buttons.B) || input.IsNewButtonPress(Buttons.Back) || input.IsNewKeyPress(Keys.Escape))
            {
                ExitScreen();
                return;
            }
            if (input.IsNewButtonPress(Buttons.A) || input.IsNewButtonPress(Buttons.DPadRight) || input.IsNewButtonPress(Buttons.LeftThumbstickRight)
                || input.IsNewKeyPress(Keys.Right) || input.IsNewKeyPress(Keys.Enter))
            {
                currentpage++;
                if (currentpage >= maxpages)
                {
                    // Stays on the last page while the screen fades out, so the label never reads
                    // one page too far. With maxpages of 0 it stays at 0, and the first press
                    // closes the screen.
                    currentpage = Math.Max(maxpages - 1, 0);
                    ExitScreen();
                }
            }
            // Checked after the forward step in the same pass, and ignored on the first page.
            if ((input.IsNewButtonPress(Buttons.DPadLeft) || input.IsNewButtonPress(Buttons.LeftThumbstickLeft) || input.IsNewKeyPress(Keys.Left))
                && currentpage > 0)
            {
                currentpage--;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            float alpha = TransitionAlpha / 255f;

            // Unlike the other screens it blackens fully, hiding whatever lies beneath once the
            // transition is done.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha);
            spriteBatch.Begin();
            if (currentpage < maxpages && currentpage < credits.Length && credits[currentpage] != null)
                spriteBatch.Draw(credits[currentpage], new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White * alpha);

            // With maxpages of 0 the label reads "Page 1 of 0".
            string text = "Page " + (currentpage + 1) + " of " + maxpages + "    A: Next   B: Back";
            Vector2 position = new Vector2(viewport.Width / 2 - font.MeasureString(text).X * 0.6f / 2, viewport.Height - 80);
            spriteBatch.DrawString(font, text, position + new Vector2(2, 2), Color.Black * alpha, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, text, position, Color.White * alpha, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
            spriteBatch.End();
        }
    }
}
