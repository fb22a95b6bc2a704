/*
 * Describes a dialog service offering OK, yes/no, two-button, option-list and text-input alerts,
 * each either with a selection callback or as an awaitable Task. Callback forms return an
 * AlertBoxToken that Dismiss takes to close that alert from code with a given index.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Threading.Tasks;

namespace Consortium.Client.Core
{
    public interface IAlertBox
    {
        AlertBoxToken ShowOK(string title, string message, Action<int> onSelection = null);
        
        AlertBoxToken ShowYesNo(string title, string message, Action<int> onSelection = null);

        AlertBoxToken Show(string title, string message, string positiveText, string negativeText, Action<int> onSelection);
        
        AlertBoxToken ShowOptions(string title, string message, List<string> optionTexts, string negativeText, Action<int> onSelection);

        /// <summary>
        /// The input variant reports an int plus a string; maxLength and isPassword are optional.
        /// </summary>
        AlertBoxToken ShowInput(string title, string message, KeyboardType type, string inputPlaceholder, string positiveText, string negativeText, Action<int, string> onSelection, int? maxLength = null, bool isPassword = false);

        Task<int> ShowOKAsync(string title, string message);

        Task<int> ShowAsync(string title, string message, string positiveText, string negativeText);
        
        Task<int> ShowYesNoAsync(string title, string message);
        
        Task<Tuple<int, string>> ShowInputAsync(string title, string message, KeyboardType type, string inputPlaceholder, string positiveText, string negativeText, int? maxLength = null, bool isPassword = false);

        Task<int> ShowOptionsAsync(string title, string message, List<string> optionTexts, string negativeText);

        void Dismiss(AlertBoxToken token, int withIndex, bool animated);

        /// <summary>
        /// DismissAll defaults to index 0 without animation.
        /// </summary>
        void DismissAll(int withIndex = 0, bool animated = false);
    }
    
}
