using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;

using TinyIoC;

using Consortium.Client.Core;
using Consortium.Client.Core.Utility;

using Android.Graphics.Drawables;

namespace Consortium.Client.Droid
{
	[ConsortiumService]
	public class MemoryCacheServiceFactory : IMemoryCacheFactory
	{
		#region IMemoryCacheServiceFactory implementation

		private Dictionary<Type, object> m_caches = new Dictionary<Type, object>();

		public IMemoryCache<T> GetOrCreate<T>()
		{
			if (m_caches.ContainsKey(typeof(T)))
				return m_caches[typeof(T)] as IMemoryCache<T>;

			IMemoryCache<T> cache = Create<T>();
			m_caches.Add(typeof(T), cache);
			return cache;
		}

		public IMemoryCache<T> Create<T>()
		{
			return new MemoryCache<T>();
		}

		#endregion

	}


	public class MemoryCache<T> : IMemoryCache<T>
	{
		Dictionary<string, T> m_cache;
		Dictionary<string, int> m_referenceCounts;	// When an item has no references left it is released from the memory cache and its memory is freed.
		ILogger m_logger;

		protected ILogger Logger
		{
			get
			{
				if (m_logger == null)
					m_logger = TinyIoC.TinyIoCContainer.Current.Resolve<ILogger>();
				return m_logger;
			}
		}

		public MemoryCache()
		{
			m_cache = new Dictionary<string, T>();
			m_referenceCounts = new Dictionary<string, int>();
		}

		/// <summary>
		/// Gets the item with a certain key.
		/// </summary>
		/// <returns>The item.</returns>
		/// <param name="key">Key.</param>
		public T Get(string key)
		{
			T value = default(T);
			if (m_cache.TryGetValue(key, out value))
				m_referenceCounts[key]++;
			return value;
		}
		public bool TryGet(string key, out T obj)
		{
			if (m_cache.TryGetValue(key, out obj))
			{
				m_referenceCounts[key]++;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Determines if an item is in our cache (does not increase reference count).
		/// </summary>
		/// <returns><c>true</c> if this instance contains the specified key; otherwise, <c>false</c>.</returns>
		/// <param name="key">Key.</param>
		public bool Contains(string key)
		{
			if (string.IsNullOrEmpty(key))
				return false;
			
			return m_cache.ContainsKey(key);
		}

		/// <summary>
		/// Adds the item with the specified key and value.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void Add(string key, T value)
		{
			if (string.IsNullOrEmpty(key))
				return;
			
			m_cache.Add(key, value);
			m_referenceCounts.Add(key, 1);
			Logger.Info("MemoryCache:: Size is now {0}", m_cache.Count);
		}

		/// <summary>
		/// Add the item with the specified key and value.  If the key already exists, increment the reference count and
		/// return the existing item.
		/// </summary>
		/// <returns>The item that was added, or the previously existing item.</returns>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public T TryAdd(string key, T value)
		{
			if (!m_cache.ContainsKey(key))
			{
				m_cache.Add(key, value);
				m_referenceCounts.Add(key, 1);
				Logger.Info("MemoryCache:: Size is now {0}", m_cache.Count);
				return value;
			}
			m_referenceCounts[key] ++;
			return m_cache[key];
		}

		/// <summary>
		/// Removes the item with the specified key if the reference count reaches zero.
		/// </summary>
		/// <param name="key">Key.</param>
		public void Remove(string key)
		{
			if (string.IsNullOrEmpty(key))
				return;
			
			if (m_referenceCounts.ContainsKey(key))
			{
				m_referenceCounts[key] --;
				if (m_referenceCounts[key] == 0)
				{
					Logger.Debug("MemoryCache::Removing URL {0} from the cache as no reference counts left", key);
					T obj = m_cache[key];
					if (obj is BitmapDrawable)
					{
						Logger.Debug("MemoryCache::Disposing BitmapDrawable {0}", obj);
						(obj as BitmapDrawable).Bitmap.Dispose();
						(obj as BitmapDrawable).Dispose();
					}
					else if (obj is IDisposable)
					{
						Logger.Debug("MemoryCache::Disposing Object {0}", obj);
						(obj as IDisposable).Dispose();
					}
					
					m_cache.Remove(key);
					m_referenceCounts.Remove(key);
					Logger.Info("MemoryCache:: Size is now {0}", m_cache.Count);
				}
			}
		}

		/// <summary>
		/// Removes all items from the cache.
		/// </summary>
		public void RemoveAll()
		{
			m_cache.Clear();
			m_referenceCounts.Clear();
		}

		public int CountLimit
		{
			get;
			set;
		}
	}

}
