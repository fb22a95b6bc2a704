/*
 * Abstracts file access by path string: byte and text reads and writes, streams, copy, move,
 * delete, directory management, listings, existence checks and last-updated times, plus a
 * SystemPath mapping and a Destroy call.
 */
namespace Consortium.Client.Core
{
    using System;
    using System.IO;
    
    public interface IFileScheme
    {
        byte[] ReadBytes(string path);

        string ReadText(string path);

        Stream Open(string path);

        void WriteBytes(string path, byte[] bytes);

        void WriteText(string path, string text);

        void AppendText(string path, string text);

        void Delete(string path);

        void Copy(string source, string dest);
        
        void Move(string source, string dest);

        void MkDir(string path);

        void RmDir(string path);

        string SystemPath(string path);

        bool Exists(string path);

        DateTime LastUpdated(string path);

        string[] Files(string path);

        string[] Directories(string path);

        void Destroy();
    }
}
