/*
 * Holds app-wide state: the user settings, the selected and newly created orders, and the current
 * exception. The settings are stored by the platform as a string dictionary. They are loaded
 * lazily on first access by matching each read-write property of UserSettings to an entry with the
 * same name and converting the string according to the property type. SaveSettings turns the
 * properties back into strings, writes them, and replaces the cached copy.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

using Cirrious.CrossCore;

using ObbeNor.ShopApp.Core.Models;

namespace ObbeNor.ShopApp.Core.Services.Implementation
{
	public class CurrentValues : ICurrentValues
	{
		IPlatform _Platform;

		IMessengerHub _MessengerHub;

		PropertyInfo[] _UserSettingsPropertyInfos;

		UserSettings _Settings;


		public CurrentValues (IPlatform platform, IMessengerHub messengerHub)
		{
			_Platform = platform;

			_MessengerHub = messengerHub;

			// Only properties declared directly on UserSettings that can be both read and written
			// take part in loading and saving.
			_UserSettingsPropertyInfos = (typeof(UserSettings)).GetTypeInfo().DeclaredProperties
				.Where (pi => pi.CanRead && pi.CanWrite).ToArray ();
		}


		public bool IsLoggedIn {
			get {
				// Reading Settings here triggers the lazy load on first use.
				return Settings.UserProfileToken != null;
			}
		}

		public UserSettings Settings {
			get {
				// The platform is read only while the cache is empty, so later calls return the
				// same object until SaveSettings replaces it.
				if (_Settings == null) {
					var settingsDictionary = _Platform.ReadSettings ();

					_Settings = new UserSettings ();
					foreach (var pi in _UserSettingsPropertyInfos) {
						string value = null;
						if (settingsDictionary.ContainsKey (pi.Name)) {
							value = settingsDictionary [pi.Name];
						}
						// A missing key leaves the property at the value UserSettings gives it by
						// default.
						if (value != null) {
							// A stored string that does not parse for its type throws a
							// FormatException out of this getter.
							if (pi.PropertyType == typeof(Guid?) || pi.PropertyType == typeof(Guid)) {
								pi.SetValue (_Settings, Guid.Parse (value));
							} else if (pi.PropertyType == typeof(DateTime)) {
								pi.SetValue (_Settings, DateTime.Parse (value));
							} else if (pi.PropertyType == typeof(byte[])) {
								pi.SetValue (_Settings, Convert.FromBase64String (value));
							} else if (pi.PropertyType == typeof(bool)) {
								pi.SetValue (_Settings, Convert.ToBoolean (value));
							} else if (pi.PropertyType == typeof(DateTime?)) {
								pi.SetValue (_Settings, value == null ? (DateTime?)null : DateTime.Parse (value));
							} else {
								pi.SetValue (_Settings, value);
							}
						}
					}
				}

				return _Settings;
			}
		}

		public void SaveSettings (UserSettings settings)
		{
			var settingsDictionary = new Dictionary<string, string> ();
			foreach (var pi in _UserSettingsPropertyInfos) {
				var key = pi.Name;
				// When the argument is null, the cached settings are saved instead.
				var val = pi.GetValue (settings ?? _Settings);
				if (val != null) {
					if (pi.PropertyType == typeof(byte[])) {
						settingsDictionary [key] = Convert.ToBase64String ((byte[])val);
					} else if (pi.PropertyType == typeof(DateTime)) {
						// The "s" format is sortable ISO 8601 text, which DateTime.Parse reads
						// back on load.
						settingsDictionary [key] = ((DateTime)val).ToString ("s");
					} else if (pi.PropertyType == typeof(bool)) {
						// Writes lower-case text, which Convert.ToBoolean accepts when the value
						// is loaded again.
						settingsDictionary [key] = (bool)val ? "true" : "false";
					} else {
						// Guids and other types use their default string form, and null values are
						// left out, so they load back as defaults.
						settingsDictionary [key] = String.Format ("{0}", val);
					}
				}
			}

			// When the argument is null, the cache is cleared, so the next read of Settings loads
			// again from the platform.
			_Settings = settings;
			_Platform.WriteSettings (settingsDictionary);
		}

		public Order SelectedOrder {
			get;
			set;
		}

		public Order NewOrder {
			get;
			set;
		}

		public Exception CurrentException {
			get;
			set;
		}
	}
}
