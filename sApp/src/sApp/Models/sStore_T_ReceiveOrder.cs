using Corcav.Behaviors;
using Newtonsoft.Json;
using System;
using sApp.Favorite;

using Xamarin.Essentials;

namespace sApp.Models{
   #region "Base Class" 


   //Kiểu đối tượng : T, Table, O, Object, I, Interface
   //Phiếu bán hàng, phục vụ mua hàng
   public class sStore_T_ReceiveOrder : Mvvm.BindableBase{


        //Thuộc tính Id
       public Guid Id{get; set;}

       //Thuộc tính số thứ tự đơn hàng
       public string OrderNo { get; set; }

       //Thuộc tính ngày khởi tạo, cũng là ngày giao
       public Nullable<DateTime> CreationDate{get; set;}

       //Thuộc tính ngày khởi tạo, dạng chuỗi
       public string CreationDateEx { get; set; }

       //Ngày đặt hàng, có thể cách khác
       public Nullable<DateTime> OrderDate { get; set; }

       //Ngày đặt hàng, dạng chuỗi
       public string OrderDateEx { get; set; }

       //Ngày nhập vào hệ thống
       public Nullable<DateTime> InputDate{get; set;}

       //Ngày giao dạng chuỗi
       public string InputDateEx { get; set; }


       //Ngày đóng gói
       public Nullable<DateTime> PackageDate{get; set;}

       //Ngày giao dạng chuỗi
       public string PackageDateEx { get; set; }


       //Mã số khách hàng
       public string CustomerCode { get; set; }

       //Tên khách hàng
       public string CustomerName { get; set; }

       //Điện thoại khách hàng nhận
       public string CustomerPhone { get; set; }

       //Địa chỉ khách hàng
       public string CustomerAddress{ get; set; }



       //Trường phục vụ cho bán hàng: IsLocalOwn, bản địa, hay đặt mua từ nguồn khác
       public Nullable<bool> IsLocalOwner { get; set; }

       //IsExpanded, phiếu này đã được dán nhãn để xem lưu ý chốt, không bị xóa, chỉ kéo mở ra để xem
       public Nullable<bool> IsExpanded { get; set; }


       //Trường phục vụ kiểm tra chốt phiếu bán hàng, chuẩn bị đi ông địa: IsApproved
       //=true khi hoàn thành 1 phiếu bán hàng
       //Dùng để kiểm xoát lưu ý khi Số lượng đưa vào bán bằng = 0
       public Nullable<bool> IsApproved { get; set; }

       //IsFinished
       //=true khi đã xong nhiệm vụ trả hàng, tức là giao xong rồi thì vào form nhận tiền
       public Nullable<bool> IsFinished { get; set; }

       //Nếu dùng IsApproved là kiểu chữ thì sẽ xác định được trang thái đặt hàng ở mức độ nào
       //=1 --> Chưa trả cho nguồn đặt hàng
       //=2 --> Đã gửi cho nguồn đặt hàng
       //Dùng để kiểm xoát lưu ý khi Số lượng đưa vào bán bằng = 0
       public Nullable<long> IdOrderStatus{ get; set; }
       /// <summary>
       /// Only OrderStatus, the coordinates, the quantity and the display fields notify; the auto
       /// properties above change without telling the screen.
       /// </summary>
       private string _orderStatus;

       public string OrderStatus{
         get{return _orderStatus;}
         set{
            if (SetProperty(ref _orderStatus, value)){RaisePropertyChanged("OrderStatus");}
         }
       }

       //IdReturnPerson
       public Nullable<Guid> IdReturnPerson { get; set;}


       //IdProductOwn
       public Nullable<Guid> IdProductOwner { get; set; }


       //IdShop
       public Nullable<Guid> IdShop{ get; set; }


       //IdBranch = IdChiNhanh
       public Nullable<Guid> IdBranch{ get; set; }


       //IdOrg
       public Nullable<Guid> IdOrg{ get; set; }


       //Toa do gioi vi
       private string _latitude;

       public string Latitude{
          get{return _latitude;}
          set{
             if (SetProperty(ref _latitude, value))
             {RaisePropertyChanged("Latitude");}
          }
       }

       //Toa do kinh do
       private string _longtitude;

       public string Longtitude{
          get{return _longtitude;}
          set{
             if (SetProperty(ref _longtitude, value))
             {RaisePropertyChanged("Longtitude");}
          }
       }

        //So luong sản phẩm
        private Int64? _quantity;

       public Int64? Quantity{
          get{return _quantity;}
          set{
             // QuantityEx is rebuilt from Quantity with 2 passed to ConvertToVNNumber, where the
             // prices elsewhere pass 0.
             if (SetProperty(ref _quantity, value)){
                RaisePropertyChanged("Quantity");
                // A null Quantity gives an empty string to ConvertToVNNumber.
                QuantityEx = UString.ConvertToVNNumber(_quantity.ToString(), 2);
             }
          }
      }


       //So luong dùng hiển thị Ex, kiểu chuỗi
       private string _quantityEx;

       public string QuantityEx{
          get{return _quantityEx;}
          set{
             // Setting QuantityEx does not parse back into Quantity here, unlike the detail and
             // product classes.
             if (SetProperty(ref _quantityEx, value)){ RaisePropertyChanged("QuantityEx");}
          }
       }



       //Phục vụ mục đích hiển thị trên giao diện ==========================

       //Lưu chú thích cho BindingContext để đưa lên giao diện
       private string _chosenCaption;

       public string ChosenCaption{
           get{return _chosenCaption;}
           set{
               if (SetProperty(ref _chosenCaption, value)) {RaisePropertyChanged("ChosenCaption");}
           }
       }//=====>Hết Lưu chú thích cho BindingContext để đưa lên giao diện

       //Lưu trạng thái, Selected cho BindingContext để đưa lên giao diện
       private string _chosenColor;

       public string ChosenColor{
           get{return _chosenColor;}
           set{
               if (SetProperty(ref _chosenColor, value)) {RaisePropertyChanged("ChosenColor");}
           }
       }//=====>Hết Lưu trạng thái, Selected cho BindingContext để đưa lên giao diện

       //Thêm để thay thế cho hàm IsSelected(), IsDisplayExtra = true thì hiển thị thông tin mở rộng
       private bool? _isDisplayExtra = false;

       /// <summary>
       /// Starts as false; null is ignored, so it stays true or false.
       /// </summary>
       public bool? IsDisplayExtra{
           get{return _isDisplayExtra;}
           set{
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
