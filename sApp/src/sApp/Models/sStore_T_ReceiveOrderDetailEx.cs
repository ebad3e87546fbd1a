using Corcav.Behaviors;
using Newtonsoft.Json;
using System;
using Syncfusion.XForms.ProgressBar;
using Xamarin.Essentials;
using sApp.Favorite;
using System.Globalization;

namespace sApp.Models{
    /// <summary>
    /// A line of a receive order; Quantity and QuantityEx go one way only: the text sets the
    /// number, the number does not set the text.
    /// </summary>
    public class sStore_T_ReceiveOrderDetailEx:Mvvm.BindableBase{


       //Thuộc tính Id
       public Guid? Id{get; set;}

       //ID để trỏ về thông tin cho đơn bán hàng BASE
       public Guid? MakeReceiveOrderId{get; set;}

       //ID để trỏ về thông tin của Đơn hàng
       public Guid? IdReceiveOrder{get; set;}

        //Số phiếu, tạm lưu ở đây
        public string OrderNo{get; set;}

       //ID của sảm phẩm gốc
       public Guid? IdProductOwner{get; set;}


       //ID của sản phẩm trả về, khác biệt
       public Guid? IdProduct{get; set;}



       //Tham chiếu
       public string Tag { get; set; }

       //Mã code
       private string _code;
       public string Code{
           get{return _code;}
           set{
               if (SetProperty(ref _code, value)) {RaisePropertyChanged("Code");}
           }
       }

       //Tên
       private string _name;
       public string Name{
           get{return _name;}
           set{
               if (SetProperty(ref _name, value)) {RaisePropertyChanged("Name");}
           }
       }

        //Gia nhap
       private long? _priceIn;
       public long? PriceIn{
           get{return _priceIn;}
           set{
               if (SetProperty(ref _priceIn, value)) {
                    RaisePropertyChanged("PriceIn");
                    // A null PriceIn gives an empty string to ConvertToVNNumber.
                    PriceInEx = UString.ConvertToVNNumber(_priceIn.ToString(), 0);
               }
           }
       }

       private string _priceInEx;
       public string PriceInEx{
           get{return _priceInEx;}
           set{
               if (SetProperty(ref _priceInEx, value)) {RaisePropertyChanged("PriceInEx");}
           }
       }

       //Dung lượng đơn hàng quy thành số
       private long? _quantity;
       public long? Quantity{
           get{return _quantity;}
           set{
               if (SetProperty(ref _quantity, value)) {RaisePropertyChanged("Quantity");}
           }
       }

       //Dung lượng đơn hàng quy thành chuỗi để xuất hiện trên xfrom
       private string _quantityEx;
       public string QuantityEx{
           get{return _quantityEx;}
           set{
               if (SetProperty(ref _quantityEx, value)) {
                   RaisePropertyChanged("QuantityEx");
                   // vi-VN parsing: "2.500" becomes 2500. Bad or oversized text is swallowed and
                   // Quantity keeps its old value, so the two can disagree.
                   try {Quantity = Int64.Parse(_quantityEx,new CultureInfo("vi-VN", true));}
                   catch {}
               }
           }
       }

        //So luong sản phẩm
        private long? _amount;
       public long? Amount{
          get{return _amount;}
          set{
             if (SetProperty(ref _amount, value)){
                    RaisePropertyChanged("Amount");
                    // AmountEx is rebuilt from Amount on every change; setting AmountEx alone does
                    // not change Amount.
                    AmountEx = UString.ConvertToVNNumber(_amount.ToString(), 0);
             }
          }
      }   

       //So luong dùng hiển thị Ex, kiểu chuỗi
       private string _amountEx;
       public string AmountEx{
          get{return _amountEx;}
          set{
             if (SetProperty(ref _amountEx, value)){ RaisePropertyChanged("AmountEx");}
          }
       }

       //Đơn vị tính
       public string Unit{get; set;}

       //Mã nhân viên mua hàng
       public string StaffCode { get; set; }

       //Tên nhân viên mua hàng
       public string StaffName { get; set; }

       //Mã số khách hàng
       public string CustomerCode { get; set; }

       //Tên khách hàng
       public string CustomerName { get; set; }


       //IsExpanded
       public Nullable<bool> IsExpanded { get; set; }

       //IsInput --> kiểm xoát trạng thái sửa lại dữ liệu
       public Nullable<bool> IsInput { get; set; }


        //IdShop
       public Nullable<Guid> IdShop{get; set;}


       //IdBranch = IdChiNhanh
       public Nullable<Guid> IdBranch{get; set;}



       //IdOrg
       public Nullable<Guid> IdOrg{get; set;}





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
       private bool? _isDisplayExtra;

       /// <summary>
       /// Starts as null here, unlike the other classes; once set true or false, null assignments
       /// are ignored.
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
}
