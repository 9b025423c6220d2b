/*
 * Picks and plays background tracks for a pool screen and draws a small panel naming the current
 * track. gettracks fills three parallel arrays of songs, artists and titles that share one index.
 * changesong picks an index, plays that song and copies its title and artist into fields that Draw
 * reads. Draw sizes a background box to fit the longer of the two text lines and places it from
 * offset and hudconor. LoadContent must run before Draw, since it loads the box textures and the
 * font that Draw uses.
 */
namespace NormalMappingEffect
{
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Quadetix;
#endregion


    class poolmusicplayer : Supermusicplayer
    {
        
        public poolmusicplayer(Game game)
            : base(game)
        {

        }

        public   override void changesong()
        {
            // While gameincontrollofmusig is false nothing changes, so the current song, lastsong
            // and the shown text all stay as they were.
            if (gameincontrollofmusig == true)
            {
                Random ifepos = new Random();

                int thesongtoplau = 0;
                bool acessptable = false;
                // Overdrive always takes the last track. The random pick below never yields that
                // index, so the last track plays only in overdrive.
                if (overdrive == true)
                {
                    thesongtoplau = music.Length - 1;                   

                }
                else
                {
                                  
                    do
                    {
                        
                        // Next(n) never returns n, so with four tracks this yields 0, 1 or 2.
                        // The loop needs at least two candidates; with one candidate equal to
                        // lastsong it would never end.
                        thesongtoplau = ifepos.Next(music.Length-1);

                        // Rejecting lastsong stops the random path from playing the same track
                        // twice in a row.
                        if (thesongtoplau != lastsong)
                        {
                            acessptable = true;

                        }
                    }
                    while (acessptable == false);

                }

                // Title and artist are read with the same index as the song, so all three arrays
                // must stay aligned and of equal length.
                lastsong = thesongtoplau;
                MediaPlayer.Play(music[thesongtoplau]);
                
                currentsongtitle = basetrackname[thesongtoplau];
                currentsongartist = baseartists[thesongtoplau];
            }
        }
        
        
        public override void Draw(GameTime gameTime)
        {
            // Once offset reaches -600 or less, the whole panel is skipped for that frame.
            if (offset > -600)
            {
                // The box starts 90 wide and grows to the scaled width of the longer line plus 40
                // of padding. For example, a title measuring 200 at full size gives 200 × 0.8 + 40
                // = 200.
                float thewidthofthequad          = 90;
                float songtilescale = 0.8f;
                string songtitle = "Title:  " + currentsongtitle;
                string songartist = "Artist:  " + currentsongartist;

                float paddingY = 70f;
                float paddingX = 40f;
                float songtitlewidthhoiz = floatingnumberfont.MeasureString(songtitle).X * songtilescale;
                if (songtitlewidthhoiz + paddingX > thewidthofthequad)
                {
                    thewidthofthequad = floatingnumberfont.MeasureString(songtitle).X * songtilescale + paddingX;
                }
                if (floatingnumberfont.MeasureString(songartist).X * songtilescale + paddingX > thewidthofthequad)
                {
                        thewidthofthequad = floatingnumberfont.MeasureString(songartist).X * songtilescale + paddingX;
                }



                // Both scales divide by the outline texture's size, so the drawn box is
                // thewidthofthequad by 70 in screen units whatever the texture's size. An outline
                // 100 wide with a 200-wide box gives a scale of 2.
                float finalscaleX = thewidthofthequad / (backgroundoutline.Width);
                float outline = 0f;
                float finalscaleY = paddingY / (backgroundoutline.Height);
                // With a back buffer 720 high, offset 0 and hudconor at zero, the anchor is (60,
                // 630). A larger hudconor moves it right and up.
                Vector2 numbersPos = new Vector2(60+offset, GraphicsDevice.PresentationParameters.BackBufferHeight - 90);

                 numbersPos.X = numbersPos.X + hudconor.X;
                 numbersPos.Y = numbersPos.Y - hudconor.Y;

                
                
                DrawOrder = 10;
                float floatingnumbertrans = 1f;






                spritebatch.Begin();



                float thefunnyvalue2 = 1f;







                // The box is drawn 20 left of the anchor, half the horizontal padding, so text
                // placed at the anchor sits inside it.
                spritebatch.Draw(backgroundtexture, new Vector2(numbersPos.X - (paddingX / 2), numbersPos.Y), null, screencolor, 0, new Vector2(0, backgroundoutline.Width / 2f), new Vector2(finalscaleX + outline, finalscaleY + outline), SpriteEffects.None, 0);
                // The outline uses screencolor scaled to 29 percent in every channel including
                // alpha, which makes it a faint tint over the background.
                spritebatch.Draw(backgroundoutline, new Vector2(numbersPos.X - (paddingX / 2), numbersPos.Y), null, new Color((screencolor * thefunnyvalue2).ToVector4() * .29f), 0, new Vector2(0, backgroundoutline.Width / 2f), new Vector2(finalscaleX, finalscaleY),SpriteEffects.None,0);

                spritebatch.Draw(backgroundtexture, new Vector2(numbersPos.X - (paddingX / 2), numbersPos.Y), null, screencolor, 0, new Vector2(0, backgroundoutline.Width / 2f), new Vector2(finalscaleX + outline, finalscaleY + outline), SpriteEffects.FlipHorizontally, 0);
                spritebatch.Draw(backgroundtexture, new Vector2(numbersPos.X - (paddingX / 2), numbersPos.Y), null, screencolor, 0, new Vector2(0, backgroundoutline.Width / 2f), new Vector2(finalscaleX + outline, finalscaleY + outline), SpriteEffects.FlipHorizontally, 0);


                spritebatch.Draw(backgroundoutline, new Vector2(numbersPos.X - (paddingX / 2), numbersPos.Y), null, new Color((screencolor * thefunnyvalue2).ToVector4() * .29f), 0, new Vector2(0, backgroundoutline.Width / 2f), new Vector2(finalscaleX, finalscaleY), SpriteEffects.None, 0);


                Vector2 songfontorgn = numbersPos;
                // The title's top is raised by 15 plus half its scaled height, and the artist line
                // is placed 30 below it.
                songfontorgn.Y = songfontorgn.Y - 15;
                songfontorgn.Y = songfontorgn.Y - ((floatingnumberfont.MeasureString(songtitle).Y * songtilescale) / 2);
                Vector2 theorgnoftextdraw = new Vector2(0, 0);
                Vector2 offsetforshawdow = new Vector2(1, 1);
                // Each line is drawn first in black, offset one unit down and right, then in white
                // on top to give a drop shadow. Reversing the order would cover the white text.
                spritebatch.DrawString(floatingnumberfont, songtitle, songfontorgn + offsetforshawdow, Color.Black * floatingnumbertrans, 0, theorgnoftextdraw, songtilescale, SpriteEffects.None, 0);
                spritebatch.DrawString(floatingnumberfont, songtitle, songfontorgn , Color.White * floatingnumbertrans, 0, theorgnoftextdraw, songtilescale, SpriteEffects.None, 0);
                songfontorgn.Y = songfontorgn.Y + 30;
                songartist = "Artist:  " + currentsongartist;
                spritebatch.DrawString(floatingnumberfont, songartist, songfontorgn + offsetforshawdow, Color.Black * floatingnumbertrans, 0, theorgnoftextdraw, songtilescale, SpriteEffects.None, 0);
                spritebatch.DrawString(floatingnumberfont, songartist, songfontorgn , Color.White * floatingnumbertrans, 0, theorgnoftextdraw, songtilescale, SpriteEffects.None, 0);





               


                spritebatch.End();


            }
        }

