/*
 * Builds a rectangle as two triangles, six vertices of x, y and depth, for GLShape to draw. The
 * rectangle is either centered on the origin or has its lower-left corner there, and texture
 * coordinates can be added.
 */
using OpenTK;

namespace Mirelor.KidsWishlist.Drawing
{
    public class GLQuad : GLShape
    {
        private float m_depth;

        public GLQuad(float width, float height, bool includeUVs, bool center, GLProgram program, int screenWidth, int screenHeight)
            : base(program, screenWidth, screenHeight)
        {
            // A centered 10×4 quad spans x from -5 to 5 and y from -2 to 2; otherwise it spans x 0
            // to 10 and y 0 to 4.
            if (center)
            {
                float halfW = width / 2;
                float halfH = height / 2;

                Vertices = new float[]
                {
                    -halfW, -halfH, m_depth,
                    -halfW, halfH, m_depth,
                    halfW, halfH, m_depth,

                    halfW, halfH, m_depth,
                    halfW, -halfH, m_depth,
                    -halfW, -halfH, m_depth,
                };
            }
            else
            {
                Vertices = new float[]
                {
                    0, 0, m_depth,
                    0, height, m_depth,
                    width, height, m_depth,

                    width, height, m_depth,
                    width, 0, m_depth,
                    0, 0, m_depth
                };
            }

            if (includeUVs)
            {
                Vector2 bottomLeft = new Vector2(0, 1);
                Vector2 topLeft = new Vector2(0, 0);
                Vector2 bottomRight = new Vector2(1, 1);
                Vector2 topRight = new Vector2(1, 0);

                // UVs follow the vertex order above, so each UV is the vertex's offset from the
                // minimum corner divided by the size; the corner at maximum x and y gets (1, 1).
                UVs = new float[]
                {
                    topLeft.X, topLeft.Y,
                    bottomLeft.X, bottomLeft.Y,
                    bottomRight.X, bottomRight.Y,

                    bottomRight.X, bottomRight.Y,
                    topRight.X, topRight.Y,
                    topLeft.X, topLeft.Y
                };
            }
        }
    }
}
