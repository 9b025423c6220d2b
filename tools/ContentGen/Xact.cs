/*
 * Writes the three binary files an XACT audio setup loads: a global settings file with categories
 * and variables, a wave bank holding one short silent PCM wave, and a sound bank where every cue
 * is a simple cue playing that wave. Each writer builds the file in a MemoryStream and reserves
 * zeroed offset fields. It then writes the sections while recording their positions, seeks back to
 * patch the offsets, and calls Save, which creates the folder and writes the bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ContentGen
{
    /// <summary>
    /// XACT files in the layouts MonoGame 3.8.3's AudioEngine (.xgs v42), WaveBank (.xwb v46) and
    /// SoundBank (.xsb v43) parsers read: categories Global/Default/Music, the cue-instance variable
    /// "Pitch", one silent PCM wave, and one simple cue per name, each playing that wave.
    /// </summary>
    static class Xact
    {
        public static void WriteEngine(string path)
        {
            string[] cats = { "Global", "Default", "Music" };
            // Each tuple is name, flag byte, initial value, minimum, maximum; names are written in
            // a separate table.
            var vars = new[] { ("Pitch", (byte)(0x1 | 0x4), 0f, 0f, 100f), ("Volume", (byte)(0x1 | 0x4), 1f, 0f, 1f) };
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            w.Write(0x46534758u); w.Write((ushort)0); w.Write((ushort)42); w.Write((ushort)0); w.Write(0u); w.Write(0u); w.Write((byte)1);
            w.Write((ushort)cats.Length); w.Write((ushort)vars.Length); w.Write((ushort)0x16); w.Write((ushort)0x16);
            w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0);
            long offsets = m.Position;
            // Eleven offset fields, zeroed now and filled in once the sections' positions are
            // known.
            for (int i = 0; i < 11; i++) w.Write(0u);
            uint catsOffset = (uint)m.Position;
            foreach (var c in cats)
            {
                // Each category record is 10 bytes; only the last byte differs, for Music.
                w.Write((byte)0xff); w.Write((ushort)0); w.Write((ushort)0); w.Write((byte)0); w.Write((ushort)0); w.Write((byte)0xB4); w.Write((byte)(c == "Music" ? 3 : 2));
            }
            uint varsOffset = (uint)m.Position;
            foreach (var v in vars) { w.Write(v.Item2); w.Write(v.Item3); w.Write(v.Item4); w.Write(v.Item5); }
            uint catNames = (uint)m.Position;
            foreach (var c in cats) { w.Write(Encoding.ASCII.GetBytes(c)); w.Write((byte)0); }
            uint varNames = (uint)m.Position;
            foreach (var v in vars) { w.Write(Encoding.ASCII.GetBytes(v.Item1)); w.Write((byte)0); }
            uint end = (uint)m.Position;
            m.Position = offsets;
            // Sections this file does not have point at the end of the file.
            w.Write(catsOffset); w.Write(varsOffset); w.Write(end); w.Write(end); w.Write(end); w.Write(end);
            w.Write(catNames); w.Write(varNames); w.Write(end); w.Write(end); w.Write(end);
            Save(path, m);
        }

        public static void WriteWaveBank(string path, string bankName)
        {
            const int rate = 22050;
            // 22050/20 = 1102 samples of 2 bytes each, 2204 zero bytes, about 50 ms of silence.
            byte[] wave = new byte[rate / 20 * 2];
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            w.Write(Encoding.ASCII.GetBytes("WBND")); w.Write(46); w.Write(44);
            const int headerSize = 12 + 5 * 8;
            const int bankDataSize = 4 + 4 + 64 + 4 + 4 + 4 + 8;
            const int metaSize = 24;
            int dataOffset = headerSize + bankDataSize + metaSize;
            // Rounds up to a 2048-byte boundary. Example: 52 + 96 + 24 = 172 becomes 2048.
            dataOffset = (dataOffset + 2047) / 2048 * 2048;
            w.Write(headerSize); w.Write(bankDataSize);
            // Five region entries of offset and length: bank data, entry metadata, two empty
            // regions, then the wave data.
            w.Write(headerSize + bankDataSize); w.Write(metaSize);
            w.Write(0); w.Write(0);
            w.Write(0); w.Write(0);
            w.Write(dataOffset); w.Write(wave.Length);
            w.Write(0); w.Write(1);
            w.Write(Name64(bankName));
            w.Write(metaSize); w.Write(64); w.Write(2048); w.Write(0L);
            // Packs codec 0 in the low bits, one channel from bit 2, the rate from bit 5, block
            // alignment 2 from bit 23, and sets the top bit.
            int format = 0 | (1 << 2) | (rate << 5) | (2 << 23) | (1 << 31);
            w.Write(0); w.Write(format); w.Write(0); w.Write(wave.Length); w.Write(0); w.Write(0);
            while (m.Position < dataOffset) w.Write((byte)0);
            w.Write(wave);
            Save(path, m);
        }

        public static void WriteSoundBank(string path, string waveBankName, IList<string> cues)
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            // NUL-separated and NUL-terminated names; the byte length is stored as a ushort.
            byte[] names = Encoding.ASCII.GetBytes(string.Join("\0", cues) + "\0");
            w.Write(0x4B424453u); w.Write((ushort)0); w.Write((ushort)43); w.Write((ushort)0); w.Write(0u); w.Write(0u); w.Write((byte)1);
            w.Write((ushort)cues.Count); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)cues.Count);
            w.Write((byte)1); w.Write((ushort)cues.Count); w.Write((ushort)names.Length); w.Write((ushort)0);
            long offsets = m.Position;
            for (int i = 0; i < 10; i++) w.Write(0u);
            uint waveBankNames = (uint)m.Position;
            w.Write(Name64(waveBankName));
            uint cueNames = (uint)m.Position;
            w.Write(names);
            uint simpleCues = (uint)m.Position;
            // Each simple cue record is 5 bytes (flag plus offset). Example: with 3 cues starting
            // at S, the sounds start at S+15 and sound i is at S+15+12i.
            uint sounds = simpleCues + (uint)(5 * cues.Count);
            const int soundSize = 12;
            for (int i = 0; i < cues.Count; i++) { w.Write((byte)0); w.Write(sounds + (uint)(soundSize * i)); }
            for (int i = 0; i < cues.Count; i++)
            {
                // One sound record of 12 bytes, matching soundSize; every sound refers to the same
                // wave, index 0.
                w.Write((byte)0); w.Write((ushort)1); w.Write((byte)0xB4); w.Write((short)0); w.Write((byte)0); w.Write((ushort)0);
                w.Write((ushort)0); w.Write((byte)0);
            }
            m.Position = offsets;
            w.Write(simpleCues); w.Write(0u); w.Write(cueNames); w.Write(0u); w.Write(0u); w.Write(0u);
            w.Write(waveBankNames); w.Write(0u); w.Write(0u); w.Write(sounds);
            Save(path, m);
        }

        static byte[] Name64(string s)
        {
            byte[] b = new byte[64];
            // Zero-padded to 64 bytes; a name longer than 64 bytes makes CopyTo throw.
            Encoding.ASCII.GetBytes(s).CopyTo(b, 0);
            return b;
        }

        static void Save(string path, MemoryStream m)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, m.ToArray());
        }
    }
}
