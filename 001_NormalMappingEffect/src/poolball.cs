/*
 * A pool ball actor that rolls, spins, slows under drag and draws itself through its own effect,
 * choosing a shader technique for each render pass. For networked play it keeps three snapshots:
 * simulationState (the latest predicted state), previousState (the old state being blended away)
 * and displayState (what is shown). ApplyPrediction advances the simulation by fixed 1/60 s steps
 * to cover latency, and UpdateRemote steps the snapshots, blends them and copies the result into
 * the actor's position and velocity. Camera, light, the ball list, sound and first-hit tracking
 * all come from the shared pool screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using HexyTrench;
using ExtreameJigsawMadness;
using NormalMappingEffect;
namespace NormalMappingEffect
{
	public class poolball : actor
	{
		/// <summary>
		/// Holds the arrival-time offset over the last 100 packets, so only jitter above the usual
		/// offset changes the latency used for prediction.
		/// </summary>
		private RollingAverage clockDelta = new RollingAverage(100);

		public float insidetabletimemax = 1f;

		public RenderTargetCube RefCubeMap;

		/// <summary>
		/// Blend weight toward previousState; UpdateRemote lowers it by 1/framesBetweenPackets per
		/// call and clamps it at 0.
		/// </summary>
		public float currentSmoothing;

		public poolball.balltate simulationState;

		public poolball.balltate previousState;

		public poolball.balltate displayState;

		public bool insidetable = true;

		public float insidetabletime;

		public float holderpercent;

		public int mytype;

		public int ballsnumber;

		public Effect myeffect;

		private Vector3 lastframpos = default(Vector3);

		public Vector3 rotationaxix;

		public bool atrackposition;

		public int myballnumber;

		public bool setrendertarget;

		private Quaternion myrotation = Quaternion.Identity;

		public Vector3 spinamount = default(Vector3);

		public Vector3 forwardsbackspin = default(Vector3);

		public Color mycolor = Color.Red;

		private EffectParameter camerapos;

		private EffectTechnique shadowmap;

		private EffectTechnique depthtech;

		private EffectTechnique ballsnoshadow;

		private EffectTechnique optmisedballsnoshadow;

		private EffectTechnique ballsshadow;

		private Matrix world;
		public void ApplyPrediction(GameTime gameTime, TimeSpan latency, float packetSendTime)
		{
			float totalSeconds = (float)gameTime.TotalGameTime.TotalSeconds;
			float value = totalSeconds - packetSendTime;
			this.clockDelta.AddValue(value);
			// Example: a packet offset of 0.12 s against an average of 0.10 s adds 0.02 s to
			// latency.
			float num = value - this.clockDelta.AverageValue;
			latency += TimeSpan.FromSeconds((double)num);
			TimeSpan t;
			// Each pass simulates one 1/60 s frame, and any leftover time smaller than a step is
			// dropped; 40 ms of latency gives two steps.
			for (t = TimeSpan.FromSeconds(0.016666666666666666); latency >= t; latency -= t)
			{
				this.UpdateState(ref this.simulationState);
			}
		}

		public void UpdateRemote(int framesBetweenPackets, bool enablePrediction)
		{
			// With framesBetweenPackets of 4, smoothing falls by 0.25 per call, so a blend
			// starting at 1 ends after four calls.
			float num = 1f / (float)framesBetweenPackets;
			this.currentSmoothing -= num;
			if (this.currentSmoothing < 0f)
			{
				this.currentSmoothing = 0f;
			}
			if (enablePrediction)
			{
				this.UpdateState(ref this.simulationState);
				if (this.currentSmoothing > 0f)
				{
					// The old state keeps moving too, so blending toward it does not freeze the
					// ball while the blend runs.
					this.UpdateState(ref this.previousState);
				}
			}
			if (this.currentSmoothing > 0f)
			{
				this.ApplySmoothing();
			}
			else
			{
				this.displayState = this.simulationState;
			}
			this.position = this.displayState.Position;
			this.onGround = this.displayState.onground;
			this.speed = this.velocity.Length();
			this.velocity = this.displayState.Velocity;
		}

		private void UpdateState(ref poolball.balltate state)
		{
			// Velocity is a displacement per fixed step here, so it is added without scaling by
			// time.
			state.Position += state.Velocity;
			// Milliseconds is the whole-millisecond part of one 1/60 s step, about 0.017 s, so num
			// is about 0.0078 and velocity keeps roughly 99.2% per step.
			float num = 0.46f * ((float)TimeSpan.FromSeconds(0.016666666666666666).Milliseconds / 1000f);
			state.Velocity -= state.Velocity * num;
		}

		private void ApplySmoothing()
		{
			// An amount of 1 gives previousState and 0 gives simulationState; at 0.25 the display
			// is 75% simulation.
			this.displayState.Position = Vector3.Lerp(this.simulationState.Position, this.previousState.Position, this.currentSmoothing);
			this.displayState.Velocity = Vector3.Lerp(this.simulationState.Velocity, this.previousState.Velocity, this.currentSmoothing);
			// A bool cannot be interpolated, so the state with the larger weight supplies it.
			if (this.currentSmoothing > 0.5f)
			{
				this.displayState.onground = this.previousState.onground;
				return;
			}
			this.displayState.onground = this.simulationState.onground;
		}

		public void render(bool shadow, bool depth, bool noshadow, bool optmised, Matrix view, Matrix projection, Matrix splitlightview)
		{
			this.myeffect.Parameters["View"].SetValue(view);
			this.myeffect.Parameters["Projection"].SetValue(projection);
			this.myeffect.Parameters["World"].SetValue(this.world);
			// The first true flag wins, in this order; with none set, the shadowed ball technique
			// is used.
			if (shadow)
			{
				this.myeffect.CurrentTechnique = this.shadowmap;
				this.myeffect.Parameters["LightViewProj"].SetValue(splitlightview);
			}
			else if (depth)
			{
				this.myeffect.CurrentTechnique = this.depthtech;
			}
			else if (noshadow)
			{
				this.myeffect.CurrentTechnique = this.ballsnoshadow;
			}
			else if (optmised)
			{
				this.myeffect.CurrentTechnique = this.optmisedballsnoshadow;
			}
			else
			{
				this.myeffect.CurrentTechnique = this.ballsshadow;
			}
			this.camerapos.SetValue(this.mypoolscreen.cameraposition);
			this.myeffect.Parameters["LightDirection"].SetValue(-this.mypoolscreen.lightDir);
			// All parameters must be set before Apply commits them; drawball then draws the
			// geometry with this state.
			this.myeffect.CurrentTechnique.Passes[0].Apply();
			this.mypoolscreen.drawball();
		}

		public void settexture(Texture2D newtexture)
		{
			this.myeffect.Parameters["Texture"].SetValue(newtexture);
		}

		public void setenviromentmap(TextureCube texturetoset)
		{
			// Only the first call sets the map; later calls change nothing while setrendertarget
			// stays true.
			if (!this.setrendertarget)
			{
				this.myeffect.Parameters["EnvironmentMap"].SetValue(texturetoset);
			}
			this.setrendertarget = true;
		}

		public poolball(Effect effecttoclone, Texture2D balltexture, GameScreen myscreen)
		{
			this.Radius = 4.9f;
			this.Mass = 1f;
			this.mypoolscreen = (poolscreen)myscreen;
			// The collision sphere is one unit larger than the ball's radius.
			this.myboundingsphere = new BoundingSphere(this.position, this.Radius + 1f);
			// The effect is stored as given, with no copy made here, so parameter changes reach
			// anything else sharing the same instance.
			this.myeffect = effecttoclone;
			this.myeffect.Parameters["Texture"].SetValue(balltexture);
			this.RefCubeMap = new RenderTargetCube(this.mypoolscreen.ScreenManager.GraphicsDevice, 64, false, SurfaceFormat.Color, DepthFormat.Depth24);
			this.myeffect.Parameters["LightDirection"].SetValue(-this.mypoolscreen.lightDir);
			// Techniques and the camera parameter are looked up once here, so render can switch
			// between them without looking up names.
			this.shadowmap = this.myeffect.Techniques["CreateShadowMap"];
			this.depthtech = this.myeffect.Techniques["depthTechnique1"];
			this.ballsnoshadow = this.myeffect.Techniques["ballsDrawWithNoShadowMap"];
			this.optmisedballsnoshadow = this.myeffect.Techniques["optmisedballsDrawWithNoShadowMap"];
			this.ballsshadow = this.myeffect.Techniques["ballsDrawWithShadowMap"];
			this.camerapos = this.myeffect.Parameters["cameraPosition"];
			this.myeffect.Parameters["SpecularPower"].SetValue(26f);
			this.myeffect.Parameters["Shininess"].SetValue(0.9f);
			this.right = Vector3.Right;
			this.Up = Vector3.Up;
			this.playerheading = Vector3.Forward;
		}

		public void separateballs()
		{
			for (int i = 0; i < this.mypoolscreen.balls.Count; i++)
			{
				if (this.mypoolscreen.balls[i] != this)
				{
					Vector3 position = this.mypoolscreen.balls[i].position - this.position;
					float touchdistance = this.Radius + this.mypoolscreen.balls[i].Radius;
					float distance = position.Length();
					// Example: two 4.9 radii give a touch distance of 9.8; at a distance of 7 the
					// ratio is 0.4, so a push of length 2.8 away from the other ball is taken off
					// velocity.
					if (distance < touchdistance)
					{
						// Near-coincident centres get a fixed direction and a distance of 1, so
						// the division never uses zero.
						if (distance < 1f)
						{
							distance = 1f;
							position = Vector3.One;
						}
						float overlapratio = touchdistance / distance - 1f;
						position *= overlapratio;
						this.velocity -= position;
					}
				}
			}
		}

		public override void impact(ref actor hitby, ref float impactforce)
		{
			// The sound and the impact packet fire only for the first collision in a frame and
			// only above a force of 0.15.
			if (!this.CollidedThisFrame && impactforce > 0.15f)
			{
				this.mypoolscreen.sendimpactpacket();
				this.mypoolscreen.soundBank.PlayCue("ballimpact");
			}
			base.impact(ref hitby, ref impactforce);
		}

		public override bool touch(actor touchedby)
		{
			// The first ball touched whose type is not 2 is recorded, and it stays until the
			// screen clears it.
			if (this.mypoolscreen.firstballhit == null && this.mytype != 2)
			{
				this.mypoolscreen.firstballhit = this;
			}
			return true;
		}

		public override void moveaftercollision(GameTime gameTime)
		{
			base.moveaftercollision(gameTime);
			if (this.velocity != Vector3.Zero)
			{
				this.onGround = false;
			}
			// Velocity is copied to m_vel before collide and read back from it afterwards, so
			// whatever m_vel holds after the call becomes the velocity.
			this.m_vel = this.velocity;
			this.position = base.collide(ref this.position, ref this.velocity, ref this.Radius, 3, false);
			this.velocity = this.m_vel;
			if (!this.onGround)
			{
				// Gravity of 4 units/s² applies only while airborne; a 16 ms frame adds -0.064 to
				// Y.
				this.velocity += new Vector3(0f, -4f, 0f) * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
			}
			this.myboundingsphere.Center = this.position;
			// This is the same 0.46 per second drag as UpdateState, but scaled by the real frame
			// time.
			float num = 0.46f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
			this.velocity -= this.velocity * num;
		}

		public override void update(GameTime gameTime)
		{
			base.update(gameTime);
			this.Mass = 1f;
			if (this.onGround)
			{
				// Side spin turns the velocity about Y by spinnamount radians each frame and
				// decays by 0.01 per second; within ±0.0001 it snaps to zero.
				if (this.spinnamount > 0.0001f)
				{
					this.velocity = Vector3.Transform(this.velocity, Matrix.CreateRotationY(this.spinnamount));
					this.spinnamount -= 0.01f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
				}
				else if (this.spinnamount < -0.0001f)
				{
					this.velocity = Vector3.Transform(this.velocity, Matrix.CreateRotationY(this.spinnamount));
					this.spinnamount += 0.01f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
				}
				else
				{
					this.spinnamount = 0f;
				}
			}
			if (this.onGround && this.forwardsbackspin != Vector3.Zero)
			{
				if (this.forwardsbackspin.Length() > 0.001f)
				{
					// Each frame adds two thirds of the spin to velocity, then the spin shrinks by
					// 0.999 × dt of itself; below a length of 0.001 it is cleared.
					this.velocity += this.forwardsbackspin / 1.5f;
					float num = 0.999f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
					this.forwardsbackspin -= this.forwardsbackspin * num;
				}
				else
				{
					this.forwardsbackspin = Vector3.Zero;
				}
			}
			// The basis is rebuilt from the heading and Up so the axes stay orthonormal despite
			// rounding drift from repeated rotation.
			Matrix matrix = default(Matrix);
			matrix.Forward = this.playerheading;
			matrix.Up = this.Up;
			matrix.Right = -Vector3.Cross(matrix.Forward, matrix.Up);
			matrix.Right.Normalize();
			matrix.Forward = Vector3.Cross(matrix.Up, matrix.Right);
			matrix.Forward = Vector3.Normalize(matrix.Forward);
			// This orientation is taken before this frame's roll is applied, so the world matrix
			// shows the previous frame's orientation.
			Quaternion quaternion = Quaternion.CreateFromRotationMatrix(matrix);
			if (this.velocity != Vector3.Zero)
			{
				Vector3 vector = this.velocity;
				vector.Y = 0f;
				if (vector != Vector3.Zero)
				{
					this.rotationaxix = Vector3.Normalize(Vector3.Cross(vector, Vector3.Up));
					// The axis is perpendicular to the horizontal velocity and Up; at speed 2 and
					// dt 0.016 the roll angle is about 0.19 rad.
					this.myrotation = Quaternion.CreateFromAxisAngle(-this.rotationaxix, 6.05f * (this.speed / 1f) * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f));
					this.Up = Vector3.Transform(this.Up, this.myrotation);
					this.right = Vector3.Transform(this.right, this.myrotation);
					this.playerheading = Vector3.Transform(this.playerheading, this.myrotation);
				}
			}
			// The ball is scaled, then rotated, then moved to its position.
			this.world = (Matrix.CreateScale(this.scale) * Matrix.CreateFromQuaternion(quaternion)) * Matrix.CreateTranslation(this.position);
		}

		/// <summary>
		/// A plain value snapshot of the networked fields, so assigning one state to another copies
		/// it.
		/// </summary>
		public struct balltate
		{
			public Vector3 Position;

			public Vector3 Velocity;

			public bool onground;
		}
	}
}
