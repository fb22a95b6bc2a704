/*
 * Owns one OpenGL ES 2D texture filled from raw RGBA bytes. Load creates it with clamped edges and
 * records in IsValid whether GL reported an error. Update uploads new pixels into the same
 * texture, and Bind puts it on unit 0 for a sampler uniform.
 */
using System;

using OpenTK.Graphics.ES20;

namespace Mirelor.KidsWishlist.Drawing
{
    public class GLTexture : IDisposable
    {
        public GLTexture(byte[] image, int width, int height)
        {
            Load(image, width, height);
        }

        public bool IsValid { get; private set; }

        private int m_id;

        private void Load(byte[] image, int width, int height)
        {
            // Frees any earlier texture before making a new one; when called from the constructor,
            // m_id is still 0, so nothing is deleted.
            if (m_id != 0)
            {
                GL.BindTexture(TextureTarget.Texture2D, 0);
                GL.DeleteTexture(m_id);
            }

            m_id = GL.GenTexture();
            GL.ActiveTexture(TextureUnit.Texture0);
            GL.BindTexture(TextureTarget.Texture2D, m_id);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, 9729);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, 9729);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (float)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (float)TextureWrapMode.ClampToEdge);

            // image must hold width*height*4 bytes, one byte per channel.
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, width, height, 0, PixelFormat.Rgba, PixelType.UnsignedByte, image);

            Validate();
        }

        public void Update(byte[] image, int width, int height)
        {
            GL.BindTexture(TextureTarget.Texture2D, m_id);
            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, width, height, 0, PixelFormat.Rgba, PixelType.UnsignedByte, image);
            // Errors here go to GLAssert.Ok and are not recorded in IsValid.
            GLAssert.Ok();
        }

        private void Validate()
        {
            try
            {
                GLAssert.Ok();
                IsValid = true;
            }
            catch (GLException)
            {
                IsValid = false;
            }
        }

        public void Bind(int index)
        {
            // Always uses unit 0, so the sampler uniform at location index is set to 0; the
            // matching program must be current.
            GL.ActiveTexture(TextureUnit.Texture0);
            GL.BindTexture(TextureTarget.Texture2D, m_id);
            GL.Uniform1(index, 0);
        }

        public void Dispose()
        {
            GL.DeleteTexture(m_id);
        }
    }
}
