/*
 * Backs the login screen. It binds the login and password fields and runs the server login when
 * the command fires. It moves to the home screen after a successful login, or straight away when a
 * user profile token is already stored.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Cirrious.MvvmCross.ViewModels;

using ObbeNor.ShopApp.Core.Services;

namespace ObbeNor.ShopApp.Core.ViewModels
{
	public partial class LoginViewModel : ViewModelBase
	{
		IServerApi _ServerAPI;

		ICurrentValues _CurrentValues;

		string _Login;

		string _Password;

		MvxCommand _DoLoginCommand;

		MvxCommand<Boolean> _UseProductionServiceCommand;

		public LoginViewModel (IServerApi serverAPI, ICurrentValues currentValues)
		{
			_CurrentValues = currentValues;

			_ServerAPI = serverAPI;

			if (_CurrentValues.IsLoggedIn) {
				ShowViewModel<HomeViewModel> ();
			}
		}

		public String Login {
			get {
				return _Login;
			}

			set {
				_Login = value;
				RaisePropertyChanged (() => Login);
			}
		}

		public String Password {
			get {
				return _Password;
			}

			set {
				_Password = value;
				RaisePropertyChanged (() => Password);
			}
		}

		public ICommand DoLoginCommand {
			get {
				// The command is created once and reused. Its handler starts LoginAsync without
				// the caller waiting, so errors are handled inside LoginAsync.
				return _DoLoginCommand ?? (_DoLoginCommand = new MvxCommand (async () => await LoginAsync ()));
			}
		}

		public ICommand UseProductionServiceCommand {
			get {
				if (_UseProductionServiceCommand == null) {
					// The bound boolean is passed straight to the server API's
					// UsingProductionService flag.
					_UseProductionServiceCommand = new MvxCommand<Boolean> (production => _ServerAPI.UsingProductionService = production);
				}
				return _UseProductionServiceCommand;
			}
		}

		async Task LoginAsync ()
		{
			try {
				// IsBusy is reset in the finally block, so the busy state clears after both
				// success and failure.
				IsBusy = true;
				await _ServerAPI.LoginAsync (Login, Password);
				ShowViewModel<HomeViewModel> ();
			} catch (Exception e) {
				// Any exception, whether from the network or the server, is passed to ReportError,
				// and no navigation happens.
				ReportError (e);
			} finally {
				IsBusy = false;
			}
		}


	}
}
