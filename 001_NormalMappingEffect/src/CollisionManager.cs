using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace NormalMappingEffect
{
    /// <summary>
    /// Detects ball-to-ball contact along a movement vector and resolves hits into new velocities.
    /// Results are kept in one shared list, so each Collide or Collideghost call clears and
    /// replaces the previous results.
    /// </summary>
    public class CollisionManager
    {
        /// <summary>
        /// Reused between calls and cleared at the start of each collide pass; callers must read it
        /// before the next pass.
        /// </summary>
        List<CollisionResult> collisionResults = new List<CollisionResult>();
        /// <summary>
        /// Must be set before any collide or update call, because every pass walks its Allactors
        /// list.
        /// </summary>
        public poolscreen mypoolscreen;

        /// <summary>
        /// One candidate contact. Distance is measured along the movement ray from the mover's
        /// start to the point where the two spheres first touch.
        /// </summary>
        struct CollisionResult
        {
            public float Distance;
            public Vector3 Normal;
            public actor GameplayObject;
            public Vector3 myhitpoint;
            public Vector3 hitactorhitpoint;

            /// <summary>
            /// Sorts ascending by distance, so the earliest contact along the ray comes first.
            /// </summary>
            public static int Compare(CollisionResult a, CollisionResult b)
            {
                return a.Distance.CompareTo(b.Distance);
            }
        }

        /// <summary>
        /// Prediction pass used for aiming. It only fills collisionResults and never changes any
        /// actor. Unlike Collide, a target exactly abeam (along == 0) is skipped and grazing
        /// contact must be strictly inside the summed radius.
        /// </summary>
        public void Collideghost(actor gameplayObject, Vector3 movement)
        {
            collisionResults.Clear();

            if (gameplayObject == null)
            {
                throw new ArgumentNullException("gameplayObject");
            }

            // A dead object can't collide, so just return.
            if (!gameplayObject.Active)
            {
                return;
            }

            // If we don't have anywhere to go, we can't colide.
            float moveLength = movement.Length();
            // A zero-length movement can't be normalized, so it is rejected before any ray maths
            // runs.
            if (moveLength <= 0)
            {
                return;
            }

            Vector3 myMovement = movement;
            // For each other active actor...
            foreach (actor hitObj in mypoolscreen.Allactors)
            {
                // Inactive actors are not filtered here; only the mover itself is skipped.
                if (hitObj != gameplayObject )
                {
                    // Do a simple radius-based test to see if we might have collided with this object.
                    double distance = Vector3.Distance(hitObj.position, gameplayObject.position);
                    double r2 = (hitObj.Radius + gameplayObject.Radius);
                    // Gap between the two surfaces. If it is negative, the spheres already overlap
                    // and the broad test below always passes.
                    distance -= r2;

                    // movement is rescaled when a hit is found, so it is reset from the saved copy
                    // for every candidate.
                    movement = myMovement;
                    if (movement.Length() >= distance)
                    {
                        // Calculate the relative movement between our actor and this object.  Since we're only
                        // checking against stationary objects, this is the same as the movement taken by our
                        // actor (but not always - if we want to check against moving objects we need to change this).
                        Vector3 relativeMovement = movement;
                        relativeMovement.Normalize();

                        // Calculate the hit vector between our actor and this object.
                        Vector3 hitVector = hitObj.position - gameplayObject.position;

                        // And the distance along the relative movement ray that the closest point is (projecting the hit
                        // vector onto the normalized relative movement vector).  If the closest point is negative, we're
                        // moving away from the object and won't hit it.
                        double along = Vector3.Dot(relativeMovement, hitVector);
                        // Targets that are behind the mover or exactly abeam of it are ignored.
                        if (along <= 0) { continue; }

                        // Calculate the square of the closest approach.
                        double hitVectorLength = hitVector.Length();
                        // Squared perpendicular distance from the target centre to the movement
                        // line, by Pythagoras: |hit|² - along².
                        double closestApproachSqr = hitVectorLength * hitVectorLength - along * along;

                        // We collided!
                        double r2Sqr = r2 * r2;
                        // The ray passes within the summed radius. For example, with r2 = 2 and
                        // closest approach 1, the squared difference is 3.
                        if (closestApproachSqr < r2Sqr)
                        {
                            // Calculate how far along the movement ray we tunneled into the object and how far we
                            // need to move back to exit the object.
                            double difference2Sqr = r2Sqr - closestApproachSqr;
                            if (difference2Sqr < 0) continue;

                            // Distance along the ray to first touch. For example, along = 5 and
                            // sqrt(3) ≈ 1.73 gives a contact about 3.27 units ahead.
                            double difference = along - Math.Sqrt(difference2Sqr);

                            // Check to see if the actor walked into the object, and if we weren't overlapping before...
                            if (moveLength >= difference)
                            {
                                // Scale our movement based on how far along the movement ray we needed to move
                                // back to get out of the object.
                                movement.Normalize();
                                // Movement becomes the displacement to the touch point. Because it
                                // is normalized first, the magnitude is exactly the contact
                                // distance.
                                movement *= (float)difference;

                                // Add this to the list of results
                                CollisionResult result = new CollisionResult();
                                result.Distance = (float)difference;
                                // The contact normal points from the mover's touch position toward
                                // the target centre.
                                Vector3 vector = hitObj.position - (gameplayObject.position + movement);
                                result.myhitpoint = gameplayObject.position + movement;
                                result.hitactorhitpoint = hitObj.position;
                                result.Normal = Vector3.Normalize(vector);
                                result.GameplayObject = hitObj;
                                collisionResults.Add(result);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same sweep as Collideghost, with inclusive boundaries. Movement is not normalized before
        /// it is scaled, so myhitpoint here sits at movement × difference rather than at the touch
        /// point.
        /// </summary>
        public void Collide(actor gameplayObject, Vector3 movement)
        {
            collisionResults.Clear();

            if (gameplayObject == null)
            {
                throw new ArgumentNullException("gameplayObject");
            }

            // A dead object can't collide, so just return.
            if (!gameplayObject.Active)
            {
                return;
            }

            // If we don't have anywhere to go, we can't colide.
            float moveLength = movement.Length();
            if (moveLength <= 0)
            {
                return;
            }
            
            Vector3 myMovement = movement;
            // For each other active actor...
            foreach (actor hitObj in mypoolscreen.Allactors)
            {
                if (hitObj != gameplayObject)
                {
                    // Do a simple radius-based test to see if we might have collided with this object.
                    double distance = Vector3.Distance(hitObj.position, gameplayObject.position);
                    double r2 = (hitObj.Radius + gameplayObject.Radius);
                    distance -= r2;

                    movement = myMovement;
                    if (movement.Length() >= distance)
                    {
                        // Calculate the relative movement between our actor and this object.  Since we're only
                        // checking against stationary objects, this is the same as the movement taken by our
                        // actor (but not always - if we want to check against moving objects we need to change this).
                        Vector3 relativeMovement = movement;
                        relativeMovement.Normalize();

                        // Calculate the hit vector between our actor and this object.
                        Vector3 hitVector = hitObj.position - gameplayObject.position;

                        // And the distance along the relative movement ray that the closest point is (projecting the hit
                        // vector onto the normalized relative movement vector).  If the closest point is negative, we're
                        // moving away from the object and won't hit it.
                        double along = Vector3.Dot(relativeMovement, hitVector);
                        // Unlike Collideghost, a target exactly abeam (along == 0) is still
                        // tested.
                        if (along < 0) { continue; }

                        // Calculate the square of the closest approach.
                        double hitVectorLength = hitVector.Length();
                        double closestApproachSqr = hitVectorLength * hitVectorLength - along * along;

                        // We collided!
                        double r2Sqr = r2 * r2;
                        if (closestApproachSqr <= r2Sqr)
                        {
                            // Calculate how far along the movement ray we tunneled into the object and how far we
                            // need to move back to exit the object.
                            double difference2Sqr = r2Sqr - closestApproachSqr;
                            if (difference2Sqr < 0) continue;

                            double difference = along - Math.Sqrt(difference2Sqr);

                            // Check to see if the actor walked into the object, and if we weren't overlapping before...
                            if (moveLength >= difference)
                            {
                                // Scale our movement based on how far along the movement ray we needed to move
                                // back to get out of the object.
                                movement *= (float)difference;

                                // Add this to the list of results
                                CollisionResult result = new CollisionResult();
                                result.Distance = (float)difference;
                                Vector3 vector = hitObj.position - (gameplayObject.position + movement);
                                result.myhitpoint = gameplayObject.position + movement;
                                result.hitactorhitpoint = hitObj.position;
                                result.Normal = Vector3.Normalize(vector);
                                result.GameplayObject = hitObj;
                                collisionResults.Add(result);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Aiming helper. It predicts the first ball the cue ball will strike and returns the cue
        /// ball's position at contact. No actor is changed. hitballnumber stays 99 and hittype
        /// stays 0 when nothing is hit.
        /// </summary>
        public Vector3 getfirstballhit(poolball cueball, Vector3 velocity, out Vector3 hitpoint, out Vector3 hitnormal, out bool hitball, out Vector3 newvelocity, out Vector3 newvelocity2, out int hittype, out int hitballnumber)
        {
            // Attempt to collide.
            Collideghost(cueball, velocity);
            hitpoint = cueball.position;
            hitnormal = Vector3.Zero;
            hitball = false;
            newvelocity = Vector3.Zero;
            newvelocity2 = Vector3.Zero;
            hittype = 0;
            hitballnumber = 99;
            // If we made contact with anything...
            if (collisionResults.Count > 0)
            {
                // Move back to the first point of contact and return the contact normal.
                collisionResults.Sort(new Comparison<CollisionResult>(CollisionResult.Compare));

                // Only the first result is important - once a collision is detected, we'll stop checking.
                foreach (CollisionResult result in collisionResults)
                {
                    // Unit direction used to place the returned contact point.
                    Vector3 onevel = velocity;
                    onevel.Normalize();
                    hitpoint = result.GameplayObject.position;
                    hitnormal = result.Normal;
                    hitball = true;
                    // Assumes every actor in Allactors is a poolball; any other actor type makes
                    // this cast throw.
                    poolball hitobj = (poolball)result.GameplayObject;
                    hittype = hitobj.mytype;

                    // Share of this frame's velocity spent reaching contact. For example, a
                    // contact distance of 2 with a speed of 8 gives 0.25, leaving 75% of the
                    // velocity for the outgoing estimate.
                    float fraction = result.Distance / velocity.Length();
                    velocity = velocity * (1-fraction);

                    ProcessCollisionnomove(result.GameplayObject, cueball, result.myhitpoint, velocity, out newvelocity, out newvelocity2);

                    hitballnumber = hitobj.ballsnumber;
                    // The loop body always returns, so only the nearest result is used.
                    return cueball.position + onevel * result.Distance;
                }
            }
            return cueball.position;
        }


        /// <summary>
        /// Checks to see if the specified gameplay object collides with another when moved along a vector.  If
        /// it does and both objects accept the touch, the collision is resolved.  Returns the movement.
        /// </summary>
        /// <param name="gameplayObject">Gameplayobject to test.</param>
        /// <param name="movement">Movement vector.</param>
        private Vector3 MoveAndCollide(actor gameplayObject, Vector3 movement)
        {
            if (gameplayObject == null)
            {
                throw new ArgumentNullException("gameplayObject");
            }

            // Attempt to collide.
            Collideghost(gameplayObject, movement);

            // If we made contact with anything...
            if (collisionResults.Count > 0)
            {
                // Sort by distance to the first point of contact.
                collisionResults.Sort(new Comparison<CollisionResult>(CollisionResult.Compare));

                // Only the first result is important - once a collision is detected, we'll stop checking.
                foreach (CollisionResult result in collisionResults)
                {
                    // Both sides must accept the contact. Results that are refused fall through to
                    // the next nearest one.
                    if (gameplayObject.touch(result.GameplayObject) && result.GameplayObject.touch(gameplayObject)==true)
                    {
                        Vector3 newvelocity, newvelocity2;
                        // Only velocities change here. The returned movement is unscaled, and the
                        // actor's own moveaftercollision does the actual motion.
                        ProcessCollision(result.GameplayObject, gameplayObject, result.myhitpoint, out newvelocity, out newvelocity2);
                        gameplayObject.CollidedThisFrame = true;
                        result.GameplayObject.CollidedThisFrame = true;

                        return movement;
                    }
                }
            }

            // We haven't hit anything, so we'll never get closer.
            return movement;
        }

        /// <summary>
        /// Dry-run version of ProcessCollision. It reads xObj's velocity and the supplied
        /// ballvelocity, writes only the out parameters, and never calls impact or changes any
        /// actor.
        /// </summary>
        private bool ProcessCollisionnomove(actor xObj, actor xObj2, Vector3 colisionpos1, Vector3 ballvelocity, out Vector3 newvelocity1, out Vector3 newvelocity2)

        {

            // Find the vector between the objects
            Vector3 deltaPosition;
            // Vector from the struck ball's centre to the mover's contact position, which serves
            // as the collision axis.
            Vector3.Subtract(ref colisionpos1, ref xObj.position, out deltaPosition);

            // Start positions
            newvelocity1 = xObj.velocity;
            newvelocity2 = ballvelocity;

            // Calculate the mass ratios
            float body1MassRatio = 0.5f;
            float body2MassRatio = 0.5f;
            // Returns false, leaving newvelocity1 and newvelocity2 at their start values, when
            // both masses are near zero.
            if (!CalculateMassRatio(ref xObj, ref xObj2, ref body1MassRatio, ref body2MassRatio, true))
            {
                return false;
            }

            // Prjoect the relative velocity onto the delta position
            Vector3 velDelta;
            Vector3.Subtract(ref ballvelocity, ref xObj.velocity, out velDelta);

            // Get the distance along the delta position that the relative velocity is pointing
            float fDot;
            Vector3.Dot(ref deltaPosition, ref velDelta, out fDot);


            
            // A positive dot means the balls are already separating along the axis, so no impulse
            // is applied.
            if (fDot > 0.0f)
                return false;

            // Save the delta position length
            float fDotDenom;
            Vector3.Dot(ref deltaPosition, ref deltaPosition, out fDotDenom);

            // Return if they're in the same place
            if (fDotDenom < 0.00001f)
            {
                // Nothing to claulcate
                return false;
            }
            
            // Recalculate mass ratios
            CalculateMassRatio(ref xObj, ref xObj2, ref body1MassRatio, ref body2MassRatio, false);
 
            // Work out the energy loss - so we don't get energy gain in elastic collisions
            float fEnergyLoss = 0.0f;

            // Resolve the velocity parallel to the delta position (i.e. the velocity that causes the interpenetration)
            Vector3 parallel;
            // Projection of the relative velocity onto the axis: delta × (delta·v)/(delta·delta).
            Vector3.Multiply(ref deltaPosition, fDot / fDotDenom, out parallel);

            // The remainder of the velocity is that perpendicular to the collision - i.e. that which causes rotation
            Vector3 perpendicular;
            Vector3.Subtract(ref velDelta, ref parallel, out perpendicular);

        // fEnergyLoss is 0, so the perpendicular term always vanishes; only the axial component is
        // exchanged.
        newvelocity2 = ballvelocity - (1.0f + xObj.hardness) * body1MassRatio * parallel +perpendicular * fEnergyLoss;
        newvelocity1 = xObj.velocity + (1.0f + xObj2.hardness) * body2MassRatio * parallel +perpendicular * fEnergyLoss;

        return true;
        }



        /// <summary>
        /// Called when two objects collide and each provides an inverse mass.  This takes both objects' mass
        /// into account to resolve the collision in a way that feels close to what we perceive as real-life.
        /// </summary>
        /// <param name="xObj">First actor.</param>
        /// <param name="xObj2">Second actor.</param>
        private bool ProcessCollision(actor xObj, actor xObj2, Vector3 colisionpos1, out Vector3 newvelocity1, out Vector3 newvelocity2)
        {
            // Find the vector between the objects
            Vector3 deltaPosition;
            Vector3.Subtract(ref colisionpos1, ref xObj.position, out deltaPosition);

            // Start positions
            newvelocity1 = xObj.velocity;
            newvelocity2 = xObj2.velocity;

            
            // Calculate the mass ratios
            float body1MassRatio = 0.5f;
            float body2MassRatio = 0.5f;
            // On any early false return, actor velocities are untouched and the out values equal
            // the current velocities.
            if (!CalculateMassRatio(ref xObj, ref xObj2, ref body1MassRatio, ref body2MassRatio, true))
            {
                return false;
            }

            // Prjoect the relative velocity onto the delta position
            Vector3 velDelta;
            Vector3.Subtract(ref xObj2.velocity, ref xObj.velocity, out velDelta);

            // Get the distance along the delta position that the relative velocity is pointing
            float fDot;
            Vector3.Dot(ref deltaPosition, ref velDelta, out fDot);


            if (fDot > 0.0f)
                return false;

            // Save the delta position length
            float fDotDenom;
            Vector3.Dot(ref deltaPosition, ref deltaPosition, out fDotDenom);

            // Return if they're in the same place
            if (fDotDenom < 0.00001f)
            {
                // Nothing to claulcate
                return false;
            }
            
            // Recalculate mass ratios
            CalculateMassRatio(ref xObj, ref xObj2, ref body1MassRatio, ref body2MassRatio, false);

            // Work out the energy loss - so we don't get energy gain in elastic collisions
            float fEnergyLoss = 0.0f;

            // Resolve the velocity parallel to the delta position (i.e. the velocity that causes the interpenetration)
            Vector3 parallel;
            Vector3.Multiply(ref deltaPosition, fDot / fDotDenom, out parallel);

            // The remainder of the velocity is that perpendicular to the collision - i.e. that which causes rotation
            Vector3 perpendicular;
            Vector3.Subtract(ref velDelta, ref parallel, out perpendicular);

            float hardness = MathHelper.Max(xObj.hardness, xObj2.hardness);
            float invm1 = 1.0f / xObj.Mass;
            float invm2 = 1.0f / xObj2.Mass;

            Vector3.Subtract(ref xObj2.velocity, ref xObj.velocity, out velDelta);
            
            float dpold;
            Vector3.Dot(ref deltaPosition, ref velDelta, out dpold);
            
		// Scalar impulse (1 + e)·(-d·v)/(1/m1 + 1/m2), passed to both actors' impact handlers. A
		// zero Mass gives an infinite inverse and therefore a zero j.
		float j=-(1.0f+hardness)*dpold/(invm1+invm2);
		xObj.impact(ref xObj2,ref j);
		xObj2.impact(ref xObj,ref j);

		// Velocities are changed in place, after impact has run; the out values below copy the
		// results.
		xObj2.velocity -= (1.0f+xObj.hardness) * body1MassRatio * parallel + perpendicular * fEnergyLoss;
        xObj.velocity += (1.0f+xObj2.hardness) * body2MassRatio * parallel + perpendicular * fEnergyLoss;
        newvelocity1 = xObj.velocity;
        newvelocity2 = xObj2.velocity;
        return true;
        }

        /// <summary>
        /// Calculate the mass ratio between 2 gameplay objects
        /// </summary>
        private static bool CalculateMassRatio(
            ref actor xObj,
            ref actor xObj2,
            ref float fRatio1,
            ref float fRatio2,
            bool bNormalise)
        {
            // Ratios sum to 1. For example, masses 1 and 3 give fRatio1 = 0.25 and fRatio2 = 0.75.
            float massSum = xObj2.Mass + xObj.Mass;
            if (massSum < 0.000001f)
            {
                // Both objects are completely weightless
                return false;
            }

            if (xObj.Mass < 0.0000001f)
            {
                // The first object has no mass - assign all movement to the other object
                fRatio1 = 1.0f;
                fRatio2 = 0.0f;
            }
            else if (xObj2.Mass < 0.0000001f)
            {
                // The second object has no mass - assign all movement to the other object
                fRatio1 = 0.0f;
                fRatio2 = 1.0f;
            }
            else
            {
                // The more massive an object is the less movement it experiences
                if (bNormalise)
                {
                    fRatio1 = xObj.Mass / (massSum);
                    fRatio2 = 1.0f - fRatio1;
                }
                else
                {
                    fRatio1 = xObj.Mass / massSum;
                    fRatio2 = 1.0f - fRatio1;
                }
            }

            // Good
            return true;
        }

        void AdjustVelocities(ref actor actor1, actor actor2, Vector3 colisionpos1)
        {
        }

 

        /// <summary>
        /// Per-frame step. Collision flags are cleared for every actor first, so flags set by
        /// earlier movers in this frame survive for the later ones.
        /// </summary>
        public void update(GameTime gameTime)
        {


		// clear collided this frame at start
		for (int i=0;i<mypoolscreen.Allactors.Count;i++)
		{
			mypoolscreen.Allactors[i].CollidedThisFrame=false;
		}

		// for each actor
		for (int i=0;i<mypoolscreen.Allactors.Count;i++)
		{
			// Actors are handled in list order, so an earlier actor's hit changes a later actor's
			// velocity before that later actor is processed.
			MoveAndCollide(mypoolscreen.Allactors[i], mypoolscreen.Allactors[i] .velocity);

			mypoolscreen.Allactors[i].moveaftercollision(gameTime);
			// Speeds below 0.04 (squared below 0.0016) on the ground are snapped to rest, so balls
			// don't creep forever.
			if (mypoolscreen.Allactors[i].onGround && mypoolscreen.Allactors[i].velocity.LengthSquared() < 0.0016f)
			mypoolscreen.Allactors[i].velocity = Vector3.Zero;

			}

		
	}

	}
}
