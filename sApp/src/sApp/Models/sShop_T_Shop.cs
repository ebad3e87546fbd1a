/*
 * Holds a shop record for binding. Each property is backed by a private field and written through
 * SetProperty from BindableBase. A setter calls RaisePropertyChanged with its own name only when
 * SetProperty returns true, so what happens on a repeated value depends on SetProperty. The Guid?
 * and bool? setters test for null first and, by short-circuit, never reach SetProperty on null, so
 * those fields can be filled but never cleared through their properties. The Extra group adds a
 * caption, a colour and a display flag next to the shop's own fields.
 */
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class sShop_T_Shop : BindableBase
    {
        private Guid _id;
        public Guid Id
        {
            get { return _id; }
            set
            {
                // The string setters below have this same shape and accept null like any other
                // value.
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
        private string _phone;
        public string Phone
        {
            get { return _phone; }
            set
            {
                if (SetProperty(ref _phone, value))
                {
                    RaisePropertyChanged("Phone");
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
                    RaisePropertyChanged("Email");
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
                    RaisePropertyChanged("Address");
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
                    RaisePropertyChanged("ImageURI");
                }
            }
        }
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            set
            {
                // A null value ends the test before SetProperty runs. If IdBranch holds a Guid and
                // null is assigned, that Guid stays and nothing is raised.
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
                // IdOrg uses the same guard as IdBranch, so once set it can only move from one
                // Guid to another.
                if (value != null && SetProperty(ref _idOrg, value))
                {
                    RaisePropertyChanged("IdOrg");
                }
            }
        }
        #region Extra
        /// <summary>
        /// ChosenCaption and ChosenColor are plain strings with no null guard, so either can be
        /// reset to null.
        /// </summary>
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
        /// IsDisplayExtra starts as false rather than null, and the null guard in its setter means
        /// it can never become null afterwards.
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
