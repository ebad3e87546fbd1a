/*
 * Backs a client dashboard screen that lists shops, products and top-selling products and edits a
 * shopping cart. The cart itself is held by the sale order view model that DependencyService
 * returns, so the cart commands change that model's CartProducts and then recompute its item count
 * and total amount. Load fills the three lists from data stores that are resolved on each access
 * and fall back to concrete stores when none is registered. Add and Update set Command, and Save
 * reads Command to decide whether to insert or update Item. Load, Save and Delete share the IsBusy
 * flag, so only one of them runs at a time.
 */
using System;
using System.Linq;
using System.Windows.Input;

using Xamarin.Forms;
using System.Collections.ObjectModel;

using sApp.Models;
using sApp.Favorite;
using sApp.Azures;
using sApp.Mvvm.Commands;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_Client_DashboardViewModel))]

namespace sApp.ViewModels
{
    public class sShop_Client_DashboardViewModel : ViewModelBase
    {
        #region Commands
        public DelegateCommand LoadCommand { get; }
        public DelegateCommand AddCommand { get; }
        public DelegateCommand UpdateCommand { get; }
        public DelegateCommand ChooseCommand { get; }
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand DeleteCommand { get; }
        #endregion

        #region Properties
        #region Bindings
        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }
        public sShop_Shop_PurchaseOrderViewModel VmsShop_PurchaseOrderViewModel { get; set; }
        public sShop_Client_SaleOrderViewModel VmsShop_Client_SaleOrderViewModel { get; set; }

        /// <summary>
        /// Each read calls DependencyService again, and when nothing is registered it builds a new
        /// store, so no store instance is cached between calls. The same holds for the two stores
        /// below.
        /// </summary>
        public sApp.Azures.sShop_IDataStore<sShop_T_Shop> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_Shop>>() ?? new sShop_ShopDataStore();
        public sApp.Azures.sShop_IDataStore<sShop_T_Product> DataStoreProduct => DependencyService.Get<sShop_IDataStore<sShop_T_Product>>() ?? new sShop_ProductDataStore();
        public sApp.Azures.sShop_IDataStore<sShop_V_TopSale> DataStoreTopSale => DependencyService.Get<sShop_IDataStore<sShop_V_TopSale>>() ?? new sShop_TopSaleDataStore();

