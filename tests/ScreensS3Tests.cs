/*
 * Takes a new device through onboarding and a new list, then opens the moodboard from the
 * categories. With no send address in settings, the board's done button leads to the no-email
 * screen. With an address seeded, sending a one-product list writes a mail file to the shared
 * outbox in the temp folder and shows the sent screen.
 */
using System;
using System.IO;
using System.Linq;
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
				var output = LauncherTests.Launch(data, "wait 1500\ntap OnboardingNext\ntap OnboardingNext\ntap OnboardingClose\nwait 2000\n"
					+ "tap CreateHelperGil\ntap btn_done\ntap SelfieTakePhoto\nwait 500\ntype ChrisName Anna\ntap btn_done\nwait 1500\n"
					+ "tap btn_wishlist\nwait 3000\ntap MoodboardColours\nwait 1000\nshow\ntap btn_done\nwait 1000\nshow\nquit\n");
				// The output is kept from the first dump, the board, onward; the dump after done
				// must be the no-email screen with its settings button.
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

		[Fact]
		public void SendWithAnEmailMailsTheListToTheOutboxAndShowsSent()
		{
			var data = Path.Combine(Path.GetTempPath(), "kwl-s3-" + Path.GetRandomFileName());
			// Backdated by a second so that a mail file written in the start's own second still
			// passes the time filter.
			var started = DateTime.Now.AddSeconds(-1);
			try
			{
				Directory.CreateDirectory(Path.Combine(data, "files", "Settings"));
				File.WriteAllText(Path.Combine(data, "files", "Settings", "settings..json"), "{\"PriceLimit\":251,\"ItemLimit\":20,\"SendMail\":\"mum@example.com\"}");
				var output = LauncherTests.Launch(data, "wait 1500\ntap OnboardingNext\ntap OnboardingNext\ntap OnboardingClose\nwait 2000\n"
					+ "tap CreateHelperGil\ntap btn_done\ntap SelfieTakePhoto\nwait 500\ntype ChrisName Anna\ntap btn_done\nwait 2000\n"
					+ "tap CategoryName 1\nwait 2000\ntap ProductName\nwait 2000\ntap ProductAdd\nwait 1500\ntap btn_wishlist\nwait 3000\n"
					+ "tap btn_done\nwait 1500\ntap click_area\nwait 4000\nshow\nquit\n");
				Assert.Contains("#SendCompleteTitle \"SENT!\"", output);
				var outbox = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "kidswishlist-outbox"));
				// Exactly one mail file in the shared outbox may be newer than the start, and it
				// must be addressed to the seeded address.
				var mail = outbox.GetFiles("mail-*.json").Where(f => f.LastWriteTime >= started).Single();
				Assert.Contains("mum@example.com", File.ReadAllText(mail.FullName));
			}
			finally
			{
				Directory.Delete(data, true);
			}
		}
	}
}
