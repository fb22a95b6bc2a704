using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using Consortium.Client.Core.Services;
using Consortium.Client.Core.Utility;

namespace Consortium.Client.Core
{
    /// <summary>
    /// The FileService allows seamless access to a number of different file handling schemes
    /// It does this by permitting multiple file schemes to be registered with the service
    /// each file scheme defines a particular mechanism for file access for example encrypted files
    /// or local files. Each file scheme provides a prefix such that it can be identified and filtered
    /// </summary>
    [ConsortiumService]
    public class FileService : IFileService
    {
        Dictionary<string, IFileScheme> m_schemes;
        Dictionary<string, IFileScheme> m_fallback;

        private ILogger m_logger;

        public bool LogWarnings { get; set; }

        protected ILogger Logger
        {
            get
            {
                if (m_logger == null)
                    m_logger = TinyIoC.TinyIoCContainer.Current.Resolve<ILogger>();
                return m_logger;
            }
        }

        public FileService(ILogger logger)
        {
            m_schemes = new Dictionary<string, IFileScheme>();
            m_fallback = new Dictionary<string, IFileScheme>();
            LogWarnings = false;
            m_logger = logger;
        }

        /// <summary>
        /// Removes a scheme matching the supplied scheme from the service
        /// </summary>
        /// <param name="scheme"></param>
        public void UnregisterScheme(string scheme)
        {
            IFileScheme fs;
            if (m_schemes.TryGetValue(scheme, out fs) && fs != null)
            {
                fs.Destroy();
                m_schemes.Remove(scheme);
            }
        }

        /// <summary>
        /// Registered a scheme to a prefix such that any file requests with that prefix will be linked
        /// to that scheme
        /// </summary>
        /// <param name="scheme"></param>
        /// <param name="fs"></param>
        public void RegisterScheme(string scheme, IFileScheme fs)
        {
            m_schemes[scheme] = fs;
        }

        /// <summary>
        /// Registers a scheme as a fallback only, ie if a file is not found in any registered schemes
        /// then it is looked for in the fallback schemes
        /// </summary>
        /// <param name="scheme"></param>
        /// <param name="fs"></param>
        public void RegisterFallback(string scheme, IFileScheme fs)
        {
            m_fallback[scheme] = fs;
        }

        struct Components
        {
            public string SchemeName;
            public IFileScheme Scheme;
            public string Path;
        }

        /// <summary>
        /// Gets the scheme and path components from a string path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private Components GetPathComponents(string path)
        {
            int pos = path.IndexOf("://");
            if (pos < 0)
                throw new InvalidDataException("Path does not contain URI scheme seperator (://)");

            string scheme = path.Substring(0, pos);
            IFileScheme fs = null;

            if (!m_schemes.TryGetValue(scheme, out fs))
                throw new FileNotFoundException("Path scheme not found: " + path);

            return new Components()
            {
                SchemeName = scheme,
                Scheme = fs,
                Path = path.Substring(pos+3)
            };
        }

        /// <summary>
        /// Reads the bytes at the supplied path or returns null if not found
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public virtual byte[] ReadBytes(string path)
        {
            Components cmp = GetPathComponents(path);
            try
            {
                return cmp.Scheme.ReadBytes(cmp.Path);
            }
            catch (FileNotFoundException)
            {
                try
                {
                    return m_fallback[cmp.SchemeName].ReadBytes(cmp.Path);
                }
                catch
                {
                    if (LogWarnings)
                        Logger.Warn("File {0}, could not be found", cmp.Path);
                }
                return null;
            }
        }

        /// <summary>
        /// Reads the text at the supplied path or returns null if not found
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public virtual string ReadText(string path)
        {
            Components cmp = GetPathComponents(path);
            try
            {
                return cmp.Scheme.ReadText(cmp.Path);
            }
            catch (FileNotFoundException)
            {
                try
                {
                    return m_fallback[cmp.SchemeName].ReadText(cmp.Path);
                }
                catch
                {
                    if (LogWarnings)
                        Logger.Warn("File {0}, could not be found", cmp.Path);
                }
                return null;
            }
        }

        /// <summary>
        /// Opens a streaming object from the supplied path or returns null if not found
        /// REMINDER TO CALLER TO DO A CLOSE ASAP IF SUCCESSFUL
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public virtual Stream Open(string path)
        {
            Components cmp = GetPathComponents(path);
            try
            {
                return cmp.Scheme.Open(cmp.Path);
            }
            catch (Exception)
            {
                try
                {
                    return m_fallback[cmp.SchemeName].Open(cmp.Path);
                }
                catch
                {
                    if (LogWarnings)
                        Logger.Warn("File {0}, could not be found", cmp.Path);
                }
                return null;
            }
        }

        /// <summary>
        /// Writes an array of bytes to the supplied path
        /// </summary>
        /// <param name="path"></param>
        /// <param name="bytes"></param>
        public virtual void WriteBytes(string path, byte[] bytes)
        {
            Components cmp = GetPathComponents(path);
            cmp.Scheme.WriteBytes(cmp.Path, bytes);
        }

        /// <summary>
        /// Writes a string of text to the supplied path
        /// </summary>
        /// <param name="path"></param>
        /// <param name="text"></param>
        public virtual void WriteText(string path, string text)
        {
            Components cmp = GetPathComponents(path);
            cmp.Scheme.WriteText(cmp.Path, text);
        }

        /// <summary>
        /// Appends a string of text to the file at the supplied path
        /// </summary>
        /// <param name="path"></param>
        /// <param name="text"></param>
        public virtual void AppendText(string path, string text)
        {
            Components cmp = GetPathComponents(path);
            cmp.Scheme.AppendText(cmp.Path, text);
        }

