/*
 * Publish-subscribe contract for MessageBase messages: subscribing with a typed handler and
 * optional filter returns a token that Unsubscribe takes to remove it.
 */
using ObbeNor.ShopApp.Core.Models;
using System;

namespace ObbeNor.ShopApp.Core.Services
{
	public interface IMessengerHub
	{
		void InterceptAll(Action<Type, object> process);
		SubscriptionToken Subscribe<T> (Action<T> process, Func<T, bool> filter) where T : MessageBase;
		SubscriptionToken Subscribe<T> (Action<T> process) where T : MessageBase;
		void Unsubscribe (SubscriptionToken token);
		void Publish (MessageBase message);
		void LogException (Exception ex);
	}
}
