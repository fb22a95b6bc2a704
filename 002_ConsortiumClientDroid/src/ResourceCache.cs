using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Threading;

using Siesta;

using Consortium.Client.Core;
using Consortium.Client.Core.Utility;

namespace Consortium.Client.Droid
{
	/// <summary>
	/// Handles caching of resources,
	/// caches them locally for fast loading in the future.
	/// 
	/// Resources will be addressed with their URL, or (if a cache extension is passed) a modified
	/// version of the URL.
	/// </summary>
	[ConsortiumService]
	public class ResourceCache : IResourceCache
	{
		public const string c_cachePath = "library://Caches/DownloadCache";
		public const string c_defaultCacheExtension = ".dat";	// Extension to be added to cached resources (if the extension is not passed in)
		public int TTLInDays { get; set; }

		protected ILogger m_logger;
		protected FileService m_file;
		protected string m_cachePath;
		Consortium.Client.Core.RestClient m_client;
		SemaphoreSlim m_throttler;	// Limits the rate of downloading to avoid DDOS hits
		MD5 m_hash;
		Dictionary<string, string> m_schemes;

		public ResourceCache(FileService file, Consortium.Client.Core.RestClient client, ILogger logger)
		{
			m_logger = logger;
			m_client = client;
			m_file = file;
			m_cachePath = m_file.SystemPath(c_cachePath);
			TTLInDays = 14;
			m_hash = MD5.Create();
			m_throttler = new SemaphoreSlim(1);	// only one request at a time
			m_schemes = new Dictionary<string, string>();
			m_schemes.Add("http", "http://");
			m_schemes.Add("https", "https://");
			m_schemes.Add("processed", "processed://");
			m_file.MkDir(c_cachePath);
		}

		public void RegisterScheme(string scheme, string root)
		{
			m_schemes.Add(scheme, root);
		}
		public void PurgeAll()
		{
			DirectoryInfo directory = new DirectoryInfo(m_cachePath);
			foreach (System.IO.FileInfo file in directory.GetFiles())
			{
				file.Delete();
			}
			foreach (DirectoryInfo dir in directory.GetDirectories())
			{
				dir.Delete(true);
			}
		}

