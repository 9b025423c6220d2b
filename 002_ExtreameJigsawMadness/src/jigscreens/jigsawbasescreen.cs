/*
 * Draws an animated glowing grid behind a screen. Each Draw rebuilds the view and a 45-degree
 * perspective projection, then drawgrid unprojects the screen corners onto the z = 0 plane to find
 * the grid's extent and draws each line as a thin quad. The grid grows by one line per drawgrid
 * call: first 30 horizontal lines from the top down, then vertical lines from left to right, after
 * which gridready turns true. Per-line glow values are allocated on the first drawgrid call and
 * scrolled down by Update, wrapping so that each line's brightness keeps cycling. resetgrid clears
 * this state so the next call rebuilds the arrays and regrows the grid.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace ExtreameJigsawMadness.jigscreens
{
    public class jigsawbasescreen : HexyTrench.GameScreen
    {
        public float aspectRatio = GraphicsDeviceManager.DefaultBackBufferWidth / (float)GraphicsDeviceManager.DefaultBackBufferHeight;

        public Color myscreencoloure = Color.DarkMagenta;

        public bool pulseup = true;

        /// <summary>
        /// All three points have z = 0, so this is the z = 0 plane that screen points are projected
        /// onto to size the grid.
        /// </summary>
        private Plane gridplane = new Plane(new Vector3(0, 0, 0), new Vector3(0, 6000, 0), new Vector3(6000, 6000, 0));

        public Color basecolor = Color.ForestGreen;
        /// <summary>
        /// Brightness multiplier applied to basecolor in Update and again to each line's colour in
        /// drawgridline.
        /// </summary>
        public float linepulseamount = 1;

        public bool gridstartedupy = false;

        public Vector2 playerscurrentcursorposition;
        public Vector2 mycursortextureCenter;
        public Texture2D mycursorTexture;

        VertexDeclaration vertexDecl;

        public float hudscalex;
        public float hudscaley;

        public float hudsizex;
        public float hudsizey;


        /// <summary>
        /// One glow value per horizontal line (glowamountx) and per vertical line (glowamounty),
        /// kept within 0..1 and passed as each line's colour offset.
        /// </summary>
        private float[] glowamountx;
        private float[] glowamounty;

        public bool gridstartedupx = false;
        public bool gridready = false;
        /// <summary>
        /// Lines currently drawn in each direction; each count rises by one per drawgrid call until
        /// the grid is complete.
        /// </summary>
        public int gridamoundx = 0;
        public int gridamoundy = 0;

        public Matrix world;
        public Matrix projectionMatrix;
        public Matrix viewMatrix;

        /// <summary>
        /// False until drawgrid has allocated and seeded the glow arrays; Update only scrolls them
        /// once it is true.
        /// </summary>
        public bool setuplines;
	
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            // Glow falls by 0.2 per second and wraps by adding 1 when it drops below zero, so each
            // value cycles about every 5 seconds; e.g. 0.05 after a 0.5-second frame becomes 0.95.
            if (setuplines == true)
            {
                for (int i = 0; i < glowamountx.Length; i++)
                {
                    glowamountx[i] -= 0.2f * (float)((gameTime.ElapsedGameTime.TotalMilliseconds / 1000.0));
                    if (glowamountx[i] < 0)
                    {
                        glowamountx[i] += 1;
                    }
                }

                for (int i = 0; i < glowamounty.Length; i++)
                {
                    glowamounty[i] -= 0.2f * (float)((gameTime.ElapsedGameTime.TotalMilliseconds / 1000.0));
                    if (glowamounty[i] < 0)
                    {
                        glowamounty[i] += 1;
                    }
                }
            }

            // myscreencoloure is basecolor scaled by linepulseamount; converting back to Color
            // keeps each channel in range.
            Vector3 holder = basecolor.ToVector3();

            holder *= this.linepulseamount;


            myscreencoloure = new Color(holder);

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void LoadContent()
        {

            base.LoadContent();

            viewMatrix = Matrix.CreateLookAt(new Vector3(0, 0, 34000), Vector3.Zero, Vector3.Up);
            world = Matrix.CreateTranslation(new Vector3(-1.5f, -0.5f, 0.0f));

            aspectRatio = (float)HexyTrench.Program.graphics.PreferredBackBufferWidth /
                (float)HexyTrench.Program.graphics.PreferredBackBufferHeight;


            // HUD scale is relative to an 800x600 layout, e.g. a 1280x720 viewport gives 1.6 and
            // 1.2.
            hudscalex = ScreenManager.GraphicsDevice.Viewport.Width / 800f;
            hudscaley = ScreenManager.GraphicsDevice.Viewport.Height / 600f;

            hudsizex = ScreenManager.GraphicsDevice.Viewport.Width;
            hudsizey = ScreenManager.GraphicsDevice.Viewport.Height;
        }


        /// <summary>
        /// Returns the point radius away from center in the direction opposite to angle (in
        /// degrees), by rotating the offset (-radius, 0) by angle; e.g. center (10,10), radius 45,
        /// angle 90 gives (10,-35).
        /// </summary>
        private Vector2 PointOnCircle(Vector2 center, float radius, float angle)
        {
            float angleRad = angle * (float)Math.PI / 180F;
            Vector2 pointPos = center;
            pointPos.X += radius;

            //these use center as the rotation center
            return new Vector2((float)(center.X + Math.Cos(angleRad) * (center.X - pointPos.X) - Math.Sin(angleRad) * (center.Y - pointPos.Y)),
                               (float)(center.Y + Math.Sin(angleRad) * (center.X - pointPos.X) + Math.Cos(angleRad) * (center.Y - pointPos.Y)));
        }

        /// <summary>
        /// Casts a ray from the unprojected depth-0 point toward the depth-1 point and returns
        /// where it meets the z = 0 plane, or the depth-0 point if the ray misses. Draw must have
        /// set projectionMatrix before this is called.
        /// </summary>
        public Vector3 Change2dpointto3d(Matrix projectionMatrix, Matrix viewMatrix, Vector2 screenposition)
        {
            Vector3 screenpostofar = new Vector3(screenposition,0);
            Vector3 screenpostonear = new Vector3(screenposition, 1);

            Vector3 theposition = new Vector3 ();

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Vector3 nearSource = viewport.Unproject(screenpostofar, projectionMatrix,
                                                viewMatrix, Matrix.Identity);
            Vector3 farSource = ScreenManager.GraphicsDevice.Viewport.Unproject(screenpostonear,
                                                projectionMatrix, viewMatrix, Matrix.Identity);
            Vector3 direction = farSource - nearSource;
            direction.Normalize();

            Ray pickRay = new Ray(nearSource, direction);
            theposition = pickRay.Position;
            float? result = pickRay.Intersects(gridplane);
            if (result != null)
            {
                theposition = pickRay.Position + Vector3.Normalize(pickRay.Direction) * result.Value;
            }

            return theposition;
        }

        /// <summary>
        /// Draws the segment point1-point2 as a quad reaching thickness units to each side. E.g.
        /// (0,0) to (100,0) with thickness 45 gives vertices 0 to 3 at (0,45), (0,-45), (100,45)
        /// and (100,-45), which triangles 2,1,0 and 2,3,1 cover.
        /// </summary>
        public void drawgridline(Vector3 point1, Vector3 point2, int thickness, float coloroffset)
        {
            VertexPositionColor[] vertices =  null;
            short[] indices = null;

            Vector3 changedcolour = myscreencoloure.ToVector3();

            changedcolour *= this.linepulseamount;

            changedcolour += changedcolour * coloroffset;


            // Lines with glow above 0.91 get alpha 0.4 times the glow (about 0.36 to 0.4) and the
            // rest get 0.2 to 0.29, so the brightest lines stand out.
            if (coloroffset > 0.91f)
            {
                ScreenManager.basicEffect.Alpha = (0.4f * coloroffset);
            }
            else
            {
                ScreenManager.basicEffect.Alpha = 0.2f + (0.1f * coloroffset);
            }

            ScreenManager.basicEffect.DiffuseColor = changedcolour;


            // The pass is applied again so the alpha and colour just set take effect for this
            // line.
            base.ScreenManager.basicEffect.CurrentTechnique.Passes[0].Apply();

            Vector2 topleft;

            topleft = new Vector2();

            topleft.X = point1.X;
            topleft.Y = point1.Y;

            Vector2 topright;

            topright = new Vector2();

            topright.X = point2.X;
            topright.Y = point2.Y;

            float angle = MathHelper.ToDegrees(find2dyaw(topleft, topright));

            indices = new short[]
                      { 
                          2,1,0,
                          2,3,1
                      };

            vertices = new VertexPositionColor[]
            {
              new VertexPositionColor(new Vector3(0f,0f,0f), myscreencoloure),
              new VertexPositionColor(new Vector3(0f,0f,0f), myscreencoloure),
              new VertexPositionColor(new Vector3(0f,0f,0f), myscreencoloure),
              new VertexPositionColor(new Vector3(0f,0f,0f), myscreencoloure)
            };

            // The yaw makes these offsets perpendicular to the line. The far end's yaw points back
            // along the line, so its two offsets are swapped to keep vertices 0 and 2 on the same
            // side.
            Vector2 towards1 = PointOnCircle(topleft, thickness, angle);
            Vector2 towards2 = PointOnCircle(topleft, thickness, angle + 180);

            angle = MathHelper.ToDegrees(find2dyaw(topright, topleft));

            Vector2 towards3 = PointOnCircle(topright, thickness, angle + 180);
            Vector2 towards4 = PointOnCircle(topright, thickness, angle);

            vertices[0].Position.X = towards1.X;
            vertices[0].Position.Y = towards1.Y;
            vertices[0].Position.Z = point1.Z;

            vertices[1].Position.X = towards2.X;
            vertices[1].Position.Y = towards2.Y;
            vertices[1].Position.Z = point1.Z;

            vertices[2].Position.X = towards3.X;
            vertices[2].Position.Y = towards3.Y;
            vertices[2].Position.Z = point2.Z;

            vertices[3].Position.X = towards4.X;
            vertices[3].Position.Y = towards4.Y;
            vertices[3].Position.Z = point2.Z;

            ScreenManager.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionColor>(
                PrimitiveType.TriangleList, vertices, 0, 4, indices, 0, 2);
        }

        /// <summary>
        /// The next drawgrid reallocates and reseeds the glow arrays, and the grid regrows from no
        /// lines.
        /// </summary>
        public void resetgrid()
        {
            this.setuplines = false;
            this.gridstartedupy = false;
            this.gridstartedupx = false;
            this.gridready = false;
            this.gridamoundx = 0;
            this.gridamoundy = 0;
        }

        public void drawgrid()
        {
            Vector3 screensize = new Vector3(0, 0, 0);

            int i = 0;

            int startx = 0;
            int starty = 0;

            int endy = 0;
            int endx = 0;

            // The grid's edges come from unprojecting screen corners onto z = 0 and widening each
            // side by 120 units; the lines themselves are drawn at z = -300.
            screensize = Change2dpointto3d(projectionMatrix, viewMatrix, new Vector2(0, 0));

            startx = (int)screensize.X - 120;

            screensize = Change2dpointto3d(projectionMatrix, viewMatrix,
                new Vector2(ScreenManager.GraphicsDevice.Viewport.Width, 0));

            endx = (int)screensize.X + 120;

            screensize = Change2dpointto3d(projectionMatrix, viewMatrix,
                new Vector2(0, ScreenManager.GraphicsDevice.Viewport.Height));

            int test = (int)screensize.Y - 120;

            screensize = Change2dpointto3d(projectionMatrix, viewMatrix, new Vector2(0, 0));

            endy = (int)screensize.Y + 120;

            // The vertical span is split into 30 bands. The integer spacing splitinto is also the
            // gap between vertical lines, so the span must be at least 30 units or the division
            // below has a zero divisor.
            int deldist = endy - test;

            starty = endy;

            int gridamound = 30;

            int splitinto = deldist / gridamound;


            int zdist = -300;

            // Adds one horizontal line per call until 30 are shown; the next call sets
            // gridstartedupx, which lets vertical lines start growing.
            if (gridstartedupx == false)
            {
                if (gridamoundx < gridamound)
                {
                    gridamoundx++;
                }
                else
                {
                    gridstartedupx = true;
                }
            }

            // Vertical lines that fit across the width at the same spacing, plus one, e.g. a width
            // of 3000 with spacing 100 gives 31.
            int useramounttodraw = (int)((endx - startx) / splitinto) + 1;

            // Glow seeds step by 0.03 and wrap above 1. The vertical values continue where the
            // horizontal ones stopped (about 0.9), so brightness ripples across neighbouring
            // lines.
            if (setuplines == false)
            {
                glowamountx = new float[gridamound];

                float currentglowamount = 0f;

                for (i = 0; i < gridamound; i++)
                {
                    glowamountx[i] = currentglowamount;

                    currentglowamount += 0.03f;

                    if (currentglowamount > 1)
                    {
                        currentglowamount -= 1;
                    }
                }

                glowamounty = new float[useramounttodraw];

                for (i = 0; i < useramounttodraw; i++)
                {
                    glowamounty[i] = currentglowamount;

                    currentglowamount += 0.03f;

                    if (currentglowamount > 1)
                    {
                        currentglowamount -= 1;
                    }
                }

                setuplines = true;
            }

            // Horizontal lines run from the top edge downward, one spacing apart.
            for (i = 0; i < gridamoundx; i++)
            {
                drawgridline
                    (new Vector3(startx, starty, zdist),
                    new Vector3(endx, starty, zdist), 45, glowamountx[i]);

                starty -= (int)splitinto;
            }

            // starty is reused as the X coordinate of the vertical lines, starting at the left
            // edge.
            starty = startx;

            if (gridstartedupx == true && gridstartedupy == false)
            {
                if (gridamoundy < useramounttodraw)
                {
                    gridamoundy++;
                }
                else
                {
                    gridstartedupy = true;
                    gridready = true;
                }
            }

            // Vertical lines run from the bottom edge (test) to the top edge (endy), stepping
            // right by the same spacing.
            for (i = 0; i < gridamoundy; i++)
            {
                drawgridline
                    (new Vector3(starty, test, zdist),
                    new Vector3(starty, endy, zdist),45,glowamounty[i]);

                starty += (int)splitinto;
            }



        }

        /// <summary>
        /// Returns a yaw in radians within 0..2π from Diff = startpoint - endpoint:
        /// atan(Diff.Y/Diff.X) shifted by ±π/2 depending on the sign of Diff.X, then wrapped.
        /// Vertical differences return π for Diff.Y &gt; 0 and 0 for Diff.Y &lt; 0, and equal
        /// points give π/2. E.g. (0,0) to (100,0) gives Diff (-100,0), so Angle becomes -π/2 and
        /// wraps to 3π/2 (270 degrees).
        /// </summary>
        public float find2dyaw(Vector2 startpoint, Vector2 endpoint)
        {
            Vector2 start = startpoint;
            Vector2 end = endpoint;

            Vector2 Diff = start - end;
            double Angle = 0.0;

            float rp = 0.5f;

            if (Diff.X != 0 && Diff.Y != 0)
            {
                Angle = System.Math.Atan((double)(Diff.Y / Diff.X));
            }
            else
            {
                if (Diff.X == 0 && Diff.Y > 0)
                {
                    return MathHelper.ToRadians(180f);
                }
                else if (Diff.X == 0 && Diff.Y < 0)
                {
                    return MathHelper.ToRadians(0f);
                }
            }
            if (Diff.X < 0)
            {
                Angle -= System.Math.PI * rp;
            }
            else
            {
                Angle += System.Math.PI * rp;
            }

            if (Angle < 0.0)
            {
                Angle += 2 * System.Math.PI;
            }
            return (float)Angle;
        }


        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // Matrices are rebuilt every draw so viewport changes are picked up. The camera sits
            // at z = 34000 looking at the origin, and the 100 to 90000 depth range covers the grid
            // at z = -300.
            viewMatrix = Matrix.CreateLookAt(new Vector3(0, 0, 34000), Vector3.Zero, Vector3.Up);
            world = Matrix.CreateTranslation(new Vector3(-1.5f, -0.5f, 0.0f));

            aspectRatio = (float)HexyTrench.Program.graphics.PreferredBackBufferWidth /
                (float)HexyTrench.Program.graphics.PreferredBackBufferHeight;

            // This replaces the translation set above, so the grid is drawn with no world offset.
            world = Matrix.CreateTranslation(new Vector3(0f, 0f, 0.0f));

            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45f),
                                     aspectRatio,
                                     100, 90000.0f);

            hudscalex = ScreenManager.GraphicsDevice.Viewport.Width / 800f;
            hudscaley = ScreenManager.GraphicsDevice.Viewport.Height / 600f;

            hudsizex = ScreenManager.GraphicsDevice.Viewport.Width;
            hudsizey = ScreenManager.GraphicsDevice.Viewport.Height;


            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);
            byte fade = TransitionAlpha;

            ScreenManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
            ScreenManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

            // The shared effect is created on first use; drawgridline sets alpha and colour per
            // line, so this 0.3 alpha is replaced before any line is drawn.
            if (ScreenManager.basicEffect == null)
            {
                ScreenManager.basicEffect = new BasicEffect(ScreenManager.GraphicsDevice);
            }
            base.ScreenManager.basicEffect.LightingEnabled = false;

            base.ScreenManager.basicEffect.Projection = projectionMatrix;
            base.ScreenManager.basicEffect.View = viewMatrix;
            base.ScreenManager.basicEffect.World = world;

            


            base.ScreenManager.basicEffect.Alpha = 0.3f;

        

            // drawgrid runs once per pass, and each call also advances the grid-growth counters.
            foreach (EffectPass pass in base.ScreenManager.basicEffect.CurrentTechnique.Passes)
            {
                pass.Apply();

                drawgrid();
            }
        }
    }
}
