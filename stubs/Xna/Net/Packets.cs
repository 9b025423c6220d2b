// Stands in for XNA 4's Microsoft.Xna.Framework.Net.PacketWriter and PacketReader: a BinaryWriter
// and BinaryReader over a memory buffer, with XNA's extra overloads for Vector2/3/4, Matrix,
// Quaternion and Color (floats in component order, Color as its packed value).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : this(0)
        {
        }

        public PacketWriter(int capacity)
            : base(new MemoryStream(capacity))
        {
        }

        MemoryStream Buffer
        {
            get { return (MemoryStream)BaseStream; }
        }

        public int Length
        {
            get { return (int)Buffer.Length; }
        }

        public int Position
        {
            get { return (int)Buffer.Position; }
            set { Buffer.Position = value; }
        }

        public void Write(Vector2 value)
        {
            Write(value.X);
            Write(value.Y);
        }

        public void Write(Vector3 value)
        {
            Write(value.X);
            Write(value.Y);
            Write(value.Z);
        }

        public void Write(Vector4 value)
        {
            Write(value.X);
            Write(value.Y);
            Write(value.Z);
            Write(value.W);
        }

        public void Write(Quaternion value)
        {
            Write(value.X);
            Write(value.Y);
            Write(value.Z);
            Write(value.W);
        }

        public void Write(Matrix value)
        {
            Write(value.M11); Write(value.M12); Write(value.M13); Write(value.M14);
            Write(value.M21); Write(value.M22); Write(value.M23); Write(value.M24);
            Write(value.M31); Write(value.M32); Write(value.M33); Write(value.M34);
            Write(value.M41); Write(value.M42); Write(value.M43); Write(value.M44);
        }

        public void Write(Color value)
        {
            Write(value.PackedValue);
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
            : this(0)
        {
        }

        public PacketReader(int capacity)
            : base(new MemoryStream(capacity))
        {
        }

        MemoryStream Buffer
        {
            get { return (MemoryStream)BaseStream; }
        }

        public int Length
        {
            get { return (int)Buffer.Length; }
        }

        public int Position
        {
            get { return (int)Buffer.Position; }
            set { Buffer.Position = value; }
        }

        public Vector2 ReadVector2()
        {
            Vector2 value;
            value.X = ReadSingle();
            value.Y = ReadSingle();
            return value;
        }

        public Vector3 ReadVector3()
        {
            Vector3 value;
            value.X = ReadSingle();
            value.Y = ReadSingle();
            value.Z = ReadSingle();
            return value;
        }

        public Vector4 ReadVector4()
        {
            Vector4 value;
            value.X = ReadSingle();
            value.Y = ReadSingle();
            value.Z = ReadSingle();
            value.W = ReadSingle();
            return value;
        }

        public Quaternion ReadQuaternion()
        {
            Quaternion value;
            value.X = ReadSingle();
            value.Y = ReadSingle();
            value.Z = ReadSingle();
            value.W = ReadSingle();
            return value;
        }

        public Matrix ReadMatrix()
        {
            Matrix value;
            value.M11 = ReadSingle(); value.M12 = ReadSingle(); value.M13 = ReadSingle(); value.M14 = ReadSingle();
            value.M21 = ReadSingle(); value.M22 = ReadSingle(); value.M23 = ReadSingle(); value.M24 = ReadSingle();
            value.M31 = ReadSingle(); value.M32 = ReadSingle(); value.M33 = ReadSingle(); value.M34 = ReadSingle();
            value.M41 = ReadSingle(); value.M42 = ReadSingle(); value.M43 = ReadSingle(); value.M44 = ReadSingle();
            return value;
        }

        public Color ReadColor()
        {
            Color value = new Color();
            value.PackedValue = ReadUInt32();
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
