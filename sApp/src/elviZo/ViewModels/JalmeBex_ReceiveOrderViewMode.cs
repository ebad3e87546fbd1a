using System;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Windows.Input;
using elviZo.Models;
using System.Data;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Collections.Generic;
using elviZo.Azures;
using elviZo.Views;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_ReceiveOrderViewMode))]

namespace elviZo.ViewModels
{
    /// <summary>
    /// This is the shared view model for the purchase-order screens: the new-order cart, editing a
    /// saved order, the open-order list, the received-goods report and receipt printing. Several
    /// pages use it and switch behaviour through PageTitle and IsEditLoaded.
    /// </summary>
    public class JalmeBex_ReceiveOrderViewMode : ViewModelBase
    {
        /// <summary>
        /// These are resolved on every access. A registered DependencyService implementation is
        /// preferred, and a new local store is created when none is registered.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_User> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_User>>() ?? new JalmeBex_UserDataStore(); // DataStore L_Profile
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveOrder> DataStoreReceiveOrder => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrder>>() ?? new JalmeBex_ReceiveOrderDataStore(); // DataStore JalmeBex_L_ReceiveOrder
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList> DataStoreReceiveOrderList => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList>>() ?? new JalmeBex_ReceiveOrderListDataStore(); // DataStore JalmeBex_L_ReceiveOrder
        /// <summary>
        /// This is a field, not a property. It is created once per view model, and no
        /// DependencyService lookup is done for it.
        /// </summary>
        public JalmeBex_ReceiveOrderDetailExDataStore DataStoreReceiveOrderDetailEx = new JalmeBex_ReceiveOrderDetailExDataStore(); // DataStore JalmeBex_L_ReceiveOrder



        private readonly IToastService _toastService;
        private readonly IBlueToothService _blueToothService;

        // Các hàm dựng
        public JalmeBex_ReceiveOrderViewMode()
        {
            _isEditLoaded = false;
            // Tạo ra giá trị mặc định cho biến ngày
            var bDate_1 = System.DateTime.Now;
            // Subtracting (Day - 1) days gives the first day of the current month, taken at
            // midnight. For example, on the 17th at 10:30, 16 days are subtracted, which gives the
            // 1st at 00:00, as the property setter's midnight truncation would.
            _fromDate = bDate_1.AddDays(-System.DateTime.Now.Day + 1).Date;  // Ngày đầu tiên của tháng
            var bDate_2 = System.DateTime.Now;
            // Adding (DaysInMonth - Day) days gives the last day of the month. For example, on the
            // 17th of a 30-day month, 13 days are added, which gives the 30th, taken at 23:59:59
            // so the whole day is in the range.
            _toDate = bDate_2.Date.AddDays(System.DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month) - System.DateTime.Now.Day).Add(new TimeSpan(23, 59, 59));  // Ngày cuối tháng


            // Tạo ra giá trị mặc định
            PageTitle = "Đặt đơn hàng mua";
            // The placeholder names double as "not chosen" markers. The save commands compare the
            // vendor Name against the exact text "Tên nhà cung cấp" to decide whether a vendor was
            // picked.
            Table = new JalmeBex_T_Table(); Table.Name = "Chọn bàn";
            TableForEdit = new JalmeBex_T_Table(); TableForEdit.Name = "Chọn bàn";
            Vendor = new sApp.Models.JalmeBex_T_Vendor(); Vendor.Name = "Tên nhà cung cấp"; Vendor.Phone = "Số điện thoại";
            VendorForEdit = new sApp.Models.JalmeBex_T_Vendor(); VendorForEdit.Name = "Tên nhà cung cấp"; VendorForEdit.Phone = "Số điện thoại";
            SelectedItem = new Models.JalmeBex_T_ReceiveOrder();
            SelectedProduct = new JalmeBex_T_Product();
            // The collections are created here because the commands call Clear, Add and Sum on
            // them without checking for null.
            Items = new ObservableCollection<JalmeBex_T_ReceiveOrder>();
            DetailItems = new ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx>();
            CartProducts = new ObservableCollection<JalmeBex_T_Product>();
            

            // Kết nối tới thiết bị
            _toastService = DependencyService.Get<IToastService>();
            _blueToothService = DependencyService.Get<IBlueToothService>();

        }

        // Các hàm, giá trị bổ trợ
        private ObservableCollection<JalmeBex_T_ReceiveOrder> _items;
        private string _pageTitle;
        private ObservableCollection<JalmeBex_T_Product> _productCart;
        private string _editCartQuantity;
        private JalmeBex_T_ReceiveOrder _selectedItem;
        private string _addCartQuantity;
        private string _totalAmountEx;
        private JalmeBex_T_Product _selectedProduct;

        private JalmeBex_T_Vendor _customer;

        private ObservableCollection<JalmeBex_T_ReceiveOrder> _curItems;

        private ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx> _detailItems;
        private JalmeBex_T_ReceiveOrderDetailEx _selectedDetailItem;
        private bool? _isEditLoaded;

        private JalmeBex_T_Vendor _customerForEdit;

        private JalmeBex_T_Table _table;

        private JalmeBex_T_Table _tableForEdit;

        private DateTime _fromDate;
        private DateTime _toDate;
        private bool? _isDisplayVendor;
        private string _totalQuantityEx;

