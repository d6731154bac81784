/*
 * Order list screen: sets the HomeView layout and keeps BaseView's pause and resume timer
 * handling.
 */
using Android.App;
using Android.OS;

namespace ObbeNor.ShopApp.Droid.Views
{
    [Activity(Label = "Orders")]
    public class HomeView : BaseView
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.HomeView);
        }
    }
}
