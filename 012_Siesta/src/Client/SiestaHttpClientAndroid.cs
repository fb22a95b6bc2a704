/*
 * Implements the Siesta send and download operations on top of OkHttp. SendInternal turns a
 * RestRequest into an OkHttp request, enqueues it and ties the request's cancellation token to the
 * call. Send then copies status, headers and body into a RestReply, while DownloadFile hands the
 * response to a DownloadTask that writes it to disk. A cancelled request yields a reply marked by
 * SetCanceled rather than an exception. The client stores no response cookies, and
 * SetTrustUnsignedSSL swaps in the trust manager and hostname verifier classes below.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using System.IO;
using MeldeVel.OkHttp;
using Java.Net;
using Org.Apache.Http.Conn.Scheme;
using Java.Security;
using Javax.Net.Ssl;
using Java.Util.Concurrent;


namespace Siesta.Client
{
	// SSL authentication workaround. This will treat all HTTPS connections as trusted.
	internal class UnsafeTrustManager : Java.Lang.Object, IX509TrustManager
	{
		public void CheckClientTrusted( Java.Security.Cert.X509Certificate[] chain, string authType )
		{
		}

		public void CheckServerTrusted( Java.Security.Cert.X509Certificate[] chain, string authType )
		{
		}

		public Java.Security.Cert.X509Certificate[] GetAcceptedIssuers()
		{
			return null;
		}
	}


	internal class UnsafeHostnameVerifier : Java.Lang.Object, IHostnameVerifier
	{
		public bool Verify( string hostname, ISSLSession session )
		{
			Log.Debug( "Trusting host {0} with invalid SSL", hostname );
			return true;
		}
	}


	public class SiestaHttpClient : ISiestaSend, IDisposable
	{
		private OkHttpClient		m_client;
		private CookieManager		m_cookieManager;
		private bool				m_trustingUnsignedSSL;
        /// <summary>
        /// Buffer size in bytes given to each DownloadTask; the constructor sets it to 1000000.
        /// </summary>
        public int DownloadChunkSize { get; set; }


        public SiestaHttpClient() : this( false )
		{
		}


        public SiestaHttpClient( bool trustUnsignedSSL )
		{
		    DownloadChunkSize = 1000000;
			m_client = new OkHttpClient();
			m_cookieManager = new CookieManager();
			// With AcceptNone no cookies from responses are stored, so each request carries only
			// the cookies its own headers add.
			m_cookieManager.SetCookiePolicy( CookiePolicy.AcceptNone );
			m_client.SetCookieHandler( m_cookieManager );
			SetTrustUnsignedSSL( trustUnsignedSSL );
		}


		public int TimeoutMs
		{
			// Reading returns only the connect timeout, while setting applies the same value to
			// the connect, read and write timeouts.
			get { return m_client.ConnectTimeout; }
			set
			{
				m_client.SetConnectTimeout( value, TimeUnit.Milliseconds);
				m_client.SetReadTimeout   ( value, TimeUnit.Milliseconds);
				m_client.SetWriteTimeout  ( value, TimeUnit.Milliseconds);
			}
		}


        public void Dispose()
        {
            if (m_client != null)
            {
                m_client.Dispose();
                m_client = null;
            }
        }


		public void SetTrustUnsignedSSL( bool trust )
		{
			// Acts only when the setting changes, so repeated calls with the same value leave the
			// client as it is; the flag records which configuration is installed.
			if( trust == true && m_trustingUnsignedSSL == false )
			{
				var context = SSLContext.GetInstance ("SSL");
				context.Init (null, new [] {new UnsafeTrustManager () }, new SecureRandom ());
				m_client.SetSslSocketFactory( context.SocketFactory );
				m_client.SetHostnameVerifier( new UnsafeHostnameVerifier() );
				m_trustingUnsignedSSL = true;
			}
			else if( trust == false && m_trustingUnsignedSSL == true )
			{
				m_client.SetSslSocketFactory( null );
				m_client.SetHostnameVerifier( null );
				m_trustingUnsignedSSL = false;
			}
		}


        private async Task <Response> SendInternal<T>(RestRequest request, RestReply<T> reply) where T : class
        {
            // Build up the Request object

            // Body depends upon the request method
            var builder = new Request.Builder()
                    .Url(request.Route);

            // The body is built before the method is checked so each case can test whether one is
            // present: GET forbids a body, POST and PUT require one, DELETE ignores it, and other
            // methods pass it through as it is.
            var requestBody = ContentDecoder.GetRequestBody(request, request.BodyText);
            switch (request.Method.ToString())
            {
                case HttpMethods.GET:
                {
                    if (requestBody != null)
                    {
                        throw new InvalidOperationException("Cannot send a body in a request for resource " + request.Route);
                    }
                    builder.Get();
                }
                break;

                case HttpMethods.POST:
                {
                    if (requestBody == null)
                    {
                        throw new InvalidOperationException("Must add valid body for POST requests in " + request.Route);
                    }


                    builder.Post(requestBody);
                }
                break;

                case HttpMethods.PUT:
                {
                    if (requestBody == null)
                    {
                        throw new InvalidOperationException("Must add valid body for PUT requests in " + request.Route);
                    }

                    builder.Put(requestBody);
                }
                break;

                case HttpMethods.DELETE: builder.Delete(); break;

                default: builder.Method(request.Method.ToString(), requestBody); break;
            }

            // Headers
            foreach (var h in request.Headers)
            {
                // Header names are matched case-insensitively, so Content-Type in any casing is
                // left out of the added headers.
                switch (h.Key.ToLower())
                {
                    case "content-type": break; // Content-Type is read-only

                    default:
                        builder.AddHeader(h.Key, h.Value);
                        break;
                }
            }

            // The client's cookies for this request came in with the headers above

            Request okHttpRequest = builder.Build();
            var call = m_client.NewCall(okHttpRequest);
            // Cancelling the token cancels the OkHttp call on a pool thread; disposing the
            // registration once the call finishes stops a later cancel from reaching it.
            using (request.CancelToken.Register(() => Task.Run(() => call.Cancel())))
            {
                try
                {
                    return await call.EnqueueAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // Failures are reported on the reply only after cancellation; the null return
                    // tells Send and DownloadFile to return the reply at once without reading a
                    // response.
                    if (!request.CancelToken.IsCancellationRequested)
                        throw;
                    reply.SetCanceled(ex);
                    return null;
                }
            }
        }


	    void AddHeaders<T>(Response response, RestReply<T> reply) where T : class
	    {
			// Copy the headers out
			reply.Message = response.Message();
			reply.Code = response.Code();
			reply.Headers = new Dictionary<string, string>();

			var headerSet = response.Headers();
			foreach(var headerName in headerSet.Names())
			{
				var headerValues = response.Headers(headerName);
				// Repeated headers are joined with "; ", so two Set-Cookie values a=1 and b=2
				// become "a=1; b=2".
				var headerValue = string.Join("; ", headerValues);
				reply.Headers.Add( headerName, headerValue );
				// Cookie values are kept out of the log, and every other header is logged in full.
				Log.Debug( "RESPONSE HEADER : {0} = {1}", headerName, headerName.ToLower() == "set-cookie" ? "<hidden>" : headerValue);
			}
	    }


	    public async Task<RestReply<T>> Send<T>( RestRequest request ) where T : class
		{
			RestReply<T> reply = new RestReply<T>();
		
			// Use async to generate a response
			Response response = await SendInternal(request, reply);

			if (response == null)
			{
                return reply;
			}
			AddHeaders(response, reply);

		    // Fill in the reply
		    var responseBody = response.Body();
		    // ContentLength is cast to int, and -1 for an unknown length selects the read-to-end
		    // branch below.
		    int contentSize = responseBody != null ? (int)responseBody.ContentLength() : 0;
            if (contentSize > 0)
            {
                // Copy the body 
                reply.Content = new byte[contentSize];

                try
                {
                    request.CancelToken.ThrowIfCancellationRequested();

                    long bytesToRead = contentSize;
                    long bytesAddedBase = 0;

                    while (bytesToRead > 0)
                    {
                        // Each read continues after the bytes already copied: for a 10000-byte
                        // body, reads of 6000 and 4000 fill offsets 0 to 5999 and 6000 to 9999 and
                        // bring bytesToRead to 0.
                        var bytesAdded = await responseBody.ByteStream().ReadAsync(reply.Content, (int) bytesAddedBase,
                            (int) bytesToRead, request.CancelToken).ConfigureAwait(false);
                        if (bytesAdded > 0)
                        {
                            bytesAddedBase += bytesAdded;
                            bytesToRead -= bytesAdded;
                        }
                        else
                        {
                            // A stream that ends before the declared length returns the partial
                            // reply with code -3 instead of throwing; the finally block still
                            // closes the body.
                            reply.Message = string.Format("Failed to read content, read {0}, expecting {1}", bytesAddedBase, contentSize);
                            reply.Code = -3;
                            return reply;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Cancellation from the token or from ReadAsync becomes a canceled reply;
                    // other errors pass on to the caller.
                    if (ex is TaskCanceledException || ex is OperationCanceledException)
                        return reply.SetCanceled(ex);
                    throw;
                }
                finally
                {
                    responseBody.Close();
                }
            }
            else if (contentSize < 0)
		    {
                // Content length was not specified (content-length is -1.). Which can be the case when the response being returned is 
                // from a Web Server doing Chunked Encoding. To satisfy this scenario we read from the ByteStream till the end of Stream is reached.

                // http://square.github.io/okhttp/3.x/okhttp/okhttp3/Response.html#body--
                // the response body's content length or -1 if it is unknown.

                try
                {
                    request.CancelToken.ThrowIfCancellationRequested();

                    // The blocking byte-by-byte read runs on a pool thread, and cancellation is
                    // checked only before it starts.
                    await Task.Run(() =>
                    {
                        var content = new List<byte>(32768);

                        using (var responseByteStream = responseBody.ByteStream())
                        {
                            int bytesRead = responseByteStream.ReadByte();

                            while (bytesRead != -1)
                            {
                                content.Add(Convert.ToByte(bytesRead));

                                bytesRead = responseByteStream.ReadByte();
                            }
                        }

                        reply.Content = content.ToArray();
                    });
                }
                catch (Exception ex)
                {
                    if (ex is TaskCanceledException || ex is OperationCanceledException)
                        return reply.SetCanceled(ex);
                    throw;
                }
            }
            else if (responseBody != null)
            {
                // A zero-length body is closed without being read, which leaves Content null, so
                // no decompression is tried.
                responseBody.Close();
            }

            if (reply.Content != null)
            {
                // Check to see if we have encoding, otherwise okhttp won't inflate
                var contentEncoding = response.Header("Content-Encoding");
                if (contentEncoding != null &&
                    contentEncoding.ToLower() == "gzip")
                {
                    // Decompression runs after the whole body is in memory, on both the
                    // known-length and unknown-length paths.
                    reply.Content = Client.Android.GZipUtilities.Decompress(reply.Content);
                }
            }

            return reply;
		}

		public async Task<RestReply<string>> DownloadFile( RestRequest request, string path, Action<long, long> progressCallback )
		{
			RestReply<string> reply = new RestReply<string>();

			// Use async to generate a response
			Response response = await SendInternal( request, reply );

			if (response == null)
			{
				return reply;
			}
			AddHeaders(response, reply);

			Stopwatch sw = new Stopwatch();
			sw.Start();

            // The download runs as an Android AsyncTask, and its WaitToken completes when the file
            // has been written or the read has failed.
            var task = new Siesta.Client.Android.DownloadTask(response, request.CancelToken, path, progressCallback, DownloadChunkSize);
			task.Execute();

			try
			{
                await task.WaitToken;
			}
            catch (Exception ex)
			{
				// A cancel inside the task faults it with OperationCanceledException, which the
				// await rethrows and this branch turns into a canceled reply; other errors,
				// including a zero-length body, pass on to the caller.
				if (ex is TaskCanceledException || ex is OperationCanceledException)
					return reply.SetCanceled( ex );
				throw;
			}

			if (task.WaitToken.IsCanceled || task.WaitToken.IsFaulted)
			{
				return reply.SetCanceled(task.WaitToken.Exception);
			}

			// Adds the time spent writing the file to whatever response time the reply already
			// holds.
			reply.ResponseMs = reply.ResponseMs + (int)sw.ElapsedMilliseconds;

			// On success the reply's object is the path written, not the content.
			reply.Object = path;
			return reply;
		}
	}
}
