using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore.Logging;
using ObbeNor.ShopApp.Core.Models;

namespace ObbeNor.ShopApp.Core.ViewModels.Cells
{
    public class ProductViewModel : ViewModelBase
    {
        private Product _Product;
        
        /// <summary>
        /// A null product throws when the handler is attached. Any change on the product re-raises
        /// every property here, which keeps FullyAvailable current. For example, with Count 3 and
        /// AvailableCount 3 it is true, and with AvailableCount 2 it is false.
        /// </summary>
        public ProductViewModel(Product product)
        {
            _Product = product;
            _Product.PropertyChanged += (sender, e) =>
            {
                RaiseAllPropertiesChanged();
            };
        }
        
        public Product Product
        {
            get { return _Product; }
        }

        public bool FullyAvailable
        {
            get { return Product.Count == Product.AvailableCount; }
        }
    }
}
