/*
 * Builds the root of the face octree by fitting one box around every face in a flat list, then
 * passes ray collision queries to the leaf code.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace NormalMappingEffect.poolocttreee
{
    /// <summary>
    /// The root of the table's collision octree: a leaf whose box holds every face, split by
    /// poolOctreeLeaf.Distribute.
    /// </summary>
    public class poolOcttree : poolOctreeLeaf
    {
        public poolOcttree()
            : base(new BoundingBox())
        {
        }

        public void Distribute(List<poolscreen.colissionface> faces)
        {
            // Starting from the first face's box keeps the origin out of the root box, since
            // merging with a default box would always stretch it to (0,0,0). An empty list keeps
            // the default box.
            BoundingBox box = faces.Count > 0 ? faces[0].myboundingbox : new BoundingBox();
            foreach (poolscreen.colissionface face in faces)
            {
                box = BoundingBox.CreateMerged(box, face.myboundingbox);
            }
            ContainerBox = box;
            ContainedObjects.AddRange(faces);
            Distribute(0);
        }

        public void collideswithtrisray(actor cotissionactor, ref actor.CollisionPacket colPackage, Ray testray)
        {
            collideswithtrisRay(cotissionactor, ref colPackage, testray);
        }
    }
}
