/*
 * The app's one setting for the back ends' base address (the manifest meta-data key ApiBaseUrl). The
 * app's start registers one instance in the IoC container; the "KWL" client and VALSANEXProductProvider
 * read it where they are made.
 */
namespace Mirelor.KidsWishlist.Shared
{
	public class ApiSettings
	{
		public string ApiBaseUrl { get; set; }
	}
}
