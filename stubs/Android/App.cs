// Stand-in for Xamarin.Android's Mono.Android: Android.App (app, activities, notifications, the process driving them) and Android.OS. Written from its callers.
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
	public class Bundle : Java.Lang.Object { }
}

namespace Android.App
{
	public sealed class ApplicationAttribute : Attribute { }

	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
	}

	public class Application : ContextWrapper
	{
		public Application() { }
		public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public static Context Context => ActivityThread.Application;
		public virtual void OnCreate() { }
		public virtual void OnLowMemory() { }
	}

	public class Activity : ContextWrapper
	{
		private bool _Resumed;

		public Intent Intent { get; set; }
		public Application Application => ActivityThread.Application;
		public bool IsFinishing { get; internal set; }
		public int ContentViewId { get; private set; }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnDestroy() { }
		public virtual void Finish() => ActivityThread.Finish(this);
		public virtual void SetContentView(int layoutResId) => ContentViewId = layoutResId;

		internal void PerformCreate() => OnCreate(null);
		internal void PerformDestroy() => OnDestroy();

		internal void SetResumed(bool resumed)
		{
			if (_Resumed == resumed)
				return;
			_Resumed = resumed;
			if (resumed)
				OnResume();
			else
				OnPause();
		}
	}

	public class Notification : Java.Lang.Object
	{
		internal string Title, Text;

		public class Builder : Java.Lang.Object
		{
			private string _Title, _Text;
			public Builder(Context context) { }
			public Builder SetContentTitle(string title) { _Title = title; return this; }
			public Builder SetContentText(string text) { _Text = text; return this; }
			/// <summary>
			/// This stub ignores the flag; on Android it makes the notification close when tapped.
			/// </summary>
			public Builder SetAutoCancel(bool autoCancel) => this;
			public Notification Build() => new Notification { Title = _Title, Text = _Text };
		}
	}

	public class NotificationManager : Java.Lang.Object
	{
		/// <summary>
		/// This stub only prints the title and text to the console and ignores id. Android instead
		/// posts the notification, and a later notification with the same id replaces it.
		/// </summary>
		public void Notify(int id, Notification notification) => Console.Out.WriteLine("Notification: " + notification.Title + ": " + notification.Text);
	}

	// Drives the app process (hidden in real Android); every lifecycle call goes through Post.
	public static class ActivityThread
	{
		private static readonly List<Activity> _Activities = new();

		public static string DataDirectory { get; set; } = Path.Combine(AppContext.BaseDirectory, "device-data");
		public static string ResourcesDirectory => Path.Combine(AppContext.BaseDirectory, "Resources");

		// Post runs work inline while this is null.
		public static SynchronizationContext UiContext { get; set; }
		public static Application Application { get; private set; }

		public static IReadOnlyList<Activity> Activities { get { lock (_Activities) return _Activities.ToArray(); } }
		public static Activity Top { get { lock (_Activities) return _Activities.LastOrDefault(); } }

		public static void Post(Action action)
		{
			if (UiContext is SynchronizationContext ui)
				ui.Post(_ => action(), null);
			else
				action();
		}

		public static Application StartApplication(Type applicationType)
		{
			var app = Application = (Application)Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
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
				previous?.SetResumed(false);
				lock (_Activities)
					_Activities.Add(activity);
				activity.PerformCreate();
				if (!activity.IsFinishing && Top == activity)
					activity.SetResumed(true);
				if (previous?.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true && !previous.IsFinishing)
				{
					previous.IsFinishing = true;
					Remove(previous);
				}
			});
		}

		public static void Finish(Activity activity)
		{
			activity.IsFinishing = true;
			Post(() => Remove(activity));
		}

		private static void Remove(Activity activity)
		{
			lock (_Activities)
				if (!_Activities.Remove(activity))
					return;
			activity.SetResumed(false);
			activity.PerformDestroy();
			Activity top = Top;
			if (top != null && !top.IsFinishing)
				top.SetResumed(true);
		}

		public static void Back() => Top?.Finish();

		// "Home".
		public static void Pause() => Post(() => Top?.SetResumed(false));
		public static void Resume() => Post(() => Top?.SetResumed(true));

		// A restart of the device program: app, activities and the app's handlers go; UiContext and DataDirectory stay.
		public static void Reset()
		{
			lock (_Activities)
				_Activities.Clear();
			Application = null;
			AndroidEnvironment.ClearHandlers();
			Java.Lang.Thread.DefaultUncaughtExceptionHandler = null;
			SharedPreferences.ForgetLoaded();
		}

		public static Type FindMainLauncher(Assembly appAssembly) =>
			appAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

		// The name of the const id in the app's Resource.<kind>, or null.
		public static string ResourceName(string kind, int id) =>
			Application?.GetType().Assembly.GetTypes()
				.Where(t => t.Name == "Resource" && !t.IsNested)
				.SelectMany(t => t.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? new FieldInfo[0])
				.FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id)?.Name;
	}
}
