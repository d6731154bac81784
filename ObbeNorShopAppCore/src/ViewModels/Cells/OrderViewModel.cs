/*
 * Provides the list-cell view model for one order, showing at most three of its products and
 * telling whether more exist.
 */
using System.Linq;
using System.Collections.Generic;

using ObbeNor.ShopApp.Core.Models;
using ObbeNor.ShopApp.Core.Services;
using ObbeNor.ShopApp.Core.ViewModels.Base;

namespace ObbeNor.ShopApp.Core.ViewModels.Cells
{
	public class OrderViewModel : OrderViewModelBase
	{
		const int numberOfItemsToDisplay = 3;

		IList<ProductViewModel> _VisibleProducts;

		public OrderViewModel (Order order) : base ()
		{
			_Order = order;

			// Refreshes every binding, but only when an OrderModifiedMessage names this cell's
			// order Id.
			this.WeakSubscribe<OrderModifiedMessage> (msg =>  {
				RaiseAllPropertiesChanged ();
			}, msg => msg.Content == _Order.Id);

			// The list is built once here, while HasExtraProducts reads the live product count.
			VisibleProducts = Order.Products.Select (p => new ProductViewModel(p)).Take (numberOfItemsToDisplay).ToList ();

			UpdateTimeToEnd ();
		}

		public IList<ProductViewModel> VisibleProducts {
			get {
				return _VisibleProducts;
			}
			set {
				_VisibleProducts = value;
				RaisePropertyChanged (() => VisibleProducts);
			}
		}

		public bool HasExtraProducts {
			get {
				// For example, an order with 5 products shows 3 of them and returns true.
				return Order.Products.Count > numberOfItemsToDisplay;
			}
		}
	}
}
