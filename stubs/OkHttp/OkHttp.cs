// Stand-in for the OkHttp classes (namespace MeldeVel.OkHttp) that 012's SiestaHttpClient calls: a small
// working HTTP client over System.Net.Http (request, headers, body, status, cookies, cancel, time-outs, SSL trust).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Java.Net;
using Java.Util.Concurrent;
using Javax.Net.Ssl;

namespace MeldeVel.OkHttp
{
	/// <summary>Makes calls; its settings apply to the calls made after they are set.</summary>
	public class OkHttpClient : Java.Lang.Object
	{
		private readonly object m_lock = new object();
		private HttpClient m_http;
		private CookieHandler m_cookieHandler;
		private SSLSocketFactory m_sslSocketFactory;
		private IHostnameVerifier m_hostnameVerifier;
		private long m_connectMs = 10000;
		private long m_readMs = 10000;
		private long m_writeMs = 10000;

		public int ConnectTimeout
		{
			get { return (int)m_connectMs; }
		}

		internal CookieHandler CookieHandler
		{
			get { return m_cookieHandler; }
		}

		/// <summary>Longest a call may take: connecting, then writing and reading.</summary>
		internal TimeSpan CallTimeout
		{
			// Sending a request and waiting for its headers share one limit: the connect time-out
			// plus the larger of the read and write time-outs. OkHttp instead applies its read and
			// write time-outs to each socket operation.
			get { return TimeSpan.FromMilliseconds(m_connectMs + Math.Max(m_readMs, m_writeMs)); }
		}

		public OkHttpClient SetCookieHandler(CookieHandler handler)
		{
			m_cookieHandler = handler;
			return this;
		}

		public void SetConnectTimeout(long timeout, TimeUnit unit)
		{
			m_connectMs = unit.ToMillis(timeout);
			Reset();
		}

		public void SetReadTimeout(long timeout, TimeUnit unit)
		{
			m_readMs = unit.ToMillis(timeout);
		}

		public void SetWriteTimeout(long timeout, TimeUnit unit)
		{
			m_writeMs = unit.ToMillis(timeout);
		}

		public OkHttpClient SetSslSocketFactory(SSLSocketFactory factory)
		{
			m_sslSocketFactory = factory;
			Reset();
			return this;
		}

		public OkHttpClient SetHostnameVerifier(IHostnameVerifier verifier)
		{
			m_hostnameVerifier = verifier;
			Reset();
			return this;
		}

		public Call NewCall(Request request)
		{
			return new Call(this, request);
		}

		internal HttpClient Http
		{
			get
			{
				lock (m_lock)
				{
					if (m_http == null)
					{
						var handler = new SocketsHttpHandler
						{
							UseCookies = false,
							AllowAutoRedirect = true,
							ConnectTimeout = TimeSpan.FromMilliseconds(m_connectMs)
						};
						var trust = m_sslSocketFactory == null ? null : m_sslSocketFactory.TrustManagers?.OfType<IX509TrustManager>().FirstOrDefault();
						var verifier = m_hostnameVerifier;
						// The platform's own check runs first. Only when it fails are the hostname
						// verifier and trust manager asked: the verifier with a null session, the
						// trust manager with the key type fixed to RSA. OkHttp asks the verifier
						// on every TLS connection and leaves chain trust to the factory's trust
						// managers alone.
						handler.SslOptions.RemoteCertificateValidationCallback = (sender, certificate, chain, errors) =>
						{
							if (errors == SslPolicyErrors.None) return true;
							string host = (sender as SslStream)?.TargetHostName;
							if ((errors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0 && (verifier == null || !verifier.Verify(host, null))) return false;
							if ((errors & ~SslPolicyErrors.RemoteCertificateNameMismatch) == 0) return true;
							if (trust == null || certificate == null) return false;
							try
							{
								var cert = new Java.Security.Cert.X509Certificate(new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate));
								trust.CheckServerTrusted(new[] { cert }, "RSA");
								return true;
							}
							catch (Exception)
							{
								return false;
							}
						};
						m_http = new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
					}
					return m_http;
				}
			}
		}

		private void Reset()
		{
			lock (m_lock)
			{
				m_http = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			lock (m_lock)
			{
				if (m_http != null) m_http.Dispose();
				m_http = null;
			}
		}
	}

