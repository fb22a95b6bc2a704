/*
 * Builds a moodboard and checks what it saves, each test on its own temporary folder that is
 * removed in finally. The first test adds two products in one run. In a second run it moves,
 * favourites and deletes products, places a sticker and draws, then inspects the products and
 * stickers JSON and the drawing PNG the board writes. The second test seeds a send address the
 * server refuses and checks for the not-sent error and the absence of any outbox mail to it.
 * c_firstList takes a new device through onboarding and creates a list.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace KidsWishlist.Tests
{
	/// <summary>The moodboard's own jobs from the start command: move, favourite and delete products, stickers, the brush colour, a send the server refuses.</summary>
	public class ScreensMoodboardTests
	{
		private const string c_firstList = "wait 1500\ntap OnboardingNext\ntap OnboardingNext\ntap OnboardingClose\nwait 2000\n"
			+ "tap CreateHelperGil\ntap btn_done\ntap SelfieTakePhoto\nwait 500\ntype ChrisName Anna\ntap btn_done\nwait 2000\n";
		/// <summary>
		/// The products' image addresses serve as the names that the tap and drag commands aim at
		/// on the board.
		/// </summary>
		private const string c_first = "http://127.0.0.1:8765/images/1001101-1.jpg";
		private const string c_second = "http://127.0.0.1:8765/images/1001102-1.jpg";

		[Fact]
		public void MoodboardMovesFavouritesAndDeletesProductsTakesAStickerAndDrawsInTheChosenColour()
		{
			var data = Path.Combine(Path.GetTempPath(), "kwl-mb-" + Path.GetRandomFileName());
			try
			{
				LauncherTests.Launch(data, c_firstList + "tap CategoryName 1\nwait 2000\ntap ProductName\nwait 2000\ntap ProductAdd\nwait 1500\n"
					+ "tap ProductName 1\nwait 2000\ntap ProductAdd\nwait 1500\ntap btn_wishlist\nwait 3000\nquit\n");
				var products = Path.Combine(data, "Documents", "Products");
				// The first product's position, saved before the second run, is the base for
				// checking the drag later. Single fails if there is more than one products file.
				var placed = JsonDocument.Parse(File.ReadAllText(Directory.GetFiles(products).Single())).RootElement[0];

				var output = LauncherTests.Launch(data, "wait 1500\ntap ListName\nwait 2000\ntap btn_wishlist\nwait 3000\n"
					+ "tap " + c_first + "\ndrag " + c_first + " 30 20\ntap " + c_first + "\ntap favourite\ntap " + c_second + "\ntap delete\n"
					+ "tap MoodboardStickers\nwait 1000\ndrag sticker_star 300 300\nwait 500\n"
					+ "tap MoodboardColours\nwait 1000\ntap colour_swatch 3\ntap drawing\nshow\ntap btn_back\nwait 500\nquit\n");
				Assert.Contains("ImageControl #Image [sticker_large_star]", output);
				Assert.Matches(@"(\[colour_swatch\]\s+CollectionItemView\s+FrameLayout\s+ImageControl #Image ){4}\[colour_swatch_selected\]", output);
				Assert.DoesNotContain("error:", output);

				var kept = JsonDocument.Parse(File.ReadAllText(Directory.GetFiles(products).Single())).RootElement;
				Assert.Equal(1, kept.GetArrayLength());
				Assert.Equal("1001101", kept[0].GetProperty("ProductId").GetString());
				// A drag of 30, 20 must add exactly that amount; for example, a product kept at
				// 100, 200 must come back at 130, 220.
				Assert.Equal(placed.GetProperty("PositionX").GetSingle() + 30, kept[0].GetProperty("PositionX").GetSingle());
				Assert.Equal(placed.GetProperty("PositionY").GetSingle() + 20, kept[0].GetProperty("PositionY").GetSingle());
				Assert.True(kept[0].GetProperty("IsFavourited").GetBoolean());
				Assert.Contains("\"StickerId\":\"sticker_large_star\"", File.ReadAllText(Directory.GetFiles(Path.Combine(data, "Documents", "Stickers")).Single()));

				// the drawing, kept as a PNG when the board closes, has the brush's dot in the fifth colour, none in the first
				var png = File.ReadAllBytes(Directory.GetFiles(Path.Combine(data, "Documents", "Drawing"), "*.png").Single());
				var pixels = new MemoryStream();
				// In the PNG layout, the 8-byte signature and the 25-byte IHDR chunk end at offset
				// 33, where the next chunk's big-endian length is stored; its 4-byte type follows,
				// so its data starts at 41. That data is decompressed as one zlib stream, which
				// assumes that chunk is a single IDAT holding the whole image.
				using (var z = new ZLibStream(new MemoryStream(png, 41, (png[33] << 24) | (png[34] << 16) | (png[35] << 8) | png[36]), CompressionMode.Decompress))
				{
					z.CopyTo(pixels);
				}
				// The decompressed rows are searched for four RGBA bytes in a row: the first
				// sequence must be present and the second absent.
				Assert.True(pixels.ToArray().AsSpan().IndexOf(new byte[] { 0x00, 0xa0, 0xdf, 0xff }) >= 0);
				Assert.True(pixels.ToArray().AsSpan().IndexOf(new byte[] { 0xe4, 0x00, 0x2b, 0xff }) < 0);
			}
			finally
			{
				Directory.Delete(data, true);
			}
		}

		[Fact]
		public void SendToAnAddressTheServerRefusesShowsTheNotSentError()
		{
			var data = Path.Combine(Path.GetTempPath(), "kwl-mb-" + Path.GetRandomFileName());
			// Backdated by a second so that a mail file written in the same second as the start
			// still passes the time filter.
			var started = DateTime.Now.AddSeconds(-1);
			try
			{
				Directory.CreateDirectory(Path.Combine(data, "files", "Settings"));
				// The address is written straight into the settings file, so the settings screen's
				// email check never sees it.
				File.WriteAllText(Path.Combine(data, "files", "Settings", "settings..json"), "{\"PriceLimit\":251,\"ItemLimit\":20,\"SendMail\":\"mum-at-home\"}");
				// Done on the board leads to sending, click_area sends, and the 4-second wait
				// gives the refused request time to come back.
				var output = LauncherTests.Launch(data, c_firstList + "tap btn_wishlist\nwait 3000\ntap btn_done\nwait 1500\ntap click_area\nwait 4000\nshow\nquit\n");
				Assert.Contains("#ErrorMessage \"OOPS!\\nYOUR WISHLIST WAS NOT SENT", output);
				Assert.Contains("ButtonControl #ErrorRetry \"RETRY\"", output);
				var outbox = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "kidswishlist-outbox"));
				// The outbox is shared in the temp folder, so only files written since the start
				// are searched, and a missing folder counts as no mail.
				Assert.DoesNotContain(outbox.Exists ? outbox.GetFiles("mail-*.json").Where(f => f.LastWriteTime >= started) : Enumerable.Empty<FileInfo>(), f => File.ReadAllText(f.FullName).Contains("mum-at-home"));
			}
			finally
			{
				Directory.Delete(data, true);
			}
		}
	}
}
