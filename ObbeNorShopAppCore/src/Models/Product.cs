/*
 * Holds one product line as a bindable model: identity, article, descriptive text, price, the
 * requested count and how many of those are available. Each setter raises a change notification
 * for its property. ProductViewModel listens to these notifications and compares Count with
 * AvailableCount.
 */
using System;
using Cirrious.MvvmCross.ViewModels;

namespace ObbeNor.ShopApp.Core.Models
{
    public class Product : MvxNotifyPropertyChanged
    {
        private Guid _Id;
        private string _Title;
        private string _Article;
        private string _Size;
        private string _Color;
        private float _Price;
        private int _Count;
        private bool _IsAvailable;
        private int _AvailableCount;

        /// <summary>
        /// Only Id, Article and Count are set here. Title, Size and Color stay null, and Price
        /// stays 0.
        /// </summary>
        public Product(Guid id, string article, int count)
        {
            Id = id;
            Article = article;
            Count = count;
            // Starts the available count equal to the requested count, so a new product with count
            // 3 begins with AvailableCount 3.
            AvailableCount = count;
            // Starts unavailable whatever the count is, so availability must be set explicitly
            // later.
            IsAvailable = false;
        }

        public Guid Id
        {
            get { return _Id; }
            set { _Id = value; RaisePropertyChanged(() => Id); }
        }

        public string Title
        {
            get { return _Title; }
            set { _Title = value; RaisePropertyChanged(() => Title); }
        }

        public string Article
        {
            get { return _Article; }
            set { _Article = value; RaisePropertyChanged(() => Article); }
        }

        public string Size
        {
            get { return _Size; }
            set { _Size = value; RaisePropertyChanged(() => Size); }
        }

        public string Color
        {
            get { return _Color; }
            set { _Color = value; RaisePropertyChanged(() => Color); }
        }

        public float Price
        {
            get { return _Price; }
            set { _Price = value; RaisePropertyChanged(() => Price); }
        }

        public int Count
        {
            get { return _Count; }
            set { _Count = value; RaisePropertyChanged(() => Count); }
        }

        public bool IsAvailable
        {
            get { return _IsAvailable; }
            set { _IsAvailable = value; RaisePropertyChanged(() => IsAvailable); }
        }

        public int AvailableCount
        {
            get { return _AvailableCount; }
            set { _AvailableCount = value; RaisePropertyChanged(() => AvailableCount); }
        }
    }
}
