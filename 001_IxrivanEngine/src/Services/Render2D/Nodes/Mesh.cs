using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    /// <summary>
    /// Triangle list of coloured vertices, with the lighting its sprite draws it with.
    /// </summary>
    public class Mesh
    {
        /// <summary>
        /// How the polygon's colours were laid out: a quad drawn as one triangle (ColorDuo), a
        /// plain quad (Default) or any other shape (Semi).
        /// </summary>
        public enum MeshType
        {
            Default,
            ColorDuo,
            Semi,
        }

        public Mesh(VertexPositionColor[] vertices, int[] indices, float shininess, MeshType type)
        {
            Vertices = vertices;
            Indices = indices;
            Shininess = shininess;
            Type = type;
        }

        public VertexPositionColor[] Vertices { get; private set; }
        public int[] Indices { get; private set; }
        public int PrimitiveCount { get { return Indices.Length / 3; } }
        public MeshType Type { get; private set; }

        /// <summary>
        /// Above 0, the sprite adds a white specular highlight of this power.
        /// </summary>
        public float Shininess { get; private set; }

        /// <summary>
        /// Lit by a directional light when true.
        /// </summary>
        public bool UseLight { get; set; }
    }
}
