/*
 * Declares the nested data types that the partial poolscreen class shares across its files. The
 * pocket and ballsucker structs each pair a position with a radius, colissionface bundles a
 * polygon's points with its normal and bounding volumes, and cuestate holds the cue's aim and
 * power values. The enums name packet kinds, animation modes, network quality, game type,
 * ball-in-hand range and foul penalties. Most enums give explicit numbers, so each member is
 * pinned to a fixed integer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using HexyTrench;
using System.Drawing;
using Color = Microsoft.Xna.Framework.Color;
using Microsoft.Xna.Framework.Media;


namespace NormalMappingEffect
{
    public partial class poolscreen : GameScreen
    {

        public struct pocket
        {
            /// <summary>
            /// Being a struct, a pocket is copied on assignment, so editing a copy taken from a
            /// collection does not change the stored one.
            /// </summary>
            public Vector3 position;
            public float radius;
        }
        // this is are ball sucker storage

        public struct ballsucker
        {
            public Vector3 position;
            public float radius;
        }


        /// <summary>
        /// Renumbering or reordering these members changes the integer any stored or compared value
        /// maps to.
        /// </summary>
        public enum PacketTypes
        {
            cuehightrotationpower = 0,
            ballpos = 1,
            ballpotted = 2,
            endturn = 3,
            playerturn = 4,
            fouled = 5,
            impact = 6,
            winner = 7,
            playeratstart = 8,
            lerpoutofintrocamera = 9,
            wantsrematch = 10,
            visits = 11,
            quickrestart = 12,
            playedshot = 13,
            changedteam = 14,
            avatardata = 15,
            remoteplayergotalldata = 16,
            gametyeinfo = 17,
            kicked = 18,
        };
        

        public enum AnimationPlaybackMode
        {
            CelebrateAndWave,
            Celebrate,
            Wave
        };
        private enum NetworkQuality
        {
            Typical,
            Poor,
            Perfect
        };


        public enum gametype
        {

            eightball = 0,
            nineball = 1,
            UkBlackBall = 2,
        }

        public struct colissionface
        {

            /// <summary>
            /// Nothing here computes the bounds from the points, so whoever fills points must set
            /// both bounding volumes to match.
            /// </summary>
            public Vector3[] points;
            public Vector3 normal;
            public BoundingSphere myboundingsphere;
            public BoundingBox myboundingbox;
        }



        public enum inhandrange
        {
            wholetable =0,
            Baulk = 1,

        }

        /// <summary>
        /// None is the last value (3), not zero, so a default foulmode is Ballinhand.
        /// </summary>
        public enum foulmode
        {
            Ballinhand = 0,
            twoShots = 1,
            Ballinhand2shots = 2,
            None = 3,
        

        }

        // this is are values for are cue position

        public struct cuestate
        {
            /// <summary>
            /// Copying a cuestate copies every field, so changes made through a copy do not reach
            /// the original.
            /// </summary>
            public float cuerotation;
            public float cuehight;
            public float cuepower;
            public float chargedpower;
            public bool holdinga;
            public bool finishedplacingwhite;//fixed position 
            public float shoveamount;
        }
    }
}
