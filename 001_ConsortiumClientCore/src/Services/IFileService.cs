using System;
using System.IO;

namespace Consortium.Client.Core.Services
{
    /// <summary>
    /// Abstracts paths and adds a basic OO-wrapper around file/directory operations.
    /// </summary>
    public interface IFileService
    {
        /// <summary>
        /// Unregister the specified scheme.
        /// </summary>
        /// <param name="scheme">Scheme.</param>
        void UnregisterScheme(string scheme);

        /// <summary>
        /// Register a file scheme.
        /// </summary>
        /// <param name="scheme">Scheme.</param>
        void RegisterScheme(string scheme, IFileScheme fs);

        /// <summary>
        /// Register a file scheme for which to fallback when a PathNotFound path requested.  This way 
        /// remote resources can be downloaded and cached locally responding like a local path request transparently
        /// </summary>
        /// <param name="scheme">Scheme.</param>
        void RegisterFallback(string scheme, IFileScheme fs);

        /// <summary>
        /// Reads the bytes a file.
        /// </summary>
        /// <returns>The bytes.</returns>
        /// <param name="path">Path.</param>
        byte[] ReadBytes(string path);

        /// <summary>
        /// Reads the text of a file.
        /// </summary>
        /// <returns>The text.</returns>
        /// <param name="path">Path.</param>
        string ReadText(string path);

        /// <summary>
        /// Open a stream to the specified path.
        /// </summary>
        /// <param name="path">Path.</param>
        Stream Open(string path);

        /// <summary>
        /// Writes a number of bytes to a file.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="bytes">Bytes.</param>
        void WriteBytes(string path, byte[] bytes);

        /// <summary>
        /// Writes text to a file. Overwrites if it already exists.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="text">Text.</param>
        void WriteText(string path, string text);

        /// <summary>
        /// Appends text to a file.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="text">Text.</param>
        void AppendText(string path, string text);

        /// <summary>
        /// Read a JSON file as the specified type.
        /// </summary>
        /// <returns>The JS.</returns>
        /// <param name="path">Path.</param>
        /// <typeparam name="T">Type to read into.</typeparam>
        T ReadJSON<T>(string path) where T : class, new ();

        /// <summary>
        /// Writes a JSON string for the specified object to a path.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="obj">Object.</param>
        void WriteJSON(string path, object obj);

        /// <summary>
        /// Determines if a file or directory exists at a path.
        /// </summary>
        /// <returns>True if it exists, false otherwise.</returns>
        /// <param name="path">Path.</param>
        bool Exists(string path);

        /// <summary>
        /// Gets the last up time of a path.
        /// </summary>
        /// <returns>The updated.</returns>
        /// <param name="path">Path.</param>
        DateTime LastUpdated(string path);

        /// <summary>
        /// Deletes the file at a path.
        /// </summary>
        /// <returns>True if the file was successfully deleted, false otherwise.</returns>
        /// <param name="path">Path.</param>
        bool Delete(string path);

        /// <summary>
        /// Copy a file or directory and all it's children to a new path.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        /// <param name="source">Source.</param>
        /// <param name="dest">Destination.</param>
        bool Copy(string source, string dest);

        /// <summary>
        /// Move a file or directory and all it's children to a new path.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        /// <param name="source">Source.</param>
        /// <param name="dest">Destination.</param>
        bool Move (string source, string dest);

        /// <summary>
        /// Makes a new directory (recursively creates parents if necessary).
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        /// <param name="path">Path.</param>
        bool MkDir(string path);

        /// <summary>
        /// Removes a directory.
        /// </summary>
        /// <returns>True if successful, false otherwise.</returns>
        /// <param name="path">Path.</param>
        bool RmDir(string path);

        /// <summary>
        /// Get's the undlerying operating system path for a path given the registered scheme.
        /// </summary>
        /// <returns>The system path.</returns>
        /// <param name="path">Path.</param>
        string SystemPath(string path);

        /// <summary>
        /// Gets the files at a given path.
        /// </summary>
        /// <returns>The files.</returns>
        /// <param name="path">Path.</param>
        string[] Files(string path);

        /// <summary>
        /// Gets the directories at a given path.
        /// </summary>
        /// <returns>The directories.</returns>
        /// <param name="path">Path.</param>
        string[] Directories(string path);
    }
}
