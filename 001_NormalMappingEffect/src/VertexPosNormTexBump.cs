/*
 * Vertex layout holding a position, tangent-space basis vectors and a texture coordinate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

internal struct VertexPosNormTexBump
{
    public Vector3 Position;
    public Vector3 Normal, Tangent, Binormal;
    public Vector2 TextureCoordinate;

    /// <summary>
    /// Four 12-byte Vector3 fields plus one 8-byte Vector2 make 56.
    /// </summary>
    public static int SizeInBytes { get { return 56; } }
}
