/*
 * Lets an OkHttp Call, which reports through callbacks, be awaited: EnqueueAsync gives the call a
 * callback object whose TaskCompletionSource completes with the Response or faults with the
 * failure.
 */
using System;
using System.Threading.Tasks;
using Java.Lang;
using MeldeVel.OkHttp;
using Object = System.Object;

namespace Siesta.Client
{
    public static class AwaitableOkHttp
    {
        class OkTaskCallback : Java.Lang.Object, ICallback
        {
            readonly TaskCompletionSource<Response> tcs = new TaskCompletionSource<Response> ( );

            public Task<Response> Task { get { return tcs.Task; } }

            public void OnFailure(Request p0, Java.IO.IOException p1)
            {
				// An IOException whose message reports a failed hostname check for the request's
				// own host becomes a WebException with TrustFailure status, so callers can tell it
				// apart from other network errors.
				if(p1.Message == string.Format( "Hostname '{0}' was not verified", p0.Url().Host ) )
				{
					tcs.TrySetException( new System.Net.WebException ( p1.LocalizedMessage, System.Net.WebExceptionStatus.TrustFailure ) );
				}
				else
				{
					tcs.TrySetException( p1 );
				}
            }

            public void OnResponse(Response p0)
            {
                tcs.TrySetResult( p0 );
            }
        }

        public static Task<Response> EnqueueAsync(this Call call)
        {
            var ret = new OkTaskCallback ( );

            call.Enqueue (ret);

            return ret.Task;
        }
    }
}
