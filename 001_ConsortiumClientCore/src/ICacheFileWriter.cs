/*
 * Reads and writes Siesta cache objects at file paths, exposing a file suffix.
 */
namespace Consortium.Client.Core
{
    using Siesta;
    
    public interface ICacheFileWriter
    {
        string FileSuffix { get; }
        CacheObject Read<T>(string path) where T : class;
        void Write(string path, CacheObject obj);
    }
}