        //Header Infomation

        // Tên tiêu đề của View
        public string PageTitle
        {
            get => _pageTitle;     // Get the value and return it
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));            // thông báo đã thay đổi giá trị
            }
        }

        //Header Infomation

        // Kiểm tra sự kiện nạp dữ liệu cho trang EditPage
        public bool? IsEditLoaded
        {
            get => _isEditLoaded;     // Get the value and return it
            set
            {
                if (SetProperty(ref _isEditLoaded, value))
                    RaisePropertyChanged(nameof(IsEditLoaded));            // thông báo đã thay đổi giá trị
            }
        }

        //Header Infomation

        // Kiểm tra hiển thị Vendors trong view JalmeBex_POEditView
        public bool? IsDisplayVendor
        {
            get => _isDisplayVendor;     // Get the value and return it
            set
            {
                if (SetProperty(ref _isDisplayVendor, value))
                    RaisePropertyChanged(nameof(IsDisplayVendor));            // thông báo đã thay đổi giá trị
            }
        }

        // Block Header Infomation

        // Bàn
        public JalmeBex_T_Table Table
        {
            get => _table;     // Get the value and return it
            set
            {
                if (SetProperty(ref _table, value))
                    RaisePropertyChanged(nameof(Table));            // thông báo đã thay đổi giá trị
            }
        }

        // Bàn
        public JalmeBex_T_Table TableForEdit
        {
            get => _tableForEdit;     // Get the value and return it
            set
            {
                if (SetProperty(ref _tableForEdit, value))
                    RaisePropertyChanged(nameof(TableForEdit));            // thông báo đã thay đổi giá trị
            }
        }

        // Block Header Infomation

        // Nhà cung cấp
        public JalmeBex_T_Vendor Vendor
        {
            get => _customer;     // Get the value and return it
            set
            {
                if (SetProperty(ref _customer, value))
                    RaisePropertyChanged(nameof(Vendor));            // thông báo đã thay đổi giá trị
            }
        }

        // Block Header Infomation

        // Nhà cung cấp
        public JalmeBex_T_Vendor VendorForEdit
        {
            get => _customerForEdit;     // Get the value and return it
            set
            {
                if (SetProperty(ref _customerForEdit, value))
                    RaisePropertyChanged(nameof(VendorForEdit));            // thông báo đã thay đổi giá trị
            }
        }

        //List JalmeBex_T_Product

        // Các danh sách sản phẩm
        public ObservableCollection<JalmeBex_T_Product> CartProducts
        {
            get => _productCart;     // Get the value and return it
            set
            {
                if (SetProperty(ref _productCart, value))
                    RaisePropertyChanged(nameof(CartProducts));            // thông báo đã thay đổi giá trị
            }
        }

        //Một Product được chọn
        public JalmeBex_T_Product SelectedProduct
        {
            get => _selectedProduct;     // Get the value and return it
            set
            {
                if (SetProperty(ref _selectedProduct, value))  // So sánh giá trị hiện tại và giá trị thiết lập
                    RaisePropertyChanged(nameof(SelectedProduct));
            }
        }

        //List JalmeBex_T_PO

        // Giá trị được chọn
        public JalmeBex_T_ReceiveOrder SelectedItem
        {
            get => _selectedItem;     // Get the value and return it
            set
            {
                if (SetProperty(ref _selectedItem, value))  // So sánh giá trị hiện tại và giá trị thiết lập
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        // Danh  sách các mục
        public ObservableCollection<JalmeBex_T_ReceiveOrder> Items
        {
            get => _items;     // Get the value and return it
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));            // thông báo đã thay đổi giá trị
            }
        }

        // Giá trị được chọn
        public JalmeBex_T_ReceiveOrderDetailEx SelectedDetailItem
        {
            get => _selectedDetailItem;     // Get the value and return it
            set
            {
                if (SetProperty(ref _selectedDetailItem, value))  // So sánh giá trị hiện tại và giá trị thiết lập
                    RaisePropertyChanged(nameof(SelectedDetailItem));
            }
        }

        // Danh  sách các mục
        public ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx> DetailItems
        {
            get => _detailItems;     // Get the value and return it
            set
            {
                if (SetProperty(ref _detailItems, value))
                    RaisePropertyChanged(nameof(DetailItems));            // thông báo đã thay đổi giá trị
            }
        }

        // Danh  sách các mục
        public ObservableCollection<JalmeBex_T_ReceiveOrder> CurItems
        {
            get => _curItems;     // Get the value and return it
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged(nameof(CurItems));            // thông báo đã thay đổi giá trị
            }
        }

        // Số lượng hàng thêm vào
        public string AddCartQuantity
        {
            get => _addCartQuantity;     // Get the value and return it
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                    RaisePropertyChanged(nameof(AddCartQuantity));            // thông báo đã thay đổi giá trị
            }
        }

        // Số lượng hàng thêm vào
        public string EditCartQuantity
        {
            get => _editCartQuantity;     // Get the value and return it
            set
            {
                if (SetProperty(ref _editCartQuantity, value))
                    RaisePropertyChanged(nameof(EditCartQuantity));            // thông báo đã thay đổi giá trị
            }
        }

        // Số lượng hàng theo danh sách chi tiết
        public string TotalQuantityEx
        {
            get => _totalQuantityEx;     // Get the value and return it
            set
            {
                if (SetProperty(ref _totalQuantityEx, value))
                    RaisePropertyChanged(nameof(TotalQuantityEx));            // thông báo đã thay đổi giá trị
            }
        }

        // Thành tiền theo danh sách chi tiết
        public string TotalAmountEx
        {
            get => _totalAmountEx;     // Get the value and return it
            set
            {
                if (SetProperty(ref _totalAmountEx, value))
                    RaisePropertyChanged(nameof(TotalAmountEx));            // thông báo đã thay đổi giá trị

            }
        }

        #region DataAined

        // Ngày thực hiện
        public DateTime FromDate
        {
            get => _fromDate;     // Get the value and return it
            set
            {
                if (SetProperty(ref _fromDate, value))
                {
                    // The setter stores the raw value first and then overwrites the backing field
                    // with the same calendar day at midnight. The change notice fires only when
                    // SetProperty saw a different value, so setting another time on an already
                    // stored day still raises it once.
                    _fromDate = _fromDate.Date;
                    RaisePropertyChanged(nameof(FromDate));            // thông báo đã thay đổi giá trị
                }


            }
        }

        // Ngày thực hiện
        public DateTime ToDate
        {
            get => _toDate;     // Get the value and return it
            set
            {
                if (SetProperty(ref _toDate, value))
                {
                    // Same midnight truncation as FromDate. ToDate therefore points at the start
                    // of its day, and the report query receives that midnight value rather than
                    // the end of the day.
                    _toDate = _toDate.Date;
                    RaisePropertyChanged(nameof(ToDate));            // thông báo đã thay đổi giá trị
                }


            }
        }

        //End DataAined

        #endregion

        //Register ICommand

        //CreateOrder ICommand

        // Khởi tạo đơn hàng mua
        public ICommand InitOrderCommand => new Xamarin.Forms.Command(async e =>
        {
            // All commands share one IsBusy flag. A tap made while another load is running is
            // dropped, not queued.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                PageTitle = "Đặt đơn hàng mua";
            }
            catch (Exception)
            {
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        });

        //AccessPersonal ICommand

        // Lấy ReceiveOrders Command
        public ICommand LoadDataCommand => new Xamarin.Forms.Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                var items = await DataStoreReceiveOrder.GetItemsAsync();
                Items.Clear();
                foreach (var pro in items)
                {
                    // Only orders of the current store are listed. Orders with a null shop id are
                    // skipped. The display fields are reset on every load, so old selection
                    // colours do not carry over.
                    if (pro.IdShop != null && pro.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        pro.OrderStatus = "Đang xử lý";
                        pro.ChosenCaption = "";
                        pro.ChosenColor = "White";
                        pro.IsDisplayExtra = false;
                        Items.Add(pro);
                    }
                }
                // CurItems is a new, sorted snapshot with the newest order first. Later changes to
                // Items, such as removals in DeleteCommand or PrintAndSaveOrder, do not reach it
                // until the next load.
                CurItems = new ObservableCollection<JalmeBex_T_ReceiveOrder>(Items.OrderByDescending(s => s.OrderDate));
            }
            catch (Exception)
            {

                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        });

        // Lấy ReceiveOrders Theo thời gian để hiển thị báo cáo
        public ICommand LoadDataForReportCommand => new Xamarin.Forms.Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                var items = await DataStoreReceiveOrderDetailEx.GetItemsAsync(FromDate, ToDate, "all");
                // Report lines are merged per product code, name, unit and shop. PriceIn is the
                // plain average of the line prices, not weighted by quantity. For example, 2 units
                // at 10 and 8 units at 20 give PriceIn 15, Quantity 10 and Amount 180.
                var tmp = items.GroupBy(p => new { p.Code, p.Name, p.UnitName, p.IdShop }).Select(s => new
                {
                    s.Key.Code,
                    s.Key.Name,
                    s.Key.UnitName,
                    s.Key.IdShop,
                    PriceIn = s.Average(m => m.Price),
                    Quantity = s.Sum(m => m.Quantity),
                    Amount = s.Sum(m => m.Amount)
                }).OrderBy(s => s.Code);

                // Hiển thị danh sách theo chi tiết
                DetailItems.Clear();
                foreach (var pro in tmp)
                {
                    // The shop filter runs after grouping. Because IdShop is part of the group
                    // key, each group belongs to exactly one shop, so filtering here gives the
                    // same rows as filtering before grouping.
                    if (pro.IdShop != null && pro.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        var tmp1 = new JalmeBex_T_ReceiveOrderDetailEx();
                        tmp1.Code = pro.Code;
                        tmp1.Name = pro.Name;
                        tmp1.UnitName = pro.UnitName;
                        tmp1.PriceIn = pro.PriceIn;
                        tmp1.Quantity = pro.Quantity;
                        tmp1.PriceInEx = UString.ConvertToVNNumber(pro.PriceIn.ToString());
                        tmp1.QuantityEx = UString.ConvertToVNNumber(pro.Quantity.ToString());
                        tmp1.Amount = pro.Amount;
                        tmp1.AmountEx = UString.ConvertToVNNumber(pro.Amount.ToString());
                        tmp1.ChosenColor = "White";
                        tmp1.IsDisplayExtra = false;
                        DetailItems.Add(tmp1);
                    }
                }
                // Totals are taken from DetailItems after the shop filter, so they cover only the
                // current store's rows.
                var s_TotalQuantityEx = DetailItems.Sum(x => x.Quantity);
                TotalQuantityEx = UString.ConvertToVNNumber(s_TotalQuantityEx.ToString());
                // The report total is the sum of the row amounts.
                var s_TotalAmountEx = DetailItems.Sum(x => x.Amount);
                TotalAmountEx = UString.ConvertToVNNumber(s_TotalAmountEx.ToString());
            }
            catch (Exception)
            {
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        });

        //ManageAction ICommand

        // Mở trang in phiếu
        public ICommand PrintCommand => new Xamarin.Forms.Command(async e =>
        {
            IsEditLoaded = false;
            PageTitle = "Chỉnh sửa đơn hàng mua";
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_PurchaseOrderPrintView());
        });

        // Mở trang chỉnh sửa đơn hàng
        public ICommand EditCommand => new Xamarin.Forms.Command(async e =>
        {
            IsEditLoaded = false;
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_PurchaseOrderEditView());
        });

        public ICommand LoadEditDataCommand => new Xamarin.Forms.Command(async e =>
        {
            // The edit page triggers this load when it appears. The flag stops a second appearance
            // from reloading and overwriting the user's unsaved edits. EditCommand, PrintCommand
            // and ViewDetailCommand clear the flag before navigating so that the next page loads
            // fresh.
            if (IsEditLoaded == true)
            {
                return;
            }
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            PageTitle = "Chỉnh sửa đơn hàng";
            try
            {
                var items = await DataStoreReceiveOrderDetailEx.GetItemsAsync(SelectedItem.Id, "order");
                // All() is used only to run the lambda on every element. Because the lambda
                // returns true, it never stops early. This works only if GetItemsAsync returns
                // objects that stay the same on re-enumeration, so the display strings set here
                // carry into the foreach below.
                items.All(p => { p.PriceInEx = UString.ConvertToVNNumber(p.PriceIn.ToString()); p.QuantityEx = UString.ConvertToVNNumber(p.Quantity.ToString()); return true; });
                DetailItems.Clear();
                foreach (var pro in items)
                {
                    pro.ChosenColor = "White";
                    pro.IsDisplayExtra = false;
                    DetailItems.Add(pro);
                }
                // .Value throws if the selected order has no vendor id. That exception lands in
                // the catch, which leaves the detail list already filled but the vendor and totals
                // unset.
                VendorForEdit.Id = SelectedItem.IdProductOwner.Value;
                VendorForEdit.Name = SelectedItem.VendorName;
                var s_TotalAmountEx = DetailItems.Sum(x => x.PriceIn * x.Quantity);
                TotalAmountEx = UString.ConvertToVNNumber(s_TotalAmountEx.ToString());
                var s_EditCartQuantity = DetailItems.Sum(x => x.Quantity);
                EditCartQuantity = UString.ConvertToVNNumber(s_EditCartQuantity.ToString());
                IsEditLoaded = true;
            }
            catch (Exception)
            {
                IsEditLoaded = false;
                IsBusy = false;
            }
            finally
            {
                // The finally block runs after the catch, so IsEditLoaded always ends up true,
                // even when loading failed. A failed load is therefore not retried automatically.
                IsEditLoaded = true;
                IsBusy = false;
            }
        });

        // Mở trang chọn nhà cung cấp
        public ICommand AddVendorCommand => new Xamarin.Forms.Command(async e =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_VendorView()) ;
            }
            catch (Exception)
            {
                IsBusy = false;
            }
        });

        // Mở trang chọn sản phẩm
        public ICommand AddProductCommand => new Xamarin.Forms.Command(async e =>
        {
            // PageTitle acts as the mode flag. "Chỉnh sửa đơn hàng" is set only by
            // LoadEditDataCommand, and it makes the product chooser open in edit mode. Every other
            // title opens it in the new-order mode.
            if(this.PageTitle== "Chỉnh sửa đơn hàng") await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductChooseView("Chỉnh sửa đơn hàng mua"));
            else await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductChooseView("Đặt đơn hàng mua"));
        });

        // Giảm số lượng
        public ICommand DecreaseCommand => new Xamarin.Forms.Command(e =>
        {
            try
            {
                // The command parameter is either a cart product or an edit detail line. Each try
                // block casts to one type, and the wrong type gives null. The resulting null
                // reference is silenced by the empty catch, so only the matching block has any
                // effect.
                var product = e as JalmeBex_T_Product;
                if (product.Quantity >= 2)
                {
                    // Only the QuantityEx display string is written here. The code expects
                    // Quantity to follow from QuantityEx in the model, since the sum on the next
                    // line reads Quantity. Quantities never drop below 1, because a value of 1 is
                    // left unchanged.
                    product.QuantityEx = UString.ConvertToVNNumber((product.Quantity - 1).ToString());
                }
                var Sum = CartProducts.Sum(x => x.Quantity);
                AddCartQuantity = UString.ConvertToVNNumber(Sum.ToString());
            }
            catch { }

            try
            {
                var detail = e as JalmeBex_T_ReceiveOrderDetailEx;
                if (detail.Quantity >= 2)
                {
                    detail.QuantityEx = UString.ConvertToVNNumber((detail.Quantity - 1).ToString());
                }
                var EditSum = DetailItems.Sum(x => x.Quantity);
                EditCartQuantity = UString.ConvertToVNNumber(EditSum.ToString());
            }
            catch { }

        });

        // Tăng số lượng
        public ICommand IncreaseCommand => new Xamarin.Forms.Command(e =>
        {
            try
            {
                var product = e as JalmeBex_T_Product;
                product.QuantityEx = UString.ConvertToVNNumber((product.Quantity + 1).ToString());
                var Sum = CartProducts.Sum(x => x.Quantity);
                AddCartQuantity = UString.ConvertToVNNumber(Sum.ToString());
            }
            catch { }

            try
            {
                var detail = e as JalmeBex_T_ReceiveOrderDetailEx;
                detail.QuantityEx = UString.ConvertToVNNumber((detail.Quantity + 1).ToString());
                var Sum = DetailItems.Sum(x => x.Quantity);
                // Unlike the other quantity totals, this call passes a second argument of 1 to
                // ConvertToVNNumber.
                EditCartQuantity = UString.ConvertToVNNumber(Sum.ToString(), 1);
            }
            catch { }


        });

        // Xóa mặt hàng khỏi danh sách
        public ICommand DeleteItemCommand => new Xamarin.Forms.Command(async e =>
        {
            try
            {
                var product = e as JalmeBex_T_Product;
                // Removing an item that is not in the collection is a no-op. For a detail-line
                // parameter, product is null, Remove(null) returns false, and the cart total is
                // simply recomputed.
                CartProducts.Remove(product);
                AddCartQuantity = UString.ConvertToVNNumber(CartProducts.Sum(x => x.Quantity).ToString());
            }
            catch { }

            try
            {
                var detail = e as JalmeBex_T_ReceiveOrderDetailEx;
                DetailItems.Remove(detail);
                EditCartQuantity = UString.ConvertToVNNumber(DetailItems.Sum(x => x.Quantity).ToString());
            }
            catch { }

        });

       
        

        // ManageActionTrongView

        //ICommand

        // Chọn thao tác xử lý đơn hàng
        public ICommand ChooseActionCommand => new Xamarin.Forms.Command(async e =>
        {
            // The result is null when the sheet is dismissed without a choice, so the return here
            // comes before any Equals call.
            var action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Lưu đơn hàng", "In phiếu và thanh toán", "Xóa danh sách");
            if (action == null)
            {
                return;
            }

            // Lưu đơn hàng
            if (action.Equals("Lưu đơn hàng"))
            {
                Guid? VendorId = new Guid();

                // Kiểm tra thông tin bắt buộc
                if (Vendor == null || Vendor.Name == "Tên nhà cung cấp")
                {
                    _toastService.ShortAlert($"Hãy chọn nhà cung cấp. Hãy thử lại");
                    return;
                }
                // An empty cart is rejected before any request is built, so the store never
                // receives an order without lines.
                if (CartProducts.Count() < 1)
                {
                    _toastService.ShortAlert($"Danh sách hàng trống. Hãy thử lại");
                    return;
                }

                var itemList = new JalmeBex_T_ReceiveOrderList();
                try
                {
                    itemList.ReceiveOrderDetailList = new List<JalmeBex_T_ReceiveOrderDetailEx>();
                    foreach (var pro in CartProducts)
                    {
                        var detail = new JalmeBex_T_ReceiveOrderDetailEx();
                        // Every line and the order header carry the same vendor id. VendorId is
                        // taken from the last line written, so it holds Vendor.Id once the loop
                        // has run at least once, which the empty-cart check above ensures.
                        detail.IdProductOwner = VendorId = Vendor.Id;
                        detail.IdProduct = pro.Id;
                        detail.Tag = "";
                        detail.PriceIn = pro.PriceIn;
                        detail.Quantity = pro.Quantity;
                        // The line amount is computed on the client as price × quantity. For
                        // example, 3 × 12,000 gives 36,000.
                        detail.Amount = pro.PriceIn * pro.Quantity;
                        detail.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        detail.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        detail.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        itemList.ReceiveOrderDetailList.Add(detail);
                    }

                    var curDate = DateTime.Now;
                    itemList.ReceiveOrder = new JalmeBex_T_ReceiveOrder();

                    itemList.ReceiveOrder.Id = new Guid();
                    // The order number is the letter S followed by the local timestamp to the
                    // second. For example, 14:05:09 on 3 March 2024 gives S20240303140509, so two
                    // saves in the same second get the same number.
                    itemList.ReceiveOrder.OrderNo = curDate.ToString("SyyyyMMddHHmmss");
                    itemList.ReceiveOrder.IsExpanded = false; // Mặt định đơn hàng ban, đặt hàng là false
                    itemList.ReceiveOrder.IsFinished = false; // Mặt định đơn hàng ban, đặt hàng là false
                    itemList.ReceiveOrder.CreationDate = curDate;
                    itemList.ReceiveOrder.CreationDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");
                    itemList.ReceiveOrder.OrderDate = curDate;
                    itemList.ReceiveOrder.OrderDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");
                    itemList.ReceiveOrder.IdReceivePerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    itemList.ReceiveOrder.IdProductOwner = VendorId;
                    itemList.ReceiveOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    itemList.ReceiveOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    itemList.ReceiveOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    var response = await DataStoreReceiveOrderList.AddItemAsync(itemList);
                    {
                        // Success is detected by matching the exact ReturnCode text. Any other
                        // reply leaves the cart and vendor as they are and shows no message.
                        if (response.ReturnCode == "Thành công")
                        {
                            CartProducts = new ObservableCollection<JalmeBex_T_Product>();
                            IsBusy = false;
                            Vendor = new sApp.Models.JalmeBex_T_Vendor(); Vendor.Name = "Tên Nhà cung cấp"; Vendor.Phone = "Số diện thoại";
                            AddCartQuantity = "0";
                            _toastService.ShortAlert($"Đã ghi nhận");
                        }
                    }
                }
                catch (Exception excp)
                {
                    IsBusy = false;
                    _toastService.ShortAlert(excp.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }

            // In phiếu và thanh toán đồng thời lưu đơn hàng
            if (action.Equals("In phiếu và thanh toán"))
            {
                Guid? VendorId = new Guid();

                // Kiểm tra thông tin bắt buộc
                if (Vendor == null || Vendor.Name == "Tên nhà cung cấp")
                {
                    _toastService.ShortAlert($"Hãy chọn nhà cung cấp. Hãy thử lại");
                    return;
                }
                if (CartProducts.Count() < 1)
                {
                    _toastService.ShortAlert($"Danh sách hàng trống. Hãy thử lại");
                    return;
                }

                var itemList = new JalmeBex_T_ReceiveOrderList();
                try
                {
                    itemList.ReceiveOrderDetailList = new List<JalmeBex_T_ReceiveOrderDetailEx>();
                    foreach (var pro in CartProducts)
                    {
                        var detail = new JalmeBex_T_ReceiveOrderDetailEx();
                        detail.IdProductOwner = VendorId = Vendor.Id;
                        detail.IdProduct = pro.Id;
                        detail.Tag = "";
                        detail.PriceIn = pro.PriceIn;
                        detail.Quantity = pro.Quantity;
                        detail.Amount = pro.PriceIn * pro.Quantity;
                        detail.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        detail.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        detail.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        itemList.ReceiveOrderDetailList.Add(detail);
                    }

                    var curDate = DateTime.Now;
                    itemList.ReceiveOrder = new JalmeBex_T_ReceiveOrder();

                    itemList.ReceiveOrder.Id = new Guid();
                    itemList.ReceiveOrder.OrderNo = curDate.ToString("SyyyyMMddHHmmss");
                    itemList.ReceiveOrder.IsExpanded = false; // Mặt định đơn hàng ban, đặt hàng là false
                    itemList.ReceiveOrder.IsFinished = false; // Mặt định đơn hàng ban, đặt hàng là false
                    itemList.ReceiveOrder.CreationDate = curDate;
                    itemList.ReceiveOrder.CreationDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");
                    itemList.ReceiveOrder.OrderDate = curDate;
                    itemList.ReceiveOrder.OrderDateEx = curDate.ToString("dd-MM-yyyy HH:mm:ss");
                    itemList.ReceiveOrder.IdReceivePerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    itemList.ReceiveOrder.IdProductOwner = VendorId;
                    itemList.ReceiveOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    itemList.ReceiveOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    itemList.ReceiveOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    var response = await DataStoreReceiveOrderList.AddItemAsync(itemList);
                    {
                        if (response.ReturnCode == "Thành công")
                        {
                            // This path does not clear the cart. It stores the returned order as
                            // SelectedItem, so that PrintAndSaveOrder can later mark that order
                            // finished and clear the cart under the "Đặt đơn hàng mua" title.
                            IsEditLoaded = false;
                            SelectedItem = response.ReceiveOrder;
                            SelectedItem.VendorCode = Vendor.Code;
                            SelectedItem.VendorName = Vendor.Name;
                            PageTitle = "Đặt đơn hàng mua";
                        }
                    }
                }
                catch (Exception excp)
                {
                    IsBusy = false;
                    _toastService.ShortAlert(excp.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }

            // Xóa tất cả các số liệu trên danh sách
            if (action.Equals("Xóa danh sách"))
            {
                // Only the cart lines are cleared. The vendor and AddCartQuantity keep their
                // values.
                CartProducts.Clear();
            }

        });

        // Chọn thao tác xử lý đơn hàng đang chỉnh sửa
        public ICommand ChooseEditActionCommand => new Xamarin.Forms.Command(async e =>
        {
            var action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, "Lưu đơn hàng", "In phiếu và thanh toán", "Xóa danh sách");
            if (action == null)
            {
                return;
            }

            // Lưu đơn hàng
            if (action.Equals("Lưu đơn hàng"))
            {
                Guid? VendorId = new Guid();

                // Kiểm tra thông tin bắt buộc
                if (VendorForEdit == null || VendorForEdit.Name == "Tên nhà cung cấp")
                {
                    _toastService.ShortAlert($"Hãy chọn nhà cung cấp. Hãy thử lại");
                    return;
                }
                if (DetailItems.Count() < 1)
                {
                    _toastService.ShortAlert($"Danh sách hàng trống. Hãy thử lại");
                    return;
                }

                var itemList = new JalmeBex_T_ReceiveOrderList();
                try
                {
                    itemList.ReceiveOrderDetailList = new List<JalmeBex_T_ReceiveOrderDetailEx>();
                    foreach (var pro in DetailItems)
                    {
                        var detail = new JalmeBex_T_ReceiveOrderDetailEx();
                        detail.IdProductOwner = VendorId = VendorForEdit.Id;
                        // Edit lines are rebuilt from the loaded details. Code and Name are copied
                        // here, unlike in the new-order path, and the line amount is recomputed
                        // from the possibly changed quantity.
                        detail.IdProduct = pro.IdProduct;
                        detail.Code = pro.Code;
                        detail.Name = pro.Name;
                        detail.Tag = "";
                        detail.PriceIn = pro.PriceIn;
                        detail.Quantity = pro.Quantity;
                        detail.Amount = pro.PriceIn * pro.Quantity;
                        detail.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        detail.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        detail.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        itemList.ReceiveOrderDetailList.Add(detail);
                    }

                    itemList.ReceiveOrder = new JalmeBex_T_ReceiveOrder();

                    // An edit is sent through the same AddItemAsync as a new order, but it reuses
                    // the selected order's id, order number and creation and order dates.
                    itemList.ReceiveOrder.Id = SelectedItem.Id;
                    itemList.ReceiveOrder.OrderNo = SelectedItem.OrderNo;
                    itemList.ReceiveOrder.IsExpanded = false; // Mặt định đơn hàng ban, đặt hàng là false
                    itemList.ReceiveOrder.IsFinished = false; // Mặt định đơn hàng ban, đặt hàng là false
                    itemList.ReceiveOrder.CreationDate = SelectedItem.CreationDate;
                    itemList.ReceiveOrder.CreationDateEx = SelectedItem.CreationDateEx;
                    itemList.ReceiveOrder.OrderDate = SelectedItem.OrderDate;
                    itemList.ReceiveOrder.OrderDateEx = SelectedItem.OrderDateEx;
                    itemList.ReceiveOrder.IdReceivePerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    itemList.ReceiveOrder.IdProductOwner = VendorId;
                    itemList.ReceiveOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    itemList.ReceiveOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    itemList.ReceiveOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    var response = await DataStoreReceiveOrderList.AddItemAsync(itemList);
                    {
                        if (response.ReturnCode == "Thành công")
                        {
                            DetailItems = new ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx>();
                            VendorForEdit = new sApp.Models.JalmeBex_T_Vendor(); VendorForEdit.Name = "Tên nhà cung cấp"; VendorForEdit.Phone = "Số diện thoại";
                            EditCartQuantity = "0";
                            _toastService.ShortAlert($"Đã ghi nhận");
                            // The edit page is closed only after the server confirms success. On
                            // failure the user stays on the page with the edits in place.
                            await Application.Current.MainPage.Navigation.PopAsync();
                        }
                    }
                }
                catch (Exception excp)
                {
                    IsBusy = false;
                    _toastService.ShortAlert(excp.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }

            // In phiếu và thanh toán đồng thời lưu đơn hàng
            if (action.Equals("In phiếu và thanh toán"))
            {
                Guid? VendorId = new Guid();

                // Kiểm tra thông tin bắt buộc
                if (VendorForEdit == null || VendorForEdit.Name == "Tên nhà cung cấp")
                {
                    _toastService.ShortAlert($"Hãy chọn nhà cung cấp. Hãy thử lại");
                    return;
                }
                if (DetailItems.Count() < 1)
                {
                    _toastService.ShortAlert($"Danh sách hàng trống. Hãy thử lại");
                    return;
                }

                var itemList = new JalmeBex_T_ReceiveOrderList();
                try
                {
                    itemList.ReceiveOrderDetailList = new List<JalmeBex_T_ReceiveOrderDetailEx>();
                    foreach (var pro in DetailItems)
                    {
                        var detail = new JalmeBex_T_ReceiveOrderDetailEx();
                        detail.IdProductOwner = VendorId = VendorForEdit.Id;
                        detail.IdProduct = pro.IdProduct;
                        detail.Code = pro.Code;
                        detail.Name = pro.Name;
                        detail.Tag = "";
                        detail.PriceIn = pro.PriceIn;
                        detail.Quantity = pro.Quantity;
                        detail.Amount = pro.PriceIn * pro.Quantity;
                        detail.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        detail.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        detail.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        itemList.ReceiveOrderDetailList.Add(detail);
                    }

                    itemList.ReceiveOrder = new JalmeBex_T_ReceiveOrder();

                    itemList.ReceiveOrder.Id = SelectedItem.Id;
                    itemList.ReceiveOrder.OrderNo = SelectedItem.OrderNo;
                    itemList.ReceiveOrder.IsExpanded = false; // Mặt định đơn hàng ban, đặt hàng là false
                    itemList.ReceiveOrder.IsFinished = false; // Mặt định đơn hàng ban, đặt hàng là false
                    itemList.ReceiveOrder.CreationDate = SelectedItem.CreationDate;
                    itemList.ReceiveOrder.CreationDateEx = SelectedItem.CreationDateEx;
                    itemList.ReceiveOrder.OrderDate = SelectedItem.OrderDate;
                    itemList.ReceiveOrder.OrderDateEx = SelectedItem.OrderDateEx;
                    itemList.ReceiveOrder.IdReceivePerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    itemList.ReceiveOrder.IdProductOwner = VendorId;
                    itemList.ReceiveOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    itemList.ReceiveOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    itemList.ReceiveOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    var response = await DataStoreReceiveOrderList.AddItemAsync(itemList);
                    {
                        if (response.ReturnCode == "Thành công")
                        {
                            // This sets the title that PrintAndSaveOrder checks to reset the edit
                            // list after printing.
                            IsEditLoaded = false;
                            SelectedItem = response.ReceiveOrder;
                            PageTitle = "Chỉnh sửa đơn hàng mua";
                        }
                    }
                }
                catch (Exception excp)
                {
                    IsBusy = false;
                    _toastService.ShortAlert(excp.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }

            if (action.Equals("Xóa danh sách"))
            {
                DetailItems.Clear();
            }
        });

        // ManageActionTrongView

        //ICommand

        // Xem chi tiết đơn hàng mua
        public ICommand ViewDetailCommand => new Xamarin.Forms.Command(async e =>
        {
            IsEditLoaded = false;
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_PurchaseOrderDetailView());
        });

        // Xóa giao dịch mua
        public ICommand DeleteCommand => new Xamarin.Forms.Command(async e =>
        {
            try
            {
                // Xóa đơn hàng trong danh sách
                SelectedItem.IsFinished = true;
                // IsFinished is set on the local object before the delete call. If the delete
                // fails or returns false, the order stays in Items but carries the finished flag.
                if (await DataStoreReceiveOrder.DeleteItemAsync(SelectedItem.Id))
                {
                    Items.Remove(SelectedItem); _toastService.ShortAlert("Đã hủy đơn hàng");
                }
            }
            catch (Exception excp)
            {
                _toastService.ShortAlert(excp.Message);
            }
        });

        // Thoát khỏi màn hình
        public ICommand CloseCommand => new Xamarin.Forms.Command(async e =>
        {
            try
            {
                // Popping with nothing to return to throws, and this empty catch swallows that
                // exception.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        });

        #region PrintAndSave

        /// <summary>
        /// This saves the selected order as finished, takes it off the open list, clears the cart
        /// that matches the current mode, and sends the receipt bytes to the printer named "P80C".
        /// It is async void, so callers cannot await it and exceptions are handled only inside.
        /// </summary>
        public async void PrintAndSaveOrder(byte[] data)
        {
            try
            {
                // The order is flagged finished before it is saved. If UpdateItemAsync returns
                // false, the local object still carries IsFinished = true even though nothing was
                // removed or printed.
                SelectedItem.IsFinished = true;
                if (await DataStoreReceiveOrder.UpdateItemAsync(SelectedItem))
                {
                    try
                    {
                        Items.Remove(SelectedItem);
                        // The branch is picked by the exact PageTitle string. "Đặt đơn hàng mua"
                        // resets the new-order cart, and "Chỉnh sửa đơn hàng mua" resets the edit
                        // list. Any other title skips both the reset and the print, but the order
                        // stays marked as finished.
                        if (PageTitle == "Đặt đơn hàng mua")
                        {
                            CartProducts = new ObservableCollection<JalmeBex_T_Product>();
                            IsBusy = false;
                            Vendor = new sApp.Models.JalmeBex_T_Vendor(); Vendor.Name = "Tên Nhà cung cấp"; Vendor.Phone = "Số diện thoại";
                            AddCartQuantity = "0";
                            try
                            {
                                // Printing happens only after the order update succeeds, and it
                                // has its own try block. A printer failure therefore shows a "paid
                                // but not printed" toast instead of undoing the saved state.
                                await _blueToothService.PrintData("P80C", data);
                                _toastService.LongAlert("Thanh toán đơn hàng thành công");
                            }
                            catch (Exception)
                            {
                                _toastService.ShortAlert($"Đã thanh toán nhưng không in được phiếu");
                            }
                        }
                        else if (PageTitle == "Chỉnh sửa đơn hàng mua")
                        {
                            DetailItems = new ObservableCollection<JalmeBex_T_ReceiveOrderDetailEx>();
                            IsBusy = false;
                            VendorForEdit = new sApp.Models.JalmeBex_T_Vendor(); VendorForEdit.Name = "Tên nhà cung cấp"; VendorForEdit.Phone = "Số diện thoại";
                            EditCartQuantity = "0";
                            try
                            {
                                await _blueToothService.PrintData("P80C", data);
                                _toastService.LongAlert("Thanh toán đơn hàng thành công");
                            }
                            catch (Exception)
                            {
                                _toastService.ShortAlert($"Đã thanh toán nhưng không in được phiếu");
                            }
                        }

                    }
                    catch (Exception excp)
                    {
                        _toastService.ShortAlert(excp.Message);
                    }
                }
            }
            catch (Exception excp)
            {
                _toastService.ShortAlert(excp.Message);
            }
            // This runs on every path, including failures caught above, so the print page is
            // always closed once this method finishes.
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        #endregion

    }
}
