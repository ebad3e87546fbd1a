/*
 * Defines sShop_T_Message, a bindable message tied to a shop, branch and org, and
 * AzureMakeOrderMessage, a plain order record. The setters of sShop_T_Message call
 * RaisePropertyChanged only when SetProperty returns true. Its Guid? links ignore null, so they
 * can be replaced but not cleared. AzureMakeOrderMessage has only auto-properties and a computed
 * MetaData.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    public class sShop_T_Message : BindableBase
    {
        private Guid? _id;
        private string _messageContent;
        private string _messageTime;
        private string _messageType;
        private string _messageFrom;
        private string _messageTo;
        private Guid? _idShop;
        private Guid? _idBranch;
        private Guid? _idOrg;
        /// <summary>
        /// Id has no null guard, so it can be cleared with null, unlike IdShop, IdBranch and IdOrg.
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
                    RaisePropertyChanged(nameof(MessageContent));
                }
            }
        }
        /// <summary>
        /// MessageTime is a string; nothing here parses it or orders messages by it.
        /// </summary>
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
        /// A null value skips SetProperty entirely, so IdShop keeps its last Guid; IdBranch and
        /// IdOrg below repeat this rule.
        /// </summary>
        public Guid? IdShop
        {
            get => _idShop;
            set
            {
                if (value.HasValue)
                {
                    if (SetProperty(ref _idShop, value))
                    {
                        RaisePropertyChanged(nameof(IdShop));
                    }
                }
            }
        }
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

    /// <summary>
    /// Not derived from BindableBase, so changing any of its properties raises no notification. It
    /// holds the order, vendor, customer and table ids, together with the partner, tags, action and
    /// time of one order event.
    /// </summary>
    public class AzureMakeOrderMessage
    {
        public Guid IdOrder { get; set; }
        public Guid IdVendor { get; set; }
        public Guid IdCustomer { get; set; }
        public Guid IdTable { get; set; }
        public string PartnerName { get; set; }
        /// <summary>
        /// TagArray is typed as one string, not a collection.
        /// </summary>
        public string TagArray { get; set; }
        public string Action { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        /// <summary>
        /// JsonIgnore keeps MetaData out of Newtonsoft JSON because it is rebuilt from Action and
        /// Timestamp. "HH" is a 24-hour clock, so 14:05 and 02:05 print as "14:05" and
        /// "02:05". The time uses the timestamp's own offset and is not converted to local time.
        /// A null Action gives a line starting " sent at".
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string MetaData => Action + " sent at " + Timestamp.ToString("HH:mm dd.MM.yyyy");
    }



}
