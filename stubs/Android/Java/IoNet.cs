// Stand-in for Java.IO, Java.Net, Java.Nio and Java.Util(.Concurrent) of Mono.Android: files on the local disk, cookies kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Java.IO
{
	public interface ICloseable : IJavaObject
	{
		void Close();
	}

	public class IOException : Java.Lang.Exception
	{
		public IOException() { }
		public IOException(string message) : base(message) { }
	}

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException(string message) : base(message) { }
	}

	public class File : Java.Lang.Object
	{
		public File(string path) { Path = path; }
		public File(string parent, string child) : this(System.IO.Path.Combine(parent ?? string.Empty, child)) { }
		public File(File parent, string child) : this(parent?.Path, child) { }
		public string Path { get; }
		public string AbsolutePath { get { return System.IO.Path.GetFullPath(Path); } }
		public string Name { get { return System.IO.Path.GetFileName(Path); } }
		public bool IsDirectory { get { return System.IO.Directory.Exists(Path); } }
		public bool IsFile { get { return System.IO.File.Exists(Path); } }
		public bool Exists() { return IsFile || IsDirectory; }
		public long Length() { return IsFile ? new System.IO.FileInfo(Path).Length : 0; }
		public bool Mkdirs() { if (IsDirectory) return false; System.IO.Directory.CreateDirectory(Path); return true; }
		public bool Delete()
		{
			if (IsFile) { System.IO.File.Delete(Path); return true; }
			if (IsDirectory && !System.IO.Directory.EnumerateFileSystemEntries(Path).Any()) { System.IO.Directory.Delete(Path); return true; }
			return false;
		}
		public override string ToString() { return Path; }
		/// <summary>
		/// Two files are equal when their paths match after resolving to full paths, so "a" and
		/// "./a" are equal; Java's File.equals compares the path strings as written.
		/// </summary>
		public override bool Equals(object obj) { return obj is File f && f.AbsolutePath == AbsolutePath; }
		public override int GetHashCode() { return AbsolutePath.GetHashCode(); }
	}
}

namespace Java.Net
{
	public sealed class URL : Java.Lang.Object
	{
		readonly Uri m_uri;
		public URL(string spec)
		{
			// Any absolute URI passes, whatever its scheme; Java's URL constructor throws
			// MalformedURLException for a protocol it has no handler for.
			if (!Uri.TryCreate(spec, UriKind.Absolute, out m_uri))
			{
				throw new MalformedURLException("no protocol: " + spec);
			}
		}
		public string Host { get { return m_uri.Host; } }
		public string Path { get { return m_uri.AbsolutePath; } }
		public Uri ToURI() { return m_uri; }
		public override string ToString() { return m_uri.OriginalString; }
	}

	public class MalformedURLException : Java.IO.IOException
	{
		public MalformedURLException(string message) : base(message) { }
	}

	public class HttpCookie : Java.Lang.Object
	{
		public HttpCookie(string name, string value) { Name = name; Value = value; }
		public string Name { get; }
		public string Value { get; set; }
		public string Domain { get; set; }
		public string Path { get; set; }
		/// <summary>
		/// Starts at 0, so ToString gives the plain name=value form; Java's HttpCookie constructor
		/// sets version 1.
		/// </summary>
		public int Version { get; set; }
		public bool Secure { get; set; }

		public override string ToString()
		{
			if (Version <= 0)
			{
				return Name + "=" + Value;
			}
			var s = Name + "=\"" + Value + "\"";
			if (Path != null)
			{
				s += ";$Path=\"" + Path + "\"";
			}
			if (Domain != null)
			{
				s += ";$Domain=\"" + Domain + "\"";
			}
			return s;
		}

