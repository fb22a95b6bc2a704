// Stand-in for Java.Security, Javax.Net(.Ssl) and Org.Apache.Http.Conn.Scheme of Mono.Android: SSL settings are kept as given, for the HTTP stand-in to read.
using System;
using Android.Runtime;

namespace Java.Security
{
	public class SecureRandom : Java.Lang.Object
	{
	}
}

namespace Java.Security.Cert
{
	public abstract class Certificate : Java.Lang.Object
	{
	}

	public class X509Certificate : Certificate
	{
		public X509Certificate(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) { Certificate = certificate; }
		public System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate { get; }
	}
}

namespace Javax.Net
{
	public abstract class SocketFactory : Java.Lang.Object
	{
	}
}

namespace Javax.Net.Ssl
{
	public interface IKeyManager : IJavaObject { }
	public interface ITrustManager : IJavaObject { }

	public interface IX509TrustManager : ITrustManager
	{
		void CheckClientTrusted(Java.Security.Cert.X509Certificate[] chain, string authType);
		void CheckServerTrusted(Java.Security.Cert.X509Certificate[] chain, string authType);
		Java.Security.Cert.X509Certificate[] GetAcceptedIssuers();
	}

	public interface ISSLSession : IJavaObject
	{
		string PeerHost { get; }
		string Protocol { get; }
	}

	public interface IHostnameVerifier : IJavaObject
	{
		bool Verify(string hostname, ISSLSession session);
	}

	public class SSLSocketFactory : SocketFactory
	{
		public SSLSocketFactory(SSLContext context) { Context = context; }
		public SSLContext Context { get; }
		public ITrustManager[] TrustManagers { get { return Context?.TrustManagers; } }
	}

	public class SSLContext : Java.Lang.Object
	{
		SSLContext(string protocol) { Protocol = protocol; }
		public string Protocol { get; }
		public IKeyManager[] KeyManagers { get; private set; }
		public ITrustManager[] TrustManagers { get; private set; }
		public Java.Security.SecureRandom Random { get; private set; }
		public SSLSocketFactory SocketFactory { get; private set; }
		/// <summary>
		/// Any protocol name is accepted; Java throws NoSuchAlgorithmException for one it does not
		/// support.
		/// </summary>
		public static SSLContext GetInstance(string protocol) { return new SSLContext(protocol); }
		public void Init(IKeyManager[] km, ITrustManager[] tm, Java.Security.SecureRandom random)
		{
			KeyManagers = km;
			// Null managers stay null rather than being replaced by the platform defaults that
			// Java uses.
			TrustManagers = tm;
			Random = random;
			SocketFactory = new SSLSocketFactory(this);
		}
	}
}

namespace Org.Apache.Http.Conn.Scheme
{
	public sealed class Scheme : Java.Lang.Object
	{
		public Scheme(string name, int defaultPort) { Name = name; DefaultPort = defaultPort; }
		public string Name { get; }
		public int DefaultPort { get; }
	}
}
