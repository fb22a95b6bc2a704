/*
 * Answers requests from files instead of a network. Send maps the request's method and URL path to
 * a file under DocumentsPath/Stubs. It returns that file's text as a 200 reply, or a 404 reply
 * when the file is missing. DownloadFile sends the same way and writes the text to the target
 * path. The host and the query string play no part in choosing the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Siesta
{
    /// <summary>
    /// Transport that answers from files instead of a server: a request for
    /// METHOD http://host/a/b is answered with the text of DocumentsPath/Stubs/METHOD/a/b
    /// (404 when there is no such file)
    /// </summary>
    public class StubClient : ISiestaSend
    {
        private ISiestaFiles m_files;

        public StubClient(ISiestaFiles files)
        {
            m_files = files;
            TimeoutMs = 30000;
            DownloadChunkSize = 1000 * 1000;
        }

        public int TimeoutMs { get; set; }

        public int DownloadChunkSize { get; set; }

        /// <summary>
        /// Path of the file that answers a request
        /// </summary>
        public string GetStubPath(RestRequest request)
        {
            string local = Uri.UnescapeDataString(new Uri(request.Route).AbsolutePath).Trim('/').Replace('/', Path.DirectorySeparatorChar);
            return Path.Combine(m_files.DocumentsPath, "Stubs", request.Method.ToString(), local);
        }

        public virtual Task<RestReply<T>> Send<T>(RestRequest request) where T : class
        {
            // A canceled token throws here rather than returning a canceled reply;
            // SiestaClient.Send turns that exception into one.
            request.CancelToken.ThrowIfCancellationRequested();

            string path = GetStubPath(request);
            if (!m_files.Exists(path))
            {
                return Task.FromResult(new RestReply<T> { Code = 404, Message = "Not Found", Headers = new Dictionary<string, string>() });
            }

            // No Content-Type header is set, so SiestaClient picks the serializer from the
            // request's Accept header, else its default one.
            return Task.FromResult(new RestReply<T>
            {
                Code = 200,
                Message = "OK",
                Content = Encoding.UTF8.GetBytes(m_files.ReadText(path)),
                Headers = new Dictionary<string, string>()
            });
        }

        public async Task<RestReply<string>> DownloadFile(RestRequest request, string path, Action<long, long> progressCallback)
        {
            RestReply<string> reply = await Send<string>(request).ConfigureAwait(false);
            if (reply.Success)
            {
                // Progress is reported once, at the end, with both arguments equal to the byte
                // count; Object becomes the path written.
                m_files.WriteText(path, Encoding.UTF8.GetString(reply.Content));
                if (progressCallback != null) progressCallback(reply.Content.Length, reply.Content.Length);
                reply.Object = path;
            }
            return reply;
        }

        public void SetTrustUnsignedSSL(bool trust)
        {
        }

        public void Dispose()
        {
        }
    }
}
