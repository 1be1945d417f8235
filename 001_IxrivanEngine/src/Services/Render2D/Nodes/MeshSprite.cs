using Ixrivan.Engine.Geometry;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    /// <summary>
    /// Draws an indexed triangle mesh with a BasicEffect shared by all instances. Init must be
    /// called before the first Render.
    /// </summary>
    public class MeshSprite : RenderNode2D
    {
        private Mesh _mesh;
        private static BasicEffect _effect;
        /// <summary>
        /// Defaults to 0, so the mesh is fully transparent until Alpha is set.
        /// </summary>
        private float _alpha;

        public MeshSprite() { }

        internal static void Init(GraphicsDevice device)
        {
            _effect = new BasicEffect(device);
        }

        public float Alpha { set { _alpha = value; } }
        /// <summary>
        /// A Mesh must be set before Render, because the mesh fields are used without a null check.
        /// </summary>
        public Mesh Mesh { set { _mesh = value; IsRenderable = true; } }

        protected override void UpdateBounding()
        {
        }

        protected internal override void Render(RenderContext renderContext)
        {
            _effect.World = Matrix.CreateRotationZ(WorldRotation) * Matrix.CreateTranslation(WorldBounds.MinX, WorldBounds.MinY, 0f);
            // CreateRotationZ takes radians, so 45 here is read as 45 radians.
            _effect.View = Matrix.CreateRotationZ(45);
            // A fixed 200 x 200 view volume centred on the origin, independent of the screen size.
            _effect.Projection = Matrix.CreateOrthographicOffCenter(-100, 100, -100, 100, -100, 100);
            _effect.VertexColorEnabled = true;

            _effect.AmbientLightColor = Color.White.ToVector3();
            _effect.Alpha = _alpha;

            // Specular and lighting settings stay on the shared effect once enabled. They are not
            // reset here, so they carry over into later draws.
            if (_mesh.Shininess > 0)
            {
                _effect.SpecularColor = Color.White.ToVector3();
                _effect.SpecularPower = _mesh.Shininess;
            }

            if (_mesh.UseLight)
            {
                _effect.LightingEnabled = true;
                _effect.DirectionalLight0.Direction = new Vector3(1, 1, 1) * -1;
                _effect.DirectionalLight0.Enabled = true;
            }

            _effect.CurrentTechnique.Passes[0].Apply();
            renderContext.GraphicsDevice.DrawUserIndexedPrimitives(
                PrimitiveType.TriangleList,
                _mesh.Vertices,
                0,
                _mesh.Vertices.Length,
                _mesh.Indices,
                0,
                _mesh.PrimitiveCount);
        }
    }
}
