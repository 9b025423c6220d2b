using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ExtreameJigsawMadness.particals
{
    /// <summary>
    /// A particle system drawn as textured point sprites. Each particle starts at a position with a
    /// velocity and random values picked when it is added; its place, size, colour and spin follow
    /// from its age and the settings. Sprites are projected through the camera that SetCamera gives,
    /// with sizes in pixels for an orthographic camera as wide and high as the screen.
    /// </summary>
    public abstract class jigpartcalsystem : DrawableGameComponent
    {
        public jigParticleSettings settings = new jigParticleSettings();

        ContentManager content;
        Texture2D texture;
        SpriteBatch spritebatch;

        Matrix view = Matrix.Identity;
        Matrix projection = Matrix.Identity;

        class particle
        {
            public Vector3 position;
            public Vector3 velocity;
            public float time;
            // Four random values from 0 to 1: duration, size, rotation and colour.
            public Vector4 random;
        }

        List<particle> particles = new List<particle>();

        // Seconds this system has been updated for; particles record it when added.
        float currentTime;

        static Random random = new Random();

        // The blend state built from settings.SourceBlend and settings.DestinationBlend.
        BlendState madeblendstate;

        protected jigpartcalsystem(Game game, ContentManager content)
            : base(game)
        {
            this.content = content;
        }

        public override void Initialize()
        {
            InitializeSettings(settings);
            base.Initialize();
        }

        /// <summary>
        /// Each kind of particle system fills in its settings here.
        /// </summary>
        protected abstract void InitializeSettings(jigParticleSettings settings);

        protected override void LoadContent()
        {
            texture = content.Load<Texture2D>(settings.TextureName);
            spritebatch = new SpriteBatch(GraphicsDevice);
            base.LoadContent();
        }

        /// <summary>
        /// Sets the camera the particles are drawn through.
        /// </summary>
        public void SetCamera(Matrix view, Matrix projection)
        {
            this.view = view;
            this.projection = projection;
        }

        /// <summary>
        /// Adds a particle at position. Its velocity is the given one, scaled by
        /// EmitterVelocitySensitivity, plus random speeds from the settings' ranges. When
        /// MaxParticles are alive the particle is not added.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            if (particles.Count >= settings.MaxParticles)
                return;

            velocity *= settings.EmitterVelocitySensitivity;
            velocity.X += MathHelper.Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity, (float)random.NextDouble());
            velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity, (float)random.NextDouble());
            velocity.Z += MathHelper.Lerp(settings.MinZvelocity, settings.MaxZvelocity, (float)random.NextDouble());

            particle newparticle = new particle();
            newparticle.position = position;
            newparticle.velocity = velocity;
            newparticle.time = currentTime;
            newparticle.random = new Vector4((float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble());
            particles.Add(newparticle);
        }

        /// <summary>
        /// Age scaled by the particle's duration randomness, and that age as a fraction of the
        /// duration (0 new, 1 at the end of its life).
        /// </summary>
        float getage(particle p, out float normalizedAge)
        {
            float age = (currentTime - p.time) * (1 + p.random.X * settings.DurationRandomness);
            normalizedAge = MathHelper.Clamp(age / (float)settings.Duration.TotalSeconds, 0, 1);
            return age;
        }

        public override void Update(GameTime gameTime)
        {
            currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Particles at the end of their life are retired.
            particles.RemoveAll(delegate(particle p)
            {
                float normalizedAge;
                getage(p, out normalizedAge);
                return normalizedAge >= 1;
            });

            base.Update(gameTime);
        }

        BlendState getblendstate()
        {
            BlendState state = settings.BlendState;
            if (state == BlendState.NonPremultiplied
                && (settings.SourceBlend != state.ColorSourceBlend || settings.DestinationBlend != state.ColorDestinationBlend))
            {
                if (madeblendstate == null || madeblendstate.ColorSourceBlend != settings.SourceBlend || madeblendstate.ColorDestinationBlend != settings.DestinationBlend)
                {
                    madeblendstate = new BlendState();
                    madeblendstate.ColorSourceBlend = settings.SourceBlend;
                    madeblendstate.AlphaSourceBlend = settings.SourceBlend;
                    madeblendstate.ColorDestinationBlend = settings.DestinationBlend;
                    madeblendstate.AlphaDestinationBlend = settings.DestinationBlend;
                }
                state = madeblendstate;
            }
            return state;
        }

        public override void Draw(GameTime gameTime)
        {
            if (particles.Count > 0)
            {
                GraphicsDevice device = GraphicsDevice;
                Viewport viewport = device.Viewport;
                Matrix viewprojection = view * projection;
                float duration = (float)settings.Duration.TotalSeconds;
                Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);

                BlendState oldblend = device.BlendState;
                DepthStencilState olddepth = device.DepthStencilState;
                RasterizerState oldrasterizer = device.RasterizerState;
                SamplerState oldsampler = device.SamplerStates[0];

                spritebatch.Begin(SpriteSortMode.Deferred, getblendstate(), SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone);
                foreach (particle p in particles)
                {
                    float normalizedAge;
                    float age = getage(p, out normalizedAge);

                    // The speed eases from its start to EndVelocity times it over the life; gravity
                    // pulls on top of that.
                    Vector3 position = p.position;
                    float startVelocity = p.velocity.Length();
                    if (startVelocity > 0)
                    {
                        float endVelocity = startVelocity * settings.EndVelocity;
                        float velocityIntegral = startVelocity * normalizedAge + (endVelocity - startVelocity) * normalizedAge * normalizedAge / 2;
                        position += (p.velocity / startVelocity) * velocityIntegral * duration;
                    }
                    position += settings.Gravity * age * normalizedAge;

                    Vector4 clip = Vector4.Transform(new Vector4(position, 1), viewprojection);
                    if (clip.W <= 0)
                        continue;
                    Vector2 screenpos = new Vector2((clip.X / clip.W + 1) * 0.5f * viewport.Width + viewport.X,
                                                    (1 - clip.Y / clip.W) * 0.5f * viewport.Height + viewport.Y);

                    float startSize = MathHelper.Lerp(settings.MinStartSize, settings.MaxStartSize, p.random.Y);
                    float endSize = MathHelper.Lerp(settings.MinEndSize, settings.MaxEndSize, p.random.Y);
                    float size = MathHelper.Lerp(startSize, endSize, normalizedAge) * projection.M22 * viewport.Height / 2 / clip.W;

                    float rotation = MathHelper.Lerp(settings.MinRotateSpeed, settings.MaxRotateSpeed, p.random.Z) * age;

                    // Fades in quickly and out slowly over the life.
                    Vector4 colour = Vector4.Lerp(settings.MinColor.ToVector4(), settings.MaxColor.ToVector4(), p.random.W);
                    colour.W *= normalizedAge * (1 - normalizedAge) * (1 - normalizedAge) * 6.7f;

                    spritebatch.Draw(texture, screenpos, null, new Color(colour), rotation, origin, size / texture.Width, SpriteEffects.None, 0);
                }
                spritebatch.End();

                device.BlendState = oldblend;
                device.DepthStencilState = olddepth;
                device.RasterizerState = oldrasterizer;
                device.SamplerStates[0] = oldsampler;
            }
            base.Draw(gameTime);
        }
    }
}
