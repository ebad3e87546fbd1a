/*
 * Holds one message row with creation time, tag, staff and department names, content, reader and
 * branch/org ids. Its auto-properties raise no change notifications, even though the class derives
 * from BindableBase.
 */
using sApp;
using sApp.Mvvm;
using System;
using Xamarin.Essentials;

namespace sApp.Models
{
    public class sTime_T_StaffMessage: BindableBase
    {
        #region public properties
        public long Id { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public string CreatedDateTimeEx { get; set; }
        public string Tag { get; set; }
        public string StaffName { get; set; }
        public string DepartmentName { get; set; }
        public string Content { get; set; }
        public string Reader { get; set; }
        public long? IdBranch { get; set; }
        public long? IdOrg { get; set; }
        #endregion public properties
    }
}
