/*
 * Text that rises, grows and fades. It is marked dead after lifespanmax seconds, and its owner
 * must check dead and drop it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ExtreameJigsawMadness
{
	public class floatingnumber
	{
		public string mystring;

		public int mystcore;

		public Vector2 myposition;

		public float aplhaamount;

		public float lifespan;

		public float lifespanmax = 2f;

		public bool dead;

		public float scale;

		public void update(GameTime gameTime)
		{
			// Alpha rises at 6.8 per second until 0.9 s, so it is full after about 0.15 s. It
			// holds between 0.9 and 1.1 s, then falls at 1.1 per second. With lifespanmax 2 it is
			// near 0.01 at death.
			if (this.lifespan < 0.9f)
			{
				this.aplhaamount += 6.8f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
				if (this.aplhaamount > 1f)
				{
					this.aplhaamount = 1f;
				}
			}
			else
			{
				if (this.lifespan > 1.1f)
				{
					this.aplhaamount -= 1.1f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
					if (this.aplhaamount < 0f)
					{
						this.aplhaamount = 0f;
					}
				}
			}
			this.scale += 1.8f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
			this.myposition += new Vector2(0f, -1f) * (52f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f));
			// Only the Milliseconds part (0–999) of the frame time is used, so any whole seconds
			// in a long frame are ignored.
			this.lifespan += (float)gameTime.ElapsedGameTime.Milliseconds / 1000f;
			if (this.lifespan > this.lifespanmax)
			{
				this.dead = true;
			}
		}
	}
}
