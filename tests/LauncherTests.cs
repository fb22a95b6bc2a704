/*
 * Runs the launcher as a separate dotnet process on a fresh temporary data folder, writes a script
 * of commands (show, tap, type, drag, wait, quit) to its standard input and asserts on the text it
 * prints. Start and Launch are shared with the other test classes. The first-run test launches
 * twice on the same folder, so the second run sees what the first one saved.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace KidsWishlist.Tests
{
	/// <summary>The start command's path: the launcher, on a new device folder, driven through its standard input.</summary>
	public class LauncherTests
	{
		/// <summary>The launcher on that device folder, its standard streams redirected.</summary>
		internal static Process Start(string data)
		{
			// All three streams are redirected and the shell is off, which Process needs before
			// the streams can be written or read.
			var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
			// The launcher's assembly is looked for next to the test assembly, and the data folder
			// follows as its single argument.
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "KidsWishlist.Launcher.dll"));
			start.ArgumentList.Add(data);
			return Process.Start(start);
		}

		internal static string Launch(string data, string commands)
		{
			using (var process = Start(data))
			{
				// Standard error is drained in the background while standard output is read to its
				// end, so neither pipe fills up and stalls the child. If the process has not
				// exited within 60 seconds, its error text becomes the failure message.
				var errors = process.StandardError.ReadToEndAsync();
				process.StandardInput.Write(commands);
				// Closing standard input marks the end of the script, so the launcher reaches end
				// of input after the last command.
				process.StandardInput.Close();
				var output = process.StandardOutput.ReadToEnd();
				Assert.True(process.WaitForExit(60000), errors.Result);
				return output;
			}
		}

		[Fact]
		public void StartPlaysTheIntroThenOnboardingOnFirstRunAndLetsTheSavedWishlistsSkipIt()
		{
			var data = Path.Combine(Path.GetTempPath(), "kwl-device-" + Path.GetRandomFileName());
			try
			{
				var first = Launch(data, "show\nwait 1500\nshow\ntap OnboardingNext\nshow\ntap OnboardingNext\ntap OnboardingClose\nwait 2000\n"
					+ "tap CreateHelperGil\ntap btn_done\ntap SelfieTakePhoto\nwait 500\ntype ChrisName Anna\ntap btn_done\nwait 500\nquit\n");
				// Text before the first screen dump is dropped. The first dump must be the home
				// view with its skip button disabled and the music looping, and the next dump
				// onboarding.
				var home = first.Substring(first.IndexOf("\nscreen "));
				Assert.StartsWith("\nscreen HomeView", home);
				Assert.Contains("#HomeSkipButton disabled\n", home);
				Assert.Contains("\nplaying music.mp3 (looping)\n", home);
				Assert.StartsWith("\nscreen OnBoardingView", home.Substring(home.IndexOf("\nscreen ", 1)));
				Assert.Contains("#OnboardingPrevious \"BACK\"\n", first);
				Assert.DoesNotContain("error:", first);

				// The second run reuses the folder, so the saved list makes the skip button lead
				// to the list selection.
				var second = Launch(data, "tap HomeSkipButton\nshow\nquit\n");
				Assert.Contains("screen ListSelectView", second);
				Assert.Contains("#ListName \"Anna\"", second);
			}
			finally
			{
				Directory.Delete(data, true);
			}
		}
	}
}
