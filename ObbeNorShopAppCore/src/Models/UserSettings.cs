namespace ObbeNor.ShopApp.Core.Models
{
	/// <summary>
	/// Kept by ICurrentValues through IPlatform's settings.
	/// </summary>
	public class UserSettings
	{
		public string UserProfileToken { get; set; }

		public string UserId { get; set; }
	}
}
