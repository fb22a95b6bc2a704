/*
 * Creates a list in a first run, then in a second run opens the parental gate from the list
 * selection, answers 00 and checks that the gate stays up with a wrong-answer label while settings
 * never opens.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace KidsWishlist.Tests
{
	/// <summary>Issue 9's parental gate, driven through the launcher.</summary>
	public class ScreensS4Tests
	{
		[Fact]
		public void ParentalGateFromTheWishlistsRefusesAWrongAnswerWithANewSum()
		{
			var data = Path.Combine(Path.GetTempPath(), "kwl-s4-" + Path.GetRandomFileName());
			try
			{
				LauncherTests.Launch(data, "wait 1500\ntap OnboardingNext\ntap OnboardingNext\ntap OnboardingClose\nwait 2000\n"
					+ "tap CreateHelperGil\ntap btn_done\ntap SelfieTakePhoto\nwait 500\ntype ChrisName Anna\ntap btn_done\nwait 500\nquit\n");

				// every sum is 10..99, so 00 is always wrong
				var output = LauncherTests.Launch(data, "wait 1500\ntap btn_settings\nwait 300\nshow\ntap ParentalKey0\ntap ParentalKey0\nwait 800\nshow\nquit\n");
				Assert.Contains("screen ConsortiumModalWrapper", output);
				var sums = Regex.Matches(output, "#ParentalQuestion \"([^\"]+)\"");
				// One question is printed before the wrong answer and a new one after it.
				Assert.Equal(2, sums.Count);
				Assert.Contains("#ErrorLabel \"WRONG ANSWER\"\n", output);
				Assert.DoesNotContain("screen SettingsView", output);
			}
			finally
			{
				Directory.Delete(data, true);
			}
		}
	}
}
