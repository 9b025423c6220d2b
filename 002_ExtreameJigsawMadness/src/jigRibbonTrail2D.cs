/*
 * Keeps a fading, tapering 2D ribbon behind a moving position and renders it as one triangle
 * strip. The constructor builds a fixed list of segments and a vertex array sized from
 * RibbonLength. Each Update moves the oldest segment to the front at the current position and
 * tracks how long the position has stayed still. Draw then rebuilds every vertex from the
 * segments, narrowing and fading them toward the tail. updatesegments and resettrail are separate
 * calls that realign segment directions or collapse the whole trail onto the current position.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace ExtreameJigsawMadness
{
    public class jigRibbonTrail2D
    {
        #region Feilds
        /// <summary>
        /// Seconds the position has stayed unchanged; once it passes lastmovedtimemax (0.2 s), idle
        /// is set.
        /// </summary>
        public float lastmovedtime = 0f;
        public float lastmovedtimemax = 0.2f;
        private float uvwbonus = 0f;

        public Vector3 lastposition;
        public bool idle = false;
        public bool visiable = true;
        private Vector3 position = Vector3.Zero;
        public Vector3 Position
        {
            get { return new Vector3(position.X,position.Y,position.Z); }
            set { position = new Vector3(value.X, value.Y, value.Z); }
        }
        /// <summary>
        /// Holds three leading vertices at the head plus a top/bottom pair per segment, so 2 *
        /// RibbonLength + 3 entries; with RibbonLength 40 that is 83.
        /// </summary>
        private VertexPositionColorTexture[] vertices;
        /// <summary>
        /// Ordered newest first: index 0 is the head of the trail and the last entry is the tail.
        /// </summary>
        private List<RibbonSegment> segments;
        public float DefaultRadius = 15;
        public int RibbonLength = 40;
        Color startColor = Color.White;
        public Color StartColor
        {
            get
            {
                 return startColor;
            }
            set
            {
                 startColor = value;
            }
        }
        Color endColor = Color.White;
        public Color EndColor
        {
            get
            {
                return endColor;
            }
            set
            {
                endColor = value;
            }
        }
        float movesegmenttime = 0f;
        public bool idledeastoy = true;
        #endregion
        #region ctor
        public jigRibbonTrail2D(Vector3 pos)
        {
            position = new Vector3(pos.X,pos.Y,pos.Z);
            segments = new List<RibbonSegment>();
            // Both ends are yellow; only alpha differs, 255 at the head and 0 at the tail.
            startColor = new Color(255, 255, 0, 255);
            endColor = new Color(255, 255, 0, 0);
            SetupVertices();
        }
        #endregion
        #region update draw etc
        void SetupVertices()
        {
            Vector3 dir = new Vector3(0, -DefaultRadius, 0);
            // The array is sized once here, so Draw's primitive count assumes RibbonLength is not
            // changed after construction.
            vertices = new VertexPositionColorTexture[(RibbonLength * 2) + 3];
            vertices[0].Position =  position + dir;
            vertices[0].Color = Color.Red;
            vertices[1].Position = position + dir;
            vertices[1].Color = Color.Yellow;
            vertices[2].Position = position + dir;
            vertices[2].Color = Color.Green;
            for (int i = 0; i < RibbonLength; i++)
            {
                float segmentpercentage = 1 - (1f / RibbonLength) * (i + 1);
                float segmentradius = segmentpercentage * DefaultRadius;
                // A zero velocity gives a zero RadiusDirection, so each segment's top and bottom
                // points sit on its position until Update or updatesegments gives it a direction.
                RibbonSegment segment = new RibbonSegment(position, Vector3.Zero, segmentradius);
                segments.Add(segment);
                // RibbonSegment is a class, so setting the color after Add still changes the entry
                // in the list.
                segment.color = startColor;
            }
            CalcVertices();
        }
        public void Update(GameTime time)
        {
            // Milliseconds is the whole-millisecond part of the elapsed span, e.g. 16 ms gives
            // 0.016 s.
            float timestep = (float)(time.ElapsedGameTime.Milliseconds / 1000f);
            if (segments.Count == 0)
                return;
            // Idle tracking only runs while idledeastoy is true.
            if (idledeastoy)
            {
                if (position == lastposition)
                {
                    lastmovedtime += timestep;
                    if (lastmovedtime > lastmovedtimemax)
                    {
                        idle = true;
                    }
                }
                else
                {
                    lastmovedtime = 0;
                }
            }
            lastposition = position;
            movesegmenttime += timestep;
                // Because this is reset on every call, exactly one segment shifts per Update
                // whatever the elapsed time.
                movesegmenttime = 0f;
                // The tail segment is reused as the new head instead of allocating one; this needs
                // at least two segments, since segments[0] is read after the removal.
                RibbonSegment lastSegment = segments[segments.Count - 1];
                segments.RemoveAt(segments.Count - 1);
                // Measured against the previous head, so it is the movement since the last Update.
                Vector3 velocity = position - segments[0].Position;
                if (velocity.LengthSquared() > 0.0f)
                {
                    lastSegment.color = startColor;
                    lastSegment.Position = position;
                    lastSegment.Radius = DefaultRadius;
                    // Rotates the velocity a quarter turn in the XY plane, e.g. (1, 0, 0) becomes
                    // (0, -1, 0), making the ribbon's width perpendicular to its motion.
                    lastSegment.RadiusDirection = new Vector3(velocity.Y, -velocity.X, velocity.Z);
                    lastSegment.RadiusDirection.Normalize();
                }
                else
                {
                    // With no movement, the recycled segment copies the head so the strip gains no
                    // crossing or stray width.
                    lastSegment.Position = segments[0].Position;
                    lastSegment.Radius = segments[0].Radius;
                    lastSegment.RadiusDirection = segments[0].RadiusDirection;
                }
                segments.Insert(0, lastSegment);

        }
        public void updatesegments()
        {
            // Stops two short of the end, so the last two segments keep their existing directions.
            for (int i = 0; i < segments.Count - 2; i++)
            {
                Vector3 substrac = segments[i + 1].Position - segments[i].Position;
                if (substrac != Vector3.Zero)
                    substrac.Normalize();
                // Zero-length gaps are left unnormalized, so this comparison skips coincident
                // segments.
                if (substrac != Vector3.Zero)
                {
                    Vector3 temppos = (segments[i].Position - jigProgram.jiggameribbonComp.cameradirection);
                    temppos = new Vector3(0, 0, 1);
                    // Crossing +Z with the in-plane gap gives a perpendicular in the XY plane,
                    // e.g. gap (1, 0, 0) yields (0, 1, 0).
                    Vector3 cross = Vector3.Cross(temppos, substrac);

                    cross.Normalize();

                    segments[i].RadiusDirection = cross;

                }
            }
        }
        public void resettrail()
        {
            // Collapses the trail to a point; directions and radii are kept, so width returns as
            // soon as Update spreads segments apart.
            foreach (RibbonSegment tempsegment in segments)
            {
                tempsegment.Position = position;
            }
        }
        public void Draw(GraphicsDevice device,float timestep)
        {
            Vector3 substrac = position - segments[0].Position;
            // Vertices are rebuilt from the segments on every draw, so changes from Update or
            // updatesegments show immediately.
            CalcVertices();
            // A strip of 2 * RibbonLength + 3 vertices forms 2 * RibbonLength + 1 triangles.
            device.DrawUserPrimitives<VertexPositionColorTexture>(PrimitiveType.TriangleStrip, vertices, 0, (RibbonLength * 2) + 1);
        }
        void CalcVertices()
        {
            Vector3 dir = position;
            vertices[0].Position = dir;
            vertices[0].Color = Color.Red;
            vertices[1].Position = dir;
            vertices[1].Color = Color.Yellow;
            vertices[2].Position = dir;
            vertices[2].Color = Color.Green;
            int index = 3;
            // Starts at 1, so with RibbonLength 40 the head segment gets 0.975 of DefaultRadius
            // (14.625) and the 40th gets zero width.
            int i = 1;
            bool evenSegment = false;
            foreach (RibbonSegment segment in segments)
            {
                float segmentpercentage = 1 - (1f / RibbonLength) * (i);
                float segmentradius = segmentpercentage * DefaultRadius;
                segment.Radius = segmentradius;
                Vector4 v = segment.color.ToVector4();
                Vector4 v2 = endColor.ToVector4();
                Vector4 color;
                // Blends from the segment's own color toward endColor as the segment gets older.
                Vector4.Lerp(ref v, ref v2, 1.0f - segmentpercentage, out color);
                Color segmentcolor = new Color(color);
                // The newest segment is forced to white.
                if (i < 2)
                {
                    segmentcolor = (Color.White);
                }
                // Alpha fades linearly with the taper: 170 * 0.975 truncates to 165 at the head
                // and reaches 0 at the tail.
                segmentcolor.A = (byte)(170 * segmentpercentage);

                vertices[index].Position = segment.TopPoint;
                vertices[index].Color = segmentcolor;
                // U alternates between 0 and 1 from segment to segment, with uvwbonus added as an
                // offset; V is 0 on the top edge and 1 on the bottom.
                if (evenSegment)
                    vertices[index].TextureCoordinate = new Vector2(0f + uvwbonus, 0.0f);
                else
                    vertices[index].TextureCoordinate = new Vector2(1f + uvwbonus, 0.0f);
                vertices[index + 1].Position = segment.BottomPoint;
                vertices[index + 1].Color = segmentcolor;
                if (evenSegment)
                    vertices[index + 1].TextureCoordinate = new Vector2(0f + uvwbonus, 1.0f);
                else
                    vertices[index + 1].TextureCoordinate = new Vector2(1f + uvwbonus, 1.0f);
                evenSegment = !evenSegment;
                index += 2;
                i++;
            }
        }
        #endregion
        private class RibbonSegment
        {
            public Vector3 Position;
            public Vector3 RadiusDirection;
            public float Radius;
            public Color color;
            /// <summary>
            /// The two edge points lie Radius along RadiusDirection on either side of Position.
            /// </summary>
            public Vector3 TopPoint
            {
                get
                {
                    Vector3 temp = Position + (RadiusDirection * Radius);
                    return new Vector3(temp.X, temp.Y, temp.Z);
                
                }
            }
            public Vector3 BottomPoint
            {
                get
                {
                    Vector3 temp = Position - (RadiusDirection * Radius);
                    return new Vector3(temp.X, temp.Y, temp.Z);
                }
            }
            public RibbonSegment(Vector3 position, Vector3 velocity, float radius)
            {
                Position = position;
                Radius = radius;
                // Uses the same quarter-turn rotation as Update, so a zero velocity leaves the
                // direction zero.
                RadiusDirection = new Vector3(velocity.Y, -velocity.X, velocity.Z);
            }
        }
    }
}
