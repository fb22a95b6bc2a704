/*
 * Stores CacheObject values as JSON files through the file service and reads them back with Data
 * typed as T. Failures in either direction are logged at trace level and show only as a null read
 * or a skipped write.
 */
using System;
using Consortium.Client.Core.Services;
using Consortium.Client.Core.Utility;
using Newtonsoft.Json;

namespace Consortium.Client.Core
{
    [ConsortiumService]
    public class JsonCacheFileWriter : ICacheFileWriter
    {
        readonly IFileService m_fileService;
        readonly ILogger m_logger;

        public string FileSuffix { get { return "jsoncache"; } }

        public JsonCacheFileWriter(IFileService fileService, ILogger logger)
        {
            m_fileService = fileService;
            m_logger = logger;
        }

        public CacheObject Read<T>(string path) where T : class
        {
            try
            {
                var obj = m_fileService.ReadJSON<CacheObject>(path); 
                // Data was read as an untyped JSON token, so its text is parsed again as T. A
                // missing file leaves obj null and makes this line throw, which also ends in null.
                var data = JsonConvert.DeserializeObject<T>(obj.Data.ToString());
                obj.Data = data;
                return obj;
            }
            catch (Exception e)
            {
                m_logger.Trace($"Error reading JSON {e.Message} ({typeof(T)} , {path})");
                return null;
            }
        }

        public void Write(string path, CacheObject obj)
        {
            try
            {
                m_fileService.WriteJSON(path, obj);
            }
            catch (Exception e)
            {
                m_logger.Trace($"Error writing JSON {e.Message}");
            }
        }
    }
}
