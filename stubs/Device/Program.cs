// Stand-in for an Android phone and MvvmCross's Android data binding: the device program, which boots the app, prints its screen whenever it changes and runs the typed (or piped) command lines.
using System;
using System.Text;
using System.Threading;
using Android.App;

namespace Device
{
	public static class Program
	{
		private static readonly object _Lock = new object();
		private static string _Screen;

		public static void Main()
		{
			Console.OutputEncoding = Encoding.UTF8;
			string data = Environment.GetEnvironmentVariable("DEVICE_DATA");
			if (!string.IsNullOrEmpty(data))
				ActivityThread.DataDirectory = data;
			var phone = new Phone();
			phone.Boot();
			new Thread(() =>
			{
				while (true)
				{
					Draw(phone);
					Thread.Sleep(100);
				}
			}) { IsBackground = true }.Start();
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				Draw(phone);
				try
				{
					phone.Execute(line);
				}
				catch (DeviceCommandException e)
				{
					Console.WriteLine("! " + e.Message);
				}
				Draw(phone);
			}
			if (line == null)
			{
				// End of input: let pending work finish.
				Thread.Sleep(1000);
				phone.WaitForIdle(2000);
			}
			Draw(phone);
			// The app's timers and sockets may hold threads of their own.
			Environment.Exit(0);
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
				screen = "(the screen could not be drawn: " + e.Message + ")";
			}
			lock (_Lock)
				if (screen != _Screen)
					Console.WriteLine(new string('-', 40) + "\n" + (_Screen = screen));
		}
	}
}
