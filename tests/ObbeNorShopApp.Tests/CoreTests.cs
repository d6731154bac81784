/*
 * Unit tests for the shop app's shared core, run through CoreHarness. The harness starts the app,
 * records each view-model request and exposes a platform whose Settings dictionary and Logged
 * lines the tests inspect. Each test builds a fresh harness, sometimes seeded with saved settings,
 * and only then resolves services such as IRepository, ICurrentValues and IMessengerHub from Mvx.
 * Helpers log in, wait for Home to load its twenty orders and flatten Home's three status lists.
 * The later tests probe the messenger, repository change messages, settings persistence,
 * translation keys and the ViewModelBase helpers through a small subclass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using ObbeNor.ShopApp.Core;
using ObbeNor.ShopApp.Core.Models;
using ObbeNor.ShopApp.Core.Resources;
using ObbeNor.ShopApp.Core.Services;
using ObbeNor.ShopApp.Core.Services.Implementation;
using ObbeNor.ShopApp.Core.ViewModels;
using ObbeNor.ShopApp.Core.ViewModels.Cells;
using Xunit;

namespace ObbeNorShopApp.Tests
{
	public class CoreTests
	{
		/// <summary>
		/// Starting settings that make the harness look logged in; the keys are the ones the login
		/// and settings tests expect the app itself to write.
		/// </summary>
		static Dictionary<string, string> LoggedIn()
		{
			return new Dictionary<string, string> { { "UserProfileToken", "dummyToken" }, { "UserId", "dummyUserId" } };
		}

		/// <summary>
		/// Home can be shown before its orders arrive, as the empty unloaded Home shows, so this
		/// polls until the three lists together hold the 20 cells the tests expect.
		/// </summary>
		static async Task<HomeViewModel> LoadedHome(CoreHarness h)
		{
			h.StartApp();
			var home = await h.WaitFor<HomeViewModel>();
			await CoreHarness.Until(() => home.NewOrderViewModels.Count + home.ShopConfirmedOrderViewModels.Count + home.FullyConfirmedOrderViewModels.Count == 20);
			return home;
		}

		/// <summary>
		/// Fires the login command without waiting; callers await whatever the outcome should show.
		/// Per the tests, "123" leads to Home and "1" leads to the error alert.
		/// </summary>
		static LoginViewModel LogIn(CoreHarness h, string password)
		{
			h.StartApp();
			var login = h.Last<LoginViewModel>();
			login.Login = "12";
			login.Password = password;
			login.DoLoginCommand.Execute(null);
			return login;
		}

		/// <summary>
		/// Builds a new list in the order Planned, ShopConfirmed, FullyConfirmed; being a copy, it
		/// does not follow later changes to Home's lists.
		/// </summary>
		static IList<OrderViewModel> AllCells(HomeViewModel home)
		{
			return home.NewOrderViewModels.Concat(home.ShopConfirmedOrderViewModels).Concat(home.FullyConfirmedOrderViewModels).ToList();
		}

		[Fact]
		public async Task LoginWithTheRightPasswordStoresTheTokenAndShowsHome()
		{
			var h = new CoreHarness();
			var login = LogIn(h, "123");

			Assert.NotNull(await h.WaitFor<HomeViewModel>());
			// The saved token is the one the harness server returns, not anything typed on the
			// login screen.
			Assert.Equal("dummyToken", h.Platform.Settings["UserProfileToken"]);
			// IsBusy must be cleared once the login command has finished.
			Assert.False(login.IsBusy);
		}

		[Fact]
		public async Task AWrongPasswordShowsTheLocalizedErrorAlert()
		{
			var h = new CoreHarness();
			LogIn(h, "1");

			var alert = await h.WaitFor<AlertViewModel>();
			// Both texts are looked up through the same translation keys the app builds, so the
			// test holds whatever the current translation says.
			Assert.Equal(Translator.GetText("Exception.Title.Error"), alert.Title);
			Assert.Equal(Translator.GetText("Exception.Detail.ServerConnectionError"), alert.Message);
			Assert.Equal(UserMessageType.Error, alert.MessageType);
			Assert.Equal("OK", alert.ConfirmTitle);
			// A failed login must neither navigate to Home nor leave a token in the settings.
			Assert.Null(h.Last<HomeViewModel>());
			Assert.False(h.Platform.Settings.ContainsKey("UserProfileToken"));
		}

		[Fact]
		public void TheProductionSwitchSetsTheServerApi()
		{
			var h = new CoreHarness();
			h.StartApp();
			// The command's bool argument is passed on to the resolved IServerApi; both directions
			// are checked.
			h.Last<LoginViewModel>().UseProductionServiceCommand.Execute(true);
			Assert.True(Mvx.Resolve<IServerApi>().UsingProductionService);
			h.Last<LoginViewModel>().UseProductionServiceCommand.Execute(false);
			Assert.False(Mvx.Resolve<IServerApi>().UsingProductionService);
		}

		[Fact]
		public async Task HomeShowsTheOrdersGroupedByStatus()
		{
			var h = new CoreHarness(LoggedIn());
			// Built by hand rather than shown, so that it proves a Home that has not loaded has no
			// cells.
			var unloaded = new HomeViewModel(Mvx.Resolve<IRepository>(), Mvx.Resolve<ICurrentValues>());
			Assert.Empty(AllCells(unloaded));
			var home = await LoadedHome(h);

			// One name per status list, in display order.
			Assert.Equal(new[] { "Новые", "Ожидание", "На отгрузку" }, home.OrderGroupsNames);
			Assert.All(home.NewOrderViewModels, vm => Assert.Equal(OrderStatus.Planned, vm.Order.Status));
			Assert.All(home.ShopConfirmedOrderViewModels, vm => Assert.Equal(OrderStatus.ShopConfirmed, vm.Order.Status));
			Assert.All(home.FullyConfirmedOrderViewModels, vm => Assert.Equal(OrderStatus.FullyConfirmed, vm.Order.Status));
			// Each cell shows at most its first three products, flags whether more exist and
			// formats its time to end in minutes.
			Assert.All(AllCells(home), vm => {
				Assert.Equal(vm.Order.Products.Take(3), vm.VisibleProducts.Select(p => p.Product));
				Assert.Equal(vm.Order.Products.Count > 3, vm.HasExtraProducts);
				Assert.EndsWith("m", vm.TimeToEnd);
				Assert.All(vm.VisibleProducts, p => Assert.True(p.FullyAvailable));
			});
			Assert.False(home.IsBusy);
		}

		[Fact]
		public async Task HomeWithoutALocationShowsTheLocationAlert()
		{
			// Starting logged in goes to Home, which raises the location error alert, yet the
			// socket is still connected.
			var h = new CoreHarness(LoggedIn());
			h.StartApp();
			var alert = await h.WaitFor<AlertViewModel>();
			Assert.Equal("Не удалось определить ваше местоположение", alert.Title);
			Assert.Equal(UserMessageType.Error, alert.MessageType);
			Assert.True(h.Socket.IsConnected);
		}

		[Fact]
		public async Task TappingACellShowsTheFullOrder()
		{
			var h = new CoreHarness(LoggedIn());
			var home = await LoadedHome(h);
			// Index 5 of the flattened cells; with 20 orders split by status, it may sit in any of
			// the three groups.
			var cell = AllCells(home)[5];
			home.OpenOrderCommand.Execute(cell);

			var full = h.Last<FullOrderViewModel>();
			Assert.Same(cell.Order, full.Order);
			// Opening a cell also stores that same order instance as the current selection.
			Assert.Same(cell.Order, Mvx.Resolve<ICurrentValues>().SelectedOrder);
			Assert.Equal(cell.TimeToEnd, full.TimeToEnd);
		}

		[Fact]
		public async Task ExitSignsOutAndLoginThenStays()
		{
			var h = new CoreHarness(LoggedIn());
			h.StartApp();
			var home = await h.WaitFor<HomeViewModel>();
			home.ExitCommand.Execute(null);

			// Two Login requests are expected: one from StartApp, which went on to Home because a
			// token was saved, and one from Exit. The last request still being Login shows the
			// second one stayed now that the token is gone.
			await CoreHarness.Until(() => h.Requests.Count(r => r.ViewModelType == typeof(LoginViewModel)) == 2);
			Assert.False(h.Platform.Settings.ContainsKey("UserProfileToken"));
			Assert.False(Mvx.Resolve<ICurrentValues>().IsLoggedIn);
			Assert.Equal(typeof(LoginViewModel), h.Requests.Last().ViewModelType);
		}

		[Fact]
		public async Task AFailedRefreshGoesToLoginWithTheException()
		{
			var h = new CoreHarness();
			// Registered after the harness is built, so Home resolves this API; only
			// GetOrdersAsync differs from the dummy server.
			Mvx.RegisterSingleton<IServerApi>(new FailingServerApi(Mvx.Resolve<ICurrentValues>()));
			// Home is shown directly and skips login, so its first refresh runs against the
			// failing API.
			h.ShowViewModel(new MvxViewModelRequest(typeof(HomeViewModel), null));
			var home = h.Last<HomeViewModel>();

			// The fault arrives asynchronously, so the test polls until Home has stored it before
			// checking the navigation back to Login.
			await CoreHarness.Until(() => Mvx.Resolve<ICurrentValues>().CurrentException != null);
			Assert.IsType<InvalidOperationException>(Mvx.Resolve<ICurrentValues>().CurrentException);
			Assert.Equal(typeof(LoginViewModel), h.Requests.Last().ViewModelType);
			Assert.False(home.IsBusy);
		}

		[Fact]
		public void AlertActionsPublishTheirOutcomeAndConfirmFallsBackToOk()
		{
			var h = new CoreHarness();
			var outcomes = new List<AlertActionCompleted>();
			Mvx.Resolve<IMessengerHub>().Subscribe<AlertActionCompleted>(outcomes.Add);
			// The keys differ in case, so the alert must read its parameters without regard to
			// case; no confirm or cancel title is given.
			h.ShowViewModel(new MvxViewModelRequest(typeof(AlertViewModel), new Dictionary<string, string> { { "title", "T" }, { "MESSAGE", "M" }, { "messageType", "Info" } }));
			var alert = h.Last<AlertViewModel>();

			alert.AlertActionConfirmed.Execute(null);
			alert.AlertActionCancelled.Execute(null);

			// Confirm publishes true and cancel publishes false, in the order they were executed.
			Assert.Equal(new[] { true, false }, outcomes.Select(o => o.Content));
			Assert.All(outcomes, o => Assert.Same(alert, o.Sender));
			// With no titles supplied, ConfirmTitle falls back to OK while CancelTitle stays null.
			Assert.Equal(new object[] { "T", "M", UserMessageType.Info, "OK", null }, new object[] { alert.Title, alert.Message, alert.MessageType, alert.ConfirmTitle, alert.CancelTitle });
		}

		[Fact]
		public void AnAlertWithoutATitleFailsToLoad()
		{
			var h = new CoreHarness();
			// The missing title's ArgumentNullException surfaces wrapped, so any outer exception
			// is accepted and only the inner one is checked.
			var e = Assert.ThrowsAny<Exception>(() => h.ShowViewModel(new MvxViewModelRequest(typeof(AlertViewModel), new Dictionary<string, string> { { "Message", "M" } })));
			Assert.IsType<ArgumentNullException>(e.InnerException);
		}

		[Fact]
		public void TheMessengerDeliversFiltersUnsubscribesAndIntercepts()
		{
			var h = new CoreHarness();
			var hub = Mvx.Resolve<IMessengerHub>();
			var all = new List<bool>();
			var confirmed = new List<bool>();
			var intercepted = new List<Type>();
			// The first subscription takes every message, the second passes only messages whose
			// Content is true, and the interceptor records every publish whatever the
			// subscriptions.
			var token = hub.Subscribe<AppInForegroundMessage>(m => all.Add(m.Content));
			hub.Subscribe<AppInForegroundMessage>(m => confirmed.Add(m.Content), m => m.Content);
			hub.InterceptAll((type, message) => intercepted.Add(type));

			hub.Publish(new AppInForegroundMessage(this, false));
			// Publishing on the hub also changes App.AppInForeground, so App listens to this
			// message itself.
			Assert.False(h.App.AppInForeground);
			// After unsubscribing, the first handler misses the later true message, which is why
			// each list ends up with a single entry.
			hub.Unsubscribe(token);
			hub.Publish(new AppInForegroundMessage(this, true));
			hub.Publish(new HeartbeatMessage(this));

			Assert.Equal(new[] { false }, all);
			Assert.Equal(new[] { true }, confirmed);
			Assert.Equal(new[] { typeof(AppInForegroundMessage), typeof(AppInForegroundMessage), typeof(HeartbeatMessage) }, intercepted);
			Assert.True(h.App.AppInForeground);
		}

		[Fact]
		public void AFailingSubscriberIsLoggedAndTheOthersStillRun()
		{
			var h = new CoreHarness();
			var hub = Mvx.Resolve<IMessengerHub>();
			var reached = false;
			// The throwing subscriber is registered first. The second one still running, and
			// Publish not throwing, show that one handler's fault is logged and does not stop
			// delivery.
			hub.Subscribe<HeartbeatMessage>(m => { throw new InvalidOperationException("subscriber"); });
			hub.Subscribe<HeartbeatMessage>(m => reached = true);
			hub.Publish(new HeartbeatMessage(this));
			Assert.True(reached);
			Assert.Contains(h.Platform.Logged, l => l.Contains("subscriber"));
		}

		[Fact]
		public async Task TheRepositoryChangesReachHomeAndOnlyTheirOwnCell()
		{
			var h = new CoreHarness(LoggedIn());
			var home = await LoadedHome(h);
			var orders = Mvx.Resolve<IRepository>().Orders;
			var published = new List<Type>();
			Mvx.Resolve<IMessengerHub>().InterceptAll((type, message) => published.Add(type));
			var cells = AllCells(home);
			// Target is the first cell not already FullyConfirmed, so the modify below really
			// changes its group; the other cell is watched to prove the change stays local.
			var target = home.NewOrderViewModels.Concat(home.ShopConfirmedOrderViewModels).First();
			var other = cells.First(c => c != target);
			var targetChanges = 0;
			var otherChanges = 0;
			target.PropertyChanged += (s, e) => targetChanges++;
			other.PropertyChanged += (s, e) => otherChanges++;

			// The cell moves to the FullyConfirmed list and raises exactly one PropertyChanged,
			// while no other cell raises any.
			await orders.ModifyAsync(target.Order.Id, o => o.Status = OrderStatus.FullyConfirmed);
			Assert.Contains(home.FullyConfirmedOrderViewModels, c => c.Order == target.Order);
			Assert.Equal(1, targetChanges);
			Assert.Equal(0, otherChanges);

			var added = new Order { Id = Guid.NewGuid(), Status = OrderStatus.Planned };
			await orders.AddAsync(added);
			Assert.Contains(home.NewOrderViewModels, c => c.Order == added);
			// AddOrModify with an existing id modifies the order, and with a new id adds one; with
			// the earlier add, 20 orders become 22.
			await orders.AddOrModifyAsync(new Order { Id = added.Id, Status = OrderStatus.ShopConfirmed });
			await orders.AddOrModifyAsync(new Order { Id = Guid.NewGuid() });
			Assert.Equal(22, (await orders.GetAll()).Count);
			Assert.Equal(OrderStatus.ShopConfirmed, (await orders.GetAll()).Single(o => o.Id == added.Id).Status);

			await orders.RemoveAsync(target.Order.Id);
			Assert.DoesNotContain(AllCells(home), c => c.Order == target.Order);
			// Delivering matches none of Home's three lists, so the check reads the repository
			// instead.
			await orders.SetOrderStatusAsync(added.Id, OrderStatus.Delivering);
			Assert.Equal(OrderStatus.Delivering, (await orders.GetAll()).Single(o => o.Id == added.Id).Status);

			// Sequence: modify, add, AddOrModify on an existing id (modified), AddOrModify on a
			// new id (added), remove, then SetOrderStatus (modified).
			Assert.Equal(new[] { typeof(OrderModifiedMessage), typeof(OrderAddedMessage), typeof(OrderModifiedMessage), typeof(OrderAddedMessage), typeof(OrderRemovedMessage), typeof(OrderModifiedMessage) }, published);
		}

		[Fact]
		public async Task HomeReloadsOnOrdersUpdated()
		{
			var h = new CoreHarness(LoggedIn());
			var home = await LoadedHome(h);
			var before = AllCells(home).Select(c => c.Order.Id).ToList();
			Mvx.Resolve<IMessengerHub>().Publish(new OrdersUpdatedMessage(this));
			// The wait ends when no id from before remains, so this relies on each fetch returning
			// 20 orders with new ids.
			await CoreHarness.Until(() => !AllCells(home).Select(c => c.Order.Id).Intersect(before).Any());
			Assert.Equal(20, AllCells(home).Count);
			Assert.Empty(AllCells(home).Select(c => c.Order.Id).Intersect(before));
		}

		[Fact]
		public void SettingsAreSavedThroughThePlatformAndReloaded()
		{
			var h = new CoreHarness();
			var values = Mvx.Resolve<ICurrentValues>();
			values.SaveSettings(new UserSettings { UserProfileToken = "token" });
			// Only the non-null property is stored; the null UserId leaves no key at all.
			Assert.Equal(new Dictionary<string, string> { { "UserProfileToken", "token" } }, h.Platform.Settings);

			// A new CurrentValues over the same platform loads what was saved; a token alone makes
			// IsLoggedIn true.
			var reloaded = new CurrentValues(h.Platform, Mvx.Resolve<IMessengerHub>());
			Assert.Equal("token", reloaded.Settings.UserProfileToken);
			Assert.Null(reloaded.Settings.UserId);
			Assert.True(reloaded.IsLoggedIn);

			reloaded.Settings.UserId = "id";
			reloaded.SaveSettings(null);
			// The test expects a later write to the platform's dictionary to show through
			// reloaded.Settings.
			h.Platform.Settings["UserId"] = "changed";
			Assert.Equal("changed", reloaded.Settings.UserId);
		}

		[Fact]
		public void EveryKeyTheCodeBuildsIsTranslated()
		{
			// Besides the fixed common keys, every Title and Detail enum member except None yields
			// a key, so an enum member added without a translation fails here.
			var keys = new[] { "Common.OK", "Common.Cancel", "Common.Error", "Error.ServerConnection" }
				.Concat(Enum.GetValues(typeof(ReportableException.Title)).Cast<ReportableException.Title>().Where(t => t != ReportableException.Title.None).Select(t => "Exception.Title." + t))
				.Concat(Enum.GetValues(typeof(ReportableException.Detail)).Cast<ReportableException.Detail>().Where(d => d != ReportableException.Detail.None).Select(d => "Exception.Detail." + d));
			Assert.All(keys, k => Assert.False(string.IsNullOrEmpty(Translator.GetText(k)), k));
			Assert.Equal("Error", new EnumWrapper<ReportableException.Title>(ReportableException.Title.Error).ToString());
			// AlertText joins the translated title and detail with a space.
			Assert.Equal("Error Could not connect to the server.", new ReportableException(ReportableException.Title.Error, ReportableException.Detail.ServerConnectionError).AlertText);
		}

		[Fact]
		public void TruncateTextKeepsWholeWords()
		{
			var vm = new ProbeViewModel();
			// A limit of 7 covers exactly "one two", so the cut lands on a word break and "..." is
			// appended. "abcdef" has no space within 3, so the word itself is cut at 3. Text
			// within the limit comes back unchanged, and null stays null.
			Assert.Equal("one two...", vm.TruncateText("one two three", 7));
			Assert.Equal("abc...", vm.TruncateText("abcdef", 3));
			Assert.Equal("one two", vm.TruncateText("one two", 20));
			Assert.Null(vm.TruncateText(null, 3));
		}

		[Fact]
		public void FriendlyDurationsPickTheirUnit()
		{
			var vm = new ProbeViewModel();
			// MinValue gives an empty string. 20 seconds ago shows as 1m, 10 minutes ahead as 10m,
			// 90 minutes ago as 2h and 3 days ago as 3d.
			Assert.Equal("", vm.Duration(DateTime.MinValue));
			Assert.Equal("1m", vm.Duration(DateTime.Now.AddSeconds(-20)));
			Assert.Equal("10m", vm.Duration(DateTime.Now.AddMinutes(10)));
			Assert.Equal("2h", vm.Duration(DateTime.Now.AddMinutes(-90)));
			Assert.Equal("3d", vm.Duration(DateTime.Now.AddDays(-3)));
		}

		[Fact]
		public async Task CommandsAreBusyWhileRunningAndReportTheirErrors()
		{
			var h = new CoreHarness();
			var vm = new ProbeViewModel();
			var busy = new List<bool>();
			// Each kind of command sets IsBusy while its body runs. The task command stays busy
			// until its task completes, so the gate is released only after the flag has been
			// sampled.
			vm.ActionCommand(() => busy.Add(vm.IsBusy)).Execute(null);
			vm.ParameterCommand(p => busy.Add(vm.IsBusy && p == 3)).Execute(3);
			var gate = new TaskCompletionSource<bool>();
			vm.TaskCommand(gate.Task).Execute(null);
			busy.Add(vm.IsBusy);
			gate.SetResult(true);
			await CoreHarness.Until(() => !vm.IsBusy);
			Assert.Equal(new[] { true, true, true }, busy);
			Assert.False(vm.IsBusy);

			// A plain exception shows the generic translated error alert, and its message is
			// written to the log.
			vm.ActionCommand(() => { throw new InvalidOperationException("plain"); }).Execute(null);
			var alert = h.Last<AlertViewModel>();
			Assert.Equal(Translator.GetText("Common.Error"), alert.Title);
			Assert.Equal(Translator.GetText("Error.ServerConnection"), alert.Message);
			Assert.Contains(h.Platform.Logged, l => l.Contains("plain"));

			// The ReportableException sits second in the aggregate; the test expects the alert to
			// take its title and detail all the same.
			vm.TaskCommand(Task.FromException(new AggregateException(new InvalidOperationException(), new ReportableException("Title", "Detail")))).Execute(null);
			await CoreHarness.Until(() => h.Last<AlertViewModel>().Title == "Title");
			Assert.Equal("Detail", h.Last<AlertViewModel>().Message);
		}

		[Fact]
		public async Task UnobservedTaskFaultsAreLogged()
		{
			var h = new CoreHarness();
			// Collecting and finalizing the dropped faulted task raises
			// TaskScheduler.UnobservedTaskException. Up to 20 rounds of 20 ms allow for late
			// finalizers before the log is checked.
			DropFaultedTask();
			for (var i = 0; i < 20 && !h.Platform.Logged.Any(l => l.Contains("unobserved")); i++)
			{
				GC.Collect();
				GC.WaitForPendingFinalizers();
				await Task.Delay(20);
			}
			Assert.Contains(h.Platform.Logged, l => l.Contains("unobserved"));
		}

		/// <summary>
		/// Not inlined, so no reference to the task remains in the test's frame for the collector
		/// to find.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static void DropFaultedTask()
		{
			// The continuation runs only on cancellation, so for a faulted task it is skipped; the
			// fault stays unobserved and neither task is kept.
			Task.Run(() => { throw new InvalidOperationException("unobserved"); }).ContinueWith(t => { }, TaskContinuationOptions.OnlyOnCanceled);
		}

		/// <summary>
		/// Exposes ViewModelBase's protected command and duration helpers to the tests.
		/// </summary>
		class ProbeViewModel : ViewModelBase
		{
			MvxCommand _Action;
			MvxCommand<int> _Parameter;
			MvxCommand _Task;

			/// <summary>
			/// ActionCommand and TaskCommand are called several times with different bodies, so
			/// their fields are cleared before each CreateCommand.
			/// </summary>
			public MvxCommand ActionCommand(Action action) { _Action = null; return CreateCommand(ref _Action, action); }
			public MvxCommand<int> ParameterCommand(Action<int> action) { return CreateCommand(ref _Parameter, action); }
			public MvxCommand TaskCommand(Task task) { _Task = null; return CreateCommand(ref _Task, task); }
			public string Duration(DateTime time) { return GetFriendlyTimeDuration(time); }
		}

		/// <summary>
		/// Re-implements only GetOrdersAsync explicitly, so calls through IServerApi to that method
		/// fail while every other member behaves as in DummyServerApi.
		/// </summary>
		class FailingServerApi : DummyServerApi, IServerApi
		{
			public FailingServerApi(ICurrentValues currentValues) : base(currentValues)
			{
			}

			async Task<IList<Order>> IServerApi.GetOrdersAsync()
			{
				// The delay makes the fault arrive after an await rather than at once when the
				// call is made.
				await Task.Delay(10);
				throw new InvalidOperationException();
			}
		}
	}
}
