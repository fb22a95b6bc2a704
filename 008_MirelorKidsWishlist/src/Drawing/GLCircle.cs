/*
 * Builds a filled circle as a fan of triangles, stored flat for GLShape to draw. Each triangle
 * takes nine floats: the center, the previous rim point and the next rim point, each as x, y and
 * depth.
 */
using System;
using OpenTK;

namespace Mirelor.KidsWishlist.Drawing
{
    public class GLCircle : GLShape
    {
        private float m_depth;

        public GLCircle(
            float radius,
            GLProgram program,
            int screenWidth,
            int screenHeight) : base(program, screenWidth, screenHeight)
        {
            GenerateVetices(radius);
        }

        private void GenerateVetices(float radius)
        {
            int segmentCount = 32;

            // Vertices + position
            int numVertices = segmentCount * 9;
            // 32 segments give 288 floats in the loop, plus 9 for a closing triangle: 297 floats,
            // or 99 vertices.
            Vertices = new float[numVertices + 9];

            float prevX = radius;
            float prevY = 0;

            // Each step of i adds one triangle at i/288 of a turn, so i = 9 gives 11.25° and the
            // last pass, i = 279, gives 348.75°. On i = 0 both rim points are (radius, 0), so the
            // first triangle has no area.
            for (int i = 0; i < numVertices; i += 9)
            {
                float percent = ((float)i / (float)numVertices);
                float angleInDegrees = percent * 360;

                float angleInRadians = angleInDegrees * (float)Math.PI / 180;
                float x = radius * (float)Math.Cos(angleInRadians);
                float y = radius * (float)Math.Sin(angleInRadians);

                //triangle
                Vertices[i + 0] = 0;
                Vertices[i + 1] = 0;
                Vertices[i + 2] = m_depth;

                //triangle
                Vertices[i + 3] = prevX;
                Vertices[i + 4] = prevY;
                Vertices[i + 5] = m_depth;

                //triangle
                Vertices[i + 6] = x;
                Vertices[i + 7] = y;
                Vertices[i + 8] = m_depth;

                prevX = x;
                prevY = y;
            }

            Vertices[numVertices + 0] = 0;
            Vertices[numVertices + 1] = 0;
            Vertices[numVertices + 2] = m_depth;

            // Closes the gap from the last rim point at 348.75° back to (radius, 0).
            Vertices[numVertices + 3] = Vertices[numVertices - 3];
            Vertices[numVertices + 4] = Vertices[numVertices - 2];
            Vertices[numVertices + 5] = m_depth;

            Vertices[numVertices + 6] = radius;
            Vertices[numVertices + 7] = 0;
            Vertices[numVertices + 8] = m_depth;
        }
    }
}
