namespace Mirelor.KidsWishlist.Core
{
	/// <summary>
	/// A set of enum values defining the different navigation alignment types defined within the
	/// library.
	/// </summary>
	public enum NavigationAlignment
	{
		Left,
		Center,
		Right
    }
}
