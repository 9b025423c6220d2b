/*
 * Keeps collision faces (poolscreen.colissionface) in a spatial octree so that triangle tests and
 * frustum walks can skip whole regions. A leaf is built with a box and filled through
 * ContainedObjects. Distribute then splits any leaf that holds more than maxobj faces into eight
 * octant children and pushes its faces down. After that, collideswithtris and collideswithtrisRay
 * walk the tree, pruning children that miss the actor's sphere or the ray. They pass each
 * candidate face to the screen's collideTriangle, which adds its results to one CollisionPacket
 * passed by ref through the whole walk.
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
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


using poolscreen = NormalMappingEffect.poolscreen;
namespace NormalMappingEffect.poolocttreee
{
public class poolOctreeLeaf
{



    /// <summary>
    /// A leaf splits only when it holds strictly more than this many faces, so 9 faces split and 8
    /// do not.
    /// </summary>
    private const int maxobj = 8;

    private System.Collections.Generic.List<poolscreen.colissionface> containedObjects;
    /// <summary>
    /// Set by Distribute only on leaves that actually split; it stays 0 on leaves that never exceed
    /// maxobj.
    /// </summary>
    public int mybranchdepth;
    /// <summary>
    /// Empty until Split runs, then holds the eight octants that every traversal recurses into.
    /// </summary>
    private List<poolOctreeLeaf> childLeaves;
    private BoundingBox containerBox;
    public List<poolscreen.colissionface> ContainedObjects
    {
        get { return containedObjects; }
        set { containedObjects = value; }
    }
    public List<poolOctreeLeaf> ChildLeaves // list children
    {
        get { return childLeaves; }
    }
    public BoundingBox ContainerBox
    {
        get { return containerBox; }
        set { containerBox = value; }
    }
    public poolOctreeLeaf(BoundingBox containerBox)
    {
        containedObjects = new List<poolscreen.colissionface>();
        childLeaves = new List<poolOctreeLeaf>();
        this.containerBox = containerBox;
    }
    /// <summary>
    /// Halves the box on each axis and adds the eight octants. Example: for the box
    /// (0,0,0)-(8,8,8), half is (4,4,4), halfX is (4,0,0), the first child is (0,0,0)-(4,4,4) and
    /// the last child is (4,4,4)-(8,8,8).
    /// </summary>
    protected void Split() // create 8 boxes with relative sizes
    {
        Vector3 half = (ContainerBox.Max - ContainerBox.Min) / 2.0f;
        Vector3 halfX = Vector3.UnitX * half;
        Vector3 halfY = Vector3.UnitY * half;
        Vector3 halfZ = Vector3.UnitZ * half;

        ChildLeaves.Add(new poolOctreeLeaf(new BoundingBox(ContainerBox.Min, ContainerBox.Min + half)));
        ChildLeaves.Add(new poolOctreeLeaf(new BoundingBox(ContainerBox.Min + halfX, ContainerBox.Max - half + halfX)));
        ChildLeaves.Add(new poolOctreeLeaf(new BoundingBox(ContainerBox.Min + halfZ, ContainerBox.Min + half + halfZ)));
        ChildLeaves.Add(new poolOctreeLeaf(new BoundingBox(ContainerBox.Min + halfX + halfZ, ContainerBox.Max - halfY)));
        ChildLeaves.Add(new poolOctreeLeaf(new BoundingBox(ContainerBox.Min + halfY, ContainerBox.Max - halfX - halfZ)));
        ChildLeaves.Add(new poolOctreeLeaf(new BoundingBox(ContainerBox.Min + halfY + halfX, ContainerBox.Max - halfZ)));
        ChildLeaves.Add(new poolOctreeLeaf(new BoundingBox(ContainerBox.Min + halfY + halfZ, ContainerBox.Max - halfX)));
        ChildLeaves.Add(new poolOctreeLeaf(new BoundingBox(ContainerBox.Min + half, ContainerBox.Max)));
    }

    /// <summary>
    /// A face that fits wholly inside a child moves to the first such child. While branchdepth is
    /// below 3, faces that straddle boundaries are copied into every child they intersect, and this
    /// leaf is emptied; from depth 3 on they stay here. Each child then recurses with depth+1 and
    /// splits only if it got more than maxobj faces.
    /// </summary>
    public void Distribute(int branchdepth) //subdivide those responsible for more than 8 models
    {

        if (containedObjects.Count > maxobj)
        {
            Split();
            // Walks backwards so that removing the current face doesn't shift the indices still to
            // be visited.
            for (int i = ContainedObjects.Count - 1; i > -1; i--)
            {
                foreach (poolOctreeLeaf childLeaf in ChildLeaves)
                {
                    BoundingBox childBox = childLeaf.ContainerBox;
                    if (childBox.Contains(ContainedObjects[i].myboundingbox) == ContainmentType.Contains) // already enveloping
                    {
                        childLeaf.ContainedObjects.Add(ContainedObjects[i]); //child object
                        containedObjects.Remove(ContainedObjects[i]);
                        break;
                    }
                    // Model Contained; exit for-loopthing
                    // if it intersects , hang on to it until the end
                }
            }
            //hang on to any objects that intersect with more than one box
            if (branchdepth < 3)
            {
                if (ContainedObjects.Count > 0)
                {
                    for (int i = ContainedObjects.Count - 1; i > -1; i--)
                    {
                        foreach (poolOctreeLeaf childLeaf in ChildLeaves)
                        {
                            if (childLeaf.ContainerBox.Contains(ContainedObjects[i].myboundingbox) == ContainmentType.Intersects)
                            {
                                childLeaf.ContainedObjects.Add(ContainedObjects[i]); //child object
                            }
                        }
                    }
                }
                // The straddling faces now have copies in the children, so this node drops its own
                // list.
                containedObjects.Clear();
            }
            mybranchdepth = branchdepth;
            branchdepth++;
            foreach (poolOctreeLeaf childLeaf in ChildLeaves)
            {
                childLeaf.Distribute(branchdepth);
            }
        }
    }




    /// <summary>
    /// Tests this node's box against the frustum. On Contains, all descendants skip further testing
    /// through nocheck; on Intersects, testing continues; on Disjoint, the children are skipped.
    /// shadowpass, shadowdepth and camerapos are only passed down.
    /// </summary>
    public void DrawVisibleshadow(ref BoundingFrustum boundingFrustum, bool nocheck, bool shadowpass, int shadowdepth, ref Vector3 camerapos)
    {

        foreach (poolscreen.colissionface mymodel in containedObjects)
        {
        }
        foreach (poolOctreeLeaf childLeaf in ChildLeaves)
        {
            if (nocheck)
            {
                childLeaf.DrawVisibleshadow(ref boundingFrustum, true, shadowpass, shadowdepth, ref camerapos);
            }
            else
            {
                ContainmentType containmentType;
                boundingFrustum.Contains(ref containerBox, out containmentType);
                if (containmentType == ContainmentType.Contains)
                {
                    // Frustum fully contains octree; no need for more testing  
                    childLeaf.DrawVisibleshadow(ref boundingFrustum, true, shadowpass, shadowdepth, ref camerapos);
                }
                if (containmentType == ContainmentType.Intersects)
                {
                    // still has more checking to do  
                    childLeaf.DrawVisibleshadow(ref boundingFrustum, false, shadowpass, shadowdepth, ref camerapos);
                }
            }
        }
    }
    /// <summary>
    /// Draws this node's box and recurses into every child. A null screen draws nothing but still
    /// walks the tree.
    /// </summary>
    public void Drawboundingbox(poolscreen myscreen)
    {
        if (myscreen != null)
        {
            myscreen.drawboundingbox(ContainerBox);
        }
        foreach (poolscreen.colissionface mymodel in containedObjects)
        {

        }
        foreach (poolOctreeLeaf childLeaf in ChildLeaves)
        {
            childLeaf.Drawboundingbox(myscreen);
        }
    }


    /// <summary>
    /// Tests faces here whose sphere meets the actor's sphere, passing the vertices in order 2,1,0
    /// with the face normal. It then descends only into children whose box touches the actor's
    /// sphere.
    /// </summary>
    public void collideswithtris(actor cotissionactor, ref  actor.CollisionPacket colPackage)
    {
        foreach (poolscreen.colissionface mymodel in containedObjects)
        {
            if (cotissionactor.myboundingsphere.Intersects(mymodel.myboundingsphere))
            {
                cotissionactor.mypoolscreen.collideTriangle(mymodel.points[2], mymodel.points[1], mymodel.points[0], mymodel.normal, ref colPackage);
            }
        }
        foreach (poolOctreeLeaf childLeaf in ChildLeaves)
        {
            if (childLeaf.containerBox.Intersects(cotissionactor.myboundingsphere))
            {// check neighbouring                
                childLeaf.collideswithtris(cotissionactor, ref colPackage);
            }
        }
    }

    /// <summary>
    /// Same walk as collideswithtris, but children are pruned by the ray. Intersects returns null
    /// on a miss, so any distance counts as a hit.
    /// </summary>
    public void collideswithtrisRay(actor cotissionactor, ref  actor.CollisionPacket colPackage, Ray testray)
    {
        foreach (poolscreen.colissionface mymodel in containedObjects)
        {


            if (cotissionactor.myboundingsphere.Intersects(testray)!=null)
            {
                cotissionactor.mypoolscreen.collideTriangle(mymodel.points[2], mymodel.points[1], mymodel.points[0], mymodel.normal, ref colPackage);
            }
        }
        foreach (poolOctreeLeaf childLeaf in ChildLeaves)
        {
            if (childLeaf.containerBox.Intersects(testray) != null)
            {// check neighbouring
                childLeaf.collideswithtrisRay(cotissionactor, ref colPackage, testray);
            }
        }
    }

    /// <summary>
    /// The boolean Intersects is true for both full and partial containment. A child that passes
    /// recurses with nocheck true, so no deeper frustum tests are made.
    /// </summary>
    public void DrawVisible(ref BoundingFrustum boundingFrustum, bool nocheck, bool shadowpass, int shadowdepth, ref Vector3 camerapos)
    {

        foreach (poolscreen.colissionface mymodel in containedObjects)
        {
        }
        foreach (poolOctreeLeaf childLeaf in ChildLeaves)
        {
            if (nocheck)
            {
                childLeaf.DrawVisible(ref boundingFrustum, true, shadowpass, shadowdepth, ref camerapos);
            }
            else
            {
                if (boundingFrustum.Intersects(containerBox))
                {
                    childLeaf.DrawVisible(ref boundingFrustum, true, shadowpass, shadowdepth, ref camerapos);
                }
            }
        }
    }
}
}
