/*
 * Platform-specific services: settings read and written as string key-value pairs, setting the
 * user, remote error logging with optional extra data, preferred cultures, push registration and
 * local notifications.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System;

namespace ObbeNor.ShopApp.Core.Services
{
	public interface IPlatform
	{
		string PlatformName { get; }
		IDictionary<string, string> ReadSettings ();
		void WriteSettings (IDictionary<string, string> settings);
		void SetUser (string user);
		void LogErrorRemotely (string exception);
		void LogErrorRemotely (Exception exception, string exceptionData = null);
		CultureInfo[] GetPreferredCultures ();
		Task RegisterForPushNotifications ();
		void SendLocalNotification (string title, string message);
	}
}
