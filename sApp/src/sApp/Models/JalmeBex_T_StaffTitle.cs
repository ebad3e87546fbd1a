/*
 * Holds a staff title's code, name, phone and note, along with the shop, branch and org ids it
 * belongs to, for data binding. Each setter writes through SetProperty and calls
 * RaisePropertyChanged only when SetProperty returns true.
 */
using System;

namespace sApp.Models
{
    #region Model Table JalmeBex_T_StaffTitle
    /// <summary>
    /// Chức vụ cho nhan sự của cửa hàng
    /// </summary>
    public class JalmeBex_T_StaffTitle : Mvvm.BindableBase
    {
        /// <summary>
        /// Id is a non-nullable Guid and reads Guid.Empty until it is assigned.
        /// </summary>
        public Guid Id { get { return _id; } set { if (SetProperty(ref _id, value)) RaisePropertyChanged("Id"); } }
        public string Code { get { return _code; } set { if (SetProperty(ref _code, value)) RaisePropertyChanged("Code"); } }
        public string Name { get { return _name; } set { if (SetProperty(ref _name, value)) RaisePropertyChanged("Name"); } }
        public string Phone { get { return _phone; } set { if (SetProperty(ref _phone, value)) RaisePropertyChanged("Phone"); } }
        /// <summary>
        /// Note, like Code, Name and Phone, has no default and accepts null.
        /// </summary>
        public string Note { get { return _note; } set { if (SetProperty(ref _note, value)) RaisePropertyChanged("Note"); } }

        #region Shop Branch Org
        /// <summary>
        /// These setters test for null before SetProperty, so once an id is set, assigning null
        /// keeps the old value and raises no change.
        /// </summary>
        public Guid? IdShop { get { return _idShop; } set { if (value != null && SetProperty(ref _idShop, value)) RaisePropertyChanged("IdShop"); } }
        public Guid? IdBranch { get { return _idBranch; } set { if (value != null && SetProperty(ref _idBranch, value)) RaisePropertyChanged("IdBranch"); } }
        public Guid? IdOrg { get { return _idOrg; } set { if (value != null && SetProperty(ref _idOrg, value)) RaisePropertyChanged("IdOrg"); } }
        #endregion
        #region Others
        public string ChosenCaption { get { return _chosenCaption; } set { if (SetProperty(ref _chosenCaption, value)) RaisePropertyChanged("ChosenCaption"); } }
        public string ChosenColor { get { return _chosenColor; } set { if (SetProperty(ref _chosenColor, value)) RaisePropertyChanged("ChosenColor"); } }
        /// <summary>
        /// Starts false and rejects null, so it only ever reads true or false.
        /// </summary>
        public bool? IsDisplayExtra { get { return _isDisplayExtra; } set { if (value != null && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged("IsDisplayExtra"); } }
        #endregion
        private bool? _isDisplayExtra = false;
        private Guid _id;
        private string _code;
        private string _name;
        private string _note;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private string _chosenCaption;
        private string _chosenColor;
        private string _phone;
    }
    #endregion
}
