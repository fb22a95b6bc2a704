using System;
using System.Threading;
using System.Threading.Tasks;

namespace Siesta
{
    /// <summary>
    /// The request API the app's view models call: typed GETs and cacheable URI requests
    /// </summary>
    public partial class SiestaClient
    {
        /// <summary>
        /// Store for the replies of requests made with CacheFor
        /// </summary>
        public ISiestaCache Cache { get; set; }

        /// <summary>
        /// GET a routed request object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>The reply and its body as T</returns>
        public async Task<SiestaResponse<T>> GetAsync<T>(object request, CancellationToken ct) where T : class
        {
            return new SiestaResponse<T>(await Get<T>(request, ct).ConfigureAwait(false));
        }

        /// <summary>
        /// Request for a URI: absolute, relative to BaseUri, or NAME://path where NAME is this client's name
        /// </summary>
        /// <param name="uri">URI</param>
        /// <returns>Request to configure and send</returns>
        public SiestaRequest CreateRequest(string uri)
        {
            return new SiestaRequest(this, uri);
        }
    }
}