        protected override void LoadContent()
        {
            // The base class loads its own content first; the three assets loaded here are the
            // ones Draw uses.
            base.LoadContent();
            backgroundtexture = content.Load<Texture2D>(@"Content\poolinterface\poolmenuboxbackground");
            backgroundoutline = content.Load<Texture2D>(@"Content\poolinterface\poolmenuboxbackgroundoutside");
            floatingnumberfont = content.Load<SpriteFont>(@"Content\fonts\Poolmenufont");
        }
       


        public   override void gettracks()
        {
            // Four tracks are loaded, and each of the three arrays has one slot per track at the
            // same index.
            music = new Song[4];
            baseartists = new string[4];
            basetrackname = new string[4];

            music[0] = content.Load<Song>(@"Content\mp3s\Aerotake");
            baseartists[0] = "Aerotake";
            basetrackname[0] = "I Had A Feeling Like I Might";



            music[1] = content.Load<Song>(@"Content\mp3s\Deliberate Thought");
            baseartists[1] = "Kevin MacLeod";
            basetrackname[1] = "Deliberate Thought";


            music[2] = content.Load<Song>(@"Content\mp3s\DJ-Masque_Oceanic-Dawn-320");
            baseartists[2] = "DJ-Masque";
            basetrackname[2] = "Oceanic Dawn";



            music[3] = content.Load<Song>(@"Content\mp3s\Robert-Meyers_Fresh-Air-320");
            baseartists[3] = "Robert Meyers";
            basetrackname[3] = "Freash Air";

          
           
        }




        
    }
}
