/*
 * Holds the pool match settings on top of the shared game-info storage: rule choices stored as
 * integer levels, tournament settings, and a grid of per-team player slots. The tournament options
 * screen casts the shared storage to this type and writes its chosen levels here before it starts
 * a new game.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ExtreameJigsawMadness;
using ExtreameJigsawMadness.jigscreens;
using HexyTrench;
#endregion

namespace NormalMappingEffect
{
    public class poolgameinfostorage : Jiggameplayinfomationstorage
    {
        public bool twoshotscarry;
        public int controltype;
        public int calledshots;
        public int gametype;
        public int balltype;
        public int trajectorylevel;
        public int numberofplayer1;
        public int numberofplayer2;
        /// <summary>
        /// Starts true, and the tournament start sets it to false.
        /// </summary>
        public bool poolaigame = true;
        public bool torny;
        /// <summary>
        /// The tournament defaults below apply until a screen overwrites them; the tournament start
        /// copies the chosen AI level into tornyfirstrundailevel.
        /// </summary>
        public int tournyrounds=5;
        public int tournystartingailevel=5;
        public int tornyfirstrundailevel=2;
        public bool startednetworkmatch;
        public int foullevel;
        public int inhandrange;
        /// <summary>
        /// Describes one player slot: how it is controlled and whether it is AI or local.
        /// </summary>
        public struct poolteamplayer
        {
            public int controlermethod;
            public bool aiplayer;
            public bool localplayer;
        }
        /// <summary>
        /// Two teams of up to five players each (the keyboard and four pads), indexed [team, slot].
        /// </summary>
        public poolteamplayer[,] teamsplayers=new poolteamplayer[2,5];
    }
}
