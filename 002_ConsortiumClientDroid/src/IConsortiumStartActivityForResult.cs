/*
 * Contract for objects that launch an Android Intent with a request code and publish the outcome
 * through the OnIntentResult event.
 */
using System;
using Android.Content;
using Consortium.Client.Core;
using Consortium.Client.Droid.Extensions;
using Consortium.Client.Core.Extensions;

namespace Consortium.Client.Droid
{
    public interface IConsortiumStartActivityForResult
    {
        event EventHandler<ConsortiumIntentResultEventArgs> OnIntentResult;
        void StartActivityForResult(Intent intent, int code);
    }
}
