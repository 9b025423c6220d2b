/*
 * Builds a complete silent mono Ogg Vorbis file in memory and writes it to disk. WriteSilence
 * first assembles the three Vorbis header packets. The identification and comment headers are
 * byte-aligned and go through BinaryWriter, while the setup header's fields are not byte-aligned
 * and go through the Bits packer. It then adds enough one-byte audio packets to span the requested
 * length. WritePage wraps each group of packets in an Ogg page with lacing values, sequence
 * number, granule position and checksum, appending pages to one stream in call order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ContentGen
{
    /// <summary>
    /// Writes a silent Ogg Vorbis stream (mono): one trivial codebook/floor/residue/mapping/mode setup
    /// and audio packets whose only channel is marked unused, which decodes to silence.
    /// </summary>
    static class Ogg
    {
        /// <summary>
        /// Packs values least-significant bit first, filling each byte from its low bit upward, the
        /// bit order Vorbis packets are read in.
        /// </summary>
        class Bits
        {
            public List<byte> Bytes = new List<byte>();
            /// <summary>
            /// Next free bit in the last byte, 0 to 7; 0 means the next bit starts a new byte.
            /// </summary>
            int bit;
            /// <summary>
            /// Writes the low count bits of value; higher bits are ignored. Example: Put(5, 3) on
            /// an empty packer gives byte 0x05 with bit at 3; a following Put(1, 5) sets bit 3,
            /// giving 0x0D, and bit wraps back to 0.
            /// </summary>
            public void Put(uint value, int count)
            {
                for (int i = 0; i < count; i++)
                {
                    if (bit == 0) Bytes.Add(0);
                    if (((value >> i) & 1) != 0) Bytes[Bytes.Count - 1] |= (byte)(1 << bit);
                    bit = (bit + 1) & 7;
                }
            }
        }

        public static void WriteSilence(string path, int seconds)
        {
            const int rate = 8000;
            const int shortBlock = 256;
            var packets = new List<byte[]>();

            var id = new MemoryStream();
            var w = new BinaryWriter(id);
            w.Write((byte)1); w.Write(Encoding.ASCII.GetBytes("vorbis"));
            // Version 0, one channel, rate 8000, then three zero bitrate fields, each a 32-bit
            // int.
            w.Write(0); w.Write((byte)1); w.Write(rate); w.Write(0); w.Write(0); w.Write(0);
            // Each nibble is a power-of-two exponent: low 8 gives the short size, high 11 the long
            // size.
            w.Write((byte)(8 | (11 << 4))); // blocksize 256 / 2048
            // Framing flag, which must be 1.
            w.Write((byte)1);
            packets.Add(id.ToArray());

            var cm = new MemoryStream();
            w = new BinaryWriter(cm);
            w.Write((byte)3); w.Write(Encoding.ASCII.GetBytes("vorbis"));
            byte[] vendor = Encoding.ASCII.GetBytes("ContentGen silence");
            // Vendor string with its length prefix, zero user comments, then the framing byte.
            w.Write(vendor.Length); w.Write(vendor); w.Write(0); w.Write((byte)1);
            packets.Add(cm.ToArray());

            var b = new Bits();
            // Packet type 5 and the signature go through the packer so every later field continues
            // at the right bit position.
            foreach (char c in "\u0005vorbis") b.Put(c, 8);
            b.Put(0, 8);                 // one codebook
            b.Put(0x564342, 24); b.Put(1, 16); b.Put(2, 24); b.Put(0, 1); b.Put(0, 1);
            // Lengths are stored minus one, so 0 means length 1; two 1-bit codes fill the code
            // tree exactly.
            b.Put(0, 5); b.Put(0, 5);    // two entries of length 1
            b.Put(0, 4);                 // no lookup
            // Counts throughout the setup are stored minus one, so 0 here means one time-domain
            // entry.
            b.Put(0, 6); b.Put(0, 16);   // time domain
            b.Put(0, 6); b.Put(1, 16);   // one floor, type 1
            b.Put(1, 5);                 // one partition
            b.Put(0, 4);                 // of class 0
            b.Put(0, 3); b.Put(0, 2);    // class 0: dimension 1, no subclasses
            b.Put(0, 8);                 // subclass book: none
            // The multiplier is stored minus one, so 1 means 2.
            b.Put(1, 2); b.Put(8, 4);    // multiplier 2, rangebits 8
            b.Put(128, 8);               // X list
            b.Put(0, 6); b.Put(0, 16);   // one residue, type 0
            // Begin 0, end 0, partition size 15+1 = 16, one classification, classbook 0.
            b.Put(0, 24); b.Put(0, 24); b.Put(15, 24); b.Put(0, 6); b.Put(0, 8);
            b.Put(0, 3); b.Put(0, 1);    // cascade
            b.Put(0, 6); b.Put(0, 16);   // one mapping, type 0
            b.Put(0, 1); b.Put(0, 1); b.Put(0, 2);
            b.Put(0, 8); b.Put(0, 8); b.Put(0, 8);
            b.Put(0, 6); b.Put(0, 1); b.Put(0, 16); b.Put(0, 16); b.Put(0, 8); // one mode, short block
            b.Put(1, 1);                 // framing
            packets.Add(b.Bytes.ToArray());

            // The first audio packet yields no samples and each later short-block packet yields
            // 128. Example: 10 seconds gives 10*8000/128 = 625, plus 1 = 626 packets.
            int audioPackets = seconds * rate / (shortBlock / 2) + 1;
            var f = new MemoryStream();
            int seq = 0;
            const uint serial = 0x4847454E;
            // The identification packet must sit alone on the first page; flag 2 marks beginning
            // of stream.
            WritePage(f, new List<byte[]> { packets[0] }, 0, serial, seq++, 2);
            WritePage(f, new List<byte[]> { packets[1], packets[2] }, 0, serial, seq++, 0);
            int done = 0;
            while (done < audioPackets)
            {
                // Each one-byte packet needs one lacing value, and a page holds at most 255 of
                // them, so 200 per page stays within that.
                int n = Math.Min(200, audioPackets - done);
                var list = new List<byte[]>();
                // A zero byte: the audio-packet bit is clear, and with one mode the mode number
                // takes no bits. The next bit, the floor's nonzero flag, is therefore clear too,
                // so the channel is unused and decodes as silence.
                for (int i = 0; i < n; i++) list.Add(new byte[] { 0 });
                done += n;
                // Granule is the sample count after the page's last packet. Example: the first
                // full page gives 199*128 = 25472; the last gives 625*128 = 80000, exactly 10 s at
                // 8000.
                long granule = (long)(done - 1) * (shortBlock / 2);
                // Flag 4 marks end of stream on the final page only.
                WritePage(f, list, granule, serial, seq++, done == audioPackets ? 4 : 0);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, f.ToArray());
        }

        /// <summary>
        /// Writes one complete Ogg page. The packets' lacing values together must number at most
        /// 255, since their count is stored in one byte.
        /// </summary>
        static void WritePage(Stream s, List<byte[]> packets, long granule, uint serial, int seq, int flags)
        {
            var lace = new List<byte>();
            var data = new MemoryStream();
            foreach (var p in packets)
            {
                int len = p.Length;
                // A packet of length L gives L/255 values of 255 and then the remainder; a
                // multiple of 255 ends with a 0 so the packet's end is still marked. Example: 300
                // gives 255, 45.
                while (len >= 255) { lace.Add(255); len -= 255; }
                lace.Add((byte)len);
                data.Write(p);
            }
            var page = new MemoryStream();
            var w = new BinaryWriter(page);
            w.Write(Encoding.ASCII.GetBytes("OggS")); w.Write((byte)0); w.Write((byte)flags);
            // The checksum field is written as zero so the checksum can be computed over the page
            // with that field cleared.
            w.Write(granule); w.Write(serial); w.Write(seq); w.Write(0);
            w.Write((byte)lace.Count); w.Write(lace.ToArray()); w.Write(data.ToArray());
            byte[] bytes = page.ToArray();
            uint crc = 0;
            foreach (byte x in bytes)
            {
                crc ^= (uint)x << 24;
                // Bitwise CRC-32, high bit first, starting from zero and with no final XOR, over
                // the entire page.
                for (int k = 0; k < 8; k++) crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
            }
            // Offset 22 is 4+1+1+8+4+4, where the zero placeholder was written.
            BitConverter.GetBytes(crc).CopyTo(bytes, 22);
            s.Write(bytes);
        }
    }
}
