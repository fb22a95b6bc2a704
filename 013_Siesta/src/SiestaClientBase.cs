using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using System.Net;
using Siesta.Serializers;
using Siesta.Routers;

namespace Siesta
{
	/// <summary>
	/// API client
	/// </summary>
	public abstract class SiestaClientBase : IDisposable
	{
        #region Private Members
        /// <summary>
        /// Transport that sends the requests
        /// </summary>
        protected ISiestaSend m_send;
        /// <summary>
        /// Serializers
        /// </summary>
        protected Dictionary<string, ISiestaSerializer> m_serializers;
        /// <summary>
        /// Routers
        /// </summary>
        protected List<ISiestaRouter> m_routers;
        /// <summary>
        /// Default Serializer
        /// </summary>
        protected ISiestaSerializer m_defaultSerializer;
        /// <summary>
        /// Cookie container
        /// </summary>
        protected CookieContainer m_cookieContainer;

        protected Dictionary<string, string> m_authMap = new Dictionary<string, string>();
        
        #endregion

        #region Constructors
	    /// <summary>
	    /// Default constructor
	    /// </summary>
	    /// <param name="send">REST object</param>
	    public SiestaClientBase(ISiestaSend send)
        {
            Disposed = false;

            m_send = send;
            m_serializers = new Dictionary<string, ISiestaSerializer>();
            m_routers = new List<ISiestaRouter>();
            m_cookieContainer = new CookieContainer();

            BaseUri = new Uri("http://localhost");
            HasConnection = true;
            TimeoutMs = 30000;
            DownloadChunkSize = 1000 * 1000; // 1MB

            Setup(send);
        }
        #endregion

        #region Public Properties

        public abstract void SetAuthentication(string username, string password);
        public abstract void SetAuthentication(string username, string password, Uri host);
        public abstract void SetAuthenticationHeader(string type, string token);
        public abstract void SetAuthenticationHeader(string type, string token, Uri host);
        public abstract void ClearAuthentication();
        public abstract void ClearAuthentication(Uri host);
        public abstract void ClearCookies();
        public abstract void SetTrustUnsignedSSL(bool trust);

        /// <summary>
        /// Is this the free/open-source version.
        /// </summary>
        public bool IsLiteVersion
        {
            get { return false; }
        }

        /// <summary>
        /// Send timeout
        /// </summary>
        public virtual int TimeoutMs
        {
            get { return m_send.TimeoutMs; }
            set { m_send.TimeoutMs = value; }
        }
        /// <summary>
        /// Chunk size for downloading to file
        /// </summary>
        public virtual int DownloadChunkSize
        {
            get { return m_send == null ? 0 : m_send.DownloadChunkSize; }
            set
            {
                if (m_send != null) m_send.DownloadChunkSize = value;
            }
        }
        /// <summary>
        /// Server base uri
        /// </summary>
        public virtual Uri BaseUri { get; set; }
        /// <summary>
        /// Deserialise the resonse body if we're in an error scenario?
        /// </summary>
        public virtual bool DeserialiseOnError { get; set; }
        /// <summary>
        /// Should client retry queued messages
        /// </summary>
        /// <remarks>Probably not wise to set this is a device has a valid connection to the Siesta endpoint</remarks>
        public virtual bool HasConnection { get; set; }
        /// <summary>
        /// Cookies
        /// </summary>
        public virtual CookieContainer Cookies
        {
            get { return m_cookieContainer; }
            set { m_cookieContainer = value; }
        }
        /// <summary>
        /// Gets a boolean value indicating whether this instance has been disposed.
        /// Subclasses should use this value in derivations of the <see cref="Dispose(bool)"/> method
        /// to avoid disposing of resources when previously disposed.
        /// </summary>
        protected bool Disposed { get; private set; }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // do not attempt disposal if we've been here before
            if (Disposed)
            {
                return;
            }

