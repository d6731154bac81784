/*
 * Implements the MvvmCross trace interface with three overloads whose bodies are empty, so trace
 * messages are discarded without output.
 */
using System;
using System.Diagnostics;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Android.Util;

namespace ObbeNor.ShopApp.Droid
{
    public class DebugTrace : IMvxTrace
    {
        public void Trace(MvxTraceLevel level, string tag, Func<string> message)
        {
        }

        public void Trace(MvxTraceLevel level, string tag, string message)
        {
        }

        /// <summary>
        /// The arguments are never formatted into the message.
        /// </summary>
        public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
        }
    }
}