		public static bool DomainMatches(string domain, string host)
		{
			if (domain == null || host == null)
			{
				return false;
			}
			domain = domain.TrimStart('.');
			return string.Equals(domain, host, StringComparison.OrdinalIgnoreCase) || host.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase);
		}
	}

	public abstract class CookiePolicy : Java.Lang.Object
	{
		public static readonly CookiePolicy AcceptAll = new Policy((u, c) => true);
		public static readonly CookiePolicy AcceptNone = new Policy((u, c) => false);
		public static readonly CookiePolicy AcceptOriginalServer = new Policy((u, c) => c.Domain == null || HttpCookie.DomainMatches(c.Domain, u.Host));
		public abstract bool ShouldAccept(Uri uri, HttpCookie cookie);

		sealed class Policy : CookiePolicy
		{
			readonly Func<Uri, HttpCookie, bool> m_accept;
			public Policy(Func<Uri, HttpCookie, bool> accept) { m_accept = accept; }
			public override bool ShouldAccept(Uri uri, HttpCookie cookie) { return m_accept(uri, cookie); }
		}
	}

	public abstract class CookieHandler : Java.Lang.Object
	{
		public abstract IDictionary<string, IList<string>> Get(Uri uri, IDictionary<string, IList<string>> requestHeaders);
		public abstract void Put(Uri uri, IDictionary<string, IList<string>> responseHeaders);
	}

	/// <summary>Keeps the cookies that its policy accepts from Set-Cookie headers, and gives them back for matching requests.</summary>
	public class CookieManager : CookieHandler
	{
		readonly List<HttpCookie> m_cookies = new List<HttpCookie>();
		CookiePolicy m_policy = CookiePolicy.AcceptOriginalServer;

		public void SetCookiePolicy(CookiePolicy policy) { m_policy = policy ?? CookiePolicy.AcceptOriginalServer; }
		public IList<HttpCookie> Cookies { get { lock (m_cookies) return m_cookies.ToList(); } }

		public override IDictionary<string, IList<string>> Get(Uri uri, IDictionary<string, IList<string>> requestHeaders)
		{
			List<string> values;
			lock (m_cookies)
			{
				// The Secure flag is not checked, so secure cookies also go out over http; Java's
				// CookieManager sends them only on https.
				values = m_cookies.Where(c => (c.Domain == null || HttpCookie.DomainMatches(c.Domain, uri.Host)) && (c.Path == null || uri.AbsolutePath.StartsWith(c.Path))).Select(c => c.ToString()).ToList();
			}
			var result = new Dictionary<string, IList<string>>();
			if (values.Count > 0)
			{
				result["Cookie"] = new List<string> { string.Join("; ", values) };
			}
			return result;
		}

		public override void Put(Uri uri, IDictionary<string, IList<string>> responseHeaders)
		{
			foreach (var header in responseHeaders.Where(h => string.Equals(h.Key, "Set-Cookie", StringComparison.OrdinalIgnoreCase)))
			{
				foreach (var line in header.Value)
				{
					var parts = line.Split(';').Select(p => p.Trim()).ToArray();
					var eq = parts[0].IndexOf('=');
					if (eq <= 0)
					{
						continue;
					}
					var cookie = new HttpCookie(parts[0].Substring(0, eq), parts[0].Substring(eq + 1));
					foreach (var p in parts.Skip(1))
					{
						var kv = p.Split(new[] { '=' }, 2);
						if (kv[0].Equals("domain", StringComparison.OrdinalIgnoreCase) && kv.Length > 1) cookie.Domain = kv[1];
						else if (kv[0].Equals("path", StringComparison.OrdinalIgnoreCase) && kv.Length > 1) cookie.Path = kv[1];
						else if (kv[0].Equals("secure", StringComparison.OrdinalIgnoreCase)) cookie.Secure = true;
					}
					// A cookie without Domain or Path keeps null, which Get treats as matching
					// every host and path; Java's CookieManager fills both in from the URI.
					// Expires and Max-Age are not read.
					if (!m_policy.ShouldAccept(uri, cookie))
					{
						continue;
					}
					lock (m_cookies)
					{
						m_cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain && c.Path == cookie.Path);
						m_cookies.Add(cookie);
					}
				}
			}
		}
	}
}

namespace Java.Nio
{
	/// <summary>A buffer of an image plane; no camera here makes one.</summary>
	public abstract class ByteBuffer : Java.Lang.Object
	{
		public abstract int Remaining();
		public abstract ByteBuffer Get(byte[] dst);
	}
}

namespace Java.Util.Concurrent
{
	public sealed class TimeUnit : Java.Lang.Object
	{
		readonly long m_nanos;
		readonly string m_name;
		TimeUnit(string name, long nanos) { m_name = name; m_nanos = nanos; }
		public static readonly TimeUnit Milliseconds = new TimeUnit("MILLISECONDS", 1000000);
		public long ToMillis(long duration) { return duration * m_nanos / 1000000; }
		public override string ToString() { return m_name; }
	}
}
