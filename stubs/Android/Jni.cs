// Stand-in for Xamarin.Android's Mono.Android (Android.Runtime, Java.Interop): the JNI surface, as plain members with no Java VM behind them. Written from its callers.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer,
		TransferLocalRef,
		TransferGlobalRef,
	}

	/// <summary>Names the Java type or member that a managed one binds.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name)
		{
			Name = name;
		}

		public RegisterAttribute(string name, string signature, string connector) : this(name)
		{
			Signature = signature;
			Connector = connector;
		}

		public string Name { get; }

		public string Signature { get; set; }

		public string Connector { get; set; }

		public bool DoNotGenerateAcw { get; set; }
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	/// <summary>A JNI call argument: a handle.</summary>
	public struct JValue
	{
		private readonly IntPtr _Handle;

		public JValue(IntPtr handle)
		{
			_Handle = handle;
		}

		public JValue(IJavaObject value)
		{
			_Handle = value == null ? IntPtr.Zero : value.Handle;
		}
	}

	/// <summary>JNI calls. There is no Java VM here: references are IntPtr.Zero, lookups find nothing, calls do nothing.</summary>
	public static class JNIEnv
	{
		public static IntPtr FindClass(string classname) => IntPtr.Zero;

		public static bool IsInstanceOf(IntPtr handle, IntPtr klass) => false;

		public static string GetClassNameFromInstance(IntPtr handle) => null;

		public static IntPtr GetObjectClass(IntPtr handle) => IntPtr.Zero;

		public static IntPtr NewGlobalRef(IntPtr handle) => IntPtr.Zero;

		public static void DeleteGlobalRef(IntPtr handle)
		{
		}

		public static void DeleteLocalRef(IntPtr handle)
		{
		}

		public static IntPtr GetMethodID(IntPtr klass, string name, string signature) => IntPtr.Zero;

		public static IntPtr NewString(string text) => IntPtr.Zero;

		public static string GetString(IntPtr handle, JniHandleOwnership transfer) => null;

		public static IntPtr NewArray<T>(T[] array) => IntPtr.Zero;

		public static Array GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType) => null;

		public static void CopyArray(Array source, IntPtr destination)
		{
		}

		public static void CopyArray(IntPtr source, Array destination)
		{
		}

		public static void CallVoidMethod(IntPtr handle, IntPtr methodId, params JValue[] args)
		{
		}
	}

	public static class JNINativeWrapper
	{
		/// <summary>The delegate Java would call; with no Java VM it is handed back as it is.</summary>
		public static Delegate CreateDelegate(Delegate dlg) => dlg;
	}

	public class RaiseThrowableEventArgs : EventArgs
	{
		public RaiseThrowableEventArgs(System.Exception exception)
		{
			Exception = exception;
		}

		public System.Exception Exception { get; }

		public bool Handled { get; set; }
	}

	public static class AndroidEnvironment
	{
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

		/// <summary>Hands an exception that escaped the UI thread to the handlers; true if a handler ran.</summary>
		public static bool RaiseUnhandledException(System.Exception e)
		{
			var handlers = UnhandledExceptionRaiser;
			if (handlers == null)
				return false;
			handlers(null, new RaiseThrowableEventArgs(e));
			return true;
		}
	}
}

namespace Java.Interop
{
	public static class TypeManager
	{
		private static readonly Dictionary<string, Converter<string, Type>> _Packages = new Dictionary<string, Converter<string, Type>>();

		/// <summary>Keeps, for each Java package path, the lookup that maps its Java class names to managed types.</summary>
		public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
		{
			if (packages.Length != lookups.Length)
				throw new ArgumentException("Each package needs one lookup.");
			lock (_Packages)
				for (int i = 0; i < packages.Length; i++)
					_Packages[packages[i]] = lookups[i];
		}

		/// <summary>The managed type name of a "java/path:Managed.Type" entry for javaType, or null.</summary>
		public static string LookupTypeMapping(string[] mappings, string javaType)
		{
			string prefix = javaType + ":";
			foreach (string mapping in mappings)
				if (mapping.StartsWith(prefix, StringComparison.Ordinal))
					return mapping.Substring(prefix.Length);
			return null;
		}
	}
}
