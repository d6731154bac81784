/*
 * Android activity for MvvmCross that, when created, runs the base setup and then sets the
 * FirstView layout as its content.
 */
using Android.App;
using Cirrious.MvvmCross.Droid.Views;

namespace ObbeNor.ShopApp.Droid.Views
{
    [Activity(Label = "View for FirstViewModel")]
    public class FirstView : MvxActivity
    {
        public FirstView()
        {
        }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            // Android requires this base call in OnCreate.
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.FirstView);
        }
    }
}
