/*
 * Builds a UV sphere mesh for normal mapping. The constructor generates positions, normals and
 * texture coordinates into lists and derives a triangle index list. It then computes per-vertex
 * tangents and binormals from the texture layout. The lists are copied into arrays, and
 * LoadContent uploads those arrays into a vertex buffer and an index buffer on the graphics
 * device. Callers construct the mesh, call LoadContent once, and bind the buffers with
 * setvertexbuffer before each Render call, which draws the mesh as one triangle list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace NormalMappingEffect
{
    public class SphereMesh : IDisposable
    {
        #region Variables
        /// <summary>
        /// Final vertex and index arrays produced at the end of CreateSphere; these arrays are what
        /// LoadContent uploads and what GenerateTangents and Scale edit.
        /// </summary>
        VertexPosNormTexBump[] vertices;
        short[] indices;
        /// <summary>
        /// Element counts copied from the lists at the end of CreateSphere; LoadContent sizes both
        /// buffers from them.
        /// </summary>
        int nVertices;
        int nIndices;
        int nBuffers;
        VertexDeclaration vDecl;
        VertexBuffer vBuffer;
        IndexBuffer iBuffer;
        /// <summary>
        /// Working lists filled by AddVertex and AddIndex while CreateSphere builds the geometry;
        /// Render also reads their counts for the draw call.
        /// </summary>
        List<VertexPosNormTexBump> verticeslist = new List<VertexPosNormTexBump>();
        List<short> indiceslist = new List<short>();
        public Effect myeffect;
        #endregion

        #region Constructor
        /// <summary>
        /// hFaces sets the tessellation: it gives the number of bands from pole to pole and twice
        /// that many columns around, and it must be at least 3 or CreateSphere throws.
        /// </summary>
        public SphereMesh(float size, int hFaces, int vFaces)
        {
            CreateSphere(size, hFaces, vFaces);
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Disposes whichever of these resources are set and nulls the fields, so a second call
        /// does nothing.
        /// </summary>
        protected virtual void Dispose(bool all)
        {
            if (vDecl != null)
            {
                vDecl.Dispose(); vDecl = null;
            }
            if (vBuffer != null)
            {
                vBuffer.Dispose(); vBuffer = null;
            }
        }
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        #endregion
        #region Draw

        #region LoadContent
        public void LoadContent(GraphicsDevice GraphicsDevice)
        {

            // A 56-byte vertex: position, normal, tangent and binormal as Vector3 at offsets 0,
            // 12, 24 and 36, then the texture coordinate at 48. The offsets must match the field
            // order of VertexPosNormTexBump for SetData to put each value in its slot.
            VertexDeclaration declaration = new VertexDeclaration(new VertexElement[]
            {
                new VertexElement(0,VertexElementFormat.Vector3, VertexElementUsage.Position,0),
                new VertexElement(12,VertexElementFormat.Vector3, VertexElementUsage.Normal,0),
                new VertexElement(24,VertexElementFormat.Vector3, VertexElementUsage.Tangent,0),
                new VertexElement(36,VertexElementFormat.Vector3, VertexElementUsage.Binormal,0),
                new VertexElement(48,VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate,0)
            }); 
            // Must run after the constructor, because nVertices and nIndices are set only at the
            // end of CreateSphere.
            vBuffer = new VertexBuffer(GraphicsDevice, declaration, nVertices, BufferUsage.WriteOnly);
            iBuffer = new IndexBuffer(GraphicsDevice, IndexElementSize.SixteenBits, nIndices, BufferUsage.WriteOnly);
            vBuffer.SetData(vertices);
            iBuffer.SetData(indices);
        }
        #endregion

        #region SetVertexBuffer
        /// <summary>
        /// Binds this mesh's buffers; Render draws from whatever is bound, so call this first.
        /// </summary>
        public void setvertexbuffer(GraphicsDevice device)
        {
            device.SetVertexBuffer(vBuffer);
            device.Indices = iBuffer;
        }
        #endregion

        #region Render
        public void Render(GraphicsDevice device)
        {
            device.BlendState = BlendState.Opaque;       
                // This is the primitive count, since each triangle uses three indices:
                // tessellation 3 gives 72 indices, so 24 triangles over 16 vertices.
                int numvertices = indiceslist.Count / 3;                                      
                    device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, verticeslist.Count, 0, numvertices);                                      
        }
        #endregion
        protected void AddVertex(Vector3 position, Vector3 normal, Vector3 tangent, Vector3 binormal, Vector2 texturecord)
        {
            VertexPosNormTexBump tempvertex = new VertexPosNormTexBump();
            tempvertex.Position = position;
            tempvertex.Tangent = tangent;
            tempvertex.TextureCoordinate = texturecord;
            tempvertex.Binormal = binormal;
            tempvertex.Normal = normal;
            verticeslist.Add(tempvertex);
        }
        /// <summary>
        /// Indices are stored as 16-bit values to match the SixteenBits index buffer, so any index
        /// above 32767 throws instead of wrapping.
        /// </summary>
        protected void AddIndex(int index)
        {
            if (index > short.MaxValue)
                throw new ArgumentOutOfRangeException("index");
            else
            indiceslist.Add((short)index);
        }
        /// <summary>
        /// Index the next AddVertex will receive; the top cap uses it to reach back to the pole and
        /// the last ring.
        /// </summary>
        protected int CurrentVertex
        {
            get { return verticeslist.Count; }
        }
        private void CreateSphere(float radius, int hFaces, int vFaces)
        {
                // With tessellation t there are t - 1 rings of 2t + 1 vertices plus two poles; for
                // t = 3 that is 2 rings of 7 vertices, 16 vertices in all.
                int tessellation = hFaces;
                if (tessellation < 3)
                    throw new ArgumentOutOfRangeException("tessellation");
                int verticalSegments = tessellation;
                int horizontalSegments = tessellation *2;
            verticeslist.Clear();
            Vector3 top = Vector3.Down * radius;
            Vector3 down = Vector3.Down;
            Vector3 normal = Vector3.Up;
            Vector3 bhitangent = Vector3.Up;

            // Vertex 0 is the pole at -Y with V = 1; its tangent and binormal are replaced later
            // by GenerateTangents.
            AddVertex(top, down, normal, bhitangent, new Vector2(0.5f, 1.0f));

            for (int i = 0; i < verticalSegments - 1; i++)
            {
                // Ring i sits at latitude (i+1)π/t − π/2, so rings run upward from just above the
                // -Y pole; y0 is the height and r0 the ring radius on a unit sphere.
                float ringAngle = ((i + 1) * MathHelper.Pi / verticalSegments) - MathHelper.PiOver2;
                float y0 = (float)Math.Sin(ringAngle);
                float r0 = (float)Math.Cos(ringAngle);

                Vector2 tempTextureCoordinate = new Vector2();
                tempTextureCoordinate.Y = 1.0f - ((float)(i + 1) / (float)verticalSegments);
                for (int j = 0; j < horizontalSegments + 1; j++)
                {
                    // The extra last column copies the ring's first vertex (Count −
                    // horizontalSegments points back to it) with U = 0, so the texture seam has
                    // separate vertices at U = 1 and U = 0.
                    if (j == horizontalSegments)
                    {
                        AddVertex(verticeslist[verticeslist.Count - horizontalSegments].Position, verticeslist[verticeslist.Count - horizontalSegments].Normal, verticeslist[verticeslist.Count - horizontalSegments].Tangent, verticeslist[verticeslist.Count - horizontalSegments].Binormal, new Vector2(0.0f, tempTextureCoordinate.Y));
                    }
                    else
                    {
                        float theta = j * MathHelper.TwoPi / horizontalSegments;
                        float x = (float)Math.Cos(theta) * r0;
                        float z = (float)Math.Sin(theta) * r0;

                        Vector3 outNormal = new Vector3(x, y0, z);
                        outNormal.Normalize();
                        // The tangent and bitangent stored here are overwritten by
                        // GenerateTangents from the texture coordinates.
                        Vector3 tangent = new Vector3(1.0f, 1.0f, 1.0f);

                        Vector3 bitangent = Vector3.Cross(outNormal, tangent);
                        // U is divided by horizontalSegments, so the columns step evenly from 1
                        // down to the seam vertex at U = 0.
                        tempTextureCoordinate.X = 1.0f - ((float)j / (float)horizontalSegments);
                        AddVertex(outNormal * radius, outNormal, tangent, bitangent, tempTextureCoordinate);

                    }
                }
            }
            // The +Y pole is the last vertex, with V = 0; the top cap indexes it as CurrentVertex
            // - 1.
            AddVertex(Vector3.Up * radius, Vector3.Up, Vector3.Up, Vector3.Up, new Vector2(0.5f, 0.0f));
            indiceslist.Clear();

            // Bottom cap: a fan from vertex 0 to each adjacent pair in ring 0, which starts at
            // index 1; with t = 3, i = 5 gives (0, 7, 6), which uses the seam vertex 7.
            for(int i = 0; i < horizontalSegments; i++)
            {
                AddIndex(0);
                AddIndex(1 + (i + 1));
                AddIndex(1 + i);
            }
            // Each ring holds horizontalSegments + 1 vertices, so height adds one per ring for the
            // seam vertex: ring j starts at 1 + j*(horizontalSegments + 1).
            int height = 0;
            for (int j = 0; j < verticalSegments - 2; j++)
            {
                for (int i = 0; i < horizontalSegments; i++)
                {
                    int nextRingIndex = j + 1;
                    int nextSegment = i + 1;
                    // Two triangles per quad between ring j and ring j + 1; with t = 3, j = 0 and
                    // i = 0 they are (1, 2, 8) and (2, 9, 8).
                    AddIndex(1 + (j * horizontalSegments) + height+ i);
                    AddIndex(1 + (j * horizontalSegments) + height + nextSegment);
                    AddIndex(1 + (nextRingIndex * horizontalSegments) + 1 + height + i);

                    AddIndex(1 + (j * horizontalSegments) + height + nextSegment);
                    AddIndex(1 + (nextRingIndex * horizontalSegments) + height + 1 + nextSegment);
                    AddIndex(1 + (nextRingIndex * horizontalSegments) + height + 1 + i);
                }

                height += 1;
            }
            // Top cap: a fan from the top pole to the last ring, which occupies the
            // horizontalSegments + 1 indices just before it; with t = 3, i = 0 gives (15, 13, 14).
            for (int i = 0; i < horizontalSegments; i++)
            {
                AddIndex(CurrentVertex - 1);
                AddIndex(CurrentVertex - 2 - (i + 1));
                AddIndex(CurrentVertex - 2 - i);
            }  
            // The arrays are built before tangent generation, so GenerateTangents edits the same
            // arrays that LoadContent uploads.
            vertices = verticeslist.ToArray();
            indices = indiceslist.ToArray();
            GenerateTangents(indices, ref vertices);
            nVertices = verticeslist.Count;
            nIndices = indiceslist.Count;

        }
        /// <summary>
        /// Tangents are summed over every triangle that shares a vertex and then normalized, so
        /// each vertex tangent blends the tangents of its neighbouring faces.
        /// </summary>
        private void GenerateTangents(short[] indices16Bit, ref VertexPosNormTexBump[] vertices)
        {
            int numOfIndices = indices16Bit.Length;
            short[] indiceses = new short[3];
            Vector3 normal;
            Vector3 tangent;
            for (int i = 0; i < vertices.Length; i++)
            {
                // Cleared so the per-triangle sums below start from zero.
                vertices[i].Tangent = Vector3.Zero;
            }
            for (int i = 0; i < numOfIndices; i += 3)
            {
                //get indices for each in triangle
                indiceses[0] = indices16Bit[i + 0];
                indiceses[1] = indices16Bit[i + 1];
                indiceses[2] = indices16Bit[i + 2];
             
                // The normalized sum of the three vertex normals is passed to CalcTangent as the
                // face normal.
                normal = Vector3.Zero;
                normal += vertices[indiceses[0]].Normal;
                normal += vertices[indiceses[1]].Normal;
                normal += vertices[indiceses[2]].Normal;
                normal.Normalize();

                tangent = Vector3.Zero;
                CalcTangent(ref vertices[indiceses[0]].Position, ref vertices[indiceses[1]].Position, ref vertices[indiceses[2]].Position,
                    ref vertices[indiceses[0]].TextureCoordinate, ref vertices[indiceses[1]].TextureCoordinate, ref vertices[indiceses[2]].TextureCoordinate,
                    ref normal, out tangent);     
                // A degenerate UV layout can give NaN, for example when two corners share a
                // texture coordinate and a zero delta is normalized; the tangent is zeroed so it
                // adds nothing to the shared vertices.
                if (float.IsNaN(tangent.X))
                {
                    tangent = Vector3.Zero;
                   
                }
                // If the first corner's running sum has already become NaN, it restarts from zero
                // before this triangle's tangent is added.
                if (float.IsNaN(vertices[indiceses[0]].Tangent.X))
                {
                    vertices[indiceses[0]].Tangent =  Vector3.Zero;

                }
                //now add the tangent to each vertex
                vertices[indiceses[0]].Tangent += tangent;
                vertices[indiceses[1]].Tangent += tangent;
                vertices[indiceses[2]].Tangent += tangent;
                
            }

            //normalise all the tangents and create bitangents
            for (int i = 0; i < vertices.Length; i++)
            {
                // temporary store shade normal and tangent
                Vector3 n = vertices[i].Normal;
                Vector3 t = vertices[i].Tangent;

                // To tangent be at right angle from normal subtract 
                // normal size: (normal*dot(normal,tangetn) which gives vector component of tangent
                // in normal direction
                // and deduct from tangent component
                vertices[i].Tangent = t - n * Vector3.Dot(n, t);
                // normalize and store new tangent
                vertices[i].Tangent.Normalize();

                // The cross product between those two
                vertices[i].Binormal = Vector3.Cross(vertices[i].Tangent, n);

                // The binormal is Tangent × Normal, so with a unit normal the three vectors form
                // an orthonormal frame for the shader.
                vertices[i].Binormal.Normalize();

            }
            }
        /// <summary>
        /// Solves the two triangle edges against their texture-coordinate deltas to find the
        /// surface direction in which U increases. Edges and deltas are normalized first, so only
        /// their directions count. Example: positions (0,0,0), (0,1,0) and (1,0,0) with UVs (0,0),
        /// (0,1) and (1,0) give determinant 1 and tangent (1,0,0).
        /// </summary>
        public static void CalcTangent(ref Vector3 pos1, ref Vector3 pos2, ref Vector3 pos3,
            ref Vector2 texCoord1, ref Vector2 texCoord2, ref Vector2 texCoord3, ref Vector3 normal, out Vector3 tangent)
        {
            Vector3 edge1 = pos3 - pos1;
            Vector3 edge2 = pos2 - pos1;
            Vector2 delta1 = texCoord3 - texCoord1;
            Vector2 delta2 = texCoord2 - texCoord1;
            edge1.Normalize();
            edge2.Normalize();
            delta1.Normalize();
            delta2.Normalize();
            float determinant = (delta1.X * delta2.Y) - (delta1.Y * delta2.X);
            Vector3 tangent1 = default(Vector3);
            Vector3 binormal1 = default(Vector3);
            // A near-zero determinant means the UV deltas are parallel and there is no unique
            // solution, so the tangent falls back to +X.
            if (Math.Abs(determinant) < 0.000001f)
            {
                tangent1 = Vector3.UnitX;
                binormal1 = Vector3.UnitY;
            }
            else
            {
                determinant = 1.0f / determinant;
                tangent1.X = (delta2.Y * edge1.X - delta1.Y * edge2.X) * determinant;
                tangent1.Y = (delta2.Y * edge1.Y - delta1.Y * edge2.Y) * determinant;
                tangent1.Z = (delta2.Y * edge1.Z - delta1.Y * edge2.Z) * determinant;

                binormal1.X = (-delta2.X * edge1.X + delta1.X * edge2.X) * determinant;
                binormal1.Y = (-delta2.X * edge1.Y + delta1.X * edge2.Y) * determinant;
                binormal1.Z = (-delta2.X * edge1.Z + delta1.X * edge2.Z) * determinant;

                tangent1.Normalize();
                binormal1.Normalize();
            }
            tangent = default(Vector3);
            tangent.X = tangent1.X;
            tangent.Y = tangent1.Y;
            tangent.Z = tangent1.Z;
        }
        /// <summary>
        /// Scales positions component-wise, then multiplies normals by the inverse scale and
        /// renormalizes them so they stay perpendicular to the stretched surface. For example, s =
        /// (2,1,1) turns a normal along (1,1,0) into one along (0.5,1,0). It edits only the arrays,
        /// so it must run before LoadContent to affect the buffers.
        /// </summary>
        private void Scale(Vector3 s)
        {
            // Calculations for the scaling vector for vertices positions.
            int i = 0;
            while (i < nVertices)
            {
                vertices[i].Position.X *= s.X;
                vertices[i].Position.Y *= s.Y;
                vertices[i].Position.Z *= s.Z;
                i++;
            }
            Vector3 scaleinv = new Vector3(1 / s.X, 1 / s.Y, 1 / s.Z);
            i = 0;
            while (i < nVertices)
            {
                Vector3 tempnormal = new Vector3(vertices[i].Normal.X * scaleinv.X, vertices[i].Normal.Y * scaleinv.Y, vertices[i].Normal.Z * scaleinv.Z);
                tempnormal.Normalize();
                vertices[i].Normal = tempnormal;
                i++;
            }
        }
    }
        #endregion
}
