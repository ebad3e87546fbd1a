/*
 * Drives the client dashboard and registers itself with DependencyService. LoadDataCommand fills
 * the shop, product and top-sale lists from data stores resolved through DependencyService,
 * falling back to concrete stores when none is registered. LoadChartDataCommand keeps the current
 * client's receive/return records and reduces them to at most four named stock rows plus one
 * catch-all row. The cart lives in the return-order view model fetched in the constructor;
 * AddProduct2CartCommand edits its CartProducts and mirrors the total quantity into
 * CartAddQuantity here and AddCartQuantity there. Both load commands check and set the shared
 * IsBusy flag, so a load that is already running makes the other one do nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using sApp.Azures;
using sApp.Models;
using sApp.Views;
using sApp.DependencyServices;
using System.Linq;
using XLabs.Forms.Controls;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfPicker.XForms;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using sApp.Favorite;
using System.Windows;
using Application = Xamarin.Forms.Application;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_Client_DashboardViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_Client_DashboardViewModel : ViewModelBase
    {
        readonly IToastService _toastService = null;
        public JalmeBex_Client_DashboardViewModel VmJalmeBex_Client_DashboardViewModel { get; set; }
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_Client_ReturnOrderViewModel VmJalmeBex_Client_ReturnOrderViewModel { get; set; }
        ObservableCollection<JalmeBex_T_ReceiveReturnQuantity> _items = new ObservableCollection<JalmeBex_T_ReceiveReturnQuantity>();

        string _name = "", _password = "", _pageTitle;
        JalmeBex_T_ReceiveReturnQuantity _selectedItem = new JalmeBex_T_ReceiveReturnQuantity();

        string _loginStatus;

        ObservableCollection<JalmeBex_T_InStock> _inStockItems = new ObservableCollection<JalmeBex_T_InStock>();

        ObservableCollection<JalmeBex_T_Shop> _shops = new ObservableCollection<JalmeBex_T_Shop>();
        ObservableCollection<JalmeBex_T_Product> _products = new ObservableCollection<JalmeBex_T_Product>();

        JalmeBex_T_Customer _client;

        string _productAreaSize;

        JalmeBex_T_Shop _store;

        ObservableCollection<JalmeBex_T_TopSale> _topSales = new ObservableCollection<JalmeBex_T_TopSale>();
        
        /// <summary>
        /// Each collection is replaced through its setter, so the instances made by the field
        /// initializers are discarded. By default DependencyService.Get hands out one global
        /// instance per registered type, which lets this view model share CartProducts with any
        /// other caller of the same Get.
        /// </summary>
        public JalmeBex_Client_DashboardViewModel()
        {
            SelectedItem = new JalmeBex_T_ReceiveReturnQuantity();
            Shops = new ObservableCollection<JalmeBex_T_Shop>();
            Products = new ObservableCollection<JalmeBex_T_Product>();
            Items = new ObservableCollection<JalmeBex_T_ReceiveReturnQuantity>();
            InStockItems = new ObservableCollection<JalmeBex_T_InStock>();
            TopSales = new ObservableCollection<JalmeBex_T_TopSale>();

            this._toastService = DependencyService.Get<IToastService>();
            
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_Client_ReturnOrderViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>();

        }
        /// <summary>
        /// These getters resolve again on every access; only when nothing is registered is a new
        /// concrete store built, and then a fresh one is built per access. DataStore's fallback is
        /// the in-stock store, used here for receive/return records.
        /// </summary>
        public JalmeBex_Client_IDataStore<JalmeBex_T_ReceiveReturnQuantity> DataStore => DependencyService.Get<JalmeBex_Client_IDataStore<JalmeBex_T_ReceiveReturnQuantity>>() ?? new JalmeBex_InStockDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_Shop> DataStoreShop => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Shop>>() ?? new JalmeBex_ShopDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_Product> DataStoreProduct => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Product>>() ?? new JalmeBex_ProductDataStore();
        public JalmeBex_Client_IDataStore<JalmeBex_T_TopSale> DataStoreTopSale => DependencyService.Get<JalmeBex_Client_IDataStore<JalmeBex_T_TopSale>>() ?? new JalmeBex_Client_TopSaleDataStore();

        /// <summary>
        /// SaveReceiveReturnQuantityCommand compares this title with a fixed caption to choose
        /// between adding and updating SelectedItem.
        /// </summary>
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));

            }
        }
        
        public string ProductAreaSize
        {
            get { return _productAreaSize; }
            set
            {
                if (SetProperty(ref _productAreaSize, value))
                    RaisePropertyChanged(nameof(ProductAreaSize));

            }
        }
        public JalmeBex_T_Customer Client
        {
            get { return _client; }
            set
            {
                if (SetProperty(ref _client, value))
                    RaisePropertyChanged(nameof(Client));

            }
        }
        public JalmeBex_T_Shop Store
        {
            get { return _store; }
            set
            {
                if (SetProperty(ref _store, value))
                    RaisePropertyChanged(nameof(Store));

            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                if (SetProperty(ref _name, value))
                    RaisePropertyChanged(nameof(Name));
            }
        }
        public string Password
        {
            get { return _password; }
            set
            {
                if (SetProperty(ref _password, value))
                    RaisePropertyChanged(nameof(Password));
            }
        }

        /// <summary>
        /// Holds the cart's total quantity as text already passed through ConvertToVNNumber;
        /// LoadDataCommand and AddProduct2CartCommand set it. Its backing field is declared further
        /// down.
        /// </summary>
        public string CartAddQuantity
        {
            get { return _cartaddquantity; }
            set
            {
                if (SetProperty(ref _cartaddquantity, value))
                    RaisePropertyChanged(nameof(CartAddQuantity));
            }
        }

        public string LoginStatus
        {
            get { return _loginStatus; }
            set
            {
                if (SetProperty(ref _loginStatus, value))
                    RaisePropertyChanged(nameof(LoginStatus));
            }
        }

        public JalmeBex_T_ReceiveReturnQuantity SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public ObservableCollection<JalmeBex_T_Shop> Shops
        {
            get { return _shops; }
            set
            {
                if (SetProperty(ref _shops, value))
                    RaisePropertyChanged(nameof(Shops));
            }
        }

        public ObservableCollection<JalmeBex_T_Product> Products
        {
            get { return _products; }
            set
            {
                if (SetProperty(ref _products, value))
                    RaisePropertyChanged(nameof(Products));
            }
        }

        public ObservableCollection<JalmeBex_T_ReceiveReturnQuantity> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }
        public ObservableCollection<JalmeBex_T_InStock> InStockItems
        {
            get { return _inStockItems; }
            set
            {
                if (SetProperty(ref _inStockItems, value))
                    RaisePropertyChanged(nameof(InStockItems));
            }
        }

        public ObservableCollection<JalmeBex_T_TopSale> TopSales
        {
            get { return _topSales; }
            set
            {
                if (SetProperty(ref _topSales, value))
                    RaisePropertyChanged(nameof(TopSales));
            }
        }

        string _cartaddquantity;

        /// <summary>
        /// Every read of the property builds a new Command. A tap made while IsBusy is set is
        /// dropped, and finally clears the flag even after a failure. The empty catch hides any
        /// error, so the lists stay as far as they were filled when it happened.
        /// </summary>
        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(async e =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        ProductAreaSize = (678).ToString();
                        Client = JalmeBexAppUserInfo.CurClient;
                        // The cart's quantities are summed, so cart lines of 2 and 3 give 5 before
                        // formatting. If the return-order view model was not resolved, this throws
                        // and the load ends before any list is filled.
                        CartAddQuantity = VmJalmeBex_Client_ReturnOrderViewModel.CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                        // The list is cleared before the await, so the view shows it empty while
                        // the fetch runs.
                        Shops.Clear();
                        var shop = await DataStoreShop.GetItemsAsync();
                        foreach (var item in shop)
                        {
                            item.ChosenCaption = "";
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            Shops.Add(item);
                        }
                        // The first shop becomes the current store, or null when the store
                        // returned no shops. JalmeBexAppUserInfo.CurStore carries it to other
                        // code.
                        Store = Shops.FirstOrDefault();
                        JalmeBexAppUserInfo.CurStore = Store;
                        Products.Clear();
                        var product = await DataStoreProduct.GetItemsAsync();
                        foreach (var item in product)
                        {
                            // Any exception inside this block, such as .Value on a price that has
                            // no value, drops only that product and the loop goes on.
                            try
                            {
                                // Products whose IdProductType is 2 never reach the list.
                                if (item.IdProductType == 2)
                                {
                                    continue;
                                }
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                item.PriceOutOldEx = "Giá bán cũ: " + item.PriceOutOld.Value.ToString().ConvertToVNNumber();
                                item.PriceOutEx = "Giá bán mới: " + item.PriceOut.Value.ToString().ConvertToVNNumber();
                                Products.Add(item);
                            }
                            catch { }
                        }
                        // This loop has no inner try, so an exception on one top sale stops the
                        // loop. The outer catch then leaves only the entries added before it.
                        TopSales.Clear();
                        var tss = await DataStoreTopSale.GetItemsAsync();
                        foreach (var item in tss)
                        {
                            item.ChosenCaption = "";
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            item.PriceOutEx = "Giá bán: " + item.PriceOut.Value.ToString().ConvertToVNNumber();
                            TopSales.Add(item);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
        /// <summary>
        /// Records are grouped on Code, Name and UnitName together, and each group sums QuantityIn,
        /// QuantityOut and Quantity. The groups are ordered by QuantityIn, highest first. For
        /// example, groups with QuantityIn 50, 40, 30, 20, 10 and 5 become four rows for 50 to 20
        /// and a catch-all row with QuantityIn 15. With only three groups, the result is three rows
        /// plus a catch-all row of zeros.
        /// </summary>
        public ICommand LoadChartDataCommand
        {
            get
            {
                return new Command(async e =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        Items.Clear();
                        var itemFromCloud = await DataStore.GetItemsAsync();
                        foreach (var itemFromCloudItem in itemFromCloud)
                        {
                            // Only records whose IdProductOwner equals the current client's Id are
                            // kept. If CurClient is null, this throws and the catch ends the
                            // command.
                            if (JalmeBexAppUserInfo.CurClient.Id == itemFromCloudItem.IdProductOwner)
                            {
                                itemFromCloudItem.ChosenCaption = "";
                                itemFromCloudItem.ChosenColor = "White";
                                itemFromCloudItem.IsDisplayExtra = false;
                                Items.Add(itemFromCloudItem);
                            }
                        }
                        var groups = Items.GroupBy(p => new { p.Code, p.Name, p.UnitName })
                                .Select(s => new
                                {
                                    Code = s.Key.Code,
                                    Name = s.Key.Name,
                                    UnitName = s.Key.UnitName,
                                    QuantityIn = s.Sum(m => m.QuantityIn),
                                    QuantityOut = s.Sum(m => m.QuantityOut),
                                    QuantityInStock = s.Sum(m => m.Quantity)
                                }).OrderByDescending(s => s.QuantityIn);

                        // InStockItems gets a new collection through the setter, which raises a
                        // change for the whole property. Items, by contrast, is cleared in place.
                        InStockItems = new ObservableCollection<JalmeBex_T_InStock>();

                        long dem = 0;
                        JalmeBex_T_InStock otherInStockItem = new JalmeBex_T_InStock();
                        otherInStockItem.Name = "Khác";
                        otherInStockItem.QuantityIn = 0;
                        otherInStockItem.QuantityOut = 0;
                        otherInStockItem.Quantity = 0;
                        foreach (var item in groups)
                        {
                            // The post-increment lets dem values 0 to 3 through, so exactly the
                            // first four groups in QuantityIn order get their own rows.
                            if (dem++ < 4)
                            {
                                JalmeBex_T_InStock newInStockItem = new JalmeBex_T_InStock()
                                {
                                    Name = item.Name,
                                    QuantityIn = item.QuantityIn,
                                    QuantityOut = item.QuantityOut,
                                    Quantity = item.QuantityInStock
                                };
                                InStockItems.Add(newInStockItem);
                            }
                            else
                            {
                                otherInStockItem.QuantityIn += item.QuantityIn;
                                otherInStockItem.QuantityOut += item.QuantityOut;
                                otherInStockItem.Quantity += item.QuantityInStock;
                            }
                        }
                        // The catch-all row is added even when there are four or fewer groups, in
                        // which case all its totals stay 0.
                        InStockItems.Add(otherInStockItem);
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
            }
        }

        /// <summary>
        /// The command parameter must be a JalmeBex_T_Product. The first tap adds that very product
        /// object to the cart with Quantity 1. Later taps raise the quantity on the cart entry and
        /// on the tapped object, so a cart entry at 2 becomes 3 on both. QuantityEx is formatted
        /// only on those later taps.
        /// </summary>
        public ICommand AddProduct2CartCommand
        {
            get
            {
                return new Command(async e =>
                {
                    JalmeBex_T_Product item = e as JalmeBex_T_Product;
                    if (!VmJalmeBex_Client_ReturnOrderViewModel.CartProducts.Where(s => s.Id == item.Id).Any())
                    {
                        item.Quantity = 1;
                        item.ChosenColor = "White";
                        VmJalmeBex_Client_ReturnOrderViewModel.CartProducts.Add(item);
                    }
                    else
                    {
                        item.Quantity = VmJalmeBex_Client_ReturnOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity + 1;
                        item.QuantityEx = item.Quantity.ToString().ConvertToVNNumber();
                        VmJalmeBex_Client_ReturnOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity = item.Quantity;

                    }
                    // The new total is written both here and to the return-order view model, so
                    // both show the same formatted count.
                    var len = VmJalmeBex_Client_ReturnOrderViewModel.CartProducts.Sum(x => x.Quantity);
                    CartAddQuantity = len.ToString().ConvertToVNNumber();
                    VmJalmeBex_Client_ReturnOrderViewModel.AddCartQuantity = CartAddQuantity;
                    // All is used only to visit each product: the lambda always returns true, so
                    // no product is skipped. The tapped product turns Wheat and every other
                    // product goes back to White.
                    Products.All(c =>
                    {
                        if (c.Id == item.Id)
                        {
                            c.ChosenColor = "Wheat";
                        }
                        else
                        { c.ChosenColor = "White"; }
                        return true;
                    });
                });
            }
        }
        /// <summary>
        /// The cart is shown by switching tabs through the tabbed page's view model, not by
        /// navigation. TabIndex has to be set first, because GoToTab takes no argument.
        /// </summary>
        public ICommand GotoCartCommand
        {
            get
            {
                return new Command(async e =>
                {
                    VmJalmeBex_TransTabbedPageViewModel.TabIndex = 1;
                    VmJalmeBex_TransTabbedPageViewModel.GoToTab();
                });
            }
        }

        /// <summary>
        /// AddItemAsync counts as successful when it returns a non-null result, while
        /// UpdateItemAsync reports success as a bool. An exception leads to the same alert as a
        /// failed save.
        /// </summary>
        public ICommand SaveReceiveReturnQuantityCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        bool saved;
                        if (PageTitle == "Thêm người dùng")
                            saved = await DataStore.AddItemAsync(SelectedItem) != null;
                        else
                            saved = await DataStore.UpdateItemAsync(SelectedItem);
                        // The page is popped only after a save succeeds; on failure an alert is
                        // shown and the page stays open.
                        if (saved)
                            await Application.Current.MainPage.Navigation.PopAsync();
                        else
                            await Application.Current.MainPage.DisplayAlert("Lỗi", "Không lưu được dữ liệu.", "OK");
                    }
                    catch (Exception)
                    {
                        await Application.Current.MainPage.DisplayAlert("Lỗi", "Không lưu được dữ liệu.", "OK");
                    }
                });
            }
        }
        /// <summary>
        /// PopAsync is not awaited, so the catch sees only exceptions thrown before the returned
        /// task is handed back.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new Command(e =>
                {
                    try
                    {
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }
    }
}
