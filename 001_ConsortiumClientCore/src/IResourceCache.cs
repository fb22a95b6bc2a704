using System.Threading.Tasks;
using System.Threading;

namespace Consortium.Client.Core
{
    /// <summary>
    /// Interface for the resource cache. Interactions to it are asynchronous, as downloading files
    /// may be required if they do not currently exist in the cache.  Do not use convert the Task&lt;string&gt;
    /// GetPath or Task&lt;byte[]&gt; GetBytes calls into synchronous calls - let them be fully asynchronous,
    /// or you will invite deadlock...
    /// </summary>
    public interface IResourceCache
    {
        /// <summary>
        /// Registers a resource scheme with a path/URL where the resources should be retrieved from 
        /// </summary>
        void RegisterScheme(string scheme, string root);

        /// <summary>
        /// Removes all files that have been stored in the cache
        /// </summary>
        void PurgeAll();

        /// <summary>
        /// Removes the file specified from the file cache, if it exists
        /// </summary>
        /// <param name="address">The unique address of the file within the cache</param>
        /// <param name="ext">Override the extension on the file - defaults to .dat</param>
        bool Purge(string address, string ext = ".dat");

        /// <summary>
        /// Determines if the file exists locally in the cache with the given address
        /// </summary>
        /// <param name="address">The unique address of the file within the cache</param>
        /// <param name="path">The path within the cache to the file</param>
        /// <param name="ext">Override the extension on the file - defaults to .dat</param>
        bool Exists(string address, out string path, string ext = ".dat");

        /// <summary>
        /// Gets the file path. If the file is not in the cache already, it is first downloaded
        /// from the remote site and placed in the cache before the path is returned
        /// </summary>
        /// <param name="address">The unique resource ID for the file to retrieve within the cache</param>
        /// <param name="cancelToken">Cancelation token to handle the case when a download needs to occur.</param>
        /// <param name="ext">An optional extension for the file - by default .dat is used</param>
        /// <returns>The path on disk to the file asynchronously - or null if the file cannot be found</returns>
        Task<string> GetPath(string address, CancellationToken cancelToken, string ext = ".dat");

        /// <summary>
        /// Reads the bytes of a file. If the file is not in the cache already, it is first downloaded
        /// from the remote site and placed in the cache before the path is returned.
        /// </summary>
        /// <param name="address">The unique resource ID for the file to retrieve within the cache</param>
        /// <param name="cancelToken">Cancelation token to handle the case when a download needs to occur.</param>
        /// <param name="ext">An optional extension for the file - by default .dat is used</param>
        /// <returns>The byte content of the file asynchronously - or null if the file cannot be found</returns>
        Task<byte[]> GetBytes(string address, CancellationToken cancelToken, string ext = ".dat");

        /// <summary>
        /// Stores a file (as raw binary data) in the cache locally using the provided address. If the
        /// file already exists, it is overwritted with the contents of this call as a write-mutex.
        /// </summary>
        /// <param name="address">The unique resource ID to place the file location</param>
        /// <param name="data">Data.</param>
        /// <param name="ext">An optional extension for the file - by default .dat is used</param>
        void Put (string address, byte[] data, string ext = ".dat");
    }
}
