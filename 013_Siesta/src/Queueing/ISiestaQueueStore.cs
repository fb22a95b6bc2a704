using System.Collections.Generic;
using System.Threading.Tasks;

namespace Siesta.Queueing
{
    /// <summary>
    /// Keeps a queue between runs
    /// </summary>
    public interface ISiestaQueueStore
    {
        Task<bool> Serialize(string name, Queue<SiestaQueue.Queuer> queue);
        Task<Queue<SiestaQueue.Queuer>> Retrieve(string name);
    }
}
