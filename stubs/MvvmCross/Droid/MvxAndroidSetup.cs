// Stand-in for MvvmCross 3's Cirrious.MvvmCross.Droid: MvxAndroidSetup, which fills the IoC container and initializes the app. Written from its callers.
using System;
using Android.Content;
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Platform
{
	public abstract class MvxAndroidSetup
	{
		protected MvxAndroidSetup(Context applicationContext)
		{
			ApplicationContext = applicationContext;
		}

		protected Context ApplicationContext { get; private set; }

		public virtual void Initialize()
		{
			MvxSimpleIoCContainer.Initialize();
			Mvx.RegisterSingleton<IMvxTrace>(CreateDebugTrace());
			Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
			Mvx.RegisterSingleton<IMvxViewDispatcher>(new MvxAndroidViewPresenter(GetType().Assembly));
			InitializeFirstChance();
			IMvxApplication app = CreateApp();
			Mvx.RegisterSingleton(app);
			app.Initialize();
			InitializeLastChance();
		}

		protected abstract IMvxApplication CreateApp();

		protected virtual IMvxTrace CreateDebugTrace() => new ConsoleTrace();

		protected virtual void InitializeFirstChance()
		{
		}

		protected virtual void InitializeLastChance()
		{
		}

		private class ConsoleTrace : IMvxTrace
		{
			public void Trace(MvxTraceLevel level, string tag, Func<string> message) => Trace(level, tag, message());

			public void Trace(MvxTraceLevel level, string tag, string message) => Console.WriteLine(level.ToString()[0] + "/" + tag + ": " + message);

			public void Trace(MvxTraceLevel level, string tag, string message, params object[] args) => Trace(level, tag, args?.Length > 0 ? string.Format(message, args) : message);
		}
	}
}
