// Stand-in for MvvmCross 3's Cirrious.CrossCore: the IoC container with constructor injection, the
// creatable-type registration, tracing and exceptions. Written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore.Exceptions;
using Cirrious.CrossCore.IoC;

namespace Cirrious.CrossCore
{
	public static class Mvx
	{
		public static T Resolve<T>() where T : class
		{
			return (T)MvxSimpleIoCContainer.Instance.Resolve(typeof(T));
		}

		public static bool TryResolve<T>(out T service) where T : class
		{
			object result;
			var found = MvxSimpleIoCContainer.Instance.TryResolve(typeof(T), out result);
			service = (T)result;
			return found;
		}

		public static void RegisterSingleton<T>(T service) where T : class
		{
			MvxSimpleIoCContainer.Instance.RegisterSingleton(typeof(T), () => service);
		}

		public static void RegisterSingleton<T>(Func<T> constructor) where T : class
		{
			MvxSimpleIoCContainer.Instance.RegisterSingleton(typeof(T), constructor);
		}

		public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
		{
			MvxSimpleIoCContainer.Instance.RegisterSingleton(typeof(TInterface), () => IocConstruct(typeof(TType)));
		}

		public static object IocConstruct(Type type)
		{
			return MvxSimpleIoCContainer.Instance.IocConstruct(type);
		}
	}
}

namespace Cirrious.CrossCore.IoC
{
	public class MvxSimpleIoCContainer
	{
		private static MvxSimpleIoCContainer _Instance;
		private readonly Dictionary<Type, Func<object>> _Resolvers = new Dictionary<Type, Func<object>>();

		public static MvxSimpleIoCContainer Instance
		{
			get { return _Instance ?? Initialize(); }
		}

		/// <summary>
		/// Starts over with an empty container.
		/// </summary>
		public static MvxSimpleIoCContainer Initialize()
		{
			// Each call replaces the container, so every earlier registration is lost. MvvmCross's
			// Initialize instead returns the existing container when there is one.
			return _Instance = new MvxSimpleIoCContainer();
		}

		public void RegisterSingleton(Type type, Func<object> constructor)
		{
			var lazy = new Lazy<object>(constructor);
			lock (_Resolvers)
			{
				_Resolvers[type] = () => lazy.Value;
			}
		}

		public bool TryResolve(Type type, out object result)
		{
			Func<object> resolver;
			lock (_Resolvers)
			{
				_Resolvers.TryGetValue(type, out resolver);
			}
			result = resolver == null ? null : resolver();
			return resolver != null;
		}

		public object Resolve(Type type)
		{
			object result;
			if (!TryResolve(type, out result))
			{
				// This stub throws a plain MvxException. MvvmCross throws MvxIoCResolveException,
				// a subclass of it, so a catch for that subclass never fires here.
				throw new MvxException("Failed to resolve type {0}", type.FullName);
			}
			return result;
		}

		/// <summary>
		/// Uses the public constructor with the most parameters whose types all resolve.
		/// </summary>
		public object IocConstruct(Type type)
		{
			foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
			{
				var parameters = constructor.GetParameters();
				var values = new object[parameters.Length];
				bool resolved = true;
				for (int i = 0; i < parameters.Length && resolved; i++)
				{
					resolved = TryResolve(parameters[i].ParameterType, out values[i]);
				}
				if (resolved)
				{
					try
					{
						return constructor.Invoke(values);
					}
					catch (TargetInvocationException e)
					{
						throw new MvxException(e.InnerException, "Failed to construct {0}", type.Name);
					}
				}
			}
			throw new MvxException("No constructor of {0} has all its parameters registered", type.FullName);
		}
	}

	public class ServiceTypeAndImplementationTypePair
	{
		public ServiceTypeAndImplementationTypePair(IList<Type> serviceTypes, Type implementationType)
		{
			ServiceTypes = serviceTypes;
			ImplementationType = implementationType;
		}

		public IList<Type> ServiceTypes { get; private set; }
		public Type ImplementationType { get; private set; }
	}

	public static class MvxTypeExtensions
	{
		public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
		{
			return assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructors().Any());
		}

		public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string suffix)
		{
			return types.Where(t => t.Name.EndsWith(suffix, StringComparison.Ordinal));
		}

		public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
		{
			return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces(), t));
		}

		/// <summary>
		/// One instance, made on first resolve, serves every interface of its type.
		/// </summary>
		public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
		{
			foreach (var pair in pairs)
			{
				var implementationType = pair.ImplementationType;
				var lazy = new Lazy<object>(() => Mvx.IocConstruct(implementationType));
				foreach (var serviceType in pair.ServiceTypes)
				{
					MvxSimpleIoCContainer.Instance.RegisterSingleton(serviceType, () => lazy.Value);
				}
			}
		}
	}
}

namespace Cirrious.CrossCore.Exceptions
{
	public class MvxException : Exception
	{
		public MvxException(string messageFormat, params object[] args) : base(string.Format(messageFormat, args))
		{
		}

		public MvxException(Exception innerException, string messageFormat, params object[] args) : base(string.Format(messageFormat, args), innerException)
		{
		}
	}
}

namespace Cirrious.CrossCore.Core
{
	using System.Linq.Expressions;

	public static class MvxPropertyNameExtensionMethods
	{
		/// <summary>
		/// The name of the property that () => Property reads.
		/// </summary>
		public static string GetPropertyNameFromExpression<T>(this Expression<Func<T>> expression)
		{
			return ((MemberExpression)expression.Body).Member.Name;
		}
	}
}

namespace Cirrious.CrossCore.Platform
{
	public enum MvxTraceLevel
	{
		Diagnostic,
		Warning,
		Error
	}

	public interface IMvxTrace
	{
		void Trace(MvxTraceLevel level, string tag, Func<string> message);
		void Trace(MvxTraceLevel level, string tag, string message);
		void Trace(MvxTraceLevel level, string tag, string message, params object[] args);
	}
}

namespace Cirrious.CrossCore.Logging
{
	using Cirrious.CrossCore.Platform;

	/// <summary>
	/// Hands each trace to the registered IMvxTrace; with none registered, it is dropped.
	/// </summary>
	public static class MvxTrace
	{
		public static void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
		{
			IMvxTrace trace;
			if (Mvx.TryResolve(out trace))
			{
				trace.Trace(level, tag, message, args);
			}
		}
	}
}
