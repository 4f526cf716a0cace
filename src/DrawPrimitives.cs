/*
 * Builds colored line strips and thick bands as user vertex arrays and draws them through the
 * shared GraphicsManager effects, using a camera's view and projection matrices. LineStrip keeps
 * one vertex per point and draws line segments between neighbours. TriangleStrip widens a polyline
 * or a single segment into a band by placing one vertex on each side of every point, then draws it
 * with an index list that simply counts up. Every constructor loads the same misc line texture
 * through ContentManager2. Every Draw sets the effect parameters first, then applies pass 0, then
 * issues the draw call.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

//Project: DevilMonkey
//File: DrawPrimitives.cs
//Contains all of the game's drawable primitives.

namespace Engine
{
    public class LineStrip
    {
        /// <summary>
        /// Vertex count for the default and two-point constructors; a strip of two vertices is a
        /// single segment.
        /// </summary>
        private const int NUM_VERTICES = 2;

        public VertexPositionColorTexture[] vertices;

        Texture2D tex;

        protected GraphicsManager GM = GraphicsManager.Inst;
        protected ContentManager2 CM = ContentManager2.Inst;

        public LineStrip()
        {
            vertices = new VertexPositionColorTexture[NUM_VERTICES];
            // The default strip is one black segment of unit length from the origin along the Y
            // axis.
            vertices[0] = new VertexPositionColorTexture(Vector3.Zero, Color.Black, new Vector2(0f, 0f));
            vertices[1] = new VertexPositionColorTexture(Vector3.UnitY, Color.Black, new Vector2(0f, 0f));
            tex = CM.Load<Texture2D>(ContentManager2.Directory.Misc, "Misc\\C_Line");
        }

        public LineStrip(Vector3[] verts, Color color)
        {
            // Vertices keep the input order, so segments join each point to the next one in the
            // array.
            vertices = new VertexPositionColorTexture[verts.Length];
            for (int i = 0; i < verts.Length; ++i)
                vertices[i] = new VertexPositionColorTexture(verts[i], color, Vector2.Zero);
            tex = CM.Load<Texture2D>(ContentManager2.Directory.Misc, "Misc\\C_Line");
        }

        public LineStrip(Vector3 vert1, Vector3 vert2, Color color)
        {
            vertices = new VertexPositionColorTexture[NUM_VERTICES];
            vertices[0] = new VertexPositionColorTexture(vert1, color, new Vector2(0f, 0f));
            vertices[1] = new VertexPositionColorTexture(vert2, color, new Vector2(0f, 0f));
            tex = CM.Load<Texture2D>(ContentManager2.Directory.Misc, "Misc\\C_Line");
        }

        public void Draw(Camera cam)
        {
            // An identity world matrix draws the vertices exactly at their stored positions.
            GM.spriteEffect.Parameters["World"].SetValue(Matrix.Identity);
            GM.spriteEffect.Parameters["View"].SetValue(cam.viewMatrix);
            GM.spriteEffect.Parameters["Projection"].SetValue(cam.projectionMatrix);
            GM.spriteEffect.Parameters["BasicTexture"].SetValue(tex);

            // Apply comes after every SetValue so that the pass uses the values just set.
            GM.spriteEffect.CurrentTechnique.Passes[0].Apply();

            // A strip of n vertices has n - 1 segments.
            GM.DeviceManager.GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineStrip, vertices, 0, vertices.Length - 1);
        }
    }
    public class TriangleStrip
    {
        public VertexPositionColorTexture[] vertices;
        short[] indices;

        /// <summary>
        /// numVerts and numPrimitives limit how much of the vertex and index arrays the draw call
        /// reads.
        /// </summary>
        int numVerts;
        int numPrimitives;

        Texture2D nullTex;

        protected GraphicsManager GM = GraphicsManager.Inst;
        protected ContentManager2 CM = ContentManager2.Inst;

        /// <summary>
        /// Sent to the effect's Alpha parameter on each draw; stays 1 for the four-vertex
        /// constructor, which takes no alpha.
        /// </summary>
        float alpha = 1.0f;

        public TriangleStrip(Vector3[] points, Color color, float thickness, float alpha)
        {
            nullTex = CM.Load<Texture2D>(ContentManager2.Directory.Misc, "Misc\\C_Line");

            this.alpha = alpha;

            // Two vertices per input point, one on each side of the line.
            vertices = new VertexPositionColorTexture[points.Length * 2];

            int j = 0;

            for (int i = 0; i < points.Length; ++i)
            {
                Vector3 Perp;
                Vector3 p1 = new Vector3(0.0f, 0.0f, 0.0f),
                    p2 = new Vector3(0.0f, 0.0f, 0.0f);

                // The direction at a point is a forward difference at the first point, a backward
                // difference at the last, and a central difference in between. For (0,0), (1,0),
                // (2,1), the direction at the middle point is (2,1).
                if (i == 0)
                    Perp = points[i + 1] - points[i];
                else if (i + 1 >= points.Length)
                    Perp = points[i] - points[i - 1];
                else
                    Perp = points[i + 1] - points[i - 1];

                Perp.Normalize();
                // After scaling, each side vertex sits thickness away from its point, so the band
                // is twice thickness wide.
                Perp *= thickness;

                // Turns the direction a quarter turn each way in the XY plane and leaves Z at 0.
                // For a direction (1,0) and thickness 2, p1 is (0,-2) and p2 is (0,2).
                p1.X = Perp.Y;
                p1.Y = -Perp.X;

                p2.X = -Perp.Y;
                p2.Y = Perp.X;

                Vector3 vert1 = points[i] + p1;
                Vector3 vert2 = points[i] + p2;

                // Writing the vertices in pairs, one from each side, gives the zigzag order a
                // triangle strip needs.
                vertices[j] = new VertexPositionColorTexture(vert1, color, Vector2.Zero);
                vertices[j + 1] = new VertexPositionColorTexture(vert2, color, Vector2.Zero);

                j += 2;
            }

            numVerts = points.Length * 2;
            // A strip of n vertices forms n - 2 triangles; 3 points give 6 vertices and 4
            // triangles.
            numPrimitives = numVerts - 2;

            setIndices();
        }

        /// <summary>
        /// The corners are used in the given order, so the caller must pass them in zigzag strip
        /// order.
        /// </summary>
        public TriangleStrip(Vector3 vert1, Vector3 vert2, Vector3 vert3, Vector3 vert4, Color color)
        {
            nullTex = CM.Load<Texture2D>(ContentManager2.Directory.Misc, "Misc\\C_Line");

            vertices = new VertexPositionColorTexture[4];
            vertices[0] = new VertexPositionColorTexture(vert1, color, Vector2.Zero);
            vertices[1] = new VertexPositionColorTexture(vert2, color, Vector2.Zero);
            vertices[2] = new VertexPositionColorTexture(vert3, color, Vector2.Zero);
            vertices[3] = new VertexPositionColorTexture(vert4, color, Vector2.Zero);

            numVerts = 4;
            numPrimitives = 2;

            setIndices();
        }

        public TriangleStrip(Vector3 vert1, Vector3 vert2, Color color, float thickness, float alpha)
        {
            this.alpha = alpha;

            nullTex = CM.Load<Texture2D>(ContentManager2.Directory.Misc, "Misc\\C_Line");

            //normalize the difference between vert1 and vert2
            Vector3 diff = vert2 - vert1;
            // For vert1 (0,0,0) and vert2 (4,0,0), diff becomes (1,0,0), and the cross product
            // below gives (0,1,0).
            diff.Normalize();

            //perpVec is the Z cross with diff so we can calculate a perp. vec
            Vector3 perpVec = Vector3.Cross(diff, -Vector3.UnitZ);
            // Z is kept at 0, so the band lies flat at the depth of its two points.
            perpVec.Z = 0;

            vertices = new VertexPositionColorTexture[4];

            // Corners zigzag across the quad, as a strip expects.
            vertices[0] = new VertexPositionColorTexture(vert1 - perpVec * thickness, color, Vector2.Zero);
            // Continuing the example with thickness 0.5, the corners are (0,-0.5), (0,0.5),
            // (4,-0.5) and (4,0.5).
            vertices[1] = new VertexPositionColorTexture(vert1 + perpVec * thickness, color, Vector2.Zero);
            vertices[2] = new VertexPositionColorTexture(vert2 - perpVec * thickness, color, Vector2.Zero);
            vertices[3] = new VertexPositionColorTexture(vert2 + perpVec * thickness, color, Vector2.Zero);

            numVerts = 4;
            numPrimitives = 2;

            setIndices();
        }

        public void Draw(Camera cam, ref Vector3 pos, float rot)
        {
            // Rotation comes before translation, so the band turns about its own local origin and
            // is then moved to pos.
            Matrix mat = Matrix.CreateRotationZ(rot) * Matrix.CreateTranslation(pos);

            Draw(cam, mat);
        }

        /// <summary>
        /// Draws the primitive to the screen based on the world directly!
        /// </summary>
        public void Draw(Camera cam)
        {
            GM.triangleStripEffect.Parameters["World"].SetValue(Matrix.Identity);
            GM.triangleStripEffect.Parameters["View"].SetValue(cam.viewMatrix);
            GM.triangleStripEffect.Parameters["Projection"].SetValue(cam.projectionMatrix);
            GM.triangleStripEffect.Parameters["Alpha"].SetValue(alpha); 
            GM.triangleStripEffect.Parameters["BasicTexture"].SetValue(nullTex);

            GM.triangleStripEffect.CurrentTechnique.Passes[0].Apply();
            // DepthRead tests depth without writing it, so these bands do not hide anything drawn
            // after them; the device keeps this state once the call returns.
            GM.DeviceManager.GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            GM.DeviceManager.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleStrip, vertices, 0, numVerts, indices, 0, numPrimitives);            
        }
        
        /// <summary>
        /// Draws the primitive to the screen based off a specified matrix
        /// </summary>
        public void Draw(Camera cam, Matrix mat)
        {
            // The given matrix places the stored vertices in the world; the pos/rot overload
            // builds it from a rotation and a translation.
            GM.triangleStripEffect.Parameters["World"].SetValue(mat);
            GM.triangleStripEffect.Parameters["View"].SetValue(cam.viewMatrix);
            GM.triangleStripEffect.Parameters["Projection"].SetValue(cam.projectionMatrix);
            GM.triangleStripEffect.Parameters["Alpha"].SetValue(alpha); 
            GM.triangleStripEffect.Parameters["BasicTexture"].SetValue(nullTex);

            GM.triangleStripEffect.CurrentTechnique.Passes[0].Apply();
            GM.DeviceManager.GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            GM.DeviceManager.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleStrip, vertices, 0, numVerts, indices, 0, numPrimitives);            
        }

        public float getAlpha() { return alpha; }
        public void setAlpha(float value) { alpha = value; }

        private void setIndices()
        {
            // One index per vertex, counting up from zero, so the indexed draw follows plain
            // vertex order; short indices cap a strip at 32767.
            indices = new short[numVerts];
            for (short i = 0; i < indices.Length; ++i)
                indices[i] = i;
        }
    }
}
