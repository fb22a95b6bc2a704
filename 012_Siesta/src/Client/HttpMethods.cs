namespace Siesta.Client
{
	/// <summary>
	/// HTTP verbs as SiestaHttpClient switches on them
	/// </summary>
	public static class HttpMethods
	{
		public const string GET = "GET";
		public const string POST = "POST";
		public const string PUT = "PUT";
		public const string DELETE = "DELETE";
	}
}
