/*
 * Holds a product owner record (id, code, name, note and scope ids) as bindable state for views.
 * Each setter passes the value to SetProperty and calls RaisePropertyChanged with the property's
 * name when SetProperty returns true. IdShop, IdBranch, IdOrg and IsDisplayExtra drop null
 * assignments, keeping their previous value.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    /// <summary>
    /// Takes its notification helpers from BindableBase and carries no image, kind or selection
    /// flag.
    /// </summary>
    public class JalmeBex_T_ProductOwner : BindableBase
    {
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            // Property names reach RaisePropertyChanged as literals, so they must be kept in step
            // with the property names.
            set { if (SetProperty(ref _id, value)) RaisePropertyChanged( "Id"); }

        }
        private string _code;
        public string Code
        {
            get { return _code; }
            set { if (SetProperty(ref _code, value)) RaisePropertyChanged( "Code"); }

        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { if (SetProperty(ref _name, value)) RaisePropertyChanged( "Name"); }

        }
        private string _note;
        public string Note
        {
            get { return _note; }
            set { if (SetProperty(ref _note, value)) RaisePropertyChanged( "Note"); }

        }

        private Guid? _idShop;
        public Guid? IdShop
        {
            get { return _idShop; }
            // HasValue is checked before SetProperty, so null leaves the stored shop id and raises
            // nothing.
            set { if (value.HasValue && SetProperty(ref _idShop, value)) RaisePropertyChanged( "IdShop"); }

        }
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            // Same null guard as IdShop.
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) RaisePropertyChanged( "IdBranch"); }

        }
        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            // Same null guard, so the organisation id can be replaced but not cleared.
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) RaisePropertyChanged( "IdOrg"); }

        }
        private string _chosenCaption;
        public string ChosenCaption
        {
            get { return _chosenCaption; }
            set { if (SetProperty(ref _chosenCaption, value)) RaisePropertyChanged( "ChosenCaption"); }

        }

        private string _chosenColor;
        public string ChosenColor
        {
            get { return _chosenColor; }
            set { if (SetProperty(ref _chosenColor, value)) RaisePropertyChanged( "ChosenColor"); }

        }

        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get { return _isDisplayExtra; }
            // Starts false; null is ignored, so only true or false can be read back.
            set { if (value.HasValue && SetProperty(ref _isDisplayExtra, value)) RaisePropertyChanged( "IsDisplayExtra"); }

        }
    }
}
