/*
 * Looks up localized strings in the assembly's embedded resources, using a single culture that is
 * fixed when the class is first used.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.Resources;

using ObbeNor.ShopApp.Core.Services;

using Cirrious.CrossCore;

namespace ObbeNor.ShopApp.Core.Resources
{
	public static class Translator
	{
		static ResourceManager _ResManager;

		static CultureInfo _CultureInfo;

		static Translator ()
		{
			var resourceName = "ObbeNor.ShopApp.Core.Resources.Resources";
			var assembly = typeof(Translator).GetTypeInfo ().Assembly;
			_ResManager = new ResourceManager (resourceName, assembly);

			// Use the user's preferred language if possible. If not, use English.
			var preferredCultures = new CultureInfo[0];
			IPlatform platform;
			// The platform is asked only once, so if no IPlatform is registered at that moment,
			// its preferences are ignored from then on.
			if (Mvx.TryResolve<IPlatform>(out platform))
			{
				preferredCultures = platform.GetPreferredCultures();
			}
			var supportedCultures = new[] {
				new CultureInfo("en-US")
			};
			var cultures = preferredCultures.Concat(supportedCultures);

			// Takes the first preferred culture, and appending en-US means the list is never
			// empty.
			_CultureInfo = cultures.FirstOrDefault ();
		}

		public static string GetText (string key, params object[] parameters)
		{
			var text = _ResManager.GetString (key, _CultureInfo);

			// Formatting runs only when arguments are passed, so text containing literal braces
			// comes back unchanged when there are none.
			if (parameters != null && parameters.Any()) {
				return String.Format (text, parameters);
			}

			return text;
		}
	}
}
