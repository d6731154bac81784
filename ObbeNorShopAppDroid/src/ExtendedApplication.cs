/*
 * Sends unhandled exceptions from Java threads, the .NET AppDomain and the Android environment,
 * plus low-memory warnings, to remote error logging through the resolved IPlatform. It also
 * guesses when the app moves between background and foreground. StartActivityTransitionTimer arms
 * a one-shot task, and if StopActivityTransitionTimer does not run within the window, the task
 * sets WasInBackground and publishes a background message. A later stop clears that flag and
 * publishes a foreground message.
 */
using System;
using Android.App;
using Android.Runtime;
using Cirrious.CrossCore;
using ObbeNor.ShopApp.Core.Models;
using ObbeNor.ShopApp.Core.Services;
using Java.Lang;

namespace ObbeNor.ShopApp.Droid
{
    [Application]
    public class ExtendedApplication : Application
    {
        /// <summary>
        /// Grace period in milliseconds before a pending transition counts as the app going to the
        /// background.
        /// </summary>
        private const long _MaxActivityTransitionTimeMs = 2000;

        private Java.Util.Timer _ActivityTransitionTimer;
        private Java.Util.TimerTask _ActivityTransitionTimerTask;
        public bool WasInBackground;

        public ExtendedApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // Keeps the handler being replaced so it can still run after logging.
            Thread.DefaultUncaughtExceptionHandler = new DefaultExceptionHandler(Thread.DefaultUncaughtExceptionHandler);
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => LogException((System.Exception)e.ExceptionObject);
            AndroidEnvironment.UnhandledExceptionRaiser += (sender, e) => LogException(e.Exception);
        }

        public override void OnLowMemory()
        {
            base.OnLowMemory();
            LogException(new System.Exception("App is on Low Memory!"));
        }

        private static void LogException(System.Exception ex)
        {
            Mvx.Resolve<IPlatform>().LogErrorRemotely(ex, null);
        }

        #region Activity transitions

        /// <summary>
        /// Wraps an Action so that cancelling it also drops the action.
        /// </summary>
        private class ExtendedTimerTask : Java.Util.TimerTask
        {
            private Action _Task;

            public ExtendedTimerTask(Action task)
                : base()
            {
                _Task = task;
            }

            public override void Run()
            {
                // Cancel clears the action, so a Run that starts after cancellation does nothing.
                if (_Task != null)
                {
                    _Task();
                }
            }

            public override bool Cancel()
            {
                _Task = null;

                return base.Cancel();
            }
        }

        public void StartActivityTransitionTimer()
        {
            // Builds a new Timer on each start, because a Java Timer cannot schedule tasks once it
            // has been cancelled.
            _ActivityTransitionTimer = new Java.Util.Timer();
            _ActivityTransitionTimerTask = new ExtendedTimerTask(() =>
            {
                WasInBackground = true;
                SeemsAppDidEnterBackground();
            });

            // Fires once after 2000 ms, and only if the stop method has not cancelled it first.
            _ActivityTransitionTimer.Schedule(_ActivityTransitionTimerTask, _MaxActivityTransitionTimeMs);
        }

        public void StopActivityTransitionTimer()
        {
            // The null checks make a stop before any start harmless.
            if (_ActivityTransitionTimerTask != null)
            {
                _ActivityTransitionTimerTask.Cancel();
            }

            if (_ActivityTransitionTimer != null)
            {
                _ActivityTransitionTimer.Cancel();
                // Purge drops cancelled tasks from the timer's queue.
                _ActivityTransitionTimer.Purge();
            }

            // Foreground is published only after a background message went out, so a transition
            // under 2000 ms publishes nothing.
            if (WasInBackground)
            {
                WasInBackground = false;

                SeemsAppDidEnterForeground();
            }
        }

        private void SeemsAppDidEnterBackground()
        {
            // False in the message means the app is treated as being in the background.
            Mvx.Resolve<IMessengerHub>().Publish(new AppInForegroundMessage(this, false));
        }

        private void SeemsAppDidEnterForeground()
        {
            Mvx.Resolve<IMessengerHub>().Publish(new AppInForegroundMessage(this, true));
        }

        #endregion

        private class DefaultExceptionHandler : Java.Lang.Object, Thread.IUncaughtExceptionHandler
        {            
            private Thread.IUncaughtExceptionHandler _PreviousHandler;

            public DefaultExceptionHandler(Thread.IUncaughtExceptionHandler previousHandler)
            {
                _PreviousHandler = previousHandler;
            }

            public void UncaughtException(Thread thread, Throwable ex)
            {
                // Java.Lang.Throwable derives from System.Exception, so Java errors go through the
                // same remote logging; then the handler this one replaced runs, which on Android ends the process.
                LogException(ex);
                if (_PreviousHandler != null)
                {
                    _PreviousHandler.UncaughtException(thread, ex);
                }
            }
        }        
    }
}
