/*
 * A dashboard view model that loads shops, products and top sellers from three data stores into
 * bindable collections and drives a shopping cart. The cart lives in the sale-order view model
 * resolved from DependencyService, so cart list, count and total are shared with that view model.
 * Its commands change that cart directly. After every change they recompute the formatted item
 * count (AddCartQuantity) and TotalAmount on both view models. Navigation to the cart tab goes
 * through the shared tabbed-page view model.
 */
using Syncfusion.XlsIO.Implementation.Security;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

using sApp.Models;
using sApp.Azures;
using sApp.Favorite;
using Syncfusion.SfChart.XForms;

using Newtonsoft.Json;
using ZXing;
using ZXing.QrCode;
using ZXing.Common;
using ZebraRfidSdk;
using Xamarin.Essentials;
using sApp.Views;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_Shop_DashboardViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Each bindable property follows one pattern: the backing field is set through SetProperty,
    /// and RaisePropertyChanged runs only when SetProperty reports a change.
    /// </summary>
    public class sShop_Shop_DashboardViewModel : ViewModelBase
    {
        #region ViewModelLocator
        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }
        public sShop_Shop_PurchaseOrderViewModel VmsShop_PurchaseOrderViewModel { get; set; }
        public sShop_Client_SaleOrderViewModel VmsShop_Client_SaleOrderViewModel { get; set; }
        #endregion
        #region Datastore
        /// <summary>
        /// Each of the three store properties asks DependencyService again on every read. When the
        /// lookup yields null, the read builds a fresh store instance, so repeated reads do not
        /// share one fallback object.
        /// </summary>
        public sShop_IDataStore<sShop_T_Shop> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_Shop>>() ?? new sShop_ShopDataStore();
        public sShop_IDataStore<sShop_T_Product> DataStoreProduct => DependencyService.Get<sShop_IDataStore<sShop_T_Product>>() ?? new sShop_ProductDataStore();
        public sShop_IDataStore<sShop_V_TopSale> DataStoreTopSale => DependencyService.Get<sShop_IDataStore<sShop_V_TopSale>>() ?? new sShop_TopSaleDataStore();
        #endregion
        /// <summary>
        /// The constructor dereferences sShopAppUserInfo.CurUser and CurShop, so both must be set,
        /// for example by a login, before this view model is built. Otherwise it throws
        /// NullReferenceException.
        /// </summary>
        public sShop_Shop_DashboardViewModel()
        {
            CustomerName = sShopAppUserInfo.CurUser.Customer;
            ShopName = sShopAppUserInfo.CurShop.Name;

            // Placeholder objects and empty collections are created up front so bindings and the
            // Clear/Add calls in LoadCommand never meet null.
            Item = new sShop_T_Shop();
            SelectedProduct = new sShop_T_Product();
            SelectedShop = new sShop_T_Shop();

            Items = new ObservableCollection<sShop_T_Shop>();
            ItemProducts = new ObservableCollection<sShop_T_Product>();
            ItemTopSales = new ObservableCollection<sShop_V_TopSale>();

            // The sale-order and tabbed-page view models come from DependencyService, so the cart
            // changed here is the one those view models show.
            VmsShop_Client_SaleOrderViewModel = DependencyService.Get<sShop_Client_SaleOrderViewModel>();
            VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
        }

        /// <summary>
        /// LoadCommand sets this to true once a load reaches its end, so callers can tell whether
        /// data has been loaded at least once.
        /// </summary>
        private bool _isFirstLoad;

        private string _pageTitle;
        private string _command;

        private sShop_T_Shop _item;
        private sShop_T_Shop _selectedItem;
        private ObservableCollection<sShop_T_Shop> _items;
        private ObservableCollection<sShop_T_Product> _itemProducts;
        private ObservableCollection<sShop_V_TopSale> _itemTopSales;

        private string _customerName;
        private string _addCartQuantity;

        private sShop_T_Product _selectedProduct;
        private sShop_T_Shop _selectedShop;

        private string _shopName;

        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                    RaisePropertyChanged(nameof(IsFirstLoad));
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }

        public string Command
        {
            get { return _command; }
            set
            {
                if (SetProperty(ref _command, value))
                    RaisePropertyChanged(nameof(Command));
            }
        }


        public string CustomerName
        {
            get { return _customerName; }
            set
            {
                if (SetProperty(ref _customerName, value))
                    RaisePropertyChanged(nameof(CustomerName));
            }
        }

        public string ShopName
        {
            get { return _shopName; }
            set
            {
                if (SetProperty(ref _shopName, value))
                    RaisePropertyChanged(nameof(ShopName));
            }
        }

        /// <summary>
        /// Holds the total quantity across cart lines as text from UString.ConvertToVNNumber. For
        /// example, cart lines of quantity 2 and 3 give the formatted form of 5.
        /// </summary>
        public string AddCartQuantity
        {
            get { return _addCartQuantity; }
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                    RaisePropertyChanged(nameof(AddCartQuantity));
            }
        }

        public sShop_T_Shop Item
        {
            get { return _item; }
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged(nameof(Item));
            }
        }

        public sShop_T_Product SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                if (SetProperty(ref _selectedProduct, value))
                    RaisePropertyChanged(nameof(SelectedProduct));
            }
        }

        public sShop_T_Shop SelectedShop
        {
            get { return _selectedShop; }
            set
            {
                if (SetProperty(ref _selectedShop, value))
                    RaisePropertyChanged(nameof(SelectedShop));
            }
        }

        public ObservableCollection<sShop_T_Shop> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }

        public ObservableCollection<sShop_T_Product> ItemProducts
        {
            get { return _itemProducts; }
            set
            {
                if (SetProperty(ref _itemProducts, value))
                    RaisePropertyChanged(nameof(ItemProducts));
            }
        }

        public ObservableCollection<sShop_V_TopSale> ItemTopSales
        {
            get { return _itemTopSales; }
            set
            {
                if (SetProperty(ref _itemTopSales, value))
                    RaisePropertyChanged(nameof(sShop_V_TopSale));
            }
        }

        /// <summary>
        /// Each read of the property returns a new Command. The load fills three collections one
        /// after another: shops, products, then top sales.
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // The IsBusy guard drops a second run while one is in flight, so the
                    // collections are not cleared and refilled by two loads at once.
                    if (IsBusy) { return; }

                    IsBusy = true;
                    try
                    {
                        // Each collection is cleared before its fetch, so the UI shows it empty
                        // while the await runs.
                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        foreach (var item in items)
                        {
                            // The selection highlight is reset to a blank caption and White, the
                            // same colour AddProduct2CartCommand uses for unselected rows.
                            item.ChosenCaption = "";
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            Items.Add(item);
                        }

                        ItemProducts.Clear();
                        var itemProducts = await DataStoreProduct.GetItemsAsync();
                        foreach (var item in itemProducts)
                        {
                            item.ChosenCaption = "";
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            // PriceOutOld and PriceOut are read with .Value. A product with a null
                            // price throws InvalidOperationException here, the catch below
                            // swallows it, and the load stops with ItemProducts partly filled and
                            // top sales not loaded.
                            item.PriceOutOldEx = "Giá bán cũ: " + UString.ConvertToVNNumber(item.PriceOutOld.Value.ToString(), 0);
                            item.PriceOutEx = "Giá bán mới: " + UString.ConvertToVNNumber(item.PriceOut.Value.ToString(), 0);
                            ItemProducts.Add(item);
                        }

                        IsFirstLoad = true;

                        ItemTopSales.Clear();
                        var itemTopSales = await DataStoreTopSale.GetItemsAsync();
                        foreach (var item in itemTopSales)
                        {
                            item.ChosenCaption = "";
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            item.PriceOutEx = "Giá bán: " + UString.ConvertToVNNumber(item.PriceOut.Value.ToString(), 0);
                            ItemTopSales.Add(item);
                        }

                        // The cart count is computed from the shared sale-order cart, so it
                        // reflects items added before this page loaded.
                        AddCartQuantity = UString.ConvertToVNNumber(this.VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.Quantity).ToString(), 0);

                        IsFirstLoad = true;
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // IsBusy is reset in finally so a failed load does not block later loads.
                        IsBusy = false;
                    }
                });
            }
        }

        /// <summary>
        /// Adds the tapped product to the shared cart or raises its cart quantity by one. It then
        /// refreshes the count and total and highlights that product in the list.
        /// </summary>
        public ICommand AddProduct2CartCommand
        {
            get
            {
                return new Command(async e =>
                {
                    var item = e as sShop_T_Product;
                    // Sets the sale-order view model's Command to "Client_AddSaleOrder", the same
                    // value DecreaseCommand and IncreaseCommand write.
                    this.VmsShop_Client_SaleOrderViewModel.Command = "Client_AddSaleOrder";
                    // Cart lines are matched by Id, not by reference. A product not yet in the
                    // cart is added as the same object with Quantity 1, so later edits to that
                    // item also change the cart line.
                    if (!this.VmsShop_Client_SaleOrderViewModel.CartProducts.Where(s => s.Id == item.Id).Any())
                    {
                        item.Quantity = 1;
                        this.VmsShop_Client_SaleOrderViewModel.CartProducts.Add(item);
                    }
                    else
                    {
                        // Example: if the cart line for Id 7 has Quantity 2, the item becomes 3.
                        // The cart line is then set to 3 as well, keeping both in step when they
                        // are different objects.
                        item.Quantity = this.VmsShop_Client_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity + 1;
                        item.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString(), 0);
                        this.VmsShop_Client_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity = item.Quantity;
                    }

                    AddCartQuantity = UString.ConvertToVNNumber(this.VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.Quantity).ToString(), 0);
                    this.VmsShop_Client_SaleOrderViewModel.AddCartQuantity = AddCartQuantity;
                    // TotalAmount is the sum of PriceOut × Quantity over cart lines. For example,
                    // 10000 × 3 plus 5000 × 1 gives 35000 before formatting. A line with a null
                    // PriceOut gives null, which the nullable Sum skips.
                    this.VmsShop_Client_SaleOrderViewModel.TotalAmount = UString.ConvertToVNNumber(this.VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString(), 0);

                    // The lambda passed to All always returns true, so every product is visited.
                    // The matched product becomes LightSalmon and every other product becomes
                    // White.
                    var isRequest = this.ItemProducts.All(c =>
                    {
                        if (c.Id == item.Id)
                        {
                            c.ChosenColor = "LightSalmon";
                        }
                        else
                        {
                            c.ChosenColor = "White";
                        }
                        return true;
                    });
                });
            }
        }

        /// <summary>
        /// Switches the tabbed page to the tab at index 1, setting TabIndex before GoToTab is
        /// called.
        /// </summary>
        public ICommand GotoCartCommand
        {
            get
            {
                return new Command(async e =>
                {
                    this.VmsShop_TransTabbedPageViewModel.TabIndex = 1;
                    this.VmsShop_TransTabbedPageViewModel.GoToTab();
                });
            }
        }

        /// <summary>
        /// Lowers a cart line by one, but only while its quantity is at least 2. A line at 1 is
        /// left unchanged and nothing is recalculated.
        /// </summary>
        public ICommand DecreaseCommand
        {
            get
            {
                return new Command(async e =>
                {
                    var item = e as sShop_T_Product;
                    if (item.Quantity >= 2)
                    {
                        item.Quantity = item.Quantity - 1;
                        item.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString(), 0);
                        // The item must already be in the cart. FirstOrDefault returns null
                        // otherwise, and setting Quantity on it throws.
                        this.VmsShop_Client_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity = item.Quantity;
                        AddCartQuantity = UString.ConvertToVNNumber(this.VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.Quantity).ToString(), 0);
                        this.VmsShop_Client_SaleOrderViewModel.AddCartQuantity = AddCartQuantity;
                        this.VmsShop_Client_SaleOrderViewModel.TotalAmount = UString.ConvertToVNNumber(this.VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString(), 0);
                        this.VmsShop_Client_SaleOrderViewModel.Command = "Client_AddSaleOrder";
                    }
                });
            }
        }
        /// <summary>
        /// Raises the quantity with no upper bound. Like DecreaseCommand, it expects the item to
        /// already be in the cart.
        /// </summary>
        public ICommand IncreaseCommand
        {
            get
            {
                return new Command(e =>
                {
                    var item = e as sShop_T_Product;
                    item.Quantity = item.Quantity + 1;
                    item.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString(), 0);
                    // Quantity, count and TotalAmount are all updated here.
                    this.VmsShop_Client_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity = item.Quantity;
                    AddCartQuantity = UString.ConvertToVNNumber(this.VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.Quantity).ToString(), 0);
                    this.VmsShop_Client_SaleOrderViewModel.AddCartQuantity = AddCartQuantity;
                    this.VmsShop_Client_SaleOrderViewModel.TotalAmount = UString.ConvertToVNNumber(this.VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString(), 0);
                    this.VmsShop_Client_SaleOrderViewModel.Command = "Client_AddSaleOrder";
                });
            }
        }
        /// <summary>
        /// Running this command leaves the cart and all collections unchanged.
        /// </summary>
        public ICommand DeleteItemCommand
        {
            get
            {
                return new Command(async e =>
                {
                });
            }
        }

    }
}
