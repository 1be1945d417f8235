/*
 * Draws a mesh's indexed triangle list through a single BasicEffect shared by every MeshSprite;
 * Init has to run before the first Render, because Render uses the effect Init creates. The world
 * matrix rotates by the node's world rotation and moves to its world box's corner. View and
 * projection are fixed, and shininess and lighting are set from each mesh before its draw.
 */
using Ixrivan.Engine.Geometry;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    public class MeshSprite : RenderNode2D
    {
        private Mesh _mesh;
        private static BasicEffect _effect;
        private float _alpha = 1;

        public MeshSprite() { }

        internal static void Init(GraphicsDevice device)
        {
            _effect = new BasicEffect(device);
        }

        public float Alpha { set { _alpha = value; } }
        /// <summary>
        /// Setting a mesh makes the node renderable; Render reads the mesh, so one has to be set
        /// first.
        /// </summary>
        public Mesh Mesh { set { _mesh = value; IsRenderable = true; } }

        /// <summary>
        /// Empty: the bounds are left as set, not taken from the mesh.
        /// </summary>
        protected override void UpdateBounding()
        {
        }

        protected internal override void Render(RenderContext renderContext)
        {
            _effect.World = Matrix.CreateRotationZ(WorldRotation) * Matrix.CreateTranslation(WorldBounds.MinX, WorldBounds.MinY, 0f);
            // The same fixed view, rotated 45 degrees about Z, and the same 200-unit orthographic
            // box are used for every mesh.
            _effect.View = Matrix.CreateRotationZ(MathHelper.ToRadians(45));
            _effect.Projection = Matrix.CreateOrthographicOffCenter(-100, 100, -100, 100, -100, 100);
            _effect.VertexColorEnabled = true;

            _effect.AmbientLightColor = Color.White.ToVector3();
            _effect.Alpha = _alpha;

            // The effect is shared, so each mesh sets its own specular and lighting.
            if (_mesh.Shininess > 0)
            {
                _effect.SpecularColor = Color.White.ToVector3();
                _effect.SpecularPower = _mesh.Shininess;
            }
            else
                _effect.SpecularColor = Vector3.Zero;

            _effect.LightingEnabled = _mesh.UseLight;
            if (_mesh.UseLight)
            {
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
