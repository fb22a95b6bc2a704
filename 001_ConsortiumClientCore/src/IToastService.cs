namespace Consortium.Client.Core
{
    using System;

    public enum ToastLength
    {
        Short,
        Long
    }

    /// <summary>
    /// A service to display notifications to the user asynchronously.
    /// </summary>
    public interface IToastService
    {
        /// <summary>
        /// Show the specified message.
        /// </summary>
        /// <param name="message">Message.</param>
        void Show(string message);

        /// <summary>
        /// Show the specified message with a given toast length.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="length">Length.</param>
        void Show(string message, ToastLength length);

        /// <summary>
        /// Show a toast which does not automatically disappear.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="buttons">Strings for buttons displayed at the bottom of a toast.</param>
        /// <param name="onClick">Handler for when a button is clicked.</param>
        ToastToken ShowAndKeep(string message, string[] buttons, Action<int> onClick);

        /// <summary>
        /// Updates the toast's message.
        /// </summary>
        /// <param name="message">Message.</param>
        void UpdateMessage(ToastToken token, string message);

        /// <summary>
        /// Dismiss the toast.
        /// </summary>
        /// <param name="token">Token.</param>
        void Dismiss(ToastToken token);
    }
}
