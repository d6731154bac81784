/*
 * Holds the server API and messenger hub and exposes an orders repository that is built with this
 * instance, which gives it access to both. Logout is passed straight to the server API's SignOut.
 */
using System.Threading.Tasks;
using ObbeNor.ShopApp.Core.Services;

namespace ObbeNor.ShopApp.Core.Services.Implementation
{
    public class Repository : IRepository
    {
        private IServerApi _ServerApi;
        private IMessengerHub _MessengerHub;
        private IOrdersRepository _OrdersRepository;

        public Repository(IServerApi serverAPI, IMessengerHub messengerHub)
        {
            _MessengerHub = messengerHub;
            _ServerApi = serverAPI;
            // This repository is handed over before the constructor finishes. Both fields are
            // assigned above, so if OrdersRepository reads ServerApi or MessengerHub while it is
            // being built, both are already set.
            _OrdersRepository = new OrdersRepository(this);
        }

        #region IRepository implementation

        public IOrdersRepository Orders
        {
            get
            {
                return _OrdersRepository;
            }
        }

        public Task Logout()
        {
            return _ServerApi.SignOut();
        }

        #endregion

        public IServerApi ServerApi
        {
            get
            {
                return _ServerApi;
            }
        }

        public IMessengerHub MessengerHub
        {
            get
            {
                return _MessengerHub;
            }
        }                
    }
}
