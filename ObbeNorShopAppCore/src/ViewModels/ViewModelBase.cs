/*
 * Base for the app's view models. Each instance is registered with AllocationTracker from
 * construction until finalization, so the static Publish can hand hub messages to the
 * subscriptions of every tracked instance. It also supplies a busy flag, localized texts, helpers
 * for formatting times and text, and command factories that wrap actions with busy and error
 * handling. Errors become alert view models: ReportableExceptions show their own title and detail,
 * and any other exception shows a generic connection error.
 */
using System;
using System.Linq;
using Cirrious.MvvmCross.ViewModels;
using ObbeNor.ShopApp.Core.Resources;
using Cirrious.CrossCore.Exceptions;
using Cirrious.CrossCore;
using ObbeNor.ShopApp.Core.Services;
using System.Threading.Tasks;
using System.Collections.Generic;
using ObbeNor.ShopApp.Core.Models;

namespace ObbeNor.ShopApp.Core.ViewModels
{
	public abstract class ViewModelBase : MvxViewModel
	{
		private bool _IsBusy;
		private ReportableException _CurrentError;
		/// <summary>
		/// Read by the static Publish; only entries whose Type matches and whose Filter passes are
		/// processed.
		/// </summary>
		private IList<ViewModelSubscription> _Subscriptions = new List<ViewModelSubscription>();

		public ViewModelBase()
		{
			AllocationTracker.Track(this);
		}

		public string OkText {
			get {
				return GetLocalizedString ("Common.OK");
			}
		}

		public string CancelText {
			get {
				return GetLocalizedString ("Common.Cancel");
			}
		}

		public static void Publish(Type type, object message)
		{
			foreach(var vm in AllocationTracker.GetTrackedObjectsAssignableTo<ViewModelBase>())
			{
				foreach(var msub in vm._Subscriptions)
				{
					try
					{
						// A throwing filter or handler is logged, and the loop continues with the
						// next subscription and view model.
						if(msub.Type == type && msub.Filter(message))
						{
							msub.Process(message);
						}
					}
					catch(Exception e)
					{
						Mvx.Resolve<IMessengerHub>().LogException(e);
					}
				}
			}
		}

		~ViewModelBase()
		{
			// Tracking ends only here, when the finalizer runs.
			AllocationTracker.Untrack(this);
		}

		protected void WeakSubscribe<T>(Action<T> process, Func<T, bool> filter) where T : MessageBase
		{
			// The casts hold because Publish calls these delegates only when the message's
			// reported type equals typeof(T).
			_Subscriptions.Add(new ViewModelSubscription {
				Type = typeof(T),
				Process = x => process((T)x),
				Filter = x => filter((T)x)
			});
		}

		protected void WeakSubscribe<T>(Action<T> process) where T : MessageBase
		{
			WeakSubscribe(process, x => true);
		}

		public virtual bool IsBusy
		{
			get
			{
				return _IsBusy;
			}
			set
			{
				_IsBusy = value;
				RaisePropertyChanged(() => IsBusy);
			}
		}

		public virtual string Title
		{
			get
			{
				return "T";
			}
		}

		public string GetLocalizedString(string key, params object[] parameters)
		{
			return Translator.GetText(key, parameters);
		}

		protected string GetFriendlyTimeDuration(DateTime time)
		{
			// MinValue means no time is set and yields an empty string.
			if (time == DateTime.MinValue)
			{
				return string.Empty;
			}

			// Duration makes future times format like past ones; for example, 30 seconds gives
			// "1m", and 90 minutes gives TotalHours 1.5, which rounds to "2h".
			TimeSpan span = (DateTime.Now - time).Duration();

			if (span.TotalMinutes < 1)
			{
				return string.Format("{0}m", 1);
			}
			else if (span.TotalHours < 1)
			{
				return string.Format("{0}m", (int)Math.Round(span.TotalMinutes));
			}
			else if (span.TotalDays < 1)
			{
				return string.Format("{0}h", (int)Math.Round(span.TotalHours));
			}
			else
			{
				return string.Format("{0}d", (int)Math.Round(span.TotalDays));
			}
		}

