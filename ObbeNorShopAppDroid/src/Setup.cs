/*
 * MvvmCross bootstrap for Android. It creates the core App and a debug trace. Before the base
 * first-chance step, it registers the platform, the server API and the socket client. IPlatform
 * and IServerApi are constructed lazily on first resolve, and the socket URL comes from the string
 * resource socket_server_url.
 */
using Android.Content;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;
using ObbeNor.ShopApp.Core.Services;
using ObbeNor.ShopApp.Core.Services.Implementation;

namespace ObbeNor.ShopApp.Droid
{
    public class Setup : MvxAndroidSetup
    {
        public Setup(Context applicationContext) : base(applicationContext)
        {
        }

        protected override IMvxApplication CreateApp()
        {
            return new ObbeNor.ShopApp.Core.App();
        }

        protected override IMvxTrace CreateDebugTrace()
        {
            return new DebugTrace();
        }

        protected override void InitializeFirstChance()
        {
            // Registered before App.Initialize runs, so the core's services can resolve them.
            Mvx.LazyConstructAndRegisterSingleton<IPlatform, Platform>();
            Mvx.LazyConstructAndRegisterSingleton<IServerApi, DummyServerApi>();
            Mvx.RegisterSingleton<ISocketIO>(() => new SocketIO(ApplicationContext.GetString(Resource.String.socket_server_url)));

            base.InitializeFirstChance();
        }
    }
}
