/*
 * Holds a table area record for binding. Each property writes its private field through
 * SetProperty from BindableBase and calls RaisePropertyChanged with its name only when SetProperty
 * returns true. The Guid? ids and the bool? display flag ignore null, so once they have a value it
 * can change but not be cleared, while the strings accept null. The Extra group carries a caption,
 * a colour and a display flag next to the area's own fields.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class sShop_T_TableArea : BindableBase
    {
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            set
            {
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged("Id");
                }
            }
        }
        private string _code;
        public string Code
        {
            get { return _code; }
            set
            {
                // Code and Name have no null guard and can be set to null.
                if (SetProperty(ref _code, value))
                {
                    RaisePropertyChanged("Code");
                }
            }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                if (SetProperty(ref _name, value))
                {
                    RaisePropertyChanged("Name");
                }
            }
        }
        private Guid? _idShop;
        public Guid? IdShop
        {
            get { return _idShop; }
            set
            {
                // The null check short-circuits. Assigning null leaves the current shop id
                // untouched and calls neither SetProperty nor RaisePropertyChanged.
                if (value != null && SetProperty(ref _idShop, value))
                {
                    RaisePropertyChanged("IdShop");
                }
            }
        }
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            set
            {
                if (value != null && SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged("IdBranch");
                }
            }
        }
        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            set
            {
                // IdOrg follows the same rule: a Guid can replace a Guid, and null is ignored.
                if (value != null && SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged("IdOrg");
                }
            }
        }
        #region Extra
        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set
            {
                // The caption and colour strings accept null, unlike the ids above.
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
        /// IsDisplayExtra is initialised to false. Because null is ignored, it can only hold true
        /// or false.
        /// </summary>
        private bool? _isDisplayExtra = false;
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