        /// <summary>
        /// Reads an object from a JSON string
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <returns></returns>
        public virtual T ReadJSON<T>(string path) where T : class, new()
        {
            string str = ReadText(path);
            if (str == null)
                return default(T);
            return JsonConvert.DeserializeObject<T>(str);
        }

        /// <summary>
        /// Writes an object as a JSON string
        /// </summary>
        /// <param name="path"></param>
        /// <param name="obj"></param>
        public virtual void WriteJSON(string path, object obj)
        {
            WriteText(path, JsonConvert.SerializeObject(obj));
        }

        /// <summary>
        /// Deletes an item at the specified path
        /// </summary>
        /// <param name="path"></param>
        public virtual bool Delete(string path)
        {
            bool deleted = false;
            Components cmp = GetPathComponents(path);
            try
            {
                cmp.Scheme.Delete(cmp.Path);
                deleted = true;
            }
            catch (FileNotFoundException)
            {
            }

            try
            {
                IFileScheme fs;
                if (m_fallback.TryGetValue(cmp.SchemeName, out fs))
                {
                    fs.Delete(cmp.Path);
                    deleted = true;
                }
            }
            catch (FileNotFoundException)
            {
            }
            return deleted;
        }

        /// <summary>
        /// Copies the item at the source path to the destination path, through the bytes when
        /// the two paths are in different schemes
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        public virtual bool Copy(string source, string dest)
        {
            Components src = GetPathComponents(source);
            Components dst = GetPathComponents(dest);
            try
            {
                if (src.Scheme == dst.Scheme)
                    src.Scheme.Copy(src.Path, dst.Path);
                else
                    dst.Scheme.WriteBytes(dst.Path, src.Scheme.ReadBytes(src.Path));
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Failed to copy {0} to {1}: {2}", source, dest, e.Message);
                return false;
            }
        }

        /// <summary>
        /// Moves the item at the source path to the destination path, through the bytes when
        /// the two paths are in different schemes
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        public virtual bool Move(string source, string dest)
        {
            Components src = GetPathComponents(source);
            Components dst = GetPathComponents(dest);
            try
            {
                if (src.Scheme == dst.Scheme)
                {
                    src.Scheme.Move(src.Path, dst.Path);
                }
                else
                {
                    dst.Scheme.WriteBytes(dst.Path, src.Scheme.ReadBytes(src.Path));
                    src.Scheme.Delete(src.Path);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Failed to move {0} to {1}: {2}", source, dest, e.Message);
                return false;
            }
        }

        /// <summary>
        /// Makes a directory at the specified path
        /// </summary>
        /// <param name="path"></param>
        public virtual bool MkDir(string path)
        {
            Components cmp = GetPathComponents(path);
            try
            {
                cmp.Scheme.MkDir(cmp.Path);
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Failed to create directory: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Removes a directory from the supplied path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public virtual bool RmDir(string path)
        {
            bool deleted = false;
            Components cmp = GetPathComponents(path);
            try
            {
                cmp.Scheme.RmDir(cmp.Path);
                deleted = true;
            }
            catch (FileNotFoundException)
            {
            }

            try
            {
                IFileScheme fs;
                if (m_fallback.TryGetValue(cmp.SchemeName, out fs))
                {
                    fs.RmDir(cmp.Path);
                    deleted = true;
                }
            }
            catch (FileNotFoundException)
            {
            }
            return deleted;
        }

        /// <summary>
        /// Gets the file-system path for the specified URI
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public virtual string SystemPath(string path)
        {
            Components cmp = GetPathComponents(path);
            return cmp.Scheme.SystemPath(cmp.Path);
        }

        /// <summary>
        /// Checks whether the supplied URI contains a file
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public virtual bool Exists(string path)
        {
            try
            {
                Components cmp = GetPathComponents(path);
                return cmp.Scheme.Exists(cmp.Path);
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the date and time when this file was last modified or minvalue if
        /// the file does not exist or was not updated.
        /// </summary>
        /// <param name="path"></param>
        public virtual DateTime LastUpdated(string path)
        {
            Components cmp = GetPathComponents(path);
            try
            {
                return cmp.Scheme.LastUpdated(cmp.Path);
            }
            catch (FileNotFoundException)
            {
                try
                {
                    return m_fallback[cmp.SchemeName].LastUpdated(cmp.Path);
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Gets all the files at the specifed URI
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public virtual string[] Files(string path)
        {
            Components cmp = GetPathComponents(path);
            try
            {
                return cmp.Scheme.Files(cmp.Path).Select(x => String.Format("{0}://{1}", cmp.SchemeName, x)).ToArray();
            }
            catch (FileNotFoundException)
            {
            }

            try
            {
                IFileScheme fs;
                if (m_fallback.TryGetValue(cmp.SchemeName, out fs))
                    return fs.Files(cmp.Path).Select(x => String.Format("{0}://{1}", cmp.SchemeName, x)).ToArray();
            }
            catch (FileNotFoundException)
            {
            }
            return null;
        }

        /// <summary>
        /// Gets all the directories from the supplied path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public virtual string[] Directories(string path)
        {
            Components cmp = GetPathComponents(path);
            try
            {
                return cmp.Scheme.Directories(cmp.Path).Select(x => String.Format("{0}://{1}", cmp.SchemeName, x)).ToArray();
            }
            catch (FileNotFoundException)
            {
            }

            try
            {
                IFileScheme fs;
                if (m_fallback.TryGetValue(cmp.SchemeName, out fs))
                    return fs.Directories(cmp.Path).Select(x => String.Format("{0}://{1}", cmp.SchemeName, x)).ToArray();
            }
            catch (FileNotFoundException)
            {
            }
            return null;
        }
    }
}