            // dispose only if client was explicitly disposed,
            // do not dispose if we're finalizing
            if (disposing)
            {
                if (m_send != null)
                {
                    m_send.Dispose();
                    m_send = null;
                }
            }

            Disposed = true;
        }
        #endregion

        #region Setup
        /// <summary>
        /// Setup defaults
        /// </summary>
        protected virtual void Setup(ISiestaSend send)
        {
            InternalRegisterSerializer(new SerializerJson(), true);
            InternalRegisterSerializer(new SerializerTextXml());
            InternalRegisterSerializer(new SerializerApplicationXml());
            InternalRegisterSerializer(new SerializerTextHtml());
            InternalRegisterSerializer(new SerializerWWWForm());

            InternalRegisterRouter(new RouterDefault());
            InternalRegisterRouter(new RouterConsortium());
        }
        /// <summary>
        /// Register serializer implementation
        /// </summary>
        /// <param name="serializer">Serializer implementation</param>
        /// <param name="makeDefault">TRUE if the serializer should be the default one</param>
        public virtual void RegisterSerializer(ISiestaSerializer serializer, bool makeDefault = false)
        {
            InternalRegisterSerializer(serializer, makeDefault);
        }
        /// <summary>
        /// Register serializer implementation
        /// </summary>
        /// <param name="serializer">Serializer implementation</param>
        /// <param name="makeDefault">TRUE if the serializer should be the default one</param>
        protected virtual void InternalRegisterSerializer(ISiestaSerializer serializer, bool makeDefault = false)
        {
            string[] contentTypes = serializer.ContentType.Split(';');
            if (contentTypes.Length > 0)
            {
                foreach (var ct in contentTypes)
                {
                    m_serializers[ct] = serializer;
                }

                if (makeDefault)
                {
                    m_defaultSerializer = serializer;
                }
            }
        }
        /// <summary>
        /// Register router implementation
        /// </summary>
        /// <param name="router">Router implementation</param>
        public virtual void RegisterRouter(ISiestaRouter router)
        {
            InternalRegisterRouter(router);
        }
        /// <summary>
        /// Register router implementation
        /// </summary>
        /// <param name="router">Router implementation</param>
        protected virtual void InternalRegisterRouter(ISiestaRouter router)
        {
            m_routers.Add(router);
        }
        #endregion

        #region Download File
        /// <summary>
        /// Download a file from a GET request
        /// </summary>
        /// <param name="route">GET route</param>
        /// <param name="path">Disk path for resulting file</param>
        /// <param name="ct">Cancel token</param>
        /// <param name="progressCallback">Progress report callback</param>
        /// <returns></returns>
        public Task<RestReply<string>> DownloadFile(string route, string path, CancellationToken ct, Action<long, long> progressCallback)
        {
            string url = GetPath(route);

            var request = new RestRequest
            {
                Method = RestMethod.GET,
                Route = url,
                CancelToken = ct
            };

            return m_send.DownloadFile(request, path, progressCallback);
        }
        /// <summary>
        /// Download a file from a GET request
        /// </summary>
        /// <param name="route">GET route</param>
        /// <param name="path">Disk path for resulting file</param>
        /// <param name="ct">Cancel token</param>
        /// <returns></returns>
        public Task<RestReply<string>> DownloadFile(string route, string path, CancellationToken ct)
        {
            return DownloadFile(route, path, ct, null);
        }
        /// <summary>
        /// Download a file from a GET request
        /// </summary>
        /// <param name="route">GET route</param>
        /// <param name="path">Disk path for resulting file</param>
        /// <param name="progressCallback">Progress report callback</param>
        /// <returns></returns>
        public Task<RestReply<string>> DownloadFile(string route, string path, Action<long, long> progressCallback)
        {
            string url = GetPath(route);

            var request = new RestRequest
            {
                Method = RestMethod.GET,
                Route = url
            };

            return m_send.DownloadFile(request, path, progressCallback);
        }
        /// <summary>
        /// Download a file from a GET request
        /// </summary>
        /// <param name="route">GET route</param>
        /// <param name="path">Disk path for resulting file</param>
        /// <returns></returns>
        public Task<RestReply<string>> DownloadFile(string route, string path)
        {
            return DownloadFile(route, path, null);
        }
        #endregion

