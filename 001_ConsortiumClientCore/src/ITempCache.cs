namespace Consortium.Client.Core
{
    /// <summary>
    /// An ephemeral cache on disk for media, resources, documents etc.
    /// </summary>
    /// <remarks>Typically cleans itself when the app launches if too
    /// much time has passed or files are too old.  Not to be used for
    /// anything password sensitive.  CacheKey may be optionally sent to a remote API.</remarks>
    public interface ITempCache : IResourceCache
    {
        /// <summary>
        /// Creates a unique CacheKey
        /// </summary>
        string GenerateCacheKey();
    }
}
