/*
 * Extends the base cache with synchronous expiry checks, error-tolerant reads and a purge of every
 * file under the cache folder, plus an in-memory store of category pages keyed by URL. Both reads
 * block on the base Details<T> task. PurgeCache deletes files only, so Pages keeps its entries.
 */
using System;

using Consortium.Client.Core;

using Consortium.Client.Core.Utility;
using Mirelor.KidsWishlist.Api.Models;

namespace Mirelor.KidsWishlist.Core {

    [ConsortiumService]
    public class KWLCacheService : CacheService {
        private readonly FileService m_fileService;

        public KWLCacheService ( FileService fileService, ICacheFileWriter writer, ILogger logger ) : base ( fileService, writer, logger ) {
            m_fileService = fileService;
        }

        public int PageCapacity { get; } = 50;

        public KWLCachePages Pages { get; } = new KWLCachePages ();

        public bool HasDurationEnded<T> ( string key ) where T : class {
            var result = Details<T> ( key ).Result;

            // The MaxValue check marks entries that never expire and keeps the addition from
            // overflowing. For example, an entry created at 10:00 with a 30 minute duration reads
            // as ended after 10:30 UTC. A missing entry counts as not ended.
            if ( result != null && result.Duration != TimeSpan.MaxValue &&
                 result.CreatedDate + result.Duration < DateTime.UtcNow ) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null both when nothing is cached and when the read throws, so unlike
        /// HasDurationEnded its exceptions never reach the caller.
        /// </summary>
        public T Get<T> ( string key ) where T : class {
            try {
                var result = Details<T> ( key ).Result;

                if ( result != null ) {
                    return result.Data;
                }

            } catch ( System.Exception ) {
                // If we unable to read the file, just assume we don't have it cache
                // and quietly delete the file so it will be cached properly the
                // next time without any form of extra mintenance
                Remove ( key );
            }

            return default ( T );
        }

        public void PurgeCache () {
            var files = m_fileService.Files ( "cache://" );

            foreach ( var file in files ) {
                // Delete file from file system
                m_fileService.Delete ( file );
            }
        }
    }

    public class KWLCachePages {
        private readonly System.Collections.Generic.Dictionary<string, KWLCategory[][]> m_pages = new System.Collections.Generic.Dictionary<string, KWLCategory[][]> ();

        /// <summary>
        /// True only until Set stores pages for the URL; nothing in this class removes them again.
        /// </summary>
        public bool IsFlushed ( string url ) {
            return !m_pages.ContainsKey ( url );
        }

        public void Set ( string url, KWLCategory[][] pages ) {
            m_pages[url] = pages;
        }
    }
}
