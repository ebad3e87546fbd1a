using Corcav.Behaviors;
using Newtonsoft.Json;
using sApp.Favorite;
using System;
using System.Globalization;

namespace sApp.Models{
   #region "Base Class" 

   //Kiểu đối tượng : T, Table, O, Object, I, Interface
   public class sStore_T_Product:Mvvm.BindableBase{

        //Thuộc tính Id
       private Guid _id;
       public Guid Id{
           get{return _id;}
           set{
               if (SetProperty(ref _id, value)) {RaisePropertyChanged("Id");}
           }
       }




        //Mã code
       private string _code;
       public string Code{
           get{return _code;}
           set{
               if (SetProperty(ref _code, value)) {RaisePropertyChanged("Code");}
           }
       }


        //Tên, Name
       private string _name;
       public string Name{
           get{return _name;}
           set{
               if (SetProperty(ref _name, value)) {RaisePropertyChanged("Name");}
           }
       }


        //Hình ảnh hiển thị 
        private string _imageURI = @"https://vignette.wikia.nocookie.net/tu-chan-lieu-thien-quan/images/1/12/No-image-news.png/revision/latest?cb=20191022055835&path-prefix=vi";
       /// <summary>
       /// The default value is shown until a real image address is assigned.
       /// </summary>
       public string ImageURI{
           get{return _imageURI;}
           set{
               if (SetProperty(ref _imageURI, value)) {RaisePropertyChanged("ImageURI");}
           }
       }


        //Giá nhập chiết khấu
       private long? _priceIn;
       public long? PriceIn{
           get{return _priceIn;}
           set{
               // PriceInEx is refreshed after every change of PriceIn, so the two stay in step
               // only if PriceInEx is not set on its own afterwards.
               if (SetProperty(ref _priceIn, value)) {
                    RaisePropertyChanged("PriceIn");
                    // A null price gives an empty string from ToString, which is what
                    // ConvertToVNNumber then receives; 0 is passed as the second argument.
                    PriceInEx = UString.ConvertToVNNumber(_priceIn.ToString(), 0);
               }
           }
       }


        //Bổ xung cho nghiệp vụ tính tiền trả lại hàng
        //Giá bán cũ, đã bán trước đây
        private long? _priceOutOld;
        public long? PriceOutOld{
            get{return _priceOutOld;}
            set{
                if (SetProperty(ref _priceOutOld, value))
                {
                    RaisePropertyChanged("PriceOutOld");
                    // Keeps PriceOutOldEx in step with PriceOutOld the same way PriceIn does.
                    PriceOutOldEx = UString.ConvertToVNNumber(_priceOutOld.ToString(), 0);
                }
            }
        }



        //Giá bán 
        private long? _priceOut;
        public long? PriceOut{
           get{return _priceOut;}
           set{
               if (SetProperty(ref _priceOut, value)) {
                        RaisePropertyChanged("PriceOut");
                        // PriceOutEx follows PriceOut; setting PriceOutEx directly does not change
                        // PriceOut.
                        PriceOutEx = UString.ConvertToVNNumber(_priceOut.ToString(), 0);
               }
           }
        }

        //Số lượng, số lượng quản lý
        private long _quantity;

        /// <summary>
        /// Quantity is not turned back into QuantityEx, so setting Quantity alone leaves the text
        /// showing the old number.
        /// </summary>
        public long Quantity{
            get{return _quantity;}
            set{
                if (SetProperty(ref _quantity, value)) {
                        RaisePropertyChanged("Quantity");                
                }
            }
        }

        //Số lượng, dạng chuỗi nhập vào
        private string _quantityEx = "0";

        public string QuantityEx{
            get{return _quantityEx;}
            set{
                if (SetProperty(ref _quantityEx, value)) {
                        RaisePropertyChanged("QuantityEx");
                        // Parsed with vi-VN rules, where "." groups thousands: "1.200" becomes
                        // 1200. Text that does not parse or is too large for Int64 is swallowed,
                        // so Quantity keeps its previous value while QuantityEx shows the bad
                        // text.
                        try {Quantity = Int64.Parse(_quantityEx,new CultureInfo("vi-VN", true));}
                    catch {}
                }
            }
        }




        //Giá nhập chiết khấu dạng hiển thị chuỗi
       private string _priceInEx;
       public string PriceInEx{
           get{return _priceInEx;}
           set{
               if (SetProperty(ref _priceInEx, value)) {RaisePropertyChanged("PriceInEx");}
           }
       }

