/*
 * Holds one top-selling item row for binding. The item fields are plain auto-properties that raise
 * nothing when set. Only the Extra caption, colour and display flag go through SetProperty from
 * BindableBase and RaisePropertyChanged.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class sShop_V_TopSale : BindableBase
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string ImageURI { get; set; }
        public long? PriceOut { get; set; }
        /// <summary>
        /// PriceOutEx is a separate string, and setting PriceOut does not fill it here.
        /// </summary>
        public string PriceOutEx { get; set; }
        public long? Quantity { get; set; }
        public long? Amount { get; set; }
        public Guid? IdBranch { get; set; }
        public Guid? IdOrg { get; set; }
        #region Extra
        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set
            {
                if (SetProperty(ref _chosenCaption, value))
                {
                    RaisePropertyChanged("ChosenCaption");
                }
            }
        }
        private string _chosenColor;
        public string ChosenColor
        {
            get { return _chosenColor; }
            set
            {
                if (SetProperty(ref _chosenColor, value))
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }
        /// <summary>
        /// This field has no initialiser, so unlike the other models it starts as null. Since the
        /// setter ignores null, it can never return to null once it has been given a value.
        /// </summary>
        private bool? _isDisplayExtra;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set
            {
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged("IsDisplayExtra");
                }
            }
        }
        #endregion
    }
}
