/*
 * Turns a pending OpenGL ES error into an exception: Ok reads the GL error code and throws a
 * GLException for anything other than NoError.
 */
using OpenTK.Graphics.ES20;


namespace Mirelor.KidsWishlist.Drawing
{
    public class GLAssert
    {
        public GLAssert()
        {
        }

        public static void Ok()
        {
            var error = GL.GetErrorCode();
            if (error != ErrorCode.NoError)
            {
                throw new GLException(error);
            }
        }
    }
}
