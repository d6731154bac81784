/*
 * MvvmCross view model with one bindable string, Hello; the setter stores first, then raises
 * PropertyChanged, so bound views read the new value.
 */
using Cirrious.MvvmCross.ViewModels;

namespace ObbeNor.ShopApp.Core.ViewModels
{
    public class FirstViewModel
        : MvxViewModel
    {
        private string _hello = "Hello MvvmCross";
        public FirstViewModel()
        {
        }

        public string Hello
        {
            get { return _hello; }
            set
            {
                _hello = value; 
                RaisePropertyChanged(() => Hello);
            }
        }
    }
}
