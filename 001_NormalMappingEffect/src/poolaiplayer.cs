/*
 * Drives a computer-controlled pool player one frame at a time, working through the shared
 * poolscreen and player objects. When the cue ball is in hand, it picks one of a fixed set of
 * table spots and slides the cue ball there. Otherwise, findball searches in stages for a shot,
 * fills allvalidshots and sets targetpoint, neededpower and the screen's nominated pocket and
 * ball. update then turns the cue toward targetpoint, adds a skill-based aim and power error,
 * ramps the power and fires by setting screen flags. Clearing gottargetpoint makes the next
 * still-table frame call findball again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
namespace NormalMappingEffect
{
    /// <summary>
    /// Keeps its state in fields across frames, so one instance must persist for the AI's turns.
    /// mygamescreen and myplayer must be assigned before update is called.
    /// </summary>
    public class poolaiplayer
    {
        /// <summary>
        /// Added to the aim-error range at every skill level, so any value above zero widens the
        /// spread even at skill 0.
        /// </summary>
        public float frag;
        /// <summary>
        /// While the cue ball is in hand, update replaces this array every frame with a six-entry
        /// or twelve-entry table.
        /// </summary>
        public Vector3[] whiteplacementspots = new Vector3[6];
        bool whitereadytobeplaced;
        /// <summary>
        /// Indexed by skilllevel, so the skill level must stay within 0 to 4. Entry 0 gives no
        /// power error.
        /// </summary>
        float[] poweroffsetrange = new float[5] { 00f, 40f, 60f, 80f, 100f };
        /// <summary>
        /// These values are added to cue rotation, which comes from Atan2, so they are radians.
        /// Entry 0 gives no aim error apart from frag.
        /// </summary>
        float[] aimoffsetrange = new float[5] { 00f, .005f, .01f, .025f, .04f };
        public int skilllevel;
        float aiaimerror;
        /// <summary>
        /// Power goal before the random error is added. findball sets it, and on the break update
        /// overrides it with maxpower minus 5 every frame.
        /// </summary>
        float neededpower = 100f;
        public poolscreen mygamescreen;
        public player myplayer;
        /// <summary>
        /// While false, update does nothing but call findball and return. It is cleared after a
        /// shot and after the cue ball is placed.
        /// </summary>
        bool gottargetpoint;
        /// <summary>
        /// findball and pickbestshot both rebuild this list. findball clears it on entry, so its
        /// contents only describe the latest search.
        /// </summary>
        public List<shots> allvalidshots = new List<shots>();
        float targetpower;
        Vector3 targetpoint;
        /// <summary>
        /// findball sets this flag on every call. update consumes it to roll new errors once for
        /// each new target.
        /// </summary>
        bool getnewaierror;
        float aipowererror;
        /// <summary>
        /// Starts true so the first in-hand frame clears the placement flags before a spot is
        /// chosen.
        /// </summary>
        bool resetplacingwhitestuff = true;
        /// <summary>
        /// Latches once the cue reaches the exact target angle. The later aim-error offset then
        /// does not drop the AI back into turning mode.
        /// </summary>
        public bool ontarget;
        /// <summary>
        /// Moves toward aiaimerror over time, so the error is applied gradually rather than in one
        /// jump.
        /// </summary>
        float currentaimerror;
        bool gotwhiteaimpoint;
        /// <summary>
        /// Index into whiteplacementspots. It is chosen once per placement and kept while the cue
        /// ball moves.
        /// </summary>
        int whiteaimpoint;
        
        /// <summary>
        /// Value type: a copy goes into the list, and list elements must be replaced rather than
        /// edited in place.
        /// </summary>
        public struct shots
        {
            /// <summary>
            /// Point the cue is turned to face. For a direct pot, the cue ball centre sits here at
            /// contact with the object ball.
            /// </summary>
            public Vector3 targetpoint;
            /// <summary>
            /// For a direct pot, a point just past contact distance used for the reach test. For a
            /// cushion shot, it holds the point to reach after the bounce.
            /// </summary>
            public Vector3 testtargetpoint;
            public Vector3 pocket;
            public float powerneeded;
            /// <summary>
            /// Index 0 to 5 into pocketsaimers, copied to the screen as the nominated pocket.
            /// </summary>
            public int pocketrnumber;
            public poolball targetball;
            public int ballnumber;
            /// <summary>
            /// Filled only by pickbestshot. findball never sets it.
            /// </summary>
            public float dot;
        }
        #region placewhite
        /// <summary>
        /// Returns false when any ball other than type 2 has its centre closer than two cue-ball
        /// radii to testpoint, meaning a cue ball placed there would overlap it. When
        /// onlyfineshowpoints is false, that overlap test is the whole answer. When it is true, the
        /// spot must also offer a potting shot.
        /// </summary>
        private bool isballnearwhiteplacementspot(Vector3 testpoint, bool onlyfineshowpoints)
        {
            // findball reads cueball.position throughout, so the cue ball is moved to testpoint
            // for the search and restored afterward on both branches.
            Vector3 oldloc = mygamescreen.cueball.position;
            for (int i = 0; i < mygamescreen.balls.Count; i++)
            {
                poolball pb = (poolball)mygamescreen.balls[i];
                // Squared distances avoid a square root. For example, radius 2 gives a limit of
                // 16, so a ball 3 units away (9) is rejected.
                if (pb.mytype != 2 && Vector3.DistanceSquared(mygamescreen.balls[i].position, testpoint) < (mygamescreen.cueball.Radius * 2f) * (mygamescreen.cueball.Radius * 2f))
                    return false;
            }
            if (!onlyfineshowpoints)
                return true;
            // findball(true) has side effects beyond its result: it clears and refills
            // allvalidshots, sets getnewaierror and can overwrite targetpoint.
            mygamescreen.cueball.position = testpoint;
            if (findball(true) == false)
            {
                mygamescreen.cueball.position = oldloc;
                return false;
            }
            else
            {
                mygamescreen.cueball.position = oldloc;
                return true;
            }
        }
        #endregion
        /// <summary>
        /// Ranks candidate shots by how straight the cue ball's path lines up with the path to the
        /// pocket, and returns the straightest one. With bank true, the two lines are measured from
        /// the bounce point instead of from the cue ball.
        /// </summary>
        shots pickbestshot(bool bank)
        {
            shots bestshot = new shots();
            bestshot.dot = 56f;
            // A copy is needed because allvalidshots is cleared and rebuilt below. List elements
            // are struct copies, so dot cannot be set through the indexer.
            List<shots> testshots = new List<shots>();
            foreach(shots s in allvalidshots)
            {
                testshots.Add(s);
            }
            allvalidshots.Clear();

            foreach (shots s in testshots)
            {
                // Direction the cue ball travels to reach the contact point. In bank mode, this is
                // the leg from the bounce point to the ghost point.
                Vector3 playerline = s.targetpoint - mygamescreen.cueball.position;
                if (bank)
                {
                    playerline = s.testtargetpoint - s.targetpoint;
                }
                playerline = (Vector3.Normalize(playerline));
                Vector3 targetline = s.pocket - s.targetpoint;
                if (bank)
                targetline = s.pocket - s.testtargetpoint;
                targetline.Normalize();
                // The dot of two unit vectors is the cosine of the cut angle. A straight pot gives
                // 1 and a 60-degree cut gives 0.5.
                bestshot.dot = Vector3.Dot(playerline, targetline);
                bestshot.powerneeded = s.powerneeded;
                bestshot.ballnumber = s.ballnumber;
                bestshot.pocket = s.pocket;
                bestshot.pocketrnumber = s.pocketrnumber;
                bestshot.targetball = s.targetball;
                bestshot.targetpoint = s.targetpoint;
                bestshot.testtargetpoint = s.testtargetpoint;
                // bestshot is reused for every entry. Add copies the struct, so each list entry
                // keeps the values from its own iteration.
                allvalidshots.Add(bestshot);
            }
            {
                // Starting from 0 means that if every dot is zero or negative, the first shot is
                // returned. On ties, the earlier shot wins because the comparison is strict.
                float hidot = 0f;
                int indexnumber = 0;
                for (int i = 0; i < allvalidshots.Count; i++)
                {
                    if (allvalidshots[i].dot > hidot)
                    {
                        hidot = allvalidshots[i].dot;
                        indexnumber = i;
                    }
                }
 
                {
                    // Needs a non-empty list. findball only calls this after finding shots.
                    return allvalidshots[indexnumber];
                }
            }
        }
        /// <summary>
        /// Called once per frame. It handles cue-ball placement when the ball is in hand, and
        /// otherwise handles aiming, power and the shot.
        /// </summary>
        public void update(GameTime gameTime)
        {
            // On the break or with a Baulk in-hand range, the six entries hold three distinct
            // coordinates twice each, so a random index still picks each of the three equally. The
            // twelve-entry table adds six more spots.
            if (mygamescreen.placingwhite)
            {
                if (mygamescreen.onbreak || mygamescreen.currentinhandrange == poolscreen.inhandrange.Baulk)
                {
                    whiteplacementspots = new Vector3[6];
                    whiteplacementspots[0] = new Vector3(97.32101f, 15.702782f, -13.78887f);
                    whiteplacementspots[1] = new Vector3(115.2052f, 15.702782f, 72.60946f);
                    whiteplacementspots[2] = new Vector3(94.7688f, 15.702782f, -70.09595f);
                    whiteplacementspots[3] = new Vector3(97.32101f, 15.702782f, -13.78887f);
                    whiteplacementspots[4] = new Vector3(115.2052f, 15.702782f, 72.60946f);
                    whiteplacementspots[5] = new Vector3(94.7688f, 15.702782f, -70.09595f);
                    
                }
                else
                {
                    whiteplacementspots = new Vector3[12];
                    whiteplacementspots[0] = new Vector3(97.32101f, 15.702782f, -13.78887f);
                    whiteplacementspots[1] = new Vector3(115.2052f, 15.702782f, 72.60946f);
                    whiteplacementspots[2] = new Vector3(94.7688f, 15.702782f, -70.09595f);
                    whiteplacementspots[3] = new Vector3(97.32101f, 15.702782f, -13.78887f);
                    whiteplacementspots[4] = new Vector3(115.2052f, 15.702782f, 72.60946f);
                    whiteplacementspots[5] = new Vector3(94.7688f, 15.702782f, -70.09595f);
                    whiteplacementspots[6] = new Vector3(10.32101f, 15.702782f, -13.78887f);
                    whiteplacementspots[7] = new Vector3(-10.2052f, 15.702782f, 72.60946f);
                    whiteplacementspots[8] = new Vector3(20.7688f, 15.702782f, -70.09595f);
                    whiteplacementspots[9] = new Vector3(-120.32101f, 15.702782f, -13.78887f);
                    whiteplacementspots[10] = new Vector3(-120.2052f, 15.702782f, 72.60946f);
                    whiteplacementspots[11] = new Vector3(-100.7688f, 15.702782f, -70.09595f);     
                }
            }
            if (mygamescreen.placingwhite)
            {
                // Runs on the first in-hand frame only. The flag is set true again once placement
                // completes.
                if (resetplacingwhitestuff)
                {
                    gotwhiteaimpoint = false;
                    whitereadytobeplaced = false;
                    resetplacingwhitestuff = false;
                }
                
                // A spot is chosen in a single frame, and the cue ball moves toward it on the
                // following frames.
                if (!gotwhiteaimpoint)
                {
                    {

                        // First pass: spots with no overlapping ball that also offer a potting
                        // shot. Each test runs a full findball(true) search, so this frame can run
                        // up to twelve searches.
                        List<int> validpoints = new List<int>();
                        for (int i = 0; i < whiteplacementspots.Length; i++)
                        {
                            if (isballnearwhiteplacementspot(whiteplacementspots[i], true))
                                validpoints.Add(i);
                        }
                        // Fallback: any spot free of overlap, or every spot on the break. On the
                        // break, findball finds no pots, because every potting stage skips it.
                        if (validpoints.Count == 0)
                        {
                            for (int i = 0; i < whiteplacementspots.Length; i++)
                            {
                                if (isballnearwhiteplacementspot(whiteplacementspots[i], false) || mygamescreen.onbreak)
                                    validpoints.Add(i);
                            }
                        }

                        Random rand = new Random();
                        // If no spot qualifies, any index is used, even if that spot overlaps a
                        // ball.
                        if (validpoints.Count == 0)
                            whiteaimpoint = rand.Next(whiteplacementspots.Length);
                        else
                            whiteaimpoint = validpoints[rand.Next(validpoints.Count)];
                        gotwhiteaimpoint = true;
                    }
                }
                else
                {
                    // Moves 20 units per second of frame time. Milliseconds is the 0 to 999
                    // millisecond part of the elapsed TimeSpan.
                    Vector3 dir = whiteplacementspots[whiteaimpoint] - mygamescreen.cueball.position;
                    dir.Normalize();
                    mygamescreen.cueball.position += dir * 20f  * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
                    // Counts as arrived once within an eighth of a ball radius of the spot.
                    if (Vector3.Distance(mygamescreen.cueball.position, whiteplacementspots[whiteaimpoint]) < mygamescreen.cueball.Radius / 8f)
                    {
                        whitereadytobeplaced = true;
                    }
                }
                // Ends placement. Clearing gottargetpoint makes the next aiming frame search for
                // shots from the cue ball's new position.
                if (whitereadytobeplaced)
                {
                    mygamescreen.placingwhite = false;
                    resetplacingwhitestuff = true;
                    ontarget = false;
                    gottargetpoint = false;
                }
            }

            else
            {
                // Copied every frame from the screen. It indexes the five-entry error tables, so
                // ailevel must be 0 to 4.
                skilllevel = mygamescreen.ailevel;

                // Acts only when the balls are still and no shot is under way.
                if (!mygamescreen.ballsmoving && !mygamescreen.pullbackandshoot)
                {
                    if (!gottargetpoint)
                    {
                        // The search result is used from the next frame onward, so this frame
                        // returns without aiming.
                        findball(false);
                        return;
                    }
                    mygamescreen.aitargetpoint = targetpoint; 
                    // One turning step of at most 0.02 radians per call. It is not scaled by frame
                    // time, so turning speed depends on frame rate. It is applied only while not
                    // yet on target.
                    float testangle = TurnToFace(mygamescreen.cueball.position, targetpoint, mygamescreen.cuerotation, .02f);

                    {
                        Vector3 ball = targetpoint;

                        float zdif = ball.Z - mygamescreen.cueball.position.Z;
                        float xdif = ball.X - mygamescreen.cueball.position.X;
                        // Checks for NaN through the string form. On NaN, the rotation is zeroed
                        // and the next frame searches again.
                        if (mygamescreen.cuerotation.ToString() == "NaN")
                        {
                            mygamescreen.cuerotation = 0f;
                            gottargetpoint = false;
                            return;
                        }
                        {
                            // Same Atan2(x, z) convention as TurnToFace: the angle from +Z toward
                            // +X. A target directly along +X gives π/2.
                            float angle = (float)System.Math.Atan2((double)xdif, (double)zdif);

                            if (getnewaierror)
                            {
                                Random r = new Random();
                                // The range is skewed: it runs from minus a quarter of the table
                                // value up to three quarters of it. For example, 80 gives -20 up
                                // to just under 60.
                                aipowererror = 0f - poweroffsetrange[skilllevel] / 4f + ((poweroffsetrange[skilllevel])) * (float)r.NextDouble();
                                // A symmetric spread of half the range either way. At skill 3 with
                                // frag 0, the error lies between -0.0125 and 0.0125 radians.
                                aiaimerror = 0f - (aimoffsetrange[skilllevel] + frag) / 2f + ((aimoffsetrange[skilllevel] + frag)) * (float)r.NextDouble();
                                currentaimerror = 0f;
                                ontarget = false;
                                getnewaierror = false;
                            }
                            // On the break, the power goal is forced to just under maximum every
                            // frame, whatever findball set.
                            if (mygamescreen.onbreak)
                            {
                                neededpower = mygamescreen.maxpower - 5f;
                            }
                            if (aipowererror < 60f)
                            {
                                aipowererror = 0f;
                            }
                            // Caps the goal at maxpower minus 5. For example, with maxpower 100
                            // and neededpower 140, the error becomes -45 and the goal becomes 95.
                            if (neededpower + aipowererror > mygamescreen.maxpower)
                            {
                                aipowererror = mygamescreen.maxpower - neededpower - 5f;
                            }
                            // Exact equality is reachable because the turning branch clamps toward
                            // the same Atan2 angle. After that, ontarget keeps this branch active
                            // even though the aim error shifts the rotation.
                            if (mygamescreen.cuerotation == angle || ontarget)
                            {
                                ontarget = true;
                                // Power rises at 80 per second and falls at 85 per second. At 16
                                // ms frames, the steps are 1.28 and 1.36, both narrower than the
                                // 2-unit firing window below, so the power cannot jump past it.
                                if (mygamescreen.cuepoweramount < neededpower + aipowererror)
                                {
                                    mygamescreen.cuepoweramount += 80f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                }
                                else if (mygamescreen.cuepoweramount > neededpower + aipowererror)
                                {
                                    mygamescreen.cuepoweramount -= 85f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                }
                                // Moves currentaimerror toward aiaimerror at 0.1 radians per
                                // second and snaps to it once passed. An error of 0.02 takes 0.2
                                // seconds to reach.
                                if (aiaimerror < 0f)
                                {
                                    if (currentaimerror > aiaimerror)
                                    {
                                        currentaimerror -= .1f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                    }
                                    else
                                    {
                                        currentaimerror = aiaimerror;
                                    }

                                }
                                else if (currentaimerror < aiaimerror)
                                {
                                    currentaimerror += .1f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                }
                                else
                                {
                                    currentaimerror = aiaimerror;
                                }
                                // Replaces the turned rotation with the exact target angle plus
                                // the drifting error, so the error, not TurnToFace, decides the
                                // final aim.
                                mygamescreen.cuerotation = angle + currentaimerror;
                                // Fires when power is within 1 of the goal, or is near maximum
                                // while the goal lies above maximum.
                                if ((mygamescreen.cuepoweramount > neededpower + aipowererror - 1f && mygamescreen.cuepoweramount < neededpower + aipowererror + 1f) || ((mygamescreen.cuepoweramount > mygamescreen.maxpower - 3f) && neededpower + aipowererror -1f > mygamescreen.maxpower))
                                {
                                    // Control method 1 releases at once and hands the settled cue
                                    // power to the player.
                                    if (mygamescreen.controlmethod == 1)
                                    {
                                        mygamescreen.pullbackandshoot = true;
                                        mygamescreen.shoveup = true;
                                        myplayer.poweramount = mygamescreen.cuepoweramount;
                                        gottargetpoint = false;
                                        
                                    }
                                    else
                                    {
                                        // Other control methods imitate a held button. The
                                        // player's meter sweeps at 160 per second up past
                                        // maxpower, then down below 3, and repeats until it
                                        // reaches the goal.
                                        mygamescreen.aiholdinga = true;
                                        if (!mygamescreen.pullbackandshoot)
                                        {
                                            if (!myplayer.powerdown)
                                            {
                                                if (myplayer.poweramount > mygamescreen.maxpower)
                                                {
                                                    myplayer.powerdown = true;
                                                }
                                                else
                                                {
                                                    myplayer.poweramount += 160f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                                }
                                            }
                                            else
                                            {
                                                if (myplayer.poweramount < 3f)
                                                {
                                                    myplayer.powerdown = false;
                                                }
                                                else
                                                {
                                                    myplayer.poweramount -= 160f * ((float)gameTime.ElapsedGameTime.Milliseconds / 1000f);
                                                }
                                            }
                                        }
                                        // Fires on the first frame the meter exceeds goal minus 1.
                                        // Clearing gottargetpoint means the next still-table frame
                                        // starts a fresh search.
                                        if (myplayer.poweramount > neededpower + aipowererror - 1f && !mygamescreen.pullbackandshoot)
                                        {
                                            mygamescreen.pullbackandshoot = true;
                                            mygamescreen.shoveup = true;
                                            gottargetpoint = false;
                                            mygamescreen.aiholdinga = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Not yet lined up, so the cue takes one clamped step toward the
                                // target.
                                mygamescreen.cuerotation = testangle;
                            }
                        }
                    }
                    
                }
            }
        }
        /// <summary>
        /// Returns currentAngle moved toward faceThis by at most turnSpeed, in the Atan2(x, z)
        /// convention.
        /// </summary>
        public float TurnToFace(Vector3 position, Vector3 faceThis, float currentAngle, float turnSpeed)
        {
            // consider this vector pc. we want to find the angle of that vector


            float zdif = faceThis.Z - position.Z;
            float xdif = faceThis.X - position.X;
            float requestedangle = (float)System.Math.Atan2((double)xdif, (double)zdif);

            // Wrapping makes the turn go the short way round. For example, from 3.1 toward -3.1
            // the raw difference is -6.2, which wraps to about +0.083.
            float difference = WrapAngle(requestedangle - currentAngle);

            // Continuing that example with turnSpeed 0.02, the step becomes +0.02 and the result
            // is 3.12.
            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);

            return WrapAngle(currentAngle + difference);
        }
        /// <summary>
        /// Repeats until the angle lies within -π to π, so any multiple of 2π is removed.
        /// </summary>
        static float WrapAngle(float radians)
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }
        private bool isvalidball(poolball testball)
        {
            // In nine-ball, only the current lowest ball is legal, except on the break, where any
            // ball that is not type 2 is.
            if (mygamescreen.currentgametype == poolscreen.gametype.nineball)
            {
                if (testball == mygamescreen.currentlowestball || (mygamescreen.onbreak && testball.mytype != 2))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if ((myplayer.teamset && testball.mytype == myplayer.myballcolors) ||
            (myplayer.teamset && myplayer.ballsleft == 0 && testball.mytype == 3) ||
            (!myplayer.teamset && testball.mytype != 3 && testball.mytype != 2))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Collects shots in stages: direct pots, then cushion banks onto a pot, then plain hits,
        /// then cushion hits, then a random aim at a legal ball. Each later stage runs only when
        /// the earlier ones found nothing. Returns true only in onlypottingshots mode when a
        /// potting stage (direct pots or banks onto a pot) found shots; that mode stops after
        /// them. Otherwise it sets the target fields and returns false.
        /// </summary>
        public bool findball(bool onlypottingshots)
        {
            // Set on every call, so update rolls fresh errors for whatever target this search
            // leaves.
            getnewaierror = true;
            allvalidshots.Clear();
            List<poolball> validtargetballs = new List<poolball>();
            foreach (poolball testball in mygamescreen.balls)
            {

                // Every potting stage skips the break, so on the break only the final random stage
                // can set a target.
                if (isvalidball(testball) && !mygamescreen.onbreak)
                {
                    Vector3 dir = testball.position - mygamescreen.cueball.position;
                    Vector3 dir2 = Vector3.Normalize(dir);
                    List<shots> passablepockets = new List<shots>();
                    // Each of the six pocket aimers is checked with canhitpoint against the object
                    // ball.
                    for (int i = 0; i < 6; i++)
                    {
                        if (mygamescreen.canhitpoint(mygamescreen.pocketsaimers[i], testball, null))
                        {
                            Vector3 aimline = mygamescreen.pocketsaimers[i] - testball.position;
                            aimline.Normalize();
                            float dot = Vector3.Dot(dir2, aimline);
                            // Keeps cuts of up to about 83 degrees, since acos(0.12) is 83.1.
                            if (dot > .12f)
                            {
                                shots newshot = new shots();
                                newshot.pocket = mygamescreen.pocketsaimers[i];
                                // Ghost-ball point: the cue ball centre at contact, 2R minus
                                // 0.0002 behind the ball on the line away from the pocket. With R
                                // 2, that is 3.9998 from the ball's centre.
                                newshot.targetpoint = testball.position + (-aimline * ((testball.Radius - .0001f) * 2f));
                                // Just beyond contact distance. The reach test from the cue ball
                                // uses this point, while the aim uses targetpoint.
                                newshot.testtargetpoint = testball.position + (-aimline * ((testball.Radius + .0001f) * 2f));
                                newshot.pocketrnumber = i;
                                passablepockets.Add(newshot);
                            }

                        }
                    }
                    foreach (shots s in passablepockets)
                    {
                        Vector3 end = s.targetpoint;
                        if (mygamescreen.canhitpoint(s.testtargetpoint, mygamescreen.cueball, null))
                        {


                            Vector3 line;
                            Vector3 end1 = end;
                            line = end1 - mygamescreen.cueball.position;
                            float hyp = line.Length();
                            float power = 0;

                            // Line from the contact point to the pocket. The cue ball's travel
                            // direction is compared against it.
                            Vector3 cueaimline = s.pocket - s.targetpoint;
                            if (s.targetpoint != s.pocket)
                            {
                                float cuedisttopocket = cueaimline.Length();
                                cueaimline.Normalize();

                                line.Normalize();
                                float aimdot = Vector3.Dot(cueaimline, line);

                                // Overwritten for each candidate. In normal mode the best shot
                                // replaces it, but in onlypottingshots mode the last candidate's
                                // value remains.
                                targetpoint = end1;
                                if (aimdot > 0)
                                {
                                    // Power grows with pocket distance divided by the cut cosine,
                                    // plus travel distance and 100 times the cosine, all divided
                                    // by 5.21. For pocket distance 50, cosine 0.5 and travel 40:
                                    // 100 + 40 + 50 = 190, giving 36.47.
                                    float powerneed = (cuedisttopocket * 100f) / (aimdot * 100f);
                                    float temp = powerneed + hyp;
                                    temp += 100f * aimdot;
                                    power = temp / 5.21f;
                                    // Shots that need maxpower or more are dropped.
                                    if (power < mygamescreen.maxpower && power > 0)
                                    {
                                        validtargetballs.Add(testball);

                                        shots s2 = new shots();
                                        {
                                            s2.targetpoint = end1;
                                            s2.pocket = s.pocket;
                                            s2.powerneeded = power;
                                            s2.ballnumber = testball.ballsnumber;
                                            s2.targetball = testball;
                                            s2.pocketrnumber = s.pocketrnumber;
                                        }
                                        allvalidshots.Add(s2);
                                    }
                                }
                            }
                        }
                    }

                }
            }
            #region bank
            {
                if (allvalidshots.Count > 0)
                {
                    // The placement test only needs to know that a pot exists, so it stops before
                    // any targets or nominations are set.
                    if (onlypottingshots)
                        return true;
                    shots bestshot = pickbestshot(false);
                    gottargetpoint = true;
                    targetpoint = bestshot.targetpoint;
                    // Writes the nominated pocket and ball to the screen alongside the chosen
                    // target.
                    mygamescreen.nomanateedpocket = bestshot.pocketrnumber;
                    mygamescreen.nomanatedpoolball = bestshot.targetball;
                    mygamescreen.nomanatedball = bestshot.ballnumber;
                    neededpower = bestshot.powerneeded;
                    return false;
                }


                // Cushion-pot stage. It runs only when no direct pot was found.
                if (allvalidshots.Count == 0)
                {
                    foreach (poolball testball in mygamescreen.balls)
                    {

                        if (isvalidball(testball) && !mygamescreen.onbreak)
                        {
                            List<shots> passablepockets = new List<shots>();

                            for (int i = 0; i < 6; i++)
                            {
                                if (mygamescreen.canhitpoint(mygamescreen.pocketsaimers[i], testball, null))
                                {

                                    Vector3 aimline = mygamescreen.pocketsaimers[i] - testball.position;
                                    aimline.Normalize();
                                    shots newshot = new shots();
                                    newshot.pocket = mygamescreen.pocketsaimers[i];
                                    // Same ghost-ball point as the direct stage, but without the
                                    // cut-angle filter.
                                    newshot.targetpoint = testball.position + (-aimline * ((testball.Radius - .0001f) * 2f));
                                    newshot.testtargetpoint = testball.position + (-aimline * ((testball.Radius + .0001f) * 2f));
                                    newshot.targetball = testball;
                                    newshot.pocketrnumber = i;
                                    passablepockets.Add(newshot);

                                }

                            }
                            foreach (shots s in passablepockets)
                            {
                                shots sneio = s;
                                // Tries four mirror lines. Indices 0 and 1 reflect Z and indices 2
                                // and 3 reflect X, so aiming at the reflected point sends the cue
                                // ball off that line toward the ghost point.
                                for (int i = 0; i < 4; i++)
                                {
                                    float bankvalue = -87.05248f;
                                    #region bankvalz
                                    if (i == 1)
                                    {
                                        bankvalue = 87.56064f;
                                    }
                                    else if (i == 2)
                                    {
                                        bankvalue = 156.3626f;
                                    }
                                    else if (i == 3)
                                    {
                                        bankvalue = -151.01173f;
                                    }
                                    Vector3 testend = sneio.targetpoint;
                                    #region bankvalx
                                    // Reflection gives Z' = 2b - Z. For a target Z of -50 and b of
                                    // -87.05248, the distance is 37.05248 and testend.Z becomes
                                    // -124.10496.
                                    float dist = sneio.targetpoint.Z - bankvalue;
                                    if (i < 2)
                                    {
                                        testend.Z = bankvalue - dist;
                                    }
                                    else
                                    {
                                        dist = sneio.targetpoint.X - bankvalue;
                                        testend.X = bankvalue - dist;
									}
                                    #endregion
                                    #endregion
                                    if (mygamescreen.canhitpoint(testend, mygamescreen.cueball, null))
                                    {
                                        // Sweeps a sphere of cue-ball radius along the whole
                                        // vector to testend through every collision triangle.
                                        // collideTriangle updates colpack by reference.
                                        actor.CollisionPacket colpack = new actor.CollisionPacket();
                                        Vector3 end1 = testend;
                                        Vector3 one = end1 - mygamescreen.cueball.position;

                                        colpack.m_position = mygamescreen.cueball.position;
                                        colpack.m_velocity = one;
                                        //ellipsoid radius
                                        colpack.m_radius = mygamescreen.cueball.Radius;

                                        //variables to be set on a succesful call
                                        colpack.m_collisionFound = false;
                                        // Clears the result fields, so a miss leaves
                                        // m_collisionFound false.
                                        colpack.m_collisionTime = 0.0;
                                        colpack.m_collisionPoint = Vector3.Zero;
                                        colpack.embedded = false;

                                        for (int j = 0; j < mygamescreen.colissiontris.Length; j++)
                                        {
                                            mygamescreen.collideTriangle(mygamescreen.colissiontris[j].points[2],
                                                mygamescreen.colissiontris[j].points[1], mygamescreen.colissiontris[j].points[0],
                                                mygamescreen.colissiontris[j].normal, ref colpack);
                                        }
                                        Vector3 hitpos = colpack.m_position;
                                        bool nobank = false;
                                        // Rejects bounces within 15 units of any pocket aimer.
                                        for (int j = 0; j < 6; j++)
                                        {
                                            if (Vector3.Distance(colpack.m_collisionPoint, mygamescreen.pocketsaimers[j]) < 15f)
                                            {
                                                nobank = true;
                                            }
                                        }
                                        // Each mirror line needs a matching contact normal:
                                        // Backward (0,0,1) for 0, Forward (0,0,-1) for 1, Left
                                        // (-1,0,0) for 2 and Right (1,0,0) for 3. The comparison
                                        // is exact vector equality.
                                        Vector3 thenormal = Vector3.Backward;
                                        if (i == 1)
                                        {
                                            thenormal = Vector3.Forward;

                                        }
                                        if (i == 2)
                                        {
                                            thenormal = Vector3.Left;

                                        }
                                        if (i == 3)
                                        {
                                            thenormal = Vector3.Right;
                                        }
                                        if (!nobank && colpack.m_collisionFound == true && colpack.m_collisionNormal == thenormal)
                                        {
                                            // Cue ball centre at the bounce: the contact point
                                            // pushed out one radius along the normal.
                                            hitpos = colpack.m_collisionPoint + (colpack.m_collisionNormal * colpack.m_radius);
                                            // The cue ball is moved temporarily so canhitpoint
                                            // tests the second leg from the bounce. It is restored
                                            // below whether or not the test passes.
                                            Vector3 oldwhitepos = mygamescreen.cueball.position;
                                            mygamescreen.cueball.position = hitpos;
                                            if (mygamescreen.canhitpoint(sneio.testtargetpoint, mygamescreen.cueball, null))
                                            {
                                                // Length of the first leg, added into the power
                                                // estimate.
                                                float bankdistance = Vector3.Distance(oldwhitepos, mygamescreen.cueball.position);
                                                Vector3 endx = sneio.testtargetpoint;
                                                Vector3 end1x = endx;
                                                Vector3 linex = end1x - mygamescreen.cueball.position;
                                                float hypx = linex.Length();
                                                float powerx = 0;
                                                Vector3 cueaimline = sneio.pocket - sneio.targetpoint;
                                                if (testend != sneio.pocket)
                                                {
                                                    float cuedisttopocketx = cueaimline.Length();
                                                    cueaimline.Normalize();

                                                    linex.Normalize();
                                                    float aimdotx = Vector3.Dot(linex, cueaimline);
                                                    // Keeps cuts up to about 85 degrees, since
                                                    // acos(0.09) is 84.8.
                                                    if (aimdotx > .09f)
                                                    {
                                                        float powerneedx = (cuedisttopocketx * 100f) / (aimdotx * 100f);
                                                        // For example, pocket distance 50, cosine 1, second
                                                        // leg 30 and first leg 40 give 50 + 30 + 40 + 100 =
                                                        // 220, and 220 / 5.21 is 42.23.
                                                        float tempx = powerneedx + hypx + bankdistance;
                                                        tempx += 100f * aimdotx;
                                                        powerx = tempx / 5.21f;
                                                        if (powerx > 0)
                                                        {
                                                            if (powerx < mygamescreen.maxpower)
                                                            {
                                                                validtargetballs.Add(testball);

                                                                shots s2 = new shots();
                                                                {
                                                                    // The cue ball is at the bounce point here, so
                                                                    // update turns the cue toward the bounce centre.
                                                                    // testtargetpoint keeps the ghost point.
                                                                    s2.targetpoint = mygamescreen.cueball.position;
                                                                    s2.pocket = sneio.pocket;
                                                                    s2.powerneeded = powerx;
                                                                    s2.testtargetpoint = sneio.targetpoint;
                                                                }
                                                                allvalidshots.Add(s2);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            mygamescreen.cueball.position = oldwhitepos;

                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            // After the potting stages, the placement test gets its answer here and never reaches
            // the hit-only stages.
            if (onlypottingshots)
                return allvalidshots.Count > 0;
            #region other stuff
            {
                // Plain-hit stage. It runs only when neither potting stage found anything.
                if (allvalidshots.Count == 0 && !mygamescreen.onbreak)
                {
                    foreach (poolball testball in mygamescreen.balls)
                    {

                        if (isvalidball(testball))
                        {
                            {
                                // Passes the target ball as the third argument, unlike the potting
                                // checks, which pass null.
                                if (mygamescreen.canhitpoint(testball.position, mygamescreen.cueball, testball))
                                {
                                    {
                                        validtargetballs.Add(testball);
                                        shots s = new shots();
                                        {
                                            s.targetpoint = testball.position;
                                            s.pocket = testball.position;
                                            // Aims straight at the ball centre with power just
                                            // under maximum. Pocket and target fields mirror the
                                            // ball position.
                                            s.powerneeded = mygamescreen.maxpower - 4f;
                                        }
                                        allvalidshots.Add(s);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            #endregion
            #region advanced bank off onetime
            // Chooses uniformly at random among whichever stage filled the list, cushion pots or
            // plain hits. pickbestshot is not used here.
            if (allvalidshots.Count > 0)
            {
                Random rand = new Random();
                shots s = allvalidshots[rand.Next(allvalidshots.Count)];
                Vector3 bestpoint = s.targetpoint;
                gottargetpoint = true;
                targetpoint = bestpoint;
                mygamescreen.nomanateedpocket = s.pocketrnumber;
                mygamescreen.nomanatedpoolball = s.targetball;
                mygamescreen.nomanatedball = s.ballnumber;
                neededpower = s.powerneeded;
                return false;
            }
            #endregion
            #region lame dumb challenging hit yet not bad there you go and the tone of this massive statement confirms it how nice
            // Cushion-hit stage. It is reached only with an empty list and reflects the ball
            // centre itself rather than a ghost point.
            if (allvalidshots.Count == 0 && !mygamescreen.onbreak)
            {
                foreach (poolball testball in mygamescreen.balls)
                {

                    if (isvalidball(testball) && !mygamescreen.onbreak)
                    {
                        List<shots> passablepockets = new List<shots>();

                        {
                            {
                                {
                                    // A single entry is built per ball. Its pocket is
                                    // pocketsaimers[0], and only the ball position drives the
                                    // reflection.
                                    shots s0 = new shots();
                                    {
                                        s0.pocket = mygamescreen.pocketsaimers[0];
                                        s0.targetpoint = testball.position;
                                        s0.testtargetpoint = testball.position;
                                        s0.targetball = testball;
                                        s0.pocketrnumber = 0;
                                    }
                                    passablepockets.Add(s0);
                                    foreach(shots s in passablepockets)
                                    {
                                        shots sneio = s;
                                        for (int i = 0; i < 4; i++)
                                        {
                                            float bankvalue = -87.05248f;
                                            #region bankvalz
                                            if (i == 1)
                                            {
                                                bankvalue = 87.56064f;
                                            }
                                            else if (i == 2)
                                            {
                                                bankvalue = 156.3626f;
                                            }
                                            else if (i == 3)
                                            {
                                                bankvalue = -151.01173f;
                                            }
                                            Vector3 testend = sneio.targetpoint;
                                            #region bankvalx
                                            float dist = sneio.targetpoint.Z - bankvalue;
                                            if (i < 2)
                                            {
                                                testend.Z = bankvalue - dist;
                                            }
                                            else
                                            {
                                                dist = sneio.targetpoint.X - bankvalue;
                                                testend.X = bankvalue - dist;
                                            }
                                            #endregion
                                            #endregion
                                            if (mygamescreen.canhitpoint(testend, mygamescreen.cueball, null))
                                            {
                                                actor.CollisionPacket colpack = new actor.CollisionPacket();
                                                Vector3 end1 = testend;
                                                Vector3 one = end1 - mygamescreen.cueball.position;

                                                colpack.m_position = mygamescreen.cueball.position;
                                                colpack.m_velocity = one;
                                                //ellipsoid radius
                                                colpack.m_radius = mygamescreen.cueball.Radius;

                                                //variables to be set on a succesful call
                                                colpack.m_collisionFound = false;
                                                colpack.m_collisionTime = 0.0;
                                                colpack.m_collisionPoint = Vector3.Zero;
                                                colpack.embedded = false;

                                                for (int j = 0; j < mygamescreen.colissiontris.Length; j++)
                                                {
                                                    mygamescreen.collideTriangle(mygamescreen.colissiontris[j].points[2],
                                                        mygamescreen.colissiontris[j].points[1], mygamescreen.colissiontris[j].points[0],
                                                        mygamescreen.colissiontris[j].normal, ref colpack);
                                                }
                                                Vector3 hitpos = colpack.m_position;
                                                bool nobank = false;
                                                for (int j = 0; j < 6; j++)
                                                {
                                                    if (Vector3.Distance(colpack.m_collisionPoint, mygamescreen.pocketsaimers[j]) < 15f)
                                                    {
                                                        nobank = true;
                                                    }
                                                }
                                                Vector3 thenormal = Vector3.Backward;
                                                if (i == 1)
                                                {
                                                    thenormal = Vector3.Forward;
                                                }
                                                if (i == 2)
                                                {
                                                    thenormal = Vector3.Left;
                                                }
                                                if (i == 3)
                                                {
                                                    thenormal = Vector3.Right;
                                                }
                                                if (!nobank && colpack.m_collisionFound == true && colpack.m_collisionNormal == thenormal)
                                                {
                                                    hitpos = colpack.m_collisionPoint + (colpack.m_collisionNormal * colpack.m_radius);
                                                    Vector3 oldwhitepos = mygamescreen.cueball.position;
                                                    mygamescreen.cueball.position = hitpos;
                                                    // Tests the second leg from the bounce to the ball
                                                    // centre, passing the ball as the third argument.
                                                    if (mygamescreen.canhitpoint(sneio.testtargetpoint, mygamescreen.cueball, sneio.targetball))
                                                    {
                                                        {
                                                            float power = 0f;
                                                            // Uses a fixed power of maxpower minus 10 unless the
                                                            // reflected point equals pocket 0's aimer.
                                                            if (testend != sneio.pocket)
                                                            {
                                                                power = mygamescreen.maxpower - 10f;
                                                            }
                                                            if (power > 0)
                                                            {
                                                                if (power < mygamescreen.maxpower)
                                                                {
                                                                    validtargetballs.Add(testball);

                                                                    shots s2 = new shots();
                                                                    {
                                                                        // Unlike the cushion-pot stage, this aims at the
                                                                        // reflected point, not the bounce centre.
                                                                        s2.targetpoint = testend;
                                                                        s2.pocket = sneio.pocket;
                                                                        s2.powerneeded = power;
                                                                        s2.testtargetpoint = sneio.testtargetpoint;
                                                                    }
                                                                    allvalidshots.Add(s2);

                                                                }
                                                            }

                                                        }
                                                    }

                                                    // Restores the cue ball, which the test moved to the
                                                    // bounce point.
                                                    mygamescreen.cueball.position = oldwhitepos;
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Random choice among cushion hits, with the same nominations written as in the
            // earlier stages.
            if (allvalidshots.Count > 0)
            {
                Random rand = new Random();
                shots s = allvalidshots[rand.Next(allvalidshots.Count)];
                Vector3 bestpoint = s.targetpoint;
                gottargetpoint = true;
                targetpoint = bestpoint;
                mygamescreen.nomanateedpocket = s.pocketrnumber;
                mygamescreen.nomanatedpoolball = s.targetball;
                mygamescreen.nomanatedball = s.ballnumber;
                neededpower = s.powerneeded;
                return false;
            }
            #endregion
            #region randomstuff
            {
                List<poolball> whitetargets = new List<poolball>();
                // Last resort. Legal balls are collected only while the player has balls left or
                // in nine-ball.
                if ((myplayer.ballsleft > 0 || mygamescreen.currentgametype == poolscreen.gametype.nineball))
                {
                    foreach (poolball testball in mygamescreen.balls)
                    {
                        if (isvalidball(testball))
                        {
                            whitetargets.Add(testball);
                        }
                    }
                }
                if (whitetargets.Count > 0)
                {
                    Random rand = new Random();
                    poolball pb = whitetargets[rand.Next(whitetargets.Count)];
                    Vector3 dir4 = mygamescreen.cueball.position - pb.position;
                    dir4.Normalize();
                    // Target point R + 2 from the ball centre, on the side facing the cue ball.
                    targetpoint = pb.position + (dir4 * (mygamescreen.cueball.Radius + 2f));
                    // Above typical goals. The power-error clamp in update brings the final goal
                    // to maxpower minus 5 when 140 exceeds maxpower.
                    neededpower = 140f;
                    gottargetpoint = true;
                    return false;
                }
                else if (myplayer.ballsleft == 0 && myplayer.teamset)
                {
                    Random rand = new Random();
                    // Draws any ball. If it is not type 3, the method returns with gottargetpoint
                    // still false, so update calls findball again on the next frame until a type-3
                    // ball is drawn.
                    poolball pb = (poolball)mygamescreen.balls[rand.Next(mygamescreen.balls.Count)];
                    if (pb.mytype != 3)
                    {
                        return false;
                    }
                    Vector3 dir4 = mygamescreen.cueball.position - pb.position;
                    dir4.Normalize();
                    targetpoint = pb.position + (dir4 * (mygamescreen.cueball.Radius + 2f));
                    neededpower = 140f;
                    gottargetpoint = true;
                    return false;
                }
                else
                {
                    Random rand = new Random();
                    poolball pb = (poolball)mygamescreen.balls[rand.Next(mygamescreen.balls.Count)];
                    // Draws any ball and rejects types 2 and 3. A rejected draw leaves no target,
                    // and the search repeats on the next frame.
                    if (pb.mytype == 3 || pb.mytype == 2)
                    {
                        return false;
                    }
                    else
                    {
                        Vector3 dir4 = mygamescreen.cueball.position - pb.position;
                        dir4.Normalize();
                        targetpoint = pb.position + (dir4 * (mygamescreen.cueball.Radius + 2f));
                        neededpower = 140f;
                        gottargetpoint = true;
                        return false;
                    }
                }
            }
            #endregion
        }
    }
}
