/*
 * Registers this view model with the Xamarin.Forms DependencyService and drives a product list for
 * the current store. A load command reads product groups, units and products from the data stores,
 * keeps only rows whose IdShop matches JalmeBexAppUserInfo.CurStore.Id, and restores counts from
 * the return-order view model's cart. SearchText filters Items out of OrgItems, and the increase
 * and decrease commands adjust a row and recount the cart total. ChooseProductCommand copies the
 * ticked rows into the return-order or receive-order view model chosen by CallFrom, then pops the
 * page. Other commands add, edit, save and delete products through DataStore and upload a photo to
 * Azure blob storage for Item.ImageURI, and the load, choose, save and upload paths each return at
 * once when IsBusy is already set.
 */
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_Client_ProductViewModel))]
namespace elviZo.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Input;
    using Microsoft.WindowsAzure.Storage;
    using Microsoft.WindowsAzure.Storage.Auth;
    using Microsoft.WindowsAzure.Storage.Blob;
    using Newtonsoft.Json;
    using Plugin.Media;
    using Plugin.Media.Abstractions;
    using elviZo.Azures;
    using elviZo.Models;
    using elviZo.Views;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using System.Collections.Generic;

    public class JalmeBex_Client_ProductViewModel : ViewModelBase
    {
        #region Biến toàn cục

        /// <summary>
        /// The empty default matches none of the captions, so choosing does nothing until CallFrom
        /// is set.
        /// </summary>
        private string _callFrom = "";

        private bool _isFirstLoad;

        private string _pageTitle;

        private JalmeBex_T_Product _item;

        private JalmeBex_T_Product _selectedItem;

        /// <summary>
        /// Rows the list shows; replaced by a filtered copy whenever SearchText changes.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Product> _items;

        /// <summary>
        /// Full loaded set for the current store and the source the search filter reads from; each
        /// load command points it at the same collection instance as Items.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Product> _orgItems;

        private string _searchText;

        /// <summary>
        /// Row count of Items as text formatted by UString.ConvertToVNNumber.
        /// </summary>
        private string _totalQuantity;

        /// <summary>
        /// Sum of Quantity as formatted text; the load commands sum every row, while the increase
        /// and decrease commands sum only rows with IsDisplayExtra true.
        /// </summary>
        private string _addCartQuantity;

        private ObservableCollection<JalmeBex_T_Product> _itemProducts;

        /// <summary>
        /// Photo most recently taken or picked by TakeAndUploadPictureCommand, read back there to
        /// get the upload stream.
        /// </summary>
        private MediaFile _mediaFile;

        /// <summary>
        /// Product groups of the current store, refilled by each load command.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ProductGroup> _productGroupItems;

        /// <summary>
        /// Units of the current store, refilled by each load command.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Unit> _unitItems;

        private JalmeBex_T_ProductGroup _selectedProductGroupItem;

        private JalmeBex_T_Unit _selectedUnitItem;

        #endregion Biến toàn cục

        /// <summary>
        /// The parameterless constructor is the only one that resolves VmJalmeBex_PurchaseViewModel.
        /// The other constructor also sets CallFrom, which ChooseProductCommand matches against
        /// fixed captions.
        /// </summary>
        public JalmeBex_Client_ProductViewModel()
        {
            // Every collection is created here, so the load commands can call Clear and SearchText
            // can filter before any data has arrived.
            Item = new JalmeBex_T_Product();
            SelectedItem = new JalmeBex_T_Product();
            Items = new ObservableCollection<JalmeBex_T_Product>();
            ItemProducts = new ObservableCollection<JalmeBex_T_Product>();
            OrgItems = new ObservableCollection<JalmeBex_T_Product>();
            ProductGroupItems = new ObservableCollection<JalmeBex_T_ProductGroup>();
            UnitItems = new ObservableCollection<JalmeBex_T_Unit>();
            // These lookups go through DependencyService.Get, so ChooseProductCommand writes
            // straight into the view model instances registered for the app rather than into
            // copies.
            VmJalmeBex_PurchaseViewModel = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
        }

        public JalmeBex_Client_ProductViewModel(string _callFrom)
        {
            // CallFrom is set first so that ChooseProductCommand can pick its branch.
            // VmJalmeBex_PurchaseViewModel is not resolved here and stays null unless assigned
            // through its setter, so the two purchase branches depend on that assignment.
            CallFrom = _callFrom;
            Item = new JalmeBex_T_Product();
            SelectedItem = new JalmeBex_T_Product();
            Items = new ObservableCollection<JalmeBex_T_Product>();
            ItemProducts = new ObservableCollection<JalmeBex_T_Product>();
            OrgItems = new ObservableCollection<JalmeBex_T_Product>();
            ProductGroupItems = new ObservableCollection<JalmeBex_T_ProductGroup>();
            UnitItems = new ObservableCollection<JalmeBex_T_Unit>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_Client_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
        }

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }

        public JalmeBex_ReceiveOrderViewMode VmJalmeBex_PurchaseViewModel { get; set; }

        public JalmeBex_Client_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }

        /// <summary>
        /// The store is looked up on every access. When nothing is registered with
        /// DependencyService, a fresh JalmeBex_ProductDataStore is created each time.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Product> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Product>>() ?? new JalmeBex_ProductDataStore();

        public JalmeBex_IDataStore<JalmeBex_T_Unit> DataStoreUnit => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Unit>>() ?? new JalmeBex_UnitDataStore();

        public JalmeBex_IDataStore<JalmeBex_T_ProductGroup> DataStoreProductGroup => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductGroup>>() ?? new JalmeBex_ProductGroupDataStore();

        /// <summary>
        /// Each setter below assigns through SetProperty and raises the change for its own name
        /// only when SetProperty returns true.
        /// </summary>
        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                    RaisePropertyChanged(nameof(IsFirstLoad));
            }
        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }

        /// <summary>
        /// Compared as exact text against four captions in ChooseProductCommand; any other value
        /// makes choosing a no-op.
        /// </summary>
        public string CallFrom
        {
            get => _callFrom;
            set
            {
                if (SetProperty(ref _callFrom, value))
                    RaisePropertyChanged(nameof(CallFrom));
            }
        }

        public string TotalQuantity
        {
            get => _totalQuantity;
            set
            {
                if (SetProperty(ref _totalQuantity, value))
                    RaisePropertyChanged(nameof(TotalQuantity));
            }
        }

        /// <summary>
        /// Filtering starts from OrgItems, not from Items, so widening or clearing the text brings
        /// rows back. Both sides are upper-cased, so the match ignores case: text "ca" becomes "CA"
        /// and matches a product named "Cafe" ("CAFE"). An empty string matches every row.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));

                    // A null search text or a product with a null Name throws inside this try, and
                    // the catch leaves Items and TotalQuantity as they were.
                    try
                    {
                        Items = new ObservableCollection<JalmeBex_T_Product>(OrgItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                        // Recounted after filtering, so TotalQuantity reports the rows shown, not
                        // the rows loaded.
                        TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString());
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Product being added or edited: AddCommand gives it a new instance, EditCommand points it
        /// at SelectedItem, and UploadImage writes ImageURI into it.
        /// </summary>
        public JalmeBex_T_Product Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged(nameof(Item));
            }
        }

        /// <summary>
        /// Row that the edit and delete commands act on.
        /// </summary>
        public JalmeBex_T_Product SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public JalmeBex_T_ProductGroup SelectedProductGroupItem
        {
            get => _selectedProductGroupItem;
            set
            {
                if (SetProperty(ref _selectedProductGroupItem, value))
                    RaisePropertyChanged(nameof(SelectedProductGroupItem));
            }
        }

        public JalmeBex_T_Unit SelectedUnitItem
        {
            get => _selectedUnitItem;
            set
            {
                if (SetProperty(ref _selectedUnitItem, value))
                    RaisePropertyChanged(nameof(SelectedUnitItem));
            }
        }

        public string AddCartQuantity
        {
            get => _addCartQuantity;
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                    RaisePropertyChanged(nameof(AddCartQuantity));
            }
        }

        public ObservableCollection<JalmeBex_T_Product> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }

        public ObservableCollection<JalmeBex_T_Product> OrgItems
        {
            get => _orgItems;
            set
            {
                if (SetProperty(ref _orgItems, value))
                    RaisePropertyChanged(nameof(OrgItems));
            }
        }

        public ObservableCollection<JalmeBex_T_Product> ItemProducts
        {
            get => _itemProducts;
            set
            {
                if (SetProperty(ref _itemProducts, value))
                    RaisePropertyChanged(nameof(ItemProducts));
            }
        }

        public ObservableCollection<JalmeBex_T_ProductGroup> ProductGroupItems
        {
            get => _productGroupItems;
            set
            {
                if (SetProperty(ref _productGroupItems, value))
                    RaisePropertyChanged(nameof(ProductGroupItems));
            }
        }

        public ObservableCollection<JalmeBex_T_Unit> UnitItems
        {
            get => _unitItems;
            set
            {
                if (SetProperty(ref _unitItems, value))
                    RaisePropertyChanged(nameof(UnitItems));
            }
        }

        public ICommand AddProduct2CartCommand => new Command(
            async (e) =>
            {
                return;
            });

        /// <summary>
        /// Each read of a command property builds a new Command, so the handlers keep no state of
        /// their own and work only through the view model's members.
        /// </summary>
        public ICommand DecreaseCommand => new Command(
            (e) =>
            {
                // Expects the bound row as the command parameter.
                JalmeBex_T_Product item = e as JalmeBex_T_Product;
                // Lowers the count only from 2 upward, so this command never shows a count below
                // 1. For example, Quantity 3 writes "2", while Quantity 1 leaves the row
                // unchanged. Only QuantityEx, the formatted text, is written here.
                if (item.Quantity >= 2)
                    item.QuantityEx = UString.ConvertToVNNumber((item.Quantity - 1).ToString());
                // The cart total counts only rows with IsDisplayExtra true, the ones ticked for
                // choosing, and it reads Quantity rather than the QuantityEx just written.
                Double? total = Items.Where(s => s.IsDisplayExtra == true).Sum(x => x.Quantity);
                AddCartQuantity = UString.ConvertToVNNumber(total.ToString());
            });

        public ICommand IncreaseCommand => new Command(
            (e) =>
            {
                JalmeBex_T_Product item = e as JalmeBex_T_Product;
                // Unlike DecreaseCommand, this has no bound; for example, Quantity 4 writes "5"
                // into QuantityEx.
                item.QuantityEx = UString.ConvertToVNNumber((item.Quantity + 1).ToString());
                Double? total = Items.Where(s => s.IsDisplayExtra == true).Sum(x => x.Quantity);
                AddCartQuantity = UString.ConvertToVNNumber(total.ToString());
            });

        /// <summary>
        /// Loads groups, then units, then products, each filtered to the current store; a row with
        /// a null IdShop is skipped just like a row from another store.
        /// </summary>
        public ICommand LoadDataCommand => new Command(
            async (e) =>
            {
                // Returns at once while another guarded command is running.
                if (IsBusy) return;
                IsBusy = true;

                try
                {
                    // Cleared rather than reassigned, so views bound to ProductGroupItems and
                    // UnitItems keep the same collection instance.
                    ProductGroupItems.Clear();

                    foreach (JalmeBex_T_ProductGroup item in await DataStoreProductGroup.GetItemsAsync())
                    {
                        if (item.IdShop == null || item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;

                        // Resets the selection look: the unticked checkbox glyph, ChosenColor
                        // White and IsDisplayExtra false.
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;

                        ProductGroupItems.Add(item);
                    }

                    UnitItems.Clear();

                    foreach (JalmeBex_T_Unit item in await DataStoreUnit.GetItemsAsync())
                    {
                        if (item.IdShop == null || item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;

                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;

                        UnitItems.Add(item);
                    }

                    // If a previous load left Items as the same instance as OrgItems, clearing
                    // here empties OrgItems too.
                    Items.Clear();

                    IEnumerable<JalmeBex_T_Product> resultData = await DataStore.GetItemsAsync();

                    // IsBusy is released as soon as the product fetch returns, before the rows are
                    // processed; finally clears it again.
                    IsBusy = false;

                    foreach (JalmeBex_T_Product item in resultData)
                    {
                        if (item.IdShop == null || item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                        // Rows without an image get the placeholder name, so ImageURI is never
                        // null or empty for a loaded row.
                        if (string.IsNullOrEmpty(item.ImageURI))
                            item.ImageURI = "nopicture.png";

                        item.PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString());
                        item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());
                        // Quantity is zeroed on every row, then replaced below with the cart count
                        // when the product is already in the return-order cart. For example, a
                        // product with 3 units in CartProducts loads with Quantity 3.
                        item.Quantity = 0;
                        // PriceOutOld.Value and PriceOut.Value throw on a null price. The catch
                        // then ends the load with the rows added so far, unsorted and without
                        // updated totals.
                        item.PriceOutOldEx = UString.ConvertToVNNumber(item.PriceOutOld.Value.ToString());
                        item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.Value.ToString());
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;

                        // Counts come from VmJalmeBex_ReturnViewModel.CartProducts in all three load
                        // commands, matched by product Id.
                        if (VmJalmeBex_ReturnViewModel.CartProducts.Where(x => x.Id == item.Id).Any())
                        {
                            item.Quantity = VmJalmeBex_ReturnViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity;
                        }

                        Items.Add(item);
                    }

                    // Sorted by Name into a new collection. OrgItems is then pointed at this same
                    // instance, so until the search text changes both properties refer to one
                    // list.
                    Items = new ObservableCollection<JalmeBex_T_Product>(Items.OrderBy(s => s.Name).ToList());
                    OrgItems = Items;
                    TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString());
                    // Sums all rows; since every row was zeroed first, this equals the units
                    // restored from the cart.
                    AddCartQuantity = UString.ConvertToVNNumber(Items.Sum(x => x.Quantity).ToString());
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });

        /// <summary>
        /// Repeats the steps of LoadDataCommand: shop filter, reset of the display fields, cart
        /// counts from VmJalmeBex_ReturnViewModel, sort by Name and totals.
        /// </summary>
        public ICommand LoadProductInStockCommand => new Command(
            async (e) =>
            {
                if (IsBusy) return;
                IsBusy = true;

                try
                {
                    ProductGroupItems.Clear();

                    foreach (JalmeBex_T_ProductGroup item in await DataStoreProductGroup.GetItemsAsync())
                    {
                        if (item.IdShop == null || item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;

                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;

                        ProductGroupItems.Add(item);
                    }

                    UnitItems.Clear();

                    foreach (JalmeBex_T_Unit item in await DataStoreUnit.GetItemsAsync())
                    {
                        if (item.IdShop == null || item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;

                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;

                        UnitItems.Add(item);
                    }

                    Items.Clear();
                    IEnumerable<JalmeBex_T_Product> resultData = await DataStore.GetItemsAsync();
                    IsBusy = false;

                    foreach (JalmeBex_T_Product item in resultData)
                    {
                        if (item.IdShop == null || item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                        if (string.IsNullOrEmpty(item.ImageURI))
                            item.ImageURI = "nopicture.png";

                        item.PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString());
                        item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());
                        item.Quantity = 0;
                        item.PriceOutOldEx = UString.ConvertToVNNumber(item.PriceOutOld.Value.ToString());
                        item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.Value.ToString());
                        item.QuantityInStock = item.QuantityInStock;
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;

                        if (VmJalmeBex_ReturnViewModel.CartProducts.Where(x => x.Id == item.Id).Any())
                        {
                            item.Quantity = VmJalmeBex_ReturnViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity;
                        }

                        Items.Add(item);
                    }

                    Items = new ObservableCollection<JalmeBex_T_Product>(Items.OrderBy(s => s.Name).ToList());
                    OrgItems = Items;
                    TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString());
                    AddCartQuantity = UString.ConvertToVNNumber(Items.Sum(x => x.Quantity).ToString());
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });

        /// <summary>
        /// Like LoadProductInStockCommand, except that products with IdProductType 2 are left out,
        /// so they appear in neither Items, OrgItems nor the totals.
        /// </summary>
        public ICommand LoadProductInStockForEditCommand => new Command(
            async (e) =>
            {
                if (IsBusy) return;
                IsBusy = true;

                try
                {
                    ProductGroupItems.Clear();

                    foreach (JalmeBex_T_ProductGroup item in await DataStoreProductGroup.GetItemsAsync())
                    {
                        if (item.IdShop == null || item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;

                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;

                        ProductGroupItems.Add(item);
                    }

                    UnitItems.Clear();

                    foreach (JalmeBex_T_Unit item in await DataStoreUnit.GetItemsAsync())
                    {
                        if (item.IdShop == null || item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;

                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;

                        UnitItems.Add(item);
                    }

                    Items.Clear();
                    IEnumerable<JalmeBex_T_Product> resultData = await DataStore.GetItemsAsync();
                    IsBusy = false;

                    foreach (JalmeBex_T_Product item in resultData)
                    {
                        if (item.IdShop == null || item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                        if (item.IdProductType != 2)
                        {
                            if (string.IsNullOrEmpty(item.ImageURI))
                                item.ImageURI = "nopicture.png";

                            item.PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString());
                            item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());
                            item.Quantity = 0;
                            item.PriceOutOldEx = UString.ConvertToVNNumber(item.PriceOutOld.Value.ToString());
                            item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.Value.ToString());
                            item.QuantityInStock = item.QuantityInStock;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;

                            if (VmJalmeBex_ReturnViewModel.CartProducts.Where(x => x.Id == item.Id).Any())
                            {
                                item.Quantity = VmJalmeBex_ReturnViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity;
                            }

                            Items.Add(item);
                        }
                    }

                    Items = new ObservableCollection<JalmeBex_T_Product>(Items.OrderBy(s => s.Name).ToList());
                    OrgItems = Items;
                    TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString());
                    AddCartQuantity = UString.ConvertToVNNumber(Items.Sum(x => x.Quantity).ToString());
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });

        /// <summary>
        /// Moves every row with IsDisplayExtra true into another view model and then pops this
        /// page. The first two captions write to VmJalmeBex_ReturnViewModel and the last two to
        /// VmJalmeBex_PurchaseViewModel. In each pair, the first caption writes DetailItems and the
        /// second writes CartProducts.
        /// </summary>
        public ICommand ChooseProductCommand => new Command(
            async (e) =>
            {
                if (IsBusy) return;
                IsBusy = true;

                try
                {
                    if (CallFrom == "Chỉnh sửa đơn hàng bán")
                    {
                        // IsDisplayExtra.Value throws when the flag is null. The catch then stops
                        // the transfer part way, and the page stays open because the pop is never
                        // reached.
                        foreach (JalmeBex_T_Product item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                        {
                            // Rows are matched by Id: a match is updated in place below, and no
                            // match adds a new detail built from the product.
                            if (VmJalmeBex_ReturnViewModel.DetailItems.Where(s => s.Id == item.Id).Any() == false)
                            {
                                // Builds a return-order detail from the row's price, count, code,
                                // name and image, with IdProduct carrying the product Id.
                                JalmeBex_T_ReturnOrderDetailEx returnOrderDetailEx = new JalmeBex_T_ReturnOrderDetailEx();
                                returnOrderDetailEx.IdProduct = item.Id;
                                returnOrderDetailEx.PriceOut = item.PriceOut;
                                returnOrderDetailEx.Quantity = item.Quantity;
                                returnOrderDetailEx.QuantityEx = item.QuantityEx;
                                returnOrderDetailEx.Code = item.Code;
                                returnOrderDetailEx.Name = item.Name;
                                returnOrderDetailEx.ImageURI = item.ImageURI;
                                returnOrderDetailEx.IsDisplayExtra = false;
                                returnOrderDetailEx.ChosenCaption = IconFont.CheckboxBlankOutline;
                                returnOrderDetailEx.ChosenColor = "White";
                                VmJalmeBex_ReturnViewModel.DetailItems.Add(returnOrderDetailEx);
                            }
                            else
                            {
                                // FirstOrDefault is given a predicate that edits its argument and
                                // returns true, so it runs on the first match only and stops
                                // there. That row's Quantity becomes the sum; for example, 3
                                // already in the list plus 2 chosen gives 5.
                                VmJalmeBex_ReturnViewModel.DetailItems.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                                {
                                    c.IsDisplayExtra = false;
                                    c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                    c.ChosenColor = "White";
                                    c.Quantity = item.Quantity + c.Quantity;
                                    c.QuantityEx = UString.ConvertToVNNumber(c.Quantity.ToString());
                                    return true;
                                });
                            }
                        }

                        // Totals are recomputed over the whole list after the loop, not per row;
                        // this branch prices at PriceOut times Quantity.
                        VmJalmeBex_ReturnViewModel.TotalAmountEx = UString.ConvertToVNNumber(
                             VmJalmeBex_ReturnViewModel.DetailItems.Sum(x => x.PriceOut * x.Quantity).ToString());

                        VmJalmeBex_ReturnViewModel.EditCartQuantity = UString.ConvertToVNNumber(
                            VmJalmeBex_ReturnViewModel.DetailItems.Sum(x => x.Quantity).ToString());
                        // IsEditLoaded is set to true in all four branches just before the page is
                        // popped.
                        VmJalmeBex_ReturnViewModel.IsEditLoaded = true;

                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else if (CallFrom == "Đặt đơn hàng bán")
                    {
                        foreach (JalmeBex_T_Product item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                        {
                            if (VmJalmeBex_ReturnViewModel.CartProducts.Where(s => s.Id == item.Id).Any() == false)
                            {
                                // The cart entry is a new product object that copies the prices,
                                // quantity, code, name, image and MixTime, so later changes to the
                                // list row do not touch the cart.
                                JalmeBex_T_Product _returnOrderDetailEx = new JalmeBex_T_Product();
                                _returnOrderDetailEx.Id = item.Id;
                                _returnOrderDetailEx.PriceIn = item.PriceIn;
                                _returnOrderDetailEx.PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString());
                                _returnOrderDetailEx.PriceOut = item.PriceOut;
                                _returnOrderDetailEx.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());
                                _returnOrderDetailEx.Quantity = item.Quantity;
                                _returnOrderDetailEx.QuantityEx = item.QuantityEx;
                                _returnOrderDetailEx.Code = item.Code;
                                _returnOrderDetailEx.Name = item.Name;
                                _returnOrderDetailEx.ImageURI = item.ImageURI;
                                _returnOrderDetailEx.MixTime = item.MixTime;
                                _returnOrderDetailEx.IsDisplayExtra = false;
                                _returnOrderDetailEx.ChosenCaption = IconFont.CheckboxBlankOutline;
                                _returnOrderDetailEx.ChosenColor = "White";
                                VmJalmeBex_ReturnViewModel.CartProducts.Add(_returnOrderDetailEx);
                            }
                            else
                            {
                                // Same merge by Id as in the branch above, applied to
                                // CartProducts.
                                VmJalmeBex_ReturnViewModel.CartProducts.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                                {
                                    c.IsDisplayExtra = false;
                                    c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                    c.ChosenColor = "White";
                                    c.Quantity = item.Quantity + c.Quantity;
                                    c.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString());

                                    return true;
                                });
                            }
                        }

                        // Prices at PriceOut; in both order-placing branches, the unit count goes
                        // to AddCartQuantity rather than EditCartQuantity.
                        VmJalmeBex_ReturnViewModel.TotalAmountEx = UString.ConvertToVNNumber(
                            VmJalmeBex_ReturnViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString());

                        VmJalmeBex_ReturnViewModel.AddCartQuantity = UString.ConvertToVNNumber(
                            VmJalmeBex_ReturnViewModel.CartProducts.Sum(x => x.Quantity).ToString());
                        VmJalmeBex_ReturnViewModel.IsEditLoaded = true;

                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else if (CallFrom == "Chỉnh sửa đơn hàng mua")
                    {
                        foreach (JalmeBex_T_Product item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                        {
                            if (VmJalmeBex_PurchaseViewModel.DetailItems.Where(s => s.Id == item.Id).Any() == false)
                            {
                                // Same detail build as the return-order edit branch, but for a
                                // receive order and carrying PriceIn instead of PriceOut.
                                JalmeBex_T_ReceiveOrderDetailEx receiveOrderDetailEx = new JalmeBex_T_ReceiveOrderDetailEx();
                                receiveOrderDetailEx.IdProduct = item.Id;
                                receiveOrderDetailEx.PriceIn = item.PriceIn;
                                receiveOrderDetailEx.Quantity = item.Quantity;
                                receiveOrderDetailEx.QuantityEx = item.QuantityEx;
                                receiveOrderDetailEx.Code = item.Code;
                                receiveOrderDetailEx.Name = item.Name;
                                receiveOrderDetailEx.ImageURI = item.ImageURI;
                                receiveOrderDetailEx.IsDisplayExtra = false;
                                receiveOrderDetailEx.ChosenCaption = IconFont.CheckboxBlankOutline;
                                receiveOrderDetailEx.ChosenColor = "White";
                                VmJalmeBex_PurchaseViewModel.DetailItems.Add(receiveOrderDetailEx);
                            }
                            else
                            {
                                VmJalmeBex_PurchaseViewModel.DetailItems.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                                {
                                    c.IsDisplayExtra = false;
                                    c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                    c.ChosenColor = "White";
                                    c.Quantity = item.Quantity + c.Quantity;
                                    c.QuantityEx = UString.ConvertToVNNumber(c.Quantity.ToString());
                                    return true;
                                });
                            }
                        }

                        // This is the only branch that prices at PriceIn instead of PriceOut. For
                        // example, a row of 3 at PriceIn 10 and a row of 1 at PriceIn 5 give 35.
                        VmJalmeBex_PurchaseViewModel.TotalAmountEx = UString.ConvertToVNNumber(
                            VmJalmeBex_PurchaseViewModel.DetailItems.Sum(x => x.PriceIn * x.Quantity).ToString());

                        VmJalmeBex_PurchaseViewModel.EditCartQuantity = UString.ConvertToVNNumber(
                            VmJalmeBex_PurchaseViewModel.DetailItems.Sum(x => x.Quantity).ToString());
                        VmJalmeBex_PurchaseViewModel.IsEditLoaded = true;

                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else if (CallFrom == "Đặt đơn hàng mua")
                    {
                        foreach (JalmeBex_T_Product item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                        {
                            if (VmJalmeBex_PurchaseViewModel.CartProducts.Where(s => s.Id == item.Id).Any() == false)
                            {
                                JalmeBex_T_Product _receiveOrderDetailEx = new JalmeBex_T_Product();
                                _receiveOrderDetailEx.Id = item.Id;
                                _receiveOrderDetailEx.PriceIn = item.PriceIn;
                                _receiveOrderDetailEx.PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString());
                                _receiveOrderDetailEx.PriceOut = item.PriceOut;
                                _receiveOrderDetailEx.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());
                                _receiveOrderDetailEx.Quantity = item.Quantity;
                                _receiveOrderDetailEx.QuantityEx = item.QuantityEx;
                                _receiveOrderDetailEx.Code = item.Code;
                                _receiveOrderDetailEx.Name = item.Name;
                                _receiveOrderDetailEx.ImageURI = item.ImageURI;
                                _receiveOrderDetailEx.MixTime = item.MixTime;
                                _receiveOrderDetailEx.IsDisplayExtra = false;
                                _receiveOrderDetailEx.ChosenCaption = IconFont.CheckboxBlankOutline;
                                _receiveOrderDetailEx.ChosenColor = "White";
                                VmJalmeBex_PurchaseViewModel.CartProducts.Add(_receiveOrderDetailEx);
                            }
                            else
                            {
                                VmJalmeBex_PurchaseViewModel.CartProducts.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                                {
                                    c.IsDisplayExtra = false;
                                    c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                    c.ChosenColor = "White";
                                    c.Quantity = item.Quantity + c.Quantity;
                                    c.QuantityEx = UString.ConvertToVNNumber(item.Quantity.ToString());
                                    return true;
                                });
                            }
                        }

                        VmJalmeBex_PurchaseViewModel.TotalAmountEx = UString.ConvertToVNNumber(
                            VmJalmeBex_PurchaseViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString());

                        VmJalmeBex_PurchaseViewModel.AddCartQuantity = UString.ConvertToVNNumber(
                            VmJalmeBex_PurchaseViewModel.CartProducts.Sum(x => x.Quantity).ToString());
                        VmJalmeBex_PurchaseViewModel.IsEditLoaded = true;

                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });

        public string URL { get; set; }

        /// <summary>
        /// Uploads the stream to a block blob named with a fresh GUID plus ".png" in the container
        /// named by JalmeBexAppUserInfo.StorageContainer, creating the container when it is absent,
        /// and points Item.ImageURI at the blob's absolute URI. Returns 0 on success and also when
        /// IsBusy was already set, in which case nothing is uploaded. Any exception returns -6 and
        /// leaves Item.ImageURI unchanged.
        /// </summary>
        private async System.Threading.Tasks.Task<long> UploadImage(Stream stream)
        {
            try
            {
                if (IsBusy) return 0;
                IsBusy = true;

                // JalmeBexAppUserInfo.StorageKey is parsed as a storage connection string; a
                // malformed value throws and ends in the -6 path.
                var storageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);

                CloudBlobClient client = storageAccount.CreateCloudBlobClient();
                CloudBlobContainer container = client.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();

                // A new GUID per call means each upload writes a new blob rather than replacing an
                // earlier one.
                string filename = Guid.NewGuid().ToString();

                CloudBlockBlob blockBlob = container.GetBlockBlobReference(filename + ".png");
                await blockBlob.UploadFromStreamAsync(stream);

                Item.ImageURI = blockBlob.Uri.AbsoluteUri;
            }
            catch
            {
                IsBusy = false;
                return -6;
            }
            finally
            {
                IsBusy = false;
            }

            return 0;
        }

        /// <summary>
        /// Lets the user take or pick a photo, then passes its stream to UploadImage. The return
        /// code is not read here, so a completed upload shows only through Item.ImageURI.
        /// </summary>
        public ICommand TakeAndUploadPictureCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    // Khởi tạo plugin enable select hình ảnh
                    await CrossMedia.Current.Initialize();

                    // Check xem điện thoại có hỗ trợ chụp ảnh hay không
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        // The camera check runs before the action sheet, so on a device without a
                        // usable camera, picking from the device is not offered either.
                        await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                        return;
                    }

                    // Cho người dùng chọn Take new picture hoặc Choose exist picture
                    string action = await Application.Current.MainPage.DisplayActionSheet
                        (
                            "Chọn ảnh đại diện",
                            "Đóng",
                            null,
                            "Chọn từ thiết bị", "Chụp ảnh mới"
                        );

                    // Cho người dùng hủy action sau khi mở control chọn picture từ album
                    if (action == null) { return; }

                    MediaFile file;

                    // Apply action Take new picture
                    if (action.Equals("Chụp ảnh mới"))
                    {
                        // PhotoSize.Small asks the plugin for a reduced image before it is
                        // uploaded.
                        file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                        {
                            Directory = "Pictures",
                            Name = "myImage.jpg",
                            PhotoSize = PhotoSize.Small,
                        });

                        // Both branches overwrite _mediaFile, so a cancelled camera or picker
                        // leaves it null, and the check below stops before any upload.
                        _mediaFile = file;
                    }
                    // Apply action Choose exit picture
                    else if (action.Equals("Chọn từ thiết bị"))
                    {
                        file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                        {
                            PhotoSize = PhotoSize.Small,
                        });

                        _mediaFile = file;
                    }
                    // Cho người dùng hủy action sau khi mở control chụp picture từ camera
                    else if (action.Equals("Đóng")) { return; }

                    if (_mediaFile == null) return;

                    Stream temp = _mediaFile.GetStream();
                    await UploadImage(temp);
                });
            }
        }

        /// <summary>
        /// Opens the unit chooser as an Rg popup that scales in from the right and out to the left;
        /// any error from the push is swallowed.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProductUnitCommand => new Command(
            async (e) =>
            {
                try
                {
                    JalmeBex_UnitChooseView _itemPage = new JalmeBex_UnitChooseView();
                    Rg.Plugins.Popup.Animations.ScaleAnimation animation = new Rg.Plugins.Popup.Animations.ScaleAnimation();
                    animation.PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right;
                    animation.PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left;
                    _itemPage.Animation = animation;
                    await PopupNavigation.PushAsync(_itemPage, true);
                }
                catch (Exception ex)
                {

                }
            });

        /// <summary>
        /// Same popup pattern as ChooseProductUnitCommand, showing the product group chooser.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProductGroupCommand => new Command(
            async (e) =>
            {
                try
                {
                    JalmeBex_ProductGroupChooseView _itemPage = new JalmeBex_ProductGroupChooseView();
                    Rg.Plugins.Popup.Animations.ScaleAnimation animation = new Rg.Plugins.Popup.Animations.ScaleAnimation();
                    animation.PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right;
                    animation.PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left;
                    _itemPage.Animation = animation;
                    await PopupNavigation.PushAsync(_itemPage, true);
                }
                catch (Exception ex)
                {

                }
            });

        /// <summary>
        /// Same popup pattern again, showing the product type chooser.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProductTypeCommand => new Command(
            async (e) =>
            {
                try
                {
                    JalmeBex_ProductTypeChooseView _itemPage = new JalmeBex_ProductTypeChooseView();
                    Rg.Plugins.Popup.Animations.ScaleAnimation animation = new Rg.Plugins.Popup.Animations.ScaleAnimation();
                    animation.PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right;
                    animation.PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left;
                    _itemPage.Animation = animation;
                    await PopupNavigation.PushAsync(_itemPage, true);
                }
                catch (Exception ex)
                {

                }
            });

        /// <summary>
        /// A new, empty Item has the default Guid Id, which sends SaveCommand down its add path.
        /// </summary>
        public ICommand AddCommand => new Command(
            async (e) =>
            {
                try
                {
                    PageTitle = "Thêm sản phẩm";
                    Item = new JalmeBex_T_Product();
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductEditView());
                }
                catch (Exception ex)
                {

                }
            });

        /// <summary>
        /// Item becomes the same object as SelectedItem, so changes made to Item alter the list row
        /// directly, even before any save.
        /// </summary>
        public ICommand EditCommand => new Command(
            async (e) =>
            {
                try
                {
                    PageTitle = "Chỉnh sửa sản phẩm";
                    Item = SelectedItem;
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductEditView());
                }
                catch (Exception ex)
                {

                }
            });

        /// <summary>
        /// Adds when Item.Id is the default Guid and updates otherwise. The page is popped only
        /// after the store reports success, so a failed store call leaves the edit page open.
        /// </summary>
        public ICommand SaveCommand => new Command(async (e) =>
        {
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                if (Item.Id == default(Guid))
                {
                    // New products are stamped with the shop, branch and org of the current store;
                    // IdShop is also the field the load commands filter on.
                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    // Missing prices are stored as 0 rather than null.
                    if (Item.PriceIn == null)
                        Item.PriceIn = 0;

                    if (Item.PriceOut == null)
                        Item.PriceOut = 0;

                    JalmeBex_T_Product result = await DataStore.AddItemAsync(Item);

                    // The row is added to Items only when the store returns a non-default Id.
                    // After a load, Items may be the same instance as OrgItems, and in that case
                    // the new row also lands in the search source.
                    if (result.Id != default(Guid))
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        Items.Add(result);
                    }
                }
                else
                {
                    bool success = await DataStore.UpdateItemAsync(Item);
                    if (success)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        // The saved row is fetched back from Items by Id. If the search filter has
                        // hidden it, FirstOrDefault returns null and the next line throws into the
                        // catch after the page has already been popped.
                        SelectedItem = Item = Items.FirstOrDefault(s => s.Id == Item.Id);
                        SelectedItem.UnitName = Item.UnitName;
                        SelectedItem.ProductGroupName = Item.ProductGroupName;
                        // Resets the row's selection look so it shows as unticked after editing.
                        SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                        SelectedItem.ChosenColor = "White";
                        SelectedItem.IsDisplayExtra = false;
                    }
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                IsBusy = false;
            }
        });

        /// <summary>
        /// Deletes SelectedItem from the store and then from Items; exceptions, such as one from a
        /// null SelectedItem, go to the empty catch.
        /// </summary>
        public ICommand DeleteCommand => new Command(async (e) =>
        {
            try
            {
                // The row is removed from the screen only after the store delete succeeds.
                if (!await DataStore.DeleteItemAsync(SelectedItem.Id)) return;
                // Only Items is changed. Without an active filter, Items is the same instance as
                // OrgItems, so the row leaves both. With a filter active, OrgItems still holds the
                // row, so it can come back when the search text changes.
                Items.Remove(SelectedItem);
            }
            catch (Exception ex)
            {

            }
        });

        /// <summary>
        /// PopAsync is not awaited, so the try catches only exceptions thrown before the task is
        /// returned; a failure during the navigation itself is not seen here.
        /// </summary>
        public ICommand CloseCommand => new Command((e) =>
        {
            try
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {

            }
        });
    }
}
