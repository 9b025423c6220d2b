using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

namespace HexyTrench
{
    /// <summary>
    /// What the menus and lobbies hand to the next game: the storage devices, and for each real
    /// player the control method (0 keyboard and mouse, 1-4 game pad One to Four) and colour.
    /// </summary>
    public class gameinfostorage
    {
        public StorageDevice singleplayerstorage;
        public StorageDevice[] playerstoragedeveces = new StorageDevice[4];

        /// <summary>
        /// The files a tutorial plays, in order.
        /// </summary>
        public List<string> playlist;

        public bool gruntassultvs;
        public int numberofrealplayer;
        public int[] controlmethods = new int[4];
        public Color[] coloures = new Color[4];
        public float[] waterdiffrence = new float[4];
        public bool[] aiplayer = new bool[4];

        /// <summary>
        /// The computer players' level, and whether the game is one the computer plays.
        /// </summary>
        public int ailevel;
        public bool aigame;
    }
}
