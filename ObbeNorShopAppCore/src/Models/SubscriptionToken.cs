using System;

namespace ObbeNor.ShopApp.Core.Models
{
	/// <summary>
	/// Messages broadcast with <see cref="IMessenger"/> are distributed 
	/// to the actions subscribed to that message type. Since some actions 
	/// need to be unsubscribed (e.g. callbacks to controls that are no 
	/// longer visible), subscriptions can be identified by a subscription 
	/// token. This token must not be lost / discarded, since otherwise 
	/// the corresponding subscription cannot be removed from the 
	/// <see cref="IMessenger"/> again.
	/// There is no need for the developer to use the token actively.
	/// </summary>
	public class SubscriptionToken
	{
		public SubscriptionToken ()
		{
			// A fresh Guid per token keeps two subscriptions distinct even for the same message
			// type and action.
			Identifier = Guid.NewGuid ();
		}

		public Guid Identifier { get; private set; }
	}
}
