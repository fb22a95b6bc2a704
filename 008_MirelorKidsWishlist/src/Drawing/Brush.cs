/*
 * Draws one brush stroke in OpenGL as a circle at the current position plus a quad stretched from
 * the previous position to the current one, so repeated Draw calls join into a continuous line.
 * OnDown moves the remembered position to the current one, so a new stroke does not join back to
 * where the last stroke ended. Each Draw then moves it forward to the point just drawn.
 */
using OpenTK;
using System;

namespace Mirelor.KidsWishlist.Drawing
{
    public class Brush
    {
        public Vector3 Position { get; set; } = new Vector3(0);

        private Vector3 m_lastPosition = new Vector3(0);
        private GLCircle m_head;
        private GLQuad m_body;

        private float m_brushScale = 1.0f;

        public Brush(float size, GLProgram program, int screenWidth, int screenHeight)
        {
            m_head = new GLCircle(size / 2, program, screenWidth, screenHeight);
            // The quad starts one unit tall, so its Y scale in Draw equals the segment length in
            // pixels.
            m_body = new GLQuad(size, 1, false, true, program, screenWidth, screenHeight);
        }

        public void OnDown()
        {
            m_lastPosition = Position;
        }

        public void OnUp()
        {
        }

        public void Draw()
        {
            m_head.Position = Position;
            // The body is centred between the two points and stretched along its Y axis to their
            // distance.
            m_body.Position = (Position + m_lastPosition) / 2.0f;

            var delta = m_lastPosition - Position;
            var length = delta.Length;

            m_body.Scale = new Vector3(m_brushScale, length, 1);
            m_head.Scale = new Vector3(m_brushScale, m_brushScale, 1);

            delta.NormalizeFast();
            // Atan2 gives the segment's angle from the X axis, and adding pi/2 turns the quad's
            // long Y axis onto it; a move straight along X, delta (1,0), gives 0 + pi/2.
            m_body.Rotation = (float)Math.Atan2(delta.Y, delta.X) + (float)Math.PI * 0.5f;

            m_head.Draw();
            m_body.Draw();

            // The next Draw measures its segment from this point.
            m_lastPosition = Position;
        }

        public void SetScale(float newScale)
        {
            m_brushScale = newScale;
        }
    }
}
