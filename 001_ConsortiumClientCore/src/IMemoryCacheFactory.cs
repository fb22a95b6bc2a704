/*
 * Makes typed memory caches, new via Create or reused via GetOrCreate.
 */
namespace Consortium.Client.Core
{
    public interface IMemoryCacheFactory
    {
        IMemoryCache<T> Create<T>();

        IMemoryCache<T> GetOrCreate<T>();
    }
}
