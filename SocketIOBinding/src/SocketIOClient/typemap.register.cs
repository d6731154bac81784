/*
 * Lets managed code call Java objects that implement the io/socket IOCallback and IOAcknowledge
 * interfaces, and lets Java call into managed implementations of them over JNI. Each invoker wraps
 * a Java handle, checks in its constructor that the handle is an instance of the interface, and
 * keeps a global reference to the object's runtime class for method lookups. Each outgoing method
 * resolves and caches its JNI method ID on first use, converts arguments to JNI values, calls the
 * Java method, and frees any local references it created. Each n_ method does the reverse: it
 * wraps incoming handles without taking ownership and forwards to the managed implementation, and
 * its Get...Handler method caches a delegate around it.
 */
using System;
using System.Text;
using Android.Runtime;

using JNIEnv = Android.Runtime.JNIEnv;

namespace SocketIOClient {
	/// <summary>
	/// DoNotGenerateAcw=true tells the build not to create a Java-side wrapper class for this type;
	/// it only wraps objects that already exist in Java.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("io/socket/IOCallback", DoNotGenerateAcw=true)]
	internal class IIOCallbackInvoker : global::Java.Lang.Object, global::SocketIOClient.IIOCallback {
		/// <summary>
		/// Looked up once per process when the type is first used; only Validate reads it, for the
		/// instance-of check.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("io/socket/IOCallback");
		/// <summary>
		/// Global reference to the wrapped object's concrete runtime class. It is set in the
		/// constructor, released in Dispose, and used for every GetMethodID lookup below.
		/// </summary>
		IntPtr class_ref;
	
		/// <summary>
		/// Hides the base GetObject so callers get the handle typed as the interface; ownership
		/// follows the transfer argument.
		/// </summary>
		public static new global::SocketIOClient.IIOCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::SocketIOClient.IIOCallback> (handle, transfer);
		}
	
