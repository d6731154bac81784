/*
 * Declares a contract that registers a fragment host for a view-model type.
 */
using System;

using Cirrious.MvvmCross.ViewModels;

namespace ObbeNor.ShopApp.Droid
{
    public interface IAppPresenter
    {
        void Register(Type viewModelType, IFragmentHost host);
    }
}