	/// <summary>An HTTP request: URL, method, headers and body.</summary>
	public class Request : Java.Lang.Object
	{
		private readonly URL m_url;
		private readonly string m_method;
		private readonly List<KeyValuePair<string, string>> m_headers;
		private readonly RequestBody m_body;

		private Request(Builder builder)
		{
			m_url = builder.UrlValue;
			m_method = builder.MethodValue;
			m_headers = builder.HeaderList.ToList();
			m_body = builder.BodyValue;
		}

		public URL Url() { return m_url; }

		internal string Method() { return m_method; }

		internal RequestBody Body() { return m_body; }

		internal IEnumerable<KeyValuePair<string, string>> HeaderList
		{
			get { return m_headers; }
		}

		public class Builder : Java.Lang.Object
		{
			internal URL UrlValue;
			internal string MethodValue = "GET";
			internal RequestBody BodyValue;
			internal readonly List<KeyValuePair<string, string>> HeaderList = new List<KeyValuePair<string, string>>();

			public Builder Url(string url) { UrlValue = new URL(url); return this; }
			public Builder Get() { return Method("GET", null); }
			public Builder Post(RequestBody body) { return Method("POST", body); }
			public Builder Put(RequestBody body) { return Method("PUT", body); }
			public Builder Delete() { return Method("DELETE", null); }
			public Builder AddHeader(string name, string value) { HeaderList.Add(new KeyValuePair<string, string>(name, value)); return this; }

			/// <summary>
			/// Takes any method and body together. OkHttp rejects an empty method, a body on GET,
			/// and a POST or PUT without a body.
			/// </summary>
			public Builder Method(string method, RequestBody body)
			{
				MethodValue = method;
				BodyValue = body;
				return this;
			}

			public Request Build()
			{
				if (UrlValue == null) throw new Java.Lang.IllegalStateException("url == null");
				return new Request(this);
			}
		}
	}

	/// <summary>A media type such as application/json; charset=utf-8.</summary>
	public sealed class MediaType : Java.Lang.Object
	{
		private readonly string m_value;

		private MediaType(string value) { m_value = value; }

		/// <summary>
		/// Keeps any non-blank text as given, where OkHttp returns null for a media type it cannot
		/// parse.
		/// </summary>
		public static MediaType Parse(string value)
		{
			return string.IsNullOrWhiteSpace(value) ? null : new MediaType(value.Trim());
		}

		public override string ToString() { return m_value; }
	}

	/// <summary>A request body: its bytes and media type.</summary>
	public class RequestBody : Java.Lang.Object
	{
		private readonly byte[] m_content;
		private readonly MediaType m_contentType;

		private RequestBody(MediaType contentType, byte[] content)
		{
			m_contentType = contentType;
			m_content = content;
		}

		/// <summary>
		/// Always encodes as UTF-8 and adds no charset to the type. OkHttp encodes with the type's
		/// charset and appends charset=utf-8 when the type names none.
		/// </summary>
		public static RequestBody Create(MediaType contentType, string content)
		{
			return new RequestBody(contentType, Encoding.UTF8.GetBytes(content));
		}

		public static RequestBody Create(MediaType contentType, byte[] content)
		{
			return new RequestBody(contentType, content);
		}

		internal HttpContent ToContent()
		{
			var content = new ByteArrayContent(m_content);
			if (m_contentType != null) content.Headers.TryAddWithoutValidation("Content-Type", m_contentType.ToString());
			return content;
		}
	}

	/// <summary>Receives the outcome of an enqueued call.</summary>
	public interface ICallback : Android.Runtime.IJavaObject
	{
		void OnFailure(Request request, Java.IO.IOException e);
		void OnResponse(Response response);
	}

	/// <summary>One request made ready to run; runs once, and can be canceled.</summary>
	public class Call : Java.Lang.Object
	{
		private readonly OkHttpClient m_client;
		private readonly Request m_request;
		private readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		private bool m_executed;

		internal Call(OkHttpClient client, Request request)
		{
			m_client = client;
			m_request = request;
		}

		public void Cancel()
		{
			m_cancel.Cancel();
		}

