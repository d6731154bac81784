using System;
using Android.Runtime;

namespace SocketIOClient {

	/// <summary>
	/// io.socket.IOAcknowledge: answers a message that asked for an acknowledgement. A Java
	/// implementation reaches managed code wrapped in IOAcknowledgeInvoker.
	/// </summary>
	[Register ("io/socket/IOAcknowledge", "", "SocketIOClient.IOAcknowledgeInvoker")]
	public partial interface IOAcknowledge : IJavaObject {

		[Register ("ack", "([Ljava/lang/Object;)V", "GetAck_arrayLjava_lang_Object_Handler:SocketIOClient.IOAcknowledgeInvoker, ObbeNor.SocketIO.Binding")]
		void Ack (params global::Java.Lang.Object[] p0);
	}
}
