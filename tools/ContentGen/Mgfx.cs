/*
 * Describes an effect as parameters, shaders and passes, and serialises it with Build. Shaders
 * name parameters only as strings. Build resolves each string to an index in Params, packs each
 * shader's Uniforms into its own buffer of 16-byte registers, and writes the buffers, the shaders,
 * the parameter tree and the techniques grouped from Passes. It then prefixes a header holding a
 * hash of the body. The static helpers build Param values and GLSL shaders whose register layout
 * matches that packing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ContentGen
{
    /// <summary>
    /// Builds MGFX effect code (version 10, OpenGL profile 0) as MonoGame 3.8.3's Effect reads it:
    /// constant buffers named vs_uniforms_vec4/ps_uniforms_vec4 (uploaded as vec4 arrays), GLSL
    /// shaders in MojoShader's style (attributes vs_vN, varyings vFrontColor/vTexCoordN, samplers
    /// ps_sN, the posFixup uniform), parameters, techniques and passes.
    /// </summary>
    class Mgfx
    {
        /// <summary>
        /// Class and Type are written as raw bytes. Elements hold array entries and Members hold
        /// struct fields, and both are written recursively.
        /// </summary>
        public class Param
        {
            public byte Class, Type; public string Name; public byte Rows, Cols;
            public List<Param> Elements = new List<Param>(), Members = new List<Param>();
        }

        public static Param Float(string n) => new Param { Class = 0, Type = 3, Name = n, Rows = 1, Cols = 1 };
        public static Param Vec(string n, int c) => new Param { Class = 1, Type = 3, Name = n, Rows = 1, Cols = (byte)c };
        public static Param Mat(string n) => new Param { Class = 2, Type = 3, Name = n, Rows = 4, Cols = 4 };
        public static Param Tex(string n) => new Param { Class = 3, Type = 7, Name = n };
        public static Param Cube(string n) => new Param { Class = 3, Type = 9, Name = n };
        /// <summary>
        /// The outer parameter keeps the name and shape of p. Each of the count elements is a deep
        /// copy with an empty name: Array(Float("SampleWeights"), 15) yields 15 unnamed floats.
        /// </summary>
        public static Param Array(Param p, int count)
        {
            var a = new Param { Class = p.Class, Type = p.Type, Name = p.Name, Rows = p.Rows, Cols = p.Cols };
            for (int i = 0; i < count; i++) { var e = Clone(p); e.Name = ""; a.Elements.Add(e); }
            return a;
        }
        public static Param Struct(string n, params Param[] members)
        {
            var s = new Param { Class = 4, Type = 0, Name = n };
            s.Members.AddRange(members);
            return s;
        }
        /// <summary>
        /// Copies the whole subtree, so array elements never share Elements or Members lists with
        /// their source.
        /// </summary>
        static Param Clone(Param p)
        {
            var c = new Param { Class = p.Class, Type = p.Type, Name = p.Name, Rows = p.Rows, Cols = p.Cols };
            c.Elements.AddRange(p.Elements.Select(Clone)); c.Members.AddRange(p.Members.Select(Clone));
            return c;
        }

        /// <summary>
        /// Slot is both the texture unit and the N in the ps_sN name. Param must match a parameter
        /// name, or Build throws.
        /// </summary>
        public class Sampler { public int Slot; public string Param; public bool IsCube; }

        public class Shader
        {
            public bool Vertex; public string Glsl;
            public List<Sampler> Samplers = new List<Sampler>();
            public List<string> Uniforms = new List<string>();   // parameters packed, in order, into the stage's vec4 array
            /// <summary>
            /// Each entry is written as its name, a usage byte and an index byte.
            /// </summary>
            public List<(string name, int usage, int index)> Attributes = new List<(string, int, int)>();
        }

        public List<Param> Params = new List<Param>();
        public List<Shader> Shaders = new List<Shader>();
        /// <summary>
        /// vs and ps index Shaders. -1 means the pass has no shader of that kind.
        /// </summary>
        public List<(string tech, string pass, int vs, int ps)> Passes = new List<(string, string, int, int)>();

        /// <summary>
        /// Matrices take four registers; every other parameter takes one. Three matrices therefore
        /// sit at byte offsets 0, 64 and 128, giving a buffer size of 192.
        /// </summary>
        static int Regs(Param p) => p.Class == 2 ? 4 : 1;

        public byte[] Build()
        {
            var body = new MemoryStream();
            var w = new BinaryWriter(body);
            var cbuffers = new List<(string name, List<(int p, int off)> ps, int size)>();
            // Runs parallel to Shaders and holds a buffer index, or -1 for a shader with no
            // uniforms.
            var shaderCb = new List<int>();
            foreach (var s in Shaders)
            {
                if (s.Uniforms.Count == 0) { shaderCb.Add(-1); continue; }
                var list = new List<(int, int)>();
                int off = 0;
                foreach (var u in s.Uniforms)
                {
                    // Takes the first parameter with that name, and throws if none matches.
                    int idx = Params.FindIndex(p => p.Name == u);
                    if (idx < 0) throw new Exception("no parameter " + u);
                    list.Add((idx, off));
                    off += 16 * Regs(Params[idx]);
                }
                // Each shader with uniforms gets its own buffer, even when two shaders list the
                // same names.
                cbuffers.Add((s.Vertex ? "vs_uniforms_vec4" : "ps_uniforms_vec4", list, off));
                shaderCb.Add(cbuffers.Count - 1);
            }
            w.Write(cbuffers.Count);
            foreach (var cb in cbuffers)
            {
                // The size is written as a short and each offset as a ushort, both in bytes.
                w.Write(cb.name); w.Write((short)cb.size); w.Write(cb.ps.Count);
                foreach (var (p, off) in cb.ps) { w.Write(p); w.Write((ushort)off); }
            }
            w.Write(Shaders.Count);
            for (int i = 0; i < Shaders.Count; i++)
            {
                var s = Shaders[i];
                w.Write(s.Vertex);
                byte[] code = Encoding.ASCII.GetBytes(s.Glsl);
                w.Write(code.Length); w.Write(code);
                w.Write((byte)s.Samplers.Count);
                foreach (var sm in s.Samplers)
                {
                    // The slot is written twice. The name "ps_s" + slot must equal the GLSL
                    // declaration, and the parameter index is stored in a single byte.
                    w.Write((byte)(sm.IsCube ? 1 : 0)); w.Write((byte)sm.Slot); w.Write((byte)sm.Slot); w.Write(false);
                    w.Write("ps_s" + sm.Slot);
                    int idx = Params.FindIndex(p => p.Name == sm.Param);
                    if (idx < 0) throw new Exception("no parameter " + sm.Param);
                    w.Write((byte)idx);
                }
                // A byte 0 means no constant buffer; otherwise a 1 is followed by the buffer
                // index.
                if (shaderCb[i] < 0) w.Write((byte)0); else { w.Write((byte)1); w.Write((byte)shaderCb[i]); }
                w.Write((byte)s.Attributes.Count);
                foreach (var a in s.Attributes) { w.Write(a.name); w.Write((byte)a.usage); w.Write((byte)a.index); w.Write((short)0); }
            }
            WriteParams(w, Params);
            // Techniques appear in the order they first occur in Passes. Each one collects its
            // passes in list order, so passes of one technique need not be adjacent.
            var techs = Passes.Select(p => p.tech).Distinct().ToList();
            w.Write(techs.Count);
            foreach (var t in techs)
            {
                w.Write(t); w.Write(0);
                var ps = Passes.Where(p => p.tech == t).ToList();
                w.Write(ps.Count);
                foreach (var p in ps)
                {
                    w.Write(p.pass); w.Write(0); w.Write(p.vs); w.Write(p.ps);
                    w.Write(false); w.Write(false); w.Write(false);
                }
            }
            // The body ends with the same marker constant the header starts with.
            w.Write(0x5846474D);
            byte[] b = body.ToArray();
            int key = 17;
            // Hash seeded with 17, multiplied by 31 per byte, with unchecked wrap-around. For body
            // bytes 1 and 2: 17 × 31 + 1 = 528, then 528 × 31 + 2 = 16370.
            foreach (byte x in b) key = unchecked(key * 31 + x);
            var all = new MemoryStream();
            var o = new BinaryWriter(all);
            // The header is the marker, version 10, profile 0 and the hash, followed by the body.
            o.Write(0x5846474D); o.Write((byte)10); o.Write((byte)0); o.Write(key);
            o.Write(b);
            return all.ToArray();
        }

        /// <summary>
        /// Writes nested elements and members before the value. Only leaf parameters of Type 1, 2
        /// or 3 get a value, one float per row and column. For a 4×4 matrix, i % 5 == 0 hits
        /// entries 0, 5, 10 and 15, so the default is the identity.
        /// </summary>
        static void WriteParams(BinaryWriter w, List<Param> ps)
        {
            w.Write(ps.Count);
            foreach (var p in ps)
            {
                w.Write(p.Class); w.Write(p.Type); w.Write(p.Name); w.Write(""); w.Write(0);
                w.Write(p.Rows); w.Write(p.Cols);
                WriteParams(w, p.Elements);
                WriteParams(w, p.Members);
                if (p.Elements.Count == 0 && p.Members.Count == 0 && (p.Type == 1 || p.Type == 2 || p.Type == 3))
                    for (int i = 0; i < p.Rows * p.Cols; i++) w.Write(p.Class == 2 && i % 5 == 0 ? 1f : 0f);
            }
        }

        // ---- GLSL pieces ----
        const string Prec = "#ifdef GL_ES\nprecision highp float;\nprecision mediump int;\n#endif\n";
        /// <summary>
        /// Scales y by posFixup.y, shifts xy by posFixup.zw times w, and maps z from 0..w to -w..w.
        /// </summary>
        const string Fixup = "\tgl_Position.y = gl_Position.y * posFixup.y;\n\tgl_Position.xy += posFixup.zw * gl_Position.ww;\n\tgl_Position.z = gl_Position.z * 2.0 - gl_Position.w;\n";

        /// <summary>
        /// Dots v with four consecutive registers starting at reg, one result component per
        /// register.
        /// </summary>
        static string Mul(string v, int reg) =>
            $"vec4(dot({v}, vs_uniforms_vec4[{reg}]), dot({v}, vs_uniforms_vec4[{reg + 1}]), dot({v}, vs_uniforms_vec4[{reg + 2}]), dot({v}, vs_uniforms_vec4[{reg + 3}]))";

        /// <summary>Vertex shader: position through the given matrices (each 4 registers), normal through the first, colour and texcoord passed on.</summary>
        public static Shader WorldViewProjVs(params string[] matrices)
        {
            var sb = new StringBuilder(Prec);
            sb.Append($"uniform vec4 vs_uniforms_vec4[{4 * matrices.Length}];\nuniform vec4 posFixup;\n");
            sb.Append("attribute vec4 vs_v0;\nattribute vec4 vs_v1;\nattribute vec4 vs_v2;\nattribute vec4 vs_v3;\n");
            sb.Append("varying vec4 vFrontColor;\nvarying vec4 vTexCoord0;\nvarying vec4 vTexCoord1;\n");
            sb.Append("void main()\n{\n\tvec4 p = vs_v0;\n");
            // Matrices are applied in argument order. Matrix i occupies registers 4i to 4i + 3,
            // matching the packing Build gives the same names, since all of them are four-register
            // matrices.
            for (int i = 0; i < matrices.Length; i++) sb.Append($"\tp = {Mul("p", 4 * i)};\n");
            sb.Append("\tgl_Position = p;\n");
            // The normal is turned only by the first three rows of the first matrix, is not
            // normalised, and gets w = 0.
            sb.Append("\tvec3 n = vs_v1.xyz;\n\tvTexCoord1 = vec4(dot(n, vs_uniforms_vec4[0].xyz), dot(n, vs_uniforms_vec4[1].xyz), dot(n, vs_uniforms_vec4[2].xyz), 0.0);\n");
            sb.Append("\tvTexCoord0 = vs_v2;\n\tvFrontColor = vs_v3;\n");
            sb.Append(Fixup).Append("}\n");
            var s = new Shader { Vertex = true, Glsl = sb.ToString() };
            s.Uniforms.AddRange(matrices);
            // The GLSL uses vs_v0 as position, vs_v1 as normal, vs_v2 as texcoord and vs_v3 as
            // colour. These usage and index pairs bind the vertex elements to them.
            s.Attributes.Add(("vs_v0", 0, 0)); s.Attributes.Add(("vs_v1", 3, 0)); s.Attributes.Add(("vs_v2", 2, 0)); s.Attributes.Add(("vs_v3", 1, 0));
            return s;
        }

        /// <summary>Pixel shader for meshes: flat colour or texture, lit from one fixed direction by the normal.</summary>
        public static Shader LitPs(string textureParam, string rgb)
        {
            var sb = new StringBuilder(Prec);
            if (textureParam != null) sb.Append("uniform sampler2D ps_s0;\n");
            sb.Append("varying vec4 vTexCoord0;\nvarying vec4 vTexCoord1;\nvoid main()\n{\n");
            // Lighting is 0.6 plus 0.4 × |cos| between the normal and a fixed, nearly unit
            // direction. abs lights both sides equally. A normal of (0, 1, 0) gives 0.6 + 0.4 ×
            // 0.802 = 0.9208. The max guards a zero normal.
            sb.Append("\tvec3 n = vTexCoord1.xyz;\n\tfloat l = 0.6 + 0.4 * abs(dot(n, vec3(0.267, 0.802, 0.535)) / max(length(n), 0.0001));\n");
            // rgb is pasted into the GLSL, so it must be three comma-separated numbers whenever
            // textureParam is null.
            sb.Append(textureParam != null ? "\tvec4 c = texture2D(ps_s0, vTexCoord0.xy);\n" : $"\tvec4 c = vec4({rgb}, 1.0);\n");
            sb.Append("\tgl_FragColor = vec4(c.rgb * l, c.a);\n}\n");
            var s = new Shader { Vertex = false, Glsl = sb.ToString() };
            // The shader has no uniforms, so Build gives it no constant buffer.
            if (textureParam != null) s.Samplers.Add(new Sampler { Slot = 0, Param = textureParam });
            return s;
        }

        /// <summary>Pixel shader for SpriteBatch (its vertex shader's varyings): texture times vertex colour, with extra samplers declared.</summary>
        public static Shader SpritePs(string slot0Param, string[] uniforms, params string[] extraSamplers)
        {
            var sb = new StringBuilder(Prec);
            // Each name gets one register, but only the first is read below.
            if (uniforms.Length > 0) sb.Append($"uniform vec4 ps_uniforms_vec4[{uniforms.Length}];\n");
            sb.Append("uniform sampler2D ps_s0;\n");
            // Extra samplers are declared at slots 1 and up and bound below, but the body samples
            // only ps_s0.
            for (int i = 0; i < extraSamplers.Length; i++) sb.Append($"uniform sampler2D ps_s{i + 1};\n");
            sb.Append("varying vec4 vFrontColor;\nvarying vec4 vTexCoord0;\nvoid main()\n{\n\tvec4 c = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;\n");
            if (uniforms.Length > 0) sb.Append("\tc.a = c.a * step(-1.0, ps_uniforms_vec4[0].x);\n");
            sb.Append("\tgl_FragColor = c;\n}\n");
            var s = new Shader { Vertex = false, Glsl = sb.ToString() };
            s.Uniforms.AddRange(uniforms);
            s.Samplers.Add(new Sampler { Slot = 0, Param = slot0Param });
            for (int i = 0; i < extraSamplers.Length; i++) s.Samplers.Add(new Sampler { Slot = i + 1, Param = extraSamplers[i] });
            return s;
        }
    }
}
