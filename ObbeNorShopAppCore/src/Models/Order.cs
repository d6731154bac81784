/*
 * Holds one order as a bindable model: identifiers, comment, status, amount, finish time, a
 * position stored as Lat and Lng, and its list of products. Every setter stores the value and then
 * raises a change notification for that property, so bound views refresh on each assignment, even
 * when the value has not changed.
 */
using System;
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;

namespace ObbeNor.ShopApp.Core.Models
{
    public class Order : MvxNotifyPropertyChanged
    {
        private Guid _Id;
        private string _OrderNumber;
        private string _Comment;
        private IList<Product> _Products;
        private OrderStatus _Status;
        private float _Amount;
        private DateTime _FinishTime;
        private float _Lat;
        private float _Lng;

        /// <summary>
        /// Starts Products as an empty list so a new order can take items at once without a null
        /// check. A null can still be assigned later through the setter.
        /// </summary>
        public Order()
	    {
            Products = new List<Product>();
	    }
        
        public Guid Id
        {
            get { return _Id; }
            set { _Id = value; RaisePropertyChanged(() => Id); }
        }

        public string OrderNumber
        {
            get { return _OrderNumber; }
            set { _OrderNumber = value; RaisePropertyChanged(() => OrderNumber); }
        }

        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; RaisePropertyChanged(() => Comment); }
        }

        public IList<Product> Products
        {
            get { return _Products; }
            // Replacing the list raises a notification, but adding to or removing from the
            // existing list does not.
            set { _Products = value; RaisePropertyChanged(() => Products); }
        }

        public OrderStatus Status
        {
            get { return _Status; }
            set { _Status = value; RaisePropertyChanged(() => Status); }
        }

        public float Amount
        {
            get { return _Amount; }
            set { _Amount = value; RaisePropertyChanged(() => Amount); }
        }

        public DateTime FinishTime
        {
            get { return _FinishTime; }
            set { _FinishTime = value; RaisePropertyChanged(() => FinishTime); }
        }

        public float Lat
        {
            get { return _Lat; }
            set { _Lat = value; RaisePropertyChanged(() => Lat); }
        }

        public float Lng
        {
            get { return _Lng; }
            set { _Lng = value; RaisePropertyChanged(() => Lng); }
        }
    }
}
