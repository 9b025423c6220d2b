// Stands in for the Hexy demo game as the pool reaches it: the engine's tutorialscreen stand-in.
using Microsoft.Xna.Framework.Net;
using HexyTrench;

namespace NormalMappingEffect.screens
{
    /// <summary>
    /// The Hexy Trench tutorial reached from the pool's other-games entry.
    /// </summary>
    class poolhexytutioralscreen : tutorialscreen
    {
        public poolhexytutioralscreen(NetworkSession networkSession)
            : base(networkSession)
        {
        }
    }
}
