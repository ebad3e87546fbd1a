/*
 * Plain record of one student message: time, tag, student, class, parent phone, reader and owning
 * IDs. It extends BindableBase, but its auto-properties raise no change events, so views bound to
 * it do not update when a property changes.
 */
using System;
using sApp.Mvvm;

namespace sApp.Models
{
    public class sTime_T_StudentMessage : BindableBase
    {
        public Guid Id { set; get; }
        public DateTime CreatedDateTime { set; get; }
        public string CreatedDateTimeEx { set; get; }
        public string Tag { set; get; }
        public string StudentName { set; get; }
        public string ClassName { set; get; }
        public string ParentsPhone { set; get; }
        public string Reader { set; get; }
        public Guid? IdShop { set; get; }
        public Guid? IdBranch { set; get; }
        public Guid? IdOrg { set; get; }
    }
}
