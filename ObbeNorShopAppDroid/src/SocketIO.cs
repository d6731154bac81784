/*
 * Adapts the Java socket.io client to ISocketIO. ConnectAsync starts a connection with this object
 * as its callback and returns a task that the OnConnect or OnError callback settles. Incoming
 * events are dispatched by name to the handler registered with On. Disconnects and plain messages
 * are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObbeNor.ShopApp.Core.Services;
using SocketIOClient;

namespace ObbeNor.ShopApp.Droid
{
    /// <summary>
    /// ISocketIO over the io.socket binding: the binding calls back here, on its own threads.
    /// </summary>
    public class SocketIO : Java.Lang.Object, ISocketIO, IIOCallback
    {
        private SocketIOClient.SocketIO _Socket;
        /// <summary>
        /// Callbacks settle whichever source is current. TrySet turns a second callback, such as an
        /// error after a connect, into a no-op.
        /// </summary>
        private TaskCompletionSource<bool> _Connecting = new TaskCompletionSource<bool>();
        private Dictionary<string, Action<object>> _Handlers = new Dictionary<string, Action<object>>();

        public SocketIO(string url)
        {
            _Socket = new SocketIOClient.SocketIO(url);
        }

        public bool IsConnected
        {
            get { return _Socket.IsConnected; }
        }

        /// <summary>
        /// Completes on OnConnect and fails on OnError.
        /// </summary>
        public Task ConnectAsync()
        {
            // A fresh source for each call keeps a new connect from looking finished because of an
            // earlier one.
            _Connecting = new TaskCompletionSource<bool>();
            _Socket.Connect(this);
            return _Connecting.Task;
        }

        public void Emit(string name, IEnumerable args)
        {
            // Every argument must be a Java.Lang.Object; any other value makes Cast throw
            // InvalidCastException.
            _Socket.Emit(name, args.Cast<Java.Lang.Object>().ToArray());
        }

        /// <summary>
        /// One handler for each event name; a later one replaces it.
        /// </summary>
        public void On(string name, Action<object> handler)
        {
            lock (_Handlers)
            {
                _Handlers[name] = handler;
            }
        }

        public void On(string p0, IOAcknowledge p1, params Java.Lang.Object[] p2)
        {
            Action<object> handler;
            lock (_Handlers)
            {
                _Handlers.TryGetValue(p0, out handler);
            }
            // Events without a registered handler are dropped. The handler runs outside the lock,
            // receives the raw Java.Lang.Object array, and cannot use the acknowledgement.
            if (handler != null)
            {
                handler(p2);
            }
        }

        public void OnConnect()
        {
            _Connecting.TrySetResult(true);
        }

        public void OnDisconnect()
        {
        }

        public void OnError(SocketIOException p0)
        {
            _Connecting.TrySetException(p0);
        }

        public void OnMessage(string p0, IOAcknowledge p1)
        {
        }

        public void OnMessage(Org.Json.JSONObject p0, IOAcknowledge p1)
        {
        }
    }
}