		public string TruncateText(string s, int len)
		{
			if(String.IsNullOrEmpty(s))
			{
				return s;
			}
			// Words are added while the running length, trailing spaces included, stays within
			// len. For example, "red apple pie" with len 9 keeps "red apple", and since 9 < 13 the
			// result is "red apple...". A first word longer than len is cut to len characters.
			s = s.Replace(Environment.NewLine, " ");
			var split = s.Split(' ');
			var result = new System.Text.StringBuilder();
			foreach(var w in split)
			{
				if(result.Length + w.Length > len)
				{
					if(result.Length == 0)
					{
						result.Append(w.Substring(0, len));
						result.Append(' ');
					}
					break;
				}
				result.Append(w);
				result.Append(' ');
			}
			// Drops the trailing space left after the last appended word.
			result.Remove(result.Length - 1, 1);
			// The ellipsis is added only when text was cut, measured against the text after
			// newlines were replaced.
			if(result.Length < s.Length)
			{
				result.Append("...");
			}
			return result.ToString();
		}

		protected MvxCommand<T> CreateCommand<T>(ref MvxCommand<T> backingCommand, Action<T> action)
		{
			// The command is built once and stored in the caller's backing field; exceptions from
			// the action go to ReportError instead of propagating.
			return backingCommand ?? (backingCommand = new MvxCommand<T>(p => 
				{
				try
				{
					IsBusy = true;
					action(p);	
				}
				catch(Exception e)
				{
					ReportError(e);
				}
				finally
				{
					IsBusy = false;	
				}
			}));
		}

		protected MvxCommand CreateCommand(ref MvxCommand backingCommand, Action action)
		{
			return backingCommand ?? (backingCommand = new MvxCommand(() => 
				{
				try
				{
					IsBusy = true;
					action();	
				}
				catch(Exception e)
				{
					ReportError(e);
				}
				finally
				{
					IsBusy = false;	
				}
			}));
		}

		protected MvxCommand CreateCommand(ref MvxCommand backingCommand, Task task)
		{
			// The busy flag stays set until the task completes; a failure of the task goes to
			// ReportError.
			return backingCommand ?? (backingCommand = new MvxCommand(async () => {
				try
				{
					IsBusy = true;
					await task;
				}
				catch(Exception e)
				{
					ReportError(e);
				}
				finally
				{
					IsBusy = false;
				}
			}));
		}

		public ReportableException CurrentError
		{
			get
			{
				return _CurrentError;
			}
			set
			{
				this._CurrentError = value;
				this.RaisePropertyChanged(() => CurrentError);
			}
		}

		protected void ReportError(Exception exception)
		{
			// The aggregate is flattened, and the first ReportableException is preferred over the
			// first inner exception. Logging happens only in the recursive call.
			if (exception is AggregateException)
			{
				var exceptions = ((AggregateException)exception).Flatten().InnerExceptions;
				var reportable = exceptions.OfType<ReportableException>().FirstOrDefault();
				if (reportable != null)
				{
					ReportError(reportable);
				}
				else
				{
					ReportError(exceptions.First());
				}
			}
			else
			{
				if (exception is ReportableException)
				{
					var reportable = (ReportableException)exception;
					ReportMessage(reportable.PublicTitle, reportable.PublicDetail, UserMessageType.Error);
				}
				else
				{
					// Exceptions that are not reportable show a generic localized
					// server-connection alert.
					ShowViewModel<AlertViewModel>(new {
						Title = GetLocalizedString("Common.Error"),
						Message = GetLocalizedString("Error.ServerConnection"),
						ConfirmTitle = GetLocalizedString("Common.OK")
					});
				}

				IMessengerHub hub = null;
				// TryResolve lets reporting proceed even when no hub is registered.
				if(Mvx.TryResolve(out hub))
				{
					hub.LogException(exception);
				}
			}
		}

		protected void ReportMessage(string title, string message, UserMessageType messageType)
		{
			// The message type is passed to the alert as its name string.
			ShowViewModel<AlertViewModel>(new { Title = title, Message = message, MessageType = messageType.ToString() });
		}

		private class ViewModelSubscription
		{
			public ViewModelSubscription()
			{
			}

			public Type Type { get; set; }
			public Action<object> Process { get; set; }
			public Func<object, bool> Filter { get; set; }
		}
	}
}
