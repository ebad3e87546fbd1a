/*
 * Holds one message with its content, time, type, sender and recipient, plus the branch and org it
 * belongs to, as a bindable object for a view. Each setter stores the value through SetProperty
 * and calls RaisePropertyChanged only when that call returns true. MessageTime is kept as a string
 * and is neither parsed nor checked here.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    public class sHome_T_Message : BindableBase
    {
        private Guid? _id;
        private string _messageContent;
        private string _messageTime;
        private string _messageType;
        private string _messageFrom;
        private string _messageTo;
        private Guid? _idBranch;
        private Guid? _idOrg;
        /// <summary>
        /// Unlike IdBranch and IdOrg, Id has no null guard, so assigning null clears it.
        /// </summary>
        public Guid? Id
        {
            get => _id;
            set
            {
                if (SetProperty(ref _id, value))
                {
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        public string MessageContent
        {
            get => _messageContent;
            set
            {
                if (SetProperty(ref _messageContent, value))
                {
                    RaisePropertyChanged(nameof( MessageContent));
                }
            }
        }
        public string MessageTime
        {
            get => _messageTime;
            set
            {
                if (SetProperty(ref _messageTime, value))
                {
                    RaisePropertyChanged(nameof(MessageTime));
                }
            }
        }
        public string MessageType
        {
            get => _messageType;
            set
            {
                if (SetProperty(ref _messageType, value))
                {
                    RaisePropertyChanged(nameof(MessageType));
                }
            }
        }
        /// <summary>
        /// MessageFrom and MessageTo are free strings; nothing in this class links them to a user
        /// or checks their form.
        /// </summary>
        public string MessageFrom
        {
            get => _messageFrom;
            set
            {
                if (SetProperty(ref _messageFrom, value))
                {
                    RaisePropertyChanged(nameof(MessageFrom));
                }
            }
        }
        public string MessageTo
        {
            get => _messageTo;
            set
            {
                if (SetProperty(ref _messageTo, value))
                {
                    RaisePropertyChanged(nameof(MessageTo));
                }
            }
        }
        /// <summary>
        /// Null is ignored here, so after a Guid is stored IdBranch can change to another Guid but
        /// cannot return to null; IdOrg follows the same rule.
        /// </summary>
        public Guid? IdBranch
        {
            get => _idBranch;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _idBranch, value))
                    {
                        RaisePropertyChanged(nameof(IdBranch));
                    }
                }
            }
        }
        public Guid? IdOrg
        {
            get => _idOrg;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _idOrg, value))
                    {
                        RaisePropertyChanged(nameof(IdOrg));
                    }
                }
            }
        }

    }
}
