/*
 * Keeps clusters of joined jigsaw pieces moving, turning and snapping as one unit, and handles a
 * player picking a cluster up and dropping it. A piecegroup holds a list of pieces that share one
 * centre point. Its update runs the hover pulse, the start-up scale-in and quarter-turn
 * animations, and forcecorrectspacing rebuilds the pieces' layout around that centre. When a held
 * group is dropped, putdownpeice may first lock it onto its solved spot. It then scans the board
 * for matching neighbours, links and merges their groups, scores the join and calls itself again
 * to catch further joins. pickuppice and putdownpeice both move the active group to the end of
 * peicecolections and renumber each group's drawnumber from its list index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Quadetix;
using HexyTrench;
using ExtreameJigsawMadness.pieces;
namespace ExtreameJigsawMadness.jigscreens
{
    public partial class jigsawplayscreen : jigsawbasescreen
    {
        /// <summary>
        /// Plain data record for one puzzle picture: who made it, its title, the paths to the full
        /// image and its thumbnail, and the level it belongs to.
        /// </summary>
        public struct jigsawbaseimage
        {
            public string artistname;
            public string title;
            public string imagepath;
            public string thumbpath;
            public int level;
        }

        /// <summary>
        /// A set of pieces that move, scale and rotate together; every piece in grouppieces points
        /// back here through its mygroup field, and the merge code in putdownpeice keeps that
        /// back-link in step.
        /// </summary>
        public class piecegroup
        {
            /// <summary>
            /// Set by putdownpeice and pickuppice to this group's index in peicecolections, so a
            /// group that sits later in the list has a higher number.
            /// </summary>
            public int drawnumber = 0;
            /// <summary>
            /// Set to true to start a 90 degree turn; update clears it once the turn has swept past
            /// 90 degrees.
            /// </summary>
            public bool rotate;
            public bool mouseover;
            public bool playerholdingpiece;
            public float scale = 1;
            /// <summary>
            /// Direction of the hover pulse: true while scale grows toward scalemax, false while it
            /// shrinks toward scalemin.
            /// </summary>
            bool scaleup;
            bool gridsetup;
            public Vector2 drawnposition = new Vector2();
            float wantedrotation;
            /// <summary>
            /// Degrees turned so far in the current quarter turn; reset to zero when the turn
            /// completes.
            /// </summary>
            float distancerotated;
            float baserotation;
            float rotationtime;
            float rotationtimemax = 0.3f;
            /// <summary>
            /// The hover pulse swings scale between 0.97 and 1.03, at 0.15 per second of game time.
            /// </summary>
            float scalemax = 1.03f;
            float scalemin = 0.97f;
            public bool locked;
            /// <summary>
            /// True once the end rotation and end position of the current turn have been worked
            /// out, so they are computed only on the first frame of a turn.
            /// </summary>
            bool finallocation;
            /// <summary>
            /// Turn direction: false turns +90 degrees, true turns -90 degrees.
            /// </summary>
            public bool left;
            /// <summary>
            /// Resting scale used when the group is not hovered; while startup is set it grows by
            /// 1.0 per second until it reaches 1.
            /// </summary>
            public float basescale = 1;
            public bool startup;
            /// <summary>
            /// True only on the single update in which a quarter turn finishes; cleared at the
            /// start of every update.
            /// </summary>
            public bool justrotated;
            public bool beingpulled;
            public List<jigsawpiece> grouppieces;
            /// <summary>
            /// Mean of the pieces' current positions, refreshed by findcenterpoint; rotations and
            /// spacing are worked out around this point.
            /// </summary>
            public Vector2 groupcenterpoint;

            /// <summary>
            /// Rebuilds each piece's position from its solved layout so that gaps between group
            /// members stay exact after dragging or turning. The group must hold at least one
            /// piece, because the centroid divides by the count.
            /// </summary>
            public void forcecorrectspacing()
            {
                // A locked group is already on the solved board, so every piece goes straight to
                // its perfect position with no rotation.
                if (locked)
                {
                    for (int o = 0; o < grouppieces.Count; o++)
                    {
                        grouppieces[o].myposition = grouppieces[o].myperfectposition;
                        grouppieces[o].myrotation = 0;
                    }
                    return;
                }

                // Centroid of the pieces' solved positions. Each solved position is turned around
                // this point, and the offset from it is then placed around the live centre. For
                // example, with solved positions (0,0) and (100,0) and a rotation of 90, the
                // offsets become about (0,-50) and (0,50) around groupcenterpoint.
                Vector2 origionalmiddle = new Vector2();

                findcenterpoint();

                for (int i = 0; i < grouppieces.Count; i++)
                {
                    origionalmiddle += grouppieces[i].myperfectposition;
                }

                origionalmiddle /= grouppieces.Count;

                for (int i = 0; i < grouppieces.Count; i++)
                {
                    Vector2 postosee = grouppieces[i].myperfectposition;

                    // Each piece is turned by its own rotation, which assumes that all members of
                    // a group share the same angle.
                    Matrix rotationmatrix = Matrix.CreateRotationZ(MathHelper.ToRadians(grouppieces[i].myrotation));
                    // Translate to the origin, rotate, and translate back, which rotates the point
                    // about origionalmiddle rather than about (0,0).
                    Matrix finaltransformation = Matrix.CreateTranslation(new Vector3(-origionalmiddle, 0)) * rotationmatrix * Matrix.CreateTranslation(new Vector3(origionalmiddle, 0));
                    postosee = Vector2.Transform(postosee, finaltransformation);

                    Vector2 shiftamount = postosee - origionalmiddle;

                    // Only the offset is kept, so the whole layout is re-anchored at the current
                    // centre and the group does not jump toward its solved spot.
                    grouppieces[i].myposition = groupcenterpoint + shiftamount;
                    
                }



            }

            /// <summary>
            /// Advances one frame: the scale effects first, then the centre point, then any quarter
            /// turn that is in progress. The caller sets rotate and left to begin a turn and reads
            /// justrotated to learn that one has finished.
            /// </summary>
            public void update(GameTime gametime)
            {
               
                // Cleared every frame so that a finished turn is reported for exactly one update.
                justrotated = false;
                // The pulse runs only while the pointer is over the group and it is not being
                // carried; otherwise the scale settles back to basescale.
                if (mouseover && !playerholdingpiece)
                {
                    if (scaleup)
                    {
                        // The step is 0.15 per second, so a 16 ms frame changes scale by 0.0024,
                        // and one sweep from 0.97 to 1.03 takes about 0.4 seconds.
                        if (scale < scalemax)
                            scale += 0.15f * (gametime.ElapsedGameTime.Milliseconds / 1000f);
                        else
                            scaleup = false;
                    }
                    else
                    {
                        if (scale > scalemin)
                            scale -= 0.15f * (gametime.ElapsedGameTime.Milliseconds / 1000f);
                        else
                            scaleup = true;
                    }
                }
                else
                {
                    scale = basescale;
                    // Start-up grow-in: basescale rises by the elapsed seconds each frame, for
                    // example from 0 to 1 in about one second, then it is clamped to 1 and startup
                    // ends.
                    if (startup)
                    {
                        if (basescale < 1)
                            basescale += ((gametime.ElapsedGameTime.Milliseconds / 1000f));
                        else
                        {
                            basescale = 1;
                            startup = false;
                        }
                    }

                }

                // The centre must be current before the turn, because every piece is rotated about
                // it.
                findcenterpoint();

                if(rotate)
                {
                    // On the first frame of a turn, store where each piece must end up: its
                    // rotation plus or minus 90, and its position turned a quarter about the
                    // centre. Snapping to these values at the end removes the drift that builds up
                    // from many small per-frame steps.
                    if(finallocation == false)
                    {
                        for(int i = 0; i < grouppieces.Count;i++)
                        {
                            if(left  == false)
                                grouppieces[i].finalrotatedrotation = grouppieces[i].myrotation + 90;
                            else
                                grouppieces[i].finalrotatedrotation = grouppieces[i].myrotation - 90;
                            Matrix rotationmatrix = Matrix.CreateRotationZ(MathHelper.ToRadians(90));
                            if(left)
                                rotationmatrix = Matrix.CreateRotationZ(MathHelper.ToRadians(-90));
                            Matrix finaltransformation = Matrix.CreateTranslation(new Vector3(-groupcenterpoint, 0)) * rotationmatrix * Matrix.CreateTranslation(new Vector3(groupcenterpoint, 0));
                            grouppieces[i].rotatedposituion = Vector2.Transform(grouppieces[i].myposition, finaltransformation);
                            finallocation = true;
                        }
                    }

                    // The turn speed is 19.4 radians per second. On a 16 ms frame that is 0.31
                    // radians, about 17.8 degrees, so a quarter turn ends after roughly six
                    // frames.
                    float radianstorotate = 19.4f * (gametime.ElapsedGameTime.Milliseconds / 1000f);
                    // The distance turned is tracked as a positive amount before the sign is
                    // flipped for a left turn, so the 90 degree test works in both directions.
                    distancerotated += MathHelper.ToDegrees(radianstorotate);
                    if(left)
                        radianstorotate = -radianstorotate;

                    Matrix smallrotationmatrix = Matrix.CreateRotationZ(radianstorotate);
                    for (int i = 0; i < grouppieces.Count; i++)
                    {
                        
                        // Each frame rotates positions about the group centre, so the group spins
                        // in place instead of around the screen origin.
                        Matrix finaltransformation = Matrix.CreateTranslation(new Vector3(-groupcenterpoint, 0)) * smallrotationmatrix * Matrix.CreateTranslation(new Vector3(groupcenterpoint, 0));
                        grouppieces[i].myposition =  Vector2.Transform(grouppieces[i].myposition, finaltransformation);
                        grouppieces[i].myrotation += MathHelper.ToDegrees(radianstorotate);
                    }

                    // Once more than 90 degrees have been swept, the overshoot is thrown away by
                    // snapping to the targets stored on the first frame.
                    if (distancerotated > 90)
                    {
                        distancerotated = 0;
                        finallocation = false;
                        rotate = false;
                        for (int i = 0; i < grouppieces.Count; i++)
                        {
                            grouppieces[i].myrotation = grouppieces[i].finalrotatedrotation;
                            grouppieces[i].myposition = grouppieces[i].rotatedposituion;

                            // The end rotation is normalised through WrapAngle by converting to
                            // radians and back, so repeated turns do not keep increasing the
                            // stored angle.
                            grouppieces[i].myrotation = MathHelper.ToDegrees(WrapAngle(MathHelper.ToRadians(grouppieces[i].myrotation)));
                        }
                        justrotated = true;
                    }

                }
            }

            /// <summary>
            /// Sets groupcenterpoint to the mean of the members' current positions; the group must
            /// not be empty, because the sum is divided by the count.
            /// </summary>
            public void findcenterpoint()
            {
                Vector2 pos = new Vector2();

                for (int i = 0; i < grouppieces.Count; i++)
                {
                    pos += grouppieces[i].myposition;
                }

                pos = pos / grouppieces.Count;

                groupcenterpoint = pos;
            }

        }

        /// <summary>
        /// Drops the group held by the given player. It may lock the group onto its solved
        /// position, then tries to join every piece of the group to matching neighbours that belong
        /// to other groups. Each join merges the groups, awards points and time, and spawns
        /// sparkles. When any join happens, the method calls itself again so the merged group can
        /// join further pieces. The "placekk" cue plays once per call.
        /// </summary>
        void putdownpeice(int playernumber)
        {
            // Set when at least one join happens during this pass; it triggers another recursive
            // pass at the end.
            bool isanotherpieceevenbetter = false;

            bool locked = false;


            Vector2 lockpos =new Vector2();

            // A snapshot of the held group's pieces, so the lock pass works on a fixed list.
            List<jigsawpiece> tempgrouppieces = new List<jigsawpiece>();

            for (int o = 0; o < currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup.grouppieces.Count; o++)
            {
                tempgrouppieces.Add(currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup.grouppieces[o]);
            }

            // Locking onto the solved spot happens only while backgroundfadeamount is above zero.
            if (backgroundfadeamount > 0)
            {
                for (int i = 0; i < tempgrouppieces.Count; i++)
                {
                    if (tempgrouppieces[i].mygroup.locked == false)
                    {
                        // The group locks only if the piece is turned less than 0.3 radians (about
                        // 17 degrees) either way from upright and lies within lockdistance of its
                        // perfect position.
                        float gogglrot = WrapAngle(MathHelper.ToRadians(tempgrouppieces[i].myrotation));
                        if (gogglrot > -0.3f && gogglrot < 0.3f)
                        {
                            if (Vector2.Distance(tempgrouppieces[i].myperfectposition, tempgrouppieces[i].myposition) < lockdistance)
                            {
                                // One qualifying piece is enough to snap the whole group. Both
                                // myposition and pulleddrawpos go to the solved spot, so a later
                                // pull-restore cannot move the group off it.
                                for (int o = 0; o < tempgrouppieces.Count; o++)
                                {
                                    tempgrouppieces[o].pulleddrawpos = tempgrouppieces[o].myperfectposition;
                                    tempgrouppieces[o].myposition = tempgrouppieces[o].myperfectposition;
                                    tempgrouppieces[o].mygroup.locked = true;
                                }
                                // The "Locked!" label is shown at the group centre as last
                                // computed, which is taken before the pieces were snapped.
                                lockpos = tempgrouppieces[i].mygroup.groupcenterpoint;
                                locked = true;
                                


                            }
                        }
                    }
                }
            }


            piecegroup thecurrentgroup = currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup;
            for (int p = 0; p < thecurrentgroup.grouppieces.Count;p++)
            {
                jigsawpiece t = thecurrentgroup.grouppieces[p];


          
                // Brute-force scan of the whole board for each piece of the held group. Cells that
                // already share this group, and the piece's own grid cell, are skipped.
                for (int i = 0; i < numberofypieces;i++)
                {
                    for(int j = 0; j < numberofxpieces;j++)
                    {
                        if(currentboard[i,j].mygroup != thecurrentgroup)
                        {
                            if(j != t.mygridlocationx || i != t.mygridlocationy)
                            {

                                // Extra angle added to the neighbour's up direction. It grows by
                                // 90 degrees for each adjacency slot, so slot opu is checked along
                                // the direction that is opu quarter turns from the neighbour's own
                                // up.
                                float adjacentrotationers = 0;
                                // Each piece has four adjacency slots. Slot 0 pairs with the
                                // neighbour's slot 2 and slot 1 with slot 3, as the connection
                                // marking below shows.
                                for (int opu = 0; opu < 4; opu++)
                                {

                                    if (j == t.adjacentsquarenumbers[opu].x && i == t.adjacentsquarenumbers[opu].y)
                                    {
                                        float distanceapart = Vector2.Distance(currentboard[i, j].myposition, t.myposition);

                                        // The neighbour must lie within 35 units of one piece
                                        // spacing (xmoveamount) from this piece.
                                        if (distanceapart > xmoveamount - 35f && distanceapart < xmoveamount + 35f)
                                        {
                                            float myrotation = WrapAngle(MathHelper.ToRadians(t.myrotation));
                                            float theirrotation = WrapAngle(MathHelper.ToRadians(currentboard[i, j].myrotation));

                                            // Angles close to plus or minus pi stand for the same
                                            // upside-down pose but differ in sign. Outside ±3
                                            // radians, the absolute value is used instead, so -3.1
                                            // and 3.1 both become 3.1 and compare as equal.
                                            if (myrotation > 3 || myrotation < -3)
                                                myrotation =  (Math.Abs(MathHelper.WrapAngle(MathHelper.ToRadians(t.myrotation))));

                                            if (theirrotation < -3 || theirrotation > 3)
                                                theirrotation =  Math.Abs(MathHelper.WrapAngle(MathHelper.ToRadians(currentboard[i, j].myrotation)));

                                            // A join needs a free slot and rotations within 1
                                            // radian of each other.
                                            if (t.connected[opu] == false && myrotation > theirrotation - 1 && myrotation < theirrotation + 1)
                                            {

                                                Vector2 updirection = new Vector2(0, 1);
                                                // The neighbour's up vector (0,1), turned by its
                                                // rotation plus this slot's quarter turns, gives the
                                                // direction in which a piece in this slot should
                                                // sit.
                                                updirection = Vector2.TransformNormal(updirection, Matrix.CreateRotationZ(MathHelper.ToRadians(currentboard[i, j].myrotation) + adjacentrotationers));

                                                Vector2 betweenthem = t.myposition - currentboard[i, j].myposition;

                                                // The normalised direction from the neighbour to
                                                // this piece. It is compared against the slot
                                                // direction, so the piece must be on the correct
                                                // side and not just close.
                                                betweenthem = Vector2.Normalize(betweenthem);


                                                float dotresult = Vector2.Dot(betweenthem, updirection);
                                                float dotproduct = MathHelper.ToDegrees((float)Math.Acos(dotresult));

                                                drawdot = dotresult;

                                                // A dot product above 0.97 means the two directions
                                                // are within about 14 degrees (acos 0.97) of each
                                                // other.
                                                if (dotresult > 0.97f)
                                                {
                                                    Vector2 finalpos = currentboard[i, j].myposition + updirection * ymoveamount;

                                                    currentplayers[playernumber].holdinggroup = false;

                                                    // A group that was being pulled goes back to its
                                                    // stored pulled draw positions before it is joined.
                                                    if (t.mygroup.beingpulled == true)
                                                        for (int w = 0; w < t.mygroup.grouppieces.Count; w++)
                                                        {
                                                            t.mygroup.grouppieces[w].myposition = t.mygroup.grouppieces[w].pulleddrawpos;
                                                        }
                                                    thecurrentgroup.beingpulled = false;


                                                    // The link is recorded on both pieces, in matching
                                                    // slots, so neither side tries to join again through
                                                    // this edge.
                                                    t.connected[opu] = true;

                                                    if (opu == 0)
                                                        currentboard[i, j].connected[2] = true;

                                                    if (opu == 1)
                                                        currentboard[i, j].connected[3] = true;

                                                    if (opu == 2)
                                                        currentboard[i, j].connected[0] = true;

                                                    if (opu == 3)
                                                        currentboard[i, j].connected[1] = true;


                                                                                                        
                                                    // Groups are merged only when both pieces are in
                                                    // groups and those groups differ. The larger group
                                                    // takes in the smaller one; on a tie the neighbour's
                                                    // group takes in the held one.
                                                    if (t.ingroup == true && currentboard[i, j].ingroup == true && t.mygroup != currentboard[i,j].mygroup)
                                                    {
                                                        if (t.mygroup.grouppieces.Count > currentboard[i, j].mygroup.grouppieces.Count)
                                                        {
                                                            piecegroup throwaway = currentboard[i, j].mygroup;

                                                            // If either group was locked, the merged group
                                                            // becomes locked and every member is snapped to its
                                                            // solved position, so a free piece joined to a
                                                            // solved area lands in place.
                                                            bool magiclock = false;
                                                            if (throwaway.locked || t.mygroup.locked)
                                                                magiclock = true;

                                                            for (int p2 = 0; p2 < currentboard[i, j].mygroup.grouppieces.Count; p2++)
                                                            {
                                                                t.mygroup.grouppieces.Add(currentboard[i, j].mygroup.grouppieces[p2]);

                                                            }

                                                            // The absorbed group object is dropped from
                                                            // peicecolections. Its pieces are then pointed at
                                                            // the surviving group in the loop that follows.
                                                            peicecolections.Remove(throwaway);

                                                            for (int p2 = 0; p2 < t.mygroup.grouppieces.Count; p2++)
                                                            {
                                                                t.mygroup.grouppieces[p2].mygroup = t.mygroup;
                                                            }

                                                            if(magiclock)
                                                            {
                                                                t.mygroup.locked = true;
                                                                for (int p2 = 0; p2 < t.mygroup.grouppieces.Count; p2++)
                                                                {
                                                                    t.mygroup.grouppieces[p2].pulleddrawpos = t.mygroup.grouppieces[p2].myperfectposition;
                                                                    t.mygroup.grouppieces[p2].myposition = t.mygroup.grouppieces[p2].myperfectposition;
                                                                    t.mygroup.grouppieces[p2].mygroup.locked = true;
                                                                }
                                                            }

                                                        }
                                                        else
                                                        {

                                                            // Here the held group is absorbed into the
                                                            // neighbour's group. After the back-link loop,
                                                            // t.mygroup already refers to the surviving group,
                                                            // so the lock block below acts on the merged set.
                                                            piecegroup throwaway = t.mygroup;

                                                            bool magiclock = false;
                                                            if (throwaway.locked || currentboard[i, j].mygroup.locked)
                                                                magiclock = true;

                                                            for (int p2 = 0; p2 < t.mygroup.grouppieces.Count; p2++)
                                                            {
                                                                currentboard[i, j].mygroup.grouppieces.Add(t.mygroup.grouppieces[p2]);
                                                                
                                                            }

                                                            peicecolections.Remove(t.mygroup);

                                                            for (int p2 = 0; p2 < currentboard[i, j].mygroup.grouppieces.Count; p2++)
                                                            {
                                                                currentboard[i, j].mygroup.grouppieces[p2].mygroup = currentboard[i, j].mygroup;
                                                            }

                                                            if (magiclock)
                                                            {
                                                                t.mygroup.locked = true;
                                                                for (int p2 = 0; p2 < t.mygroup.grouppieces.Count; p2++)
                                                                {
                                                                    t.mygroup.grouppieces[p2].pulleddrawpos = t.mygroup.grouppieces[p2].myperfectposition;
                                                                    t.mygroup.grouppieces[p2].myposition = t.mygroup.grouppieces[p2].myperfectposition;
                                                                    t.mygroup.grouppieces[p2].mygroup.locked = true;
                                                                }
                                                            }
                                                        }

                                                    }
                                                    
                                                    
                                                    

                                                    // Any join asks for another pass, because the merged
                                                    // group may now have new neighbours that line up.
                                                    isanotherpieceevenbetter = true;

                                                    Vector2 pullposition = Vector2.Zero;

                                                    // One piece height along (0,1), turned to this
                                                    // slot's direction, is used below to orient the
                                                    // sparkles and the score label.
                                                    pullposition += new Vector2(0, 1) * ymoveamount;
                                                    pullposition = Vector2.TransformNormal(pullposition, Matrix.CreateRotationZ(MathHelper.ToRadians(currentboard[i, j].myrotation) + adjacentrotationers));


                                                    // The player's hold state is cleared: after a join
                                                    // the group is no longer attached to the cursor.
                                                    currentplayers[playernumber].overpiece = false;
                                                    currentplayers[playernumber].holdingpiece = false;
                                                    currentplayers[playernumber].holdinggroup = false;
                                                    currentplayers[playernumber].pickeduppiece = false;



                                                    Vector2 particlelocation = t.myposition;
                                                    particlelocation += new Vector2(0, -1) * (ymoveamount / 2);
                                                    particlelocation.X -= ymoveamount / 2;
                                                    Random random = new Random();

                                                    // Sixty red sparkles are scattered along the seam.
                                                    // The position is flipped in Y against the
                                                    // back-buffer height to move from screen space into
                                                    // the particle system's space. Each sparkle is then
                                                    // pushed a random fraction of xmoveamount along the
                                                    // piece's turned x axis.
                                                    for (int o = 0; o < 60; o++)
                                                    {
                                                        Vector2 baseposition = Vector2.Normalize(currentboard[i, j].myposition - (currentboard[i, j].myposition + pullposition));

                                                        Vector2 uptoone = Vector2.Normalize(t.myposition - currentboard[i, j].myposition);

                                                        Vector2 finallocation = t.myposition;
                                                        finallocation += baseposition * (xmoveamount / 2);
                                                        Vector3 modelPosition = new Vector3(finallocation.X, -finallocation.Y + Program.graphics.PreferredBackBufferHeight, 0);

                                                        Vector3 rotationvector = new Vector3(1, 0, 0);
                                                        Matrix finaltransformation = Matrix.CreateRotationZ(-MathHelper.ToRadians(t.myrotation)+adjacentrotationers);
                                                        rotationvector = Vector3.Transform(rotationvector, finaltransformation);
                                                        modelPosition -= (rotationvector) * (xmoveamount/2);



                                                        jigProgram.sparkleparticlesred.AddParticle(modelPosition + (rotationvector) * (float)(xmoveamount *random.NextDouble()), Vector3.Zero);
                                                    }


                                                    Vector2 baseposition2 = Vector2.Normalize(currentboard[i, j].myposition - (currentboard[i, j].myposition + pullposition));

                                                    Vector2 uptoone2 = Vector2.Normalize(t.myposition - currentboard[i, j].myposition);

                                                    floatingnumber secondfloating = new floatingnumber();


                                                    



                                                    // The points grow with the running combo: if combo
                                                    // was 2, it becomes 3 and the join is worth 300,
                                                    // which goes to both the player's score and
                                                    // scoretoadd.
                                                    combo++;

                                                    int points = 100 * combo;


                                                    currentplayers[playernumber].score += points;


                                                    secondfloating.mystring = points.ToString();
                                                    floatingnumberstoadd.Add(secondfloating);

                                                    scoretoadd += points;


                                                    // Each join refills the combo timer, which keeps the
                                                    // combo going for chained joins.
                                                    combotime = combotimemax;

                                                    // A join clears the lock announcement from the first
                                                    // pass, so "Locked!" is not shown for this drop.
                                                    locked = false;

                                                    if (gameover == false)
                                                    {
                                                        // Time bonus: below 11 seconds left, a join adds 15
                                                        // seconds and plays "justintime", and every join
                                                        // also adds 2.5. For example, 8 seconds becomes 25.5
                                                        // and 20 seconds becomes 22.5.
                                                        if (timeleft < 11)
                                                        {
                                                            timeleft += 15;
                                                            soundBank.PlayCue("justintime");
                                                        }

                                                        timeleft += 2.5f;
                                                    }
                                                        


                                                    // The floating score appears half a piece width from
                                                    // the piece, toward the neighbour it joined.
                                                    secondfloating.myposition = t.myposition;
                                                    secondfloating.myposition += baseposition2 * (xmoveamount / 2);


                                                    // The merged group's layout is rebuilt around its
                                                    // centre. Its centre is then refreshed, and the
                                                    // group is moved to the end of peicecolections.
                                                    t.mygroup.forcecorrectspacing();
                                                    t.mygroup.findcenterpoint();
                                                    peicecolections.Remove(t.mygroup);
                                                    peicecolections.Add(t.mygroup);
                                                    
                                                    // drawnumber is set to each group's list index, so
                                                    // the group just joined gets the highest number.
                                                    for (int o = 0; o < peicecolections.Count; o++)
                                                    {
                                                        peicecolections[o].drawnumber = o;
                                                    }

                                                }

                                            }
                                        }
                                    }

                                    adjacentrotationers += MathHelper.ToRadians(90);
                                }

                            }
                        }
                    }
                }
            }

            // Reached only when the group locked and no join followed. A "Locked!" label is shown
            // and lockedpice is called.
            if(locked == true)
            {
                floatingnumber test = new floatingnumber();
                test.mystring = "Locked!";
                test.myposition = lockpos;
                floatingnumberstoadd.Add(test);
                lockedpice();
            }

            // The recursion stops on the first pass that finds no join. Every join links a new
            // pair of slots, so the number of possible passes is limited.
            if(isanotherpieceevenbetter == true)
            {
                putdownpeice(playernumber);
            }
            soundBank.PlayCue("placekk");
  
        }

        void isinsaftyrange()
        {

        }

        /// <summary>
        /// Picks up the group under the player's current piece. The group moves to the end of
        /// peicecolections with renumbered drawnumbers, and the held piece's own drawnumber moves
        /// to the top slot.
        /// </summary>
        void pickuppice(int playernumber)
        {
            soundBank.PlayCue("click");

            piecegroup t = currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].mygroup;
            peicecolections.Remove(t);
            peicecolections.Add(t);
            
            for(int i = 0; i < peicecolections.Count;i++)
            {
                peicecolections[i].drawnumber = i;
            }

            // All pieces numbered above the held one shift down by one, and the held piece takes
            // maxdrawnumer-1. For example, with numbers 0 to 4, holding piece 2, and maxdrawnumer
            // 5, pieces 3 and 4 become 2 and 3 and the held piece becomes 4.
            int numbertostoreme = currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].drawnumber;
            for (int i = 0; i < numberofypieces; i++)
            {
                for (int j = 0; j < numberofxpieces; j++)
                {
                    if (currentboard[i, j].drawnumber > numbertostoreme)
                    {
                        currentboard[i,j].drawnumber--;
                    }
                }
            }



            currentboard[currentplayers[playernumber].currentpiecey, currentplayers[playernumber].currentpiecex].drawnumber = maxdrawnumer-1;

        }
    }
}
