/*
 * Wraps an OpenGL ES shader program made from one vertex shader and one fragment shader. The
 * constructor creates the program, compiles both shaders and attaches them, and throws
 * ArgumentException with the compile log on failure. Callers then bind attribute slots and call
 * Link, which checks link and validation status and frees the shader objects. Bind makes the
 * program current for uniform and draw calls.
 */
using System;

using Android.Opengl;

using OpenTK;
using OpenTK.Graphics.ES20;

using ShaderType = OpenTK.Graphics.ES20.ShaderType;

namespace Mirelor.KidsWishlist.Drawing
{
    public class GLProgram : IDisposable
    {
        /// <summary>
        /// GLShape looks attributes up by these names; a name the shaders lack gives location -1.
        /// </summary>
        public static string POSITION_ATTR = "in_Position";
        public static string UV_ATTR = "in_UV";

        private int m_program;
        private int m_vertShader;
        private int m_fragShader;

        public GLProgram(string vertSource, string fragSource)
        {
            m_program = GL.CreateProgram();

            if (!CompileShader(ref m_vertShader, ShaderType.VertexShader, vertSource))
            {
                throw new ArgumentException("Failed to complie vertex shader. " + GetVertexShaderLog());
            }
            if (!CompileShader(ref m_fragShader, ShaderType.FragmentShader, fragSource))
            {
                throw new ArgumentException("Failed to complie fragment shader. " + GetFragmentShaderLog());
            }

            GL.AttachShader(m_program, m_vertShader);
            GL.AttachShader(m_program, m_fragShader);

            GLAssert.Ok();
        }

        public void Dispose()
        {
            GL.DeleteProgram(m_program);
            m_program = 0;
        }

        private bool CompileShader(ref int shader, ShaderType type, string source)
        {
            shader = GL.CreateShader(type);
            GL.ShaderSource(shader, 1, new[] { source }, new int[] { source.Length });
            GLAssert.Ok();

            GL.CompileShader(shader);

            int status = 0;
            GL.GetShader(shader, ShaderParameter.CompileStatus, out status);
            GLAssert.Ok();
            // GL reports success as 1; any other value counts as a compile failure.
            return status == 1;
        }

        public void BindAttribute(string attr, int index)
        {
            // Takes effect only at the next Link, so call it before Link.
            GL.BindAttribLocation(m_program, index, attr);
        }

        public int GetAttributeIndex(string attr)
        {
            return GL.GetAttribLocation(m_program, attr);
        }

        public int GetUniformIndex(string uniformName)
        {
            return GL.GetUniformLocation(m_program, uniformName);
        }

        public void Link()
        {
            GL.LinkProgram(m_program);
            // Each check throws InvalidProgramException with the program log when its status is 0,
            // so a failed link stops before validation runs.
            CheckProgram(ProgramParameter.LinkStatus);
            GL.ValidateProgram(m_program);
            CheckProgram(ProgramParameter.ValidateStatus);
            GLAssert.Ok();

            // Deleting attached shaders after linking leaves the linked program usable; the
            // handles are then reset to 0.
            GL.DeleteShader(m_vertShader);
            GL.DeleteShader(m_fragShader);

            m_vertShader = 0;
            m_fragShader = 0;
        }

        private void CheckProgram(ProgramParameter param)
        {
            int parameter = 0;
            GL.GetProgram(m_program, param, out parameter);

            if (parameter == 0)
            {
                throw new InvalidProgramException(GetProgramLog());
            }
        }

        public void Bind()
        {
            GL.UseProgram(m_program);
        }

        public string GetVertexShaderLog()
        {
            return GL.GetShaderInfoLog(m_vertShader);
        }

        public string GetFragmentShaderLog()
        {
            return GL.GetShaderInfoLog(m_fragShader);
        }

        public string GetProgramLog()
        {
            return GL.GetProgramInfoLog(m_program);
        }
    }
}
