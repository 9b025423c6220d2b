/*
 * A help screen that loads its background texture, sets zero pages, and takes its tip from
 * jigProgram.gruntassultgetnewtip.
 */
using HexyTrench;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ExtreameJigsawMadness.jigscreens
{
	internal class gruntassulthelpscreen : controllscreen
	{
		public override void loadtextuires()
		{
			backgroundtexture = content.Load<Texture2D>("textures\\gruntassultloadingscreen");
			numberofpages = 0;
		}
		public override void getnewtip()
		{
			tip = jigProgram.gruntassultgetnewtip();
		}
	}
}
