/*
 * A fallback game that shows an exception's message and stack trace in white text on a black
 * screen. It also exits when player one presses Back on the gamepad.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
namespace ExtreameJigsawMadness
{
	public class CrashDebugGame : Game
	{
		private SpriteBatch spriteBatch;

		private SpriteFont font;

		private readonly Exception exception;

		public CrashDebugGame(Exception exception)
		{
			this.exception = exception;
			// The manager is not stored, because the XNA GraphicsDeviceManager constructor
			// registers itself with the game it is given. That registration is what lets
			// GraphicsDevice be used in LoadContent and Draw.
			new GraphicsDeviceManager(this);
			this.Content.RootDirectory = "Content";
		}

		protected override void LoadContent()
		{
			// The font path is resolved under the "Content" root set in the constructor, so that
			// assignment has to happen before content loads.
			this.font = this.Content.Load<SpriteFont>("Fonts\\smallmainfont");
			this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
		}

		protected override void Update(GameTime gameTime)
		{
			if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
			{
				this.Exit();
			}
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			this.GraphicsDevice.Clear(Color.Black);
			this.spriteBatch.Begin();
			this.spriteBatch.DrawString(this.font, "**** CRASH LOG ****", new Vector2(20f, 100f), Color.White);
			this.spriteBatch.DrawString(this.font, "Press Back to Exit", new Vector2(20f, 120f), Color.White);
			this.spriteBatch.DrawString(this.font, string.Format("Exception: {0}", this.exception.Message), new Vector2(20f, 140f), Color.White);
			// The stack trace goes last because its text is multi-line and grows downward from y =
			// 160.
			this.spriteBatch.DrawString(this.font, string.Format("Stack Trace:\n{0}", this.exception.StackTrace), new Vector2(20f, 160f), Color.White);
			this.spriteBatch.End();
			base.Draw(gameTime);
		}
	}
}
