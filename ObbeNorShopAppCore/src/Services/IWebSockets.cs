/*
 * Single asynchronous operation that opens a web socket connection.
 */
using System.Threading.Tasks;

namespace ObbeNor.ShopApp.Core.Services
{
    public interface IWebSockets
    {
         Task OpenSocket();
    }
}
