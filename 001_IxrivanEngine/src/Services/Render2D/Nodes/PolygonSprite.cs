/*
 * Turns a polygon into a coloured triangle mesh and draws it through a BasicEffect shared by every
 * PolygonSprite and created by Init. Setting Polygon copies its bounding box into the node's
 * bounds and makes one vertex per corner in the current colour. It then triangulates the edge
 * points and picks a mesh type from the corner and index counts. Render uses the same fixed view
 * and projection as MeshSprite and draws nothing until a polygon is set.
 */
using System.Collections.Generic;
using System.Linq;
using Ixrivan.Engine.Geometry;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.Geometry.Polygons;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    public class PolygonSprite : RenderNode2D
    {
        private Mesh _polygonMesh;
        private static BasicEffect _effect;
        private Texture2D _texture;
        private float _textureScale = 100;
        private float _alpha = 1;
        private Color _color = Color.White;

        private Polygon _polygon;

        public PolygonSprite() { }

        internal static void Init(GraphicsDevice device)
        {
            _effect = new BasicEffect(device);
        }

        public Texture2D Texture
        {
            set { _texture = value; }
        }

        public float TextureScale
        {
            set { _textureScale = value; }
        }

        public Vector2 TextureOffset { set { } }

        public float Alpha { set { _alpha = value; } }
        /// <summary>
        /// The colour is baked into the vertices when the mesh is built, so it has to be set before
        /// Polygon to take effect.
        /// </summary>
        public Color Color { set { _color = value; } }

        public Polygon Polygon
        {
            set
            {
                _polygon = value;
                UpdateMesh();
            }
        }

        private void UpdateMesh()
        {
            // update bounding box
            LocalBounds = _polygon.BoundingBox;

            // FillCorners writes the corners into this list, and vertex i is made from corner i.
            var result = new List<PolyCorner>();

            _polygon.FillCorners(result);

            VertexPositionColor[] vertices = new VertexPositionColor[result.Count];

            for (int i = 0; i < result.Count; i++)
            {
                var point = result[i];
                vertices[i] = new VertexPositionColor(point.Pos, _color);
            }

            // Triangulation runs on the edge points rather than on the corner list.
            var meshIndices = MeshingUtil.Triangulate(_polygon.Edges.Select(e => e.Point));

            // Four corners triangulated into three indices (one triangle) give ColorDuo, four
            // corners with any other index count give Default, and any other corner count gives
            // Semi.
            var type = Mesh.MeshType.Semi;
            if (result.Count == 4)
            {
                if (meshIndices.Length == 3)
                {
                    type = Mesh.MeshType.ColorDuo;
                }
                else
                {
                    type = Mesh.MeshType.Default;
                }
            }

            _polygonMesh = new Mesh(vertices, meshIndices, 0, type);
        }

        /// <summary>
        /// Empty: the bounds come from the polygon in UpdateMesh instead.
        /// </summary>
        protected override void UpdateBounding()
        {
        }

        protected internal override void Render(RenderContext renderContext)
        {
            _effect.World = Matrix.CreateRotationZ(WorldRotation) * Matrix.CreateTranslation(WorldBounds.MinX, WorldBounds.MinY, 0f);
            _effect.View = Matrix.CreateRotationZ(MathHelper.ToRadians(45));
            _effect.Projection = Matrix.CreateOrthographicOffCenter(-100, 100, -100, 100, -100, 100);
            _effect.VertexColorEnabled = true;

            _effect.AmbientLightColor = Color.White.ToVector3();
            _effect.Alpha = _alpha;
            _effect.CurrentTechnique.Passes[0].Apply();
            if (_polygonMesh != null)
            renderContext.GraphicsDevice.DrawUserIndexedPrimitives(
                PrimitiveType.TriangleList,
                _polygonMesh.Vertices,
                0,
                _polygonMesh.Vertices.Length,
                _polygonMesh.Indices,
                0,
                _polygonMesh.PrimitiveCount);
        }
    }
}
