using ObbeNor.ShopApp.Core.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObbeNor.ShopApp.Core.Services
{
	public interface IOrdersRepository
	{
		/// <summary>
		/// Load all the orders from the database to the current instance
		/// </summary>
		Task LoadAsync ();
		
		/// <summary>
		/// Get a list of all the orders in current instance
		/// </summary>
		Task<IList<Order>> GetAll ();
		
		/// <summary>
		/// Add a new order to the current instance list and to the database
		/// </summary>
		/// <param name="order">Order.</param>
		Task AddAsync (Order order);
		
		/// <summary>
		/// Remove an order from the existing list of current instance and from the database
		/// </summary>
		/// <param name="id">Order id.</param>
		Task RemoveAsync (Guid id);
		
		/// <summary>
		/// Change an order in the database and list, pass the id and the modification to apply
		/// </summary>
		/// <param name="order">Order id.</param>
		/// <param name="performModification">Modification to apply.</param>
		Task ModifyAsync (Guid order, Action<Order> performModification);
		
		/// <summary>
		/// Only the whole order is passed, so the order itself must identify which stored entry to
		/// replace.
		/// </summary>
		Task AddOrModifyAsync (Order order);

        /// <summary>
        /// Takes an id rather than an order, unlike the server's SetOrderStatus.
        /// </summary>
        Task SetOrderStatusAsync(Guid id, OrderStatus newStatus);
	}
}
