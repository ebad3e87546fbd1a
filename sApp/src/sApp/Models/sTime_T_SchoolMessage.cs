/*
 * Holds one message entry with creation time, subject, body, short body, author and branch/org
 * identifiers as a bindable object. Its setters raise RaisePropertyChanged only when SetProperty
 * reports a change. CreatedDateTime and CreatedDateTimeEx are set independently, as are Contect
 * and ContentShort, and nothing in the class derives one from the other. The long? identifiers
 * ignore null.
 */
using sApp;
using sApp.Mvvm;
using System;

namespace sApp.Models
{
    public class sTime_T_SchoolMessage : BindableBase
    {
        #region public properties
        private long _id;
        public long Id
        {
            get { return _id; }
            set { if (SetProperty(ref _id, value)) { RaisePropertyChanged(nameof(Id)); }; }
        }
        private DateTime _createdDateTime;
        /// <summary>
        /// A DateTime defaults to DateTime.MinValue, which a new instance reads until this is
        /// assigned.
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return _createdDateTime; }
            set { if (SetProperty(ref _createdDateTime, value)) { RaisePropertyChanged(nameof(CreatedDateTime)); }; }
        }
        private string _createdDateTimeEx;
        /// <summary>
        /// This is a separate string, not computed from CreatedDateTime, so whoever fills the
        /// object must set both to keep them matching.
        /// </summary>
        public string CreatedDateTimeEx
        {
            get { return _createdDateTimeEx; }
            set { if (SetProperty(ref _createdDateTimeEx, value)) { RaisePropertyChanged(nameof(CreatedDateTimeEx)); }; }
        }
        private long? _idSubject;
        public long? IdSubject
        {
            get { return _idSubject; }
            // Null assignments are dropped before SetProperty, so IdSubject cannot be cleared
            // through this setter.
            set { if (value.HasValue && SetProperty(ref _idSubject, value)) { RaisePropertyChanged(nameof(IdSubject)); }; }
        }
        private string _subject;
        public string Subject
        {
            get { return _subject; }
            set { if (SetProperty(ref _subject, value)) { RaisePropertyChanged(nameof(Subject)); }; }
        }
        private string _content;
        /// <summary>
        /// The property is backed by _content, and the notification names Contect, so bindings must
        /// use that spelling.
        /// </summary>
        public string Contect
        {
            get { return _content; }
            set { if (SetProperty(ref _content, value)) { RaisePropertyChanged(nameof(Contect)); }; }
        }
        private string _contentShort;
        /// <summary>
        /// The value is not cut down from Contect here. It holds exactly whatever is assigned.
        /// </summary>
        public string ContentShort
        {
            get { return _contentShort; }
            set { if (SetProperty(ref _contentShort, value)) { RaisePropertyChanged(nameof(ContentShort)); }; }
        }
        private string _writtenBy;
        public string WrittenBy
        {
            get { return _writtenBy; }
            set { if (SetProperty(ref _writtenBy, value)) { RaisePropertyChanged(nameof(WrittenBy)); }; }
        }
        private long? _idBranch;
        public long? IdBranch
        {
            get { return _idBranch; }
            set { if (value.HasValue && SetProperty(ref _idBranch, value)) { RaisePropertyChanged(nameof(IdBranch)); }; }
        }

        private long? _idOrg;
        public long? IdOrg
        {
            get { return _idOrg; }
            set { if (value.HasValue && SetProperty(ref _idOrg, value)) { RaisePropertyChanged(nameof(IdOrg)); }; }
        }
        #endregion public properties
    }
}
