/*
 * Resolves keys to Android string resources, falling back to the given default, or to the key
 * itself when that default is empty.
 */
using Android.Content;

using Consortium.Client.Core;

namespace Consortium.Client.Droid
{
	[ConsortiumService]
	public class StringService : IStringService
	{
		#region IStringService implementation

		public string Get(string key)
		{
			return Get(key, string.Empty);
		}

		public string Get(string key, string value)
		{
			if (key == null)
				return string.Empty;

			string packageName = ConsortiumApp.Instance.PackageName;
			int resourceId = ConsortiumApp.Instance.Resources.GetIdentifier(key, "string", packageName);
			// GetIdentifier returns 0 when no string resource has this name.
			if (resourceId == 0)
			{
				if (!string.IsNullOrEmpty(value))
					return value;
				else
					return key;
			}
			// Doubled percent signs in the resource text are collapsed to one.
			return ConsortiumApp.Instance.Resources.GetString(resourceId).Replace("%%", "%");
		}

		#endregion
	}
}
