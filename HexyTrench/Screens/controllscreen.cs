/*
 * Shows help over the game: a background, numbered instruction pages and a tip line. Both virtual
 * loaders run from LoadContent; as shown, they set no pages and an empty tip. HandleInput turns
 * pages with wrap-around and closes the screen. Draw scales the current page to fit above the page
 * label and tip.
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
    /// Help screen over the game: a background, the pages of instructions (left and right turn
    /// the page) and a tip. B, Back or Start closes it.
    /// </summary>
    public class controllscreen : GameScreen
    {
        public ContentManager content;
        public Texture2D backgroundtexture;
        public Texture2D instructiontexture;
        public Texture2D instructiontexture2;
        public Texture2D instructiontextureadvanced;
        public string tip = "";
        /// <summary>
        /// Zero disables paging; HandleInput and Draw both check it before using it.
        /// </summary>
        public int numberofpages;

        public int currentpage;

        public controllscreen()
        {
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = ScreenManager.Game.Content;
            loadtextuires();
            getnewtip();
        }

        /// <summary>
        /// Loads the background and the page textures, and sets numberofpages to match.
        /// </summary>
        public virtual void loadtextuires()
        {
            backgroundtexture = content.Load<Texture2D>("textures\\hexyloadingscreen");
            numberofpages = 0;
        }

        public virtual void getnewtip()
        {
            tip = "";
        }

        /// <summary>
        /// Every page from 2 upward shows the advanced texture.
        /// </summary>
        Texture2D pagetexture(int page)
        {
            if (page == 0) return instructiontexture;
            if (page == 1) return instructiontexture2;
            return instructiontextureadvanced;
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsNewButtonPress(Buttons.B) || input.IsNewButtonPress(Buttons.Back) || input.IsNewButtonPress(Buttons.Start)
                || input.IsNewKeyPress(Keys.Escape) || (numberofpages == 0 && input.IsNewButtonPress(Buttons.A)))
            {
                ExitScreen();
                return;
            }
            // Also prevents the modulo by zero below.
            if (numberofpages == 0)
                return;
            if (input.IsNewButtonPress(Buttons.DPadRight) || input.IsNewButtonPress(Buttons.LeftThumbstickRight)
                || input.IsNewButtonPress(Buttons.A) || input.IsNewKeyPress(Keys.Right))
            {
                // Wraps around: with 3 pages, page 2 goes on to 0.
                currentpage = (currentpage + 1) % numberofpages;
            }
            if (input.IsNewButtonPress(Buttons.DPadLeft) || input.IsNewButtonPress(Buttons.LeftThumbstickLeft)
                || input.IsNewKeyPress(Keys.Left))
            {
                // Adding numberofpages first keeps the value non-negative: from page 0 of 3 this
                // gives (0 + 3 - 1) % 3 = 2.
                currentpage = (currentpage + numberofpages - 1) % numberofpages;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            float alpha = TransitionAlpha / 255f;
            Vector2 shadow = new Vector2(2, 2);

            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            spriteBatch.Begin();
            if (backgroundtexture != null)
                spriteBatch.Draw(backgroundtexture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White * alpha);

            if (numberofpages > 0)
            {
                Texture2D page = pagetexture(currentpage);
                if (page != null)
                {
                    // Fits the page within a margin of 160 pixels across and 260 down. At 1280×720
                    // a 1024×512 page gets min(1120/1024, 460/512) = 0.898, or about 920×460.
                    float scale = Math.Min((viewport.Width - 160f) / page.Width, (viewport.Height - 260f) / page.Height);
                    // Centres it horizontally and in the height less 100, which leaves room for
                    // the label and tip. In the example that is (180, 80).
                    Vector2 position = new Vector2(viewport.Width - page.Width * scale, viewport.Height - page.Height * scale - 100) / 2;
                    spriteBatch.Draw(page, position, null, Color.White * alpha, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                }
                string pagetext = "Page " + (currentpage + 1) + " of " + numberofpages + "    Left/Right: Page   B: Back";
                Vector2 pagepos = new Vector2(viewport.Width / 2 - font.MeasureString(pagetext).X * 0.6f / 2, viewport.Height - 150);
                spriteBatch.DrawString(font, pagetext, pagepos + shadow, Color.Black * alpha, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, pagetext, pagepos, Color.White * alpha, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
            }

            if (!string.IsNullOrEmpty(tip))
            {
                Vector2 tippos = new Vector2(viewport.Width / 2 - font.MeasureString(tip).X * 0.65f / 2, viewport.Height - 105);
                spriteBatch.DrawString(font, tip, tippos + shadow, Color.Black * alpha, 0, Vector2.Zero, 0.65f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, tip, tippos, Color.White * alpha, 0, Vector2.Zero, 0.65f, SpriteEffects.None, 0);
            }
            spriteBatch.End();
        }
    }
}
