// Stand-in for MvvmCross 3's Cirrious.MvvmCross.Droid: MvxActivity (an activity with a view model) and MvxSplashScreenActivity (runs the setup, then the app start). Written from its callers.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Views
{
	public class MvxActivity : Activity
	{
		public IMvxViewModel ViewModel { get; set; }

		/// <summary>What the layout's bindings read from.</summary>
		public object DataContext
		{
			get { return ViewModel; }
		}

		/// <summary>
		/// Loads the view model of the request carried by the Intent; started directly, the view
		/// model named like this activity plus "Model", if any, with an empty request.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			IMvxViewModelLoader loader;
			if (!Mvx.TryResolve(out loader))
			{
				return;
			}
			MvxViewModelRequest request = MvxAndroidViewPresenter.TakeRequest(Intent == null ? null : Intent.GetStringExtra(MvxAndroidViewPresenter.LaunchDataExtra));
			if (request == null)
			{
				Type type = FindViewModelType(GetType().Name + "Model");
				if (type == null)
				{
					return;
				}
				request = new MvxViewModelRequest(type, null);
			}
			ViewModel = loader.LoadViewModel(request);
		}

		/// <summary>
		/// The layout is bound to DataContext: the device draws and drives it from the layout's
		/// local:MvxBind attributes.
		/// </summary>
		public override void SetContentView(int layoutResId)
		{
			base.SetContentView(layoutResId);
		}

		private static Type FindViewModelType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				Type found = types.FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(IMvxViewModel).IsAssignableFrom(t));
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}

	public abstract class MvxSplashScreenActivity : MvxActivity
	{
		/// <summary>The application the setup last ran for: once per process.</summary>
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
				Type setupType = GetType().Assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && typeof(MvxAndroidSetup).IsAssignableFrom(t));
				if (setupType == null)
				{
					throw new InvalidOperationException("No MvxAndroidSetup subclass in " + GetType().Assembly.GetName().Name);
				}
				var setup = (MvxAndroidSetup)Activator.CreateInstance(setupType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { ApplicationContext }, null);
				setup.Initialize();
				_SetupFor = Application;
			}
			Mvx.Resolve<IMvxAppStart>().Start();
		}
	}
}
