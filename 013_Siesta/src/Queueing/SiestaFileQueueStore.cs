using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Siesta.Queueing
{
    /// <summary>
    /// Persist queue to file, using a manager
    /// </summary>
    public class SiestaFileQueueStore : ISiestaQueueStore
    {
        private ISiestaFiles m_fileSystem;
        private readonly string c_path;
        private readonly int c_version;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="fileSystem">Work file manager</param>
        public SiestaFileQueueStore(ISiestaFiles fileSystem)
        {
            c_path = fileSystem == null ? null : Path.Combine(fileSystem.DocumentsPath, "Queues");
            m_fileSystem = fileSystem;
        }
        /// <summary>
        /// Retreive Queue
        /// </summary>
        /// <param name="name">Name of the Queue to retreive</param>
        /// <returns></returns>
        public async Task<Queue<SiestaQueue.Queuer>> Retrieve(string name)
        {
            try
            {
                // get file
                string path = GetPath(name);
                if (!m_fileSystem.Exists(path)) return new Queue<SiestaQueue.Queuer>();

                // read and deserialize
                string json = m_fileSystem.ReadText(path);
                if (string.IsNullOrEmpty(json)) return new Queue<SiestaQueue.Queuer>();
                QueueFile queue = JsonConvert.DeserializeObject<QueueFile>(json);

                // allocate
                if (queue == null || queue.Version != c_version)
                {
                    Log.Warn("Found data for queue {0} but there was a version mismatch. Not using.", name);
                    return new Queue<SiestaQueue.Queuer>();
                }

                Log.Debug("Found {0} items in queue {1}", queue.Queue.Length, name);
                return new Queue<SiestaQueue.Queuer>(queue.Queue);
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());

                // failed, so empty list
                return new Queue<SiestaQueue.Queuer>();
            }
        }
        /// <summary>
        /// Store Queue
        /// </summary>
        /// <param name="queue">Queue</param>
        /// <returns>Success</returns>
        public async Task<bool> Serialize(string name, Queue<SiestaQueue.Queuer> queue)
        {
            if (queue == null) return false;

            // serailize collection wrapped up in a version extension object
            string json = null;
            try
            {
                SiestaQueue.Queuer[] arItems = null;
                arItems = queue.ToArray();
                json = JsonConvert.SerializeObject(new QueueFile { Version = c_version, Queue = arItems });
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                return false;
            }

            // write to file
            if (m_fileSystem != null)
            {
                string path = GetPath(name);
                return m_fileSystem.WriteText(path, json);
            }

            return false;
        }

        #region Privates
        private string GetPath(string name)
        {
            return Path.Combine(c_path, name + ".json");
        }
        /// <summary>
        /// Queue file
        /// </summary>
        private class QueueFile
        {
            /// <summary>
            /// Default constructor
            /// </summary>
            public QueueFile()
            {
            }
            /// <summary>
            /// Version
            /// </summary>
            public int Version { get; set; }
            /// <summary>
            /// Queue items
            /// </summary>
            public SiestaQueue.Queuer[] Queue { get; set; }
        }
        #endregion
    }
}
