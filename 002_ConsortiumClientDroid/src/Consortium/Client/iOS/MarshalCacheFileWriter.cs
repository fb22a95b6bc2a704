/*
 * Stores CacheObject instances as raw bytes produced by .NET interop marshaling, with FileService
 * doing the file I/O and ILogger receiving errors. Write marshals the object into unmanaged memory
 * and copies those bytes out to a file. Read reverses this by copying the file's bytes into
 * unmanaged memory and marshaling them back. Both methods swallow every exception after tracing
 * its message.
 */
using System;
using System.Runtime.InteropServices;
using Consortium.Client.Core;
using Consortium.Client.Core.Utility;

namespace Consortium.Client.iOS
{
    public class MarshalCacheFileWriter : ICacheFileWriter
    {
        public string FileSuffix { get { return "marcache"; } }

        readonly FileService m_fileService;
        readonly ILogger m_logger;

        public MarshalCacheFileWriter(FileService fileService, ILogger logger)
        {
            m_fileService = fileService;
            m_logger = logger;
        }

        #region ICacheFileWriter

        /// <summary>
        /// The type argument is not used, and the bytes are always marshaled as CacheObject. A
        /// missing file or any marshaling error yields null.
        /// </summary>
        public CacheObject Read<T>(string path) where T : class
        {
            try
            {
                byte[] bytes = m_fileService.ReadBytes(path);
                IntPtr ptr = Marshal.AllocHGlobal(bytes.Length);
                try
                {
                    Marshal.Copy(bytes, 0, ptr, bytes.Length);
                    object obj = Marshal.PtrToStructure(ptr, typeof(CacheObject));
                    return obj as CacheObject;
                }
                finally
                {
                    // The unmanaged buffer is freed even when PtrToStructure throws.
                    Marshal.FreeHGlobal(ptr);
                }
            }
            catch (Exception e)
            {
                m_logger.Trace(string.Format("Error reading marshal data {0}", e.Message));
                return null;
            }
        }

        public void Write(string path, CacheObject obj)
        {
            try
            {
                // The byte count comes from the marshaled layout of obj, so the written file is
                // exactly that long.
                int objsize = Marshal.SizeOf(obj);
                byte[] bytearray = new byte[objsize];
                IntPtr pnt = Marshal.AllocHGlobal(objsize);
                try
                {
                    Marshal.StructureToPtr(obj, pnt, true);
                    Marshal.Copy(pnt, bytearray, 0, objsize);
                }
                finally
                {
                    Marshal.FreeHGlobal(pnt);
                }
                // Runs only after marshaling succeeded, so a marshaling failure means this method
                // writes nothing to the path.
                m_fileService.WriteBytes(path, bytearray);
            }
            catch (Exception e)
            {
                m_logger.Trace(string.Format("Error writing marshal data {0}", e.Message));
            }
        }

        #endregion
    }
}
