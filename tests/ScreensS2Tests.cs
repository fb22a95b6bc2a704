/*
 * Tests the catalogue screens through Run. Run seeds settings with a price limit of 10 and the
 * given item limit, then prefixes NewList, which takes a new device through onboarding and a new
 * list. It adds the test's commands and quit, asserts that no error line was printed, and lets the
 * optional check read the data folder before the folder is deleted.
 */
using System;
using System.IO;
using Xunit;

namespace KidsWishlist.Tests
{
	/// <summary>The catalogue's screens (categories, products, product, error) from the start command, on a new list under a £10 limit.</summary>
	public class ScreensS2Tests
	{
		const string NewList = "wait 1500\ntap OnboardingNext\ntap OnboardingNext\ntap OnboardingClose\nwait 2000\ntap CreateHelperGil\ntap btn_done\n"
			+ "tap SelfieTakePhoto\nwait 500\ntype ChrisName Anna\ntap btn_done\nwait 3000\n";

		static string Run(string commands, Action<string> check, int itemLimit = 20)
		{
			var data = Path.Combine(Path.GetTempPath(), "kwl-s2-" + Path.GetRandomFileName());
			try
			{
				Directory.CreateDirectory(Path.Combine(data, "files", "Settings"));
				// Only the limits are written, so onboarding is not marked as shown and NewList's
				// onboarding taps are still needed.
				File.WriteAllText(Path.Combine(data, "files", "Settings", "settings..json"), "{\"PriceLimit\":10,\"ItemLimit\":" + itemLimit + "}");
				var output = LauncherTests.Launch(data, NewList + commands + "quit\n");
				Assert.DoesNotContain("error:", output);
				check?.Invoke(data);
				// The output is cut at the first "\nscreen " so a test can use StartsWith on its
				// first screen. The check has already run while the folder still existed.
				return output.Substring(output.IndexOf("\nscreen "));
			}
			finally
			{
				Directory.Delete(data, true);
			}
		}

		[Fact]
		public void CategoriesListsThoseUnderThePriceLimitAndTheMenuGoesToTheWishlists()
		{
			var output = Run("show\ntap CategoriesMenu\nwait 1000\ntap MenuWishlists\nwait 1500\nshow\n", null);
			Assert.StartsWith("\nscreen CategoriesView", output);
			Assert.Contains("#CategoryName \"Games & Puzzles\"", output);
			Assert.Contains("#CategoryName \"Outdoor\"", output);
			// Under the limit of 10, Toys is left out while the other two categories stay listed.
			Assert.DoesNotContain("#CategoryName \"Toys\"", output);
			Assert.Contains("screen ListSelectView", output);
		}

		[Fact]
		public void ProductsListsTheCategorysProductsUnderThePriceLimit()
		{
			var output = Run("tap CategoryName 0\nwait 2000\nshow\n", null);
			Assert.StartsWith("\nscreen ProductsView", output);
			Assert.Contains("#ProductName \"Jungle Jigsaw\"", output);
			Assert.DoesNotContain("Family Board Game", output);
		}

		[Fact]
		public void ProductShowsItsDetailAndIsAddedAndRemoved()
		{
			string saved = null;
			var output = Run("tap CategoryName 0\nwait 2000\ntap ProductName\nwait 2000\nshow\ntap ProductAdd\nwait 1500\ntap ProductName\nwait 1500\nshow\n", data =>
			{
				// the detail the VALSANEX XML alone gives (the description), kept by the product screen
				Assert.Contains("A 100-piece jigsaw of jungle animals.", File.ReadAllText(Path.Combine(data, "cache", "MIRELOR.PRODUCT.1002001.jsoncache")));
				// The first file in Documents/Products is the list's basket, which must hold the
				// added product's id and its price of 7.99.
				saved = File.ReadAllText(Directory.GetFiles(Path.Combine(data, "Documents", "Products"))[0]);
			});
			Assert.Contains("#ProductTitle \"Jungle Jigsaw\"", output);
			Assert.Contains("#ProductAdd \"ADD\"\n", output);
			Assert.Contains("BasketCell", output);
			Assert.Contains("#ProductRemove \"REMOVE\"\n", output);
			Assert.Contains("\"ProductId\":\"1002001\",\"Price\":7.99", saved);
		}

		[Fact]
		public void ErrorScreenRefusesAProductToAFullListAndCloses()
		{
			var output = Run("tap CategoryName 0\nwait 2000\ntap ProductName\nwait 2000\ntap ProductAdd\nwait 1500\ntap btn_back\nwait 1500\n"
				+ "tap CategoryName 2\nwait 2000\ntap ProductName\nwait 2000\ntap ProductAdd\nwait 1500\nshow\ntap ErrorClose\nwait 1500\nshow\n", null, 1);
			// Run's output starts with "\nscreen ", so screens[0] is empty, [1] is the error and
			// [2] is the screen shown after ErrorClose.
			var screens = output.Split("\nscreen ");
			Assert.Contains("#ErrorMessage \"SORRY YOUR WISHLIST IS FULL, YOU CANNOT SELECT ANY MORE GIFTS\"", screens[1]);
			Assert.Contains("#ErrorRetry \"RETRY\"", screens[1]);
			Assert.StartsWith("ProductsView", screens[2]);
			Assert.DoesNotContain("ErrorMessage", screens[2]);
		}
	}
}
