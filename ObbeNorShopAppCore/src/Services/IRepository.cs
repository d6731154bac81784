using System.Threading.Tasks;

namespace ObbeNor.ShopApp.Core.Services
{
	/// <summary>
	/// Interface responsible for handling local storage of the application data
	/// </summary>
	public interface IRepository
	{
		/// <summary>
		/// Orders is the only store exposed here.
		/// </summary>
		IOrdersRepository Orders { get; }

		Task Logout();
	}
}
