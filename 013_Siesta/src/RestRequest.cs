using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;

namespace Siesta
{
    /// <summary>
    /// HTTP verbs
    /// </summary>
    public enum RestMethod
    {
        GET,
        HEAD,
        POST,
        PUT,
        DELETE,
        PATCH
    }

    /// <summary>
    /// One request as the client hands it to its ISiestaSend
    /// </summary>
    public class RestRequest
    {
        /// <summary>
        /// HTTP verb
        /// </summary>
        public RestMethod Method { get; set; }
        /// <summary>
        /// Route, relative to the client's BaseUri until the client makes it absolute
        /// </summary>
        public string Route { get; set; }
        /// <summary>
        /// Request headers
        /// </summary>
        public Dictionary<string, string> Headers { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Cancel token (not kept when a queue stores the request)
        /// </summary>
        [JsonIgnore]
        public CancellationToken CancelToken { get; set; }
        /// <summary>
        /// Object to serialize as the body
        /// </summary>
        public object BodyObject { get; set; }
        /// <summary>
        /// Serialized body
        /// </summary>
        public string BodyText { get; set; }
        /// <summary>
        /// Query parameters added to the route
        /// </summary>
        public Dictionary<string, string> Parameters { get; set; }
    }
}
