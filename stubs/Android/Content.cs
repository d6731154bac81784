// Stand-in for Xamarin.Android's Mono.Android: Android.Content (contexts, intents, shared preferences in JSON files) and Android.Util.Log. Written from its callers.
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
		protected Context() { }
		protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public Context ApplicationContext => ActivityThread.Application;

		/// <summary>
		/// The mode is ignored and values are kept as a JSON file, where Android keeps an XML file
		/// under shared_prefs.
		/// </summary>
		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) =>
			SharedPreferences.Open(Path.Combine(ActivityThread.DataDirectory, "shared_prefs", name + ".json"));

		public string GetString(int resId)
		{
			string name = ActivityThread.ResourceName("String", resId);
			string directory = Path.Combine(ActivityThread.ResourcesDirectory, "values");
			string[] files = name != null && Directory.Exists(directory) ? Directory.GetFiles(directory, "*.xml") : new string[0];
			string text = files.Order(StringComparer.Ordinal).SelectMany(f => XDocument.Load(f).Root.Elements("string"))
				.FirstOrDefault(e => (string)e.Attribute("name") == name)?.Value.Trim()
				?? throw new InvalidOperationException($"String resource ID #0x{resId:x} ({name}) not found");
			if (text.Length >= 2 && text[0] == '"' && text[^1] == '"')
				text = text[1..^1];
			return text.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\\\", "\\");
		}

		/// <summary>
		/// Only the notification name is known here, and each call builds a new manager; any other
		/// name gives null, where Android returns the matching system service.
		/// </summary>
		public Java.Lang.Object GetSystemService(string name) => name == NotificationService ? new NotificationManager() : null;
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper() { }
		public ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public enum FileCreationMode { Private }

	public class Intent : Java.Lang.Object
	{
		private readonly Dictionary<string, string> _Extras = new();
		public Intent(Context packageContext, Type type) => Component = type;
		public Type Component { get; }
		public Intent PutExtra(string name, string value) { _Extras[name] = value; return this; }
		public string GetStringExtra(string name) => _Extras.GetValueOrDefault(name);
		// One task only: flags change nothing.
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
		ISharedPreferencesEditor Clear();
		bool Commit();
	}

	// One file, loaded once per process, written whole on each commit.
	internal class SharedPreferences : ISharedPreferences
	{
		private static readonly Dictionary<string, SharedPreferences> _Loaded = new();
		private static readonly JsonSerializerOptions _JsonOptions = new() { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		private readonly string _Path;
		private readonly Dictionary<string, string> _Values = new();

		private SharedPreferences(string path)
		{
			_Path = path;
			if (File.Exists(path))
				_Values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? _Values;
		}

		internal static SharedPreferences Open(string path)
		{
			lock (_Loaded)
				return _Loaded.TryGetValue(path, out var prefs) ? prefs : _Loaded[path] = new(path);
		}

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
				return _Values.GetValueOrDefault(key, defValue);
		}

		public ISharedPreferencesEditor Edit() => new Editor(this);

		private class Editor : ISharedPreferencesEditor
		{
			private readonly SharedPreferences _Prefs;
			private readonly Dictionary<string, string> _Changes = new();
			private bool _Clear;
			public Editor(SharedPreferences prefs) => _Prefs = prefs;
			public ISharedPreferencesEditor PutString(string key, string value) { _Changes[key] = value; return this; }

			// As in Android, the clear comes before this editor's other changes.
			public ISharedPreferencesEditor Clear() { _Clear = true; return this; }

			public bool Commit()
			{
				var values = _Prefs._Values;
				lock (values)
				{
					if (_Clear)
						values.Clear();
					foreach (var change in _Changes)
						values[change.Key] = change.Value;
					_Clear = false;
					_Changes.Clear();
					string path = _Prefs._Path;
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(values, _JsonOptions));
					File.Move(path + ".tmp", path, true);
					// A failed write throws here, where Android's Commit returns false.
					return true;
				}
			}
		}
	}
}

namespace Android.Util
{
	public static class Log
	{
		public static int Error(string tag, string msg)
		{
			string line = "E/" + tag + ": " + msg;
			// Goes to standard output, not to the Android log.
			Console.Out.WriteLine(line);
			return line.Length;
		}
	}
}
