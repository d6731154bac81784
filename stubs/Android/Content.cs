// Stand-in for Xamarin.Android's Mono.Android (Android.Content, Android.Util): contexts, intents, shared preferences kept in JSON files, string resources and the log. Written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Xml.Linq;
using Android.App;
using Android.Runtime;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string NotificationService = "notification";

		protected Context()
		{
		}

		protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public Context ApplicationContext => ActivityThread.Application;

		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			return SharedPreferences.Open(Path.Combine(ActivityThread.DataDirectory, "shared_prefs", name + ".json"));
		}

		/// <summary>The text of the string resource: &lt;string name="..."&gt; in Resources/values/*.xml.</summary>
		public string GetString(int resId)
		{
			string name = ActivityThread.ResourceName("String", resId);
			string directory = Path.Combine(ActivityThread.ResourcesDirectory, "values");
			if (name != null && Directory.Exists(directory))
			{
				foreach (string file in Directory.GetFiles(directory, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
				{
					XElement found = XDocument.Load(file).Root?.Elements("string").FirstOrDefault(e => (string)e.Attribute("name") == name);
					if (found != null)
						return Unescape(found.Value);
				}
			}
			throw new InvalidOperationException("String resource ID #0x" + resId.ToString("x") + " (" + name + ") not found");
		}

		public Java.Lang.Object GetSystemService(string name)
		{
			return name == NotificationService ? new NotificationManager() : null;
		}

		public virtual void StartActivity(Intent intent)
		{
			ActivityThread.StartActivity(intent);
		}

		public virtual void StartActivity(Type activityType)
		{
			StartActivity(new Intent(this, activityType));
		}

		private static string Unescape(string text)
		{
			text = text.Trim();
			if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
				text = text.Substring(1, text.Length - 2);
			return text.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\\\", "\\");
		}
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper()
		{
		}

		public ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}

	public enum FileCreationMode
	{
		Private = 0,
	}

	[Flags]
	public enum ActivityFlags
	{
		NewTask = 0x10000000,
	}

	public class Intent : Java.Lang.Object
	{
		private readonly Dictionary<string, string> _Extras = new Dictionary<string, string>();
		private ActivityFlags _Flags;

		public Intent(Context packageContext, Type type)
		{
			Component = type;
		}

		/// <summary>The activity type to start.</summary>
		public Type Component { get; }

		public Intent PutExtra(string name, string value)
		{
			_Extras[name] = value;
			return this;
		}

		public string GetStringExtra(string name)
		{
			return _Extras.TryGetValue(name, out string value) ? value : null;
		}

		public Intent AddFlags(ActivityFlags flags)
		{
			_Flags |= flags;
			return this;
		}
	}

	public interface ISharedPreferences
	{
		IDictionary<string, object> All { get; }

		string GetString(string key, string defValue);

		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);

		ISharedPreferencesEditor Remove(string key);

		ISharedPreferencesEditor Clear();

		bool Commit();

		void Apply();
	}

	/// <summary>One preferences file, loaded once per process and written whole on each commit.</summary>
	internal class SharedPreferences : ISharedPreferences
	{
		private static readonly Dictionary<string, SharedPreferences> _Loaded = new Dictionary<string, SharedPreferences>();
		private static readonly JsonSerializerOptions _JsonOptions = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		private readonly string _Path;
		private readonly Dictionary<string, string> _Values;

		private SharedPreferences(string path)
		{
			_Path = path;
			_Values = File.Exists(path)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
				: new Dictionary<string, string>();
		}

		internal static SharedPreferences Open(string path)
		{
			lock (_Loaded)
			{
				if (!_Loaded.TryGetValue(path, out SharedPreferences prefs))
					_Loaded[path] = prefs = new SharedPreferences(path);
				return prefs;
			}
		}

		/// <summary>Drops the loaded files, so the next Open reads them again (a restart of the process).</summary>
		internal static void ForgetLoaded()
		{
			lock (_Loaded)
				_Loaded.Clear();
		}

		public IDictionary<string, object> All
		{
			get { lock (_Values) return _Values.ToDictionary(p => p.Key, p => (object)p.Value); }
		}

		public string GetString(string key, string defValue)
		{
			lock (_Values)
				return _Values.TryGetValue(key, out string value) ? value : defValue;
		}

		public ISharedPreferencesEditor Edit() => new Editor(this);

		private bool Write(bool clear, List<KeyValuePair<string, string>> changes)
		{
			lock (_Values)
			{
				if (clear)
					_Values.Clear();
				foreach (var change in changes)
					if (change.Value == null)
						_Values.Remove(change.Key);
					else
						_Values[change.Key] = change.Value;
				Directory.CreateDirectory(Path.GetDirectoryName(_Path));
				string temp = _Path + ".tmp";
				File.WriteAllText(temp, JsonSerializer.Serialize(_Values, _JsonOptions));
				File.Move(temp, _Path, true);
				return true;
			}
		}

		private class Editor : ISharedPreferencesEditor
		{
			private readonly SharedPreferences _Prefs;
			private readonly List<KeyValuePair<string, string>> _Changes = new List<KeyValuePair<string, string>>();
			private bool _Clear;

			public Editor(SharedPreferences prefs)
			{
				_Prefs = prefs;
			}

			public ISharedPreferencesEditor PutString(string key, string value)
			{
				_Changes.Add(new KeyValuePair<string, string>(key, value));
				return this;
			}

			public ISharedPreferencesEditor Remove(string key)
			{
				_Changes.Add(new KeyValuePair<string, string>(key, null));
				return this;
			}

			/// <summary>As in Android, the clear is applied before this editor's other changes.</summary>
			public ISharedPreferencesEditor Clear()
			{
				_Clear = true;
				return this;
			}

			public bool Commit()
			{
				bool written = _Prefs.Write(_Clear, _Changes);
				_Clear = false;
				_Changes.Clear();
				return written;
			}

			public void Apply() => Commit();
		}
	}
}

namespace Android.Util
{
	/// <summary>Android's log, written to the console as "&lt;level&gt;/&lt;tag&gt;: &lt;message&gt;".</summary>
	public static class Log
	{
		public static int Debug(string tag, string msg) => Write('D', tag, msg);

		public static int Info(string tag, string msg) => Write('I', tag, msg);

		public static int Warn(string tag, string msg) => Write('W', tag, msg);

		public static int Error(string tag, string msg) => Write('E', tag, msg);

		private static int Write(char level, string tag, string msg)
		{
			string line = level + "/" + tag + ": " + msg;
			Console.Out.WriteLine(line);
			return line.Length;
		}
	}
}
