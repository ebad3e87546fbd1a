using Corcav.Behaviors;
using Newtonsoft.Json;
using System;
using System.Threading .Tasks;
using Xamarin.Essentials;

namespace sApp.Models{
   #region "Base Class" 
   

   //Kiểu đối tượng : T, Table, O, Object, I, Interface
   public class sStore_T_Customer:Mvvm.BindableBase{

       
       /// <summary>
       /// Backing fields for the bindable properties below; each setter announces a change only
       /// when SetProperty reports the value actually differs.
       /// </summary>
       private Guid _id;
       private string _userName;
       private string _password;
       private string _code;
       private string _name;
       private string _phone;
       private string _email;
       private string _address;
       private string _latitude;
       private string _longtitude;
       private string _chosenCaption;
       private string _chosenColor;
       private Location _location;
       /// <summary>
       /// The only field named with a capital after the underscore; DeviceId reads and writes it.
       /// </summary>
       private string _DeviceId;
       private Guid? _idUser;
       private Guid? _idShop;
       private Guid? _idBranch;
       private Guid? _idOrg;
       private string _contactName;
       private string _contactPhone;
       private bool? _isDisplayExtra = false;

       //Thuộc tính Id
       public Guid Id{
           get{return _id;}
           set{
               // SetProperty already reports the change, so this second RaisePropertyChanged sends
               // a second notification for the same name; screens just refresh twice.
               if (SetProperty(ref _id, value)) {RaisePropertyChanged("Id");}
           }
       }
       
       
       
       //ID của thiết bị
       public string DeviceId{
           get{return _DeviceId;}
           set{
               if (SetProperty(ref _DeviceId, value)) {RaisePropertyChanged("DeviceId");}
           }
       }

       //ID của người dùng, do mình tự sinh ra
       public Guid? IdUser{
           get{return _idUser;}
           set{
               if (SetProperty(ref _idUser, value)) {RaisePropertyChanged("IdUser");}
           }
       }

       //UserName
       public string UserName{
           get{return _userName;}
           set{
               // Setting UserName always overwrites Phone with the same text, so any phone set
               // earlier is lost. Set Phone after UserName if the two must differ.
               if (SetProperty(ref _userName, value)) {
                    // Phone goes through its own SetProperty, so Phone's change is announced
                    // before UserName's.
                    Phone = UserName; //User name chính là phone nên sẽ mặc định gán cho DienThoai
                    RaisePropertyChanged("UserName");
               }
           }
       }

       //Password
       public string Password{
           get{return _password;}
           set{
               if (SetProperty(ref _password, value)) {RaisePropertyChanged("Password");}
           }
       }


       //Mã code
       public string Code{
           get{return _code;}
           set{
               if (SetProperty(ref _code, value)) {RaisePropertyChanged("Code");}
           }
       }

       //Tên, Name
       public string Name{
           get{return _name;}
           set{
               if (SetProperty(ref _name, value)) {RaisePropertyChanged("Name");}
           }
       }

       //Điện thoại, Phone
       public string Phone{
           get{return _phone;}
           set{
               if (SetProperty(ref _phone, value)) {RaisePropertyChanged("Phone");}
           }
       }

       //Email 
       public string Email{
           get{return _email;}
           set{
               if (SetProperty(ref _email, value)) {RaisePropertyChanged("Email");}
           }
       }

       //Địa chỉ
       public string Address{
           get{return _address;}
           set{
               if (SetProperty(ref _address, value)) {RaisePropertyChanged("Address");}
           }
       }

       //Người liên hệ chính
       public string ContactName{
           get{return _contactName;}
           set{
               if (SetProperty(ref _contactName, value)) {RaisePropertyChanged("ContactName");}
           }
       }

       //Số điện thoại liên hệ chính
       public string ContactPhone{
           get{return _contactPhone;}
           set{
               if (SetProperty(ref _contactPhone, value)) {RaisePropertyChanged("ContactPhone");}
           }
       }


       //Vĩ độ
       public string Latitude{
           get{return _latitude;}
           set{
               if (SetProperty(ref _latitude, value)) {RaisePropertyChanged("Latitude");}
           }
       }

       //Kinh độ
       public string Longtitude{
           get{return _longtitude;}
           set{
               if (SetProperty(ref _longtitude, value)) {RaisePropertyChanged("Longtitude");}
           }
       }

       //Lưu tọa độ của GPS 
       public Location GPSLocation {
           // Location is a Xamarin.Essentials type; SetProperty compares it by reference, so
           // changing a field inside the same Location object raises nothing.
           get{return _location;}
           set {
               if (SetProperty(ref _location, value)) {RaisePropertyChanged("GPSLocation");}
           }
       }


       //ID của kho
       public Guid? IdShop{
           get{return _idShop;}
           set{
               // A null value is ignored, not stored: once IdShop holds a Guid it can never be
               // cleared back to null through this setter.
               if ((value.HasValue) && (SetProperty(ref _idShop, value))) 
               {RaisePropertyChanged("IdShop");}
           }
       }


       //IdBranch = IdChiNhanh
       public Guid? IdBranch{
           get{return _idBranch;}
           set{
               // Same rule as IdShop: null is dropped, so IdBranch cannot be reset to null.
               if ((value.HasValue) && (SetProperty(ref _idBranch, value))) 
               {RaisePropertyChanged("IdBranch");}
           }
       }


       //IdOrg
      public Guid? IdOrg{
           get{return _idOrg;}
           set{
               // Same rule: null is dropped, so IdOrg cannot be reset to null.
               if ((value.HasValue) && (SetProperty(ref _idOrg, value))) 
               {RaisePropertyChanged("IdOrg");}
           }
       }

       //Phục vụ mục đích hiển thị trên giao diện ==========================

       //Lưu chú thích cho BindingContext để đưa lên giao diện
       public string ChosenCaption{
           get{return _chosenCaption;}
           set{
               if (SetProperty(ref _chosenCaption, value)) {RaisePropertyChanged("ChosenCaption");}
           }
       }//=====>Hết Lưu chú thích cho BindingContext để đưa lên giao diện

       //Lưu trạng thái, Selected cho BindingContext để đưa lên giao diện
       public string ChosenColor{
           get{return _chosenColor;}
           set{
               if (SetProperty(ref _chosenColor, value)) {RaisePropertyChanged("ChosenColor");}
           }
       }//=====>Hết Lưu trạng thái, Selected cho BindingContext để đưa lên giao diện

       //Thêm để thay thế cho hàm IsSelected(), IsDisplayExtra = true thì hiển thị thông tin mở rộng
       public bool? IsDisplayExtra {
           // Starts as false rather than null, so bindings see a definite value before anything is
           // set.
           get{return _isDisplayExtra;}
           set{
               // Null is ignored, so the value only ever switches between true and false after
               // start.
               if ((value.HasValue) && (SetProperty(ref _isDisplayExtra, value))) 
               {RaisePropertyChanged("IsDisplayExtra");}
           }
       }

       //Hết dành cho hiển thị lên giao diện====================


   }
   #endregion










   #region "Lớp derived Class"
   #endregion

}
