// Stand-in for MvvmCross 3's Cirrious.MvvmCross.Droid: MvxActivity (an activity with a view model), MvxSplashScreenActivity (runs the setup, then the app start) and MvxAndroidViewPresenter (shows a view model by starting the activity named like it). Written from its callers.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Views
{
	public class MvxActivity : Activity
	{
		public IMvxViewModel ViewModel { get; set; }

		// What the layout's bindings read from (the Device draws and drives them).
		public object DataContext => ViewModel;

		// Loads the request carried by the Intent; started directly, the view model named like this activity plus "Model", if any.
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			if (!Mvx.TryResolve(out IMvxViewModelLoader loader))
				return;
			MvxViewModelRequest request = MvxAndroidViewPresenter.TakeRequest(Intent?.GetStringExtra(MvxAndroidViewPresenter.LaunchDataExtra));
			if (request == null)
			{
				Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).FirstOrDefault(t => t.Name == GetType().Name + "Model" && !t.IsAbstract && typeof(IMvxViewModel).IsAssignableFrom(t));
				if (type == null)
					return;
				request = new MvxViewModelRequest(type, null);
			}
			ViewModel = loader.LoadViewModel(request);
		}

		private static Type[] Types(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null).ToArray();
			}
		}
	}

	public abstract class MvxSplashScreenActivity : MvxActivity
	{
		// The application the setup last ran for: once per process.
		private static Application _SetupFor;
		private readonly int _ResourceId;

		protected MvxSplashScreenActivity(int resourceId)
		{
			_ResourceId = resourceId;
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(_ResourceId);
			if (_SetupFor == null || _SetupFor != Application)
			{
				Type setup = GetType().Assembly.GetTypes().First(t => !t.IsAbstract && typeof(MvxAndroidSetup).IsAssignableFrom(t));
				((MvxAndroidSetup)Activator.CreateInstance(setup, ApplicationContext)).Initialize();
				_SetupFor = Application;
			}
			Mvx.Resolve<IMvxAppStart>().Start();
		}
	}

	public class MvxAndroidViewPresenter : IMvxViewDispatcher
	{
		// The Intent extra holding the key of the request the new activity loads.
		public const string LaunchDataExtra = "MvxLaunchData";

		private static readonly ConcurrentDictionary<string, MvxViewModelRequest> _Requests = new ConcurrentDictionary<string, MvxViewModelRequest>();
		private static int _LastKey;
		private readonly Assembly _ViewAssembly;

		public MvxAndroidViewPresenter(Assembly viewAssembly)
		{
			_ViewAssembly = viewAssembly;
		}

		// Starts the activity named like the view model less "Model" (LoginViewModel -> LoginView); false when there is none.
		public virtual bool ShowViewModel(MvxViewModelRequest request)
		{
			string name = request.ViewModelType.Name;
			Type view = _ViewAssembly.GetTypes().FirstOrDefault(t => t.Name + "Model" == name && !t.IsAbstract && typeof(Activity).IsAssignableFrom(t));
			if (view == null)
				return false;
			string key = Interlocked.Increment(ref _LastKey).ToString();
			_Requests[key] = request;
			ActivityThread.StartActivity(new Intent(Application.Context, view).PutExtra(LaunchDataExtra, key));
			return true;
		}

		// The request kept under the key, given out once; null when none.
		internal static MvxViewModelRequest TakeRequest(string key)
		{
			return key != null && _Requests.TryRemove(key, out MvxViewModelRequest request) ? request : null;
		}
	}
}
