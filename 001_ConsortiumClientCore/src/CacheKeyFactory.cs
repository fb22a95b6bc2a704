/*
 * Builds string cache keys as "<type>-<id>", using either the type's ToString or a compact,
 * file-name-friendly name built recursively from the type's short name and generic arguments.
 */
using System;
using System.Linq;
using System.Text;
using Consortium.Client.Core.Extensions;

namespace Consortium.Client.Core
{
    public static class CacheKeyFactory
    {
        public static string CreateKey(Type type, Guid id)
        {
            // Type.ToString includes the namespace, e.g. System.String.
            return string.Format("{0}-{1}", type, id);
        }

        public static string CreateKey(Type type, string id)
        {
            return string.Format("{0}-{1}", type, id);
        }

        public static string CreateKeyFileSafeString(Type type, Guid id)
        {
            return string.Format("{0}-{1}", type.ToFileSafeString(), id);
        }

        public static string CreateKeyFileSafeString(Type type, string id)
        {
            return string.Format("{0}-{1}", type.ToFileSafeString(), id);
        }

        /// <summary>
        /// Drops the namespace and the backtick arity suffix and joins generic arguments with
        /// underscores at every nesting level, e.g. Dictionary&lt;string, List&lt;int&gt;&gt;
        /// becomes "Dictionary_String_List_Int32".
        /// </summary>
        public static string ToFileSafeString(this Type type)
        {
            StringBuilder ret = new StringBuilder();
            var name = type.Name;
            var arguments = type.GetGenericArguments();
            if (arguments == null || arguments.Length == 0)
                return name;

            if (name.Contains("`"))
                ret.Append(name.Substring(0, name.IndexOf('`')));
            else
                ret.Append(name);

            ret.Append("_");
            ret.Append(string.Join("_", arguments.Select(t => t.ToFileSafeString())));

            return ret.ToString();
        }
    }
}
