/*
 * Encodes an image, given as a per-pixel colour callback, into a PNG file. Write gathers
 * scanlines, compresses them with zlib, and emits the signature and the IHDR, IDAT and IEND
 * chunks. Chunk frames each one with a big-endian length and a CRC-32 over type and data, computed
 * bit by bit in Step.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ContentGen
{
    /// <summary>Minimal PNG writer (8-bit RGBA, no filtering).</summary>
    static class Png
    {
        public static void Write(string path, int w, int h, Func<int, int, uint> rgba)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < h; y++)
            {
                // Filter type 0 (none) leads every scanline.
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    // The callback returns 0xRRGGBBAA, with red in the top byte.
                    uint c = rgba(x, y);
                    raw.WriteByte((byte)(c >> 24)); raw.WriteByte((byte)(c >> 16)); raw.WriteByte((byte)(c >> 8)); raw.WriteByte((byte)c);
                }
            }
            var z = new MemoryStream();
            // leaveOpen keeps z readable after the zlib stream is disposed; disposing flushes the
            // final block.
            using (var zs = new ZLibStream(z, CompressionLevel.SmallestSize, true)) { raw.Position = 0; raw.CopyTo(zs); }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var f = File.Create(path))
            {
                f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                var ihdr = new MemoryStream();
                BE(ihdr, (uint)w); BE(ihdr, (uint)h);
                // Bit depth 8, colour type 6 (RGBA), then default compression and filter method
                // and no interlace.
                ihdr.Write(new byte[] { 8, 6, 0, 0, 0 });
                Chunk(f, "IHDR", ihdr.ToArray());
                Chunk(f, "IDAT", z.ToArray());
                Chunk(f, "IEND", new byte[0]);
            }
        }

        static void BE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

        static void Chunk(Stream s, string type, byte[] data)
        {
            BE(s, (uint)data.Length);
            byte[] t = Encoding.ASCII.GetBytes(type);
            s.Write(t); s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in t) crc = Step(crc, b);
            foreach (byte b in data) crc = Step(crc, b);
            BE(s, crc ^ 0xFFFFFFFF);
        }

        static uint Step(uint crc, byte b)
        {
            crc ^= b;
            // Reflected CRC-32; Chunk supplies the all-ones start and the final XOR.
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }
}
