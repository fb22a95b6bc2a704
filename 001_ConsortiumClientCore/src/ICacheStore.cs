/*
 * An asynchronous keyed cache over ISiestaCache: entries get a lifetime on Add and can be read,
 * inspected, checked, removed or cleaned up.
 */
namespace Consortium.Client.Core
{
    using System;
    using System.Threading.Tasks;
    using Siesta;
    
    public interface ICacheStore : ISiestaCache
    {
        Task<T> Get<T>(string key) where T : class;

        Task<CacheObject<T>> Details<T>(string key) where T : class;

        Task<bool> Contains(string key);

        Task Add<T>(string key, T obj, TimeSpan duration) where T : class;

        Task Remove(string key);

        void CleanUp();
    }
}
