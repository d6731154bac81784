/*
 * Builds the app's core for tests. The constructor empties the IoC container, registers an
 * in-memory platform, DummyServerApi, the harness itself as view dispatcher and a socket that
 * connects at once, then runs App.Initialize. Each ShowViewModel call records the request, loads
 * the view model on the calling thread and keeps it. Tests read what was shown with Last, or poll
 * for it every 20 ms with WaitFor and Until. The Requests lock guards both lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.ViewModels;
using ObbeNor.ShopApp.Core;
using ObbeNor.ShopApp.Core.Services;
using ObbeNor.ShopApp.Core.Services.Implementation;

namespace ObbeNorShopApp.Tests
{
	/// <summary>
	/// The core joined as App.Initialize joins it, with an in-memory platform and a presenter that
	/// loads each requested view model and keeps it.
	/// </summary>
	public class CoreHarness : IMvxViewDispatcher
	{
		public readonly List<MvxViewModelRequest> Requests = new List<MvxViewModelRequest>();
		public readonly List<IMvxViewModel> Shown = new List<IMvxViewModel>();
		public readonly MemoryPlatform Platform = new MemoryPlatform();
		public readonly App App = new App();
		public readonly MemorySocket Socket = new MemorySocket();

		public CoreHarness(IDictionary<string, string> settings = null)
		{
			// This must come before the registrations below, because Initialize replaces the whole
			// container and would drop them.
			MvxSimpleIoCContainer.Initialize();
			if (settings != null)
			{
				Platform.WriteSettings(settings);
			}
			Mvx.RegisterSingleton<IPlatform>(Platform);
			// DummyServerApi is built on its first resolve, through its constructor with the most
			// parameters that resolve.
			Mvx.LazyConstructAndRegisterSingleton<IServerApi, DummyServerApi>();
			Mvx.RegisterSingleton<IMvxViewDispatcher>(this);
			Mvx.RegisterSingleton<ISocketIO>(Socket);
			App.Initialize();
		}

		public bool ShowViewModel(MvxViewModelRequest request)
		{
			// The request is recorded before loading, so it stays in Requests even when
			// LoadViewModel throws and nothing reaches Shown.
			lock (Requests)
			{
				Requests.Add(request);
			}
			var viewModel = new MvxViewModelLoader().LoadViewModel(request);
			lock (Requests)
			{
				Shown.Add(viewModel);
			}
			return true;
		}

		public void StartApp()
		{
			Mvx.Resolve<IMvxAppStart>().Start();
		}

		public T Last<T>() where T : class
		{
			lock (Requests)
			{
				return Shown.OfType<T>().LastOrDefault();
			}
		}

		public async Task<T> WaitFor<T>(int timeoutMs = 5000) where T : class
		{
			// The loop counts delays, not elapsed time. With 5000 ms it awaits at most 250 delays
			// of 20 ms, possibly longer in real time, then returns null if nothing came.
			for (var waited = 0; Last<T>() == null && waited < timeoutMs; waited += 20)
			{
				await Task.Delay(20);
			}
			return Last<T>();
		}

		public static async Task Until(Func<bool> condition, int timeoutMs = 5000)
		{
			// On timeout this returns without throwing, so the test must check the condition
			// itself afterwards.
			for (var waited = 0; !Holds(condition) && waited < timeoutMs; waited += 20)
			{
				await Task.Delay(20);
			}
		}

		/// <summary>
		/// A condition that throws (one that walks a list another thread is adding to) counts as not yet.
		/// </summary>
		static bool Holds(Func<bool> condition)
		{
			try
			{
				return condition();
			}
			catch (Exception)
			{
				return false;
			}
		}
	}

	public class MemoryPlatform : IPlatform
	{
		public Dictionary<string, string> Settings = new Dictionary<string, string>();
		public readonly List<string> Logged = new List<string>();

		public string PlatformName { get { return "Test"; } }

		public IDictionary<string, string> ReadSettings()
		{
			// This returns a copy, so callers cannot change the stored settings.
			return new Dictionary<string, string>(Settings);
		}

		public void WriteSettings(IDictionary<string, string> settings)
		{
			Settings = new Dictionary<string, string>(settings);
		}

		public void SetUser(string user)
		{
		}

		public void LogErrorRemotely(string exception)
		{
			lock (Logged) Logged.Add(exception);
		}

		public void LogErrorRemotely(Exception exception, string exceptionData = null)
		{
			lock (Logged) Logged.Add(exception.ToString());
		}

		public CultureInfo[] GetPreferredCultures()
		{
			return new[] { CultureInfo.CurrentUICulture };
		}

		public Task RegisterForPushNotifications()
		{
			return Task.CompletedTask;
		}

		public void SendLocalNotification(string title, string message)
		{
		}
	}

	public class MemorySocket : ISocketIO
	{
		public bool IsConnected { get; private set; }

		public Task ConnectAsync()
		{
			// Connecting succeeds at once, and Emit and On drop everything, so no server traffic
			// is ever seen.
			IsConnected = true;
			return Task.CompletedTask;
		}

		public void Emit(string name, System.Collections.IEnumerable args)
		{
		}

		public void On(string name, Action<object> handler)
		{
		}
	}
}
