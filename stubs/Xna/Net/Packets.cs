// Stands in for XNA 4's Microsoft.Xna.Framework.Net.PacketWriter and PacketReader: a BinaryWriter
// and BinaryReader over a memory buffer, with XNA's extra overloads for Vector3 (floats in
// component order), the only one of them the project uses.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }

        MemoryStream Buffer
        {
            get { return (MemoryStream)BaseStream; }
        }

        public void Write(Vector3 value)
        {
            Write(value.X);
            Write(value.Y);
            Write(value.Z);
        }

        // The written bytes, after which the writer is empty again (as SendData leaves it).
        internal byte[] TakeData()
        {
            Flush();
            byte[] data = Buffer.ToArray();
            Buffer.SetLength(0);
            Buffer.Position = 0;
            return data;
        }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        {
        }

        MemoryStream Buffer
        {
            get { return (MemoryStream)BaseStream; }
        }

        public Vector3 ReadVector3()
        {
            Vector3 value;
            value.X = ReadSingle();
            value.Y = ReadSingle();
            value.Z = ReadSingle();
            return value;
        }

        // Replaces the contents with one received packet, read from its start.
        internal void SetData(byte[] data)
        {
            Buffer.SetLength(0);
            Buffer.Write(data, 0, data.Length);
            Buffer.Position = 0;
        }
    }
}
