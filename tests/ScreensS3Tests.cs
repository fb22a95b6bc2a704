using System.IO;
using Xunit;

namespace KidsWishlist.Tests
{
	/// <summary>The moodboard and the way on to sending, from the start command.</summary>
	public class ScreensS3Tests
	{
		[Fact]
		public void MoodboardOpensItsColoursAndSendWithoutAnEmailShowsTheNoEmailScreen()
		{
			var data = Path.Combine(Path.GetTempPath(), "kwl-s3-" + Path.GetRandomFileName());
			try
			{
				var output = LauncherTests.Launch(data, "tap OnboardingNext\ntap OnboardingNext\ntap OnboardingClose\nwait 2000\n"
					+ "tap CreateHelperGil\ntap btn_done\ntap SelfieTakePhoto\nwait 500\ntype ChrisName Anna\ntap btn_done\nwait 1500\n"
					+ "tap btn_wishlist\nwait 3000\ntap MoodboardColours\nwait 1000\nshow\ntap btn_done\nwait 1000\nshow\nquit\n");
				var board = output.Substring(output.IndexOf("\nscreen "));
				Assert.StartsWith("\nscreen MoodboardView", board);
				Assert.Contains("ImageView #background_image [gil2_belt]", board);
				Assert.Contains("CollectionControl #colorselect\n", board);
				Assert.Contains("ButtonControl #NoEmailSettings \"SETTINGS\"", board.Substring(board.IndexOf("\nscreen ", 1)));
				Assert.DoesNotContain("error:", output);
			}
			finally
			{
				Directory.Delete(data, true);
			}
		}
	}
}
