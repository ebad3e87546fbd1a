using Corcav.Behaviors;
using Newtonsoft.Json;
using sApp.Favorite;
using System;
using Xamarin.Essentials;

namespace sApp.Models
{
   #region "Base Class" 


   //Kiểu đối tượng : T, Table, O, Object, I, Interface
   public class sStore_T_ReceiveReturnQuantity : Mvvm.BindableBase
   {

      //Thuộc tính Id
      public long Id{ get; set; }

      //Ngày nhập phiếu trả hàng
      public DateTime? OrderDate{ get; set; }

      //Ngày nhập phiếu trả hàng, dạng chuỗi
      public string OrderDateEx{ get; set; }

      //ID của sảm phẩm gốc
      public Guid? IdProductOwner{ get; set; }

      //ID của sản phẩm trả về, khác biệt
      public Guid? IdProduct{ get; set; }

      //Mã sản phẩm
      public string Code{ get; set; }

      //Tên sản phẩm
      public string Name{ get; set; }

      //Đơn vị tính
      public string Unit{ get; set; }

      //Mã người trả hàng
      public string StaffCode{ get; set; }

      //Tên người trả hàng
      public string StaffName{ get; set; }

      //Mã KH
      public string CustomerCode{ get; set; }

      //Tên KH
      public string CustomerName{ get; set; }

      //Số lượng nhận vào, dương
      public long? QuantityIn{ get; set; }

      //Số lượng xuất ra, âm
      public long? QuantityOut{ get; set; }

      //Số lượng còn lại, được tồn tại bao lâu, giữ tồn số lượng, âm dương tùy phiếu nhập xuất
      public long? Quantity{ get; set; }



      //IdShop
      public Guid? IdShop{ get; set; }



      //IdBranch = IdChiNhanh
      public Guid? IdBranch{ get; set; }



      //IdOrg
      public Guid? IdOrg{ get; set; }


      //Phục vụ mục đích hiển thị trên giao diện ==========================

      //Lưu chú thích cho BindingContext để đưa lên giao diện
      private string _chosenCaption;

      /// <summary>
      /// Only the three display properties below notify; the plain auto properties above change
      /// silently, so a bound screen does not refresh when they are set.
      /// </summary>
      public string ChosenCaption{
         get{return _chosenCaption;}
         set{
            if (SetProperty(ref _chosenCaption, value)){RaisePropertyChanged("ChosenCaption");}

         }
      }

      //Hết Lưu chú thích cho BindingContext để đưa lên giao diện

      //Lưu trạng thái, Selected cho BindingContext để đưa lên giao diện
      private string _chosenColor;

      public string ChosenColor{
         get{return _chosenColor;}
         set{
            if (SetProperty(ref _chosenColor, value)){RaisePropertyChanged("ChosenColor");}
         }
      }
      //Hết Lưu trạng thái, Selected cho BindingContext để đưa lên giao diện

      //Thêm để thay thế cho hàm IsSelected(), IsDisplayExtra = true thì hiển thị thông tin mở rộng
      private bool? _isDisplayExtra;

      public bool? IsDisplayExtra{
         get{return _isDisplayExtra;}
         set{
            // Null is ignored, and the field starts as null, so after the first true or false it
            // can never go back to null.
            if ((value.HasValue) && (SetProperty(ref _isDisplayExtra, value))){RaisePropertyChanged("IsDisplayExtra");}
         }
      }


      //Hết dành cho hiển thị lên giao diện====================


   }
   #endregion










   #region "Lớp derived Class"
   #endregion

}
