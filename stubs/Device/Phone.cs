// Stand-in for an Android phone and MvvmCross's Android data binding: the phone that boots the app, draws its top activity as text and takes typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Input;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;

namespace Device
{
	/// <summary>A command the phone cannot carry out: unknown, or nothing bound where it points.</summary>
	public class DeviceCommandException : InvalidOperationException
	{
		public DeviceCommandException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// The phone: one UI thread (ActivityThread.UiContext), the app booted as Android would, its top
	/// activity drawn from the layout's local:MvxBind bindings, and the typed commands.
	/// </summary>
	public sealed class Phone : IDisposable
	{
		public const string AppAssemblyName = "ObbeNor.ShopApp.Droid";
		public const string Help = "Commands: Path=text (set a bound Text) | tap Path (a bound Click) | tap Path N (item N of the list bound at Path) | back | home | resume | start ViewName | wait MS | quit";

		private readonly UiThread _Ui = new UiThread();
		/// <summary>Each CheckBox's own checked state, by activity and widget key.</summary>
		private readonly ConditionalWeakTable<Activity, Dictionary<string, bool>> _Checked = new ConditionalWeakTable<Activity, Dictionary<string, bool>>();

		public Phone()
		{
			ActivityThread.UiContext = _Ui;
		}

		public SynchronizationContext UiContext
		{
			get { return _Ui; }
		}

		public Activity Top
		{
			get { return ActivityThread.Top; }
		}

		/// <summary>The top activity's view model, or null.</summary>
		public IMvxViewModel ViewModel
		{
			get
			{
				var activity = Top as MvxActivity;
				return activity == null ? null : activity.ViewModel;
			}
		}

		/// <summary>The exceptions that escaped the app's code on the UI thread, oldest first.</summary>
		public IReadOnlyList<Exception> UnhandledExceptions
		{
			get { return _Ui.UnhandledExceptions; }
		}

