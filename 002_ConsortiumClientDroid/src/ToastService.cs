/*
 * Shows short or long Android toasts on the current activity's UI thread; the token-based
 * persistent toast operations are not supported on this platform.
 */
using Android.Views;
using Consortium.Client.Core;
using System;
using Android.App;
using Android.Support.V4.View;
using Android.Widget;
using Android.Graphics;
using Android.Runtime;

using Toast = Android.Widget.Toast;

namespace Consortium.Client.Droid
{
    [ConsortiumServiceAttribute]
    public class ToastService : IToastService
    {
        public void Show(string message, Core.ToastLength length)
        {
            Android.Widget.ToastLength tLength;
            // Only Core.ToastLength.Short maps to a short toast; every other value becomes Long.
            switch (length)
            {
                case Core.ToastLength.Short:
                    tLength = Android.Widget.ToastLength.Short;
                    break;
                default:
                    tLength = Android.Widget.ToastLength.Long;
                    break;
            }

            // Posted through the current activity, so a null CurrentActivity makes this call throw
            // a NullReferenceException.
            ConsortiumApp.CurrentActivity.RunOnUiThread(() =>
            { 
                var toast = Toast.MakeText(ConsortiumApp.CurrentContext, message, tLength);
                toast.Show();
            });
        }

        public void Show(string message)
        {
            // The one-argument overload uses the short duration.
            Show(message, Core.ToastLength.Short);
        }

        public ToastToken ShowAndKeep(string message, string[] buttons, Action<int> onClick)
        {
            // This member and the two after it always throw NotSupportedException.
            throw new NotSupportedException();
        }

        public void UpdateMessage(ToastToken token, string message)
        {
            throw new NotSupportedException();
        }

        public void Dismiss(ToastToken token)
        {
            throw new NotSupportedException();
        }
    }
}
