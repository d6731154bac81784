/*
 * Managed binding of the Java io.socket IOCallback interface, through which a connection reports
 * connecting, disconnecting, errors, named events, and string or JSON messages. Each Register
 * attribute gives the Java method name, its JNI signature and the invoker handler that routes a
 * Java call to the managed member. A signature that does not match the Java method exactly leaves
 * that call unbound. The two OnMessage overloads differ only in the Java type of their first
 * parameter.
 */
using System;
using Android.Runtime;

namespace SocketIOClient {

	/// <summary>
	/// io.socket.IOCallback: what a SocketIO connection reports. A Java implementation reaches managed
	/// code wrapped in IIOCallbackInvoker; each member's connector names the invoker's handler getter.
	/// </summary>
	[Register ("io/socket/IOCallback", "", "SocketIOClient.IIOCallbackInvoker")]
	public partial interface IIOCallback : IJavaObject {

		/// <summary>
		/// The params array carries the event's arguments as Java objects; SocketIO passes it whole
		/// to the handler registered for the event name.
		/// </summary>
		[Register ("on", "(Ljava/lang/String;Lio/socket/IOAcknowledge;[Ljava/lang/Object;)V", "GetOn_Ljava_lang_String_Lio_socket_IOAcknowledge_arrayLjava_lang_Object_Handler:SocketIOClient.IIOCallbackInvoker, ObbeNor.SocketIO.Binding")]
		void On (string p0, global::SocketIOClient.IOAcknowledge p1, params global::Java.Lang.Object[] p2);

		[Register ("onConnect", "()V", "GetOnConnectHandler:SocketIOClient.IIOCallbackInvoker, ObbeNor.SocketIO.Binding")]
		void OnConnect ();

		[Register ("onDisconnect", "()V", "GetOnDisconnectHandler:SocketIOClient.IIOCallbackInvoker, ObbeNor.SocketIO.Binding")]
		void OnDisconnect ();

		[Register ("onError", "(Lio/socket/SocketIOException;)V", "GetOnError_Lio_socket_SocketIOException_Handler:SocketIOClient.IIOCallbackInvoker, ObbeNor.SocketIO.Binding")]
		void OnError (global::SocketIOClient.SocketIOException p0);

		[Register ("onMessage", "(Ljava/lang/String;Lio/socket/IOAcknowledge;)V", "GetOnMessage_Ljava_lang_String_Lio_socket_IOAcknowledge_Handler:SocketIOClient.IIOCallbackInvoker, ObbeNor.SocketIO.Binding")]
		void OnMessage (string p0, global::SocketIOClient.IOAcknowledge p1);

		[Register ("onMessage", "(Lorg/json/JSONObject;Lio/socket/IOAcknowledge;)V", "GetOnMessage_Lorg_json_JSONObject_Lio_socket_IOAcknowledge_Handler:SocketIOClient.IIOCallbackInvoker, ObbeNor.SocketIO.Binding")]
		void OnMessage (global::Org.Json.JSONObject p0, global::SocketIOClient.IOAcknowledge p1);
	}
}
