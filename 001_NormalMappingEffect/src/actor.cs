/*
 * Moves a sphere-shaped object through triangle geometry and answers the geometric queries that
 * this needs. In collide, the main path, the shared CollisionPacket is filled and collideWorld is
 * asked to refresh the bounding sphere and query the screen's octree. Then it either takes the
 * free move or reflects the velocity off the contact normal and recurses with one less depth.
 * mycollide wraps one such step and returns the new position and the velocity left in m_vel.
 * collideWithWorld is a separate sliding scheme built on TCollisionPacket and the reclusion
 * counter, and the virtual members are hooks for subclasses.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using NormalMappingEffect;


    #endregion

namespace NormalMappingEffect
{
    /// <summary>
    /// Working implementation of collision stuff.
    /// </summary>
    public class actor
    {
        // Private members
        struct TCollisionPacket
        {
 	        /// <summary>
 	        /// State for one collideWithWorld call: the motion it was given, the ellipsoid radius
 	        /// copied from Radius on every axis, and the hit fields that its later steps read.
 	        /// </summary>
 	        public Vector3 velocity;
            public Vector3 sourcePoint;
            public Vector3 eRadius;
            public Vector3 lastSafePosition;

            public bool stuck;
            public bool foundCollision;
            public double nearestDistance;
	        public Vector3 nearestIntersectionPoint;
	        public Vector3 nearestPolygonIntersectionPoint;
        };
        private TCollisionPacket collision;
        /// <summary>
        /// Speed below which collideWithWorld stops moving, and the gap it leaves before a sliding
        /// plane. Once a call gets past its early returns, collideWithWorld sets this to 0.08, and
        /// the field keeps that value for later calls.
        /// </summary>
        float EPSILON = 0.05f;



        struct Triangle
        {
 	        private Vector3 m_n;
            private Vector3 m_min;
            private Vector3 m_max;
        };


        public Vector3 colplaneintersecetonpoin;
        public Vector3 sphereintercectionpoint;
        public Vector3 polygonintersecetiopoint;
        public Vector3 colfinallocation;
        public Vector3 colslidingfarpoint;
        public Vector3 colslidinghitpoint;
        public Vector3 colosionnormal;
        public Vector3 planenormal;

        public float moveupamount = 40f;


        /// <summary>
        /// Call counter for collideWithWorld. Each call adds one, and above 6 a call returns the
        /// position unchanged; that method only ever increments it.
        /// </summary>
        public int reclusion;

        /// <summary>
        /// Indicates whether we found a collision this frame.
        /// </summary>
        public bool foundCollision;

        /// <summary>
        /// Distance to the nearest collision on the path we're testing.
        /// </summary>
        public double nearestDistance;

        // Public members
        public int currentsegment;
        public float turnoverride;

        public float percentalongsegment;
        public float spinnamount;

        public Vector3     currentpost;
        public Vector3     nextpost;
        public Vector3     prevoiuspost;
        public Vector3     finalpost;

        public Vector3 trackposition;

        public Vector3[] walledges = new Vector3[14];

        public poolscreen mypoolscreen;
        public int type;
        public bool dead;
        public BoundingSphere myboundingsphere;
        /// <summary>
        /// Written by collide: it is set to the start of each query that is not embedded, and
        /// stepped along the contact normal when a query is embedded.
        /// </summary>
        public Vector3 lastgoodposition = new Vector3();

        public float yaw;
        public float pitch;
        public float roll;
        public bool takesdamage;
        public bool collides;
        public Vector3 position = Vector3.Zero;
        /// <summary>
        /// Outputs for mycollide. collide leaves the bounced velocity in m_vel, and m_pos receives
        /// the position collide returns.
        /// </summary>
        public Vector3 m_vel = new Vector3();
        public Vector3 m_pos = new Vector3();

        public Vector3 velocity;
        public Vector3 wantedforce;
        public Vector3 right;
        /// <summary>
        /// Used as the bounding sphere radius in collideWorld and as every axis of the ellipsoid
        /// radius in collideWithWorld.
        /// </summary>
        public float Radius = 200f;
        public float Mass;

        /// <summary>
        /// Scale for radius etc.
        /// </summary>
        public float scale = 1.0f;

        public bool player = false;
        public bool CollidedThisFrame = false;
        public bool blockweapons = false;
        public Cue myambientsound;
        public float speed = 0f;

        public Vector3 playerheading = new Vector3(0, 0, 0);

        private bool backfacecull = false;
        /// <summary>
        /// Contact point of the latest hit that collide found.
        /// </summary>
        public Vector3 polyintercectpos = new Vector3();
        public float m_cor, m_cof; // cor, "coefficient of restitution"
        			// cof, "coefficient of friction"

        public Vector3 finallocation = new Vector3();
        /// <summary>
        /// Whether this object is active in the scene.
        /// </summary>
        public bool Active = true;

        /// <summary>
        /// The hardness of this object. Used for damage calculations
        /// between target object and other objects.
        /// </summary>
        public float hardness = 1.0f;

        public Vector3 groundPlanePos;
        public Vector3 groundPlaneNormal;
        public Vector3 guardrailLeft;
        public Vector3 nextGuardrailLeft;
        public Vector3 guardrailRight;
        public Vector3 nextGuardrailRight;
        public Vector3 Up;


        // INITIALIZATION

        public struct CollisionPacket
        {
            /// <summary>
            /// Input and output of one octree query. The sphere's position, motion and radius go
            /// in; the hit flag, contact point, normal and embedded flag come back.
            /// </summary>
            public Vector3 m_position;
            public Vector3 m_velocity;
            public float m_radius;
   
            public float nearestDistance;

            // Collision Information
            public bool m_collisionFound;
            public double m_collisionTime;
            public Vector3 m_collisionPoint;
            public Vector3 m_collisionNormal;
            public Vector3 planenormal;
            public bool embedded;
        };
        /// <summary>
        /// Shared across collide calls. Each call resets position, velocity, radius, found flag,
        /// time, point and embedded; the normal and the other members keep whatever the previous
        /// query left.
        /// </summary>
        CollisionPacket packet = new CollisionPacket();


        public bool ignorecolission = false;

        /// <summary>
        /// Set by collide when it hits a surface whose normal points within 45 degrees of straight
        /// up; collide itself does not clear it.
        /// </summary>
        public bool onGround;

        public virtual void impact(ref actor hitby, ref float impactforce)
        {
            //just because it needs to be there for poolballactor
        }

        /// <summary>
        /// Solves rayOrigin + t*rayDirection = vert0 + u*edge1 + v*edge2 by Cramer's rule, reusing
        /// pvec and qvec for the determinant and both barycentric parameters. t is measured in
        /// units of rayDirection, so it is a distance only when the direction has unit length.
        /// </summary>
        public static bool RayTriangleIntersect(Vector3 rayOrigin,
                                        Vector3 rayDirection, Vector3 vert0, Vector3 vert1, Vector3 vert2,
                                        out float t, out float u, out float v)
        {
            t = 0.0f;
            u = 0.0f;
            v = 0.0f;

            // find vectors for two edges sharing vert0
            Vector3 edge1 = vert1 - vert0;
            Vector3 edge2 = vert2 - vert0;

            // begin calculating determinant - also used to calculate U parameter
            Vector3 pvec = Vector3.Cross(rayDirection, edge2);

            // if determinant is near zero, ray lies in plane of triangle
            float det = Vector3.Dot(edge1, pvec);

            // Only a determinant below -1e-5 goes on. Besides near-parallel rays, this also turns
            // away every triangle whose winding gives a positive determinant against the ray, so
            // only one face of a triangle can be hit.
            if (det > -1e-5f)
                return false;

            float invDet = 1.0f / det;

            // calculate distance from vert0 to ray origin
            Vector3 tvec = rayOrigin - vert0;

            // calculate U parameter and test bound
            u = Vector3.Dot(tvec, pvec) * invDet;

            // The 0.0001 slack accepts hits that lie just outside an edge or corner, so a ray
            // through an edge shared by two triangles still hits one of them.
            if (u < -0.0001f || u > 1.0001f)
                return false;

            // prepare to test V parameter
            Vector3 qvec = Vector3.Cross(tvec, edge1);

            // calculate V parameter and test bound
            v = Vector3.Dot(rayDirection, qvec) * invDet;

            if (v < -0.0001f || u + v > 1.0001f)
                return false;

            // calculate t, ray intersects triangle
            t = Vector3.Dot(edge2, qvec) * invDet;

            // Hits at or behind the origin are discarded. On any false return, t, u and v may
            // still hold values from the steps already done.
            if (t <= 0.0f)
                return false;

            return true;
        }
        /// <summary>
        /// Inclusive on every edge, so a point on an edge or corner counts as inside. Barycentric
        /// works only from dot products with the edges, so a point off the plane is judged by its
        /// projection onto it.
        /// </summary>
        public static bool PointInTriangleBarycentric(Vector3 a,Vector3 b,Vector3 c,Vector3 p)
        {
            Vector3 uvw;
            actor.Barycentric(a, b, c, p, out uvw);
            return (uvw.Y >= 0f) && (uvw.Z >= 0f) && (uvw.Y+uvw.Z <= 1f);
        }

        /// <summary>
        /// Refreshes the bounding sphere from position and Radius before this actor is handed to
        /// the octree, which fills packet. The normal is then scaled to unit length, which the
        /// reflection and the offsets in collide depend on.
        /// </summary>
        public void collideWorld(ref CollisionPacket packet)
        {
            bool embedpackets = false;
            float num = 0.07f;
            if (embedpackets)
            {
                packet.m_radius = packet.m_radius / num;
            }
            this.myboundingsphere.Center = this.position;
            this.myboundingsphere.Radius = this.Radius;

            this.mypoolscreen.myoctree.collideswithtris(this, ref packet);
            packet.m_collisionNormal.Normalize();
        }

        /// <summary>
        /// Takes a segment from Start to End rather than a direction. cullfaces is a local false,
        /// so the else branch is the one that runs; it divides by f once and scales u, v and t by
        /// the inverse.
        /// </summary>
        private bool rayIntersectTriangle(Vector3 Start, Vector3 End, Vector3 V0, Vector3 V1, Vector3 V2, ref float t, ref float u, ref float v)
        {
            float f, o;
            Vector3 a, b, edge2, dir, tvec;

            Vector3 dirie = End - Start;
            a = V1 - V0;
            b = V2 - V0;
            dir = Vector3.Cross(dirie, b);
            f = (a * dir).Length();
            bool cullfaces = false;
            if (cullfaces)
            {
                if (f < 0.000001f) // very close to 0, no collision
                    return false;
                tvec = Start - V0; // Starting point - First vert of the current triangle
                u = (tvec * dir).Length();
                if (u < 0.0f || u > f)
                    return false;
                edge2 = Vector3.Cross(tvec, a);
                v = (dirie * edge2).Length();
                if (v < 0.0f || u + v > f)
                    return false;
                t = (b * edge2).Length(); // We asume that we have interception
                o = 1 / f; // Because we prefer multiplying instead of dividing, we'll calculate the variable 
                // just once
                t *= o;
                u *= o;
                v *= o;
            }
            else
            {
                // Same test without culling the back faces
                if (f == 0.0f) return false;
                o = 1 / f;
                tvec = Start - V0;
                u = (tvec * dir).Length();
                u *= o;
                if (u < 0.0f || u > 1.0f)
                    return false;
                edge2 = Vector3.Cross(tvec, a);
                v = (dirie * edge2).Length();
                v *= o;
                if (v < 0.0f || u + v > 1.0f)
                    return false;
                t = (b * edge2).Length();
                t *= o;
            }
            return true;
        }

        /// <summary>
        /// Runs one collide step with depth 1, adding velocity as it is as this step's
        /// displacement. m_vel is set first, so with no hit newVel equals velocity and newPos is
        /// position + velocity. With a hit, newPos is the point resting against the contact and
        /// newVel is the bounced velocity.
        /// </summary>
        public void mycollide(Vector3 position, Vector3 velocity, float dt, float radius,
                            float cor, float cof, ref Vector3 newPos, ref Vector3 newVel)
        {
            m_cor = cor;
            m_cof = cof;
            m_vel = velocity;
            m_pos = collide(ref position, ref velocity, ref radius,1, false);
            newVel = m_vel;
            newPos = m_pos;
        }

        /// <summary>
        /// Returns the smaller root of a*x^2 + b*x + c that lies in the open range 0 to maxR, or
        /// else the larger one. Example: a=1, b=-3, c=2 gives determinant 1 and roots 1 and 2. A
        /// maxR of 1.5 or 3 returns 1, and a maxR of 0.5 returns false.
        /// </summary>
        private bool getLowestRoot( float a, float b, float c, float maxR, ref float root)
        {
            float determinant = b * b-4.0f*a * c;
	        // If determinant is negative it means no solutions.
	        if (determinant < 0.0f)
		        return false; 
	        // Guard against division by zero.
            if (a == 0.0f)
            {
                return false;
            }

	        // If determinant is greater than zero their are 2 possibilities.
	        float sqrtD = (float)System.Math.Sqrt(determinant);
	        float r1 =(-b - sqrtD ) / (2*a);
            float r2 =(-b + sqrtD ) / (2*a);

	        // Sort so x1 <= x2
	        if (r1 > r2) 
            {
		        float temp = r2;
		        r2 = r1;
		        r1 = temp;
	        }

	        // Get lowest root:
	        if (r1 > 0  && r1 < maxR) 
            {
		        root = r1;
		        return true;
	        }

	        // It is possible that we want x2 - this can happen if x1 < 0
	        if (r2 > 0 && r2 < maxR) 
            {
		        root = r2;
		        return true;
	        }
            return false;
        }

        public virtual Vector3 collide(ref Vector3 position, ref Vector3 velocity, ref float radius, int recursionDepths, bool ongroundlastframe)
        {
            // Depth 0 ends the recursion. mycollide starts at 1, so a bounced motion is not
            // followed further and the caller gets the contact-resting point.
            if (recursionDepths == 0)
                return position;
            if (velocity == Vector3.Zero)
                return position;

            packet.m_position = position;
            packet.m_velocity = velocity;
            packet.m_radius = radius;
            packet.m_collisionFound = false;
            packet.m_collisionTime = 0.0f;
            packet.m_collisionPoint = Vector3.Zero;
            packet.embedded = false;
            collideWorld(ref packet);
            // A query that starts clear of the geometry becomes the new safe position.
            if (!packet.embedded)
            {
                lastgoodposition = position;
            }
            else
            {
                // When embedded, the query is retried with one less depth from the last safe
                // position, nudged 0.005 along the contact normal. Each level of repeated
                // embedding therefore moves the sphere a little further out.
                lastgoodposition = lastgoodposition + packet.m_collisionNormal * 0.005f;
                position = lastgoodposition;// always use the last good position
                return collide(ref position, ref velocity, ref radius, recursionDepths - 1, onGround);
            }

            if (!packet.m_collisionFound)
                return position + velocity;


            // There was a collision, find valid position to move and new velocity

            Vector3 destinationPoint = packet.m_collisionPoint + packet.m_collisionNormal * (float)(radius);
            polyintercectpos = packet.m_collisionPoint;

            Vector3 velNorm = velocity;
            // Despite its name, this holds the unit direction of travel. speed is kept separately
            // and multiplied back in after the reflection.
            Vector3 newSourcePoint = velNorm;
            newSourcePoint.Normalize();

            speed = velocity.Length();

            // Sets how much of the normal component is turned around. A value of 2 is a mirror
            // reflection, and 1 would only remove that component and slide. Surfaces whose normal
            // Y is above 0.70710677 (within 45 degrees of up) bounce much less.
            float cor = 2.0f;
            if (packet.m_collisionNormal.Y > 0.70710677f)
                cor = 1.17f;

            // Inside any of the first six myballsucker entries, the bounce drops further to 1.11.
            // The loop reads indices 0 to 5, so the array needs at least six entries.
            for (int i = 0; i < 6; i++)
            {
                if (Vector3.DistanceSquared(position, mypoolscreen.myballsucker[i].position) < mypoolscreen.myballsucker[i].radius * mypoolscreen.myballsucker[i].radius)
                {
                    cor = 1.11f;
                    break;
                }
            }

            // Example of the bounce: falling straight down, d=(0,-1,0), onto n=(0,1,0) gives -d·n
            // = 1. A cor of 2 yields (0,1,0), a full rebound; 1.17 yields (0,0.17,0) and 1.11
            // yields (0,0.11,0), each then scaled by speed.
            Vector3 newDir = cor * Vector3.Dot(-newSourcePoint, packet.m_collisionNormal) * packet.m_collisionNormal + newSourcePoint;
            newDir = newDir * speed;


            float cof = 1f;
            if (packet.m_collisionNormal.Y > 0.70710677f)
            {
                onGround = true;
            }
            else
            {
                // Impulse size, used only to decide on the sound. velocity_normal_length is
                // negative when moving into the surface, which makes j positive. Example: Mass 1
                // and normal speed -1 give j = 2*1/(1+1) = 1, which is above 0.2, so the cue
                // plays.
                float inverse_mass = 1.0f / Mass;
                float rest = 1.0f;

                Vector3 velocity_in_normal = velocity;
                float velocity_normal_length = Vector3.Dot(Vector3.Normalize(packet.m_collisionNormal), (velocity_in_normal));

                float j = -(1.0f + cof) * velocity_normal_length;
                j /= inverse_mass + rest;

                if (j > 0.2f)
                {
                    mypoolscreen.soundBank.PlayCue("hitcusion");
                }
            }
            recursionDepths--;
            m_vel = newDir;

            // Keeps the next start point 0.01 clear of the surface it just touched.
            destinationPoint += packet.m_collisionNormal * 0.01f;

            // recursionDepths was already decremented above, so this call runs one level
            // shallower.
            return collide(ref destinationPoint, ref newDir,ref radius, recursionDepths, onGround);

        }

        /// <summary>
        /// Splits m_vel into parts along and across a unit normal. The normal part is reversed at
        /// half strength and the tangent part is kept. Example: m_vel (3,-4,0) with n (0,1,0) gives
        /// vn (0,-4,0), vt (3,0,0), result (3,2,0).
        /// </summary>
        private void collisionResponse(Vector3 point, Vector3 normal)
        {
            float m_cir = 0.5f;
            float m_cif = 0.0f;

            Vector3 vn = normal * Vector3.Dot(m_vel, normal);
            Vector3 vt = m_vel - vn;

            m_vel = vt * (1.0f - m_cif) + vn * (-m_cir);
        }
        public virtual void updattrackmatrix()
        {

        }
        public bool outsidewalls()
        {
            return false;
        }
        /// <summary>
        /// Solves for the weights of p from the dot products of the two edges. X is the weight of
        /// a, Y of b and Z of c. Example: a origin, b (1,0,0), c (0,1,0), p (0.25,0.25,0) gives
        /// d=1, Y=0.25, Z=0.25, X=0.5.
        /// </summary>
        public static void Barycentric(Vector3 a, Vector3 b, Vector3 c, Vector3 p, out Vector3 uvw)
        {


            uvw = new Vector3();
            float v0x, v0y, v0z, v1x, v1y, v1z, v2x, v2y, v2z, v11, v12, v22, v20x, v21x;
            // Unpack arguments
            v0x = b.X - a.X;
            v0y = b.Y - a.Y;
            v0z = b.Z - a.Z;

            v1x = c.X - a.X;
            v1y = c.Y - a.Y;
            v1z = c.Z - a.Z;

            v2x = p.X - a.X;
            v2y = p.Y - a.Y;
            v2z = p.Z - a.Z;
            // Compute dot products
            //
            //   2
            //
            //  / \
            // 0---1
            //

            v11 = v0x * v0x + v0y * v0y + v0z * v0z;
            v12 = v0x * v1x + v0y * v1y + v0z * v1z;
            v22 = v1x * v1x + v1y * v1y + v1z * v1z;

            v20x = v2x * v0x + v2y * v0y + v2z * v0z;
            v21x = v2x * v1x + v2y * v1y + v2z * v1z;

            // Gram determinant of the two edges. It is zero for a degenerate triangle, and the
            // divisions then give infinities or NaN.
            float d = v11 * v22 - v12 * v12;

            uvw.Y = (v22 * v20x - v12 * v21x) / d;
            uvw.Z = (v11 * v21x - v12 * v20x) / d;
            uvw.X = 1.0f - uvw.Y - uvw.Z;
        }
        /// <summary>
        /// Projects p onto the segment and clamps to its ends. Example: a origin, b (10,0,0), p
        /// (4,3,0) gives d=10, t=4 and result (4,0,0); a p with negative t returns a, and t above
        /// 10 returns b.
        /// </summary>
        private Vector3 closestPointOnLine(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 c = p - a;
            Vector3 V = b - a;
            double d = V.Length();
            V.Normalize();
            double t = Vector3.Dot(V, c);

            if (t < 0.0f) return a;
            if (t > d) return b;

            V.X = (float)(V.X * t);
            V.Y = (float)(V.Y * t);
            V.Z = (float)(V.Z * t);

            return (a + V);
        }

        /// <summary>
        /// Considers only the three edges, so the result always lies on the triangle's boundary,
        /// even for a point above its interior.
        /// </summary>
        private Vector3 closestPointOnTriangle(Vector3 a, Vector3 b, Vector3 c, Vector3 p)
        {
            Vector3 Rab = closestPointOnLine(a, b, p);
            Vector3 Rbc = closestPointOnLine(b, c, p);
            Vector3 Rca = closestPointOnLine(c, a, p);

            double dAB, dBC, dCA, min;
            Vector3 result;

            Vector3 lab = p - Rab;
            dAB = lab.Length();
            Vector3 lbc = p - Rbc;
            dBC = lbc.Length();
            dCA = (p - Rca).Length();

            min = dAB;
            result = Rab;

            // Ties keep the earlier edge: AB wins over BC, and BC over CA.
            if (dBC < min) 
            {
                min = dBC;
                result = Rbc;
            }

            if (dCA < min) 
            {
                result = Rca;
            }

            return result;
        }

        /// <summary>
        /// Moves the triangle so the point is at the origin. The point is inside when the cross
        /// products of the vertex pairs all point the same way. On an edge a cross product is zero
        /// and its dot is 0, not negative, so edges count as inside.
        /// </summary>
        private bool CheckPointInTriangle(Vector3 point, Vector3 a,Vector3 b, Vector3 c)
        {
            a -= point;
            b -= point;
            c -= point;

            Vector3 u = Vector3.Cross(b, c);
            Vector3 v = Vector3.Cross(c, a);
            
            if (Vector3.Dot(u, v) < 0.0f)
                return false;

            Vector3 w = Vector3.Cross(a, b);
            
            if (Vector3.Dot(u, w) < 0.0f)
                return false;

            return true;
        }
        #region ground test
        public void SetGroundPlaneAndGuardRails(Vector3 setGroundPlanePos, Vector3 setGroundPlaneNormal, Vector3 setGuardrailLeft, Vector3 setNextGuardrailLeft, Vector3 setGuardrailRight, Vector3 setNextGuardrailRight)
        {
            groundPlanePos = setGroundPlanePos;
            groundPlaneNormal = setGroundPlaneNormal;
            guardrailLeft = setGuardrailLeft;
            nextGuardrailLeft = setNextGuardrailLeft;
            guardrailRight = setGuardrailRight;
            nextGuardrailRight = setNextGuardrailRight;
        }
        /// <summary>
        /// Returns t such that rOrigin + t*rVector lies on the plane, in units of rVector. Example:
        /// plane through the origin with normal (0,1,0), origin (0,5,0) and vector (0,-2,0) give
        /// a=0, b=5, t=-2, result 2.5, which is the point (0,0,0).
        /// </summary>
        private double intersectRayPlane(Vector3 rOrigin, Vector3 rVector, Vector3 pOrigin, Vector3 pNormal)
        {
            double a = -(Vector3.Dot(pNormal, pOrigin));
            double b = Vector3.Dot(pNormal, rOrigin) + a;
            double t = Vector3.Dot(pNormal, rVector);

            if (t == 0.0d) // ray is parallel to plane
            {
                return -1.0d;
            }

            return (-(b / t));
        }

        public Vector3 collideWithWorld(Vector3 position,Vector3 velocity, out bool stuck)
        {

            stuck = false;
            if (reclusion > 6)
            {
                return position;
            }
            reclusion++;
            // All hits are at higher T, so we can't hit again, this frame.
            if (velocity.Length() < EPSILON)
            {
                return position;
            }


            // Store the input for the collision detection.
           Vector3 pos = position + velocity;
           
            // Fields are reset for this call; Radius fills every axis, so the ellipsoid is a
            // sphere.
            collision.eRadius = new Vector3(Radius);
            collision.velocity = velocity;
            collision.sourcePoint = position;
            collision.foundCollision = false;
            collision.stuck = false;

            collision.nearestDistance = -1.0;

            // foundCollision was cleared just above, so a call that reaches here returns the full
            // move and records its start as the last safe position.
            if (!collision.foundCollision)
            {
                float length = velocity.Length();
                Vector3 v2 = velocity;
                v2.Normalize();
                v2 = v2 * (length - this.EPSILON);
                collision.lastSafePosition = position;
                return position + velocity;
            }

          
            if (collision.stuck)
            {
                // Pushes out from the intersection point by the overlap, Radius minus the distance
                // to it, plus a 4.2 margin, measured from the last safe position.
                Vector3 pA = position - collision.nearestPolygonIntersectionPoint;
                float len = pA.Length();
                float moveAmount = Radius - len;

                moveAmount += 4.2f;

                pA.Normalize();

                 stuck = true;
                return collision.lastSafePosition + (moveAmount) * pA;
            }

            Vector3 V;
            EPSILON = 0.08f;

            // Otherwise we have a nearest distance and need to set the sliding plane.
            // By doing this we move towards the sliding plane.
            Vector3 newSourcePoint;
            // Advances the source to EPSILON short of the hit; when the hit is closer than that,
            // the source stays where it was.
            if (collision.nearestDistance >= EPSILON)
            {
                V = velocity;
                V.Normalize();
                V = V * ((float)collision.nearestDistance - EPSILON);
                newSourcePoint = collision.sourcePoint + V;
            }
            else
            {
                newSourcePoint = collision.sourcePoint;
            }

            // The sliding plane, with the polygon intersection point as origin.
            Vector3 slidePlaneOrigin = collision.nearestPolygonIntersectionPoint;
            // The sliding plane passes through the hit point, facing the sphere's new centre; its
            // normal is still unnormalised for the projection below.
            Vector3 slidePlaneNormal = newSourcePoint - collision.nearestPolygonIntersectionPoint;

            // Drops the original destination along the normal onto the plane. Because t comes in
            // units of the same vector, adding t times it lands exactly on the plane.
            double t = intersectRayPlane(pos, slidePlaneNormal, slidePlaneOrigin, slidePlaneNormal);
            Vector3 newDestinationPoint = new Vector3();
            // Using the t result, we can calculate the final destination point
            // from the original destination point, which gives the wall sliding effect.
            newDestinationPoint.X = pos.X + (float)(t) * slidePlaneNormal.X;
            newDestinationPoint.Y = pos.Y + (float)(t) * slidePlaneNormal.Y;
            newDestinationPoint.Z = pos.Z + (float)(t) * slidePlaneNormal.Z;

            // Velocity towards the new destination point.
            slidePlaneNormal.Normalize();        
            // Lifts the slid destination 4.2 off the plane before the remaining motion is retried
            // recursively.
            newDestinationPoint += 4.2f * slidePlaneNormal;

            Vector3 finalVelocity = newDestinationPoint - collision.nearestPolygonIntersectionPoint;
            collision.lastSafePosition = position;
            return collideWithWorld(newSourcePoint, finalVelocity, out stuck); 
        }

        // Ray-Sphere Intersection
        private double intersectRaySphere(Vector3 rO, Vector3 rV, Vector3 sO, double sR)
        {
            // Treats rV as unit length and returns the distance to the near hit, or -1 on a miss.
            // Example: origin at zero, rV (1,0,0), centre (10,0,0), radius 2 gives c=10, v=10,
            // d=4, result 8.
            Vector3 Q = sO - rO;
            double c = Q.Length();
            double v = Vector3.Dot(Q, rV);
            double d = sR * sR - (c * c - v * v);
            if (d < 0.0d)
            {
                return -1.0d;
            }
            return (v - Math.Sqrt(d));
        }

        // Classifies a point against a plane.
        private int classifyPoint(Vector3 point, Vector3 pO, Vector3 pN)
        {
            // Returns 0 when the point is on the side the normal faces, 1 when it is behind, and 2
            // when it is within 0.001 of the plane.
            Vector3 dir = pO - point;
            double d = Vector3.Dot(dir, pN);

            if (d < -0.001f)
            {
                return 0;
            }
            if (d > 0.001f)
            {
                return 1;
            }
            return 2;
        }
        #endregion

        #region no shit needd actor stuff

        /// <summary>
        /// Base hook. updateaboientsound calls it whenever no cue is held, and an override that
        /// stores a cue in myambientsound stops the repeat calls until that cue ends.
        /// </summary>
        public virtual void playambientsound()
        {

        }

        public void setupboundingsphere(float radius)
        {
            // The centre comes from position at the time of the call; collideWorld later
            // overwrites both centre and radius from position and Radius.
            myboundingsphere = new BoundingSphere(position, radius);
        }

        public virtual void updateaboientsound()
        {
            // With no cue, asks for one. A cue that has finished is stopped if still undisposed
            // and then dropped, so the next call plays again.
            if (myambientsound == null)
            {
                playambientsound();
            }
            else
            {
                if (!myambientsound.IsPlaying)
                {
                    if (!myambientsound.IsDisposed)
                    {
                        myambientsound.Stop(AudioStopOptions.AsAuthored);
                    }
                    myambientsound = null;
                }
            }
        }

        public virtual void moveaftercollision(GameTime gameTime)
        {


        }

        public virtual void update(GameTime gameTime)
        {
            //Nothing here, this is to insure base objects are valid to be passed around without crashing.
        }

        public virtual bool touch(actor touchedby)
        {
            return false;
        }

        #endregion
    }
}
