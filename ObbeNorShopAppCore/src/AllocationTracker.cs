using System;
using System.Collections.Generic;
using System.Linq;

namespace ObbeNor.ShopApp.Core
{
	/// <summary>
	/// Keeps weak references to tracked objects, so tracking never keeps one alive.
	/// </summary>
	public static class AllocationTracker
	{
		private static readonly List<WeakReference> _References = new List<WeakReference>();

		public static void Track(object obj)
		{
			lock (_References)
			{
				_References.Add(new WeakReference(obj));
			}
		}

		/// <summary>
		/// Called from finalizers, when the object's own reference already reads as dead, so every
		/// dead reference goes too.
		/// </summary>
		public static void Untrack(object obj)
		{
			lock (_References)
			{
				_References.RemoveAll(r => !r.IsAlive || r.Target == obj);
			}
		}

		/// <summary>
		/// A snapshot, so a caller may track new objects while it walks the result.
		/// </summary>
		public static IList<T> GetTrackedObjectsAssignableTo<T>()
		{
			lock (_References)
			{
				return _References.Select(r => r.Target).OfType<T>().ToList();
			}
		}
	}
}
