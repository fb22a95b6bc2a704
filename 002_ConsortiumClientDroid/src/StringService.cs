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

			string assemblyName = ConsortiumApp.Instance.PackageName;
			int ctx = ConsortiumApp.Instance.Resources.GetIdentifier(key, "string", assemblyName);
			if (ctx == 0)
			{
				if (!string.IsNullOrEmpty(value))
					return value;
				else
					return key;
			}
			return ConsortiumApp.Instance.Resources.GetString(ctx).Replace("%%", "%");
		}

		#endregion
	}
}
