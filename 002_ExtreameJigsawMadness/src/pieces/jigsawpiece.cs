/*
 * Holds one puzzle piece's state and per-frame behaviour: falling, flying to a target, 90-degree
 * rotation snaps and a hover pulse. The draw methods place the piece with its group's scale about
 * the group centre. Pieces use the owning play screen for sounds, the sprite batch and outline
 * glow. They use a group object whose locked, beingpulled, scale and centre fields change how they
 * move and draw. Rotation is kept in degrees and converted to radians only when drawing. Clearing
 * attargetlocation after setting targetlocation starts a flight that snaps once within 7 units.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using ExtreameJigsawMadness.jigscreens;

namespace ExtreameJigsawMadness.pieces
{
    public class jigsawpiece
    {
        /// <summary>
        /// A grid coordinate pair, used for neighbouring cells.
        /// </summary>
        public struct sides
        {
            public int x;

            public int y;
        }

        /// <summary>
        /// Read by update and both draw methods with no null check, so it must be assigned before
        /// any of them runs.
        /// </summary>
        public jigsawplayscreen.piecegroup mygroup;

        public bool ingroup;
        public Vector2 myperfectposition;
        public Rectangle myboundingrectangle;

        public bool drop;

        public float finalrotatedrotation;

        public bool[] connected;

        public Vector2 velocity;

        public int cornorflip;

        public bool rotateleft;

        public bool rotateright;

        public jigsawplayscreen myscreen;

        public Texture2D cleantexture;

        public Texture2D beveldedtexture;

        public Texture2D mytexture;

        public Vector2 myposition;

        public float myrotation;

        /// <summary>
        /// The rotation captured when a 90-degree snap starts, so the snap's end angle stays fixed
        /// while the piece turns; setbaserotation marks that it has been captured.
        /// </summary>
        private float baserotation;

        private bool setbaserotation;

        public Vector2 rotatedposituion;

        public Vector2 startposition;
        /// <summary>
        /// Used in movetowardstarget to ease rotation by distance; it must be non-zero whenever
        /// randomrotate is false, or the ratio there becomes infinite or NaN.
        /// </summary>
        public float totalmovedistance;

        public float wantedrotation;

        public float oldrotation;

        public bool randomrotate;

        public float mainsquarewith;

        public float mainsquarhight;

        /// <summary>
        /// Filled by getmygridnumbers in the order above, right, below, left.
        /// </summary>
        public sides[] adjacentsquarenumbers;

        public int[] cornortextures;

        public int[] leftrighttextures;

        public int[] topdowntextures;

        public bool mouseover;

        private bool scaleup;

        public int mydraworderindex;

        public int drawnumber;

        public int mygridlocationx;

        public int mygridlocationy;

        public Vector2 targetlocation;

        public bool playerholdingpiece;

        public bool attargetlocation;

        public Vector2 mainsquarreupperleftpos;

        public Color[] mytexturedata;

        /// <summary>
        /// The hover pulse swings scale between scalemin and scalemax and returns it to basescale
        /// when the hover ends.
        /// </summary>
        private float scalemax;

        private float scalemin;

        private float basescale;

        private float scale;

        public Vector2 pulleddrawpos;

        public jigsawpiece()
        {
            this.myperfectposition = default(Vector2);
            this.connected = new bool[4];
            this.velocity = Vector2.Zero;
            this.rotatedposituion = default(Vector2);
            this.adjacentsquarenumbers = new sides[4];
            this.cornortextures = new int[4];
            this.leftrighttextures = new int[2];
            this.topdowntextures = new int[2];
            this.targetlocation = default(Vector2);
            // Starts true so that a new piece does not move until a target is set and this flag is
            // cleared.
            this.attargetlocation = true;
            this.mainsquarreupperleftpos = default(Vector2);
            this.mytexturedata = new Color[1];
            this.scalemax = 1.1f;
            this.scalemin = 0.9f;
            this.basescale = 1f;
            this.scale = 1f;
            this.pulleddrawpos = default(Vector2);
        }

        public void getmygridnumbers()
        {
            // Example: a piece at grid (3,5) gets neighbours (3,4), (4,5), (3,6) and (2,5). A
            // piece in row or column 0 gets a -1 coordinate, which users of this array have to
            // range-check.
            this.adjacentsquarenumbers[0].x = this.mygridlocationx;
            this.adjacentsquarenumbers[0].y = this.mygridlocationy - 1;
            this.adjacentsquarenumbers[1].x = this.mygridlocationx + 1;
            this.adjacentsquarenumbers[1].y = this.mygridlocationy;
            this.adjacentsquarenumbers[2].x = this.mygridlocationx;
            this.adjacentsquarenumbers[2].y = this.mygridlocationy + 1;
            this.adjacentsquarenumbers[3].x = this.mygridlocationx - 1;
            this.adjacentsquarenumbers[3].y = this.mygridlocationy;
        }


        private void movetowardstarget(GameTime gametime)
        {


            // The squared distance avoids a square root; the snap threshold of 49 below is 7
            // units.
            float distancefromtarget = Vector2.DistanceSquared(this.myposition, this.targetlocation);
            if (this.randomrotate)
            {
                // A random rotation picks one direction only when no snap is running, so each snap
                // finishes before another starts.
                if (!this.rotateleft && !this.rotateright)
                {
                    Random randomnumbergenator = new Random();
                    if (randomnumbergenator.NextDouble() > 0.5)
                    {
                        this.rotateright = true;
                    }
                    else
                    {
                        this.rotateleft = true;
                    }
                }
            }
            else
            {
                // If totalmovedistance is the starting distance, this ratio runs from 1 at the
                // start to 0 at the target. Because both distances are squared, at halfway it is
                // 0.25, so the rotation is already 75% of the way from oldrotation to
                // wantedrotation.
                float distanceleft = distancefromtarget / (this.totalmovedistance * this.totalmovedistance);
                this.myrotation = MathHelper.Lerp(this.wantedrotation, this.oldrotation, distanceleft);
            }
           // Once within 7 units the piece lands exactly on the target. Any running random snap is
           // cancelled, and the rotation is forced to wantedrotation before the placement cue
           // plays.
           if (distancefromtarget < 49f)
            {
               
                this.attargetlocation = true;
                this.myposition = this.targetlocation;
                if (this.randomrotate)
                {
                    this.rotateleft = false;
                    this.rotateright = false;
                    this.setbaserotation = false;
                }
                this.randomrotate = false;
                this.myrotation = this.wantedrotation;
                this.myscreen.soundBank.PlayCue("placekk");
            }
           else
           {
               Vector2 totargetdirction = this.targetlocation - this.myposition;
               totargetdirction.Normalize();
               // The piece moves 800 units per second, so a 16 ms frame moves it 12.8 units.
               // ElapsedGameTime.Milliseconds is only the 0–999 millisecond part of the TimeSpan,
               // so a frame lasting a second or more loses its whole seconds.
               this.myposition = this.myposition + (totargetdirction * (float)(((float)gametime.ElapsedGameTime.Milliseconds / 1000f)) * 800);
           }
        }
        public void update(GameTime gametime)
        {
            // A locked group is never treated as pulled.
            if (this.mygroup.locked == true)
                this.mygroup.beingpulled = false;
            if (this.drop && this.myposition.Y < 6000f)
            {
                // Gravity adds 30 units per second to velocity, but velocity is added to position
                // once per frame without time scaling; falling stops once Y reaches 6000.
                this.velocity = this.velocity + (new Vector2(0f, 30) * (float)(((float)gametime.ElapsedGameTime.Milliseconds / 1000f)));
                this.myposition = this.myposition + this.velocity;
            }
            if (!this.attargetlocation)
            {
                this.movetowardstarget(gametime);
            }
            // 300 degrees per second, so a 90-degree snap takes about 0.3 seconds.
            float snapsped = 300f;
            if (this.rotateleft)
            {
                if (!this.setbaserotation)
                {
                    this.baserotation = this.myrotation;
                    this.setbaserotation = true;
                }
                if (this.myrotation < this.baserotation + 90f)
                {
                    this.myrotation = this.myrotation + ((gametime.ElapsedGameTime.Milliseconds / 1000f) * snapsped);
                }
                else
                {
                    // The overshoot of the last frame is clamped to exactly 90 degrees from the
                    // base. Clearing setbaserotation lets the next snap capture a new base.
                    this.myrotation = this.baserotation + 90f;
                    this.setbaserotation = false;
                    this.rotateleft = false;
                }
            }
            else if (this.rotateright)
            {
                if (!this.setbaserotation)
                {
                    this.baserotation = this.myrotation;
                    this.setbaserotation = true;
                }
                if (this.myrotation > this.baserotation - 90f)
                {
                    this.myrotation = this.myrotation - ((gametime.ElapsedGameTime.Milliseconds / 1000f) * snapsped);
                }
                else
                {
                    this.myrotation = this.baserotation - 90f;
                    this.setbaserotation = false;
                    this.rotateright = false;
                }
            }
            // While hovered and not held, the scale changes by 0.3 per second and reverses at 1.1
            // and 0.9. The early returns end update here in every hover case.
            if (this.mouseover && !this.playerholdingpiece)
            {
                if (this.scaleup)
                {
                    if (this.scale < this.scalemax)
                    {
                        this.scale = this.scale + ((gametime.ElapsedGameTime.Milliseconds / 1000f) * 0.3f);
                        return;
                    }
                    else
                    {
                        this.scaleup = false;
                        return;
                    }
                }
                else
                {
                    if (this.scale > this.scalemin)
                    {
                        this.scale = this.scale - ((gametime.ElapsedGameTime.Milliseconds / 1000f) * 0.3f);
                        return;
                    }
                    else
                    {
                        this.scaleup = true;
                        return;
                    }
                }
            }
            else
            {
                // Leaving hover or picking the piece up resets the pulse to the base scale at
                // once.
                this.scale = this.basescale;
            }
        }

        public void drawpiececlean(GameTime gametime , float depth)
        {
            Vector2 drawpostion = this.myposition;
            // A pulled group is drawn at pulleddrawpos, while myposition keeps the piece's logical
            // location.
            if (this.mygroup.beingpulled)
            {
                drawpostion = this.pulleddrawpos;
            }
            // Scales the position about the group centre. Example: with the centre at (100,100)
            // and scale 0.5, a piece at (140,100) is drawn at (120,100).
            Matrix groupscalematrix = Matrix.CreateTranslation(new Vector3(-this.mygroup.groupcenterpoint, 0)) *
                Matrix.CreateScale(this.mygroup.scale) *
                Matrix.CreateTranslation(new Vector3(this.mygroup.groupcenterpoint, 0));
					
            Vector2 spot1 = Vector2.Transform(drawpostion, groupscalematrix);

            // The outline is drawn 1.5% larger than the group scale, tinted pale goldenrod and
            // multiplied by the screen's glow amount. Its origin is the texture centre, so it
            // rotates about the piece's middle.
            myscreen.spritebatch.Draw(this.cleantexture, spot1, null, new Color(Color.PaleGoldenrod.ToVector3() * myscreen.outlineglowamount), 
                MathHelper.ToRadians(this.myrotation), new Microsoft.Xna.Framework.Vector2(this.cleantexture.Width / 2f *1f, this.cleantexture.Height / 2f*1f), (this.mygroup.scale *1.015f), SpriteEffects.None, depth);



        }

    

        public void drawpiece(GameTime gametime, float depth)
        {

            Vector2 drawpostion = this.myposition;
            if (this.mygroup.beingpulled)
            {
                drawpostion = this.pulleddrawpos;
            }

            Matrix groupscalematrix = Matrix.CreateTranslation(new Vector3(-this.mygroup.groupcenterpoint, 0)) *
                Matrix.CreateScale(this.mygroup.scale) *
                Matrix.CreateTranslation(new Vector3(this.mygroup.groupcenterpoint, depth));

            // The depth placed in the last translation's Z is dropped by Vector2.Transform, so
            // only X and Y of the scaled position are used.
            Vector2 spot1 = Vector2.Transform(drawpostion, groupscalematrix);

            
            // The origin comes from mytexture's halved size using integer division, so the
            // bevelled texture is expected to share mytexture's dimensions.
            myscreen.spritebatch.Draw(this.beveldedtexture, spot1, null, Color.White, MathHelper.ToRadians(this.myrotation), new Microsoft.Xna.Framework.Vector2(this.mytexture.Width / 2, this.mytexture.Height / 2), (this.mygroup.scale + 0.002f), SpriteEffects.None, depth);

        }


    }
}
