// Stand-in for Xamarin.Android's Mono.Android: Android.Runtime and Java.Interop, the JNI surface with no Java VM behind it. Written from its callers.
using System;
using System.Linq;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer, TransferLocalRef, TransferGlobalRef }

	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) => Name = name;
		/// <summary>
		/// The signature and connector are dropped.
		/// </summary>
		public RegisterAttribute(string name, string signature, string connector) : this(name) { }
		public string Name { get; }
		public bool DoNotGenerateAcw { get; set; }
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public struct JValue
	{
		private readonly IntPtr _Handle;
		public JValue(IntPtr handle) => _Handle = handle;
		public JValue(IJavaObject value) : this(value?.Handle ?? IntPtr.Zero) { }
	}

	public static class JNIEnv
	{
		/// <summary>
		/// Every member does nothing: handles come back zero, lookups give null or false, and
		/// copies and calls have no effect, where the real JNIEnv goes to the Java VM.
		/// </summary>
		public static IntPtr FindClass(string classname) => IntPtr.Zero;
		public static bool IsInstanceOf(IntPtr handle, IntPtr klass) => false;
		public static string GetClassNameFromInstance(IntPtr handle) => null;
		public static IntPtr GetObjectClass(IntPtr handle) => IntPtr.Zero;
		public static IntPtr NewGlobalRef(IntPtr handle) => IntPtr.Zero;
		public static void DeleteGlobalRef(IntPtr handle) { }
		public static void DeleteLocalRef(IntPtr handle) { }
		public static IntPtr GetMethodID(IntPtr klass, string name, string signature) => IntPtr.Zero;
		public static IntPtr NewString(string text) => IntPtr.Zero;
		public static string GetString(IntPtr handle, JniHandleOwnership transfer) => null;
		public static IntPtr NewArray<T>(T[] array) => IntPtr.Zero;
		public static Array GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType) => null;
		public static void CopyArray(Array source, IntPtr destination) { }
		public static void CopyArray(IntPtr source, Array destination) { }
		public static void CallVoidMethod(IntPtr handle, IntPtr methodId, params JValue[] args) { }
	}

	public static class JNINativeWrapper
	{
		/// <summary>
		/// Gives back the same delegate, unlike the real one, which wraps it so that exceptions
		/// reach AndroidEnvironment.
		/// </summary>
		public static Delegate CreateDelegate(Delegate dlg) => dlg;
	}

	public class RaiseThrowableEventArgs : EventArgs
	{
		public RaiseThrowableEventArgs(System.Exception exception) => Exception = exception;
		public System.Exception Exception { get; }
		public bool Handled { get; set; }
	}

	public static class AndroidEnvironment
	{
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

		// True if a handler ran.
		public static bool RaiseUnhandledException(System.Exception e)
		{
			var handlers = UnhandledExceptionRaiser;
			handlers?.Invoke(null, new RaiseThrowableEventArgs(e));
			return handlers != null;
		}

		internal static void ClearHandlers() => UnhandledExceptionRaiser = null;
	}
}

namespace Java.Interop
{
	public static class TypeManager
	{
		// With no Java VM, no Java type is ever looked up.
		public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups) { }

		// Entries are "java/path:Managed.Type".
		public static string LookupTypeMapping(string[] mappings, string javaType) =>
			mappings.FirstOrDefault(m => m.StartsWith(javaType + ":", StringComparison.Ordinal))?.Substring(javaType.Length + 1);
	}
}
