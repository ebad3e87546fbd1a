/*
 * Holds one maintenance-phase record as a bindable object: its own key, product and part keys with
 * their codes and names, phase order, a day count, a kind, a note, shop, branch and organisation
 * keys, and display-only caption, color and extra flag. Every property is a private field plus a
 * setter that passes the field by ref to SetProperty and calls RaisePropertyChanged with the
 * property's name only when SetProperty returns true. No property reads or updates another, so any
 * order of assignment gives the same object. The class shares no state with others and needs no
 * call order.
 */
using System;
namespace sApp.Models
{
    /// <summary>
    /// Takes SetProperty and RaisePropertyChanged from Mvvm.BindableBase; every setter below
    /// depends on SetProperty returning a bool that reports a change.
    /// </summary>
    public class JalmeBex_T_MaintainPhase : Mvvm.BindableBase
    {
        #region -------------------------------New Block - Var-----------------------------
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            // The literal passed to RaisePropertyChanged must match the property name exactly. It
            // is a plain string, so renaming the property without editing the literal would notify
            // listeners of a name that no longer exists.
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); }
        }
        /// <summary>
        /// This nullable key has no null guard, so assigning null stores null, unlike IdShop,
        /// IdBranch and IdOrg further down.
        /// </summary>
        private Guid? _idproduct;
        public Guid? IdProduct
        {
            get { return _idproduct; }
            set { if (SetProperty(ref _idproduct, value)) RaisePropertyChanged("IdProduct"); }
        }
        /// <summary>
        /// Code and name are plain strings beside IdProduct; setting the key does not fill them, so
        /// keeping them in agreement is up to whoever assigns all three.
        /// </summary>
        private string _productcode;
        public string ProductCode
        {
            get { return _productcode; }
            set { if (SetProperty(ref _productcode, value)) RaisePropertyChanged("ProductCode"); }
        }
        private string _productname;
        public string ProductName
        {
            get { return _productname; }
            set { if (SetProperty(ref _productname, value)) RaisePropertyChanged("ProductName"); }
        }
        private Guid? _idprodutpart;
        public Guid? IdProductPart
        {
            get { return _idprodutpart; }
            set { if (SetProperty(ref _idprodutpart, value)) RaisePropertyChanged("IdProductPart"); }
        }
        private string _productpartcode;
        public string ProductPartCode
        {
            get { return _productpartcode; }
            set { if (SetProperty(ref _productpartcode, value)) RaisePropertyChanged("ProductPartCode"); }
        }
        private string _productpartname;
        public string ProductPartName
        {
            get { return _productpartname; }
            set { if (SetProperty(ref _productpartname, value)) RaisePropertyChanged("ProductPartName"); }
        }
        private string _code;
        public string Code
        {
            get { return _code; }
            set { if (SetProperty(ref _code, value)) RaisePropertyChanged("Code"); }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { if (SetProperty(ref _name, value)) RaisePropertyChanged("Name"); }
        }
        /// <summary>
        /// Stored as given; nothing here checks sign, range or clashes with the order of other
        /// phases.
        /// </summary>
        private long? _phaseorder;
        public long? PhaseOrder
        {
            get { return _phaseorder; }
            set { if (SetProperty(ref _phaseorder, value)) RaisePropertyChanged("PhaseOrder"); }
        }
        /// <summary>
        /// A day count held as a nullable long; the class computes no date from it.
        /// </summary>
        private long? _nextmaintaindays;
        public long? NextMaintainDays
        {
            get { return _nextmaintaindays; }
            set { if (SetProperty(ref _nextmaintaindays, value)) RaisePropertyChanged("NextMaintainDays"); }
        }
        /// <summary>
        /// Starts as false rather than null, but its setter has no null guard, so assigning null
        /// does clear it.
        /// </summary>
        private bool? _islastmaintaintimeincircle = false;
        public bool? IsLastMaintainTimeInCircle
        {
            get { return _islastmaintaintimeincircle; }
            set { if (SetProperty(ref _islastmaintaintimeincircle, value)) RaisePropertyChanged("IsLastMaintainTimeInCircle"); }
        }
        private string _maintainkind;
        public string MaintainKind
        {
            get { return _maintainkind; }
            set { if (SetProperty(ref _maintainkind, value)) RaisePropertyChanged("MaintainKind"); }
        }
        private string _note;
        public string Note
        {
            get { return _note; }
            set { if (SetProperty(ref _note, value)) RaisePropertyChanged("Note"); }
        }
        private Guid? _idShop;
        public Guid? IdShop
        {
            get { return _idShop; }
            // Null assignments are dropped: with IdShop already holding some Guid, setting it to
            // null leaves that Guid in place and raises nothing. Once set, it can only be replaced
            // by another non-null value.
            set { if (value != null) if (SetProperty(ref _idShop, value)) RaisePropertyChanged("IdShop"); }
        }

        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            // Same null guard as IdShop, so the branch key cannot be cleared through this setter.
            set { if (value != null) if (SetProperty(ref _idBranch, value)) RaisePropertyChanged("IdBranch"); }
        }


        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            set
            {
                // The check sits outside SetProperty, so a null value skips the comparison
                // entirely and no notification follows.
                if (value != null)
                    if (SetProperty(ref _idOrg, value)) RaisePropertyChanged("IdOrg");
            }
        }

        /// <summary>
        /// Unlike the key properties, caption and color have no null guard, so null is stored and
        /// replaces the text.
        /// </summary>
        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set
            {
                if (SetProperty(ref _chosenCaption, value))
                    RaisePropertyChanged("ChosenCaption");
            }
        }
        private string _chosenColor;
        public string ChosenColor
        {
            get { return _chosenColor; }
            set
            {
                if (SetProperty(ref _chosenColor, value))
                    RaisePropertyChanged("ChosenColor");
            }
        }

        /// <summary>
        /// Starts false, and because its setter ignores null it is always true or false.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            set { if (value != null) if (SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); }
        }
        #endregion


        /// <summary>
        /// Leaves every field at its initializer: keys, numbers and strings null, the two flags
        /// false.
        /// </summary>
        public JalmeBex_T_MaintainPhase() { }
    }
}
