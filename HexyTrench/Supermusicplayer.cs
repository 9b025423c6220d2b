using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Quadetix
{
    /// <summary>
    /// The games' music player. Plays random tracks from Content through MediaPlayer, keeps the
    /// last track of music for overdrive, starts the next track when one ends unless stopped, and
    /// slides in a caption box naming the track that has just started.
    /// </summary>
    public class Supermusicplayer : DrawableGameComponent
    {
        public SpriteBatch spritebatch;
        public SpriteFont floatingnumberfont;
        public ContentManager content;
        public Texture2D backgroundtexture;
        public Texture2D backgroundoutline;

        // music, basetrackname and baseartists share indices; the last entry is the overdrive track.
        public Song[] music;
        public string[] basetrackname;
        public string[] baseartists;

        public string currentsongtitle = "";
        public string currentsongartist = "";
        public int lastsong = -1;

        // Caption slide: 0 is fully on screen, -600 or less is off screen and not drawn.
        public float offset = -610;
        public Vector2 hudconor = Vector2.Zero;
        public Color screencolor = Color.White;

        // While false, changesong does nothing and the current song stays.
        public bool gameincontrollofmusig = true;
        // While true, changesong plays the last track of music.
        public bool overdrive = false;
        // While true, no music plays.
        public bool stopped = false;

        Random random = new Random();
        Song shownsong;
        bool wasplaying;
        float captiontimer;

        public Supermusicplayer(Game game)
            : base(game)
        {
            DrawOrder = 10;
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            spritebatch = new SpriteBatch(GraphicsDevice);
            // No root directory: asset names start with "Content\".
            content = new ContentManager(Game.Services);
            backgroundtexture = content.Load<Texture2D>(@"Content\textures\newiconbackground");
            backgroundoutline = content.Load<Texture2D>(@"Content\textures\newtickbox");
            floatingnumberfont = content.Load<SpriteFont>(@"Content\Fonts\smallmainfont");
            gettracks();
        }

        /// <summary>
        /// Fills music, baseartists and basetrackname. Index 3 is the overdrive track.
        /// </summary>
        public virtual void gettracks()
        {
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
            basetrackname[3] = "Fresh Air";
        }

        /// <summary>
        /// Plays the overdrive track when overdrive is set, otherwise a random other track that is
        /// not the previous one, and sets the caption texts.
        /// </summary>
        public virtual void changesong()
        {
            if (gameincontrollofmusig == true)
            {
                int thesongtoplau = music.Length - 1;
                if (overdrive == false && music.Length > 1)
                {
                    do
                    {
                        thesongtoplau = random.Next(music.Length - 1);
                    }
                    while (thesongtoplau == lastsong && music.Length > 2);
                }
                lastsong = thesongtoplau;
                MediaPlayer.Play(music[thesongtoplau]);
                currentsongtitle = basetrackname[thesongtoplau];
                currentsongartist = baseartists[thesongtoplau];
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (stopped)
            {
                if (MediaPlayer.State != MediaState.Stopped)
                {
                    MediaPlayer.Stop();
                }
            }
            else if (MediaPlayer.State == MediaState.Stopped)
            {
                changesong();
            }

            // A song that has just started shows its caption for four seconds.
            bool playing = MediaPlayer.State == MediaState.Playing;
            if (playing && (!wasplaying || MediaPlayer.Queue.ActiveSong != shownsong))
            {
                shownsong = MediaPlayer.Queue.ActiveSong;
                captiontimer = 4f;
            }
            wasplaying = playing;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (captiontimer > 0)
            {
                captiontimer -= elapsed;
                offset = Math.Min(0, offset + 1200 * elapsed);
            }
            else
            {
                offset = Math.Max(-610, offset - 1200 * elapsed);
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (offset > -600)
            {
                float songtilescale = 0.8f;
                string songtitle = "Title:  " + currentsongtitle;
                string songartist = "Artist:  " + currentsongartist;
                float paddingX = 40f;
                float paddingY = 70f;
                float thewidthofthequad = Math.Max(90, Math.Max(floatingnumberfont.MeasureString(songtitle).X, floatingnumberfont.MeasureString(songartist).X) * songtilescale + paddingX);

                Vector2 numbersPos = new Vector2(60 + offset + hudconor.X, GraphicsDevice.PresentationParameters.BackBufferHeight - 90 - hudconor.Y);
                Vector2 boxscale = new Vector2(thewidthofthequad / backgroundoutline.Width, paddingY / backgroundoutline.Height);
                Vector2 boxpos = new Vector2(numbersPos.X - (paddingX / 2), numbersPos.Y - paddingY / 2);

                spritebatch.Begin();
                spritebatch.Draw(backgroundtexture, boxpos, null, screencolor, 0, Vector2.Zero, new Vector2(thewidthofthequad / backgroundtexture.Width, paddingY / backgroundtexture.Height), SpriteEffects.None, 0);
                spritebatch.Draw(backgroundoutline, boxpos, null, new Color(screencolor.ToVector4() * .29f), 0, Vector2.Zero, boxscale, SpriteEffects.None, 0);

                Vector2 songfontorgn = new Vector2(numbersPos.X, numbersPos.Y - 15 - (floatingnumberfont.MeasureString(songtitle).Y * songtilescale) / 2);
                Vector2 offsetforshawdow = new Vector2(1, 1);
                spritebatch.DrawString(floatingnumberfont, songtitle, songfontorgn + offsetforshawdow, Color.Black, 0, Vector2.Zero, songtilescale, SpriteEffects.None, 0);
                spritebatch.DrawString(floatingnumberfont, songtitle, songfontorgn, Color.White, 0, Vector2.Zero, songtilescale, SpriteEffects.None, 0);
                songfontorgn.Y += 30;
                spritebatch.DrawString(floatingnumberfont, songartist, songfontorgn + offsetforshawdow, Color.Black, 0, Vector2.Zero, songtilescale, SpriteEffects.None, 0);
                spritebatch.DrawString(floatingnumberfont, songartist, songfontorgn, Color.White, 0, Vector2.Zero, songtilescale, SpriteEffects.None, 0);
                spritebatch.End();
            }
            base.Draw(gameTime);
        }
    }
}
