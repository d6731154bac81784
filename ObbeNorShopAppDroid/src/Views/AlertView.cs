/*
 * Alert screen that closes itself when its own view model publishes AlertActionCompleted. It
 * subscribes in OnCreate and unsubscribes in OnDestroy.
 */
using Android.App;
using Android.OS;
using Cirrious.CrossCore;
using ObbeNor.ShopApp.Core.Models;
using ObbeNor.ShopApp.Core.Services;

namespace ObbeNor.ShopApp.Droid.Views
{
    [Activity(Label = "Alert")]
    public class AlertView : BaseView
    {
        private SubscriptionToken _AlertActionCompletedToken;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.AlertView);

            // The alert closes once its own view model reports that confirm or cancel was tapped.
            _AlertActionCompletedToken = Mvx.Resolve<IMessengerHub>().Subscribe<AlertActionCompleted>(msg => Finish(), msg => msg.Sender == ViewModel);
        }

        protected override void OnDestroy()
        {
            // Without this, the hub would keep the delegate, and with it this destroyed view, and
            // would still call Finish on it.
            Mvx.Resolve<IMessengerHub>().Unsubscribe(_AlertActionCompletedToken);
            base.OnDestroy();
        }
    }
}
