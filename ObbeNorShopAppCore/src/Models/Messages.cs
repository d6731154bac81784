/*
 * Defines the messages passed between components. Every message records the object that sent it,
 * and the generic ones also carry a typed Content payload. Both are set once in the constructor
 * and are read-only afterwards. The subclasses add no state of their own and only fix the payload
 * type, so subscribers can pick messages by type and read Content without casting.
 */
using System;

using Cirrious.MvvmCross.ViewModels;

namespace ObbeNor.ShopApp.Core.Models
{
	public abstract class MessageBase
	{
		public MessageBase (object sender)
		{
			Sender = sender;
		}

		public object Sender { get; private set; }
	}

	public abstract class GenericMessageBase<T> : MessageBase
	{
		public GenericMessageBase (object sender, T content) : base (sender)
		{
			Content = content;
		}

		public T Content { get; private set; }
	}

	public class AlertActionCompleted : GenericMessageBase<bool>
	{
		public AlertActionCompleted (object sender, bool confirmed) : base (sender, confirmed)
		{

		}
	}

	public class HeartbeatMessage : MessageBase
	{
		public HeartbeatMessage (object sender) : base (sender)
		{
		}
	}

	public class AppInForegroundMessage : GenericMessageBase<bool>
	{
		public AppInForegroundMessage (object sender, bool foreground) : base (sender, foreground)
		{
		}
	}

	public class ReportableExceptionMessage : GenericMessageBase<ReportableException>
	{
		/// <summary>
		/// FromAggregate returns the first ReportableException among the flattened inner
		/// exceptions, so Content is null when the aggregate holds none.
		/// </summary>
		public ReportableExceptionMessage (object sender, AggregateException exception) : this (sender, ReportableException.FromAggregate (exception))
		{
		}

		public ReportableExceptionMessage (object sender, ReportableException exception) : base (sender, exception)
		{
		}

		/// <summary>
		/// Builds a fresh exception with no inner exception and no report text.
		/// </summary>
		public ReportableExceptionMessage (object sender, ReportableException.Title title, ReportableException.Detail detail) : this (sender, new ReportableException (title, detail))
		{
		}
	}

	public class ViewModelDisplayedMessage : GenericMessageBase<IMvxViewModel>
	{
		public ViewModelDisplayedMessage (object sender, IMvxViewModel viewModel) : base (sender, viewModel)
		{
		}
	}

	public class OrdersUpdatedMessage : MessageBase
	{
		public OrdersUpdatedMessage (object sender) : base (sender)
		{
		}
	}

	public class OrderAddedMessage : GenericMessageBase<Order>
	{
		public OrderAddedMessage (object sender, Order order) : base (sender, order)
		{
		}
	}

	public class OrderRemovedMessage : GenericMessageBase<Order>
	{
		public OrderRemovedMessage (object sender, Order order) : base (sender, order)
		{
		}
	}

	/// <summary>
	/// Carries only the order's Id, and OrderViewModel compares that Id with its own order to
	/// decide whether to refresh.
	/// </summary>
	public class OrderModifiedMessage : GenericMessageBase<Guid>
	{
		public OrderModifiedMessage (object sender, Guid id) : base (sender, id)
		{
		}
	}
}
