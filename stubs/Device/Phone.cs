// Stand-in for an Android phone and MvvmCross's Android data binding: the phone that boots the app on its UI thread, draws its top activity as text and takes typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;

namespace Device
{
	// A command the phone cannot carry out: unknown, or nothing bound where it points.
	public class DeviceCommandException : InvalidOperationException
	{
		public DeviceCommandException(string message) : base(message)
		{
		}
	}

	public sealed class Phone : IDisposable
	{
		private static readonly Assembly _App = Assembly.Load("ObbeNor.ShopApp.Droid");
		private readonly UiThread _Ui = new UiThread();
		// A CheckBox's own checked state, by activity, element and data context.
		private readonly Dictionary<(Activity, XElement, object), bool> _Checked = new Dictionary<(Activity, XElement, object), bool>();

		public Phone()
		{
			ActivityThread.UiContext = _Ui;
		}

		public SynchronizationContext UiContext => _Ui;

		public Activity Top => ActivityThread.Top;

		public IMvxViewModel ViewModel => (Top as MvxActivity)?.ViewModel;

		// Creates the [Application] class and its OnCreate, starts the MainLauncher activity and waits for idle.
		public void Boot()
		{
			Type application = _App.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute), false)) ?? typeof(Application);
			Run(() => ActivityThread.StartActivity(new Intent(ActivityThread.StartApplication(application), ActivityThread.FindMainLauncher(_App))));
			WaitForIdle(10000);
		}

		// A restart of the device program: activities and app forgotten; settings stay in DataDirectory.
		public void Restart()
		{
			WaitForIdle();
			Run(ActivityThread.Reset);
			Boot();
		}

		public bool WaitForIdle(int timeoutMs = 5000) => _Ui.WaitForIdle(timeoutMs);

		// Polls the condition on the UI thread; one that throws counts as false.
		public bool WaitUntil(Func<bool> condition, int timeoutMs)
		{
			long end = Environment.TickCount64 + timeoutMs;
			while (true)
			{
				try
				{
					if (Run(condition))
						return true;
				}
				catch (Exception e) when (!(e is ObjectDisposedException))
				{
				}
				if (Environment.TickCount64 >= end)
					return false;
				Thread.Sleep(20);
			}
		}

		public T Run<T>(Func<T> function) => _Ui.Invoke(function);

		public void Run(Action action) => _Ui.Invoke(action);

		// Runs one command line on the UI thread between waits for idle; the app's own exceptions go to its handler.
		public void Execute(string line)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int ms))
				Thread.Sleep(ms);
			else if (words.Length > 0)
			{
				WaitForIdle();
				Run(() => Command(line.Trim(), words));
				WaitForIdle();
			}
		}

		private void Command(string line, string[] words)
		{
			Activity top = Top;
			object context = (top as MvxActivity)?.DataContext;
			switch (words[0])
			{
				case "back":
					ActivityThread.Back();
					return;
				case "home":
					ActivityThread.Pause();
					return;
				case "resume":
					ActivityThread.Resume();
					return;
				case "start" when words.Length == 2:
					Type view = _App.GetTypes().FirstOrDefault(t => t.Name == words[1] && typeof(Activity).IsAssignableFrom(t));
					ActivityThread.StartActivity(new Intent(ActivityThread.Application, view ?? throw new DeviceCommandException("No activity " + words[1])));
					return;
				case "tap" when words.Length == 2:
					XElement button = Find(top, "Click", words[1], out string click);
					object parameter = null;
					if (button.Name.LocalName == "CheckBox")
						parameter = _Checked[(top, button, context)] = !IsChecked(top, button, context);
					RunCommand(context, click, parameter);
					return;
				case "tap" when words.Length == 3 && int.TryParse(words[2], out int number):
					XElement list = Find(top, "ItemsSource", words[1], out string source);
					List<object> items = Layouts.Items(context, source);
					if (number < 1 || number > items.Count || !Layouts.Bindings(list).TryGetValue("ItemClick", out string itemClick))
						throw new DeviceCommandException("No item " + number + " to tap in " + source);
					RunCommand(context, itemClick, items[number - 1]);
					return;
			}
			int equals = line.IndexOf('=');
			if (equals < 1)
				throw new DeviceCommandException("Unknown command " + line);
			Find(top, "Text", line.Substring(0, equals).Trim(), out string path);
			Layouts.Set(context, path, line.Substring(equals + 1));
		}

		// The top activity's widget bound with target to path (ignoring case), and the path as bound.
		private static XElement Find(Activity top, string target, string path, out string bound)
		{
			foreach (XElement widget in Layouts.Widgets(Layout(top)))
				if (Layouts.Bindings(widget).TryGetValue(target, out bound) && string.Equals(bound, path, StringComparison.OrdinalIgnoreCase))
					return widget;
			throw new DeviceCommandException("No '" + target + " " + path + "' on " + top?.GetType().Name);
		}

		// Posted, so that an exception escaping the command goes to the app's handler.
		private void RunCommand(object context, string path, object parameter)
		{
			var command = Layouts.Value(context, path) as ICommand ?? throw new DeviceCommandException("No command at " + path);
			if (!command.CanExecute(parameter))
				throw new DeviceCommandException(path + " cannot execute now");
			_Ui.Post(_ => command.Execute(parameter), null);
		}

		private static XElement Layout(Activity activity)
		{
			return activity == null || activity.ContentViewId == 0 ? null : Layouts.Load(ActivityThread.ResourceName("Layout", activity.ContentViewId));
		}

		private bool IsChecked(Activity top, XElement widget, object context)
		{
			return _Checked.TryGetValue((top, widget, context), out bool state) ? state : Layouts.Attribute(widget, "checked") == "true";
		}

		// The top activity as text: its class name, then each bound widget of its layout.
		public string Render() => Run(() =>
		{
			Activity top = Top;
			if (top == null)
				return "(no activity)";
			var text = new StringBuilder(top.GetType().Name);
			XElement root = Layout(top);
			if (root == null)
				text.Append("\n  (no layout)");
			Draw(text, top, Layouts.Widgets(root), (top as MvxActivity)?.DataContext, 1);
			return text.ToString();
		});

		private void Draw(StringBuilder text, Activity top, List<XElement> widgets, object context, int depth)
		{
			string indent = new string(' ', depth * 2);
			foreach (XElement widget in widgets)
			{
				string kind = widget.Name.LocalName.Split('.').Last();
				text.Append('\n').Append(indent).Append(kind);
				if (kind == "CheckBox")
					text.Append(IsChecked(top, widget, context) ? " [x]" : " [ ]");
				Dictionary<string, string> bindings = Layouts.Bindings(widget);
				List<object> items = bindings.TryGetValue("ItemsSource", out string source) ? Layouts.Items(context, source) : new List<object>();
				if (source != null)
					text.Append(" ItemsSource=").Append(source).Append(" (").Append(items.Count).Append(items.Count == 1 ? " item)" : " items)");
				foreach (KeyValuePair<string, string> binding in bindings.Where(b => b.Key != "Text" && b.Key != "ItemsSource"))
				{
					text.Append(' ').Append(binding.Key).Append('=').Append(binding.Value);
					if (!binding.Key.EndsWith("Click"))
						text.Append(": ").Append(Layouts.Show(Layouts.Value(context, binding.Value)));
				}
				if (bindings.TryGetValue("Text", out string path))
					text.Append(" Text=").Append(path).Append(": ").Append(Layouts.Show(Layouts.Value(context, path)));
				else if (Layouts.Attribute(widget, "text") != null)
					text.Append(" \"").Append(Layouts.Show(Layouts.Attribute(widget, "text"))).Append('"');
				string template = Layouts.Attribute(widget, "MvxItemTemplate");
				List<XElement> cells = Layouts.Widgets(depth < 16 ? Layouts.Load(template?.Substring(template.IndexOf('/') + 1)) : null);
				for (int i = 0; i < items.Count; i++)
				{
					text.Append('\n').Append(indent).Append("  ").Append(i + 1).Append('.');
					if (cells.Count == 0)
						text.Append(' ').Append(Layouts.Show(items[i]));
					Draw(text, top, cells, items[i], depth + 2);
				}
			}
		}

		// Stops the UI thread and forgets the app; a new Phone can boot it again.
		public void Dispose()
		{
			if (ActivityThread.UiContext == _Ui)
				ActivityThread.UiContext = null;
			_Ui.Stop();
			ActivityThread.Reset();
		}
	}

	// One thread running posted work in order, its own SynchronizationContext so that awaits come back to it.
	internal sealed class UiThread : SynchronizationContext
	{
		private readonly object _Lock = new object();
		private readonly Queue<Action> _Queue = new Queue<Action>();
		private readonly Thread _Thread;
		private bool _Busy;
		private bool _Stopped;

		public UiThread()
		{
			_Thread = new Thread(Loop) { IsBackground = true, Name = "UI thread" };
			_Thread.Start();
		}

		public bool IsCurrent => Thread.CurrentThread == _Thread;

		public override void Post(SendOrPostCallback callback, object state)
		{
			lock (_Lock)
			{
				if (!_Stopped)
					_Queue.Enqueue(() => callback(state));
				Monitor.Pulse(_Lock);
			}
		}

		public override void Send(SendOrPostCallback callback, object state) => Invoke(() => callback(state));

		public override SynchronizationContext CreateCopy() => this;

		// Runs on the UI thread and waits; the exception, if any, goes to the caller.
		public T Invoke<T>(Func<T> function)
		{
			if (IsCurrent)
				return function();
			var done = new TaskCompletionSource<T>();
			Post(_ =>
			{
				try
				{
					done.SetResult(function());
				}
				catch (Exception e)
				{
					done.SetException(e);
				}
			}, null);
			while (Task.WaitAny(new Task[] { done.Task }, 100) < 0)
				lock (_Lock)
					if (_Stopped)
						throw new ObjectDisposedException(nameof(UiThread));
			return done.Task.GetAwaiter().GetResult();
		}

		public void Invoke(Action action) => Invoke<object>(() =>
		{
			action();
			return null;
		});

		// Waits until nothing is queued or running, seen twice 20 ms apart; false on timeout or on the UI thread itself.
		public bool WaitForIdle(int timeoutMs)
		{
			long end = Environment.TickCount64 + timeoutMs;
			for (int idle = 0; !IsCurrent; Thread.Sleep(20))
			{
				lock (_Lock)
					idle = _Stopped || _Queue.Count == 0 && !_Busy ? idle + 1 : 0;
				if (idle == 2)
					return true;
				if (idle == 0 && Environment.TickCount64 > end)
					return false;
			}
			return false;
		}

		public void Stop()
		{
			lock (_Lock)
			{
				_Stopped = true;
				_Queue.Clear();
				Monitor.Pulse(_Lock);
			}
			if (!IsCurrent)
				_Thread.Join(1000);
		}

		private void Loop()
		{
			SetSynchronizationContext(this);
			while (true)
			{
				Action work;
				lock (_Lock)
				{
					while (_Queue.Count == 0 && !_Stopped)
						Monitor.Wait(_Lock);
					if (_Stopped)
						return;
					work = _Queue.Dequeue();
					_Busy = true;
				}
				try
				{
					work();
				}
				catch (Exception e)
				{
					// As on Android: to the app's handler, and the loop goes on.
					try
					{
						if (!AndroidEnvironment.RaiseUnhandledException(e))
							Console.Error.WriteLine("Device: unhandled " + e);
					}
					catch (Exception)
					{
					}
				}
				lock (_Lock)
					_Busy = false;
			}
		}
	}
}
