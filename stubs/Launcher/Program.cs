// Stand-in for the device: reads the commands (show, tap ID [N], drag ID DX DY, type ID TEXT (on a seek bar: drag to that progress), back, wait MS, quit) a user would give, one a line, from standard input;
// ID is a view's id name or the name of the image it shows, N picks among several shown (0 first); a tap the view does not take goes to its parents.
// Usage: dotnet run --project stubs/Launcher [-- DATA-FOLDER]   (the device's storage; a new folder is a first run)
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace KidsWishlist.Launcher
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length > 0)
			{
				Android.App.Application.DataRoot = args[0];
			}

			var device = new Device(Console.Out);
			device.Start();

			var commands = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
				{
					commands.Add(line);
				}
				commands.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();

			while (true)
			{
				string command;
				if (commands.TryTake(out command, 10))
				{
					if (!device.Execute(command))
					{
						break;
					}
				}
				else if (commands.IsCompleted)
				{
					break;
				}
				device.Pump();
			}

			device.Stop();

			// timers and the servers run on threads of their own: end them with the program
			Environment.Exit(0);
			return 0;
		}
	}
}
