using System;
using System.Threading.Tasks;

namespace Consortium.Client.Core
{
    /// <summary>
    /// Load local mobile app to a device.
    /// </summary>
    public interface IMobileApp
    {
        /// <summary>
        /// Identifier of the app.
        /// </summary>
        ///<remarks>May be a reversed domain or GUID.</remarks>
        string Id { get; }

        /// <summary>
        /// Gets the build version.
        /// </summary>
        /// <value>The build version.</value>
        string BuildVersion { get;}

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        string Version { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        ///<remarks>May be a pretty name.</remarks>
        string Name { get; }

        /// <summary>
        /// Gets the icon. (may be a resource key)
        /// </summary>
        /// <value>The icon.</value>
        string Icon { get; }

        /// <summary>
        /// Gets the build date.
        /// </summary>
        /// <value>The build date.</value>
        DateTime BuildDate { get; }

        /// <summary>
        /// The amount of memory used.  Null if unsupported.
        /// </summary>
        decimal? UsedMemoryInMB { get; }

        /// <summary>
        /// The amount of of memory that can be used.  Null if unsupported.
        /// </summary>
        decimal? MaximumMemoryInMB { get; }

        /// <summary>
        /// Install an app.
        /// </summary>
        /// <param name="uri">URI for the app - URL on the iOS platform.</param>
        /// <param name="appName">The application name.</param>
        Task<bool> AppInstall(string uri, string appName);

        /// <summary>
        /// Launch an app.
        /// </summary>
        /// <param name="uri">Unique identifier for the app - URI Scheme on the iOS platform.</param>
        bool AppLaunch(string uri);

		/// <summary>
		/// Can the specified URI be launched.
		/// </summary>
		/// <returns><c>true</c>, if launch is possible row <c>false</c> otherwise.</returns>
		/// <param name="uri">URI/URI Scheme to launch.</param>
		bool AppCanLaunch(string uri);
    }
}
