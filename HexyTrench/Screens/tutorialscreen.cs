// Stands in for the Hexy demo game (the tutorial that tutoriallobby and hexyloadingscreen load),
// which nothing in this project describes: it shows one line of text and goes back to the main
// menu on Back or B.
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
#endregion

namespace HexyTrench
{
    public class tutorialscreen : GameScreen
    {
        NetworkSession networkSession;

        public tutorialscreen(NetworkSession networkSession)
        {
            this.networkSession = networkSession;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void HandleInput(InputState input)
        {
            if (input.IsNewButtonPress(Buttons.Back) || input.IsNewButtonPress(Buttons.B) || input.IsNewKeyPress(Keys.Escape))
                ScreenManager.loadmainmenu(false, null);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            string text = "The Hexy Trench demo is not part of this build.\nPress Back or B to return to the main menu.";
            Vector2 position = (new Vector2(viewport.Width, viewport.Height) - font.MeasureString(text)) / 2;

            ScreenManager.GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            spriteBatch.DrawString(font, text, position, Color.White * (TransitionAlpha / 255f));
            spriteBatch.End();
        }
    }
}
