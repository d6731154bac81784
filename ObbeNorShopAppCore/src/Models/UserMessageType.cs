/*
 * Categories for messages meant for the user: attention, error, success, info.
 */
namespace ObbeNor.ShopApp.Core.Models
{
	public enum UserMessageType
	{
		Attention,
		Error,
		Success,
		Info
	}
}
