using ObbeNor.ShopApp.Core.Services;
using ObbeNor.ShopApp.Core.ViewModels.Base;

namespace ObbeNor.ShopApp.Core.ViewModels
{
	/// <summary>
	/// The whole order that was selected on the home screen.
	/// </summary>
	public class FullOrderViewModel : OrderViewModelBase
	{
		public FullOrderViewModel (ICurrentValues currentValues)
		{
			_Order = currentValues.SelectedOrder;

			UpdateTimeToEnd ();
		}
	}
}
