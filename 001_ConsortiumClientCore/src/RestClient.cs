/*
 * Specialises the Siesta HTTP client for the app. Connectivity is read from the injected device,
 * and the constructor chooses between a real logger and a null logger. When the opt-in casing flag
 * is set, each incoming cookie header is used to rewrite both BaseUri and the route, so that their
 * path prefix takes the exact casing of a matching cookie Path attribute before the base class
 * stores the cookies. AlterUriWithCookiePath does this by rebuilding the absolute URI string,
 * leaving scheme and authority untouched.
 */
using System;
using System.Linq;
using Consortium.Client.Core.Utility;
using Siesta;
using Siesta.Client;

namespace Consortium.Client.Core
{
    /// <summary>
    /// Handles all the network calls for Consortium using <see cref="SiestaClient"/>
    /// </summary>
    /// <seealso cref="Siesta.SiestaClient" />
    [ConsortiumService]
    public class RestClient : SiestaClient
    {
        /// <summary>
        /// On Cookie be set change the <see cref="SiestaClientBase.BaseUri"/> and the <see cref="Uri"/> if it's a relative path to start with the path identified in the cookie.
        /// </summary>
        /// <value>
        ///   <c>true</c> if automatic fix URI should run; otherwise, <c>false</c>.
        /// </value>
        public virtual bool AutoFixUriCasingBasedOnCookiePaths { get; set; } = false;

        /// <summary>
        /// Supplied by the constructor and read on every HasConnection access; nothing here
        /// reassigns it.
        /// </summary>
        private readonly IMobileDevice m_device;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IMobileDevice"/> is connected to a network.
        /// </summary>
        /// <value><c>true</c> if connected to network; otherwise, <c>false</c>. Will also return false if <see cref="IMobileDevice.NetworkStatus"/> is not informative in your OS.</value>
        public override bool HasConnection
        {
            get
            {
                // Only NetworkStatus.None yields false, so any other status counts as connected.
                return m_device.NetworkStatus != NetworkStatus.None;
            }
            // Assignments are discarded, so the value always comes from the device.
            set { }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RestClient"/> class.
        /// (Logging is disabled)
        /// </summary>
        /// <param name="mobileDevice">Available from TinyIoC.</param>
        public RestClient(IMobileDevice mobileDevice) : this(mobileDevice, false)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RestClient" /> class.
        /// </summary>
        /// <param name="mobileDevice">Available from TinyIoC.</param>
        /// <param name="logging">if set to <c>true</c> [logging] will be set to Debug.</param>
        public RestClient(IMobileDevice mobileDevice, bool logging) : base(new Siesta.Client.SiestaHttpClient())
        {
            m_device = mobileDevice;
            // The cast gives the conditional operator a common type for the two loggers.
            Log.SetLogger(logging ? (ISiestaLogger)new SiestaLogger() : new SiestaNullLogger());
        }


        /// <summary>
        /// Sets the cookies for a given API Route. Optionally fixes the casing of the path based on the cookie paths.
        /// </summary>
        /// <param name="route">The specified route</param>
        /// <param name="cookieHeader">The header containing the cookies to set.</param>
        protected override void SetCookies(Uri route, string cookieHeader)
        {
            // The flag defaults to false, so by default cookies are stored against the route
            // unchanged.
            if (AutoFixUriCasingBasedOnCookiePaths)
            {
                // BaseUri is rewritten as well, so later requests built from it also use the
                // cookie's casing.
                BaseUri = AlterUriWithCookiePath(BaseUri, cookieHeader);
                route = AlterUriWithCookiePath(route, cookieHeader);
            }
            base.SetCookies(route, cookieHeader);
        }

        /// <summary>
        /// Replaces the path of the Uri with that of the cookiePath
        /// </summary>
        /// <param name="source">The original Uri</param>
        /// <param name="cookieHeader">THe header of the cookie</param>
        /// <returns></returns>
        private Uri AlterUriWithCookiePath(Uri source, string cookieHeader)
        {
            var path = source.PathAndQuery;
            // A slash is appended only when there is no query. This lets /API/items match a cookie
            // path written as /API/items/, while a path with a query must match as it stands.
            if (!path.EndsWith("/", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(source.Query))
                path = $"{path}/";

            // Each comma-separated segment is treated as one cookie, and each semicolon-separated
            // part as one attribute.
            var cookiePaths = cookieHeader.Split(',');
            foreach (var cookie in cookiePaths)
            {
                var splitCookie = cookie.Split(';');
                foreach (var keyVal in splitCookie)
                {
                    // An attribute whose value contains '=' splits into more than two pieces and
                    // is skipped. The key test is case-sensitive, so only an attribute named
                    // exactly Path counts.
                    var data = keyVal.Split('=').Select(x => x.Trim()).ToArray();
                    if (data.Length == 2 && data[0] == "Path") // actual path is set
                    {
                        // Quotes around the value are removed before comparing.
                        var cookiePath = data[1].Replace(@"""", string.Empty);
                        // The match ignores case. The rewrite keeps the cookie's casing for the
                        // matched prefix and the URI's casing for the rest.
                        if (path.StartsWith(cookiePath, StringComparison.OrdinalIgnoreCase))
                        {
                            var raw = source.AbsoluteUri.Substring(0, source.AbsoluteUri.Length - source.PathAndQuery.Length);
                            raw += cookiePath + path.Substring(cookiePath.Length);
                            source = new Uri(raw);
                        }
                    }
                }
            }
            // Each matching Path attribute rewrites source in turn, but every match is tested and
            // spliced against the original path, so the last match decides the prefix casing. With
            // no match the URI is returned unchanged.
            return source;
        }
    }
}
