using System;

namespace Consortium.Client.Core
{
    /// <summary>
    /// The generic interface to the memory cache mechanism.
    /// </summary>
    /// <remarks>Do not implement your own variant of this interface.  It will not work with the cache service.</remarks>
    public interface IMemoryCache<T>
    {
        /// <summary>
        /// Get the cache size limit.
        /// </summary>
        /// <value>The cache size limit.</value>
        int CountLimit { get; set; }

        /// <summary>
        /// Gets the specified object using the string key.
        /// </summary>
        /// <returns>The object cached with that key.</returns>
        /// <param name="key">Key.</param>
        T Get(string key);

        /// <summary>
        /// Tries to retrieive the specified object using the string key.
        /// </summary>
        /// <returns><c>true</c>, if get was tryed, <c>false</c> otherwise.</returns>
        /// <param name="key">Key.</param>
        /// <param name="obj">Object.</param>
        bool TryGet(string key, out T obj);

        /// <summary>
        /// Does the cache contain an item with that key.
        /// </summary>
        /// <returns><c>true</c>, if it contains, <c>false</c> otherwise.</returns>
        /// <param name="key">Key.</param>
        bool Contains(string key);

        /// <summary>
        /// Add the specified object to the cache and use the string key to identify it for later retrieval.
        /// </summary>
        /// <param name="key">The String Key</param>
        /// <param name="value">Value.</param>
        void Add(string key, T value);

        /// <summary>
        /// Add the specified object if and only if there is not already an object in the cache with that key.  Return the cached value.
        /// </summary>
        /// <remarks>A combination of Cotains and Add with a return value to make intialization simpler.</remarks>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        T TryAdd(string key, T value);

        /// <summary>
        /// Removes the specified object identified by the string key from the cache.
        /// </summary>
        /// <param name="key">Key.</param>
        void Remove(string key);

        /// <summary>
        /// Removes all objects and values from the cache
        /// </summary>
        void RemoveAll();
    }
}
