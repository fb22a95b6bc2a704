/*
 * Exception that carries an OpenGL ES error code; its Message is that code's enum name.
 */
using System;
using OpenTK.Graphics.ES20;

namespace Mirelor.KidsWishlist.Drawing
{
    public class GLException : Exception
    {
        private ErrorCode m_error;

        public GLException(ErrorCode error)
        {
            m_error = error;
        }

        public override string Message
        {
            get
            {
                return m_error.ToString();
            }
        }
    }
}
