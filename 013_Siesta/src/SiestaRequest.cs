using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Siesta
{
    /// <summary>
    /// How a request made with CacheFor uses the cache
    /// </summary>
    public enum CacheMode
    {
        /// <summary>
        /// The cached reply while it lasts (304 Not Modified), the network only when there is none (200 OK, then cached)
        /// </summary>
        CacheOrNetworkDeferred
    }

    /// <summary>
    /// Cache the app hands its clients (the app's CacheService implements it)
    /// </summary>
    public interface ISiestaCache
    {
        /// <summary>
        /// Object under the key, or null when absent or expired
        /// </summary>
        Task<T> Get<T>(string key) where T : class;
        /// <summary>
        /// Keep the object under the key for the duration
        /// </summary>
        Task Add<T>(string key, T obj, TimeSpan duration) where T : class;
    }

    /// <summary>
    /// A GET of a URI made by SiestaClient.CreateRequest
    /// </summary>
    public class SiestaRequest
    {
        private readonly SiestaClient m_client;
        private readonly string m_route;
        private TimeSpan? m_cacheDuration;

        /// <summary>
        /// Request of the client for the URI
        /// </summary>
        public SiestaRequest(SiestaClient client, string uri)
        {
            m_client = client;
            // NAME://path is relative to the named client's BaseUri
            m_route = Regex.IsMatch(uri, "^https?://") ? uri : Regex.Replace(uri, "^[A-Za-z]+://", string.Empty);
        }

        /// <summary>
        /// Keep the reply in the client's cache for the duration
        /// </summary>
        public SiestaRequest CacheFor(TimeSpan duration, CacheMode mode)
        {
            m_cacheDuration = duration;
            return this;
        }

        /// <summary>
        /// Send the GET, or answer from the cache
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="ct">Cancellation token</param>
        public async Task<SiestaResponse<T>> GetAsync<T>(CancellationToken ct) where T : class
        {
            ISiestaCache cache = m_cacheDuration == null ? null : m_client.Cache;
            string key = "siesta-" + Regex.Replace(m_route, "[^A-Za-z0-9]+", "_");
            if (cache != null)
            {
                T cached = await cache.Get<T>(key).ConfigureAwait(false);
                if (cached != null)
                    return new SiestaResponse<T>(new RestReply<T> { Code = 304, Message = "Not Modified", Object = cached });
            }

            RestReply<T> reply = await m_client.Get<T>(m_route, ct).ConfigureAwait(false);
            if (cache != null && reply.Success && reply.Object != null)
                await cache.Add(key, reply.Object, m_cacheDuration.Value).ConfigureAwait(false);

            return new SiestaResponse<T>(reply);
        }
    }

    /// <summary>
    /// Reply of GetAsync with its body typed
    /// </summary>
    public class SiestaResponse<T> where T : class
    {
        /// <summary>
        /// Response for the reply
        /// </summary>
        public SiestaResponse(RestReply<T> reply)
        {
            Response = reply;
        }

        /// <summary>
        /// The reply (status, headers, raw body)
        /// </summary>
        public RestReply<T> Response { get; private set; }

        /// <summary>
        /// Deserialized body
        /// </summary>
        public T Content
        {
            get { return Response.Object; }
        }
    }
}
