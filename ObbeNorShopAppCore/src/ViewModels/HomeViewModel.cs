/*
 * Backs the home screen's order list, split by order status into three groups. Start loads the
 * orders from the repository, checks that the new order has a location, and registers for push
 * notifications and the web socket. Hub messages received through WeakSubscribe keep the list
 * current: an update reloads it, an add or remove edits it in place, and a modification only
 * raises change notifications. The group properties are recomputed from _AllOrderViewModels on
 * every read, so RaiseAllPropertiesChanged is what makes bound views pick up changes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using System.Collections.Generic;
using ObbeNor.ShopApp.Core.ViewModels.Cells;
using System.Linq;
using ObbeNor.ShopApp.Core.Models;
using ObbeNor.ShopApp.Core.Services;

namespace ObbeNor.ShopApp.Core.ViewModels
{
	public class HomeViewModel : ViewModelBase
	{
		private IRepository _Repository;
		private ICurrentValues _CurrentValues;
		/// <summary>
		/// Titles for the three status groups exposed below.
		/// </summary>
		private IList<string> _OrderGroupsNames = new List<string> { "Новые", "Ожидание", "На отгрузку" };
		/// <summary>
		/// The single list behind all three groups; RefreshOrders replaces it wholesale, while add
		/// and remove messages edit it in place.
		/// </summary>
		private IList<OrderViewModel> _AllOrderViewModels = new List<OrderViewModel>();
		private MvxCommand _ExitCommand;

		public HomeViewModel(IRepository repository, ICurrentValues currentValues)
		{
			_CurrentValues = currentValues;
			_Repository = repository;

			WeakSubscribe<OrdersUpdatedMessage>(msg => RefreshOrders());

			// A message arriving before RefreshOrders has loaded the list works on the empty list,
			// which the load then replaces.
			WeakSubscribe<OrderAddedMessage>(msg => {
				_AllOrderViewModels.Add(new OrderViewModel(msg.Content));
				RaiseAllPropertiesChanged();
			});

			WeakSubscribe<OrderRemovedMessage>(msg => {
				// Matches by reference to the Order object, whereas the modified handler below
				// matches by Id.
				var vm = _AllOrderViewModels.FirstOrDefault(v => v.Order == msg.Content);
				if (vm != null)
				{
					_AllOrderViewModels.Remove(vm);
					RaiseAllPropertiesChanged();
				}
			});

			WeakSubscribe<OrderModifiedMessage>(msg => {
				// The list itself is left unchanged; the notifications make bindings re-read the
				// group properties, which re-filter by current Status.
				var vm = _AllOrderViewModels.FirstOrDefault(v => v.Order.Id == msg.Content);
				if (vm != null)
				{
					RaiseAllPropertiesChanged();
				}
			});
		}

		public override void Start()
		{
			base.Start();

			// Not awaited, so Start goes on to the location check and registrations while orders
			// are still loading.
			RefreshOrders();

			StartNewSearchCommand.Execute(null);
			Mvx.Resolve<IPlatform>().RegisterForPushNotifications();
			Mvx.Resolve<IWebSockets>().OpenSocket();
		}

		public override string Title
		{
			get
			{
				return "GO SHOP";
			}
		}

		public IList<string> OrderGroupsNames
		{
			get
			{
				return _OrderGroupsNames;
			}
		}

		public IList<OrderViewModel> NewOrderViewModels
		{
			get
			{
				// A new list is built on each read; for example, orders with statuses Planned,
				// Planned and FullyConfirmed give two here, none in ShopConfirmed and one in
				// FullyConfirmed.
				return _AllOrderViewModels.Where(vm => vm.Order.Status == OrderStatus.Planned).ToList();
			}
		}

		public IList<OrderViewModel> ShopConfirmedOrderViewModels
		{
			get
			{
				return _AllOrderViewModels.Where(vm => vm.Order.Status == OrderStatus.ShopConfirmed).ToList();
			}
		}

		public IList<OrderViewModel> FullyConfirmedOrderViewModels
		{
			get
			{
				return _AllOrderViewModels.Where(vm => vm.Order.Status == OrderStatus.FullyConfirmed).ToList();
			}
		}

		public async Task RefreshOrders()
		{
			IList<Order> orders = null;
			try
			{
				IsBusy = true;
				// The load runs before the read; any failure stores the exception for the login
				// screen and returns before the list is touched.
				await _Repository.Orders.LoadAsync();
				orders = await _Repository.Orders.GetAll();
			}
			catch(Exception e)
			{
				_CurrentValues.CurrentException = e;
				ShowViewModel<LoginViewModel>();
				return;
			}
			finally
			{
				// Runs on the early return too, so the busy flag is always cleared.
				IsBusy = false;
			}
			_AllOrderViewModels = orders.Select(o => new OrderViewModel(o)).ToList();
			RaiseAllPropertiesChanged();
		}                             

		public MvxCommand StartNewSearchCommand
		{
			get
			{
				return new MvxCommand(async () => {
					// A zero latitude or longitude counts as no location fix and produces an error
					// alert.
					if(_CurrentValues.NewOrder == null || _CurrentValues.NewOrder.Lat == 0 || _CurrentValues.NewOrder.Lng == 0)
					{
						ReportMessage("Не удалось определить ваше местоположение", 
							"Включите получение информации о местоположении в GPS и перезапустите приложение", 
							UserMessageType.Error);
						return;
					}
				});
			}
		}


		public MvxCommand<OrderViewModel> OpenOrderCommand
		{
			get
			{
				return new MvxCommand<OrderViewModel>(vm => {
					// The chosen order is passed to FullOrderViewModel through the shared current
					// values, not as a navigation parameter.
					_CurrentValues.SelectedOrder = vm.Order;
					ShowViewModel<FullOrderViewModel>();
				});
			}
		}

		public ICommand ExitCommand
		{
			get
			{
				// Created once and kept in _ExitCommand; logout finishes before the login screen
				// is shown.
				return _ExitCommand ?? (_ExitCommand = new MvxCommand(async () => {
					await _Repository.Logout();
					ShowViewModel<LoginViewModel>();
				}));
			}
		}
	}
}
