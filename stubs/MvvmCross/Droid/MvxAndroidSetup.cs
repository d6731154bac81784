// Stand-in for MvvmCross 3's Cirrious.MvvmCross.Droid: MvxAndroidSetup, which fills the IoC container and initializes the app. Written from its callers.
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
			// This empties the container, so anything registered before setup is lost, unlike
			// MvvmCross, which keeps an existing container.
			MvxSimpleIoCContainer.Initialize();
			Mvx.RegisterSingleton<IMvxTrace>(CreateDebugTrace());
			Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
			Mvx.RegisterSingleton<IMvxViewDispatcher>(new MvxAndroidViewPresenter(GetType().Assembly));
			InitializeFirstChance();
			IMvxApplication app = CreateApp();
			Mvx.RegisterSingleton(app);
			app.Initialize();
		}

		protected abstract IMvxApplication CreateApp();

		protected abstract IMvxTrace CreateDebugTrace();

		protected virtual void InitializeFirstChance()
		{
		}
	}
}
