using System;
using System.Threading.Tasks;

namespace Siesta
{
    /// <summary>
    /// Transport that sends a request and returns its reply
    /// </summary>
    public interface ISiestaSend : IDisposable
    {
        /// <summary>
        /// Send timeout
        /// </summary>
        int TimeoutMs { get; set; }
        /// <summary>
        /// Chunk size for downloading to file
        /// </summary>
        int DownloadChunkSize { get; set; }
        /// <summary>
        /// Download the body of a GET to a file; the reply's Object is the path
        /// </summary>
        Task<RestReply<string>> DownloadFile(RestRequest request, string path, Action<long, long> progressCallback);
        /// <summary>
        /// Send request, filling the reply's code, message, headers and content
        /// </summary>
        Task<RestReply<T>> Send<T>(RestRequest request) where T : class;
        /// <summary>
        /// Trust SSL certificates that are not signed
        /// </summary>
        void SetTrustUnsignedSSL(bool trust);
    }

    /// <summary>
    /// Turns objects into bodies and bodies into objects for its content types
    /// </summary>
    public interface ISiestaSerializer
    {
        /// <summary>
        /// Content types handled, separated by ';'
        /// </summary>
        string ContentType { get; }
        /// <summary>
        /// Object to body
        /// </summary>
        string Serialize(object obj);
        /// <summary>
        /// Body to object
        /// </summary>
        T Deserialize<T>(string body) where T : class;
    }

    /// <summary>
    /// Builds the route of a request object
    /// </summary>
    public interface ISiestaRouter
    {
        /// <summary>
        /// Route for the request and method, or null when this router has none
        /// </summary>
        string GetRoute(object request, RestMethod method);
    }

    /// <summary>
    /// File access of the platform
    /// </summary>
    public interface ISiestaFiles
    {
        /// <summary>
        /// Folder for the app's own files
        /// </summary>
        string DocumentsPath { get; }
        bool Exists(string path);
        string ReadText(string path);
        bool WriteText(string path, string text);
    }
}
