/*
 * Sends RestRequests through the ISiestaSend transport and converts their bodies to and from
 * objects. Send completes the route and serializes BodyObject by the request's Content-Type, or
 * with the default serializer, whose type it then sets. It adds Authorization from a per-host map
 * and Cookie from the container, then awaits the transport. Afterwards it stores any Set-Cookie
 * value and deserializes the body into the reply's Object. The authentication methods fill that
 * map by URI authority, and the c_anyHost key stands for hosts that have no entry of their own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;

namespace Siesta
{
    /// <summary>
    /// API client that sends through an ISiestaSend
    /// </summary>
    public partial class SiestaClient : SiestaClientBase
    {
        /// <summary>
        /// Key in the authentication map for every host
        /// </summary>
        private const string c_anyHost = "";

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="send">Transport</param>
        public SiestaClient(ISiestaSend send)
            : base(send)
        {
        }
        /// <summary>
        /// Constructor with a logger
        /// </summary>
        /// <param name="send">Transport</param>
        /// <param name="logger">Logger</param>
        public SiestaClient(ISiestaSend send, ISiestaLogger logger)
            : base(send)
        {
            Log.SetLogger(logger);
        }

        #region Authentication and cookies
        public override void SetAuthentication(string username, string password)
        {
            SetAuthentication(username, password, null);
        }

        public override void SetAuthentication(string username, string password, Uri host)
        {
            // User "a" with password "b" encodes "a:b" as "YTpi", which is sent as "Basic YTpi".
            string token = Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
            SetAuthenticationHeader("Basic", token, host);
        }

        public override void SetAuthenticationHeader(string type, string token)
        {
            SetAuthenticationHeader(type, token, null);
        }

        public override void SetAuthenticationHeader(string type, string token, Uri host)
        {
            // A later call for the same host replaces the earlier header; a null host stores it
            // under c_anyHost.
            m_authMap[HostKey(host)] = type + " " + token;
        }

        public override void ClearAuthentication()
        {
            m_authMap.Clear();
        }

        public override void ClearAuthentication(Uri host)
        {
            // Removes only that host's entry; a null host removes the c_anyHost entry.
            m_authMap.Remove(HostKey(host));
        }

        public override void ClearCookies()
        {
            Cookies = new System.Net.CookieContainer();
        }

        public override void SetTrustUnsignedSSL(bool trust)
        {
            m_send.SetTrustUnsignedSSL(trust);
        }

        /// <summary>
        /// Store the cookies a reply sets
        /// </summary>
        /// <param name="route">Route of the request</param>
        /// <param name="cookieHeader">Set-Cookie header</param>
        protected virtual void SetCookies(Uri route, string cookieHeader)
        {
            Cookies.SetCookies(route, cookieHeader);
        }
        #endregion

        #region Send
        /// <summary>
        /// Send request: route it, serialize its body, add authentication and cookies,
        /// send it and deserialize the reply
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="request">Siesta request</param>
        /// <returns>Task</returns>
        public override async Task<RestReply<T>> Send<T>(RestRequest request)
        {
            // The route must be absolute after this step, as new Uri throws on a relative string.
            SetFullRoute(request);
            var uri = new Uri(request.Route);
            // The steps below write headers, so a missing dictionary is created first.
            if (request.Headers == null) request.Headers = new Dictionary<string, string>();

            // Text the caller has already set wins; the object is serialized only when no text is
            // present.
            if (request.BodyText == null && request.BodyObject != null)
            {
                // Parameters are stripped before the lookup, so "application/json; charset=utf-8"
                // looks up "application/json".
                string contentType = FindHeader(request.Headers, "Content-Type");
                ISiestaSerializer serializer = GetHandler(MediaTypeOf(contentType)) ?? m_defaultSerializer;
                request.BodyText = serializer.Serialize(request.BodyObject);
                // A Content-Type the caller gave is kept as is, even when no serializer matched it
                // and the default one was used.
                if (contentType == null) request.Headers["Content-Type"] = MediaTypeOf(serializer.ContentType);
            }

            string auth;
            // The host's own entry comes first, then the c_anyHost one; either overwrites an
            // "Authorization" entry the caller put under that key.
            if (m_authMap.TryGetValue(HostKey(uri), out auth) || m_authMap.TryGetValue(c_anyHost, out auth))
                request.Headers["Authorization"] = auth;

            string cookies = Cookies.GetCookieHeader(uri);
            if (!string.IsNullOrEmpty(cookies))
                request.Headers["Cookie"] = cookies;

            var watch = Stopwatch.StartNew();
            RestReply<T> reply;
            try
            {
                reply = await m_send.Send<T>(request).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Cancellation by the token, or any OperationCanceledException including
                // TaskCanceledException, gives a canceled reply without logging. Any other
                // exception is logged and becomes Code 0 with its message, so callers get a reply
                // and not an exception.
                if (request.CancelToken.IsCancellationRequested || ex is OperationCanceledException)
                    return RestReply<T>.CreateCanceled(ex.Message);

                Log.Error(ex);
                return new RestReply<T> { Code = 0, Message = ex.Message, Headers = new Dictionary<string, string>() };
            }
            // Covers only the transport call; the early returns above leave it unset.
            reply.ResponseMs = (int)watch.ElapsedMilliseconds;

            if (reply.Headers == null) reply.Headers = new Dictionary<string, string>();

            // Only the first header whose name matches regardless of case is read.
            string setCookie = FindHeader(reply.Headers, "Set-Cookie");
            if (setCookie != null)
                SetCookies(uri, setCookie);

            reply.MediaType = MediaTypeOf(FindHeader(reply.Headers, "Content-Type"));

            // An Object the transport already filled is kept. Error replies are deserialized only
            // when DeserialiseOnError is set.
            if (reply.Object == null && reply.Content != null && (reply.Success || DeserialiseOnError))
                reply.Object = Deserialize<T>(reply, FindHeader(request.Headers, "Accept"));

            return reply;
        }
        #endregion

        #region Privates
        /// <summary>
        /// Body as T: bytes and text as they are, anything else through the serializer of the
        /// reply's media type, else of the type the request accepts, else the default one
        /// </summary>
        private T Deserialize<T>(RestReply<T> reply, string accept) where T : class
        {
            // byte[] gets the raw content and string gets the UTF-8 text, neither going through a
            // serializer.
            if (typeof(T) == typeof(byte[])) return reply.Content as T;

            string body = Encoding.UTF8.GetString(reply.Content);
            if (typeof(T) == typeof(string)) return body as T;

            ISiestaSerializer serializer = GetHandler(reply.MediaType) ?? GetHandler(MediaTypeOf(accept)) ?? m_defaultSerializer;
            try
            {
                // A parse failure is logged and gives null, so Send still returns the reply with
                // Object left null.
                return serializer.Deserialize<T>(body);
            }
            catch (Exception ex)
            {
                Log.Error("Could not deserialize reply as {0}: {1}", typeof(T).Name, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// A linear scan matches the name regardless of case, whatever comparer the dictionary has;
        /// the first match wins, and null means none.
        /// </summary>
        private static string FindHeader(Dictionary<string, string> headers, string name)
        {
            foreach (var header in headers)
            {
                if (string.Equals(header.Key, name, StringComparison.OrdinalIgnoreCase))
                    return header.Value;
            }
            return null;
        }

        private static string MediaTypeOf(string contentType)
        {
            // " text/html ; charset=x" gives "text/html"; a null content type stays null, so
            // GetHandler is asked about null.
            return contentType == null ? null : contentType.Split(';')[0].Trim();
        }

        private static string HostKey(Uri host)
        {
            return host == null ? c_anyHost : host.Authority;
        }
        #endregion
    }
}
