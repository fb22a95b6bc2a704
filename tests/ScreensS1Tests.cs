/*
 * Covers onboarding, the list selection and creating a list, each test on its own folder that
 * Dispose deletes. SavedLists is also the seeding helper used by other test classes. It writes a
 * settings file that marks onboarding as shown, plus one JSON file for each list, ordered so that
 * later names are newer.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace KidsWishlist.Tests
{
	/// <summary>Onboarding, the wishlists and the new wishlist, driven through the launcher as a user would.</summary>
	public class ScreensS1Tests : IDisposable
	{
		private readonly string m_data = Path.Combine(Path.GetTempPath(), "kwl-s1-" + Path.GetRandomFileName());

		public void Dispose()
		{
			if (Directory.Exists(m_data))
			{
				Directory.Delete(m_data, true);
			}
		}

		/// <summary>A device where onboarding was shown and the given lists were saved, the first the oldest; returns their ids.</summary>
		internal static string[] SavedLists(string data, params string[] names)
		{
			Directory.CreateDirectory(Path.Combine(data, "files", "Settings"));
			Directory.CreateDirectory(Path.Combine(data, "Documents"));
			// Music and sound effects are on, with a price limit of 251 and an item limit of 20.
			File.WriteAllText(Path.Combine(data, "files", "Settings", "settings..json"), "{\"OnBoardingShown\":true,\"Music\":true,\"SoundFX\":true,\"PriceLimit\":251,\"ItemLimit\":20}");
			var ids = new string[names.Length];
			for (var i = 0; i < names.Length; i++)
			{
				// Each list gets a new GUID as its id, and that id plus "..json" is its file name.
				ids[i] = Guid.NewGuid().ToString();
				// LastModified takes its day from i + 1 as two digits, so each later name is
				// newer; only up to 31 names get valid days.
				File.WriteAllText(Path.Combine(data, "Documents", ids[i] + "..json"),
					"{\"Id\":\"" + ids[i] + "\",\"LastModified\":\"2026-01-" + (i + 1).ToString("00") + "T10:00:00Z\",\"Profile\":{\"Name\":\"" + names[i] + "\",\"Helper\":\"Mo\"}}");
			}
			return ids;
		}

		private string[] Lists()
		{
			// GetFiles looks only at the top of Documents, so product and sticker files in
			// subfolders are not counted as lists.
			return Directory.GetFiles(Path.Combine(m_data, "Documents"), "*.json");
		}

		[Fact]
		public void OnboardingGoesBackAPageReachesTheParentalGateAndPrefetchesTheCatalogue()
		{
			var output = LauncherTests.Launch(m_data, "wait 1500\ntap OnboardingNext\ntap OnboardingNext\ntap OnboardingPrevious\nshow\ntap OnboardingNext\ntap frameLayout_button_settings\nshow\nquit\n");

			// Only the output before the gate's question is searched, so the page checks cover the
			// onboarding as it was before the settings button was tapped.
			var pages = output.Substring(0, output.IndexOf("ParentalQuestion"));
			Assert.Matches(@"OnBoardingCell\s+LinearLayout\s+ImageControl #Image \[onboarding_selfie\]", pages);
			Assert.Matches(@"OnBoardingCell invisible\s+LinearLayout\s+ImageControl #Image \[onboarding_settings\]", pages);
			Assert.Contains("#ParentalQuestion", output);
			// The catalogue is saved to catalogue.json while onboarding runs, and it must hold an
			// entry with Id 1.
			Assert.Contains("\"Id\":1", File.ReadAllText(Path.Combine(m_data, "files", "Settings", "catalogue.json")));
		}

		[Fact]
		public void WishlistsShowNewestFirstRefuseAnEleventhAndPlayOpensTheSelfieGame()
		{
			SavedLists(m_data, Enumerable.Range(1, 10).Select(i => "List" + i).ToArray());

			var output = LauncherTests.Launch(m_data, "wait 1500\nshow\ntap ListSelectCreate\nshow\nquit\n");
			// Newest first means List10's name is printed before List9's. The eleventh list is
			// then refused with the too-many error.
			Assert.True(output.IndexOf("#ListName \"List10\"") < output.IndexOf("#ListName \"List9\""));
			Assert.Contains("#ErrorMessage \"THERE ARE TOO MANY WISHLISTS", output);

			// Play opens the selfie game for the list shown first, List10.
			var play = LauncherTests.Launch(m_data, "wait 1500\ntap ListSelectPlay\nwait 1000\nshow\nquit\n");
			Assert.Contains("screen SelfieGameView", play);
			Assert.Contains("#NavProfileTitle \"List10\"", play);
		}

		[Fact]
		public void NewWishlistRefusesAnEmptyNameThenIsSavedAndOpened()
		{
			SavedLists(m_data, "Anna");

			var output = LauncherTests.Launch(m_data, "wait 1500\ntap btn_add\ntap CreateHelperMo\ntap btn_done\ntap SelfieTakePhoto\nwait 500\ntap btn_done\nshow\n"
				+ "type ChrisName Bo\ntap btn_done\nwait 1500\nshow\nquit\n");

			// This is everything before the last screen dump, where the empty name must keep the
			// create screen up with no categories screen yet.
			var refused = output.Substring(0, output.LastIndexOf("\nscreen "));
			Assert.Contains("screen ListCreateView", refused);
			Assert.DoesNotContain("screen CategoriesView", refused);
			Assert.Contains("screen CategoriesView", output.Substring(refused.Length));
			Assert.Contains("#NavProfileTitle \"Bo\"", output);
			// The count is the seeded list plus the new one.
			Assert.Equal(2, Lists().Length);
		}
	}
}
