using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace HexyTrench
{
    /// <summary>
    /// Bloom post-process. BeginDraw sends the scene into a render target; Draw extracts the
    /// bright parts, blurs them, combines them with the scene into finalrendertarget and puts that
    /// on the back buffer. Without the bloom effects the scene is copied unchanged.
    /// </summary>
    public class BloomComponent : DrawableGameComponent
    {
        SpriteBatch spriteBatch;

        Effect bloomExtractEffect;
        Effect bloomCombineEffect;
        Effect gaussianBlurEffect;

        RenderTarget2D sceneRenderTarget;
        RenderTarget2D renderTarget1;
        RenderTarget2D renderTarget2;

        // The scene with bloom applied, as last drawn by Draw.
        public RenderTarget2D finalrendertarget;

        public BloomSettings Settings = new BloomSettings("Default", 0.25f, 4, 1.25f, 1, 1, 1);

        // Set by BeginDraw, so that Draw processes each captured scene once.
        bool scenecaptured;

        public BloomComponent(Game game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            try
            {
                bloomExtractEffect = Game.Content.Load<Effect>("shaders\\BloomExtract");
                bloomCombineEffect = Game.Content.Load<Effect>("shaders\\BloomCombine");
                gaussianBlurEffect = Game.Content.Load<Effect>("shaders\\GaussianBlur");
            }
            catch (ContentLoadException)
            {
                bloomExtractEffect = null;
                bloomCombineEffect = null;
                gaussianBlurEffect = null;
            }
            createrendertargets();
        }

        void createrendertargets()
        {
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            int width = pp.BackBufferWidth;
            int height = pp.BackBufferHeight;
            SurfaceFormat format = pp.BackBufferFormat;

            sceneRenderTarget = new RenderTarget2D(GraphicsDevice, width, height, false, format, pp.DepthStencilFormat);
            finalrendertarget = new RenderTarget2D(GraphicsDevice, width, height, false, format, DepthFormat.None);

            // The glow is worked on at half resolution.
            renderTarget1 = new RenderTarget2D(GraphicsDevice, width / 2, height / 2, false, format, DepthFormat.None);
            renderTarget2 = new RenderTarget2D(GraphicsDevice, width / 2, height / 2, false, format, DepthFormat.None);
        }

        protected override void UnloadContent()
        {
            sceneRenderTarget.Dispose();
            finalrendertarget.Dispose();
            renderTarget1.Dispose();
            renderTarget2.Dispose();
        }

        /// <summary>
        /// Call before drawing the scene: everything drawn after this goes into the bloom's scene
        /// render target until Draw.
        /// </summary>
        public void BeginDraw()
        {
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            if (sceneRenderTarget.Width != pp.BackBufferWidth || sceneRenderTarget.Height != pp.BackBufferHeight)
            {
                UnloadContent();
                createrendertargets();
            }
            GraphicsDevice.SetRenderTarget(sceneRenderTarget);
            scenecaptured = true;
        }

        /// <summary>
        /// Applies bloom to the scene drawn since BeginDraw, leaves the result in
        /// finalrendertarget and on the back buffer, with the back buffer as the render target.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!scenecaptured)
                return;
            scenecaptured = false;

            if (bloomExtractEffect != null)
            {
                // Pass 1: the bright parts of the scene into renderTarget1.
                bloomExtractEffect.Parameters["BloomThreshold"].SetValue(Settings.BloomThreshold);
                DrawFullscreenQuad(sceneRenderTarget, renderTarget1, bloomExtractEffect);

                // Pass 2: blur them across into renderTarget2.
                SetBlurEffectParameters(1.0f / (float)renderTarget1.Width, 0);
                DrawFullscreenQuad(renderTarget1, renderTarget2, gaussianBlurEffect);

                // Pass 3: blur them down, back into renderTarget1.
                SetBlurEffectParameters(0, 1.0f / (float)renderTarget1.Height);
                DrawFullscreenQuad(renderTarget2, renderTarget1, gaussianBlurEffect);

                // Pass 4: the blurred glow over the scene into finalrendertarget.
                EffectParameterCollection parameters = bloomCombineEffect.Parameters;
                parameters["BloomIntensity"].SetValue(Settings.BloomIntensity);
                parameters["BaseIntensity"].SetValue(Settings.BaseIntensity);
                parameters["BloomSaturation"].SetValue(Settings.BloomSaturation);
                parameters["BaseSaturation"].SetValue(Settings.BaseSaturation);
                parameters["BaseTexture"].SetValue(sceneRenderTarget);
                DrawFullscreenQuad(renderTarget1, finalrendertarget, bloomCombineEffect);
            }
            else
            {
                DrawFullscreenQuad(sceneRenderTarget, finalrendertarget, null);
            }

            DrawFullscreenQuad(finalrendertarget, null, null);
        }

        /// <summary>
        /// Draws texture over the whole of renderTarget (the back buffer when null) through effect.
        /// </summary>
        void DrawFullscreenQuad(Texture2D texture, RenderTarget2D renderTarget, Effect effect)
        {
            GraphicsDevice.SetRenderTarget(renderTarget);
            int width = renderTarget == null ? GraphicsDevice.PresentationParameters.BackBufferWidth : renderTarget.Width;
            int height = renderTarget == null ? GraphicsDevice.PresentationParameters.BackBufferHeight : renderTarget.Height;

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, effect);
            spriteBatch.Draw(texture, new Rectangle(0, 0, width, height), Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Sets the Gaussian blur's sample weights and offsets for one direction (dx, dy in
        /// texture coordinates per pixel).
        /// </summary>
        void SetBlurEffectParameters(float dx, float dy)
        {
            EffectParameter weightsParameter = gaussianBlurEffect.Parameters["SampleWeights"];
            EffectParameter offsetsParameter = gaussianBlurEffect.Parameters["SampleOffsets"];

            int sampleCount = weightsParameter.Elements.Count;
            float[] sampleWeights = new float[sampleCount];
            Vector2[] sampleOffsets = new Vector2[sampleCount];

            // The centre sample, then pairs of samples either side of it.
            sampleWeights[0] = ComputeGaussian(0);
            sampleOffsets[0] = Vector2.Zero;
            float totalWeights = sampleWeights[0];

            for (int i = 0; i < sampleCount / 2; i++)
            {
                float weight = ComputeGaussian(i + 1);
                sampleWeights[i * 2 + 1] = weight;
                sampleWeights[i * 2 + 2] = weight;
                totalWeights += weight * 2;

                // Offsets fall between texels, so linear filtering reads two texels per sample.
                float sampleOffset = i * 2 + 1.5f;
                Vector2 delta = new Vector2(dx, dy) * sampleOffset;
                sampleOffsets[i * 2 + 1] = delta;
                sampleOffsets[i * 2 + 2] = -delta;
            }

            // The weights add up to one, so the blur keeps the brightness.
            for (int i = 0; i < sampleWeights.Length; i++)
            {
                sampleWeights[i] /= totalWeights;
            }

            weightsParameter.SetValue(sampleWeights);
            offsetsParameter.SetValue(sampleOffsets);
        }

        float ComputeGaussian(float n)
        {
            float theta = Settings.BlurAmount;
            return (float)((1.0 / Math.Sqrt(2 * Math.PI * theta)) * Math.Exp(-(n * n) / (2 * theta * theta)));
        }
    }
}
