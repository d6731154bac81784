// Stand-in for Xamarin.Android's Mono.Android (Java.Lang, Java.Util, Org.Json): Java objects, throwables, threads, timers and JSON objects. Written from its callers.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Android.Runtime;

namespace Java.Lang
{
	/// <summary>A managed peer of a Java object. No Java VM is behind it, so Handle stays IntPtr.Zero unless one is given.</summary>
	public class Object : IJavaObject, IDisposable
	{
		public Object()
		{
		}

		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			Handle = handle;
		}

		public IntPtr Handle { get; private set; }

		protected virtual IntPtr ThresholdClass => IntPtr.Zero;

		protected virtual Type ThresholdType => GetType();

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			Handle = IntPtr.Zero;
		}

		/// <summary>Finds the managed peer of a Java handle; with no Java VM there are none, so this is null.</summary>
		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return null;
		}

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return GetObject<T>(handle, transfer);
		}

		/// <summary>The untyped form, which the binding's invokers hide with their own typed GetObject.</summary>
		public static Object GetObject(IntPtr handle, JniHandleOwnership transfer)
		{
			return GetObject<Object>(handle, transfer);
		}
	}

	/// <summary>java.lang.Throwable: a System.Exception, as in Xamarin.Android.</summary>
	public class Throwable : System.Exception, IJavaObject
	{
		public Throwable()
		{
		}

		public Throwable(string message) : base(message)
		{
		}

		public Throwable(string message, System.Exception inner) : base(message, inner)
		{
		}

		public IntPtr Handle => IntPtr.Zero;

		public void Dispose()
		{
		}

		/// <summary>The exception itself when it is a Throwable, else a Throwable wrapping it.</summary>
		public static Throwable FromException(System.Exception e)
		{
			if (e == null)
				return null;
			return e as Throwable ?? new Throwable(e.Message, e);
		}
	}

	public class Exception : Throwable
	{
		public Exception()
		{
		}

		public Exception(string message) : base(message)
		{
		}

		public Exception(string message, System.Exception inner) : base(message, inner)
		{
		}
	}

	public class Thread : Object
	{
		[ThreadStatic]
		private static Thread _Current;

		private readonly System.Threading.Thread _Managed;

		private Thread(System.Threading.Thread managed)
		{
			_Managed = managed;
		}

		/// <summary>Receives exceptions that escape a thread run by the stand-in (a timer's thread).</summary>
		public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }

		public static Thread CurrentThread()
		{
			return _Current ?? (_Current = new Thread(System.Threading.Thread.CurrentThread));
		}

		public interface IUncaughtExceptionHandler : IJavaObject
		{
			void UncaughtException(Thread t, Throwable e);
		}

		internal static void ReportUncaught(System.Exception e)
		{
			var handler = DefaultUncaughtExceptionHandler;
			if (handler != null)
				handler.UncaughtException(CurrentThread(), Throwable.FromException(e));
			else
				Console.Error.WriteLine("Uncaught exception in thread \"" + System.Threading.Thread.CurrentThread.Name + "\": " + e);
		}
	}
}

namespace Java.Util
{
	public abstract class TimerTask : Java.Lang.Object
	{
		private enum State { Virgin, Scheduled, Executed, Cancelled }

		private readonly object _StateLock = new object();
		private State _State;

		internal long DueTime;

		public abstract void Run();

		/// <summary>Stops a pending run; true if a scheduled run was prevented.</summary>
		public virtual bool Cancel()
		{
			lock (_StateLock)
			{
				bool prevented = _State == State.Scheduled;
				_State = State.Cancelled;
				return prevented;
			}
		}

		internal bool IsCancelled
		{
			get { lock (_StateLock) return _State == State.Cancelled; }
		}

		internal void MarkScheduled(long dueTime)
		{
			lock (_StateLock)
			{
				if (_State != State.Virgin)
					throw new InvalidOperationException("Task already scheduled or cancelled");
				_State = State.Scheduled;
				DueTime = dueTime;
			}
		}

		internal bool TryStartRun()
		{
			lock (_StateLock)
			{
				if (_State != State.Scheduled)
					return false;
				_State = State.Executed;
				return true;
			}
		}
	}

	/// <summary>java.util.Timer: one background thread per timer runs its tasks when they fall due.</summary>
	public class Timer : Java.Lang.Object
	{
		private static int _Count;
		private static readonly System.Diagnostics.Stopwatch _Clock = System.Diagnostics.Stopwatch.StartNew();

		private readonly object _Lock = new object();
		private readonly List<TimerTask> _Queue = new List<TimerTask>();
		private System.Threading.Thread _Thread;
		private bool _Cancelled;

		public void Schedule(TimerTask task, long delay)
		{
			if (task == null)
				throw new ArgumentNullException(nameof(task));
			if (delay < 0)
				throw new ArgumentException("Negative delay.", nameof(delay));
			lock (_Lock)
			{
				if (_Cancelled)
					throw new InvalidOperationException("Timer already cancelled.");
				task.MarkScheduled(_Clock.ElapsedMilliseconds + delay);
				_Queue.Add(task);
				if (_Thread == null)
				{
					_Thread = new System.Threading.Thread(Loop) { IsBackground = true, Name = "Timer-" + System.Threading.Interlocked.Increment(ref _Count) };
					_Thread.Start();
				}
				System.Threading.Monitor.PulseAll(_Lock);
			}
		}

		/// <summary>Ends the timer: pending tasks do not run and no more can be scheduled.</summary>
		public void Cancel()
		{
			lock (_Lock)
			{
				_Cancelled = true;
				_Queue.Clear();
				System.Threading.Monitor.PulseAll(_Lock);
			}
		}

		/// <summary>Drops cancelled tasks from the queue; returns how many.</summary>
		public int Purge()
		{
			lock (_Lock)
				return _Queue.RemoveAll(t => t.IsCancelled);
		}

		private void Loop()
		{
			while (true)
			{
				TimerTask next = null;
				lock (_Lock)
				{
					while (next == null)
					{
						if (_Cancelled)
							return;
						if (_Queue.Count == 0)
						{
							System.Threading.Monitor.Wait(_Lock);
							continue;
						}
						TimerTask first = _Queue[0];
						foreach (TimerTask t in _Queue)
							if (t.DueTime < first.DueTime)
								first = t;
						long wait = first.DueTime - _Clock.ElapsedMilliseconds;
						if (wait > 0)
						{
							System.Threading.Monitor.Wait(_Lock, (int)Math.Min(wait, int.MaxValue));
							continue;
						}
						_Queue.Remove(first);
						if (first.TryStartRun())
							next = first;
					}
				}
				try
				{
					next.Run();
				}
				catch (System.Exception e)
				{
					// As in Java, the timer's thread dies with the exception and the timer is unusable.
					lock (_Lock)
					{
						_Cancelled = true;
						_Queue.Clear();
					}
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
		private static readonly JsonSerializerOptions _Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		private readonly JsonObject _Node;

		public JSONObject(string json)
		{
			_Node = JsonNode.Parse(json) as JsonObject ?? throw new FormatException("Value is not a JSON object: " + json);
		}

		public override string ToString()
		{
			return _Node.ToJsonString(_Options);
		}
	}
}
