/*
 * Shows the Grunt Assault high-score tables from a gruntassultsavefile as a popup message box:
 * page 0 lists ten single-player rows and every other page shows the two, three and four player
 * records. HandleInput only flips pages or closes the screen when it stands alone, and passes
 * everything else to the base message box, which raises Accepted or Cancelled for the end-of-game
 * A and B choices. Draw builds a panel, a heading, an optional page counter, the rows or records,
 * and then a footer whose wording depends on partofgruntassult. The drawtext and drawcentred
 * helpers draw every string with a black one-pixel shadow.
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
    /// The high-score tables of a gruntassultsavefile: page 0 is the single-player top ten, page 1
    /// the two, three and four player records. A new score (highlightscore) pulses: on page 0
    /// highlightslot is its row, on page 1 the number of players. On its own, left and right turn
    /// the page and any other button closes it; at the end of a game (partofgruntassult) A is a
    /// rematch (Accepted) and B quits (Cancelled).
    /// </summary>
    public class philssuperhighscorescreen : MessageBoxScreen
    {
        #region Fields

        /// <summary>
        /// When null, Draw shows "No scores yet" instead of either page.
        /// </summary>
        public gruntassultsavefile currentsavedgame;
        public string currentadvice = "HighScores";
        public string tip = "";
        public int currentpage;
        /// <summary>
        /// Index of the last page, not a count: pages run from 0 to maxpages, and the counter shows
        /// maxpages + 1.
        /// </summary>
        public int maxpages = 1;
        public bool highlightscore;
        /// <summary>
        /// Compared with the row index i on page 0 and with n + 2 on page 1, so on page 1 it must
        /// be 2, 3 or 4 to match a record.
        /// </summary>
        public int highlightslot;
        /// <summary>
        /// When set, paging, closing with other buttons, the backdrop fade and the page counter are
        /// all skipped, and the footer shows A/B icons.
        /// </summary>
        public bool partofgruntassult;

        public Texture2D textboxtexture;
        public Texture2D tickboxtexture;

        #endregion

        #region Initialization

        public philssuperhighscorescreen(string message)
            : base(message, false)
        {
            // The screen beneath stays in view; Draw darkens it only when the screen is not part
            // of a game.
            IsPopup = true;
        }

        public override void LoadContent()
        {
            // buttonATexture and buttonBTexture are fields this class does not declare; they are
            // loaded here because the end-of-game footer in Draw reads them.
            base.LoadContent();
            ContentManager content = ScreenManager.Game.Content;
            textboxtexture = content.Load<Texture2D>("textures\\newiconbackground");
            tickboxtexture = content.Load<Texture2D>("textures\\newtickbox");
            buttonATexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonA");
            buttonBTexture = content.Load<Texture2D>("textures\\controllerbuttons\\xboxControllerButtonB");
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// A and B are left out because the base HandleInput turns them into Accepted and
        /// Cancelled.
        /// </summary>
        static readonly Buttons[] closebuttons = { Buttons.X, Buttons.Y, Buttons.Start, Buttons.Back,
            Buttons.LeftShoulder, Buttons.RightShoulder };

        /// <summary>
        /// Each branch returns after acting, so one press either turns the page or closes the
        /// screen, never both; A and B still reach the base call in either mode.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (!partofgruntassult)
            {
                if (input.IsNewButtonPress(Buttons.DPadLeft) || input.IsNewButtonPress(Buttons.LeftThumbstickLeft) || input.IsNewKeyPress(Keys.Left))
                {
                    // Wraps around: with maxpages = 1, Left on page 0 goes to page 1.
                    currentpage = currentpage > 0 ? currentpage - 1 : maxpages;
                    return;
                }
                if (input.IsNewButtonPress(Buttons.DPadRight) || input.IsNewButtonPress(Buttons.LeftThumbstickRight) || input.IsNewKeyPress(Keys.Right))
                {
                    // Wraps around the other way: Right on page 1 goes back to page 0.
                    currentpage = currentpage < maxpages ? currentpage + 1 : 0;
                    return;
                }
                foreach (Buttons button in closebuttons)
                {
                    if (input.IsNewButtonPress(button))
                    {
                        ExitScreen();
                        return;
                    }
                }
            }
            // A and B (Enter and Escape): Accepted and Cancelled.
            base.HandleInput(input);
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            // Darkens the screen behind by at most 2.8/3 of the transition alpha, which is about
            // 238 of 255 when fully on.
            if (!partofgruntassult)
                ScreenManager.FadeBackBufferToBlack((int)(TransitionAlpha * 2.8f / 3));

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            float alpha = TransitionAlpha / 255f;
            Vector2 shadow = new Vector2(1, 1);

            spriteBatch.Begin();

            // The 744x570 panel is centred on the viewport; the inner area is inset 22 pixels at
            // the sides and 37 at top and bottom, leaving 700x496.
            Rectangle panel = new Rectangle(viewport.Width / 2 - 372, viewport.Height / 2 - 285, 744, 570);
            Rectangle inner = panel;
            inner.Inflate(-22, -37);
            spriteBatch.Draw(textboxtexture, panel, new Color(Program.menucolour.ToVector3() * 0.8f) * alpha);
            spriteBatch.Draw(tickboxtexture, inner, new Color(Program.menucolour.ToVector3() * 0.3f) * alpha);

            float ypos = inner.Y + 15;
            // The heading turns white only for a new record at the end of a game; otherwise it
            // stays gold.
            drawcentred(spriteBatch, font, currentadvice, ypos, 1, partofgruntassult && highlightscore ? Color.White : Color.Gold, alpha);

            if (!partofgruntassult)
            {
                string pagetext = "Page:" + (currentpage + 1) + " of " + (maxpages + 1);
                // Right-aligned at 0.6 scale and placed 30 pixels above the inner area, inside the
                // outer panel's border.
                Vector2 pagepos = new Vector2(inner.Right - font.MeasureString(pagetext).X * 0.6f - 10, inner.Y - 30);
                spriteBatch.DrawString(font, pagetext, pagepos + shadow, Color.Black * alpha, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, pagetext, pagepos, Color.White * alpha, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
            }

            // Sin runs from -1 to 1, so the scale swings from 0.91 to 1.01 about once a second
            // (2π/6 ≈ 1.05 s).
            float pulse = 0.91f + ((float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 6) + 1) * 0.05f;
            Color highlight = new Color(255, 215, 255);
            ypos += 64;

            if (currentsavedgame == null)
            {
                drawcentred(spriteBatch, font, "No scores yet", ypos, 0.91f, Color.White, alpha);
                ypos += 40;
            }
            else if (currentpage == 0)
            {
                // Always ten rows; when a list is null or shorter, the missing entries draw as
                // blanks beside their row numbers.
                for (int i = 0; i < 10; i++)
                {
                    bool highlighted = highlightscore && i == highlightslot;
                    Color col = highlighted ? highlight : Color.White;
                    string name = currentsavedgame.singleplayerscoresnames != null && i < currentsavedgame.singleplayerscoresnames.Count
                        ? currentsavedgame.singleplayerscoresnames[i] : "";
                    string score = currentsavedgame.singleplayerscoresnumbers != null && i < currentsavedgame.singleplayerscoresnumbers.Count
                        ? currentsavedgame.singleplayerscoresnumbers[i].ToString("0") : "";

                    drawtext(spriteBatch, font, (i + 1) + ":", new Vector2(inner.X + 40, ypos), 0.91f, col, alpha);
                    drawtext(spriteBatch, font, name, new Vector2(inner.X + 100, ypos), highlighted ? pulse : 0.91f, col, alpha);
                    // Right-aligned 60 pixels from the inner edge, measured at the 0.91 scale the
                    // score is drawn at.
                    drawtext(spriteBatch, font, score, new Vector2(inner.Right - 60 - font.MeasureString(score).X * 0.91f, ypos), 0.91f, col, alpha);
                    ypos += 40;
                }
            }
            else
            {
                // Every page other than 0 lands here, so these three records are shown regardless
                // of the exact page number.
                string[][] names = { currentsavedgame.twoplayernames, currentsavedgame.threeplayernames, currentsavedgame.fourplayernames };
                int[] scores = { currentsavedgame.twoplayerhighscore, currentsavedgame.threeplayerhighscore, currentsavedgame.fourplayerhighscore };
                string[] headings = { "Two Player HighScore:", "Three Player HighScore:", "Four Player HighScore:" };
                for (int n = 0; n < 3; n++)
                {
                    // n + 2 turns the loop index into a player count, matching highlightslot set
                    // to 2, 3 or 4.
                    bool highlighted = highlightscore && highlightslot == n + 2;
                    Color col = highlighted ? highlight : Color.White;
                    drawcentred(spriteBatch, font, headings[n], ypos, 0.91f, col, alpha);
                    ypos += 36;
                    // The names are joined with three spaces, and a null array gives an empty
                    // line.
                    string line = names[n] != null ? string.Join("   ", names[n]) : "";
                    drawcentred(spriteBatch, font, line, ypos, highlighted ? pulse * 0.6f : 0.55f, col, alpha);
                    ypos += 30;
                    drawcentred(spriteBatch, font, scores[n].ToString(), ypos, 0.91f, col, alpha);
                    ypos += 46;
                }
            }

            if (!partofgruntassult)
            {
                // Drawn at the same height as the rematch prompt, 40 pixels above the bottom of
                // the inner area.
                drawcentred(spriteBatch, font, "Press any button to quit", inner.Bottom - 40, 0.7f, Color.White, alpha);
            }
            else
            {
                // The runs of spaces leave gaps where the A and B icons are drawn.
                string text = "Press:     for Rematch.   Press:     to Quit";
                float x = viewport.Width / 2 - font.MeasureString(text).X * 0.7f / 2;
                float y = inner.Bottom - 40;
                drawtext(spriteBatch, font, text, new Vector2(x, y), 0.7f, Color.White, alpha);
                // Scales each icon so its height equals one line of text at 0.7 scale.
                float iconscale = font.LineSpacing * 0.7f / buttonATexture.Height;
                // Each icon's x comes from measuring the text before its gap at the same 0.7
                // scale, so the icons sit in the gaps.
                spriteBatch.Draw(buttonATexture, new Vector2(x + font.MeasureString("Press: ").X * 0.7f, y), null, Color.White * alpha, 0, Vector2.Zero, iconscale, SpriteEffects.None, 0);
                spriteBatch.Draw(buttonBTexture, new Vector2(x + font.MeasureString("Press:     for Rematch.   Press: ").X * 0.7f, y), null, Color.White * alpha, 0, Vector2.Zero, iconscale, SpriteEffects.None, 0);
            }

            spriteBatch.End();
        }

        /// <summary>
        /// Draws black one pixel down and to the right, then the colour on top, both faded by
        /// alpha.
        /// </summary>
        static void drawtext(SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 position, float scale, Color colour, float alpha)
        {
            spriteBatch.DrawString(font, text, position + new Vector2(1, 1), Color.Black * alpha, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, text, position, colour * alpha, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        void drawcentred(SpriteBatch spriteBatch, SpriteFont font, string text, float y, float scale, Color colour, float alpha)
        {
            // Centres on the whole viewport width; since the panel is centred the same way, the
            // text is centred in the panel.
            float x = ScreenManager.GraphicsDevice.Viewport.Width / 2 - font.MeasureString(text).X * scale / 2;
            drawtext(spriteBatch, font, text, new Vector2(x, y), scale, colour, alpha);
        }

        #endregion
    }
}
