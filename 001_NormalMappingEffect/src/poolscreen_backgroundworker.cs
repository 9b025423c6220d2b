/*
 * Runs a background loop that repeatedly loads avatars while single-player storage stays valid,
 * setting avatar-loading and swap flags that are shared across the screen class. Unloading signals
 * that loop to stop and waits for it before disposing the audio banks. The floor model is drawn
 * with the avatarshadow technique, using the shadow render target and the current camera matrices.
 */
using System;
using System.Threading;
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Quadetix;
namespace NormalMappingEffect
{
	public partial class poolscreen : GameScreen
	{
		/// <summary>
		/// Matches the back buffer's width, height and multisample count, with mipmaps and
		/// discarded contents.
		/// </summary>
		private RenderTarget2D CreateDepthStencil(RenderTarget2D target, DepthFormat depth)
		{
			PresentationParameters presentationParameters = base.ScreenManager.GraphicsDevice.PresentationParameters;
			return new RenderTarget2D(base.ScreenManager.GraphicsDevice, presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight, true, SurfaceFormat.Color, depth, presentationParameters.MultiSampleCount, RenderTargetUsage.DiscardContents);
		}

		private void BackgroundWorkerThread()
		{
			// WaitOne returns false on each 33 ms timeout, so the loop repeats until the exit
			// event is set.
			while (!backgroundThreadExit.WaitOne(33))
			{
				backgroudthreadstarted = true;
				// Losing storage clears all avatar state and ends the thread for good.
				if (!gotvalidsingleplayerstorage())
				{
					swappingavatars = false;
					loadingavatars = false;
					waitingforavatar[0] = false;
					waitingforavatar[1] = false;
					playersavatars = null;
					return;
				}
				if (loadingavatars)
				{
					Thread.Sleep(100);
				}
				try
				{
					readytoswapavatars = false;
					loadavatars();
				}
				catch
				{
				}
				// Swapping is allowed only once both player slots have stopped waiting.
				if (avatarerset && !waitingforavatar[0] && !waitingforavatar[1])
				{
					readytoswapavatars = true;
					loadingavatars = false;
				}
			}
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
			if (backgroundThread != null)
			{
				backgroudthreadstarted = false;
				// Setting the event before Join wakes the loop within one wait so Join can return.
				backgroundThreadExit.Set();
				backgroundThread.Join();
				backgroundThread = null;
			}
			soundBank.Dispose();
			waveBank.Dispose();
		}

		public void drawfloor(bool shadow)
		{
			Matrix[] array = new Matrix[woodfloor.Bones.Count];
			woodfloor.CopyAbsoluteBoneTransformsTo(array);
			foreach (ModelMesh modelMesh in woodfloor.Meshes)
			{
				foreach (Effect obj in modelMesh.Effects)
				{
					if (!setlights)
					{
						for (int k = 0; k < numberoflights; k++)
						{
							lights[k].UpdateLight(obj.Parameters["lights"].Elements[k]);
						}
					}
					obj.CurrentTechnique = obj.Techniques["avatarshadow"];
					// Combines the mesh's absolute bone transform with the background placement
					// matrix.
					Matrix value = array[modelMesh.ParentBone.Index] * getpubbackgroundmatrix();
					obj.Parameters["ShadowTexture"].SetValue(shadowTarget);
					obj.Parameters["World"].SetValue(value);
					obj.Parameters["SpecularPower"].SetValue(30f);
					obj.Parameters["Shininess"].SetValue(1.9f);
					obj.Parameters["cameraPosition"].SetValue(currentcameraposition);
					obj.Parameters["View"].SetValue(view);
					obj.Parameters["Projection"].SetValue(projection);
					obj.CurrentTechnique.Passes[0].Apply();
				}
				modelMesh.Draw();
			}
		}
	}
}
