/*
 * Holds one store record as a bindable object: an id, code, name, phone, email, address and image
 * reference, the branch and organization ids it is tied to, and display fields for a caption, a
 * color and an extra flag. Every setter hands the new value to SetProperty from BindableBase and
 * calls RaisePropertyChanged with the property's name only when SetProperty returns true. No
 * property reads or changes another, so they can be assigned in any order.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class JalmeBex_T_Store: BindableBase
    {
        private Guid _id;
        public Guid Id 
        { 
            get { return _id; } 
            set 
            {
                // The body runs only when SetProperty returns true, so an assignment that
                // SetProperty reports as no change leads to no RaisePropertyChanged call from this
                // setter; the other properties behave the same way.
                if (SetProperty(ref _id, value))
                {

                    RaisePropertyChanged(nameof(Id));
                }
            }
        }

        private string _code;
        public string Code 
        { 
            get { return _code; } 
            set 
            {
                if (SetProperty(ref _code, value))
                {

                    RaisePropertyChanged(nameof(Code));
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
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        private string _phone;
        public string Phone 
        { 
            get { return _phone; } 
            set 
            {
                if (SetProperty(ref _phone, value))
                {
                    RaisePropertyChanged(nameof(Phone));
                }
            }
        }

        private string _email;
        public string Email 
        { 
            get { return _email; } 
            set 
            {
                if (SetProperty(ref _email, value))
                {
                    RaisePropertyChanged(nameof(Email));
                }
            }
        }

        private string _address;
        public string Address 
        { 
            get { return _address; } 
            set 
            {
                if (SetProperty(ref _address, value))
                {
                    RaisePropertyChanged(nameof(Address));
                }
            }
        }

        private string _imageURI;
        public string ImageURI 
        { 
            get { return _imageURI; } 
            set 
            {
                if (SetProperty(ref _imageURI, value))
                {
                    RaisePropertyChanged(nameof(ImageURI));
                }
            }
        }

        private Guid? _idBranch;
        public Guid? IdBranch 
        {
            get { return _idBranch; }
            set
            {
                // HasValue is tested first and short-circuits, so a null assignment never reaches
                // SetProperty and raises nothing. Once a branch id is stored it can be replaced by
                // another id but not cleared: setting G and then null leaves G in place.
                if (value.HasValue && SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged(nameof(IdBranch));
                }
            }
        }

        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            set
            {
                // Same null guard as IdBranch: IdOrg starts null and, after its first non-null
                // assignment, always holds an id.
                if (value.HasValue && SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged(nameof(IdOrg));
                }
            }
        }

        /// <summary>
        /// Starts null, and unlike the nullable ids this setter has no guard, so it can be set back
        /// to null at any time.
        /// </summary>
        private string _chosenCaption = null;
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

        private string _chosenColor = null;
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

        /// <summary>
        /// Starts at false, and the HasValue check drops null assignments, so this property only
        /// ever holds true or false even though its type allows null.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get => _isDisplayExtra;
            set
            {
                if (value.HasValue && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged(nameof(IsDisplayExtra));
                }
            }
        }
    }
}
