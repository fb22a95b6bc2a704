using Xunit;

namespace KidsWishlist.Tests
{
	public class PlaceholderTests
	{
	}
}
