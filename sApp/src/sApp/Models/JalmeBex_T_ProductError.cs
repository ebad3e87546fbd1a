/*
 * Represents one product-error entry as a bindable model. It carries its own Guid, a code, a name,
 * a phone number, a note, shop, branch and org scope ids, and display hints for caption, colour
 * and an extra-display toggle. Each setter calls SetProperty and raises its own notification only
 * when that returns true. The scope-id setters and IsDisplayExtra additionally drop null
 * assignments.
 */
using System;
using sApp.Mvvm;
using Xamarin.Forms;

namespace sApp.Models
{
    public class JalmeBex_T_ProductError : BindableBase
	{
        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged("Id");
                }
            }
        }
        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                if (SetProperty(ref _code, value))
                {
                    RaisePropertyChanged("Code");
                }
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (SetProperty(ref _name, value))
                {
                    RaisePropertyChanged("Name");
                }
            }
        }
        /// <summary>
        /// Phone is kept as plain text, with no format or length check.
        /// </summary>
        public string Phone
        {
            get
            {
                return _phone;
            }
            set
            {
                if (SetProperty(ref _phone, value))
                {
                    RaisePropertyChanged("Phone");
                }
            }
        }
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                if (SetProperty(ref _note, value))
                {
                    RaisePropertyChanged("Note");
                }
            }
        }
        /// <summary>
        /// The null check short-circuits first, so IdShop = null after IdShop = A leaves A in place
        /// and raises nothing.
        /// </summary>
        public Guid? IdShop
        {
            get
            {
                return _idShop;
            }
            set
            {
                if (value != null && SetProperty(ref _idShop, value))
                {
                    RaisePropertyChanged("IdShop");
                }
            }
        }

        public Guid? IdBranch
        {
            get
            {
                return _idBranch;
            }
            set
            {
                if (value != null && SetProperty(ref _idBranch, value))
                {
                    RaisePropertyChanged("IdBranch");
                }
            }
        }
      
        public Guid? IdOrg
        {
            get
            {
                return _idOrg;
            }
            set
            {
                if (value != null && SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged("IdOrg");
                }
            }
        }

        /// <summary>
        /// None of these fields has an initializer, so each starts at its type's default; _phone,
        /// declared last, still backs Phone.
        /// </summary>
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

        public string ChosenCaption
        {
            get
            {
                return _chosenCaption;
            }
            set
            {
                if (SetProperty(ref _chosenCaption, value))
                {
                    RaisePropertyChanged("ChosenCaption");
                }
            }
        }

        public string ChosenColor
        {
            get
            {
                return _chosenColor;
            }
            set
            {
                if (SetProperty(ref _chosenColor, value))
                {
                    RaisePropertyChanged("ChosenColor");
                }
            }
        }
        /// <summary>
        /// With this false initializer and the setter's null guard, IsDisplayExtra is always true
        /// or false.
        /// </summary>
        private bool? _isDisplayExtra = false;
        public bool? IsDisplayExtra
        {
            get
            {
                return _isDisplayExtra;
            }
            set
            {
                if (value != null && SetProperty(ref _isDisplayExtra, value))
                {
                    RaisePropertyChanged("IsDisplayExtra");
                }
            }
        }
    }
}
