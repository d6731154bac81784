using ObbeNor.ShopApp.Core.Models;

namespace ObbeNor.ShopApp.Core.ViewModels.Base
{
	/// <summary>
	/// A view model over one order, with the time left to its finish as text.
	/// </summary>
	public abstract class OrderViewModelBase : ViewModelBase
	{
		protected Order _Order;

		private string _TimeToEnd;

		public Order Order {
			get {
				return _Order;
			}
		}

		public string TimeToEnd {
			get {
				return _TimeToEnd;
			}
			private set {
				_TimeToEnd = value;
				RaisePropertyChanged (() => TimeToEnd);
			}
		}

		protected void UpdateTimeToEnd ()
		{
			TimeToEnd = GetFriendlyTimeDuration (Order.FinishTime);
		}
	}
}
