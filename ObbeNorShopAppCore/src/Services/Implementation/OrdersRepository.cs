/*
 * Holds an in-memory list of orders that LoadAsync replaces with the server's orders. The other
 * methods read or change the list under _SyncObject. After releasing the lock, each change
 * publishes an added, removed or modified message through the repository's messenger hub. GetAll
 * returns a copy of the list, but the orders in it are the stored objects themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObbeNor.ShopApp.Core.Models;

namespace ObbeNor.ShopApp.Core.Services.Implementation
{
	/// <summary>
	/// Keeps the orders in memory, filled from the server; each change is published.
	/// </summary>
	public class OrdersRepository : IOrdersRepository
	{
		private Repository _Repository;
		private List<Order> _Orders = new List<Order>();
		private object _SyncObject = new object();

		public OrdersRepository(Repository repository)
		{
			_Repository = repository;
		}

		public async Task LoadAsync()
		{
			var orders = await _Repository.ServerApi.GetOrdersAsync();
			lock (_SyncObject)
			{
				// The list is replaced outright, and no message is published for the loaded
				// orders.
				_Orders = orders.ToList();
			}
		}

		public async Task<IList<Order>> GetAll()
		{
			lock (_SyncObject)
			{
				return _Orders.ToList();
			}
		}

		public async Task AddAsync(Order order)
		{
			lock (_SyncObject)
			{
				_Orders.Add(order);
			}
			_Repository.MessengerHub.Publish(new OrderAddedMessage(this, order));
		}

		public async Task RemoveAsync(Guid id)
		{
			Order order;
			lock (_SyncObject)
			{
				order = _Orders.FirstOrDefault(o => o.Id == id);
				// When no order has the id, order is null, this removes nothing, and no message
				// follows.
				_Orders.Remove(order);
			}
			if (order != null)
			{
				_Repository.MessengerHub.Publish(new OrderRemovedMessage(this, order));
			}
		}

		public async Task ModifyAsync(Guid order, Action<Order> performModification)
		{
			Order stored;
			lock (_SyncObject)
			{
				stored = _Orders.FirstOrDefault(o => o.Id == order);
			}
			if (stored != null)
			{
				// The change is applied to the stored object outside the lock.
				performModification(stored);
				_Repository.MessengerHub.Publish(new OrderModifiedMessage(this, order));
			}
		}

		public async Task AddOrModifyAsync(Order order)
		{
			int index;
			lock (_SyncObject)
			{
				index = _Orders.FindIndex(o => o.Id == order.Id);
				if (index >= 0)
				{
					_Orders[index] = order;
				}
				else
				{
					_Orders.Add(order);
				}
			}
			// The index found under the lock picks the message. For example, index 2 means the id
			// already existed, so a modified message carrying the id is published; -1 means the
			// order was appended, so an added message carrying the order is published.
			_Repository.MessengerHub.Publish(index >= 0 ? (MessageBase)new OrderModifiedMessage(this, order.Id) : new OrderAddedMessage(this, order));
		}

		public async Task SetOrderStatusAsync(Guid id, OrderStatus newStatus)
		{
			Order order;
			lock (_SyncObject)
			{
				order = _Orders.FirstOrDefault(o => o.Id == id);
			}
			// The server is told first. If that call throws, the await rethrows, ModifyAsync is
			// never reached, and the stored status stays as it was.
			await _Repository.ServerApi.SetOrderStatus(order, newStatus);
			await ModifyAsync(id, o => o.Status = newStatus);
		}
	}
}
