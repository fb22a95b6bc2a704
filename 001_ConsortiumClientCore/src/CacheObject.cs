/*
 * Holds a cached value with its creation time and lifetime; the untyped form is stored and the
 * typed form is handed to callers.
 */
using System;

namespace Consortium.Client.Core
{
    /// <summary>
    /// wraps objects in the cache
    /// </summary>
    public class CacheObject
    {
        public object Data { get; set; }
        public DateTime CreatedDate { get; set; }
        public TimeSpan Duration { get; set; }
    }

    public class CacheObject<T>
    {
        public T Data { get; set; }
        public DateTime CreatedDate { get; set; }
        public TimeSpan Duration { get; set; }
    }
}
