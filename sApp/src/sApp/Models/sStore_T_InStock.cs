using Corcav.Behaviors;
using Newtonsoft.Json;
using System;
using Newtonsoft.Json;
using sApp;

using Xamarin.Essentials;
using Xamarin.Forms;
using sApp.Favorite;
using Corcav.Behaviors;


namespace sApp.Models{
   #region "Base Class" 


   //Kiểu đối tượng : T, Table, O, Object, I, Interface
   public class sStore_T_InStock:Mvvm.BindableBase {


       /// <summary>
       /// Mã code của sản phẩm
       /// </summary>
       public string Code { get; set; }

       /// <summary>
       /// Tên sản phẩm
       /// </summary>
       public string Name { get; set; }

       /// <summary>
       /// Đơn vị tính
       /// </summary>
       public string Unit { get; set; }

       /// <summary>
       /// Số lượng vào
       /// </summary>
       public long? QuantityIn { get; set; }

       /// <summary>
       /// Số lượng ra
       /// </summary>
       public long? QuantityOut { get; set; }

       /// <summary>
       /// Số lượng trên Database, SL quản lý trong kho
       /// </summary>
       public long? Quantity { get; set; }









   }
   #endregion










   #region "Lớp derived Class"
   #endregion

}
