namespace Consortium.Client.Core
{
    using System.Threading.Tasks;

    /// <summary>
    /// Interface for a service that can display a modal spinner and notify the user
    /// during operations that are occurring.
    /// </summary>
    public interface ISpinnerService
    {
        /// <summary>
        /// Shows a spinner without a message.
        /// </summary>
        /// <returns>The token.</returns>
        SpinnerToken Show();

        /// <summary>
        /// Show a spinner with an informational message.
        /// </summary>
        /// <returns>The token.</returns>
        /// <param name="message">Message.</param>
        SpinnerToken Show(string message);

        /// <summary>
        /// Show a spinner with an informational message asynchronously.
        /// </summary>
        /// <returns>The token.</returns>
        /// <param name="message">Message.</param>
        Task<SpinnerToken> ShowAsync(string message);

        /// <summary>
        /// Update the spinner's message.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="token">Token.</param>
        void Update(string message, SpinnerToken token);

        /// <summary>
        /// Dismiss the specified spinner.
        /// </summary>
        /// <param name="token">Token.</param>
        void Dismiss(SpinnerToken token);

        /// <summary>
        /// Dismiss all spinners currently displaying.
        /// </summary>
        void DismissAll();
    }
}
