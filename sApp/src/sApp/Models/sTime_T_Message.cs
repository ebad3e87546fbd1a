/*
 * Represents one message as a bindable object, and each setter raises RaisePropertyChanged for its
 * own property when SetProperty reports a change. Content, time, type, sender and recipient are
 * plain strings, so MessageTime is not parsed or checked here. The shop, branch and org
 * identifiers drop null assignments, while Id accepts null.
 */
using sApp;
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class sTime_T_Message : BindableBase
    {
        #region public properties
        private Guid? _id;
        public Guid? Id
        {
            get { return _id; }
            // There is no HasValue test here, so Id can be reset to null. The IdShop, IdBranch and
            // IdOrg setters below refuse that.
            set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); }; }
        }
        private string _messageContent;
        public string MessageContent
        {
            get { return _messageContent; }
            set { if (SetProperty(ref _messageContent, value)) { RaisePropertyChanged(nameof(MessageContent)); }; }
        }
        private string _messageTime;
        public string MessageTime
        {
            get { return _messageTime; }
            // The time is stored as text, and no conversion to or from a date happens in this
            // class.
            set { if (SetProperty(ref _messageTime, value)) { RaisePropertyChanged(nameof(MessageTime)); }; }
        }
        private string _messageType;
        public string MessageType
        {
            get { return _messageType; }
            set { if (SetProperty(ref _messageType, value)) { RaisePropertyChanged(nameof(MessageType)); }; }
        }
        private string _messageFrom;
        public string MessageFrom
        {
            get { return _messageFrom; }
            set { if (SetProperty(ref _messageFrom, value)) { RaisePropertyChanged(nameof(MessageFrom)); }; }
        }
        private string _messageTo;
        public string MessageTo
        {
            get { return _messageTo; }
            set { if (SetProperty(ref _messageTo, value)) { RaisePropertyChanged(nameof(MessageTo)); }; }
        }
        private Guid? _idShop;
        public Guid? IdShop
        {
            get { return _idShop; }
            // value.HasValue is checked first, so null never reaches SetProperty and the earlier
            // shop id stays, with no notification raised.
            set { if (value.HasValue && SetProperty(ref _idShop, value)) { RaisePropertyChanged(nameof(IdShop)); }; }
        }
        private Guid? _idBranch;
        public Guid? IdBranch
        {
            get { return _idBranch; }
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); }; }
        }
        private Guid? _idOrg;
        public Guid? IdOrg
        {
            get { return _idOrg; }
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); }; }
        }

        #endregion public properties
    }
}
