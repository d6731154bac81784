/*
 * Android side of IPlatform. Settings live in a private shared-preferences file that is read and
 * written as a whole. Errors go to the Android log, tagged and prefixed with the user set through
 * SetUser; before SetUser is called, the user part prints empty. Push registration gets a token
 * from Google Cloud Messaging and passes it to the server API.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Util;
using Cirrious.CrossCore;
using ObbeNor.ShopApp.Core.Services;

namespace ObbeNor.ShopApp.Droid
{
    public class Platform : IPlatform
    {
        private const string _SettingsName = "settings";
        private const string _LogTag = "ObbeNorShop";

        private string _User;
        private int _NotificationId;

        public string PlatformName
        {
            get { return "Android"; }
        }

        public IDictionary<string, string> ReadSettings()
        {
            var preferences = Application.Context.GetSharedPreferences(_SettingsName, FileCreationMode.Private);

            // Every value is read with GetString, which fits this file because WriteSettings
            // stores only strings.
            return preferences.All.Keys.ToDictionary(key => key, key => preferences.GetString(key, null));
        }

        /// <summary>
        /// Replaces every stored setting with the given ones.
        /// </summary>
        public void WriteSettings(IDictionary<string, string> settings)
        {
            var editor = Application.Context.GetSharedPreferences(_SettingsName, FileCreationMode.Private).Edit();
            // Clear is applied when the edit is committed, so any key missing from settings is
            // gone afterwards. For example, writing only {"UserId": "7"} over {"UserId": "5",
            // "UserProfileToken": "x"} leaves just UserId.
            editor.Clear();
            foreach (var setting in settings)
            {
                editor.PutString(setting.Key, setting.Value);
            }
            // Commit writes before returning, on the calling thread.
            editor.Commit();
        }

        public void SetUser(string user)
        {
            _User = user;
        }

        public void LogErrorRemotely(string exception)
        {
            Log.Error(_LogTag, string.Format("User: {0}\n{1}", _User, exception));
        }

        public void LogErrorRemotely(Exception exception, string exceptionData = null)
        {
            Log.Error(_LogTag, string.Format("User: {0}\n{1}\n{2}", _User, exception, exceptionData));
        }

        public CultureInfo[] GetPreferredCultures()
        {
            // Only the current UI culture is offered.
            return new[] { CultureInfo.CurrentUICulture };
        }

        public async Task RegisterForPushNotifications()
        {
            var context = Application.Context;
            var senderId = context.GetString(Resource.String.gcm_sender_id);

            // Register blocks on the network, so it must not run on the UI thread.
            var token = await Task.Run(() => GoogleCloudMessaging.GetInstance(context).Register(senderId));

            // The server API is resolved from the Mvx container when this runs; Setup registers
            // it.
            await Mvx.Resolve<IServerApi>().RegisterForPushNotifications(PlatformName, token);
        }

        public void SendLocalNotification(string title, string message)
        {
            var context = Application.Context;
            var notification = new Notification.Builder(context)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetAutoCancel(true)
                .Build();

            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            // Pre-increment makes the first id 1 and gives every later notification a new id, so a
            // new notification never replaces an earlier one.
            notificationManager.Notify(++_NotificationId, notification);
        }
    }
}
