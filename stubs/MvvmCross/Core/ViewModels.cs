// Stand-in for MvvmCross 3's Cirrious.MvvmCross.ViewModels: bindable objects, commands, view models,
// navigation requests, the view model loader and the application start. Written from its callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Exceptions;
using Cirrious.CrossCore.IoC;
using Cirrious.CrossCore.Logging;
using Cirrious.CrossCore.Platform;

namespace Cirrious.MvvmCross.ViewModels
{
	public class MvxNotifyPropertyChanged : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
		{
			RaisePropertyChanged(property.GetPropertyNameFromExpression());
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
			{
				// The handler runs on whichever thread raised the change. MvvmCross 3 marshals the
				// change notification to the UI thread by default.
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// An empty property name tells listeners that every property may have changed.
		/// </summary>
		protected void RaiseAllPropertiesChanged()
		{
			RaisePropertyChanged(string.Empty);
		}
	}

	public interface IMvxViewModel : INotifyPropertyChanged
	{
		void Start();
	}

	public class MvxViewModelRequest
	{
		public MvxViewModelRequest(Type viewModelType, IDictionary<string, string> parameterValues)
		{
			ViewModelType = viewModelType;
			ParameterValues = parameterValues ?? new Dictionary<string, string>();
		}

		public Type ViewModelType { get; private set; }
		public IDictionary<string, string> ParameterValues { get; private set; }

		/// <summary>
		/// Each public property of the object becomes a value as text; nulls are left out.
		/// </summary>
		public static MvxViewModelRequest For<TViewModel>(object parameterValuesObject)
		{
			var values = new Dictionary<string, string>();
			if (parameterValuesObject != null)
			{
				foreach (var property in parameterValuesObject.GetType().GetProperties())
				{
					var value = property.GetValue(parameterValuesObject);
					if (value != null)
					{
						values[property.Name] = Convert.ToString(value, CultureInfo.InvariantCulture);
					}
				}
			}
			return new MvxViewModelRequest(typeof(TViewModel), values);
		}
	}

	/// <summary>
	/// Shows the view of a requested view model; the platform registers it.
	/// </summary>
	public interface IMvxViewDispatcher
	{
		bool ShowViewModel(MvxViewModelRequest request);
	}

	public class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
	{
		public virtual void Start()
		{
		}

		protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null) where TViewModel : IMvxViewModel
		{
			return Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(MvxViewModelRequest.For<TViewModel>(parameterValuesObject));
		}
	}

	public interface IMvxViewModelLoader
	{
		IMvxViewModel LoadViewModel(MvxViewModelRequest request);
	}

	/// <summary>
	/// Constructs the view model through the IoC, calls its Init with the request's values, matched
	/// to the parameter names whatever their case and converted from text, then Start.
	/// </summary>
	public class MvxViewModelLoader : IMvxViewModelLoader
	{
		public IMvxViewModel LoadViewModel(MvxViewModelRequest request)
		{
			var viewModel = (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);
			var values = new Dictionary<string, string>(request.ParameterValues, StringComparer.OrdinalIgnoreCase);
			try
			{
				foreach (var init in request.ViewModelType.GetMethods().Where(m => m.Name == "Init"))
				{
					init.Invoke(viewModel, init.GetParameters().Select(p => FromText(values, p)).ToArray());
				}
			}
			catch (TargetInvocationException e)
			{
				MvxTrace.Trace(MvxTraceLevel.Error, "MvxViewModelLoader", "Init of {0} failed: {1}", request.ViewModelType.Name, e.InnerException);
				throw new MvxException(e.InnerException, "Problem running Init of {0}", request.ViewModelType.Name);
			}
			viewModel.Start();
			return viewModel;
		}

		private static object FromText(IDictionary<string, string> values, ParameterInfo parameter)
		{
			var type = Nullable.GetUnderlyingType(parameter.ParameterType) ?? parameter.ParameterType;
			string text;
			if (!values.TryGetValue(parameter.Name, out text))
			{
				return parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
			}
			if (type == typeof(string))
			{
				return text;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, text, true);
			}
			if (type == typeof(Guid))
			{
				return Guid.Parse(text);
			}
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}

	public interface IMvxApplication
	{
		void Initialize();
	}

	public interface IMvxAppStart
	{
		void Start(object hint = null);
	}

	public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
	{
		public void Start(object hint = null)
		{
			Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(TViewModel), null));
		}
	}

	public class MvxApplication : IMvxApplication
	{
		public virtual void Initialize()
		{
		}

		protected IEnumerable<Type> CreatableTypes()
		{
			return GetType().GetTypeInfo().Assembly.CreatableTypes();
		}

		protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
		{
			Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
		}
	}

	public class MvxCommand : ICommand
	{
		private readonly Action _Execute;
		private readonly Func<bool> _CanExecute;

		public MvxCommand(Action execute, Func<bool> canExecute = null)
		{
			_Execute = execute;
			_CanExecute = canExecute;
		}

		/// <summary>
		/// Nothing in this stub ever raises CanExecuteChanged. MvvmCross's MvxCommand raises it
		/// through RaiseCanExecuteChanged.
		/// </summary>
		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return _CanExecute == null || _CanExecute();
		}

		public void Execute(object parameter)
		{
			if (CanExecute(parameter))
			{
				_Execute();
			}
		}
	}

	public class MvxCommand<T> : ICommand
	{
		private readonly Action<T> _Execute;
		private readonly Func<T, bool> _CanExecute;

		public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
		{
			_Execute = execute;
			_CanExecute = canExecute;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return _CanExecute == null || _CanExecute((T)parameter);
		}

		public void Execute(object parameter)
		{
			if (CanExecute(parameter))
			{
				_Execute((T)parameter);
			}
		}
	}
}
