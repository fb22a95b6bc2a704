/*
 * Draws a whole image across the screen with OpenGL ES. The constructor uploads the pixel bytes to
 * a texture, builds a shader program that passes positions and UVs straight through, and creates a
 * 2x2 quad. Blit binds the program and texture and draws the quad. Update replaces the texture's
 * pixels, and Dispose releases the program and the texture.
 */
using System;

namespace Mirelor.KidsWishlist.Drawing
{
    public class GLBlit : IDisposable
    {
        const string VERT_SHADER =
        @"attribute vec3 in_Position;attribute vec2 in_UV;varying vec2 _UV;void main(){    gl_Position = vec4(in_Position, 1.0);    _UV = in_UV;}";
        const string FRAG_SHADER =
        @"varying mediump vec2 _UV;uniform mediump sampler2D _DiffTex;void main(){   gl_FragColor = texture2D(_DiffTex, _UV);}";
        GLProgram m_program;
        GLTexture m_texture;
        GLQuad m_quad;

        protected int m_textureUniform;

        public GLBlit(byte[] image, int width, int height)
        {

            // create texture and program for this
            m_texture = new GLTexture(image, width, height);
            m_program = new GLProgram(VERT_SHADER, FRAG_SHADER);
            // Attribute locations must be bound before Link to take effect, so these calls precede
            // it.
            m_program.BindAttribute(GLProgram.POSITION_ATTR, 0);
            m_program.BindAttribute(GLProgram.UV_ATTR, 1);
            m_program.Link();

            GLAssert.Ok();

            // find uniform
            m_textureUniform = m_program.GetUniformIndex("_DiffTex");


            // create quad
            m_quad = new GLQuad(2, 2, true, true, m_program, 0, 0);

        }

        public void Blit()
        {
            // Nothing is drawn while the texture is not valid.
            if (m_texture.IsValid)
            {
                // bind program and texture
                m_program.Bind();
                m_texture.Bind(m_program.GetUniformIndex("_DiffTex"));

                // draw quad
                m_quad.Draw();
            }
        }

        public void Update(byte[] image, int width, int height)
        {
            m_texture.Update(image, width, height);
        }

        public void Dispose()
        {
            if (m_program != null)
                m_program.Dispose();
            m_program = null;
            if (m_texture != null)
                m_texture.Dispose();
            m_texture = null;
        }
    }
}
