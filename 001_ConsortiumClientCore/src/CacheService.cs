using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Consortium.Client.Core.Services;
using Consortium.Client.Core.Utility;

namespace Consortium.Client.Core
{
    [ConsortiumService]
    public class CacheService : ICacheStore
    {
        // how long till files in the cache are deleted
        const int CACHE_LIFETIME_DAYS = 14;

        readonly Dictionary<string, CacheObject> m_cache;
        readonly IFileService m_fileService;
        readonly ILogger m_logger;
        
        /// <summary>
        /// Not readonly because SetCacheWriter can replace it; GetPath uses the current writer's
        /// suffix, so files written under an earlier suffix are no longer found by key.
        /// </summary>
        ICacheFileWriter m_writer;

        public CacheService(IFileService fileService, ICacheFileWriter writer, ILogger logger)
        {
            m_cache = new Dictionary<string, CacheObject>();
            m_fileService = fileService;
            m_logger = logger;
            m_writer = writer;

            m_fileService.MkDir("cache://");

            // clean up expired files
            CleanUp();
        }

        /// <summary>
        /// Deletes files last modified more than CACHE_LIFETIME_DAYS before local now. E.g. a file
        /// written 15 days ago goes, while one written exactly 14 days ago stays. A LastUpdated of
        /// DateTime.MinValue always counts as expired.
        /// </summary>
        public void CleanUp()
        {
            var files = m_fileService.Files("cache://");

            var now = DateTime.Now;
            var updated = DateTime.Now;
            var diff = now - updated;

            int purged = 0;
            foreach (var file in files)
            {
                updated = m_fileService.LastUpdated(file);
                diff = now - updated;
                if (diff.TotalDays > CACHE_LIFETIME_DAYS)
                {
                    m_fileService.Delete(file);
                    purged++;
                }
            }

            m_logger.Info("[CACHE] Purged {0} files, cache still contains {1} files", purged, files.Length - purged);
        }

        private string GetPath(string key)
        {
            return string.Format("cache://{0}.{1}", key, m_writer.FileSuffix);
        }

        public void SetCacheWriter(ICacheFileWriter writer)
        {
            m_writer = writer;
        }

        /// <summary>
        /// Returns null on a miss, on expiry or on any exception; an exception also removes the
        /// entry and its file.
        /// </summary>
        public async System.Threading.Tasks.Task<T> Get<T>(string key) where T : class
        {
            try
            {
                var cached = await Details<T>(key);

                if (cached != null)
                {
                    // TimeSpan.MaxValue marks an entry that never expires, and testing it first
                    // keeps CreatedDate + MaxValue from throwing. E.g. an entry created at 10:00
                    // UTC with 30 minutes is removed at 10:31.
                    if (cached.Duration != TimeSpan.MaxValue &&
                      (cached.CreatedDate + cached.Duration) < DateTime.UtcNow)
                    {
                        await Remove(key);
                        m_logger.Info($"[CACHE] Cache timed out for {key}");
                        return null;
                    }
                    else
                    {
                        return cached.Data;
                    }
                }
            }
            catch (Exception e)
            {
                await Remove(key);
                m_logger.Error($"[CACHE] Error reading from cache {e.Message}");
            }

            return null;
        }

        /// <summary>
        /// Data is cast with as, so a stored object of another type yields Data null rather than
        /// throwing. A file the writer cannot read is deleted and null returned.
        /// </summary>
        public Task<CacheObject<T>> Details<T>(string key) where T : class
        {
            CacheObject co = null;

            // Attempt to load it from cache
            if (!m_cache.TryGetValue(key, out co))
            {
                string path = GetPath(key);

                // Attempt to load from backing file
                if (m_fileService.Exists(path))
                {
                    co = m_writer.Read<T>(GetPath(key));

                    // If it was not able to be deserialized, assume it is corrupt and remove
                    if (co == null)
                    {
                        m_logger.Info($"[CACHE] Cache item {key} failed to deserialize to {typeof(T)}, purging");
                        m_fileService.Delete(path);
                        return System.Threading.Tasks.Task.FromResult((CacheObject<T>)null);
                    }
                }
                else
                {
                    return System.Threading.Tasks.Task.FromResult((CacheObject<T>)null);
                }

                // Later calls for this key are served from memory.
                m_cache.Add(key, co);
            }

            var ret = new CacheObject<T>();
            ret.CreatedDate = co.CreatedDate;
            ret.Duration = co.Duration;
            ret.Data = co.Data as T;

            return System.Threading.Tasks.Task.FromResult(ret);
        }

        /// <summary>
        /// Does not check expiry, so an expired entry still counts until Get removes it.
        /// </summary>
        public System.Threading.Tasks.Task<bool> Contains(string key)
        {
            bool contains = m_cache.ContainsKey(key) || (m_fileService.Exists(GetPath(key)));
            return System.Threading.Tasks.Task.FromResult(contains);
        }

        /// <summary>
        /// An existing entry's CreatedDate is reset, restarting its expiry clock. Exceptions are
        /// logged and swallowed.
        /// </summary>
        public System.Threading.Tasks.Task Add<T>(string key, T obj, TimeSpan duration) where T : class
        {
            try
            {
                // update extant objects
                CacheObject existing = null;
                if (m_cache.TryGetValue(key, out existing))
                {
                    existing.CreatedDate = DateTime.UtcNow;
                    existing.Duration = duration;
                    existing.Data = obj;
                }

                // create new storage
                else
                {
                    existing = new CacheObject()
                    {
                        CreatedDate = DateTime.UtcNow,
                        Duration = duration,
                        Data = obj
                    };
                    m_cache.Add(key, existing);
                }

                // Store to file here for persistance between sessions
                m_writer.Write(GetPath(key), existing);
            }
            catch (Exception e)
            {
                m_logger.Error($"[CACHE] Error writing to cache {e.Message}");
            }
            return System.Threading.Tasks.Task.FromResult((object)null);
        }

        public System.Threading.Tasks.Task Remove(string key)
        {
            m_cache.Remove(key);
            m_fileService.Delete(GetPath(key));
            return System.Threading.Tasks.Task.FromResult(true);
        }
    }
}
