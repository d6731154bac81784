// Stand-in for an Android phone and MvvmCross's Android data binding: the device program, which boots the app, prints its screen whenever it changes and runs the typed (or piped) command lines.
using System;
using System.Text;
using System.Threading;
using Android.App;

namespace Device
{
	public static class Program
	{
		private const string Separator = "----------------------------------------";
		private static readonly object _Print = new object();
		private static string _LastScreen;

		public static int Main(string[] args)
		{
			Console.OutputEncoding = Encoding.UTF8;
			string data = Environment.GetEnvironmentVariable("DEVICE_DATA");
			if (!string.IsNullOrEmpty(data))
			{
				ActivityThread.DataDirectory = data;
			}
			Console.WriteLine(Phone.Help);
			var phone = new Phone();
			bool stop = false;
			phone.Boot();
			Draw(phone);
			var poller = new Thread(() =>
			{
				while (!Volatile.Read(ref stop))
				{
					Thread.Sleep(100);
					Draw(phone);
				}
			}) { IsBackground = true, Name = "Screen" };
			poller.Start();

			bool echo = Console.IsInputRedirected;
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
				{
					continue;
				}
				if (line == "quit")
				{
					break;
				}
				Draw(phone);
				if (echo)
				{
					Print("> " + line);
				}
				if (line == "help")
				{
					Print(Phone.Help);
					continue;
				}
				try
				{
					phone.Execute(line);
				}
				catch (DeviceCommandException e)
				{
					Print("! " + e.Message);
				}
				Draw(phone);
			}
			if (line == null)
			{
				// End of input: let pending work finish and draw.
				Thread.Sleep(1000);
				phone.WaitForIdle(2000);
			}
			Draw(phone);
			Volatile.Write(ref stop, true);
			Console.Out.Flush();
			// Timers and sockets of the app may hold threads of their own; the device program ends here.
			Environment.Exit(0);
			return 0;
		}

		private static void Draw(Phone phone)
		{
			string screen;
			try
			{
				screen = phone.Render();
			}
			catch (Exception e)
			{
				screen = "(the screen could not be drawn: " + e.GetType().Name + ": " + e.Message + ")";
			}
			lock (_Print)
			{
				if (screen == _LastScreen)
				{
					return;
				}
				_LastScreen = screen;
				Console.WriteLine(Separator);
				Console.WriteLine(screen);
			}
		}

		private static void Print(string text)
		{
			lock (_Print)
			{
				Console.WriteLine(text);
			}
		}
	}
}
