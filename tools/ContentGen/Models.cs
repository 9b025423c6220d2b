/*
 * Generates XNB model files. Define turns a content name into meshes built from boxes and spheres,
 * or into the collision mesh from TableCollision. Write then emits the model structure and, for
 * each mesh, three shared resources: vertex buffer, index buffer and effect. The numbering written
 * for each mesh part must match the order those resources follow in the shared section. Every
 * vertex is eight floats: position, normal and texcoord.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;

namespace ContentGen
{
    /// <summary>
    /// Models as MonoGame 3.8.3's ModelReader reads them: one root bone, meshes of one part each with a
    /// VertexPositionNormalTexture vertex buffer, a 16-bit triangle-list index buffer and either a BasicEffect
    /// or an embedded effect (Effects.Scene) where the code sets techniques/parameters on the model's effects.
    /// </summary>
    static class Models
    {
        /// <summary>
        /// Vertices are never shared: every triangle appends three vertices and three indices.
        /// </summary>
        class Mesh
        {
            public string Name;
            public List<float> V = new List<float>();
            public List<ushort> I = new List<ushort>();
            public Mgfx Effect;          // null: BasicEffect
            public Vector3 Diffuse = new Vector3(0.8f, 0.8f, 0.8f);

            public void Tri(Vector3 a, Vector3 b, Vector3 c, Vector3 facing)
            {
                // Front faces clockwise seen from the side the face looks to (XNA's default culling).
                if (Vector3.Dot(Vector3.Cross(b - a, c - a), facing) > 0) { var t = b; b = c; c = t; }
                // The normal is the facing direction for all three corners, not the triangle's own
                // normal. Texcoords come from x and z at 0.001 per unit around 0.5. Indices are
                // ushort, so they wrap past 65535 vertices.
                Vector3 n = Vector3.Normalize(facing);
                foreach (var p in new[] { a, b, c })
                {
                    I.Add((ushort)(V.Count / 8));
                    V.AddRange(new[] { p.X, p.Y, p.Z, n.X, n.Y, n.Z, 0.5f + p.X * 0.001f, 0.5f + p.Z * 0.001f });
                }
            }
            /// <summary>
            /// Splits along the a–c diagonal, so the corners must be given in order around the
            /// quad.
            /// </summary>
            public void Quad(Vector3 a, Vector3 b, Vector3 c, Vector3 d, Vector3 facing) { Tri(a, b, c, facing); Tri(a, c, d, facing); }

            public void Box(Vector3 min, Vector3 max)
            {
                // A 0 argument picks the min coordinate and anything else picks the max.
                Vector3 P(float x, float y, float z) => new Vector3(x == 0 ? min.X : max.X, y == 0 ? min.Y : max.Y, z == 0 ? min.Z : max.Z);
                Quad(P(0, 1, 0), P(1, 1, 0), P(1, 1, 1), P(0, 1, 1), Vector3.UnitY);
                Quad(P(0, 0, 0), P(1, 0, 0), P(1, 0, 1), P(0, 0, 1), -Vector3.UnitY);
                Quad(P(0, 0, 0), P(0, 1, 0), P(0, 1, 1), P(0, 0, 1), -Vector3.UnitX);
                Quad(P(1, 0, 0), P(1, 1, 0), P(1, 1, 1), P(1, 0, 1), Vector3.UnitX);
                Quad(P(0, 0, 0), P(1, 0, 0), P(1, 1, 0), P(0, 1, 0), -Vector3.UnitZ);
                Quad(P(0, 0, 1), P(1, 0, 1), P(1, 1, 1), P(0, 1, 1), Vector3.UnitZ);
            }

            public void Sphere(float r, int slices, int stacks, bool inside = false)
            {
                // th runs from the +y pole (j = 0) to the -y pole (j = stacks), and ph goes around
                // the y axis. With r = 1 and j = 0 the point is (0, 1, 0) for every i.
                Vector3 S(int i, int j)
                {
                    double th = Math.PI * j / stacks, ph = 2 * Math.PI * i / slices;
                    return new Vector3((float)(r * Math.Sin(th) * Math.Cos(ph)), (float)(r * Math.Cos(th)), (float)(r * Math.Sin(th) * Math.Sin(ph)));
                }
                for (int j = 0; j < stacks; j++)
                    for (int i = 0; i < slices; i++)
                    {
                        Vector3 a = S(i, j), b = S(i + 1, j), c = S(i + 1, j + 1), d = S(i, j + 1);
                        // The corner sum points away from the centre, or toward it when inside is
                        // set. It decides only winding and normal.
                        Vector3 f = (a + b + c + d) * (inside ? -1 : 1);
                        // In the top row a and b are both the pole, which would make a–b–c
                        // degenerate. In the bottom row c and d coincide, which would do the same
                        // to a–c–d. Those triangles are skipped.
                        if (j > 0) Tri(a, b, c, f);
                        if (j < stacks - 1) Tri(a, c, d, f);
                    }
            }
        }

        static Mesh M(string name, Mgfx fx = null) => new Mesh { Name = name, Effect = fx };

        static List<Mesh> Define(string name)
        {
            Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
            var list = new List<Mesh>();
            switch (name)
            {
                case "pooltablecollision": list.Add(TableCollision()); break;
                case "POOLTABLEMESH":
                    {
                        // Drawn with bones * Scale(0.04) * T(0,10,0) * T(-149.9,0,-83.9): world -> model below.
                        var m = M("table", Effects.Scene(null, "0.1, 0.45, 0.2"));
                        // Inverts the transform given above. World x -149.9 maps to model 0, and
                        // world y 10.8 maps to (10.8 - 10) / 0.04 = 20.
                        Vector3 W(float x, float y, float z) => new Vector3((x + 149.9f) / 0.04f, (y - 10f) / 0.04f, (z + 83.9f) / 0.04f);
                        // One bed slab plus four rails that rise to y 14 around it.
                        m.Box(W(-159, 5.8f, -93), W(164, 10.8f, 93));
                        m.Box(W(-170, 5.8f, -105), W(175, 14f, -93));
                        m.Box(W(-170, 5.8f, 93), W(175, 14f, 105));
                        m.Box(W(-170, 5.8f, -93), W(-159, 14f, 93));
                        m.Box(W(164, 5.8f, -93), W(175, 14f, 93));
                        list.Add(m);
                        break;
                    }
                // Radius 4.9 with 16 slices and 10 stacks. It is textured through the Texture
                // parameter, where the other Scene meshes use flat colours.
                case "poolballmash": { var m = M("ball", Effects.Scene("Texture", null)); m.Sphere(4.9f, 16, 10); list.Add(m); break; }
                case "poolcue": { var m = M("cue", Effects.Scene(null, "0.55, 0.35, 0.15")); m.Box(V(-0.6f, -0.6f, 0), V(0.6f, 0.6f, 140)); list.Add(m); break; }
                case "pooltableglass":
                case "pubglass":
                case "secondpubglass":
                case "glasses":
                case "glasseswindow":
                case "winebottles":
                    { var m = M(name, Effects.Scene(null, "0.6, 0.75, 0.85")); m.Box(V(-5, -79, -5), V(5, -69, 5)); list.Add(m); break; }
                case "booth1":
                case "ceiling":
                case "fan":
                    { var m = M(name, Effects.Scene(null, "0.45, 0.35, 0.3")); m.Box(V(-20, -79, -20), V(20, -60, 20)); list.Add(m); break; }
                // The room is drawn through pubbackgroundmatrix (RotY 90, T(8, 43.6, 7), Scale 1.7): model y -79 is world y about -60,
                // so the floor and these stand-ins sit under the table (bed at 10.8) instead of over it.
                case "woodfloor": { var m = M(name, Effects.Scene(null, "0.4, 0.28, 0.16")); m.Box(V(-500, -80, -500), V(500, -79, 500)); list.Add(m); break; }
                // Built with inside set so the faces look toward the camera at the centre. It has
                // no embedded effect and uses BasicEffect.
                case "poolskysphere": { var m = M(name); m.Sphere(1000, 12, 8, true); list.Add(m); break; }
                case "3dmodels/3djigsaw": { var m = M("piece"); m.Box(V(-5, -5, -1), V(5, 5, 1)); list.Add(m); break; }
                // Any unlisted name gets a 10-unit box resting on y = 0.
                default: { var m = M(name); m.Box(V(-5, 0, -5), V(5, 10, 5)); list.Add(m); break; } // BasicEffect: outline, arrow, clockhand, satdownpersonguide, arcademachinescreen
            }
            return list;
        }

        /// <summary>
        /// The pool table's collision mesh, laid out in world units and stored as model units
        /// ((world - (0,10,0)) / 0.04, undone by the pool code's tablematrix). A flat bed at y = 10.8 (balls of
        /// radius 4.9 rest at 15.7) with square openings over the six pockets (x -153 / 2 / 158, z +-89) that run
        /// to the bed's edge, and cushions 8 high: x = -159 and 164, z = -93 and 93, broken at the pockets.
        /// Faces look up (bed) or into the playing area (cushions), winding as getcollisionfaces reads it.
        /// </summary>
        static Mesh TableCollision()
        {
            var m = M("collision");
            var tris = new List<(Vector3, Vector3, Vector3, Vector3)>();
            // The bed is at 10.8 and the cushion tops at 18.8, so the cushions are 8 high.
            const float bed = 10.8f, top = 18.8f;
            void Rect(float x0, float x1, float z0, float z1) =>
                Face(tris, new Vector3(x0, bed, z0), new Vector3(x1, bed, z0), new Vector3(x1, bed, z1), new Vector3(x0, bed, z1), Vector3.UnitY);
            // band = 78, so the full-width centre strip covers z from -78 to 78. The 11-unit gaps
            // next to each pocket line stay open.
            const float edgeX0 = -175, edgeX1 = 180, edgeZ = 110, hole = 11, band = 89 - hole;
            Rect(edgeX0, edgeX1, -band, band);
            foreach (float s in new[] { -1f, 1f })
            {
                // s = -1 gives z from -110 to -78, and s = 1 gives 78 to 110. The gaps in x at
                // -153 ± 11, 2 ± 11 and 158 ± 11 become the pocket openings.
                float z0 = s < 0 ? -edgeZ : band, z1 = s < 0 ? -band : edgeZ;
                Rect(-153 + hole, 2 - hole, z0, z1);
                Rect(2 + hole, 158 - hole, z0, z1);
                // long cushions between the pockets
                foreach (var (a, b) in new[] { (-153 + hole, 2 - hole), (2 + hole, 158 - hole) })
                    Face(tris, new Vector3(a, bed, s * 93), new Vector3(b, bed, s * 93), new Vector3(b, top, s * 93), new Vector3(a, top, s * 93), new Vector3(0, 0, -s));
            }
            // end cushions
            Face(tris, new Vector3(-159, bed, -band), new Vector3(-159, bed, band), new Vector3(-159, top, band), new Vector3(-159, top, -band), Vector3.UnitX);
            // Both end cushions span z from -78 to 78, stopping short of the corner pockets.
            Face(tris, new Vector3(164, bed, -band), new Vector3(164, bed, band), new Vector3(164, top, band), new Vector3(164, top, -band), -Vector3.UnitX);
            foreach (var (a, b, c, f) in tris)
            {
                // World (0, 10.8, 0) becomes model (0, 20, 0). The facing vector is stored
                // unchanged as the normal, with zero texcoords.
                Vector3 Mdl(Vector3 w) => (w - new Vector3(0, 10, 0)) / 0.04f;
                foreach (var p in new[] { a, b, c })
                {
                    var q = Mdl(p);
                    m.I.Add((ushort)(m.V.Count / 8));
                    m.V.AddRange(new[] { q.X, q.Y, q.Z, f.X, f.Y, f.Z, 0f, 0f });
                }
            }
            return m;
        }

        static void Face(List<(Vector3, Vector3, Vector3, Vector3)> tris, Vector3 a, Vector3 b, Vector3 c, Vector3 d, Vector3 facing)
        {
            foreach (var (p0, p1, p2) in new[] { (a, b, c), (a, c, d) })
            {
                // getcollisionfaces: normal = Cross(p0 - p1, p1 - p2); make it look along facing.
                var n = Vector3.Cross(p0 - p1, p1 - p2);
                // Swapping p1 and p2 reverses the cross product, so every stored triangle's
                // computed normal points along facing.
                if (Vector3.Dot(n, facing) < 0) tris.Add((p0, p2, p1, facing)); else tris.Add((p0, p1, p2, facing));
            }
        }

        public static void Write(string path, string name)
        {
            var meshes = Define(name);
            var x = new XnbWriter();
            // Reader registration returns an index that is written before each object.
            // VertexDeclarationReader is registered but never referenced by index.
            int model = x.Reader("ModelReader"), str = x.Reader("StringReader"), vb = x.Reader("VertexBufferReader"), ib = x.Reader("IndexBufferReader");
            x.Reader("VertexDeclarationReader"); // VertexBufferReader reads its declaration raw, through this reader
            var w = x.W;
            XnbWriter.Write7(w, model);
            // The model has a single bone named Root with an identity transform.
            w.Write(1u);
            XnbWriter.Write7(w, str); w.Write("Root"); XnbWriter.WriteMatrix(w, XnbWriter.Identity);
            w.Write((byte)0); w.Write(0u);
            w.Write(meshes.Count);
            int shared = 0;
            foreach (var m in meshes)
            {
                XnbWriter.Write7(w, str); w.Write(m.Name);
                w.Write((byte)1);
                var pts = Enumerable.Range(0, m.V.Count / 8).Select(i => new Vector3(m.V[i * 8], m.V[i * 8 + 1], m.V[i * 8 + 2])).ToList();
                // The bounding sphere is centred on the box centre. Its radius is the farthest
                // vertex distance from there, so every vertex lies inside.
                var min = pts.Aggregate(Vector3.Min); var max = pts.Aggregate(Vector3.Max);
                var c = (min + max) / 2;
                w.Write(c.X); w.Write(c.Y); w.Write(c.Z); w.Write(pts.Max(p => Vector3.Distance(p, c)));
                XnbWriter.Write7(w, 0);
                w.Write(1);
                // One part per mesh: vertex offset 0, all vertices, start index 0, and index count
                // / 3 triangles.
                w.Write(0); w.Write(pts.Count); w.Write(0); w.Write(m.I.Count / 3);
                XnbWriter.Write7(w, 0);
                // Three shared-resource ids per mesh, counting from 1: vertex buffer, index
                // buffer, then effect. This is the same order the loop below writes them.
                XnbWriter.Write7(w, ++shared); XnbWriter.Write7(w, ++shared); XnbWriter.Write7(w, ++shared);
            }
            w.Write((byte)1);
            XnbWriter.Write7(w, 0);

            var s = x.S;
            foreach (var m in meshes)
            {
                XnbWriter.Write7(s, vb);
                // Stride 32 with three elements at offsets 0, 12 and 24, matching the eight-float
                // layout of V.
                s.Write(32); s.Write(3);
                s.Write(0); s.Write(2); s.Write(0); s.Write(0);
                s.Write(12); s.Write(2); s.Write(3); s.Write(0);
                s.Write(24); s.Write(1); s.Write(2); s.Write(0);
                s.Write((uint)(m.V.Count / 8));
                foreach (var f in m.V) s.Write(f);
                XnbWriter.Write7(s, ib);
                // The index byte count is the index count × 2, because every index is 16 bits.
                s.Write(true); s.Write(m.I.Count * 2);
                foreach (var i in m.I) s.Write(i);
                if (m.Effect == null)
                {
                    // BasicEffectReader is registered the first time a mesh without an effect is
                    // written, so the reader list still grows here, before Save.
                    XnbWriter.Write7(s, x.Reader("BasicEffectReader"));
                    s.Write("");
                    s.Write(m.Diffuse.X); s.Write(m.Diffuse.Y); s.Write(m.Diffuse.Z);
                    s.Write(0f); s.Write(0f); s.Write(0f); s.Write(0f); s.Write(0f); s.Write(0f);
                    s.Write(16f); s.Write(1f); s.Write(false);
                }
                else
                {
                    XnbWriter.Write7(s, x.Reader("EffectReader"));
                    // Each mesh builds its own copy of the effect code, prefixed with its length.
                    byte[] code = m.Effect.Build();
                    s.Write(code.Length); s.Write(code);
                }
            }
            // Must equal the number of resources written to S, which is three per mesh.
            x.SharedCount = shared;
            x.Save(path);
        }
    }
}
