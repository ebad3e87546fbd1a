/*
 * Holds one message for binding: its content, send or receive time, type, sender, receiver, and
 * branch and organisation ids. The properties are independent of each other. Each setter goes
 * through SetProperty and raises a notification named after the property when that call returns
 * true.
 */
using Corcav.Behaviors;
using Newtonsoft.Json;
using System;
using System.Threading .Tasks;
using Xamarin.Essentials;

namespace sApp.Models{
   #region "Base Class" 

   //Kiểu đối tượng : T, Table, O, Object, I, Interface
   public class sStore_T_Message:Mvvm.BindableBase{

       /// <summary>
       /// None of these fields is initialised, so a new message starts with every value null.
       /// </summary>
       private Guid? _id;
       private string _messageContent;
       private string _messageTime;
       private string _messageType;
       private string _messageFrom;
       private string _messageTo;
       private Guid? _idBranch;
       private Guid? _idOrg;


       //Thuộc tính Id
       //Id
       public Guid? Id{
           get{return _id;}
           set{
               // Unlike IdBranch and IdOrg, Id accepts null, so a message id can be cleared.
               if (SetProperty(ref _id, value)) {RaisePropertyChanged("Id");}
           }
       }

       //Nội dung tin nhắn
       public string MessageContent{
           get{return _messageContent;}
           set{
               if (SetProperty(ref _messageContent, value)) {RaisePropertyChanged("MessageContent");}
           }
       }
       
       //Ngày tháng gửi, nhận
       public string MessageTime{
           get{return _messageTime;}
           set{
               // MessageTime is a string, so no date format is parsed or checked here.
               if (SetProperty(ref _messageTime, value)) {RaisePropertyChanged("MessageTime");}
           }
       }

       //Loại tin nhắn, ví dụ: Tin buồn, tin vui,...
       public string MessageType{
           get{return _messageType;}
           set{
               if (SetProperty(ref _messageType, value)) {RaisePropertyChanged("MessageType");}
           }
       }

       //Người gửi
       public string MessageFrom{
           get{return _messageFrom;}
           set{
               if (SetProperty(ref _messageFrom, value)) {RaisePropertyChanged("MessageFrom");}
           }
       }

        //Người nhận
       public string MessageTo{
           get{return _messageTo;}
           set{
               if (SetProperty(ref _messageTo, value)) {RaisePropertyChanged("MessageTo");}
           }
       }

       //IdBranch = IdChiNhanh
       public Guid? IdBranch{
           get{return _idBranch;}
           set{
               // A null value skips the whole setter: the previous branch id is kept and no
               // notification is raised, so once set it cannot be cleared through this property.
               if ((value.HasValue) && (SetProperty(ref _idBranch, value))) 
               {RaisePropertyChanged("IdBranch");}
           }
       }


       //IdOrg
      public Guid? IdOrg{
           get{return _idOrg;}
           set{
               // The same null rule as IdBranch applies.
               if ((value.HasValue) && (SetProperty(ref _idOrg, value))) 
               {RaisePropertyChanged("IdOrg");}
           }
       }
   }
   #endregion



   #region "Lớp derived Class"
   #endregion

}
