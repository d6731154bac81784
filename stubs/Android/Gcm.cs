// Stand-in for the Google Play services push client (Android.Gms.Gcm): this install's registration token. Written from its callers.
using System;
using System.Buffers.Text;
using System.IO;
using System.Security.Cryptography;
using Android.App;

namespace Android.Gms.Gcm
{
	public class GoogleCloudMessaging : Java.Lang.Object
	{
		private static readonly object _Lock = new();
		private GoogleCloudMessaging() { }
		public static GoogleCloudMessaging GetInstance(Android.Content.Context context) => new();

		public string Register(params string[] senderIds)
		{
			if (senderIds is not { Length: > 0 })
				throw new ArgumentException("No sender id given.", nameof(senderIds));
			string path = Path.Combine(ActivityThread.DataDirectory, "gcm", "registration_id");
			lock (_Lock)
			{
				if (!File.Exists(path))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					// The token is random bytes kept in a file; no Google server is contacted,
					// unlike the real Register.
					File.WriteAllText(path, "APA91b" + Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(96)));
				}
				return File.ReadAllText(path).Trim();
			}
		}
	}
}
