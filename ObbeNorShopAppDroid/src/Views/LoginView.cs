/*
 * Login screen: sets the LoginView layout and keeps BaseView's pause and resume timer handling.
 */
using Android.App;
using Android.OS;

namespace ObbeNor.ShopApp.Droid.Views
{
    [Activity(Label = "Login")]
    public class LoginView : BaseView
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.LoginView);
        }
    }
}
