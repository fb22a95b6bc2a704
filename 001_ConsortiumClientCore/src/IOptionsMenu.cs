namespace Consortium.Client.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// A basic interface to present a list of options to a user.
    /// </summary>
    public interface IOptionsMenu
    {
        /// <summary>
        /// Displays a dialog with the given title.
        /// </summary>
        /// <remarks>Example usage (Android):
        /// menuService.ShowOptions(
        /// "Open...",
        /// null,
        /// items.Select((arg) => arg.Description),
        /// ResourceStrings.GetString(ResourceStrings.GENERIC_CANCEL),
        /// (index) =>
        /// {
        /// DocumentModel parcel = items.ElementAt(index);
        /// 
        /// HandleDocument(parcel);
        /// });
        /// </remarks>
        /// <param name="title">Title.</param>
        /// <param name="message">Message.  May be null.</param>
        /// <param name="optionTexts">Option texts.</param>
        /// <param name="negativeText">Cancel option text.</param>
        /// <param name="onSelection">On selection callback.  Null event is a cancel.  Index matches the index in optionTexts.</param>
        void ShowOptions(string title, string message, IEnumerable<string> optionTexts, string negativeText, Action<int> onSelection);
    }
}
