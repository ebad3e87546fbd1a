/*
 * Represents one message as a bindable model, for views to display. It carries ids, text, time,
 * type, sender and recipient, a read flag, and display hints: caption, colour, font and an
 * extra-display toggle. Each setter passes the new value to SetProperty from BindableBase. Only
 * when that call returns true does the setter raise a notification under its own property name.
 * The IdBranch, IdOrg and IsDisplayExtra setters drop null before SetProperty runs, so once they
 * hold a value it cannot be cleared through the property.
 */
using System;
using sApp.Mvvm;
using Xamarin.Forms;

namespace sApp.Models
{
    public class JalmeBex_T_Message : BindableBase
	{
        /// <summary>
        /// Id is a non-nullable Guid, unlike IdPerson, IdBranch and IdOrg, so it always holds some
        /// value even before it is assigned.
        /// </summary>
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

        /// <summary>
        /// IdPerson accepts null, so it can be cleared again, unlike IdBranch and IdOrg further
        /// down.
        /// </summary>
        public Guid? IdPerson
        {
            get
            {
                return _idperson;
            }
            set
            {
                if (SetProperty(ref _idperson, value))
                {
                    RaisePropertyChanged("IdPerson");
                }
            }
        }

        /// <summary>
        /// GroupDateEx is stored as raw text; nothing here parses or validates it, and MessageTime
        /// below is likewise just a string.
        /// </summary>
        public string GroupDateEx
        {
            get
            {
                return _groupdatex;
            }
            set
            {
                if (SetProperty(ref _groupdatex, value))
                {
                    RaisePropertyChanged("GroupDateEx");
                }
            }
        }

        public string MessageContent
        {
            get
            {
                return _messageContent;
            }
            set
            {
                if (SetProperty(ref _messageContent, value))
                {
                    RaisePropertyChanged("MessageContent");
                }
            }
        }

        public string MessageTime
        {
            get
            {
                return _messageTime;
            }
            set
            {
                if (SetProperty(ref _messageTime, value))
                {
                    RaisePropertyChanged("MessageTime");
                }
            }
        }

        public string MessageType
        {
            get
            {
                return _messageType;
            }
            set
            {
                if (SetProperty(ref _messageType, value))
                {
                    RaisePropertyChanged("MessageType");
                }
            }
        }

        public string MessageFrom
        {
            get
            {
                return _messageFrom;
            }
            set
            {
                if (SetProperty(ref _messageFrom, value))
                {
                    RaisePropertyChanged("MessageFrom");
                }
            }
        }

        public string MessageTo
        {
            get
            {
                return _messageTo;
            }
            set
            {
                if (SetProperty(ref _messageTo, value))
                {
                    RaisePropertyChanged("MessageTo");
                }
            }
        }

        /// <summary>
        /// Starts as false through its field initializer, yet a null assignment is still accepted
        /// and stored here.
        /// </summary>
        public bool? IsRead
        {
            get
            {
                return _isread;
            }
            set
            {
                if (SetProperty(ref _isread, value))
                {
                    RaisePropertyChanged("IsRead");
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
                // The null check short-circuits before SetProperty. For example, IdBranch = X
                // followed by IdBranch = null still reads X and raises nothing.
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
        /// Until assigned, this reads the enum's zero value, FontAttributes.None, because
        /// _messagefont has no initializer.
        /// </summary>
        public FontAttributes MessageFont
        {
            get
            {
                return _messagefont;
            }
            set
            {
                if (SetProperty(ref _messagefont, value))
                {
                    RaisePropertyChanged("MessageFont");
                }
            }
        }

        /// <summary>
        /// Of these backing fields only _isread has an initializer; every other field, including
        /// _messagefont further down, starts at its type's default.
        /// </summary>
        private Guid _id;
        private string _messageContent;
        private string _messageTime;
        private string _messageType;
        private string _messageFrom;
        private string _messageTo;
        private bool? _isread = false;
        private Guid? _idBranch;
        private Guid? _idOrg;
        private string _groupdatex;
        private Guid? _idperson;
        private string _chosenCaption;
        private string _chosenColor;
        /// <summary>
        /// There is no initializer here, so IsDisplayExtra reads null until first set. Because its
        /// setter rejects null, it can never return to null afterwards.
        /// </summary>
        private bool? _isDisplayExtra;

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
        private FontAttributes _messagefont;

    }
}