		/// <summary>
		/// Runs inside the base() argument list, so a handle of the wrong Java type throws
		/// InvalidCastException, naming its actual class, before the base constructor takes the
		/// handle.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.", 
				                                               JNIEnv.GetClassNameFromInstance (handle), "io.socket.IOCallback"));
			return handle;
		}
	
		protected override void Dispose (bool disposing)
		{
			// Zeroing class_ref afterwards means a second Dispose skips the delete instead of
			// freeing the same global reference twice.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}
	
		/// <summary>
		/// Reports class_ref to the base type as this wrapper's threshold class; it is IntPtr.Zero
		/// after Dispose.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
	
		protected override global::System.Type ThresholdType {
			get { return typeof (IIOCallbackInvoker); }
		}
	
		public IIOCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only for the current JNI
			// frame, so it is promoted to a global reference and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
	
		/// <summary>
		/// One delegate shared by every instance; the method ID field below is per instance and
		/// stays IntPtr.Zero until the first On call.
		/// </summary>
		static Delegate cb_on_Ljava_lang_String_Lio_socket_IOAcknowledge_arrayLjava_lang_Object_;
		IntPtr id_on_Ljava_lang_String_Lio_socket_IOAcknowledge_arrayLjava_lang_Object_;
	
		/// <summary>
		/// Entry point when Java calls on(String, IOAcknowledge, Object[]) on a managed
		/// implementation. Every handle is wrapped with DoNotTransfer, so the JNI references stay
		/// owned by the caller. After the call, a non-null array has its elements written back into
		/// the Java array so the Java caller sees any changes.
		/// </summary>
		static void n_On_Ljava_lang_String_Lio_socket_IOAcknowledge_arrayLjava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::SocketIOClient.IIOCallback __this = global::Java.Lang.Object.GetObject<global::SocketIOClient.IIOCallback> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::SocketIOClient.IOAcknowledge p1 = global::Java.Lang.Object.GetObject<global::SocketIOClient.IOAcknowledge> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object[] p2 = (global::Java.Lang.Object[]) JNIEnv.GetArray (native_p2, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Lang.Object));
			__this.On (p0, p1, p2);
			if (p2 != null)
				JNIEnv.CopyArray (p2, native_p2);
		}
	
		static Delegate GetOn_Ljava_lang_String_Lio_socket_IOAcknowledge_arrayLjava_lang_Object_Handler ()
		{
			// The JNINativeWrapper delegate around n_On is built on the first request and reused
			// after that.
			if (cb_on_Ljava_lang_String_Lio_socket_IOAcknowledge_arrayLjava_lang_Object_ == null)
				cb_on_Ljava_lang_String_Lio_socket_IOAcknowledge_arrayLjava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_On_Ljava_lang_String_Lio_socket_IOAcknowledge_arrayLjava_lang_Object_);
			return cb_on_Ljava_lang_String_Lio_socket_IOAcknowledge_arrayLjava_lang_Object_;
		}
	
		/// <summary>
		/// Example: On("chat", ack, a, b) gives p2 two elements, so NewArray makes a Java Object[]
		/// of length 2. After the call its contents are copied back into p2, then its local
		/// reference is freed; both steps happen only when p2 is non-null.
		/// </summary>
		public void On (string p0, global::SocketIOClient.IOAcknowledge p1, params global::Java.Lang.Object[] p2)
		{
			if (id_on_Ljava_lang_String_Lio_socket_IOAcknowledge_arrayLjava_lang_Object_ == IntPtr.Zero)
				id_on_Ljava_lang_String_Lio_socket_IOAcknowledge_arrayLjava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "on", "(Ljava/lang/String;Lio/socket/IOAcknowledge;[Ljava/lang/Object;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p2 = JNIEnv.NewArray (p2);
			// p1 is passed by its existing handle, so it has no local reference of its own to
			// free.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_on_Ljava_lang_String_Lio_socket_IOAcknowledge_arrayLjava_lang_Object_, new JValue (native_p0), new JValue (p1), new JValue (native_p2));
			// The string's local reference is freed right after the call, since Java has already
			// received it.
			JNIEnv.DeleteLocalRef (native_p0);
			if (p2 != null) {
				JNIEnv.CopyArray (native_p2, p2);
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}
	
		static Delegate cb_onConnect;
		IntPtr id_onConnect;
	
		/// <summary>
		/// Java-to-managed path for onConnect; only the receiver handle arrives.
		/// </summary>
		static void n_OnConnect (IntPtr jnienv, IntPtr native__this)
		{
			global::SocketIOClient.IIOCallback __this = global::Java.Lang.Object.GetObject<global::SocketIOClient.IIOCallback> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnConnect ();
		}
	
		static Delegate GetOnConnectHandler ()
		{
			if (cb_onConnect == null)
				cb_onConnect = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnConnect);
			return cb_onConnect;
		}
	
		public void OnConnect ()
		{
			// "()V" means no arguments and a void return; the ID is looked up on class_ref once
			// per instance.
			if (id_onConnect == IntPtr.Zero)
				id_onConnect = JNIEnv.GetMethodID (class_ref, "onConnect", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onConnect);
		}
	
		static Delegate cb_onDisconnect;
		IntPtr id_onDisconnect;
	
		/// <summary>
		/// Java-to-managed path for onDisconnect, same shape as n_OnConnect.
		/// </summary>
		static void n_OnDisconnect (IntPtr jnienv, IntPtr native__this)
		{
			global::SocketIOClient.IIOCallback __this = global::Java.Lang.Object.GetObject<global::SocketIOClient.IIOCallback> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnDisconnect ();
		}
	
		static Delegate GetOnDisconnectHandler ()
		{
			if (cb_onDisconnect == null)
				cb_onDisconnect = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnDisconnect);
			return cb_onDisconnect;
		}
	
		public void OnDisconnect ()
		{
			if (id_onDisconnect == IntPtr.Zero)
				id_onDisconnect = JNIEnv.GetMethodID (class_ref, "onDisconnect", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onDisconnect);
		}
	
		static Delegate cb_onError_Lio_socket_SocketIOException_;
		IntPtr id_onError_Lio_socket_SocketIOException_;
	
		/// <summary>
		/// The exception handle is wrapped without taking ownership and handed to the managed
		/// OnError.
		/// </summary>
		static void n_OnError_Lio_socket_SocketIOException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::SocketIOClient.IIOCallback __this = global::Java.Lang.Object.GetObject<global::SocketIOClient.IIOCallback> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::SocketIOClient.SocketIOException p0 = global::Java.Lang.Object.GetObject<global::SocketIOClient.SocketIOException> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnError (p0);
		}
	
		static Delegate GetOnError_Lio_socket_SocketIOException_Handler ()
		{
			if (cb_onError_Lio_socket_SocketIOException_ == null)
				cb_onError_Lio_socket_SocketIOException_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnError_Lio_socket_SocketIOException_);
			return cb_onError_Lio_socket_SocketIOException_;
		}
	
		public void OnError (global::SocketIOClient.SocketIOException p0)
		{
			if (id_onError_Lio_socket_SocketIOException_ == IntPtr.Zero)
				id_onError_Lio_socket_SocketIOException_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lio/socket/SocketIOException;)V");
			// The exception is passed by its handle, so no reference needs freeing here.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onError_Lio_socket_SocketIOException_, new JValue (p0));
		}
	
		/// <summary>
		/// Each onMessage overload has its own cached delegate and method ID, because JNI resolves
		/// them by their full signature.
		/// </summary>
		static Delegate cb_onMessage_Ljava_lang_String_Lio_socket_IOAcknowledge_;
		IntPtr id_onMessage_Ljava_lang_String_Lio_socket_IOAcknowledge_;
	
		/// <summary>
		/// Converts the Java string to a managed string and wraps the acknowledgement before
		/// calling the String overload of OnMessage.
		/// </summary>
		static void n_OnMessage_Ljava_lang_String_Lio_socket_IOAcknowledge_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::SocketIOClient.IIOCallback __this = global::Java.Lang.Object.GetObject<global::SocketIOClient.IIOCallback> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::SocketIOClient.IOAcknowledge p1 = global::Java.Lang.Object.GetObject<global::SocketIOClient.IOAcknowledge> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnMessage (p0, p1);
		}
	
		static Delegate GetOnMessage_Ljava_lang_String_Lio_socket_IOAcknowledge_Handler ()
		{
			if (cb_onMessage_Ljava_lang_String_Lio_socket_IOAcknowledge_ == null)
				cb_onMessage_Ljava_lang_String_Lio_socket_IOAcknowledge_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnMessage_Ljava_lang_String_Lio_socket_IOAcknowledge_);
			return cb_onMessage_Ljava_lang_String_Lio_socket_IOAcknowledge_;
		}
	
		public void OnMessage (string p0, global::SocketIOClient.IOAcknowledge p1)
		{
			if (id_onMessage_Ljava_lang_String_Lio_socket_IOAcknowledge_ == IntPtr.Zero)
				id_onMessage_Ljava_lang_String_Lio_socket_IOAcknowledge_ = JNIEnv.GetMethodID (class_ref, "onMessage", "(Ljava/lang/String;Lio/socket/IOAcknowledge;)V");
			// The managed string becomes a new Java string whose local reference is deleted after
			// the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onMessage_Ljava_lang_String_Lio_socket_IOAcknowledge_, new JValue (native_p0), new JValue (p1));
			JNIEnv.DeleteLocalRef (native_p0);
		}
	
		static Delegate cb_onMessage_Lorg_json_JSONObject_Lio_socket_IOAcknowledge_;
		IntPtr id_onMessage_Lorg_json_JSONObject_Lio_socket_IOAcknowledge_;
	
		/// <summary>
		/// Java-to-managed path for the JSONObject overload; both handles are wrapped without
		/// taking ownership.
		/// </summary>
		static void n_OnMessage_Lorg_json_JSONObject_Lio_socket_IOAcknowledge_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::SocketIOClient.IIOCallback __this = global::Java.Lang.Object.GetObject<global::SocketIOClient.IIOCallback> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject p0 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::SocketIOClient.IOAcknowledge p1 = global::Java.Lang.Object.GetObject<global::SocketIOClient.IOAcknowledge> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnMessage (p0, p1);
		}
	
		static Delegate GetOnMessage_Lorg_json_JSONObject_Lio_socket_IOAcknowledge_Handler ()
		{
			if (cb_onMessage_Lorg_json_JSONObject_Lio_socket_IOAcknowledge_ == null)
				cb_onMessage_Lorg_json_JSONObject_Lio_socket_IOAcknowledge_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnMessage_Lorg_json_JSONObject_Lio_socket_IOAcknowledge_);
			return cb_onMessage_Lorg_json_JSONObject_Lio_socket_IOAcknowledge_;
		}
	
		/// <summary>
		/// Both arguments go by their existing handles, so unlike the String overload no local
		/// reference is created or freed.
		/// </summary>
		public void OnMessage (global::Org.Json.JSONObject p0, global::SocketIOClient.IOAcknowledge p1)
		{
			if (id_onMessage_Lorg_json_JSONObject_Lio_socket_IOAcknowledge_ == IntPtr.Zero)
				id_onMessage_Lorg_json_JSONObject_Lio_socket_IOAcknowledge_ = JNIEnv.GetMethodID (class_ref, "onMessage", "(Lorg/json/JSONObject;Lio/socket/IOAcknowledge;)V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onMessage_Lorg_json_JSONObject_Lio_socket_IOAcknowledge_, new JValue (p0), new JValue (p1));
		}
	
	
	}
	
	/// <summary>
	/// Wraps a Java io/socket/IOAcknowledge with the same validation, class-reference and disposal
	/// scheme as IIOCallbackInvoker, for its single ack method.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("io/socket/IOAcknowledge", DoNotGenerateAcw=true)]
	internal class IOAcknowledgeInvoker : global::Java.Lang.Object, global::SocketIOClient.IOAcknowledge {
		/// <summary>
		/// Read only by Validate below for the instance-of check.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("io/socket/IOAcknowledge");
		/// <summary>
		/// Global reference to the wrapped object's runtime class, used for the ack method ID
		/// lookup and freed in Dispose.
		/// </summary>
		IntPtr class_ref;
	
		public static new global::SocketIOClient.IOAcknowledge GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::SocketIOClient.IOAcknowledge> (handle, transfer);
		}
	
		static IntPtr Validate (IntPtr handle)
		{
			// Throws InvalidCastException naming the actual Java class before the base constructor
			// takes the handle.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.", 
				                                               JNIEnv.GetClassNameFromInstance (handle), "io.socket.IOAcknowledge"));
			return handle;
		}
	
		protected override void Dispose (bool disposing)
		{
			// Zeroing afterwards makes a second Dispose skip the delete.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}
	
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
	
		protected override global::System.Type ThresholdType {
			get { return typeof (IOAcknowledgeInvoker); }
		}
	
		public IOAcknowledgeInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is promoted to a global one and freed, so class_ref stays
			// valid after this JNI frame ends.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
	
		static Delegate cb_ack_arrayLjava_lang_Object_;
		IntPtr id_ack_arrayLjava_lang_Object_;
	
		/// <summary>
		/// Java-to-managed path for ack(Object[]); a non-null array's elements are copied back
		/// after the managed call so Java sees changes.
		/// </summary>
		static void n_Ack_arrayLjava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::SocketIOClient.IOAcknowledge __this = global::Java.Lang.Object.GetObject<global::SocketIOClient.IOAcknowledge> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object[] p0 = (global::Java.Lang.Object[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Lang.Object));
			__this.Ack (p0);
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}
	
		static Delegate GetAck_arrayLjava_lang_Object_Handler ()
		{
			if (cb_ack_arrayLjava_lang_Object_ == null)
				cb_ack_arrayLjava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Ack_arrayLjava_lang_Object_);
			return cb_ack_arrayLjava_lang_Object_;
		}
	
		/// <summary>
		/// Example: Ack() with no arguments gives an empty, non-null p0, so a Java array of length
		/// 0 is created, passed, copied back with no elements and then freed.
		/// </summary>
		public void Ack (params global::Java.Lang.Object[] p0)
		{
			if (id_ack_arrayLjava_lang_Object_ == IntPtr.Zero)
				id_ack_arrayLjava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "ack", "([Ljava/lang/Object;)V");
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_ack_arrayLjava_lang_Object_, new JValue (native_p0));
			if (p0 != null) {
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}
	
	}
}
