/*
 * Gameplay storage that extends gameinfostorage with public fields for classic mode. These are a
 * flag, the next texture name, the next number of cuts, and a title and artist.
 */
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using ExtreameJigsawMadness.jigscreens;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using HexyTrench;

namespace ExtreameJigsawMadness
{
	public class Jiggameplayinfomationstorage : gameinfostorage
	{
		public Jiggameplayinfomationstorage()
		{
		}

		/// <summary>
		/// Turns classic mode on; the fields below hold the settings that go with it.
		/// </summary>
		public bool classicmode;

		public string classicmodenexttexture;

		public int classicmodenextnumberofcuts;

		public string classicmodetitle;

		public string classicmodeartist;
	}
}
