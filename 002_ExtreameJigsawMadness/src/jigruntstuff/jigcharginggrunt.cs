/*
 * Steers a charging grunt on each update according to its AI state. Each call moves it one speed
 * step along its yaw, toward the nearest player, toward a roaming target spot, or away from a
 * nearby shot. Only the killer state scans the screen's shots itself; the other states call
 * testforshots. The zig state keeps zigtimer and zigleft between calls so that its angled approach
 * swaps sides.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using HexyTrench;

namespace ExtreameJigsawMadness.jigruntstuff
{
	public class Jigcharginggrunt : charginggrunt
	{
		/// <summary>
		/// Seconds spent on the current zig leg; it resets to 0 when the side flips.
		/// </summary>
		public float zigtimer = 0;
		public bool zigleft = true;
		/// <summary>
		/// The zig branch sets this to 1.0 on every call before reading it, so the 1.5 start value
		/// is never used there.
		/// </summary>
		public float zigtimermax = 1.5f;
		public override void  Update(GameTime gameTime)
		{
			// With no screen attached the grunt does nothing; the cast expects a
			// GruntassultScreen.
			if (mygameplaysreen != null)
			{
				GruntassultScreen mygameplayscreen = (GruntassultScreen) mygameplaysreen;
				assultplayer closestplayer = getclosestplayer(mygameplayscreen);
				assultshot targetshot;
				assultshot shot;
				targetshot = null;
				float targetdist;
				int i;
				bool turn;
				if (myaistate == gruntAiState.killer)
				{
					if (mygameplayscreen.myshots.Count > 0)
					{
						// Only shots closer than 2000 count, and each accepted shot lowers the
						// limit, so targetshot ends as the nearest live shot in range.
						targetdist = 2000;
						for (i = 0; i < mygameplayscreen.myshots.Count; i++)
						{
							shot = mygameplayscreen.myshots[i];
							if (!shot.dead && 
                                Vector3.Distance(shot.position3D, position3D) < targetdist)
							{
								targetshot = shot;
								targetdist = Vector3.Distance(shot.position3D, position3D);
								// A shot inside deathrange kills the grunt, records the shot's
								// team as killer and marks the shot dead; movement still runs this
								// update.
								if (targetdist < deathrange)
								{
									dead = true;
									mykiller = targetshot.myteam;
									targetshot.dead = true;
								}
							}
						}
					}
					turn = false;
					
					Vector3 enemytovector = position3D - closestplayer.playerposition;
					enemytovector.Normalize();
					// Dodge only when the X and Y of the shot's velocity each lie within 0.5 of
					// the unit direction from the player to the grunt.
					if (targetshot != null && enemytovector.X > targetshot.velocity.X - 0.5f && enemytovector.X < targetshot.velocity.X + 0.5f && enemytovector.Y > targetshot.velocity.Y - 0.5f && enemytovector.Y < targetshot.velocity.Y + 0.5f)
					{
						turn = true;
					}
					
					if (turn && targetshot != null)
					{
						// Reflects the shot's position through the grunt: grunt (10,0,0), shot
						// (4,0,0) gives a runpoint of (16,0,0), directly away from the shot.
						Vector3 runpoint = 2f * position3D - targetshot.position3D;
						yaw = TurnToFace(position3D, runpoint, yaw, 0.15f);
                        
                       // Yaw in radians gives a unit heading; the step is speed per call and is
                       // not scaled by elapsed time.
                       Vector2 walkvector = new Vector2((float) System.Math.Cos(yaw), (float) System.Math.Sin(yaw));
						walkvector *= speed;
						position3D += new Vector3(walkvector.X, walkvector.Y, 0);
					}
					else
					{
						yaw = TurnToFace(position3D, closestplayer.playerposition, yaw, 0.1f);
                       Vector2 walkvector = new Vector2((float) System.Math.Cos(yaw), (float) System.Math.Sin(yaw));
						walkvector *= speed;
						position3D += new Vector3(walkvector.X, walkvector.Y, 0);
					}
					return ;
				}
				else if (myaistate == gruntAiState.zig)
				{
					float temp;
					temp = 1.1f;
					zigtimermax = 1.0f;
					if (zigleft)
					{
						// The angle is ±1.1 radians, about 63 degrees, to the left or right of the
						// line to the player.
						temp = -1.1f;
					}
					if (zigtimer < zigtimermax)
					{
						// Adds elapsed seconds; at 16 ms frames it passes 1.0 after about 63
						// calls, and the next call flips the side.
						zigtimer += ((float) gameTime.ElapsedGameTime.Milliseconds) / 1000f;
					}
					else
					{
						zigleft = !zigleft;
						zigtimer = 0;
					}
					testforshots(mygameplayscreen);
					Vector3 runpoint = closestplayer.playerposition - position3D;
					// Rotates the vector to the player about Z, so the grunt closes in at an
					// angle.
					Vector3 newrunpoint = Vector3.Transform(runpoint, Matrix.CreateRotationZ(temp));
					yaw = TurnToFace(position3D, position3D + newrunpoint, yaw, 0.1f);
					Vector2 walkvector = new Vector2((float) System.Math.Cos(yaw), (float) System.Math.Sin(yaw));
					walkvector *= speed;
					position3D += new Vector3(walkvector.X, walkvector.Y, 0);
					return ;
				}
				else if (myaistate == gruntAiState.runaway)
				{
					testforshots(mygameplayscreen);
					yaw = TurnToFace(position3D, closestplayer.playerposition, yaw, 0.1f);
					Vector2 walkvector = new Vector2((float) System.Math.Cos(yaw), (float) System.Math.Sin(yaw));
					walkvector *= speed;
					position3D += new Vector3(walkvector.X, walkvector.Y, 0);
					return ;
				}
                else if (myaistate == gruntAiState.killme)
                {
                    testforshots(mygameplayscreen);
                    yaw = TurnToFace(position3D, closestplayer.playerposition, yaw, 0.1f);
                    Vector2 walkvector = new Vector2((float)System.Math.Cos(yaw), (float)System.Math.Sin(yaw));
                    walkvector *= speed;
                    position3D += new Vector3(walkvector.X, walkvector.Y, 0);
                    return;
                }
				else if (myaistate == gruntAiState.follow)
				{
					// A new spot is picked only once the grunt is within 300 units of the current
					// one.
					if (Vector3.Distance(targetspot, position3D) < 300f)
					{
						targetspot = gettargetspot(mygameplayscreen);
					}
					testforshots(mygameplayscreen);
					yaw = TurnToFace(position3D, targetspot, yaw, 0.1f);
					Vector2 walkvector = new Vector2((float) System.Math.Cos(yaw), (float) System.Math.Sin(yaw));
					walkvector *= speed;
					position3D += new Vector3(walkvector.X, walkvector.Y, 0);
					return ;
				}
			}
		}
	}
}