        private bool _isFirstLoad;
        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged("IsFirstLoad");
                }
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged("PageTitle");
                }
            }
        }

        private string _command;
        public string Command
        {
            get => _command;
            set
            {
                if (SetProperty(ref _command, value))
                {
                    RaisePropertyChanged("Command");
                }
            }
        }

        private string _customerName;
        public string CustomerName
        {
            get => _customerName;
            set
            {
                if (SetProperty(ref _customerName, value))
                {
                    RaisePropertyChanged("CustomerName");
                }
            }
        }

        /// <summary>
        /// Total number of units in the cart, already formatted as text for display. It is copied
        /// to the sale order view model after every cart change.
        /// </summary>
        private string _addCartQuantity;
        public string AddCartQuantity
        {
            get => _addCartQuantity;
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                {
                    RaisePropertyChanged("AddCartQuantity");
                }
            }
        }

        private sShop_T_Shop _item;
        public sShop_T_Shop Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                {
                    RaisePropertyChanged("Item");
                }
            }
        }

        private sShop_T_Product _selectedProduct;
        public sShop_T_Product SelectedProduct
        {
            get => _selectedProduct;
            set
            {
                if (SetProperty(ref _selectedProduct, value))
                {
                    RaisePropertyChanged("SelectedProduct");
                }
            }
        }

        private sShop_T_Shop _selectedItem;
        private sShop_T_Shop _selectedShop;
        public sShop_T_Shop SelectedShop
        {
            get => _selectedShop;
            set
            {
                if (SetProperty(ref _selectedShop, value))
                {
                    RaisePropertyChanged("SelectedShop");
                }
            }
        }

        private ObservableCollection<sShop_T_Shop> _items;
        public ObservableCollection<sShop_T_Shop> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged("Items");
                }
            }
        }

        private ObservableCollection<sShop_T_Product> _itemProducts;
        public ObservableCollection<sShop_T_Product> ItemProducts
        {
            get => _itemProducts;
            set
            {
                if (SetProperty(ref _itemProducts, value))
                {
                    RaisePropertyChanged("ItemProducts");
                }
            }
        }

        private ObservableCollection<sShop_V_TopSale> _itemTopSales;
        public ObservableCollection<sShop_V_TopSale> ItemTopSales
        {
            get => _itemTopSales;
            set
            {
                if (SetProperty(ref _itemTopSales, value))
                {
                    RaisePropertyChanged("sShop_V_TopSale");
                }
            }
        }
        #endregion
        /// <summary>
        /// Adds the tapped product to the cart or raises its quantity by one. For example, if the
        /// cart holds Id 5 with Quantity 2 and the tapped product is Id 5, both the product and the
        /// cart entry end at 3. A product that is not yet in the cart is added as the same object,
        /// with Quantity 1, so later changes to it also show in the cart.
        /// </summary>
        public ICommand AddProduct2CartCommand => new Command(async e =>
        {
            sShop_T_Product item = e as sShop_T_Product;

            VmsShop_Client_SaleOrderViewModel.Command = "Client_AddSaleOrder";

            if (!VmsShop_Client_SaleOrderViewModel.CartProducts.Where(s => s.Id == item.Id).Any())
            {
                item.Quantity = 1;
                VmsShop_Client_SaleOrderViewModel.CartProducts.Add(item);
            }
            else
            {
                item.Quantity = VmsShop_Client_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity + 1;
                item.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString(), 0);
                VmsShop_Client_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity = item.Quantity;
            }
            // Recount the units after the change, then push that count and the total amount to the
            // sale order view model. For example, prices 10000 and 5000 with quantities 2 and 1
            // give 25000. A product with a null PriceOut gives a null product, and Sum skips it.
            AddCartQuantity = UString.ConvertToVNNumber(VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.Quantity).ToString(), 0);
            VmsShop_Client_SaleOrderViewModel.AddCartQuantity = AddCartQuantity;
            VmsShop_Client_SaleOrderViewModel.TotalAmount = UString.ConvertToVNNumber(VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString(), 0);

            // All is used here to visit each product, since the lambda always returns true and All
            // stops only at a false. The tapped product gets the highlight colour and every other
            // product is reset to white.
            this.ItemProducts.All(c => { if (c.Id == item.Id) { c.ChosenColor = "LightSalmon"; } else { c.ChosenColor = "White"; } return true; });
        });
        public ICommand GotoCartCommand => new Command(async e =>
        {
            // The tab index has to be set before GoToTab, which switches to the tab at that index.
            VmsShop_TransTabbedPageViewModel.TabIndex = 1;
            VmsShop_TransTabbedPageViewModel.GoToTab();
        });
        /// <summary>
        /// Quantity never drops below 1 here: at 1 nothing changes, and at 3 the product and its
        /// cart entry both become 2. Removing a product from the cart is not done by this command.
        /// </summary>
        public ICommand DecreaseCommand => new Command(async e =>
        {
            sShop_T_Product item = e as sShop_T_Product;
            if (item.Quantity >= 2)
            {
                item.Quantity = (item.Quantity - 1);
                item.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString(), 0);
                VmsShop_Client_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity = item.Quantity;

                // The item count and TotalAmount both follow the change.
                AddCartQuantity = UString.ConvertToVNNumber(VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.Quantity).ToString(), 0);
                VmsShop_Client_SaleOrderViewModel.TotalAmount = UString.ConvertToVNNumber(VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString(), 0);
                VmsShop_Client_SaleOrderViewModel.AddCartQuantity = AddCartQuantity;
                VmsShop_Client_SaleOrderViewModel.Command = "Client_AddSaleOrder";
            }
        });
        /// <summary>
        /// The product must already be in CartProducts, because the matching cart entry is read and
        /// assigned directly. Unlike the decrease command, there is no upper limit.
        /// </summary>
        public ICommand IncreaseCommand => new Command(e =>
        {
            sShop_T_Product item = e as sShop_T_Product;
            item.Quantity = (item.Quantity + 1);
            item.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString(), 0);
            VmsShop_Client_SaleOrderViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity = item.Quantity;

            AddCartQuantity = UString.ConvertToVNNumber(VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.Quantity).ToString(), 0);
            VmsShop_Client_SaleOrderViewModel.TotalAmount = UString.ConvertToVNNumber(VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString(), 0);
            VmsShop_Client_SaleOrderViewModel.AddCartQuantity = AddCartQuantity;
            VmsShop_Client_SaleOrderViewModel.Command = "Client_AddSaleOrder";
        });
        public ICommand DeleteItemCommand => new Command(async e =>
        {
        });
        #endregion

        #region Constructors
        /// <summary>
        /// The lists are created here, before any Load, so that Load can call Clear on them. The
        /// sale order and tabbed page view models are fetched once and kept for the cart and tab
        /// commands.
        /// </summary>
        public sShop_Client_DashboardViewModel()
        {
            LoadCommand = new DelegateCommand(Load, CanLoad);
            AddCommand = new DelegateCommand(Add, CanAdd);
            UpdateCommand = new DelegateCommand(Update, CanUpdate);
            ChooseCommand = new DelegateCommand(Choose, CanLoad);
            SaveCommand = new DelegateCommand(Save, CanSave);
            DeleteCommand = new DelegateCommand(Delete, CanDelete);

            // The customer name is read once from the current user when the view model is built,
            // and it is not refreshed later.
            CustomerName = sShopAppUserInfo.CurUser.Customer;

            Item = new sShop_T_Shop();
            SelectedProduct = new sShop_T_Product();
            SelectedShop = new sShop_T_Shop();

            Items = new ObservableCollection<sShop_T_Shop>();
            ItemProducts = new ObservableCollection<sShop_T_Product>();
            ItemTopSales = new ObservableCollection<sShop_V_TopSale>();

            VmsShop_Client_SaleOrderViewModel = DependencyService.Get<sShop_Client_SaleOrderViewModel>();
            VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each command's can-execute check returns true, so every command is always enabled.
        /// </summary>
        private bool CanLoad() { return true; }
        private bool CanAdd() { return true; }
        private bool CanUpdate() { return true; }
        private bool CanSave() { return true; }
        private bool CanDelete() { return true; }

        /// <summary>
        /// When IsBusy is already set, the call returns at once, so taps during a load are dropped
        /// rather than queued. Each list is cleared and refilled in order: shops, products, then
        /// top sales.
        /// </summary>
        private async void Load()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            try
            {
                Items.Clear();
                foreach (var item in await DataStore.GetItemsAsync())
                {
                    item.ChosenCaption = "";
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;
                    Items.Add(item);
                }

                ItemProducts.Clear();
                foreach (var item in await DataStoreProduct.GetItemsAsync())
                {
                    // A product whose PriceOutOld or PriceOut is null throws on .Value. It is
                    // caught here and skipped, so it is not added to ItemProducts, while the
                    // remaining products still load.
                    try
                    {
                        item.ChosenCaption = "";
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        // The display strings are built from a fixed label followed by the
                        // formatted price, with 0 passed as the last argument to the formatter.
                        item.PriceOutOldEx = "Giá bán cũ: " + UString.ConvertToVNNumber(item.PriceOutOld.Value.ToString(), 0);
                        item.PriceOutEx = "Giá bán mới: " + UString.ConvertToVNNumber(item.PriceOut.Value.ToString(), 0);
                        ItemProducts.Add(item);
                    }
                    catch { }
                }
                IsFirstLoad = true;

                ItemTopSales.Clear();
                // There is no per-item catch for top sales. A null PriceOut here ends the whole
                // load in the outer catch, leaving the lists partly filled and AddCartQuantity
                // unchanged.
                foreach (var item in await DataStoreTopSale.GetItemsAsync())
                {
                    item.ChosenCaption = "";
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;
                    item.PriceOutEx = "Giá bán: " + UString.ConvertToVNNumber(item.PriceOut.Value.ToString(), 0);
                    ItemTopSales.Add(item);
                }

                AddCartQuantity = UString.ConvertToVNNumber(VmsShop_Client_SaleOrderViewModel.CartProducts.Sum(x => x.Quantity).ToString(), 0);

                IsFirstLoad = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Reset in finally, so a failed load does not block the next Load, Save or Delete.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Prepares a blank Item and sets Command to "Add", so that a later Save inserts rather
        /// than updates.
        /// </summary>
        private async void Add()
        {
            try
            {
                Command = "Add";
                PageTitle = "Thêm nhà cung cấp mới";

                Item = new sShop_T_Shop();
            }
            catch (Exception)
            {
            }
        }

        private async void Update()
        {
            try
            {
                Command = "Update";
                PageTitle = "CHỈNH SỬA NHÀ CUNG CẤP";

                // Item becomes the same object as SelectedShop, not a copy. Edits made through
                // Item therefore change SelectedShop directly, even before Save runs.
                Item = SelectedShop;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the mode and title, then leaves the current page. An exception from the navigation
        /// call is caught and dropped.
        /// </summary>
        private async void Choose()
        {
            try
            {
                Command = "Choose";
                PageTitle = "Chọn khách hàng";

                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Any Command other than "Add" or "Update", such as "Choose" or null, makes Save do
        /// nothing besides toggling IsBusy.
        /// </summary>
        private async void Save()
        {
            if (IsBusy) { return; }
            IsBusy = true;

            try
            {
                if (Command == "Add")
                {
                    // The object returned by the store is added to Items, not Item itself. A null
                    // result leaves the list unchanged and stays on the current page.
                    var item = await DataStore.AddItemAsync(Item);
                    if (item != null)
                    {
                        Items.Add(item);
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                else if (Command == "Update")
                {
                    // On a false result, the page stays open and nothing else changes.
                    var result = await DataStore.UpdateItemAsync(Item);
                    if (result)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();

                        var shop = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void Delete()
        {
            if (IsBusy) { return; }
            IsBusy = true;

            try
            {
                // Items is changed only when the store reports success. Remove then matches
                // SelectedShop through the collection's equality check.
                var result = await DataStore.DeleteItemAsync(SelectedShop.Id);
                if (result)
                {
                    Items.Remove(SelectedShop);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
