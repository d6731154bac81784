// Stand-in for the io.socket jar's io.socket.SocketIOException and its generated binding class.
using System;
using Android.Runtime;

namespace SocketIOClient
{
	[Register("io/socket/SocketIOException")]
	public class SocketIOException : global::Java.Lang.Exception
	{
		public SocketIOException(string message) : base(message)
		{
		}

		public SocketIOException(string message, System.Exception inner) : base(message, inner)
		{
		}
	}
}
