/*
 * Device tests boot the Android build of the app inside a Phone object. The tests drive it through
 * Execute with field assignments, taps, home and resume, then read the top view, its view model
 * and a text rendering. Each test gets its own data directory and captures Console output, where
 * the log, notifications and fault reports are read back through Printed. Helpers wait for a named
 * view, log in through the UI, find a free port and start a Node socket server. Nested classes
 * supply a failing timer task, an uncaught-exception recorder and a server API that records the
 * push registration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.App;
using Android.Gms.Gcm;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Device;
using ObbeNor.ShopApp.Core;
using ObbeNor.ShopApp.Core.Models;
using ObbeNor.ShopApp.Core.Services;
using ObbeNor.ShopApp.Core.Services.Implementation;
using ObbeNor.ShopApp.Core.ViewModels;
using ObbeNor.ShopApp.Core.ViewModels.Cells;
using Xunit;

namespace ObbeNorShopApp.Tests
{
	/// <summary>
	/// The app on the phone stand-in, started as Android starts it, each test on a fresh install.
	/// </summary>
	public class DeviceTests : IDisposable
	{
		readonly Phone _Phone = new Phone();
		readonly StringWriter _Console = new StringWriter();
		/// <summary>
		/// The original console writer, kept so Dispose can restore it.
		/// </summary>
		readonly TextWriter _Out = Console.Out;

		public DeviceTests()
		{
			// A new GUID folder per test keeps settings saved by one test out of the next; within
			// one test they persist, which the restart test depends on.
			ActivityThread.DataDirectory = Path.Combine(Path.GetTempPath(), "obbenor-tests", Guid.NewGuid().ToString());
			// Synchronized because app threads, timers and the UI context write while the test
			// reads Printed.
			Console.SetOut(TextWriter.Synchronized(_Console));
			// Booted after the redirect so startup output is captured too.
			_Phone.Boot();
		}

		public void Dispose()
		{
			_Phone.Dispose();
			Console.SetOut(_Out);
		}

		string Printed
		{
			get { return _Console.ToString(); }
		}

		bool Shows(string view, int timeoutMs = 5000)
		{
			// Polls until the top view's class name matches, giving up after timeoutMs; callers
			// assert the result.
			return _Phone.WaitUntil(() => _Phone.Top != null && _Phone.Top.GetType().Name == view, timeoutMs);
		}

		void LogIn()
		{
			_Phone.Execute("Login=12");
			_Phone.Execute("Password=123");
			_Phone.Execute("tap DoLoginCommand");
			// On the device, a correct login first shows an alert that must be confirmed before
			// Home appears.
			Assert.True(Shows("AlertView"));
			_Phone.Execute("tap AlertActionConfirmed");
			Assert.True(Shows("HomeView"));
		}

		[Fact]
		public void TheAppStartsOnLogin()
		{
			Assert.True(Shows("LoginView"));
			Assert.Contains("EditText Text=Login: ", _Phone.Render());
		}

		[Fact]
		public void AWrongPasswordShowsAnAlertThatConfirmCloses()
		{
			var outcomes = new List<bool>();
			Mvx.Resolve<IMessengerHub>().Subscribe<AlertActionCompleted>(m => outcomes.Add(m.Content));
			_Phone.Execute("Login=12");
			_Phone.Execute("Password=1");
			_Phone.Execute("tap DoLoginCommand");
			Assert.True(Shows("AlertView"));
			Assert.Contains("Text=Message: Could not connect to the server.", _Phone.Render());

			_Phone.Execute("tap AlertActionConfirmed");
			Assert.True(Shows("LoginView"));
			Assert.Equal(new[] { true }, outcomes);
			// Confirming finishes the alert activity, leaving Login as the only live one.
			Assert.Single(ActivityThread.Activities, a => !a.IsFinishing);
		}

		[Fact]
		public void SettingsLastAcrossARestartAndSendHomeStraightAway()
		{
			LogIn();
			_Phone.Restart();
			// The saved token takes the restarted app to Home without logging in again; the check
			// scans every activity, not only the top one.
			Assert.True(_Phone.WaitUntil(() => ActivityThread.Activities.Any(a => a.GetType().Name == "HomeView"), 5000));
			Assert.Equal("dummyToken", Mvx.Resolve<ICurrentValues>().Settings.UserProfileToken);
		}

		[Fact]
		public void HomeListsOrdersAndATapOpensThatOrder()
		{
			LogIn();
			var home = (HomeViewModel)_Phone.ViewModel;
			Assert.True(_Phone.WaitUntil(() => home.NewOrderViewModels.Count + home.ShopConfirmedOrderViewModels.Count + home.FullyConfirmedOrderViewModels.Count == 20, 5000));
			var screen = _Phone.Render();
			Assert.All(new[] { "Новые", "Ожидание", "На отгрузку" }, name => Assert.Contains(name, screen));
			// Picks by reflection the first status list with at least two cells, so there is
			// always a second row to tap; the property name also names the list in the tap
			// command.
			var list = new[] { "NewOrderViewModels", "ShopConfirmedOrderViewModels", "FullyConfirmedOrderViewModels" }
				.First(name => ((IList<OrderViewModel>)typeof(HomeViewModel).GetProperty(name).GetValue(home)).Count > 1);
			var second = ((IList<OrderViewModel>)typeof(HomeViewModel).GetProperty(list).GetValue(home))[1].Order;

			// Rows in the tap command count from 1, so 2 selects index 1, the order saved as
			// second.
			_Phone.Execute("tap " + list + " 2");
			Assert.True(Shows("FullOrderView"));
			Assert.Same(second, ((FullOrderViewModel)_Phone.ViewModel).Order);
			Assert.Contains("Text=Order.OrderNumber: " + second.OrderNumber, _Phone.Render());
		}

		[Fact]
		public void ExitShowsLoginWhichStaysAfterARestart()
		{
			LogIn();
			_Phone.Execute("tap ExitCommand");
			Assert.True(Shows("LoginView"));
			_Phone.Restart();
			Assert.True(Shows("LoginView"));
			// A short timeout, as Home is expected never to show.
			Assert.False(Shows("HomeView", 1000));
		}

		[Fact]
		public void LeavingTheAppForOverTwoSecondsPutsItInTheBackground()
		{
			var app = (App)Mvx.Resolve<IMvxApplication>();
			_Phone.Execute("home");
			// Per the test name the app counts as backgrounded after over two seconds away, so the
			// wait allows four.
			Assert.True(_Phone.WaitUntil(() => !app.AppInForeground, 4000));
			_Phone.Execute("resume");
			Assert.True(app.AppInForeground);
		}

		[Fact]
		public void HomeRegistersThePushTokenWithTheServer()
		{
			var server = new PushServerApi(Mvx.Resolve<ICurrentValues>());
			// Registered before login, so Home resolves this server and the push registration is
			// recorded on it.
			Mvx.RegisterSingleton<IServerApi>(server);
			LogIn();
			Assert.True(_Phone.WaitUntil(() => server.Token != null, 3000));
			Assert.Equal("Android", server.PlatformKey);
			// The expected token is whatever registration returns in this environment, not a fixed
			// value.
			Assert.Equal(GoogleCloudMessaging.GetInstance(Application.Context).Register("any"), server.Token);
		}

		[Fact]
		public void HomeOpensTheWebSocket()
		{
			var port = FreePort();
			var output = new List<string>();
			var server = StartSocketServer(port, output);
			try
			{
				// Points the client at the local Node server; success needs both the client to
				// report a connection and the server to print a connected line.
				Mvx.RegisterSingleton<ISocketIO>(new ObbeNor.ShopApp.Droid.SocketIO("http://localhost:" + port));
				LogIn();
				Assert.True(_Phone.WaitUntil(() => Mvx.Resolve<ISocketIO>().IsConnected, 10000));
				Assert.True(_Phone.WaitUntil(() => { lock (output) return output.Any(l => l.StartsWith("connected")); }, 5000));
			}
			finally
			{
				// Killed in finally so a failed wait does not leave node running.
				server.Kill();
			}
		}

		[Fact]
		public async Task OpeningASocketWhereNothingListensFails()
		{
			Mvx.RegisterSingleton<ISocketIO>(new ObbeNor.ShopApp.Droid.SocketIO("http://localhost:" + FreePort()));
			var opening = Mvx.Resolve<IWebSockets>().OpenSocket();
			// Racing a 15-second delay ensures the attempt ends on its own; only then is its
			// exception checked.
			Assert.Same(opening, await Task.WhenAny(opening, Task.Delay(15000)));
			await Assert.ThrowsAsync<SocketIOClient.SocketIOException>(() => opening);
			Assert.False(Mvx.Resolve<ISocketIO>().IsConnected);
		}

		[Fact]
		public void ALocalNotificationIsShown()
		{
			// Notifications are printed to the console, so the title and text are both looked for
			// in Printed.
			Mvx.Resolve<IPlatform>().SendLocalNotification("New order", "1245150");
			Assert.Contains("New order", Printed);
			Assert.Contains("1245150", Printed);
		}

		[Fact]
		public void FirstViewShowsAndTakesHello()
		{
			_Phone.Execute("start FirstView");
			Assert.True(Shows("FirstView"));
			Assert.Contains("Hello MvvmCross", _Phone.Render());
			_Phone.Execute("Hello=Hi");
			Assert.Equal("Hi", ((FirstViewModel)_Phone.ViewModel).Hello);
		}

		[Fact]
		public void TimerAndUiThreadFaultsAndLowMemoryReachTheLog()
		{
			var runtimeHandler = new RecordingHandler();
			// The booted app is torn down on the phone's thread, and the recorder is installed
			// before booting again; the test expects the timer fault to still be passed on to it.
			_Phone.Run(ActivityThread.Reset);
			Java.Lang.Thread.DefaultUncaughtExceptionHandler = runtimeHandler;
			_Phone.Boot();
			new Java.Util.Timer().Schedule(new FailingTask(), 0);
			_Phone.UiContext.Post(state => { throw new InvalidOperationException("ui fault"); }, null);
			ActivityThread.Application.OnLowMemory();
			Assert.True(_Phone.WaitUntil(() => Printed.Contains("timer fault") && Printed.Contains("ui fault"), 3000));
			Assert.Contains("App is on Low Memory!", Printed);
			Assert.True(_Phone.WaitUntil(() => runtimeHandler.Caught != null, 3000));
			Assert.Equal("timer fault", runtimeHandler.Caught.Message);
		}

		static int FreePort()
		{
			// Port 0 lets the OS choose a free loopback port, which is read back and released for
			// the caller.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		static Process StartSocketServer(int port, List<string> output)
		{
			var folder = AppContext.BaseDirectory;
			// Walks up from the test binaries to the folder holding the solution file, where the
			// stubs folder lives.
			while (!File.Exists(Path.Combine(folder, "ObbeNorShopApp.sln")))
			{
				folder = Path.GetDirectoryName(folder);
			}
			var start = new ProcessStartInfo("node", "server.js") { WorkingDirectory = Path.Combine(folder, "stubs", "socket-server"), RedirectStandardOutput = true };
			start.Environment["PORT"] = port.ToString();
			var server = Process.Start(start);
			// Output lines arrive on another thread while the test polls them, hence the lock on
			// the shared list.
			server.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
			server.BeginOutputReadLine();
			return server;
		}

		class FailingTask : Java.Util.TimerTask
		{
			public override void Run()
			{
				throw new InvalidOperationException("timer fault");
			}
		}

		class RecordingHandler : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
		{
			/// <summary>
			/// Volatile because the failing thread writes it while the test thread polls it.
			/// </summary>
			public volatile Java.Lang.Throwable Caught;

			public void UncaughtException(Java.Lang.Thread t, Java.Lang.Throwable e)
			{
				Caught = e;
			}
		}

		class PushServerApi : DummyServerApi, IServerApi
		{
			public string PlatformKey;
			public string Token;

			public PushServerApi(ICurrentValues currentValues) : base(currentValues)
			{
			}

			/// <summary>
			/// Implemented explicitly so only this interface method changes; it records its
			/// arguments and completes at once.
			/// </summary>
			Task IServerApi.RegisterForPushNotifications(string platformKey, string token)
			{
				PlatformKey = platformKey;
				Token = token;
				return Task.CompletedTask;
			}
		}
	}
}
