// Stand-in for Xamarin.Android's Mono.Android (Android.App, Android.OS): the application, activities and their lifecycle, notifications, and the process that drives them. Written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
	}
}

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }

		public bool MainLauncher { get; set; }

		/// <summary>The activity is finished as soon as another one starts over it.</summary>
		public bool NoHistory { get; set; }
	}

	public class Application : ContextWrapper
	{
		public Application()
		{
		}

		public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>The running application.</summary>
		public static Android.Content.Context Context => ActivityThread.Application;

		public virtual void OnCreate()
		{
		}

		public virtual void OnLowMemory()
		{
		}
	}

	public class Activity : ContextWrapper
	{
		internal bool Resumed;

		public Intent Intent { get; set; }

		public Application Application => ActivityThread.Application;

		public bool IsFinishing { get; internal set; }

		/// <summary>The layout given to SetContentView; 0 until set.</summary>
		public int ContentViewId { get; private set; }

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		public virtual void Finish()
		{
			ActivityThread.Finish(this);
		}

		public virtual void SetContentView(int layoutResId)
		{
			ContentViewId = layoutResId;
		}

		/// <summary>Runs the action now when on the UI thread, else posts it there.</summary>
		public void RunOnUiThread(Action action)
		{
			SynchronizationContext ui = ActivityThread.UiContext;
			if (ui == null || SynchronizationContext.Current == ui)
				action();
			else
				ActivityThread.Post(action);
		}

		internal void PerformCreate(Bundle state) => OnCreate(state);

		internal void PerformResume()
		{
			if (Resumed)
				return;
			Resumed = true;
			OnResume();
		}

		internal void PerformPause()
		{
			if (!Resumed)
				return;
			Resumed = false;
			OnPause();
		}

		internal void PerformDestroy() => OnDestroy();
	}

	public class Notification : Java.Lang.Object
	{
		internal string Title;
		internal string Text;

		public class Builder : Java.Lang.Object
		{
			private readonly Notification _Notification = new Notification();

			public Builder(Android.Content.Context context)
			{
			}

			public Builder SetContentTitle(string title)
			{
				_Notification.Title = title;
				return this;
			}

			public Builder SetContentText(string text)
			{
				_Notification.Text = text;
				return this;
			}

			public Builder SetSmallIcon(int icon)
			{
				return this;
			}

			public Builder SetAutoCancel(bool autoCancel)
			{
				return this;
			}

			public Notification Build()
			{
				return new Notification { Title = _Notification.Title, Text = _Notification.Text };
			}
		}
	}

	public class NotificationManager : Java.Lang.Object
	{
		/// <summary>Shows the notification: writes it to the console.</summary>
		public void Notify(int id, Notification notification)
		{
			Console.Out.WriteLine("Notification: " + notification.Title + ": " + notification.Text);
		}
	}

	/// <summary>
	/// The stand-in's driver of the app process (hidden in real Android): it creates the application,
	/// keeps the activity stack and runs every lifecycle call through Post, on the UI context when there is one.
	/// </summary>
	public static class ActivityThread
	{
		private static readonly object _Lock = new object();
		private static readonly List<Activity> _Activities = new List<Activity>();
		private static Application _Application;
		private static string _DataDirectory;

		public static string DataDirectory
		{
			get { return _DataDirectory ?? Path.Combine(AppContext.BaseDirectory, "device-data"); }
			set { _DataDirectory = value; }
		}

		public static string ResourcesDirectory => Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>The UI thread's context; Post runs work inline while it is null.</summary>
		public static SynchronizationContext UiContext { get; set; }

		public static Application Application
		{
			get { lock (_Lock) return _Application; }
		}

		/// <summary>The activity stack, bottom to top.</summary>
		public static IReadOnlyList<Activity> Activities
		{
			get { lock (_Lock) return _Activities.ToArray(); }
		}

		public static Activity Top
		{
			get { lock (_Lock) return _Activities.Count == 0 ? null : _Activities[_Activities.Count - 1]; }
		}

		public static void Post(Action action)
		{
			SynchronizationContext ui = UiContext;
			if (ui == null)
				action();
			else
				ui.Post(_ => action(), null);
		}

		/// <summary>Creates the application through its JNI constructor, makes it the running one and posts its OnCreate.</summary>
		public static Application StartApplication(Type applicationType)
		{
			var app = (Application)Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
			lock (_Lock)
				_Application = app;
			Post(app.OnCreate);
			return app;
		}

		public static void StartActivity(Intent intent)
		{
			Type type = intent.Component;
			if (type == null || !typeof(Activity).IsAssignableFrom(type))
				throw new InvalidOperationException("No activity found to handle " + type);
			Post(() =>
			{
				var activity = (Activity)Activator.CreateInstance(type);
				activity.Intent = intent;
				Activity previous = Top;
				previous?.PerformPause();
				lock (_Lock)
					_Activities.Add(activity);
				activity.PerformCreate(null);
				if (!activity.IsFinishing && Top == activity)
					activity.PerformResume();
				if (previous != null && !previous.IsFinishing && previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
				{
					previous.IsFinishing = true;
					bool removed;
					lock (_Lock)
						removed = _Activities.Remove(previous);
					if (removed)
						previous.PerformDestroy();
				}
			});
		}

		/// <summary>Removes the activity: pauses it if it was resumed, destroys it and resumes the new top.</summary>
		public static void Finish(Activity activity)
		{
			activity.IsFinishing = true;
			Post(() =>
			{
				lock (_Lock)
					if (!_Activities.Remove(activity))
						return;
				activity.PerformPause();
				activity.PerformDestroy();
				Top?.PerformResume();
			});
		}

		public static void Back()
		{
			Activity top = Top;
			if (top != null)
				top.Finish();
		}

		/// <summary>"Home": the top activity is paused.</summary>
		public static void Pause()
		{
			Post(() => Top?.PerformPause());
		}

		public static void Resume()
		{
			Post(() => Top?.PerformResume());
		}

		/// <summary>Forgets the activities and the application, as a restart of the device program would; UiContext and DataDirectory stay.</summary>
		public static void Reset()
		{
			lock (_Lock)
			{
				_Activities.Clear();
				_Application = null;
			}
			SharedPreferences.ForgetLoaded();
		}

		public static Type FindMainLauncher(Assembly appAssembly)
		{
			return appAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
		}

		/// <summary>The name of resource id in the application assembly's Resource.&lt;kind&gt; class, or null.</summary>
		public static string ResourceName(string kind, int id)
		{
			Assembly assembly = (Application ?? (Android.Content.Context)Top)?.GetType().Assembly;
			if (assembly == null)
				return null;
			foreach (Type resource in assembly.GetTypes().Where(t => t.Name == "Resource" && !t.IsNested))
			{
				Type nested = resource.GetNestedType(kind, BindingFlags.Public | BindingFlags.NonPublic);
				if (nested == null)
					continue;
				foreach (FieldInfo field in nested.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
				{
					if (field.FieldType != typeof(int))
						continue;
					object value = field.IsLiteral ? field.GetRawConstantValue() : field.GetValue(null);
					if ((int)value == id)
						return field.Name;
				}
			}
			return null;
		}
	}
}
