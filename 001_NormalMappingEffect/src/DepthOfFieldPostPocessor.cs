// Stands in for the pool renderer's depth-of-field pass: it ignores the depth target, the focal
// distance and the focal width, and for a blur lays a blurred (quarter-size) copy of the scene
// over it.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace NormalMappingEffect
{
    public enum DOFType
    {
        None = 0,
        DiscBlur = 1,
    }

    /// <summary>
    /// Depth of field as a plain post-process: the scene is drawn to the current target, and for a
    /// blur a quarter-size copy of it is laid over the sharp scene half transparent.
    /// </summary>
    public class DepthOfFieldPostPocessor
    {
        GraphicsDevice graphicsDevice;
        SpriteBatch spriteBatch;
        RenderTarget2D smallRT;

        public DepthOfFieldPostPocessor(GraphicsDevice graphicsDevice, ContentManager content)
        {
            this.graphicsDevice = graphicsDevice;
            spriteBatch = new SpriteBatch(graphicsDevice);
        }

        /// <summary>
        /// Drops the blur target; it is made again at the size of the next scene.
        /// </summary>
        public void FlushCache()
        {
            if (smallRT != null)
            {
                smallRT.Dispose();
                smallRT = null;
            }
        }

        public void DOF(RenderTarget2D colorRT, RenderTarget2D outputRT, RenderTarget2D depthRT, float farClip, DOFType dofType, float focalDistance, float focalWidth)
        {
            RenderTargetBinding[] previous = graphicsDevice.GetRenderTargets();
            Rectangle screen = new Rectangle(0, 0, colorRT.Width, colorRT.Height);
            if (dofType == DOFType.DiscBlur)
            {
                if (smallRT == null)
                {
                    smallRT = new RenderTarget2D(graphicsDevice, System.Math.Max(1, colorRT.Width / 4), System.Math.Max(1, colorRT.Height / 4));
                }
                graphicsDevice.SetRenderTarget(smallRT);
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone);
                spriteBatch.Draw(colorRT, new Rectangle(0, 0, smallRT.Width, smallRT.Height), Color.White);
                spriteBatch.End();
            }
            if (outputRT != null)
            {
                graphicsDevice.SetRenderTarget(outputRT);
            }
            else if (previous.Length > 0)
            {
                graphicsDevice.SetRenderTargets(previous);
            }
            else
            {
                graphicsDevice.SetRenderTarget(null);
            }
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone);
            spriteBatch.Draw(colorRT, screen, Color.White);
            spriteBatch.End();
            if (dofType == DOFType.DiscBlur)
            {
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone);
                spriteBatch.Draw(smallRT, screen, Color.White * 0.5f);
                spriteBatch.End();
            }
        }
    }
}
