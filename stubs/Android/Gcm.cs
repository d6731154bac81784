// Stand-in for the Google Play services push client (Android.Gms.Gcm): this install's registration token. Written from its callers.
using System;
using System.IO;
using System.Security.Cryptography;
using Android.App;

namespace Android.Gms.Gcm
{
	public class GoogleCloudMessaging : Java.Lang.Object
	{
		private static readonly object _Lock = new object();

		private GoogleCloudMessaging()
		{
		}

		public static GoogleCloudMessaging GetInstance(Android.Content.Context context)
		{
			return new GoogleCloudMessaging();
		}

		/// <summary>This install's registration token: made once at random, kept under DataDirectory, the same on every later call.</summary>
		public string Register(params string[] senderIds)
		{
			if (senderIds == null || senderIds.Length == 0)
				throw new ArgumentException("No sender id given.", nameof(senderIds));
			string path = Path.Combine(ActivityThread.DataDirectory, "gcm", "registration_id");
			lock (_Lock)
			{
				if (File.Exists(path))
					return File.ReadAllText(path).Trim();
				string token = "APA91b" + Convert.ToBase64String(RandomNumberGenerator.GetBytes(96)).Replace('+', '-').Replace('/', '_').TrimEnd('=');
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, token);
				return token;
			}
		}
	}
}
