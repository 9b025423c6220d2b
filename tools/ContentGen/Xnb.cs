/*
 * Builds an uncompressed .xnb file. Content goes into the Body stream through W and into a
 * separate shared-resource stream through S, while Reader registers type readers on demand. Save
 * then prepends a header with the reader table and SharedCount. Callers must finish writing and
 * set SharedCount before calling Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ContentGen
{
    /// <summary>Writes an .xnb file the way MonoGame 3.8.3's ContentManager/ContentReader reads it (DesktopGL, uncompressed).</summary>
    class XnbWriter
    {
        public readonly List<string> Readers = new List<string>();
        public readonly MemoryStream Body = new MemoryStream();
        public readonly BinaryWriter W;
        public int SharedCount;
        MemoryStream shared = new MemoryStream();
        public BinaryWriter S;

        public XnbWriter() { W = new BinaryWriter(Body); S = new BinaryWriter(shared); }

        /// <summary>
        /// Returns a 1-based index, because 0 stands for null in the object stream. Repeated names
        /// reuse their slot: "A" gives 1, "B" gives 2, and "A" again gives 1.
        /// </summary>
        public int Reader(string name)
        {
            string full = "Microsoft.Xna.Framework.Content." + name;
            int i = Readers.IndexOf(full);
            if (i < 0) { Readers.Add(full); i = Readers.Count - 1; }
            return i + 1;
        }

        public static void Write7(BinaryWriter w, int v)
        {
            // Sends the low 7 bits first and sets the high bit while more bytes follow, so 300
            // becomes 0xAC 0x02. A negative value becomes a large uint and takes five bytes.
            uint u = (uint)v;
            while (u >= 0x80) { w.Write((byte)(u | 0x80)); u >>= 7; }
            w.Write((byte)u);
        }

        public void Save(string path)
        {
            var head = new MemoryStream();
            var h = new BinaryWriter(head);
            Write7(h, Readers.Count);
            // The string is written with a length prefix, and the int 0 after it is that reader's
            // version.
            foreach (var r in Readers) { h.Write(r); h.Write(0); }
            Write7(h, SharedCount);
            byte[] payload = head.ToArray();
            byte[] body = Body.ToArray();
            byte[] sh = shared.ToArray();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var f = new BinaryWriter(File.Create(path)))
            {
                f.Write(Encoding.ASCII.GetBytes("XNBd"));
                f.Write((byte)5);
                f.Write((byte)1); // HiDef
                // The size field covers the whole file: 10 header bytes (4 magic, 2 flag bytes, 4
                // for this size) plus the three sections.
                f.Write(10 + payload.Length + body.Length + sh.Length);
                f.Write(payload);
                f.Write(body);
                f.Write(sh);
            }
        }

        public static void WriteMatrix(BinaryWriter w, float[] m) { foreach (var f in m) w.Write(f); }
        /// <summary>
        /// A 4x4 identity matrix as 16 floats, which WriteMatrix writes in array order.
        /// </summary>
        public static readonly float[] Identity = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
    }
}
