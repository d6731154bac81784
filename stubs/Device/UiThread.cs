// Stand-in for an Android phone and MvvmCross's Android data binding: the phone's UI thread, a queue loop with its SynchronizationContext.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.Runtime;

namespace Device
{
	/// <summary>
	/// One thread running posted work in order. Awaits on it come back to it; an exception escaping
	/// posted work goes to AndroidEnvironment.RaiseUnhandledException and the loop goes on.
	/// </summary>
	public sealed class UiThread : SynchronizationContext, IDisposable
	{
		private readonly object _Lock = new object();
		private readonly Queue<KeyValuePair<SendOrPostCallback, object>> _Queue = new Queue<KeyValuePair<SendOrPostCallback, object>>();
		private readonly List<Exception> _Unhandled = new List<Exception>();
		private readonly Thread _Thread;
		private bool _Running;
		private bool _Stopped;

		public UiThread()
		{
			_Thread = new Thread(Loop) { IsBackground = true, Name = "UI thread" };
			_Thread.Start();
		}

		public bool IsCurrent
		{
			get { return Thread.CurrentThread == _Thread; }
		}

		/// <summary>The exceptions that escaped posted work, oldest first.</summary>
		public IReadOnlyList<Exception> UnhandledExceptions
		{
			get { lock (_Lock) return _Unhandled.ToArray(); }
		}

		public override void Post(SendOrPostCallback d, object state)
		{
			lock (_Lock)
			{
				if (_Stopped)
				{
					return;
				}
				_Queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
				Monitor.PulseAll(_Lock);
			}
		}

		/// <summary>Runs on the UI thread and waits; the exception, if any, goes to the caller.</summary>
		public override void Send(SendOrPostCallback d, object state)
		{
			Invoke<object>(() =>
			{
				d(state);
				return null;
			});
		}

		public override SynchronizationContext CreateCopy()
		{
			return this;
		}

		public T Invoke<T>(Func<T> function)
		{
			if (IsCurrent)
			{
				return function();
			}
			T result = default(T);
			ExceptionDispatchInfo error = null;
			using (var done = new ManualResetEventSlim())
			{
				Post(_ =>
				{
					try
					{
						result = function();
					}
					catch (Exception e)
					{
						error = ExceptionDispatchInfo.Capture(e);
					}
					finally
					{
						done.Set();
					}
				}, null);
				while (!done.Wait(100))
				{
					lock (_Lock)
					{
						if (_Stopped)
						{
							throw new ObjectDisposedException("UiThread");
						}
					}
				}
			}
			if (error != null)
			{
				error.Throw();
			}
			return result;
		}

		public void Invoke(Action action)
		{
			Invoke<object>(() =>
			{
				action();
				return null;
			});
		}

		/// <summary>
		/// Waits until nothing is queued or running, seen twice 20 ms apart; false on timeout.
		/// </summary>
		public bool WaitForIdle(int timeoutMs)
		{
			if (IsCurrent)
			{
				throw new InvalidOperationException("The UI thread cannot wait for itself");
			}
			var clock = Stopwatch.StartNew();
			int idleSeen = 0;
			while (idleSeen < 2)
			{
				lock (_Lock)
				{
					if (_Stopped)
					{
						return true;
					}
					if (_Queue.Count == 0 && !_Running)
					{
						idleSeen++;
					}
					else
					{
						idleSeen = 0;
						if (clock.ElapsedMilliseconds > timeoutMs)
						{
							return false;
						}
						Monitor.Wait(_Lock, 20);
						continue;
					}
				}
				if (idleSeen < 2)
				{
					Thread.Sleep(20);
				}
			}
			return true;
		}

		/// <summary>An exception escaping the app's code on the UI thread: to the app's handler.</summary>
		public void RaiseUnhandled(Exception e)
		{
			lock (_Lock)
			{
				_Unhandled.Add(e);
			}
			bool handled = false;
			try
			{
				handled = AndroidEnvironment.RaiseUnhandledException(e);
			}
			catch (Exception inHandler)
			{
				Console.Error.WriteLine("Device: the unhandled exception handler threw " + inHandler.GetType().Name + ": " + inHandler.Message);
			}
			Console.Error.WriteLine("Device: unhandled exception on the UI thread" + (handled ? " (given to the app's handler)" : "") + ": " + e.GetType().FullName + ": " + e.Message);
		}

		public void Dispose()
		{
			lock (_Lock)
			{
				_Stopped = true;
				_Queue.Clear();
				Monitor.PulseAll(_Lock);
			}
			if (!IsCurrent)
			{
				_Thread.Join(1000);
			}
		}

		private void Loop()
		{
			SetSynchronizationContext(this);
			while (true)
			{
				KeyValuePair<SendOrPostCallback, object> work;
				lock (_Lock)
				{
					while (_Queue.Count == 0 && !_Stopped)
					{
						Monitor.Wait(_Lock);
					}
					if (_Stopped)
					{
						return;
					}
					work = _Queue.Dequeue();
					_Running = true;
				}
				try
				{
					work.Key(work.Value);
				}
				catch (Exception e)
				{
					RaiseUnhandled(e);
				}
				finally
				{
					lock (_Lock)
					{
						_Running = false;
						Monitor.PulseAll(_Lock);
					}
				}
			}
		}
	}
}
