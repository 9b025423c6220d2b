using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ExtreameJigsawMadness.particals
{
    // Settings class controls the appearance and animation of a particle system.
    public class jigParticleSettings
    {
        // Name of the texture used to render particles.
        public string TextureName;


        // Maximum number of particles that can be displayed at one time.
        public int MaxParticles = 100;


        // How long should each particle live?
        public TimeSpan Duration = TimeSpan.FromSeconds(1);


        // If the duration is randomized, this specifies the amount of
        // random variation, in the range zero (no randomness) to one
        // (particle may live anywhere between zero and twice Duration).
        public float DurationRandomness = 0;


        // What fraction of the emitter velocity is passed on to its particles?
        public float EmitterVelocitySensitivity = 1;


        // Range of values controlling the particle horizontal speed. Each particle's
        // speed is chosen randomly at creation time.
        public float MinHorizontalVelocity = 0;
        /// <summary>
        /// Both limits default to zero, so this axis gets no speed unless set.
        /// </summary>
        public float MaxHorizontalVelocity = 0;


        //  Range of values controlling the particle Z speed. Each particle's speed
        //  is chosen randomly at creation time.
        public float MinZvelocity = 0;
        public float MaxZvelocity = 0;


        //  Range of values controlling the particle Vertical speed. Each particle's speed
        //  is chosen randomly at creation time.
        public float MinVerticalVelocity = 0;
        /// <summary>
        /// Min and Max equal gives every particle the same speed.
        /// </summary>
        public float MaxVerticalVelocity = 0;

        //  Range of values controlling the particle Rotate speed. Each particle's speed
        //  is chosen randomly at creation time.
        public float MinRotateSpeed = 0;
        public float MaxRotateSpeed = 0;
        // Acceleration applied to all particles.
        public Vector3 Gravity = Vector3.Zero;
        public float EndVelocity = 1;

        // Range of values controlling the particle color
        public Color MinColor = Color.White;
        public Color MaxColor = Color.White;

        // Range of values controlling how big particles are when they are
        // first created.
        public float MinStartSize = 100;
        /// <summary>
        /// Equal start and end sizes by default keep particles at a constant 100.
        /// </summary>
        public float MaxStartSize = 100;

        // Range of values controlling how big particles are when they
        // retire at the end of their lifespan.
        public float MinEndSize = 100;
        public float MaxEndSize = 100;

        /// <summary>
        /// This default pair is the same one BlendState.NonPremultiplied uses.
        /// </summary>
        public Blend SourceBlend = Blend.SourceAlpha;
        public Blend DestinationBlend = Blend.InverseSourceAlpha;

        public BlendState BlendState = BlendState.NonPremultiplied;
    }
}
