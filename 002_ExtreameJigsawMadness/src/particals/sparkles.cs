using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ExtreameJigsawMadness.particals
{
    /// <summary>
    /// White sparkle burst, the partner of Sparklesred. Particles spread evenly in every direction
    /// with no gravity and grow about fourfold over their life.
    /// </summary>
    public class Sparkles : jigpartcalsystem
    {
        public Sparkles(Game game, ContentManager content)
            : base(game, content)
        {

        }

        protected override void InitializeSettings(jigParticleSettings settings)
        {
            settings.TextureName = "sparkle";

            settings.MaxParticles = 2400;

            settings.Duration = TimeSpan.FromSeconds(1.2f);
            settings.DurationRandomness = 0.8f;

            settings.MinHorizontalVelocity = -150;
            settings.MaxHorizontalVelocity = 150;
            settings.MinVerticalVelocity = -150;
            settings.MaxVerticalVelocity = 150;

            settings.Gravity = new Vector3(0, 0, 0);
            settings.MinRotateSpeed = -1.0f;
            settings.MaxRotateSpeed = 1.0f;

            settings.MinColor = new Color(255, 255, 255, 255);
            settings.MaxColor = new Color(255, 255, 255, 255);

            settings.MinStartSize = 10;
            settings.MaxStartSize = 15;

            settings.MinEndSize = 40;
            settings.MaxEndSize = 60;

            settings.SourceBlend = Blend.SourceAlpha;
            // Additive blending brightens overlapping sparkles instead of covering them.
            settings.DestinationBlend = Blend.One;
        }
    }
}
