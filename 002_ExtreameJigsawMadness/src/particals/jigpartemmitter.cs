using System;
using Microsoft.Xna.Framework;

namespace ExtreameJigsawMadness.particals
{
    /// <summary>
    /// Spawns particles at a steady rate along the path the emitter moved between updates.
    /// </summary>
    public class jigpartemmitter
    {
        jigpartcalsystem particleSystem;
        float timeBetweenParticles;
        Vector3 previousPosition;
        float timeLeftOver;

        public jigpartemmitter(jigpartcalsystem particleSystem, float particlesPerSecond,
                     Vector3 initialPosition)
        {
            this.particleSystem = particleSystem;

            // particlesPerSecond must be positive: zero gives an infinite interval so nothing
            // spawns, and a negative value makes the loop in Update never end.
            timeBetweenParticles = 1.0f / particlesPerSecond;

            previousPosition = initialPosition;
        }

        public void Update(GameTime gameTime, Vector3 newPosition)
        {
            if (gameTime == null)
                throw new ArgumentNullException("gameTime");

            // How much time has passed since the last update?
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Zero elapsed time is skipped to avoid dividing by zero in the velocity and mu.
            if (dt > 0)
            {
                // Work out the emitter velocity, based on how much it moved since
                // the previous update.
                Vector3 velocity = (newPosition - previousPosition) / dt;

                float timeToSpend = timeLeftOver + dt;
                // Starts negative so spacing continues from the last update. With interval 0.1,
                // leftover 0.08 and dt 0.05, one particle spawns at currentTime 0.02, mu 0.4.
                float currentTime = -timeLeftOver;


                // Counter for looping over the time interval.
                while (timeToSpend > timeBetweenParticles)
                {
                    currentTime += timeBetweenParticles;
                    timeToSpend -= timeBetweenParticles;

                    // Work out the optimal position for this particle. This will produce
                    // evenly spaced particles regardless of the object speed, particle
                    // creation frequency, or game update rate.
                    float mu = currentTime / dt;

                    Vector3 position = Vector3.Lerp(previousPosition, newPosition, mu);

                    // Create the particle.
                    particleSystem.AddParticle(position, velocity * 0.1f);
                }

                // Store any time we didn't use, so it can be part of the next update.
                timeLeftOver = timeToSpend;
            }

            // Updated even when dt is zero, so movement during a pause is never filled with
            // particles later.
            previousPosition = newPosition;
        }
    }
}
