/*
 * Draws colored brush stamps with a one-color shader and saves or restores the surface as raw RGBA
 * pixels in a file. OnSurfaceCreated builds the shader program, and OnSurfaceChanged then makes
 * the brush from it and loads any saved pixels. BrushPosition, OnDown and Draw need that brush, so
 * they must come after both calls. Draw acts by a mode field, which RefreshRestoreData sets to
 * restore and OnDown sets to brush. The constructor's callback runs before the GL work in both
 * save and restore.
 */
using System;
using System.Text;

using Android.Opengl;
using Android.Util;

using Consortium.Client.Core;
using OpenTK;
using OpenTK.Graphics.ES20;

using TinyIoC;

using Color4 = OpenTK.Graphics.Color4;
using PixelFormat = OpenTK.Graphics.ES20.PixelFormat;

namespace Mirelor.KidsWishlist.Drawing
{
    public class DrawingController : IDisposable
    {
        private event Action MakeCurrent;

        public DrawingController(Action makeCurrent)
        {
            MakeCurrent += makeCurrent;
        }

        private enum DrawingMode
        {
            Brush,
            Restore,
            Dont
        }

        private const string VERT_SHADER =
            "attribute vec4 in_Position;" +
            "uniform mat4 _Matrix;" +
            "void main()" +
            "{" +
            "    gl_Position = _Matrix * in_Position;" +
            "}";

        private const string FRAG_SHADER =
           "uniform mediump vec4 _Color;" +
           "void main()" +
           "{" +
           "   gl_FragColor = _Color;" +
           "}";

        private GLProgram m_program;
        private Brush m_brush;
        private int m_colorUniform;
        private float m_brushSize = 20;

        private GLBlit m_blit;

        /// <summary>
        /// Starts as Dont, so Draw does nothing until a restore or a touch. Restore stays set, so
        /// every Draw clears and blits again until OnDown.
        /// </summary>
        private DrawingMode m_drawingMode = DrawingMode.Dont;

        public Vector3 BrushPosition
        {
            get
            {
                return m_brush.Position;
            }
            set
            {
                m_brush.Position = value;
            }
        }

        public void OnSurfaceCreated()
        {
            // Guarded so that a repeated call keeps the existing program.
            if (m_program == null)
            {
                m_program = new GLProgram(VERT_SHADER, FRAG_SHADER);
                // Must come before Link, because attribute bindings take effect at link time.
                m_program.BindAttribute(GLProgram.POSITION_ATTR, 0);
                m_program.Link();

                m_colorUniform = m_program.GetUniformIndex("_Color");

                Clear();
            }
        }

        public void OnSurfaceChanged(int width, int height, string savePath)
        {
            // Rebuilt on every size change so the brush uses the new screen size; it needs
            // m_program from OnSurfaceCreated.
            m_brush = new Brush(m_brushSize, m_program, width, height);

            RefreshRestoreData(savePath);
        }

        public void Dispose()
        {
            if (m_program == null)
            {
                return;
            }

            m_program.Dispose();
            m_program = null;
        }

        public void Clear()
        {
            GL.ClearColor(0, 0, 0, 0);
            GL.ClearDepth(1);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
        }

        public void Draw(Color4 brushColor)
        {

            switch (m_drawingMode)
            {
                case DrawingMode.Brush:
                    DrawBrush(brushColor);
                    break;
                case DrawingMode.Restore:
                    DrawRestore();
                    break;
                default:
                    break;
            }
        }

        private void DrawBrush(Color4 color)
        {
            // A color with zero alpha is stamped at scale 2; any other color at scale 1.
            if (color.A == 0)
            {
                m_brush.SetScale(2);
            }
            else
            {
                m_brush.SetScale(1);
            }

            m_program.Bind();

            GL.Uniform4(m_colorUniform, color);
            m_brush.Draw();
        }

        private void DrawRestore()
        {
            // Clears even when there is no blit, so a missing or unreadable save shows a
            // transparent surface.
            Clear();

            if (m_blit == null)
            {
                return;
            }

            m_blit.Blit();
        }

        public void OnDown()
        {
            m_drawingMode = DrawingMode.Brush;

            m_brush.OnDown();
        }

        public void RefreshRestoreData(string savePath)
        {
            try
            {
                var fileService = TinyIoCContainer.Current.Resolve<FileService>();
                var data = fileService.ReadBytes(savePath + ".bytes");

                // Layout is width and height as Int16 in bytes 0 to 3, then RGBA pixels; a 2×2
                // save is 4 + 16 = 20 bytes. If the file is under four bytes, BitConverter throws
                // an ArgumentException, which is logged below.
                if (data != null)
                {
                    MakeCurrent();
                    int width = BitConverter.ToInt16(data, 0);
                    int height = BitConverter.ToInt16(data, 2);
                    var pixels = new byte[data.Length - 4];
                    Array.Copy(data, 4, pixels, 0, pixels.Length);
                    if (m_blit == null)
                    {
                        m_blit = new GLBlit(pixels, width, height);
                    }
                    else
                    {
                        m_blit.Update(pixels, width, height);
                    }
                }
            }
            catch (ArgumentException ex)
            {
                Console.WriteLine("Failed to update restore data. " + ex);
            }
            catch (GLException ex)
            {
                Console.WriteLine("Failed to update restore data. " + ex);
            }

            // Set even when loading failed or no file exists, so Draw then shows whatever m_blit
            // already holds.
            m_drawingMode = DrawingMode.Restore;
        }

        public void SaveSurface(int width, int height, string path)
        {
            MakeCurrent();

            byte[] pixels = new byte[width * height * 4];
            GL.ReadPixels(0, 0, width, height, PixelFormat.Rgba, PixelType.UnsignedByte, pixels);
            byte[] data = new byte[pixels.Length + 4];
            // Only the low two bytes of each size are written, so sizes must fit in Int16 (at most
            // 32767) to read back the same. Both sides use BitConverter's machine byte order.
            Array.Copy(BitConverter.GetBytes(width), data, 2);
            Array.Copy(BitConverter.GetBytes(height), 0, data, 2, 2);
            Array.Copy(pixels, 0, data, 4, pixels.Length);

            var fileService = TinyIoCContainer.Current.Resolve<FileService>();
            fileService.WriteBytes(path + ".bytes", data);
        }
    }
}