		/// <summary>
		/// Creates the [Application] class of the app and its OnCreate, then starts the MainLauncher
		/// activity; returns when the UI thread has nothing more to do (at most 10 s).
		/// </summary>
		public void Boot()
		{
			Assembly app = Assembly.Load(new AssemblyName(AppAssemblyName));
			Type applicationType = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute), false)) ?? typeof(Application);
			Type launcher = ActivityThread.FindMainLauncher(app);
			if (launcher == null)
			{
				throw new InvalidOperationException("No activity with [Activity(MainLauncher = true)] in " + AppAssemblyName);
			}
			_Ui.Invoke(() =>
			{
				Application application = ActivityThread.StartApplication(applicationType);
				ActivityThread.StartActivity(new Intent(application, launcher));
			});
			WaitForIdle(10000);
		}

		/// <summary>A restart of the device program: activities and app forgotten, then booted again; settings stay in DataDirectory.</summary>
		public void Restart()
		{
			WaitForIdle();
			_Ui.Invoke(ActivityThread.Reset);
			Boot();
		}

		/// <summary>Waits until the UI thread has nothing queued or running; false on timeout.</summary>
		public bool WaitForIdle(int timeoutMs = 5000)
		{
			return _Ui.WaitForIdle(timeoutMs);
		}

		/// <summary>Polls the condition on the UI thread every 20 ms; a condition that throws counts as false.</summary>
		public bool WaitUntil(Func<bool> condition, int timeoutMs)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (true)
			{
				bool met;
				try
				{
					met = _Ui.Invoke(condition);
				}
				catch (ObjectDisposedException)
				{
					throw;
				}
				catch (Exception)
				{
					met = false;
				}
				if (met)
				{
					return true;
				}
				if (clock.ElapsedMilliseconds >= timeoutMs)
				{
					return false;
				}
				Thread.Sleep(20);
			}
		}

		/// <summary>Runs on the UI thread and waits; its exception goes to the caller.</summary>
		public T Run<T>(Func<T> function)
		{
			return _Ui.Invoke(function);
		}

		public void Run(Action action)
		{
			_Ui.Invoke(action);
		}

		/// <summary>
		/// Runs one command line (see Help) on the UI thread, after the UI thread is idle, and waits
		/// for it to be idle again. A command the phone cannot carry out throws
		/// DeviceCommandException; the app's own exceptions go to its unhandled exception handler.
		/// </summary>
		public void Execute(string line)
		{
			line = (line ?? string.Empty).Trim();
			if (line.Length == 0)
			{
				return;
			}
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			string verb = words[0].ToLowerInvariant();
			if (verb == "wait")
			{
				int ms;
				if (words.Length != 2 || !int.TryParse(words[1], out ms) || ms < 0)
				{
					throw new DeviceCommandException("Usage: wait MS");
				}
				if (_Ui.IsCurrent)
				{
					throw new DeviceCommandException("wait cannot run on the UI thread");
				}
				Thread.Sleep(ms);
				return;
			}
			Action action = Parse(line, verb, words);
			if (!_Ui.IsCurrent)
			{
				WaitForIdle();
			}
			_Ui.Invoke(action);
			if (!_Ui.IsCurrent)
			{
				WaitForIdle();
			}
		}

		private Action Parse(string line, string verb, string[] words)
		{
			switch (verb)
			{
				case "tap":
					if (words.Length == 2)
					{
						return () => Tap(words[1]);
					}
					int number;
					if (words.Length == 3 && int.TryParse(words[2], out number))
					{
						return () => TapItem(words[1], number);
					}
					throw new DeviceCommandException("Usage: tap Path, or tap Path N");
				case "back":
					return ActivityThread.Back;
				case "home":
					return ActivityThread.Pause;
				case "resume":
					return ActivityThread.Resume;
				case "start":
					if (words.Length != 2)
					{
						throw new DeviceCommandException("Usage: start ViewName");
					}
					return () => Start(words[1]);
			}
			int equals = line.IndexOf('=');
			string path = equals < 0 ? string.Empty : line.Substring(0, equals).Trim();
			if (path.Length > 0 && path.IndexOfAny(new[] { ' ', '\t' }) < 0)
			{
				string text = line.Substring(equals + 1);
				return () => SetText(path, text);
			}
			throw new DeviceCommandException("Unknown command '" + line + "'. " + Help);
		}

		/// <summary>The top activity as text: its class name, then each bound widget of its layout.</summary>
		public string Render()
		{
			return _Ui.Invoke(() =>
			{
				Activity top = ActivityThread.Top;
				if (top == null)
				{
					return "(no activity)";
				}
				var text = new StringBuilder(top.GetType().Name);
				string problem;
				List<BoundWidget> widgets = Widgets(top, out problem);
				if (problem != null)
				{
					text.Append("\n  (").Append(problem).Append(')');
				}
				Draw(text, widgets, Checks(top), 1);
				return text.ToString();
			});
		}

		private static List<BoundWidget> Widgets(Activity activity, out string problem)
		{
			problem = null;
			if (activity.ContentViewId == 0)
			{
				problem = "no layout";
				return new List<BoundWidget>();
			}
			string name = ActivityThread.ResourceName("Layout", activity.ContentViewId);
			XElement root = name == null ? null : Layouts.Load(name);
			if (root == null)
			{
				problem = "layout " + (name ?? "0x" + activity.ContentViewId.ToString("x")) + " not found";
				return new List<BoundWidget>();
			}
			var mvx = activity as MvxActivity;
			return Layouts.Bind(root, mvx == null ? null : mvx.DataContext);
		}

		private Dictionary<string, bool> Checks(Activity activity)
		{
			return _Checked.GetValue(activity, _ => new Dictionary<string, bool>());
		}

		private static bool IsCheckBox(BoundWidget widget)
		{
			return widget.Kind == "CheckBox";
		}

		private static bool GetChecked(BoundWidget widget, Dictionary<string, bool> checks)
		{
			MvxBinding binding = widget.Binding("Checked");
			object value;
			if (binding != null && Layouts.TryGet(widget.DataContext, binding.Path, out value) && value is bool)
			{
				return (bool)value;
			}
			bool state;
			return checks.TryGetValue(widget.Key, out state) ? state : Layouts.IsChecked(widget.Element);
		}

		private static readonly string[] _Actions = { "Click", "LongClick", "ItemClick", "ItemLongClick" };

		private static void Draw(StringBuilder text, List<BoundWidget> widgets, Dictionary<string, bool> checks, int depth)
		{
			string indent = new string(' ', depth * 2);
			foreach (BoundWidget widget in widgets)
			{
				text.Append('\n').Append(indent).Append(widget.Kind);
				if (IsCheckBox(widget))
				{
					text.Append(GetChecked(widget, checks) ? " [x]" : " [ ]");
				}
				MvxBinding source = widget.Binding("ItemsSource");
				if (source != null)
				{
					text.Append(" ItemsSource=").Append(source.Path).Append(" (").Append(widget.Items.Count).Append(widget.Items.Count == 1 ? " item)" : " items)");
				}
				foreach (MvxBinding binding in widget.Bindings.Where(b => _Actions.Contains(b.Target)))
				{
					text.Append(' ').Append(binding.Target).Append('=').Append(binding.Path);
				}
				MvxBinding textBinding = widget.Binding("Text");
				foreach (MvxBinding binding in widget.Bindings.Where(b => !_Actions.Contains(b.Target) && b.Target != "ItemsSource" && b != textBinding))
				{
					text.Append(' ').Append(binding.Target).Append('=').Append(binding.Path).Append(": ").Append(Value(widget, binding));
				}
				string staticText = Layouts.StaticText(widget.Element);
				if (textBinding == null && staticText != null)
				{
					text.Append(" \"").Append(Layouts.Show(staticText)).Append('"');
				}
				if (textBinding != null)
				{
					text.Append(" Text=").Append(textBinding.Path).Append(": ").Append(Value(widget, textBinding));
				}
				if (widget.Items == null)
				{
					continue;
				}
				int number = 0;
				foreach (ListItem item in widget.Items)
				{
					number++;
					text.Append('\n').Append(indent).Append("  ").Append(number).Append('.');
					if (item.Widgets == null || item.Widgets.Count == 0)
					{
						text.Append(' ').Append(Layouts.Show(item.Value));
					}
					else
					{
						Draw(text, item.Widgets, checks, depth + 2);
					}
				}
			}
		}

		private static string Value(BoundWidget widget, MvxBinding binding)
		{
			object value;
			return Layouts.TryGet(widget.DataContext, binding.Path, out value) ? Layouts.Show(value) : string.Empty;
		}

		/// <summary>The top-level widget bound with target to path (exact, else ignoring case), or null.</summary>
		private static BoundWidget Find(List<BoundWidget> widgets, string target, string path, out MvxBinding binding)
		{
			foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
			{
				foreach (BoundWidget widget in widgets)
				{
					binding = widget.Bindings.FirstOrDefault(b => b.Target == target && string.Equals(b.Path, path, comparison));
					if (binding != null)
					{
						return widget;
					}
				}
			}
			binding = null;
			return null;
		}

		private List<BoundWidget> TopWidgets(out Activity top)
		{
			top = ActivityThread.Top;
			if (top == null)
			{
				throw new DeviceCommandException("No activity is showing");
			}
			string problem;
			return Widgets(top, out problem);
		}

		private void SetText(string path, string text)
		{
			Activity top;
			MvxBinding binding;
			BoundWidget widget = Find(TopWidgets(out top), "Text", path, out binding);
			if (widget == null)
			{
				throw new DeviceCommandException("No widget with 'Text " + path + "' on " + top.GetType().Name);
			}
			try
			{
				Layouts.Set(widget.DataContext, binding.Path, text);
			}
			catch (TargetInvocationException e)
			{
				// As MvvmCross's binding does: a failing setter is logged and the app goes on.
				Console.Error.WriteLine("W/MvxBind: setting " + path + " failed: " + e.InnerException);
			}
		}

		private void Tap(string path)
		{
			Activity top;
			MvxBinding click;
			BoundWidget widget = Find(TopWidgets(out top), "Click", path, out click);
			if (widget == null)
			{
				throw new DeviceCommandException("No widget with 'Click " + path + "' on " + top.GetType().Name);
			}
			object parameter = null;
			if (IsCheckBox(widget))
			{
				Dictionary<string, bool> checks = Checks(top);
				bool state = !GetChecked(widget, checks);
				checks[widget.Key] = state;
				MvxBinding checkedBinding = widget.Binding("Checked");
				if (checkedBinding != null)
				{
					try
					{
						Layouts.Set(widget.DataContext, checkedBinding.Path, state ? "true" : "false");
					}
					catch (Exception e)
					{
						Console.Error.WriteLine("W/MvxBind: setting " + checkedBinding.Path + " failed: " + e.Message);
					}
				}
				parameter = state;
			}
			RunCommand(widget.DataContext, click.Path, parameter);
		}

		private void TapItem(string path, int number)
		{
			Activity top;
			MvxBinding source;
			BoundWidget widget = Find(TopWidgets(out top), "ItemsSource", path, out source);
			if (widget == null)
			{
				throw new DeviceCommandException("No list with 'ItemsSource " + path + "' on " + top.GetType().Name);
			}
			if (number < 1 || number > widget.Items.Count)
			{
				throw new DeviceCommandException("The list " + path + " has " + widget.Items.Count + " items, no item " + number);
			}
			MvxBinding itemClick = widget.Binding("ItemClick");
			if (itemClick == null)
			{
				throw new DeviceCommandException("The list " + path + " has no ItemClick binding");
			}
			RunCommand(widget.DataContext, itemClick.Path, widget.Items[number - 1].Value);
		}

		private void RunCommand(object dataContext, string path, object parameter)
		{
			object value;
			var command = Layouts.TryGet(dataContext, path, out value) ? value as ICommand : null;
			if (command == null)
			{
				throw new DeviceCommandException("No command at " + path + (value == null ? " (null)" : " (a " + value.GetType().Name + ")"));
			}
			bool ran = false;
			try
			{
				if (command.CanExecute(parameter))
				{
					command.Execute(parameter);
					ran = true;
				}
			}
			catch (Exception e)
			{
				_Ui.RaiseUnhandled(e);
				return;
			}
			if (!ran)
			{
				throw new DeviceCommandException(path + " cannot execute now");
			}
		}

		private void Start(string viewName)
		{
			Application application = ActivityThread.Application;
			if (application == null)
			{
				throw new DeviceCommandException("The app is not running");
			}
			Assembly app = Assembly.Load(new AssemblyName(AppAssemblyName));
			Type view = app.GetTypes().FirstOrDefault(t => !t.IsAbstract && typeof(Activity).IsAssignableFrom(t) && string.Equals(t.Name, viewName, StringComparison.OrdinalIgnoreCase));
			if (view == null)
			{
				throw new DeviceCommandException("No activity named " + viewName + " in " + AppAssemblyName);
			}
			ActivityThread.StartActivity(new Intent(application, view));
		}

		/// <summary>Stops the UI thread and forgets the app; a new Phone can boot it again.</summary>
		public void Dispose()
		{
			if (ActivityThread.UiContext == _Ui)
			{
				ActivityThread.UiContext = null;
			}
			_Ui.Dispose();
			ActivityThread.Reset();
		}
	}
}
