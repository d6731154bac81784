/*
 * Maps Java class names in the io/socket package to managed types: RegisterPackages gives
 * TypeManager the package prefix and a lookup callback, and that callback builds a table of
 * "java:managed" name pairs, resolves a name through TypeManager.LookupTypeMapping, then loads the
 * type with Type.GetType.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	class __TypeRegistrations {
		static string[] package_io_socket_mappings;

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
				new[]{"io/socket"},
				new Converter<string, Type>[]{lookup_io_socket_package}
			);
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			string assemblyQualifiedName = Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			// A Java name with no entry in the table yields null instead of an exception.
			if (assemblyQualifiedName == null) {
				return null;
			}
			return Type.GetType (assemblyQualifiedName);
		}

		static Type lookup_io_socket_package (string klass)
		{
			// The table is built on the first lookup and reused on later calls.
			if (package_io_socket_mappings == null) {
				package_io_socket_mappings = new string[]{
					"io/socket/AbstractTestSocketIO:SocketIOClient.AbstractTestSocketIO",
					"io/socket/AllTests:SocketIOClient.AllTests",
					"io/socket/SocketIO:SocketIOClient.SocketIO",
					"io/socket/SocketIOException:SocketIOClient.SocketIOException",
					"io/socket/WebsocketTestSocketIO:SocketIOClient.WebsocketTestSocketIO",
					"io/socket/XHRTestSocketIO:SocketIOClient.XHRTestSocketIO",
				};
			}
			return Lookup (package_io_socket_mappings, klass);
		}
	}
}
