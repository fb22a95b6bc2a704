/*
 * Drives the grown-ups' screens past a parental gate that asks a random sum, and also checks the
 * product error screen. Each test seeds its folder with ScreensS1Tests.SavedLists so onboarding
 * counts as done, and Dispose deletes the folder afterwards. LaunchThroughGate reads the
 * launcher's output line by line until the gate's question appears, works out the answer and taps
 * its digits, so the commands after it run past the gate whatever sum was drawn.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace KidsWishlist.Tests
{
	/// <summary>The grown-ups' screens (settings, manage lists) behind the parental gate, and the product error, driven through the launcher.</summary>
	public class ScreensAdminTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own folder and no test
		/// sees another's lists or settings.
		/// </summary>
		private readonly string m_data = Path.Combine(Path.GetTempPath(), "kwl-admin-" + Path.GetRandomFileName());

		public void Dispose()
		{
			// Guarded because Directory.Delete throws when the folder was never created, for
			// example when a test failed before launching.
			if (Directory.Exists(m_data))
			{
				Directory.Delete(m_data, true);
			}
		}

		/// <summary>Runs the launcher: the commands up to the parental gate, then its sum's answer on the keys, then the rest.</summary>
		private string LaunchThroughGate(string toGate, string afterGate)
		{
			using (var process = LauncherTests.Start(m_data))
			{
				var errors = process.StandardError.ReadToEndAsync();
				// The appended show prints the gate's screen with its question. Flush sends the
				// commands at once while standard input stays open for the answer.
				process.StandardInput.Write(toGate + "show\n");
				process.StandardInput.Flush();
				var output = new StringBuilder();
				Match sum;
				do
				{
					// Lines are read one at a time rather than to the end, because the launcher is
					// still waiting for input. A null line means the output ended with no
					// question, and the text read so far becomes the failure message.
					var line = process.StandardOutput.ReadLine();
					Assert.True(line != null, output.ToString());
					output.AppendLine(line);
					// Matches a question such as "12 + 7 =": group 1 is the first number, group 2
					// the operator (+, x or -) and group 3 the second number.
					sum = Regex.Match(line, "#ParentalQuestion \"(\\d+) ([+x-]) (\\d+) =\"");
				}
				while (!sum.Success);

				int a = int.Parse(sum.Groups[1].Value), b = int.Parse(sum.Groups[3].Value);
				// x means multiplication and anything else subtraction. For example, "9 x 4 ="
				// gives 36, which is tapped as ParentalKey3 then ParentalKey6.
				var answer = sum.Groups[2].Value == "+" ? a + b : sum.Groups[2].Value == "x" ? a * b : a - b;
				foreach (var digit in answer.ToString())
				{
					process.StandardInput.Write("tap ParentalKey" + digit + "\n");
				}
				// The wait lets the gate close before the remaining commands run, and quit ends
				// the session.
				process.StandardInput.Write("wait 1000\n" + afterGate + "quit\n");
				process.StandardInput.Close();
				output.Append(process.StandardOutput.ReadToEnd());
				Assert.True(process.WaitForExit(60000), errors.Result);
				return output.ToString();
			}
		}

		[Fact]
		public void SettingsFlagABadEmailOpenLinksReplayTheTutorialAndAreKeptAcrossARestart()
		{
			ScreensS1Tests.SavedLists(m_data, "Anna");

			var output = LaunchThroughGate("wait 1500\ntap btn_settings\nwait 300\n", "type SettingsEmail bad@\nshow\ntype SettingsEmail mum@example.com\n"
				+ "type SettingsPrice 49\ntype SettingsItems 3\ntap SettingsMusic\ntap SettingsOffers\ntap SettingsFaq\ntap SettingsPrivacy\n"
				+ "tap SettingsTutorial\nwait 1500\nshow\ntap OnboardingNext\ntap OnboardingNext\ntap OnboardingClose\nwait 1000\nshow\ntap btn_back\nwait 500\n");
			// Prefixing a newline lets a split on "\nscreen " give each printed screen its own
			// element, with screens[0] holding whatever came before the first screen.
			var screens = ("\n" + output).Split("\nscreen ");
			Assert.Contains("playing music.mp3", screens[2]);
			Assert.Contains("#SettingsEmailInvalid \"INVALID E-MAIL\"\n", screens[2]);
			Assert.StartsWith("OnBoardingView", screens[3]);
			Assert.StartsWith("SettingsView", screens[4]);
			Assert.Contains("#SettingsEmailInvalid \"INVALID E-MAIL\" gone", screens[4]);
			Assert.DoesNotContain("playing music.mp3", screens[4]);
			Assert.Contains("outside app: android.intent.action.VIEW https://wishlistfiles.example/faq/FAQs.pdf", screens[3]);
			Assert.Contains("privacyPolicy.htm", screens[3]);
			// The settings file is read from disk after the launcher has exited. The 49 typed as
			// the price is kept as 50, the 3 typed as items is kept as 8, and music is stored off.
			Assert.Contains("\"SendMail\":\"mum@example.com\",\"PriceLimit\":50,\"ItemLimit\":8,\"Music\":false",
				File.ReadAllText(Path.Combine(m_data, "files", "Settings", "settings..json")));

			// The second trip through the gate checks that the saved values load back into the
			// settings screen.
			var again = LaunchThroughGate("wait 1500\ntap btn_settings\nwait 300\n", "show\n");
			Assert.Contains("#SettingsEmail \"mum@example.com\"", again);
			Assert.Contains("#SettingsPriceText \"£50\"", again);
			Assert.Contains("#SettingsMusic \"MUSIC\" off", again);
			Assert.DoesNotContain("playing music.mp3", again);
			Assert.Contains("#SettingsOffers \"NO OFFERS\" on", again);
		}

		[Fact]
		public void ManageListsRefusesTheActiveListRenamesAndDeletesAfterAConfirmation()
		{
			ScreensS1Tests.SavedLists(m_data, "Anna", "Bo");

			// Bo (the newest, shown first) is opened, so it is the active list when the menu's grown-ups button leads to the settings
			var output = LaunchThroughGate("wait 1500\ntap ListName\nwait 1500\ntap CategoriesMenu\nwait 1000\ntap MenuParental\nwait 1500\n",
				"tap SettingsManage\nwait 1500\ntap delete 0\nwait 500\nshow\ntap button2\ntap WishlistName 0\nwait 1000\ntype editNameField Cy\ntap btn_done\nwait 1000\n"
				+ "tap delete 1\nwait 500\nshow\ntap button1\nwait 500\n");
			var screens = ("\n" + output).Split("\nscreen ");
			Assert.Contains("#message \"Active wishlists cannot be deleted, please access Settings from the Wishlists page.\"", screens[2]);
			Assert.Contains("#message \"Are you sure you want to delete the wishlist 'Anna'?\"", screens[3]);
			Assert.Contains("#WishlistName \"Cy\"", screens[3]);
			// After the confirmed delete, exactly one list file is left at the top of Documents.
			Assert.Single(Directory.GetFiles(Path.Combine(m_data, "Documents"), "*.json"));

			// A plain launch shows the list selection without the gate; the rename must have been
			// kept and the deleted list must be gone.
			var again = LauncherTests.Launch(m_data, "wait 1500\nshow\nquit\n");
			Assert.Contains("#ListName \"Cy\"", again);
			Assert.DoesNotContain("Anna", again);
		}

		[Fact]
		public void ProductTheProductApiDoesNotListShowsTheErrorScreen()
		{
			// a list's basket keeps a product the VALSANEX stand-in's catalogue no longer has
			var id = ScreensS1Tests.SavedLists(m_data, "Anna")[0];
			// The basket file is named with the list's id plus "..json" inside Documents/Products.
			Directory.CreateDirectory(Path.Combine(m_data, "Documents", "Products"));
			File.WriteAllText(Path.Combine(m_data, "Documents", "Products", id + "..json"),
				"[{\"ProductId\":\"1009999\",\"Price\":5.0,\"Media\":\"http://127.0.0.1:8765/images/1001101-1.jpg\"}]");

			// five products (a web image control and its image each) before the basket's cell
			var output = LauncherTests.Launch(m_data, "wait 1500\ntap ListName\nwait 1500\ntap CategoryName 0\nwait 2000\ntap WebImage 10\nwait 2000\nshow\nquit\n");
			// As the test's name states, the basket's product is one the catalogue no longer
			// lists, so opening it shows the connection error instead of a detail.
			Assert.Contains("#ErrorMessage \"OOPS!\\nASK A GROWN UP TO CHECK THE INTERNET CONNECTION AND TRY AGAIN\"", output);
		}
	}
}