        #region GET
        /// <summary>
        /// GET
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">GET route</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Get<T>(string route) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.GET,
                    Route = route
                });
        }
        /// <summary>
        /// GET
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Get<T>(object request) where T : class
        {
            var route = GetRoute(request, RestMethod.GET);

            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.GET,
                    Route = route,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// GET
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">GET route</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Get<T>(string route, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.GET,
                    Route = route,
                    CancelToken = ct
                });
        }
        /// <summary>
        /// GET
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Get<T>(object request, CancellationToken ct) where T : class
        {
            var route = GetRoute(request, RestMethod.GET);

            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.GET,
                    Route = route,
                    CancelToken = ct,
                    Headers = GetHeaders(request)
                });
        }
        #endregion

        #region HEAD
        /// <summary>
        /// HEAD
        /// </summary>
        /// <param name="route">HEAD route</param>
        /// <returns>Task</returns>
        public Task<RestReply<string>> Head(string route)
        {
            return Send<string>(
                new RestRequest
                {
                    Method = RestMethod.HEAD,
                    Route = route
                });
        }
        /// <summary>
        /// HEAD
        /// </summary>
        /// <param name="request">Request</param>
        /// <returns>Task</returns>
        public Task<RestReply<string>> Head(object request)
        {
            var route = GetRoute(request, RestMethod.HEAD);

            return Send<string>(
                new RestRequest
                {
                    Method = RestMethod.HEAD,
                    Route = route,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// HEAD
        /// </summary>
        /// <param name="route">HEAD route</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<string>> Head(string route, CancellationToken ct)
        {
            return Send<string>(
                new RestRequest
                {
                    Method = RestMethod.HEAD,
                    Route = route,
                    CancelToken = ct
                });
        }
        /// <summary>
        /// HEAD
        /// </summary>
        /// <param name="request">Request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<string>> Head(object request, CancellationToken ct)
        {
            var route = GetRoute(request, RestMethod.HEAD);

            return Send<string>(
                new RestRequest
                {
                    Method = RestMethod.HEAD,
                    Route = route,
                    CancelToken = ct,
                    Headers = GetHeaders(request)
                });
        }
        #endregion

        #region POST
        /// <summary>
        /// POST object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">POST route</param>
        /// <param name="request">Request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Post<T>(string route, object request) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.POST,
                    Route = route,
                    BodyObject = request,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// POST object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">POST route</param>
        /// <param name="request">Serialized request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Post<T>(string route, string request, string contentType) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.POST,
                    Route = route,
                    BodyText = request,
                    Headers = new Dictionary<string, string> { { "Content-Type", contentType } }
                });
        }
        /// <summary>
        /// POST object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Post<T>(object request) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.POST,
                    BodyObject = request,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// POST object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">POST route</param>
        /// <param name="request">Request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Post<T>(string route, object request, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.POST,
                    Route = route,
                    BodyObject = request,
                    CancelToken = ct,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// POST object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">POST route</param>
        /// <param name="request">Serialized request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Post<T>(string route, string request, string contentType, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.POST,
                    Route = route,
                    BodyText = request,
                    CancelToken = ct,
                    Headers = new Dictionary<string, string> { { "Content-Type", contentType } }
                });
        }
        /// <summary>
        /// POST object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Post<T>(object request, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.POST,
                    BodyObject = request,
                    CancelToken = ct,
                    Headers = GetHeaders(request)
                });
        }
        #endregion

        #region PUT
        /// <summary>
        /// PUT object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">PUT route</param>
        /// <param name="request">Request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Put<T>(string route, object request) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.PUT,
                    Route = route,
                    BodyObject = request,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// PUT object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">PUT route</param>
        /// <param name="request">Serialized request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Put<T>(string route, string request, string contentType) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.PUT,
                    Route = route,
                    BodyText = request,
                    Headers = new Dictionary<string, string> { { "Content-Type", contentType } }
                });
        }
        /// <summary>
        /// PUT object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Put<T>(object request) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.PUT,
                    BodyObject = request,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// PUT object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">PUT route</param>
        /// <param name="request">Request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Put<T>(string route, object request, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.PUT,
                    Route = route,
                    BodyObject = request,
                    CancelToken = ct,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// PUT object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">PUT route</param>
        /// <param name="request">Serialized request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Put<T>(string route, string request, string contentType, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.PUT,
                    Route = route,
                    BodyText = request,
                    CancelToken = ct,
                    Headers = new Dictionary<string, string> { { "Content-Type", contentType } }
                });
        }
        /// <summary>
        /// PUT object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Put<T>(object request, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.PUT,
                    BodyObject = request,
                    CancelToken = ct,
                    Headers = GetHeaders(request)
                });
        }
        #endregion

        #region PATCH
        /// <summary>
        /// PATCH object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">PATCH route</param>
        /// <param name="request">Request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Patch<T>(string route, object request) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.PATCH,
                    Route = route,
                    BodyObject = request,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// PATCH object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">PATCH route</param>
        /// <param name="request">Serialized request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Patch<T>(string route, string request, string contentType) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.PATCH,
                    Route = route,
                    BodyText = request,
                    Headers = new Dictionary<string, string> { { "Content-Type", contentType } }
                });
        }
        /// <summary>
        /// PATCH object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Patch<T>(object request) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.PATCH,
                    BodyObject = request,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// PATCH object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">PATCH route</param>
        /// <param name="request">Request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Patch<T>(string route, object request, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.PATCH,
                    Route = route,
                    BodyObject = request,
                    CancelToken = ct,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// PATCH object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">PATCH route</param>
        /// <param name="request">Serialized request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Patch<T>(string route, string request, string contentType, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.PATCH,
                    Route = route,
                    BodyText = request,
                    CancelToken = ct,
                    Headers = new Dictionary<string, string> { { "Content-Type", contentType } }
                });
        }
        /// <summary>
        /// PATCH object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Patch<T>(object request, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.PATCH,
                    BodyObject = request,
                    CancelToken = ct,
                    Headers = GetHeaders(request)
                });
        }
        #endregion

        #region DELETE
        /// <summary>
        /// DELETE
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">DELETE route</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Delete<T>(string route) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.DELETE,
                    Route = route
                });
        }
        /// <summary>
        /// DELETE object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">DELETE route</param>
        /// <param name="request">Request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Delete<T>(string route, object request) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.DELETE,
                    Route = route,
                    BodyObject = request,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// DELETE object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">DELETE route</param>
        /// <param name="request">Serialized request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Delete<T>(string route, string request, string contentType) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.DELETE,
                    Route = route,
                    BodyText = request,
                    Headers = new Dictionary<string, string> { { "Content-Type", contentType } }
                });
        }
        /// <summary>
        /// DELETE object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Request</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Delete<T>(object request) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.DELETE,
                    BodyObject = request,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// DELETE object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">DELETE route</param>
        /// <param name="request">Request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Delete<T>(string route, object request, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.DELETE,
                    Route = route,
                    BodyObject = request,
                    CancelToken = ct,
                    Headers = GetHeaders(request)
                });
        }
        /// <summary>
        /// DELETE object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="route">DELETE route</param>
        /// <param name="request">Serialized request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Delete<T>(string route, string request, string contentType, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.DELETE,
                    Route = route,
                    BodyText = request,
                    CancelToken = ct,
                    Headers = new Dictionary<string, string> { { "Content-Type", contentType } }
                });
        }
        /// <summary>
        /// DELETE object
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Request</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task</returns>
        public Task<RestReply<T>> Delete<T>(object request, CancellationToken ct) where T : class
        {
            return Send<T>(
                new RestRequest
                {
                    Method = RestMethod.DELETE,
                    BodyObject = request,
                    CancelToken = ct,
                    Headers = GetHeaders(request)
                });
        }
        #endregion

        #region SEND
        /// <summary>
        /// Send request
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Siesta request</param>
        /// <returns>Task</returns>
        public abstract Task<RestReply<T>> Send<T>(RestRequest request)
            where T : class;
        #endregion

        #region Public Methods
        /// <summary>
        /// Change the serializer for successful replys
        /// </summary>
        /// <param name="contentType">Content type</param>
        public bool SetDefaultSerializer(string contentType)
        {
            if (m_serializers.ContainsKey(contentType))
            {
                m_defaultSerializer = m_serializers[contentType];
                return true;
            }

            return false;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Get route for object
        /// </summary>
        /// <param name="request">Object</param>
        /// <returns>Route</returns>
        protected virtual string GetRoute(object request, RestMethod method)
        {
            // look at all the registered routers and see if any give us a route URL for this object/method
            string route = null;
            foreach (ISiestaRouter router in m_routers)
            {
                route = router.GetRoute(request, method);
                if (route != null) break;
            }
            if (route == null) throw new KeyNotFoundException(string.Format("Routing for method '{0}' not found", method.ToString()));

            return route;
        }
        /// <summary>
        /// Update the request uri
        /// </summary>
        /// <param name="path">Current uri path part</param>
        /// <returns>Updated uri path</returns>
        protected virtual string GetPath(string path)
        {
            char[] delim = { '/' };

            if (string.IsNullOrEmpty(path)) return BaseUri.AbsoluteUri.TrimEnd(delim);
            if (path.StartsWith("http://") || path.StartsWith("https://")) return path;

            return string.Format("{0}/{1}", BaseUri.AbsoluteUri.TrimEnd(delim), path.TrimStart(delim));
        }
        /// <summary>
        /// Get handler by content type
        /// </summary>
        /// <param name="contentType">Content type</param>
        /// <returns>Serializer or NULL</returns>
        protected ISiestaSerializer GetHandler(string contentType)
        {
            ISiestaSerializer serializer;

            if ((contentType != null) && m_serializers.TryGetValue(contentType, out serializer))
            {
                return serializer;
            }

            return null;
        }
        #endregion

        #region Send
        /// <summary>
        /// Combines routes and params into a single URI
        /// </summary>
        /// <param name="request">SRequest</param>
        protected void SetFullRoute(RestRequest request)
        {
            if (request.BodyObject != null && String.IsNullOrEmpty(request.Route))
            {
                request.Route = GetRoute(request.BodyObject, request.Method);
            }

            request.Route = GetPath(request.Route);

            if (request.Parameters != null && request.Parameters.Count > 0)
            {              
                bool first = true;
                var parmaString = new System.Text.StringBuilder(request.Route);
      
                parmaString.Append(request.Route.Contains("?") ? "&" : "?");

                foreach (var p in request.Parameters)
                {
                    if (first)
                    {
                        parmaString.AppendFormat("{0}={1}", p.Key, Uri.EscapeDataString(string.Format("{0}", p.Value)));
                        first = false;
                    }
                    else
                    {
                        parmaString.AppendFormat("&{0}={1}", p.Key, Uri.EscapeDataString(string.Format("{0}", p.Value)));
                    }
                }
                
                request.Route = parmaString.ToString();
            }
        }

        protected Dictionary<string, string> GetHeaders(object requerst)
        {
            if (requerst == null)
                return null;

            var attributes = requerst.GetType().GetTypeInfo().GetCustomAttributes(typeof(RestHeaderFieldAttribute), true);

            var headers = new Dictionary<string, string>();

            foreach (RestHeaderFieldAttribute attribute in attributes)
            {
                headers.Add(attribute.Name, attribute.Value);
            }

            return headers;
        }
        #endregion
	}
}
