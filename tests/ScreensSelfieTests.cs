/*
 * Checks the selfie game over two runs on one folder. The first run creates a list, opens the game
 * from the profile button, places, moves and deletes stickers, and returns to the categories on
 * done. The stickers file and the album photo it left are then checked. The second run reopens the
 * game from the list selection to see the stickers loaded back.
 */
using System.IO;
using Xunit;

namespace KidsWishlist.Tests
{
	/// <summary>Issue 9's selfie game, driven through the launcher.</summary>
	public class ScreensSelfieTests
	{
		[Fact]
		public void SelfieGameAddsDragsAndDeletesStickersKeepsThemAndCopiesThePhotoToTheAlbum()
		{
			var data = Path.Combine(Path.GetTempPath(), "kwl-selfie-" + Path.GetRandomFileName());
			try
			{
				var game = LauncherTests.Launch(data, "wait 1500\ntap OnboardingNext\ntap OnboardingNext\ntap OnboardingClose\nwait 2000\n"
					+ "tap CreateHelperGil\ntap btn_done\ntap SelfieTakePhoto\nwait 500\ntype ChrisName Anna\ntap btn_done\nwait 2000\n"
					+ "tap NavProfileButton\nwait 2000\ndrag sticker_carrot_nose 0 -400\nwait 800\ndrag sticker_large_carrot_nose 50 20\n"
					+ "tap SelfieScrollRight\ntap sticker_eyes_stik\ntap toolbar1_headwear_inactive\ntap sticker_crown\n"
					+ "tap sticker_large_eyes_stik\ntap delete\nwait 300\nshow\ntap btn_done\nwait 2000\nshow\nquit\n");
				Assert.Contains("[toolbar1_headwear_active]", game);
				Assert.Contains("[sticker_crown_disabled]", game);
				Assert.Contains("[sticker_large_carrot_nose]", game);
				// Only the output before the last dump, which is the categories view after done,
				// is searched for the deleted sticker.
				Assert.DoesNotContain("[sticker_large_eyes_stik]", game.Substring(0, game.LastIndexOf("\nscreen ")));
				Assert.StartsWith("\nscreen CategoriesView", game.Substring(game.LastIndexOf("\nscreen ")));

				var stickers = File.ReadAllText(Directory.GetFiles(Path.Combine(data, "Documents", "SelfieStickers"))[0]);
				// The dragged nose must be saved as deletable at PositionX 50.0, and the crown
				// stored as its large variant.
				Assert.Contains("\"sticker_large_carrot_nose\",\"CanDelete\":true,\"PositionX\":50.0", stickers);
				Assert.Contains("\"sticker_large_crown\"", stickers);
				Assert.DoesNotContain("eyes_stik", stickers);
				// Done copies the photo as a single JPEG into sdcard/Pictures.
				Assert.Single(Directory.GetFiles(Path.Combine(data, "sdcard", "Pictures"), "*.jpg"));

				var reopened = LauncherTests.Launch(data, "wait 1500\ntap ListSelectPlay\nwait 1000\ntap NavProfileButton\nwait 2000\nshow\nquit\n");
				reopened = reopened.Substring(reopened.IndexOf("\nscreen SelfieGameView"));
				Assert.Contains("[sticker_large_carrot_nose]", reopened);
				Assert.Contains("[sticker_large_crown]", reopened);
				// On reopening, the placed nose's toolbar entry is shown as disabled.
				Assert.Contains("[sticker_carrot_nose_disabled]", reopened);
			}
			finally
			{
				Directory.Delete(data, true);
			}
		}
	}
}
