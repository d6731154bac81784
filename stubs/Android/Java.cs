// Stand-in for Xamarin.Android's Mono.Android: Java.Lang, Java.Util (timers) and Org.Json. Written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
	public class Object : IJavaObject, IDisposable
	{
		public Object() { }
		public Object(IntPtr handle, JniHandleOwnership transfer) => Handle = handle;
		public IntPtr Handle { get; private set; }
		protected virtual IntPtr ThresholdClass => IntPtr.Zero;
		protected virtual Type ThresholdType => GetType();
		public void Dispose() => Dispose(true);
		protected virtual void Dispose(bool disposing) => Handle = IntPtr.Zero;

		// With no Java VM there are no peers to find.
		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;
		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;

		// The binding's invokers hide this with their typed GetObject.
		public static Object GetObject(IntPtr handle, JniHandleOwnership transfer) => null;
	}

	public class Throwable : System.Exception, IJavaObject
	{
		public Throwable() { }
		public Throwable(string message) : base(message) { }
		public Throwable(string message, System.Exception inner) : base(message, inner) { }
		public IntPtr Handle => IntPtr.Zero;
		public void Dispose() { }
		public static Throwable FromException(System.Exception e) => e == null ? null : e as Throwable ?? new Throwable(e.Message, e);
	}

	public class Exception : Throwable
	{
		public Exception(string message) : base(message) { }
		public Exception(string message, System.Exception inner) : base(message, inner) { }
	}

	public class Thread : Object
	{
		[ThreadStatic]
		private static Thread _Current;
		private Thread() { }
		public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }
		public static Thread CurrentThread() => _Current ??= new Thread();

		public interface IUncaughtExceptionHandler : IJavaObject
		{
			void UncaughtException(Thread t, Throwable e);
		}

		internal static void ReportUncaught(System.Exception e)
		{
			if (DefaultUncaughtExceptionHandler is IUncaughtExceptionHandler handler)
				handler.UncaughtException(CurrentThread(), Throwable.FromException(e));
			else
				Console.Error.WriteLine($"Exception in thread \"{System.Threading.Thread.CurrentThread.Name}\" {e}");
		}
	}
}

namespace Java.Util
{
	public abstract class TimerTask : Java.Lang.Object
	{
		internal int State; // 0 new, 1 scheduled, 2 run, 3 cancelled
		internal long Due;
		public abstract void Run();

		// True if a scheduled run was prevented.
		public virtual bool Cancel() => Interlocked.Exchange(ref State, 3) == 1;
	}

	public class Timer : Java.Lang.Object
	{
		private static int _Count;
		private readonly List<TimerTask> _Queue = new();
		private bool _Cancelled;

		// As in Java, each timer has its own thread, started with it.
		public Timer() => new System.Threading.Thread(Loop) { IsBackground = true, Name = "Timer-" + Interlocked.Increment(ref _Count) }.Start();

		public void Schedule(TimerTask task, long delay)
		{
			// These are .NET exceptions, where Java throws IllegalArgumentException and
			// IllegalStateException.
			if (delay < 0)
				throw new ArgumentException("Negative delay.");
			lock (_Queue)
			{
				if (_Cancelled || Interlocked.CompareExchange(ref task.State, 1, 0) != 0)
					throw new InvalidOperationException("Timer cancelled, or task already scheduled or cancelled.");
				task.Due = Environment.TickCount64 + delay;
				_Queue.Add(task);
				Monitor.PulseAll(_Queue);
			}
		}

		public void Cancel()
		{
			lock (_Queue)
			{
				_Cancelled = true;
				_Queue.Clear();
				Monitor.PulseAll(_Queue);
			}
		}

		public int Purge()
		{
			lock (_Queue)
				return _Queue.RemoveAll(t => t.State == 3);
		}

		private void Loop()
		{
			while (true)
			{
				TimerTask task;
				lock (_Queue)
				{
					if (_Cancelled)
						return;
					task = _Queue.MinBy(t => t.Due);
					long wait = task == null ? Timeout.Infinite : task.Due - Environment.TickCount64;
					if (task == null || wait > 0)
					{
						Monitor.Wait(_Queue, (int)Math.Min(wait, int.MaxValue));
						continue;
					}
					_Queue.Remove(task);
					if (Interlocked.CompareExchange(ref task.State, 2, 1) != 1)
						continue;
				}
				try
				{
					task.Run();
				}
				catch (System.Exception e)
				{
					// As in Java, the exception ends the timer's thread and the timer.
					Cancel();
					Java.Lang.Thread.ReportUncaught(e);
					return;
				}
			}
		}
	}
}

namespace Org.Json
{
	public class JSONObject : Java.Lang.Object
	{
		private static readonly JsonSerializerOptions _Options = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		private readonly JsonObject _Node;
		/// <summary>
		/// Malformed or non-object text throws JsonException or FormatException here, where Android
		/// throws JSONException.
		/// </summary>
		public JSONObject(string json) => _Node = JsonNode.Parse(json) as JsonObject ?? throw new FormatException("Value is not a JSON object: " + json);
		public override string ToString() => _Node.ToJsonString(_Options);
	}
}
