/*
 * Recognises YouTube addresses, extracts the video id and builds a thumbnail address from it;
 * GetVideos always reports failure through onFailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Consortium.Controls.Droid
{
    /// <summary>
    /// Recognises YouTube addresses for the video controls.
    /// </summary>
    public static class YouTubeProvider
    {
        static readonly string[] s_hosts = { "youtube.com", "www.youtube.com", "m.youtube.com", "youtu.be" };

        public static bool IsYoutube(Uri uri)
        {
            // The host must exactly match one of the four listed names, case-insensitively; null
            // and relative URIs give false.
            return uri != null && uri.IsAbsoluteUri && s_hosts.Contains(uri.Host.ToLowerInvariant());
        }

        /// <summary>
        /// Unlike IsYoutube, this expects a non-null absolute URI.
        /// </summary>
        public static string GetVideoId(Uri uri)
        {
            if (uri.Host.ToLowerInvariant() == "youtu.be")
            {
                // Short links carry the id as their path, e.g. youtu.be/abc123 gives abc123.
                return uri.AbsolutePath.Trim('/');
            }

            // Otherwise the first complete v parameter wins, e.g. ?feature=x&v=abc123 gives
            // abc123; without one, the last path segment is used, as in /embed/abc123.
            var pair = uri.Query.TrimStart('?').Split('&').Select(x => x.Split(new[] { '=' }, 2)).FirstOrDefault(x => x[0] == "v" && x.Length == 2);
            return pair != null ? Uri.UnescapeDataString(pair[1]) : uri.Segments.Last().Trim('/');
        }

        public static string GetVideoThumbnailURL(string url)
        {
            // The url must parse as an absolute URI, or the Uri constructor throws.
            return string.Format("https://img.youtube.com/vi/{0}/hqdefault.jpg", GetVideoId(new Uri(url)));
        }

        /// <summary>
        /// YouTube gives no direct stream addresses to an app without its player, so this reports the failure.
        /// </summary>
        public static void GetVideos(Uri uri, Action<Dictionary<string, string>> onVideos, Action<string> onFailed)
        {
            onFailed(string.Format("No direct video streams are offered for YouTube video {0}", GetVideoId(uri)));
        }
    }
}
