/*
 * Sets up the MvvmCross application: registers services as lazy singletons, makes the login screen
 * the start view model, and wires app-wide hooks on the messenger hub. Unobserved task exceptions
 * are logged through the hub. AppInForegroundMessage updates the foreground flag. Every hub
 * message is forwarded to live view models through ViewModelBase.Publish. The nested container
 * resolves the hub, platform and current values from the Mvx container on first use and caches
 * them.
 */
using System;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.ViewModels;
using ObbeNor.ShopApp.Core.Services;
using ObbeNor.ShopApp.Core.Services.Implementation;
using ObbeNor.ShopApp.Core.ViewModels;
using ObbeNor.ShopApp.Core.Models;

namespace ObbeNor.ShopApp.Core
{
	public class App : MvxApplication
	{
		/// <summary>
		/// Source of the hub used by Initialize; the parameterless constructor supplies one that
		/// resolves from Mvx, the other lets a caller pass its own.
		/// </summary>
		private IAppServicesContainer _ServicesContainer;
		private object _SyncObject = new object();

		public App()
		{
			_ServicesContainer = new AppServicesContainer();
		}

		public App(IAppServicesContainer serviceContainer)
		{
			_ServicesContainer = serviceContainer;
		}

		public override void Initialize()
		{
			// Each creatable type whose name ends in "Service" is registered under its interfaces,
			// built on first resolve and shared afterwards.
			CreatableTypes()
				.EndingWith("Service")
				.AsInterfaces()
				.RegisterAsLazySingleton();

			Mvx.LazyConstructAndRegisterSingleton<IMessengerHub, MessengerHub>();
			Mvx.LazyConstructAndRegisterSingleton<ICurrentValues, CurrentValues>();
			Mvx.LazyConstructAndRegisterSingleton<IRepository, Repository>();

			RegisterAppStart<LoginViewModel>();

			// Marking the exception observed makes the runtime treat it as handled after it is
			// logged.
			TaskScheduler.UnobservedTaskException += (sender, eventArgs) => {
				_ServicesContainer.MessengerHub.LogException(eventArgs.Exception);
				eventArgs.SetObserved();
			};

			// Starts true; each later AppInForegroundMessage replaces it with that message's
			// Content.
			AppInForeground = true;
			_ServicesContainer.MessengerHub.Subscribe<AppInForegroundMessage>(m => {
				AppInForeground = m.Content;
			});

			// Every message passing through the hub reaches ViewModelBase.Publish with its type,
			// which runs matching view model subscriptions.
			_ServicesContainer.MessengerHub.InterceptAll((type, message) => {
				ViewModelBase.Publish(type, message);
			});
		}

		public bool AppInForeground
		{
			get;
			set;
		}

		private class AppServicesContainer : IAppServicesContainer
		{
			private IMessengerHub _MessengerHub;
			private IPlatform _Platform;
			private ICurrentValues _CurrentValues;
			private object _SyncObject = new object();

			public AppServicesContainer()
			{
			}

			public IMessengerHub MessengerHub
			{
				get
				{
					// Resolved at most once under the shared lock; later reads return the cached
					// instance.
					lock (_SyncObject)
					{
						if (_MessengerHub == null)
						{
							_MessengerHub = Mvx.Resolve<IMessengerHub>();
						}
					}
					return _MessengerHub;
				}
			}

			public IPlatform Platform
			{
				get
				{
					lock (_SyncObject)
					{
						if (_Platform == null)
						{
							_Platform = Mvx.Resolve<IPlatform>();
						}
					}
					return _Platform;
				}
			}

			public ICurrentValues CurrentValues
			{
				get
				{
					lock (_SyncObject)
					{
						if (_CurrentValues == null)
						{
							_CurrentValues = Mvx.Resolve<ICurrentValues>();
						}
					}
					return _CurrentValues;
				}
			}
		}

		public interface IAppServicesContainer
		{
			IMessengerHub MessengerHub { get; }
			IPlatform Platform { get; }
			ICurrentValues CurrentValues { get; }
		}
	}
}