		/// <summary>
		/// Purge the specified address.
		/// </summary>
		/// <param name="address">Address.</param>
		/// <param name="ext">Ext.</param>
		public bool Purge(string address, string ext = c_defaultCacheExtension)
		{
			if (address == null)
				throw new NullReferenceException("ResourceCache: Address cannot be null");
			
			string path = null;
			if (GetCachePath(address, out path, ext))	// if address found on cache
			{
				try
				{
					System.IO.File.Delete(path);
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Determines if a resource exists in the cache or system.
		/// </summary>
		/// <returns><c>true</c> if this instance exists the specified address path; otherwise, <c>false</c>.</returns>
		/// <param name="address">Address.</param>
		/// <param name="path">Path.</param>
		/// <param name="ext">Ext.</param>
		public bool Exists(string address, out string path, string ext = c_defaultCacheExtension)
		{
			if (address == null)
				throw new NullReferenceException("ResourceCache: Address cannot be null");
			
			if (GetCachePath(address, out path, ext))
			{
				if (System.IO.File.Exists(path))
					return true;
			}
			else if (m_file.Exists(address))
			{
				path = m_file.SystemPath(address);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Put the specified address and data.
		/// </summary>
		/// <param name="address">Address.</param>
		/// <param name="data">Data.</param>
		/// <param name="ext">Ext.</param>
		public void Put(string address, byte[] data, string ext = c_defaultCacheExtension)
		{
			if (address == null)
				throw new NullReferenceException("ResourceCache: Address cannot be null");
			
			string path = null;
			if (GetCachePath(address, out path, ext))
			{
				System.IO.File.WriteAllBytes(path, data);
			}
		}

		/// <summary>
		/// Given an address, retrieves it from the web or cache. If the
		/// data does not exist in the cache, retrieve from web using the given URL.
		/// </summary>
		/// <param name="address">Address.</param>
		/// <param name="cancelToken">Cancel token.</param>
		/// <param name="ext">Ext.</param>
		public async Task<string> GetPath(string address, CancellationToken cancelToken, string ext = c_defaultCacheExtension)
		{
			string path = null;
			lock (string.Intern(address))
			{
				// Attempt to retrieve from the cache first
				if (Exists(address, out path, ext))
				{
					return path;
				}
			}

			await m_throttler.WaitAsync(cancelToken).ConfigureAwait(false);
			RestReply<byte[]> response;
			try
			{
				response = await m_client.Get<byte[]>(address, cancelToken).ConfigureAwait(false);
			}
			catch (OperationCanceledException e)
			{
				m_logger.Error("ResourceCache: ERROR, {0}, {1}", e.Message, address);
				m_throttler.Release();
				throw;
			}
			catch (Exception e)
			{
				m_logger.Error("ResourceCache: ERROR, {0}, {1}", e.Message, address);
				m_throttler.Release();
				return null;
			}

			bool success = false;
			try
			{
				if (response.Success)
				{
					lock (string.Intern(address))
					{
						if (!File.Exists(path))
						{
							using (FileStream output = File.Create(path))
								output.Write(response.Content, 0, response.Content.Length);
						}
					}
					success = true;
				}
				else
				{
					m_logger.Error("ResourceCache: ERROR, {0}, {1}, {2}, {3}", response.Code, response.Message, response.MediaType, address);
				}
			}
			finally
			{
				m_throttler.Release();
			}

			return success ? path : null;
		}

		/// <summary>
		/// Gets the bytes.
		/// </summary>
		/// <returns>The bytes.</returns>
		/// <param name="address">Address.</param>
		/// <param name="cancelToken">Cancel token.</param>
		/// <param name="ext">Ext.</param>
		public async Task<byte[]> GetBytes(string address, CancellationToken cancelToken, string ext = c_defaultCacheExtension)
		{
			string path = null;
			lock (string.Intern(address))
			{
				// Attempt to retrieve from the cache first
				if (Exists(address, out path, ext))
				{
					return m_file.ReadBytes(path);
				}
			}

			await m_throttler.WaitAsync(cancelToken).ConfigureAwait(false);
			RestReply<byte[]> response;
			byte[] data;
			try
			{
				response = await m_client.Get<byte[]>(address, cancelToken).ConfigureAwait(false);
			}
			catch (OperationCanceledException e)
			{
				m_logger.Error("ResourceCache: ERROR, {0}, {1}", e.Message, address);
				m_throttler.Release();
				throw;
			}
			catch (Exception e)
			{
				m_logger.Error("ResourceCache: ERROR, {0}, {1}", e.Message, address);
				m_throttler.Release();
				return null;
			}

			data = null;
			try
			{
				if (response.Success)
				{
					lock (string.Intern(address))
					{
						data = response.Content;
						if (!File.Exists(path))
						{
							lock (string.Intern(address))
							{
								File.WriteAllBytes(path, data);
							}
						}
					}
				}
				m_logger.Info("ResourceCache: {0}, {1}", response.Message, address);
			}
			finally
			{
				m_throttler.Release();
			}

			return data;
		}

		/// <summary>
		/// Determines the cache path for a given resource. If the extension is given it is used, otherwise
		/// c_defaultCacheExtension is assumed.
		/// </summary>
		/// <param name="address"></param>
		/// <param name="path"></param>
		/// <param name="ext"></param>
		private bool GetCachePath(string address, out string path, string ext = c_defaultCacheExtension)
		{
			string[] split = address.Split(new string[] { "://" }, StringSplitOptions.None);
			if (split.Length == 2)
			{
				string root;
				if (m_schemes.TryGetValue(split[0], out root))
				{
					path = Path.Combine(root, split[1]);
				}
				else
				{
					path = address;
					return false;
				}
			}
			else
			{
				path = address;
				return false;
			}

			byte[] data;
			lock (m_hash)
				data = m_hash.ComputeHash(Encoding.UTF8.GetBytes(path));
			var sBuilder = new StringBuilder(32);
			for (int i = 0; i < data.Length; i++)
			{
				sBuilder.Append(data[i].ToString("x2"));
			}
			if (ext == null)
				ext = "dat";
			else
				ext = ext.TrimStart(new char[] { '.' });
			path = string.Format("{0}/{1}.{2}", m_cachePath, sBuilder.ToString(), ext);
			return true;
		}
	}
}
