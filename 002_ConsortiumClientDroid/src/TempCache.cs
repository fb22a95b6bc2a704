/*
 * Resource cache whose files live in a TempCache folder under the app's cache directory; the
 * folder is purged each time an instance is constructed.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.IO;
using NLog;
using Consortium.Client.Core;

namespace Consortium.Client.Droid
{
    /// <summary>
    /// Uses Android temp cache directory to store files.
    /// </summary>
    [ConsortiumService]
    internal class TempCache : ResourceCache, ITempCache
    {
        public TempCache(FileService file, RestClient client, Core.Utility.ILogger logger) : base(file, client, logger)
        {
            // Reads CurrentContext, so an activity must already be current when this service is
            // built.
            m_cachePath = Path.Combine(ConsortiumApp.CurrentContext.CacheDir.AbsolutePath, "TempCache");
            if (!Directory.Exists(m_cachePath))
            {
                Directory.CreateDirectory(m_cachePath);
            }

            PurgeAll();
        }

        public string GenerateCacheKey()
        {
            return "http://" + Guid.NewGuid().ToString();
        }

    }
}
