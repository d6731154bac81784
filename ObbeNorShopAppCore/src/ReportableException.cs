/*
 * Defines an exception that pairs a title and a detail, chosen from fixed enums, with translated
 * text for display. It also keeps a separate report string for logging. The enum member names are
 * part of the resource keys, so renaming a member changes which text is looked up. Callers show
 * AlertText to the user, while Message keeps the untranslated values.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using ObbeNor.ShopApp.Core.Resources;

namespace ObbeNor.ShopApp.Core
{
	public class ReportableException : Exception
	{
		public enum Detail
		{
			OrderWasNotYetGivenToCourier,
			IllegalOrderState,
			UserAccountWithSuchParametersIsAlreadyCreated,
			UserAccountIsNotActivated,
			ErrorSendingSMS,
			IntegrationWithSocialNetworksIsAvailableOnlyToBuyers,
			AuthenticationError,
			EmptyCourierList,
			FunctionalityIsDeveloping,
			WrongUserId,
			EmptyStatusesList,
			EmptyOrderList,
			OrderNotFoundWithSuchParameters,
			UnknownServerError,
			NoUserFoundWithSuchLoginParameters,
			OpenSessionsOnOtherDevicesNeedToBeClosed,
			CourierIsNotAuthorized,
			WrongSessionId,
			ServerPasswordChangingError,
			ServerConnectionError,
			SocketConnectionError,
			InvalidLoginPassword,
			InvalidConfirmationCode,
			/// <summary>
			/// Passing None for either the title or the detail skips the lookup, which leaves that
			/// public text null.
			/// </summary>
			None,
			APIError,
			NetworkError,
			GeoLocationPermissionDenied,
			GeoLocationUnavailable
		}

		public enum Title
		{
			Error,
			CouldNotGetLocation,
			None
		}

		private Title _Title;
		private Detail _Detail;

		/// <summary>
		/// This is the main constructor, and the shorter overloads chain into it with a null inner
		/// exception, a null report, or both.
		/// </summary>
		public ReportableException (Title title, Detail detail, Exception innerException, string report) : base ("Reportable Exception", innerException)
		{
			_Title = title;

			_Detail = detail;

			ErrorReport = report;

			if (title != Title.None) {
				// For example, Title.Error is looked up under the key "Exception.Title.Error".
				PublicTitle = GetLocalizedText (String.Format ("Exception.Title.{0}", title.ToString ()));
			}
			if (detail != Detail.None) {
				PublicDetail = GetLocalizedText (String.Format ("Exception.Detail.{0}", detail.ToString ()));
			}
		}

		public ReportableException (Title title, Detail detail, string report) : this (title, detail, null, report)
		{
		}

		public ReportableException (Title title, Detail detail, Exception innerException) : this (title, detail, innerException, null)
		{
		}

		public ReportableException (Title title, Detail detail) : this (title, detail, null, null)
		{
		}

		/// <summary>
		/// This constructor takes ready-made text, so _Title and _Detail keep their default first
		/// members (Error and OrderWasNotYetGivenToCourier). Message then prints those members.
		/// </summary>
		public ReportableException (string title, string detail)
		{
			PublicTitle = title;

			PublicDetail = detail;
		}

		public static ReportableException FromAggregate (AggregateException aggregateException)
		{
			// Flatten unwraps nested aggregates first, and the result is null when no inner
			// exception is a ReportableException.
			return aggregateException.Flatten ().InnerExceptions.OfType<ReportableException> ().FirstOrDefault ();
		}

		public override string Message {
			get {
				// Uses the enum names and the report rather than translated text, so the output
				// does not depend on the chosen culture, and a null report prints as empty.
				return String.Format ("{0} {1} {2}", _Title, _Detail, ErrorReport);
			}
		}

		public string ErrorReport { get; private set; }

		public string PublicTitle { get; private set; }

		public string PublicDetail { get; private set; }

		public string AlertText {
			get {
				var alertText = String.Format ("{0} {1}", PublicTitle, PublicDetail);
				// Collapses runs of whitespace and trims the result, so a null title or detail,
				// which formats as empty, leaves no stray spaces.
				return Regex.Replace (alertText, @"\s+", " ").Trim ();
			}
		}

		string GetLocalizedText (string key)
		{
			return ObbeNor.ShopApp.Core.Resources.Translator.GetText (key);
		}
	}
}
