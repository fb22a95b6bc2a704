using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Media;

namespace Consortium.Client.Droid
{
    public static class KeyboardUtility
    {
        /// <summary>
        /// Returns whether or not the keyboard is currently shown.
        /// https://stackoverflow.com/questions/4557947/how-to-tell-if-hardware-keyboard-is-connected
        /// </summary>
        public static bool IsKeyboardShown
        {
            get
            {
                var activityRoot = ConsortiumApp.CurrentActivity.Window.DecorView.FindViewById(global::Android.Resource.Id.Content);
                var rootView = activityRoot.RootView;
                return activityRoot != null && rootView != null && (rootView.Height - activityRoot.Height) > 150;
            }
        }

        /// <summary>
        /// Hides the soft key board.
        /// https://forums.xamarin.com/discussion/45442/xamarin-android-programmatically-hide-android-soft-input-keyboard-from-a-service
        /// </summary>
        public static void HideKeyboard()
        {
            try
            {
                var activityRoot = ConsortiumApp.CurrentActivity.Window.DecorView.FindViewById(global::Android.Resource.Id.Content);
                var rootView = activityRoot.RootView;
                if (rootView != null)
                {
                    InputMethodManager im = (InputMethodManager)ConsortiumApp.CurrentActivity.GetSystemService(Context.InputMethodService);
                    if (im != null)
                    {
                        rootView.HideKeyboard(im);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hides the keyboard for a view
        /// </summary>
        /// <param name="view"></param>
        /// <param name="imm"></param>
        public static void HideKeyboard(this View view, InputMethodManager imm)
        {
            if (view != null && imm != null)
            {
                imm.HideSoftInputFromWindow(view.WindowToken, 0);
            }
        }

        /// <summary>
        /// Shows the keyboard for a view
        /// </summary>
        /// <param name="view"></param>
        /// <param name="imm"></param>
        public static void ShowKeyboard(this View view, InputMethodManager imm)
        {
            if (view != null && imm != null)
            {
                imm.ShowSoftInput(view, ShowFlags.Implicit);
            }
        }

        /// <summary>
        /// Show the keyboard for the focus view
        /// </summary>
        /// <param name="focusView"></param>
        /// <param name="imm"></param>
        public static void RequestFocusWithKeyboard(this View focusView, InputMethodManager imm)
        {
            if (focusView != null)
            {
                focusView.RequestFocus();
                focusView.RequestFocusFromTouch();
                imm.ShowSoftInput(focusView, 0);
            }
        }
    }
}
