/*
 * Server calls: login and sign-out, fetching orders or one order by id, setting an order's status,
 * registering a platform key and token for push, and resetting the notification number.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObbeNor.ShopApp.Core.Models;
using System;

namespace ObbeNor.ShopApp.Core.Services
{
    /// <summary>
    /// Server API for shopper application
    /// </summary>
    public interface IServerApi
    {
		bool UsingProductionService { get; set; }

		Task LoginAsync (string login, string password);
		
		Task<IList<Order>> GetOrdersAsync ();

		Task<Order> GetOrderInfo (Guid orderId);

		Task SetOrderStatus (Order order, OrderStatus newStatus);

		Task RegisterForPushNotifications (string platformKey, string token);

		Task ResetNotificationNumber ();

		Task SignOut ();
    }
}