		public void Enqueue(ICallback callback)
		{
			lock (m_cancel)
			{
				if (m_executed) throw new Java.Lang.IllegalStateException("Already Executed");
				m_executed = true;
			}
			Task.Run(() => Run(callback));
		}

		private async Task Run(ICallback callback)
		{
			Response response;
			var timeout = new CancellationTokenSource(m_client.CallTimeout);
			try
			{
				using (var linked = CancellationTokenSource.CreateLinkedTokenSource(m_cancel.Token, timeout.Token))
				{
					var uri = m_request.Url().ToURI();
					var message = new HttpRequestMessage(new HttpMethod(m_request.Method()), uri);
					if (m_request.Body() != null) message.Content = m_request.Body().ToContent();
					foreach (var header in m_request.HeaderList)
					{
						if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
							message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
					var cookies = m_client.CookieHandler;
					if (cookies != null)
					{
						foreach (var header in cookies.Get(uri, new Dictionary<string, IList<string>>()))
							message.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}

					var reply = await m_client.Http.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, linked.Token).ConfigureAwait(false);
					response = new Response(reply, timeout);
					if (cookies != null) cookies.Put(uri, response.Headers().ToMultimap());
				}
			}
			catch (Exception ex)
			{
				timeout.Dispose();
				string reason = m_cancel.IsCancellationRequested ? "Canceled" : timeout.IsCancellationRequested ? "timeout" : ex.Message;
				callback.OnFailure(m_request, new Java.IO.IOException(reason));
				return;
			}
			callback.OnResponse(response);
		}
	}

	/// <summary>Response headers, names as the server sent them.</summary>
	public sealed class Headers : Java.Lang.Object
	{
		private readonly List<KeyValuePair<string, string>> m_values;

		internal Headers(List<KeyValuePair<string, string>> values) { m_values = values; }

		public ICollection<string> Names()
		{
			return m_values.Select(h => h.Key).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
		}

		public IList<string> Values(string name)
		{
			return m_values.Where(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)).Select(h => h.Value).ToList();
		}

		public string Get(string name)
		{
			return Values(name).LastOrDefault();
		}

		internal IDictionary<string, IList<string>> ToMultimap()
		{
			return Names().ToDictionary(n => n, Values);
		}
	}

	/// <summary>A response: status, headers and the body, read as it arrives.</summary>
	public class Response : Java.Lang.Object
	{
		private readonly HttpResponseMessage m_message;
		private readonly Headers m_headers;
		private readonly ResponseBody m_body;

		internal Response(HttpResponseMessage message, CancellationTokenSource timeout)
		{
			m_message = message;
			var headers = message.Headers.Concat(message.Content.Headers)
				.SelectMany(h => h.Value.Select(v => new KeyValuePair<string, string>(h.Key, v)))
				.ToList();
			m_headers = new Headers(headers);
			m_body = new ResponseBody(message.Content, timeout);
		}

		public int Code() { return (int)m_message.StatusCode; }
		public string Message() { return m_message.ReasonPhrase; }
		public Headers Headers() { return m_headers; }
		public IList<string> Headers(string name) { return m_headers.Values(name); }
		public string Header(string name) { return m_headers.Get(name); }
		public ResponseBody Body() { return m_body; }
	}

	/// <summary>A response body; its stream is opened once and read as the bytes arrive.</summary>
	public class ResponseBody : Java.Lang.Object
	{
		private readonly HttpContent m_content;
		private readonly CancellationTokenSource m_timeout;
		private Stream m_stream;

		internal ResponseBody(HttpContent content, CancellationTokenSource timeout)
		{
			m_content = content;
			m_timeout = timeout;
		}

		public long ContentLength()
		{
			return m_content.Headers.ContentLength ?? -1;
		}

		public Stream ByteStream()
		{
			lock (m_content)
			{
				if (m_stream == null) m_stream = m_content.ReadAsStream(m_timeout.Token);
				return m_stream;
			}
		}

		public byte[] Bytes()
		{
			using (var copy = new MemoryStream())
			{
				ByteStream().CopyTo(copy);
				return copy.ToArray();
			}
		}

		public void Close()
		{
			Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			m_content.Dispose();
			m_timeout.Dispose();
		}
	}
}
