using System;

namespace HexyTrench
{
    /// <summary>
    /// The values that shape the bloom post-process: which pixels glow, how far the glow spreads,
    /// and how the glow and the scene are mixed back together.
    /// </summary>
    public class BloomSettings
    {
        public readonly string Name;

        // Pixels brighter than this (0 to 1) feed the glow.
        public readonly float BloomThreshold;

        // Spread of the Gaussian blur over the glow.
        public readonly float BlurAmount;

        // Brightness of the glow and of the scene when combined.
        public readonly float BloomIntensity;
        public readonly float BaseIntensity;

        // Colour saturation of the glow and of the scene when combined (0 grey, 1 unchanged).
        public readonly float BloomSaturation;
        public readonly float BaseSaturation;

        public BloomSettings(string name, float bloomThreshold, float blurAmount,
                             float bloomIntensity, float baseIntensity,
                             float bloomSaturation, float baseSaturation)
        {
            Name = name;
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
            BloomSaturation = bloomSaturation;
            BaseSaturation = baseSaturation;
        }
    }
}
