/*
 * Shows a full-screen splash image with a pulsing "Press Start" prompt, and leaves it once, on the
 * first qualifying press or after the timeout. Update counts elapsed time, and HandleInput reports
 * which player pressed. Both paths end in leavesplash, which sets a flag so that the later trigger
 * is ignored. Draw scales all its colours by the screen's transition alpha, so the image fades in
 * and out with the screen manager.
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
    /// The first screen: the splash picture and "Press Start". A, Start or Enter, or a few
    /// seconds without a press, moves on. The player who pressed becomes the current player
    /// and is asked to sign in when nobody is; then the main menu loads.
    /// </summary>
    public class openingsplashscreen : GameScreen
    {
        /// <summary>
        /// Created on the first LoadContent and emptied by UnloadContent, so the splash texture
        /// lives only as long as this screen.
        /// </summary>
        ContentManager content;
        Texture2D splashtexture;
        float splashtimer;
        bool leaving;

        /// <summary>
        /// Seconds the splash stays up without a press.
        /// </summary>
        const float splashtime = 5;

        public openingsplashscreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            splashtexture = content.Load<Texture2D>("textures\\splashscreen");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Once leaving is set, the timer stops, so the timeout cannot call leavesplash again.
            if (leaving || IsExiting)
                return;

            splashtimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // At 60 frames a second each frame adds about 0.0167 s, so the timeout fires on about
            // frame 301. It keeps the existing Program.currentplayerindex.
            if (splashtimer > splashtime)
            {
                leavesplash(Program.currentplayerindex);
            }
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            // Short-circuit order means the first matching check fills playerIndex; null accepts
            // any player.
            if (input.IsNewButtonPress(Buttons.A, null, out playerIndex) ||
                input.IsNewButtonPress(Buttons.Start, null, out playerIndex) ||
                input.IsNewKeyPress(Keys.Enter, null, out playerIndex))
            {
                leavesplash(playerIndex);
            }
        }

        void leavesplash(PlayerIndex playerIndex)
        {
            if (leaving)
                return;
            leaving = true;

            Program.currentplayerindex = playerIndex;
            // Prompts only when no gamer is signed in and the Guide is not already open.
            if (SignedInGamer.SignedInGamers.Count == 0 && !Guide.IsVisible)
            {
                Guide.ShowSignIn(1, false);
            }

            ScreenManager.loadmainmenu(false, null);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            // TransitionAlpha runs 0 to 255; for example 128 gives a fade of about 0.5.
            float fade = TransitionAlpha / 255f;

            spriteBatch.Begin();

            spriteBatch.Draw(splashtexture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White * fade);

            // "Press Start" pulses near the bottom of the screen.
            const string text = "Press Start";
            // Swings between 0.5 and 1.0, one cycle about every 1.57 s (2π / 4).
            float pulse = 0.75f + 0.25f * (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 4);
            Vector2 size = font.MeasureString(text);
            Vector2 position = new Vector2(viewport.Width / 2f, viewport.Height * 0.82f);
            // The shadow is drawn first, 2 px down-right, so the white text lands on top. The
            // origin of size / 2 centres the text on position.
            spriteBatch.DrawString(font, text, position + new Vector2(2, 2), Color.Black * (fade * pulse), 0, size / 2, 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, text, position, Color.White * (fade * pulse), 0, size / 2, 1, SpriteEffects.None, 0);

            spriteBatch.End();
        }
    }
}
