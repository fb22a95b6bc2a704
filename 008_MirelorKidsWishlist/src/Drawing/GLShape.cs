/*
 * Base class for flat meshes: subclasses fill it with xyz vertex floats and, optionally, UV
 * floats. Draw feeds these to the program's attributes and sets the transform uniform. The caller
 * must bind the program first.
 */
using OpenTK;
using OpenTK.Graphics.ES20;

namespace Mirelor.KidsWishlist.Drawing
{
    public class GLShape
    {
        public Vector3 Position { get; set; } = new Vector3(0, 0, 0);

        public Vector3 Scale { get; set; } = new Vector3(1, 1, 1);

        public float Rotation { get; set; }

        protected float[] Vertices { get; set; }

        protected float[] UVs { get; set; }

        private GLProgram m_program;
        private int m_positionAttribute;
        private int m_uvAttribute;
        private int m_matrixUniform;
        private Matrix4 m_screenMat = Matrix4.Identity;

        public GLShape(GLProgram program, int screenWidth, int screenHeight)
        {
            m_program = program;
            m_positionAttribute = m_program.GetAttributeIndex(GLProgram.POSITION_ATTR);
            m_uvAttribute = m_program.GetAttributeIndex(GLProgram.UV_ATTR);
            m_matrixUniform = program.GetUniformIndex("_Matrix");

            // Divides pixel coordinates by the screen size: on a 1000×500 screen, x 1000 maps to 1
            // and y 250 maps to 0.5.
            m_screenMat = Matrix4.Scale(1.0f / screenWidth, 1.0f / screenHeight, 1);
        }

        public virtual void Draw()
        {
            GL.VertexAttribPointer(m_positionAttribute, 3, VertexAttribPointerType.Float, false, 0, Vertices);
            GL.EnableVertexAttribArray(m_positionAttribute);

            if (UVs != null)
            {
                GL.VertexAttribPointer(m_uvAttribute, 2, VertexAttribPointerType.Float, false, 0, UVs);
                GL.EnableVertexAttribArray(m_uvAttribute);
            }

            // In OpenTK's row-vector order, scale applies first, then rotation in radians about Z,
            // then translation, then the screen scaling.
            Matrix4 matrix = Matrix4.Scale(Scale) * Matrix4.CreateFromAxisAngle(Vector3.UnitZ, Rotation) * Matrix4.CreateTranslation(Position) * m_screenMat;
            GL.UniformMatrix4(m_matrixUniform, false, ref matrix);

            // Each vertex is three floats, so a 297-float circle draws 99 vertices.
            GL.DrawArrays(BeginMode.Triangles, 0, Vertices.Length / 3);
        }
    }
}