        //Giá bán cũ, đã bán trước đây, dạng chuỗi, nhập kho
        private string _priceOutOldEx;

        public string PriceOutOldEx{
            get{return _priceOutOldEx;}
            set{
                if (SetProperty(ref _priceOutOldEx, value))
                {
                    RaisePropertyChanged("PriceOutOldEx");
                }
            }
        }

        //Giá bán dạng hiển thị chuỗi
       private string _priceOutEx;

       public string PriceOutEx{
           get{return _priceOutEx;}
           set{
               if (SetProperty(ref _priceOutEx, value)) {RaisePropertyChanged("PriceOutEx");}
           }
       }



        //Bổ xung cho số lượng
        private long? _ammount;
        public long? Ammount{
            get{return _ammount;}
            set{
                if (SetProperty(ref _ammount, value)) {RaisePropertyChanged("Ammount");}
            }
        }

        //Chuỗi cho số lượng sản
        private string _ammountEx;

        public string AmmountEx{
            get{return _ammountEx;}
            set{
                if (SetProperty(ref _ammountEx, value)) {RaisePropertyChanged("AmmountEx");}
            }
        }

        //Thời gian từ lúc book tới lúc ship
        private long? _mixTime;

        public long? MixTime{
            get{return _mixTime;}
            set{
                if (SetProperty(ref _mixTime, value)) {RaisePropertyChanged("MixTime");}
            }
        }



        //Đơn vị tình
        private Guid? _idUnit; 

        public Guid? IdUnit{
            get{return _idUnit;}
            set{
                if (SetProperty(ref _idUnit, value)) {RaisePropertyChanged("IdUnit");}
            }
        }

        //Đơn vị tình, dạng chuỗi để xuất hiện trên danh sách
        private string _unit;

        public string Unit{
            get{return _unit;}
            set{
                if (SetProperty(ref _unit, value)) {RaisePropertyChanged("Unit");}
            }
        }





        //Nhóm sản phẩm
        private Guid? _idProductGroup;

        public Guid? IdProductGroup{
            get{return _idProductGroup;}
            set{
                if (SetProperty(ref _idProductGroup, value)) {RaisePropertyChanged("IdProductGroup");}
            }
        }

        //Nhóm sản phẩm, dạng chuỗi tên
        private string _productGroup;
        public string ProductGroup{
            get{return _productGroup;}
            set{
                if (SetProperty(ref _productGroup, value)) {RaisePropertyChanged("ProductGroup");}
            }
        }



        //Loại sản phẩm, loại = thuộc tính + ID1 + ID2 +...
        private Guid? idProductKind;
        

        public Guid? IdProductKind{
            get{return idProductKind;}
            set{
                // The backing field has no underscore, unlike the rest of the class.
                if (SetProperty(ref idProductKind, value)) {RaisePropertyChanged("IdProductKind");}
            }
        }





        //Trạng thái của sản phẩm
        private string _status;
       public string Status{
           get{return _status;}
           set{
               if (SetProperty(ref _status, value)) {RaisePropertyChanged("Status");}
           }
       }


        //Ghi chú về sản phẩm
        private string _note;
       public string Note{
           get{return _note;}
           set{
               if (SetProperty(ref _note, value)) {RaisePropertyChanged("Note");}
           }
       }
        


        //Có giảm giá hay không?
        private bool? _isDiscount;

       public bool? IsDiscount{
           get{return _isDiscount;}
           set{
               // Null is ignored, so IsDiscount cannot be reset to null once set.
               if ((value.HasValue) && (SetProperty(ref _isDiscount, value))) 
               {RaisePropertyChanged("IsDiscount");}
           }
       }

        //IdShop
       private Guid? _idShop;
       public Guid? IdShop{
           get{return _idShop;}
           set{
               if ((value.HasValue) && (SetProperty(ref _idShop, value))) 
               {RaisePropertyChanged("IdShop");}
           }
       }

        //IdBranch = IdChiNhanh
       private Guid? _idBranch;
       public Guid? IdBranch{
           get{return _idBranch;}
           set{
               if ((value.HasValue) && (SetProperty(ref _idBranch, value))) 
               {RaisePropertyChanged("IdBranch");}
           }
       }


       //IdOrg
       private Guid? _idOrg;
      public Guid? IdOrg{
           get{return _idOrg;}
           set{
               if ((value.HasValue) && (SetProperty(ref _idOrg, value))) 
               {RaisePropertyChanged("IdOrg");}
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
       /// Starts as false; null assignments are ignored, so it stays true or false.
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
