/*
 * Event socket: connect, check IsConnected, emit named events with arguments, and register
 * handlers by name.
 */
using System;
using System.Collections;
using System.Threading.Tasks;

namespace ObbeNor.ShopApp.Core.Services
{
    public interface ISocketIO
    {
        bool IsConnected { get; }
        Task ConnectAsync();
        
        void Emit(string name, IEnumerable args);
        
        void On(string name, Action<object> handler);
    }
}
