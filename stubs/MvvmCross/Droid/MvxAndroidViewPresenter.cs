// Stand-in for MvvmCross 3's Cirrious.MvvmCross.Droid: MvxAndroidViewPresenter, which shows a view model by starting the activity named like it. Written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Views
{
	public class MvxAndroidViewPresenter : IMvxViewDispatcher
	{
		/// <summary>The Intent extra holding the key of the request the new activity loads.</summary>
		public const string LaunchDataExtra = "MvxLaunchData";

		private static readonly Dictionary<string, MvxViewModelRequest> _Requests = new Dictionary<string, MvxViewModelRequest>();
		private static int _LastKey;
		private readonly Assembly _ViewAssembly;

		public MvxAndroidViewPresenter(Assembly viewAssembly)
		{
			_ViewAssembly = viewAssembly;
		}

		/// <summary>
		/// Starts the activity named like the view model less "Model" (LoginViewModel -> LoginView);
		/// false when there is none.
		/// </summary>
		public virtual bool ShowViewModel(MvxViewModelRequest request)
		{
			string name = request.ViewModelType.Name;
			if (name.EndsWith("Model", StringComparison.Ordinal))
			{
				name = name.Substring(0, name.Length - "Model".Length);
			}
			Type viewType = _ViewAssembly.GetTypes().FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(Activity).IsAssignableFrom(t));
			if (viewType == null)
			{
				return false;
			}
			string key;
			lock (_Requests)
			{
				key = (++_LastKey).ToString();
				_Requests[key] = request;
			}
			var intent = new Intent(Application.Context, viewType);
			intent.AddFlags(ActivityFlags.NewTask);
			intent.PutExtra(LaunchDataExtra, key);
			ActivityThread.StartActivity(intent);
			return true;
		}

		/// <summary>The request kept under the key, given out once; null when none.</summary>
		internal static MvxViewModelRequest TakeRequest(string key)
		{
			if (key == null)
			{
				return null;
			}
			lock (_Requests)
			{
				MvxViewModelRequest request;
				if (_Requests.TryGetValue(key, out request))
				{
					_Requests.Remove(key);
				}
				return request;
			}
		}
	}
}
