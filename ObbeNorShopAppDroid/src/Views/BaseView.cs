using Cirrious.MvvmCross.Droid.Views;

namespace ObbeNor.ShopApp.Droid.Views
{
    /// <summary>
    /// Common base of the app's views: leaving every view starts the background timer and showing
    /// one stops it, so only leaving the app for good lets the timer fire.
    /// </summary>
    public class BaseView : MvxActivity
    {
        protected override void OnResume()
        {
            base.OnResume();
            ((ExtendedApplication)Application).StopActivityTransitionTimer();
        }

        protected override void OnPause()
        {
            base.OnPause();
            ((ExtendedApplication)Application).StartActivityTransitionTimer();
        }
    }
}
