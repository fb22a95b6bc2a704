using System;

namespace Consortium.Client.Core
{
    /// <summary>
    /// The platforms available for Mobile Devices: iOS, Android and Windows Phone.
    /// </summary>
    public enum Platform
    {
        /// <summary>
        /// An iOS mobile device (iPhone, iPad).
        /// </summary>
        IOS,
        /// <summary>
        /// The same value as <see cref="IOS"/>, under the casing the callers use.
        /// </summary>
        iOS = IOS,
        /// <summary>
        /// An Android mobile device (Phone, Tablet).
        /// </summary>
        Android,
        /// <summary>
        /// A Windows Phone mobile device. (Not currently supported)
        /// </summary>
        WindowsPhone
    };

    /// <summary>
    /// The network status of a mobile device.
    /// </summary>
    public enum NetworkStatus
    {
        /// <summary>
        /// The device has no network connectivity.
        /// </summary>
        None,
        /// <summary>
        /// The device has carrier connectivity only. (Cellular)
        /// </summary>
        Carrier,
        /// <summary>
        /// The device has WiFi network connectivity only.
        /// </summary>
        WiFi,
        /// <summary>
        /// The same values under the names the Android device reports them with.
        /// </summary>
        NONE = None,
        CELLULAR = Carrier,
        WIFI = WiFi
    };

    /// <summary>
    /// Interface providing information about the current mobile device.
    /// </summary>
    public interface IMobileDevice
    {
        /// <summary>
        /// If the device is a Phone.
        /// </summary>
        /// <value><c>true</c> if this instance is phone; otherwise, <c>false</c>.</value>
        bool IsPhone { get; }

        /// <summary>
        /// If the device is a Tablet.
        /// </summary>
        /// <value><c>true</c> if this instance is tablet; otherwise, <c>false</c>.</value>
        bool IsTablet { get; }

        /// <summary>
        /// If the device is a wide phone - NOT a tablet.
        /// Applies to phones such as Android devices with larger screen sizes.
        /// </summary>
        /// <value><c>true</c> if this instance is tall phone; otherwise, <c>false</c>.</value>
        bool IsTallPhone { get; }

        /// <summary>
        /// Gets the name of the mobile device.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }

        /// <summary>
        /// Gets the device Identifier.  This can vary from device to device.
        /// </summary>
        /// <value>The device identifier.</value>
        string DeviceId { get; }

        /// <summary>
        /// Gets the unique device identifier.  This does not change from one device to another.
        /// </summary>
        /// <value>The unique device identifier.</value>
        string UniqueDeviceId { get; }

        /// <summary>
        /// Gets the platform the device runs on.  iOS, Android or Windows Phone.
        /// </summary>
        /// <value>The platform.</value>
        Platform Platform { get; }

        /// <summary>
        /// Gets the software version of the platform (e.g. 4.1 - Jellybean, iOS 7.0.6)
        /// </summary>
        /// <value>The software version.</value>
        string SoftwareVersion { get; }

        /// <summary>The network status of a mobile device.
        /// Current status of the device's network connectivity.
        /// </summary>
        /// <value>The network status.</value>
        NetworkStatus NetworkStatus { get; }

        /// <summary>
        /// Types of user-agents desired.
        /// </summary>
        /// <value>The user agent's type.</value>
        AgentType UserAgentType { get; set; }

        /// <summary>
        /// Gets the user agent string.
        /// </summary>
        /// <value>The user agent string.</value>
        string UserAgentString { get; }

        /// <summary>
        /// Gets the last user interaction with the device.
        /// </summary>
        /// <value>The last interaction.</value>
        DateTime LastInteraction { get; }

        /// <summary>
        /// Gets the width of the device.
        /// </summary>
        /// <value>The width of the device.</value>
        float DeviceWidth { get; }

        /// <summary>
        /// Gets the height of the device.
        /// </summary>
        /// <value>The height of the device.</value>
        float DeviceHeight { get; }

        /// <summary>
        /// Executes an action on the main thread.
        /// </summary>
        /// <param name="invoke">Action to execute.</param>
        void InvokeOnMainThread(Action invoke);

        /// <summary>
        /// Starts a task on a background thread asynchronously.
        /// </summary>
        /// <returns>The wait background.</returns>
        /// <param name="action">Action to execute.</param>
        System.Threading.Tasks.Task InvokeOnBackgroundThreadAsync(Action action);

        /// <summary>
        /// Opens the url.
        /// </summary>
        /// <param name="url">URL.</param>
        void OpenUrl(string url);

        /// <summary>
        /// Opens the phone number.
        /// </summary>
        /// <param name="number">Number.</param>
        void OpenPhoneNumber(string number);

        /// <summary>
        /// Determines whether this major version is lower than or equal to the specified major.
        /// </summary>
        /// <returns><c>true</c> if this instance is major version compatible with the specified major; otherwise, <c>false</c>.</returns>
        /// <param name="major">Major version to compare against.</param>
        bool IsMajorVersionCompatible(int major);

        /// <summary>
        /// Hides the keyboard.
        /// </summary>
        void HideKeyboard();
    }

    public enum KeyboardType
    {
        Standard,
        Numeric,
        Password
    }
}
