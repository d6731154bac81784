/*
 * Routes messages by their exact runtime type. Subscribe stores a handler and its filter under a
 * new token, and Unsubscribe drops them by that token. Publish copies the matching subscriptions
 * and all interceptors under _SyncObject, then calls them after releasing it, so a handler may
 * subscribe or unsubscribe while a message is being delivered. Subscriber failures are sent to the
 * platform's remote error log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObbeNor.ShopApp.Core.Models;

namespace ObbeNor.ShopApp.Core.Services.Implementation
{
	public class MessengerHub : IMessengerHub
	{
		private IPlatform _Platform;
		private List<Subscription> _Subscriptions = new List<Subscription>();
		private List<Action<Type, object>> _Interceptors = new List<Action<Type, object>>();
		private object _SyncObject = new object();

		public MessengerHub(IPlatform platform)
		{
			_Platform = platform;
		}

		public void InterceptAll(Action<Type, object> process)
		{
			lock (_SyncObject)
			{
				_Interceptors.Add(process);
			}
		}

		public SubscriptionToken Subscribe<T>(Action<T> process, Func<T, bool> filter) where T : MessageBase
		{
			// Process and Filter wrap the typed delegates as object delegates so subscriptions of
			// every type share one list. The casts hold because Publish only passes a message
			// whose type equals T.
			var subscription = new Subscription {
				Token = new SubscriptionToken(),
				Type = typeof(T),
				Process = x => process((T)x),
				Filter = x => filter((T)x)
			};
			lock (_SyncObject)
			{
				_Subscriptions.Add(subscription);
			}
			return subscription.Token;
		}

		public SubscriptionToken Subscribe<T>(Action<T> process) where T : MessageBase
		{
			// The filter lets every message through.
			return Subscribe(process, x => true);
		}

		public void Unsubscribe(SubscriptionToken token)
		{
			lock (_SyncObject)
			{
				// Removes every subscription holding this token; an unknown token removes nothing.
				_Subscriptions.RemoveAll(s => s.Token == token);
			}
		}

		/// <summary>
		/// Reaches the subscribers of the message's exact type, then every interceptor. A failing
		/// handler is logged and delivery goes on.
		/// </summary>
		public void Publish(MessageBase message)
		{
			var type = message.GetType();
			List<Subscription> subscriptions;
			List<Action<Type, object>> interceptors;
			lock (_SyncObject)
			{
				// Types must be equal, so inheritance does not count: a Subscribe<MessageBase>
				// handler never receives an OrderAddedMessage.
				subscriptions = _Subscriptions.Where(s => s.Type == type).ToList();
				interceptors = _Interceptors.ToList();
			}
			foreach (var subscription in subscriptions)
			{
				try
				{
					// The filter runs inside the try, so a filter that throws is logged and that
					// subscriber is skipped.
					if (subscription.Filter(message))
					{
						subscription.Process(message);
					}
				}
				catch (Exception e)
				{
					LogException(e);
				}
			}
			foreach (var interceptor in interceptors)
			{
				// Interceptors get each published message, whether or not any subscriber matched.
				interceptor(type, message);
			}
		}

		public void LogException(Exception ex)
		{
			_Platform.LogErrorRemotely(ex);
		}

		private class Subscription
		{
			public SubscriptionToken Token { get; set; }
			public Type Type { get; set; }
			public Action<object> Process { get; set; }
			public Func<object, bool> Filter { get; set; }
		}
	}
}
