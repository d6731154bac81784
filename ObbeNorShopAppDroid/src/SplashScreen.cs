/*
 * Launcher activity that shows the SplashScreen layout while MvvmCross starts; NoHistory keeps it
 * off the back stack.
 */
using Android.App;
using Cirrious.MvvmCross.Droid.Views;

namespace ObbeNor.ShopApp.Droid
{
    [Activity(Label = "ObbeNor Shop", MainLauncher = true, NoHistory = true)]
    public class SplashScreen : MvxSplashScreenActivity
    {
        public SplashScreen() : base(Resource.Layout.SplashScreen)
        {
        }
    }
}
