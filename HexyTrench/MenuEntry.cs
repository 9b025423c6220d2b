#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace HexyTrench
{
    /// <summary>
    /// One entry of a MenuScreen: a line of text that pulses while selected and raises
    /// Selected when chosen.
    /// </summary>
    public class MenuEntry
    {
        #region Fields

        /// <summary>
        /// The text shown for this entry.
        /// </summary>
        public string text;

        /// <summary>
        /// Fades the selection pulse in and out as the entry gains or loses the selection.
        /// </summary>
        public float selectionFade;

        /// <summary>
        /// The scale this entry was last drawn at.
        /// </summary>
        public float scale = 1;

        #endregion

        #region Properties

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;

        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        #endregion

        #region Initialization

        public MenuEntry(string text)
        {
            this.text = text;
        }

        #endregion

        #region Update and Draw

        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // The selection fade moves towards 1 while selected and back to 0 otherwise,
            // taking a quarter of a second.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        /// <summary>
        /// Draws the entry with a drop shadow; the selected entry pulses in gold.
        /// </summary>
        public virtual void Draw(MenuScreen screen, Vector2 position,
                                 bool isSelected, GameTime gameTime)
        {
            Color color = isSelected ? Color.Gold : Color.White;

            double time = gameTime.TotalGameTime.TotalSeconds;

            float pulsate = (float)Math.Sin(time * 6) + 1;

            scale = 1 + pulsate * 0.05f * selectionFade;

            color *= screen.TransitionAlpha / 255f;

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            spriteBatch.DrawString(font, text, position + new Vector2(2, 2), Color.Black * (screen.TransitionAlpha / 255f), 0,
                                   origin, scale, SpriteEffects.None, 0);
            spriteBatch.DrawString(font, text, position, color, 0,
                                   origin, scale, SpriteEffects.None, 0);
        }

        public virtual int GetHeight(MenuScreen screen)
        {
            return screen.ScreenManager.Font.LineSpacing;
        }

        #endregion
    }
}
