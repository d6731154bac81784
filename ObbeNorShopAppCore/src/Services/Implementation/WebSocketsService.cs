using System.Threading.Tasks;

namespace ObbeNor.ShopApp.Core.Services.Implementation
{
	/// <summary>
	/// Registered by App.Initialize's creatable types, as its name ends in "Service".
	/// </summary>
	public class WebSocketsService : IWebSockets
	{
		private ISocketIO _SocketIO;

		public WebSocketsService(ISocketIO socketIO)
		{
			_SocketIO = socketIO;
		}

		public async Task OpenSocket()
		{
			if (!_SocketIO.IsConnected)
			{
				await _SocketIO.ConnectAsync();
			}
		}
	}
}
