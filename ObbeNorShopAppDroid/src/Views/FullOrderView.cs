/*
 * Order detail screen: sets the FullOrderView layout and keeps BaseView's pause and resume timer
 * handling.
 */
using Android.App;
using Android.OS;

namespace ObbeNor.ShopApp.Droid.Views
{
    [Activity(Label = "Order")]
    public class FullOrderView : BaseView
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.FullOrderView);
        }
    }
}
