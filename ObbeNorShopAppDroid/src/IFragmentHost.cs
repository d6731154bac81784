/*
 * Declares a host that takes a view-model request and returns a bool result.
 */
using Cirrious.MvvmCross.ViewModels;

namespace ObbeNor.ShopApp.Droid
{
    public interface IFragmentHost
    {
        bool Show(MvxViewModelRequest request);
    }
}
