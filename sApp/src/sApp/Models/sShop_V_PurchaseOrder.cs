/*
 * Carries one purchase order row for display. Most members are plain auto-properties that raise no
 * notification. ChosenCaption, ChosenColor and IsDisplayExtra go through SetProperty and notify by
 * name when it returns true, so only those three announce changes. TotalAmountEx and OrderDateEx
 * sit beside TotalAmount and OrderDate without being derived from them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace sApp.Models
{
    public class sShop_V_PurchaseOrder : sApp.Mvvm.BindableBase
    {
        private string _chosenCaption;
        private string _chosenColor;
        /// <summary>
        /// Has no initializer, so IsDisplayExtra reads null until true or false is written. Because
        /// the setter drops null, it cannot return to null once set.
        /// </summary>
        private bool? _isDisplayExtra;

        public Guid Id { set; get; }
        public string PurchaseKind { set; get; }
        public string OrderNo { set; get; }
        public DateTime OrderDate { set; get; }
        public string OrderDateEx { set; get; }
        public Guid? IdVendor { set; get; }
        public string Vendor { set; get; }
        public Guid? IdStaff { set; get; }
        public long? IdOrderStatus { set; get; }
        public long? TotalAmount { set; get; }
        public string TotalAmountEx { set; get; }
        public string Status { set; get; }
        public bool? IsFinished { set; get; }
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set
            {
                if (SetProperty(ref _chosenCaption, value))
                {
                    RaisePropertyChanged(nameof(ChosenCaption));
                }
            }
        }
        public string ChosenColor
        {
            get { return _chosenColor; }
            set
            {
                if (SetProperty(ref _chosenColor, value))
                {
                    RaisePropertyChanged(nameof(ChosenColor));
                }
            }
        }
        public bool? IsDisplayExtra
        {
            get
            {
                return _isDisplayExtra;
            }
            set
            {
                // A null write is skipped before SetProperty is called, so no notification is
                // raised for it.
                if (value.HasValue && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged(nameof(IsDisplayExtra));
                }
            }
        }
        public Guid? IdBranch { set; get; }
        public Guid? IdOrg { set; get; }
    }
}
