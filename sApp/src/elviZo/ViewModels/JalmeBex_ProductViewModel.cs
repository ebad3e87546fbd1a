/*
 * Backs the product screens: it loads the current store's products, product groups and units from
 * data stores into bindable collections, filters them by search text, tracks row quantities and
 * selection marks, and saves, deletes or re-images single products. When it serves as a picker for
 * another screen, CallFrom decides which sibling view model, fetched from DependencyService,
 * receives the chosen rows, either merged into its cart or order lines or copied into its
 * SelectedItem, before the page is popped. OrgItems keeps the full list from the last load, while
 * Items holds the sorted, possibly filtered rows the list shows, and search always filters from
 * OrgItems. IsBusy keeps loads and saves from overlapping, and IsTakePicture lets a running photo
 * upload suppress an in-stock reload. Photos come from Plugin.Media and are uploaded to Azure Blob
 * Storage, and the blob URI is written back to the product.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_ProductViewModel))]
namespace elviZo.ViewModels
{
    /// <summary>
    /// The assembly attribute above registers this class with DependencyService, so
    /// DependencyService.Get returns the instance it holds and other screens and pickers can read
    /// and write it; constructing the class with new gives a separate instance with its own
    /// collections.
    /// </summary>
    public class JalmeBex_ProductViewModel : ViewModelBase
    {
        /// <summary>
        /// Shows short toast messages: one when a picked tag has no customer, and one when a model
        /// is requested before a kind is chosen.
        /// </summary>
        readonly IToastService _toastService;
        private bool _isFirstLoad;
        private string _pageTitle;
        private JalmeBex_T_Product _item;
        private JalmeBex_T_Product _selectedItem;
        /// <summary>
        /// The collection bound to the list; commands usually replace it with a new sorted or
        /// filtered collection rather than only editing it, so bindings follow through the Items
        /// change notification.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Product> _items;
        /// <summary>
        /// The full list from the last load and the source for search filtering; after some loads
        /// it is the very same instance as _items, which SaveCommand checks before adding a row.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Product> _orgItems;
        private string _searchText;
        private string _totalQuantity;
        /// <summary>
        /// The formatted sum of Quantity, recomputed by the quantity commands and the load
        /// commands.
        /// </summary>
        private string _addCartQuantity;

        private ObservableCollection<JalmeBex_T_Product> _itemProducts;
        /// <summary>
        /// The photo last taken or picked by TakeAndUploadPictureCommand, kept between runs; each
        /// path that goes on to upload assigns it first, and a null value stops the upload.
        /// </summary>
        private MediaFile _mediaFile;
        private ObservableCollection<JalmeBex_T_ProductGroup> _productGroupItems;
        private ObservableCollection<JalmeBex_T_Unit> _unitItems;
        private JalmeBex_T_ProductGroup _selectedProductGroupItem;
        private JalmeBex_T_Unit _selectedUnitItem;
        private JalmeBex_T_ProductModel _productmodel;
        private JalmeBex_T_ProductKind _productkind;
        private JalmeBex_T_Tag _tagitem;
        /// <summary>
        /// The visible tag list, filtered by SearchTagText from the separate copy held in
        /// _orgtagitems.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Tag> _tagitems;
        private JalmeBex_T_ErrorFix _errorfixitem;
        private string _searchtagtext;
        private ObservableCollection<JalmeBex_T_Tag> _orgtagitems;
        /// <summary>
        /// Names the screen that opened the picker; ChooseProductCommand and
        /// ChooseProductTagCommand compare it with fixed strings, and the empty default matches
        /// none of them.
        /// </summary>
        private string _callFrom = "";
        /// <summary>
        /// True while TakeAndUploadPictureCommand runs, which makes the in-stock load commands skip
        /// one run.
        /// </summary>
        private bool _istakepicture = false;

        /// <summary>
        /// Starts every object and collection non-null so bindings and the load commands can Clear
        /// and Add at once, and caches the sibling view models that pickers write back to.
        /// </summary>
        public JalmeBex_ProductViewModel()
        {
            Item = new JalmeBex_T_Product();
            ErrorFixItem = new JalmeBex_T_ErrorFix();
            SelectedItem = new JalmeBex_T_Product();
            ProductKind = new JalmeBex_T_ProductKind();
            ProductModel = new JalmeBex_T_ProductModel();
            Items = new ObservableCollection<JalmeBex_T_Product>();
            ItemProducts = new ObservableCollection<JalmeBex_T_Product>();
            OrgItems = new ObservableCollection<JalmeBex_T_Product>();
            ProductGroupItems = new ObservableCollection<JalmeBex_T_ProductGroup>();
            UnitItems = new ObservableCollection<JalmeBex_T_Unit>();
            TagItems = new ObservableCollection<JalmeBex_T_Tag>();
            OrgTagItems = new ObservableCollection<JalmeBex_T_Tag>();
            // Each Get returns whatever instance DependencyService holds for that type, so writes
            // made through these references are seen by any screen that reads the same instance.
            VmJalmeBex_PurchaseViewModel = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
            VmJalmeBex_SamplePrintViewModel = DependencyService.Get<JalmeBex_SamplePrintViewModel>();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<JalmeBex_ErrorCollectViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            _toastService = DependencyService.Get<IToastService>();
        }

        /// <summary>
        /// Same setup as the parameterless constructor, plus CallFrom; the parameter shadows the
        /// field, so the value is stored through the CallFrom property.
        /// </summary>
        public JalmeBex_ProductViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_Product();
            ErrorFixItem = new JalmeBex_T_ErrorFix();
            SelectedItem = new JalmeBex_T_Product();
            ProductKind = new JalmeBex_T_ProductKind();
            ProductModel = new JalmeBex_T_ProductModel();
            Items = new ObservableCollection<JalmeBex_T_Product>();
            ItemProducts = new ObservableCollection<JalmeBex_T_Product>();
            OrgItems = new ObservableCollection<JalmeBex_T_Product>();
            ProductGroupItems = new ObservableCollection<JalmeBex_T_ProductGroup>();
            UnitItems = new ObservableCollection<JalmeBex_T_Unit>();
            TagItems = new ObservableCollection<JalmeBex_T_Tag>();
            OrgTagItems = new ObservableCollection<JalmeBex_T_Tag>();
            VmJalmeBex_PurchaseViewModel = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<JalmeBex_ErrorCollectViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            _toastService = DependencyService.Get<IToastService>();
        }

        #region Integration View

        /// <summary>
        /// Sibling view models that ChooseProductCommand writes picked products into.
        /// </summary>
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }

        /// <summary>
        /// This property holds the receive-order view model; the two purchase branches of
        /// ChooseProductCommand write into its DetailItems and CartProducts.
        /// </summary>
        public JalmeBex_ReceiveOrderViewMode VmJalmeBex_PurchaseViewModel { get; set; }

        /// <summary>
        /// Its CartProducts is read by every product load to restore row quantities, and the two
        /// sales branches of ChooseProductCommand write into it.
        /// </summary>
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }

        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }

        public JalmeBex_ProductStockViewModel VmJalmeBex_ProductStockViewModel { get; set; }

        public JalmeBex_SamplePrintViewModel VmJalmeBex_SamplePrintViewModel { get; set; }

        public JalmeBex_ErrorCollectViewModel VmJalmeBex_ErrorCollectViewModel { get; set; }

        public JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }
        #endregion

        #region Data
        /// <summary>
        /// Each read resolves the store from DependencyService again and, when none is registered,
        /// builds a new JalmeBex_ProductDataStore for that single read, so no store state carries
        /// over between reads.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Product> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Product>>() ?? new JalmeBex_ProductDataStore();
        /// <summary>
        /// The unit, group, tag and error-fix stores resolve the same way, each with its own
        /// fallback type.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Unit> DataStoreUnit => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Unit>>() ?? new JalmeBex_UnitDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductGroup> DataStoreProductGroup => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductGroup>>() ?? new JalmeBex_ProductGroupDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStoreTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFix> DataStoreErrorFix => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFix>>() ?? new JalmeBex_ErrorFixDataStore();
        #endregion

        #region Property

        /// <summary>
        /// Like every property below, the setter stores the value through SetProperty and adds its
        /// own RaisePropertyChanged only when SetProperty returns true.
        /// </summary>
        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged(nameof(IsFirstLoad));
                }
            }
        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }

        /// <summary>
        /// Compared by ChooseProductCommand and ChooseProductTagCommand as an exact, case-sensitive
        /// string; any other value makes both commands write nothing to other view models.
        /// </summary>
        public string CallFrom
        {
            get => _callFrom;
            set
            {
                if (SetProperty(ref _callFrom, value))
                {
                    RaisePropertyChanged(nameof(CallFrom));
                }
            }
        }

        /// <summary>
        /// Holds the row count of Items as text from UString.ConvertToVNNumber, not a sum of
        /// quantities.
        /// </summary>
        public string TotalQuantity
        {
            get => _totalQuantity;
            set
            {
                if (SetProperty(ref _totalQuantity, value))
                {
                    RaisePropertyChanged(nameof(TotalQuantity));
                }
            }
        }

        /// <summary>
        /// Typing filters OrgItems into a new Items collection; this setter never narrows OrgItems,
        /// so clearing the text brings back every loaded row.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));
                    // If the filter throws, for example on a product with a null Name, the
                    // exception is swallowed and Items keeps its previous contents.
                    try
                    {
                        // The match is a case-insensitive substring test on Name through ToUpper,
                        // then sorted by Name. Example: names "Pump", "Filter A" and "filter B"
                        // with the text "FIL" give the two filter rows, and TotalQuantity is
                        // formatted from 2. Null or empty text restores the full list, sorted.
                        if (SearchText != null && SearchText != "")
                            Items = new ObservableCollection<JalmeBex_T_Product>(OrgItems.Where(x => x.Name.ToUpper().Contains(SearchText.ToUpper())).OrderBy(s => s.Name).ToList());
                        else
                            Items = new ObservableCollection<JalmeBex_T_Product>(OrgItems.OrderBy(s => s.Name).ToList());
                        // The count is taken after filtering, so TotalQuantity follows the visible
                        // rows.
                        TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public string SearchTagText
        {
            get => _searchtagtext;
            set
            {
                if (SetProperty(ref _searchtagtext, value))
                {
                    RaisePropertyChanged(nameof(SearchTagText));
                    try
                    {
                        // Unlike SearchText there is no null check and no sorting: an empty string
                        // matches every tag because Contains of an empty string is true, while
                        // null throws inside the try and leaves TagItems unchanged.
                        TagItems = new ObservableCollection<JalmeBex_T_Tag>(OrgTagItems.Where(x => x.Tag.ToUpper().Contains(_searchtagtext.ToUpper())).ToList());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }


        /// <summary>
        /// The product bound to the edit form; AddCommand sets a fresh object and EditCommand
        /// points it at SelectedItem itself, so edits there change that row object directly.
        /// </summary>
        public JalmeBex_T_Product Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                {
                    RaisePropertyChanged(nameof(Item));
                }
            }
        }

        public JalmeBex_T_Tag TagItem
        {
            get => _tagitem;
            set
            {
                if (SetProperty(ref _tagitem, value))
                {
                    RaisePropertyChanged(nameof(TagItem));
                }
            }
        }

        /// <summary>
        /// The error-fix record being built; LoadTagDataCommand filters tags by its Tag and
        /// IdCustomer, and ChooseProductTagCommand fills it from the picked tag.
        /// </summary>
        public JalmeBex_T_ErrorFix ErrorFixItem
        {
            get => _errorfixitem;
            set
            {
                if (SetProperty(ref _errorfixitem, value))
                {
                    RaisePropertyChanged(nameof(ErrorFixItem));
                }
            }
        }

        /// <summary>
        /// The row that the edit, delete, maintain-phase and single-select commands act on;
        /// ChooseProductCommand and TakeAndUploadPictureCommand set it from their parameter.
        /// </summary>
        public JalmeBex_T_Product SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged(nameof(SelectedItem));
                }
            }
        }

        public bool IsTakePicture
        {
            get => _istakepicture;
            set
            {
                if (SetProperty(ref _istakepicture, value))
                {
                    RaisePropertyChanged(nameof(IsTakePicture));
                }
            }
        }
        /// <summary>
        /// ProductKind and ProductModel filter the load commands; in the in-stock and choose-one
        /// loads, an object whose Id is Guid.Empty means no filter.
        /// </summary>
        public JalmeBex_T_ProductKind ProductKind
        {
            get => _productkind;
            set
            {
                if (SetProperty(ref _productkind, value))
                {
                    RaisePropertyChanged(nameof(ProductKind));
                }
            }
        }

        public JalmeBex_T_ProductModel ProductModel
        {
            get => _productmodel;
            set
            {
                if (SetProperty(ref _productmodel, value))
                {
                    RaisePropertyChanged(nameof(ProductModel));
                }
            }
        }

        public JalmeBex_T_ProductGroup SelectedProductGroupItem
        {
            get => _selectedProductGroupItem;
            set
            {
                if (SetProperty(ref _selectedProductGroupItem, value))
                {
                    RaisePropertyChanged(nameof(SelectedProductGroupItem));
                }
            }
        }

        public JalmeBex_T_Unit SelectedUnitItem
        {
            get => _selectedUnitItem;
            set
            {
                if (SetProperty(ref _selectedUnitItem, value))
                {
                    RaisePropertyChanged(nameof(SelectedUnitItem));
                }
            }
        }


        public string AddCartQuantity
        {
            get => _addCartQuantity;
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                {
                    RaisePropertyChanged(nameof(AddCartQuantity));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Product> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged(nameof(Items));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Product> OrgItems
        {
            get => _orgItems;
            set
            {
                if (SetProperty(ref _orgItems, value))
                {
                    RaisePropertyChanged(nameof(OrgItems));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Product> ItemProducts
        {
            get => _itemProducts;
            set
            {
                if (SetProperty(ref _itemProducts, value))
                {
                    RaisePropertyChanged(nameof(ItemProducts));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_ProductGroup> ProductGroupItems
        {
            get => _productGroupItems;
            set
            {
                if (SetProperty(ref _productGroupItems, value))
                {
                    RaisePropertyChanged(nameof(ProductGroupItems));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Unit> UnitItems
        {
            get => _unitItems;
            set
            {
                if (SetProperty(ref _unitItems, value))
                {
                    RaisePropertyChanged(nameof(UnitItems));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Tag> TagItems
        {
            get => _tagitems;
            set
            {
                if (SetProperty(ref _tagitems, value))
                {
                    RaisePropertyChanged(nameof(TagItems));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Tag> OrgTagItems
        {
            get => _orgtagitems;
            set
            {
                if (SetProperty(ref _orgtagitems, value))
                {
                    RaisePropertyChanged(nameof(OrgTagItems));
                }
            }
        }

        #endregion

        #region Command

        public ICommand AddProduct2CartCommand => new Command(async (e) =>
        {
        });

        /// <summary>
        /// The parameter must be a JalmeBex_T_Product; any other value casts to null and the next
        /// line throws, which this command does not catch.
        /// </summary>
        public ICommand DecreaseCommand => new Command((e) =>
        {
            JalmeBex_T_Product item = e as JalmeBex_T_Product;
            // Quantity stops at 1: only values of 2 or more are lowered, and the new value is
            // written as text through QuantityEx. Example: Quantity 3 gives QuantityEx from 2,
            // while Quantity 1 or 0 is left as is.
            if (item.Quantity >= 2)
                item.QuantityEx = UString.ConvertToVNNumber((item.Quantity - 1).ToString());

            // The cart badge sums Quantity only over rows whose IsDisplayExtra is true; the load
            // commands set that flag to false on every row they add.
            AddCartQuantity = UString.ConvertToVNNumber(Items.Where(s => s.IsDisplayExtra == true).Sum(x => x.Quantity).ToString());
        });

        public ICommand IncreaseCommand => new Command((e) =>
        {
            JalmeBex_T_Product item = e as JalmeBex_T_Product;
            // There is no upper limit: Quantity 4 gives QuantityEx from 5, and the badge is
            // recomputed the same way as in DecreaseCommand.
            item.QuantityEx = UString.ConvertToVNNumber((item.Quantity + 1).ToString());
            AddCartQuantity = UString.ConvertToVNNumber(Items.Where(s => s.IsDisplayExtra == true).Sum(x => x.Quantity).ToString());
        });

        /// <summary>
        /// Loads groups, units and products for the current store, in that order, and presets row
        /// quantities from the return-order view model's cart.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            // A second request while a load runs returns at once; every later exit passes through
            // the finally block, which resets IsBusy.
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                // Groups and units are limited to the current store, with a null IdShop excluded,
                // and their selection marks are reset so choosers start unticked.
                ProductGroupItems.Clear();
                foreach (var pg in await DataStoreProductGroup.GetItemsAsync())
                {
                    if (pg.IdShop != null && pg.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        pg.ChosenCaption = IconFont.CheckboxBlankOutline;
                        pg.ChosenColor = "White";
                        pg.IsDisplayExtra = false;
                        ProductGroupItems.Add(pg);
                    }
                }

                UnitItems.Clear();
                foreach (var unit in await DataStoreUnit.GetItemsAsync())
                {
                    if (unit.IdShop != null && unit.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        unit.ChosenCaption = IconFont.CheckboxBlankOutline;
                        unit.ChosenColor = "White";
                        unit.IsDisplayExtra = false;
                        UnitItems.Add(unit);
                    }
                }

                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                // IsBusy is released here, before the rows are processed; the rest of the command
                // has no further await.
                IsBusy = false;
                foreach (var item in items)
                {
                    // Three filters apply in turn: the shop must be the current store;
                    // IdProductType must not be below 2, and a null type passes because a lifted
                    // comparison with null is false; then the model or kind test. Example: a
                    // product with no model and kind K is kept only when ProductKind.Id is K,
                    // while one with model M is kept only when ProductModel.Id is M, whatever its
                    // kind.
                    if (item.IdShop != null && item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                        if (!(item.IdProductType < 2))
                            if ((item.IdProductModel == null || item.IdProductModel == Guid.Empty) ? item.IdProductKind == ProductKind.Id : item.IdProductModel == ProductModel.Id) // select by product model and product kind
                            {
                                // Rows without an image point to the bundled placeholder file.
                                if (string.IsNullOrEmpty(item.ImageURI)) item.ImageURI = "nopicture.png";
                                item.PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString());
                                item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());

                                // Quantity is reset to 0 and then taken from the return-order cart
                                // when the product is already there, so reopening the picker shows
                                // the earlier counts.
                                item.Quantity = 0;
                                // PriceOutOld.Value throws on a null price; the catch then ends
                                // the load with only the rows added so far.
                                item.PriceOutOldEx = UString.ConvertToVNNumber(item.PriceOutOld.Value.ToString());
                                item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.Value.ToString());
                                item.ChosenCaption = IconFont.CheckboxBlankOutline;
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;

                                if (VmJalmeBex_ReturnViewModel.CartProducts.Any(x => x.Id == item.Id))
                                {
                                    item.Quantity = VmJalmeBex_ReturnViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity;
                                }

                                Items.Add(item);
                            }
                }
                // Sorting produces a new collection, and OrgItems then becomes that same instance,
                // so until a search replaces Items, adding to one adds to both.
                Items = new ObservableCollection<JalmeBex_T_Product>(Items.OrderBy(s => s.Name).ToList());
                OrgItems = Items;
                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString());
                // Unlike the quantity commands, this sum covers all rows, not only the ticked
                // ones.
                AddCartQuantity = UString.ConvertToVNNumber(Items.Sum(x => x.Quantity).ToString());
                return;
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

        /// <summary>
        /// Lists the current store's installed tags whose Tag contains ErrorFixItem.Tag, ignoring
        /// case, and then applies the same text as the search filter.
        /// </summary>
        [Obsolete]
        public ICommand LoadTagDataCommand => new Command(async (e) =>
        {
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                TagItems.Clear();

                // Tags without a customer are dropped before the shop check; a null
                // ErrorFixItem.Tag makes ToUpper throw, the exception is caught, and TagItems
                // stays empty.
                foreach (var item in new ObservableCollection<JalmeBex_T_Tag>(
                       (await DataStoreTag.GetItemsAsync())
                           .Where(s => s.IdCustomer != null && s.IdCustomer != Guid.Empty
                           && s.Tag.ToUpper().Contains(ErrorFixItem.Tag.ToUpper()))))
                {
                    if (item.IdShop != null && item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        // When the record already has a customer, only that customer's tags are
                        // kept.
                        if (ErrorFixItem.IdCustomer != null)
                            if (item.IdCustomer != ErrorFixItem.IdCustomer) continue;

                        item.ImageURI = item.ImageURI == null ? "nopicture.png" : item.ImageURI;
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        TagItems.Add(item);
                    }
                }
                // A new collection rather than the same instance, so narrowing TagItems later does
                // not remove tags from the search source.
                OrgTagItems = new ObservableCollection<JalmeBex_T_Tag>(TagItems);// cho tìm kiếm
                // This runs the SearchTagText setter; if the text equals the previous search text
                // and SetProperty reports no change, no refilter happens and the list just loaded
                // stays as it is.
                SearchTagText = ErrorFixItem.Tag;
                return;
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

        /// <summary>
        /// Fills ErrorFixItem from a picked tag, but only when CallFrom is "Tiếp nhận"; for any
        /// other value the command just returns.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProductTagCommand => new Command(async (e) =>
        {
            if (IsBusy) return;
            IsBusy = true;

            JalmeBex_T_Tag x = e as JalmeBex_T_Tag;

            try
            {
                if (CallFrom == "Tiếp nhận")
                {
                    // A tag without a customer is refused with a toast; the return still passes
                    // through finally, which frees IsBusy.
                    if (x.IdCustomer == null || x.IdCustomer == Guid.Empty) { _toastService.ShortAlert("Sản phẩm chưa được lắp đặt"); return; }
                    ErrorFixItem.Tag = x.Tag;
                    ErrorFixItem.IdProduct = x.IdProduct;
                    ErrorFixItem.IdProductKind = x.IdProductKind;
                    ErrorFixItem.ProductName = x.ProductName;
                    ErrorFixItem.ProductKindName = x.ProductKindName;
                    ErrorFixItem.SerialNumber = x.SerialNumber;
                    ErrorFixItem.ManufactureName = x.ManufactureName;
                    ErrorFixItem.IdFixStatus = 3; //3:chờ fix
                    ErrorFixItem.IdFixPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    // The finish time is stamped from the local clock and also kept as text in
                    // day-month-year, 24-hour form.
                    ErrorFixItem.FinishFixDate = DateTime.Now;
                    ErrorFixItem.FinishFixDateEx = ErrorFixItem.FinishFixDate?.ToString("dd-MM-yyyy HH:mm:ss");
                    ErrorFixItem.IdCustomer = x.IdCustomer;
                    ErrorFixItem.CustomerName = x.CustomerName;

                    // PopAllAsync closes every popup on the Rg.Plugins.Popup stack.
                    await PopupNavigation.PopAllAsync();
                }
                return;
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

        /// <summary>
        /// Sends picked products to the screen named by CallFrom. Four values merge every ticked
        /// row into a cart or order list, adding to the quantity of a line that already exists; the
        /// other values copy SelectedItem's fields into another view model's SelectedItem. Each
        /// matched branch pops the current page.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProductCommand => new Command(async (e) =>
        {
            if (IsBusy) return;
            IsBusy = true;

            // SelectedItem is set from the parameter before any branch runs, so it changes even
            // when no branch matches.
            SelectedItem = e as JalmeBex_T_Product;

            try
            {
                if (CallFrom == "Chỉnh sửa đơn hàng bán")
                {
                    // IsDisplayExtra.Value throws on a null flag, and the catch then aborts the
                    // merge part-way.
                    foreach (JalmeBex_T_Product item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                    {
                        // Sales-edit lines are matched to products by IdProduct; a product with no
                        // line becomes a new detail line carrying its price, quantity and display
                        // fields, with selection marks cleared.
                        if (!VmJalmeBex_ReturnViewModel.DetailItems.Any(s => s.IdProduct == item.Id))
                        {
                            JalmeBex_T_ReturnOrderDetailEx addProduct = new JalmeBex_T_ReturnOrderDetailEx();

                            addProduct.IdProduct = item.Id;
                            addProduct.PriceOut = item.PriceOut;
                            addProduct.Quantity = item.Quantity;
                            addProduct.QuantityEx = item.QuantityEx;
                            addProduct.Code = item.Code;
                            addProduct.Name = item.Name;
                            addProduct.ImageURI = item.ImageURI;
                            addProduct.IsDisplayExtra = false;
                            addProduct.ChosenCaption = IconFont.CheckboxBlankOutline;
                            addProduct.ChosenColor = "White";

                            VmJalmeBex_ReturnViewModel.DetailItems.Add(addProduct);
                        }
                        else
                        {
                            // FirstOrDefault with a predicate updates the first matching line: the
                            // predicate makes the change and returns true, which stops the scan,
                            // so only one line changes. Example: an existing Quantity 2 plus a
                            // picked Quantity 3 gives 5, shown through QuantityEx.
                            VmJalmeBex_ReturnViewModel.DetailItems.Where(s => s.IdProduct == item.Id)
                            .FirstOrDefault(c =>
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

                    // Totals are recomputed over every line, not only the new ones: amount is the
                    // sum of PriceOut times Quantity, so lines of 10×2 and 5×3 give 35.
                    // IsEditLoaded is then set to true on the return-order view model.
                    VmJalmeBex_ReturnViewModel.TotalAmountEx = UString.ConvertToVNNumber(VmJalmeBex_ReturnViewModel.DetailItems.Sum(x => x.PriceOut * x.Quantity).ToString());
                    VmJalmeBex_ReturnViewModel.EditCartQuantity = UString.ConvertToVNNumber(VmJalmeBex_ReturnViewModel.DetailItems.Sum(x => x.Quantity).ToString());
                    VmJalmeBex_ReturnViewModel.IsEditLoaded = true;

                    await Application.Current.MainPage.Navigation.PopAsync();
                    return;
                }
                // This branch merges into CartProducts of the same return-order view model; it has
                // no return after popping, but the later checks compare CallFrom with other
                // strings, so control reaches the final return.
                if (CallFrom == "Đặt đơn hàng bán")
                {
                    foreach (JalmeBex_T_Product item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                    {
                        // Cart lines are JalmeBex_T_Product copies, so a cart line has the same Id as
                        // the product it came from.
                        if (!VmJalmeBex_ReturnViewModel.CartProducts.Any(s => s.Id == item.Id))
                        {
                            // New cart lines are built as sApp.Models.JalmeBex_T_Product and carry
                            // the product Id, so later picks find them and add to them; prices get
                            // both raw and formatted values.
                            sApp.Models.JalmeBex_T_Product addProduct = new sApp.Models.JalmeBex_T_Product();

                            addProduct.Id = item.Id;

                            addProduct.PriceIn = item.PriceIn;
                            addProduct.PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString());
                            addProduct.PriceOut = item.PriceOut;
                            addProduct.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());
                            addProduct.Quantity = item.Quantity;
                            addProduct.QuantityEx = item.QuantityEx;
                            addProduct.Code = item.Code;
                            addProduct.Name = item.Name;
                            addProduct.ImageURI = item.ImageURI;
                            addProduct.MixTime = item.MixTime;
                            addProduct.IsDisplayExtra = false;
                            addProduct.ChosenCaption = IconFont.CheckboxBlankOutline;
                            addProduct.ChosenColor = "White";

                            VmJalmeBex_ReturnViewModel.CartProducts.Add(addProduct);
                        }
                        else
                        {
                            // The same first-match update as in the sales-edit branch adds the
                            // picked Quantity to the cart line's Quantity.
                            VmJalmeBex_ReturnViewModel.CartProducts.Where(s => s.Id == item.Id)
                            .FirstOrDefault(c =>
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
                    // Cart totals: amount from PriceOut times Quantity, and the badge from the
                    // Quantity sum over all cart lines; IsOrderInitLoaded is then set to true.
                    VmJalmeBex_ReturnViewModel.TotalAmountEx = UString.ConvertToVNNumber(VmJalmeBex_ReturnViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString());
                    VmJalmeBex_ReturnViewModel.AddCartQuantity = UString.ConvertToVNNumber(VmJalmeBex_ReturnViewModel.CartProducts.Sum(x => x.Quantity).ToString());
                    VmJalmeBex_ReturnViewModel.IsOrderInitLoaded = true;

                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                // Purchase-edit branch on the receive-order view model: new
                // JalmeBex_T_ReceiveOrderDetailEx lines store the product in IdProduct and carry
                // PriceIn, while existing lines are looked up by comparing their Id with the
                // product Id.
                if (CallFrom == "Chỉnh sửa đơn hàng mua")
                {
                    foreach (var item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                    {
                        if (!VmJalmeBex_PurchaseViewModel.DetailItems.Any(s => s.Id == item.Id))
                        {
                            JalmeBex_T_ReceiveOrderDetailEx addProduct = new JalmeBex_T_ReceiveOrderDetailEx();

                            addProduct.IdProduct = item.Id;
                            addProduct.PriceIn = item.PriceIn;
                            addProduct.Quantity = item.Quantity;
                            addProduct.QuantityEx = item.QuantityEx;
                            addProduct.Code = item.Code;
                            addProduct.Name = item.Name;
                            addProduct.ImageURI = item.ImageURI;
                            addProduct.IsDisplayExtra = false;
                            addProduct.ChosenCaption = IconFont.CheckboxBlankOutline;
                            addProduct.ChosenColor = "White";

                            VmJalmeBex_PurchaseViewModel.DetailItems.Add(addProduct);
                        }
                        else
                        {
                            VmJalmeBex_PurchaseViewModel.DetailItems.Where(s => s.Id == item.Id)
                            .FirstOrDefault(c =>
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
                    // Purchase-edit totals use PriceIn times Quantity over all detail lines.
                    VmJalmeBex_PurchaseViewModel.TotalAmountEx = UString.ConvertToVNNumber(VmJalmeBex_PurchaseViewModel.DetailItems.Sum(x => x.PriceIn * x.Quantity).ToString());
                    VmJalmeBex_PurchaseViewModel.EditCartQuantity = UString.ConvertToVNNumber(VmJalmeBex_PurchaseViewModel.DetailItems.Sum(x => x.Quantity).ToString());
                    VmJalmeBex_PurchaseViewModel.IsEditLoaded = true;

                    await Application.Current.MainPage.Navigation.PopAsync();
                    return;
                }
                // The same cart merge as the sales-order branch, but into the receive-order view
                // model's CartProducts.
                if (CallFrom == "Đặt đơn hàng mua")
                {
                    foreach (var item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                    {
                        if (!VmJalmeBex_PurchaseViewModel.CartProducts.Any(s => s.Id == item.Id))
                        {
                            sApp.Models.JalmeBex_T_Product addProduct = new sApp.Models.JalmeBex_T_Product();

                            addProduct.Id = item.Id;

                            addProduct.PriceIn = item.PriceIn;
                            addProduct.PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString());
                            addProduct.PriceOut = item.PriceOut;
                            addProduct.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());
                            addProduct.Quantity = item.Quantity;
                            addProduct.QuantityEx = item.QuantityEx;
                            addProduct.Code = item.Code;
                            addProduct.Name = item.Name;
                            addProduct.ImageURI = item.ImageURI;
                            addProduct.MixTime = item.MixTime;

                            addProduct.IsDisplayExtra = false;
                            addProduct.ChosenCaption = IconFont.CheckboxBlankOutline;
                            addProduct.ChosenColor = "White";

                            VmJalmeBex_PurchaseViewModel.CartProducts.Add(addProduct);
                        }
                        else
                        {
                            VmJalmeBex_PurchaseViewModel.CartProducts.Where(s => s.Id == item.Id)
                            .FirstOrDefault(c =>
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
                    // This total uses PriceOut times Quantity, and the branch sets IsEditLoaded to
                    // true.
                    VmJalmeBex_PurchaseViewModel.TotalAmountEx = UString.ConvertToVNNumber(VmJalmeBex_PurchaseViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString());
                    VmJalmeBex_PurchaseViewModel.AddCartQuantity = UString.ConvertToVNNumber(VmJalmeBex_PurchaseViewModel.CartProducts.Sum(x => x.Quantity).ToString());
                    VmJalmeBex_PurchaseViewModel.IsEditLoaded = true;

                    await Application.Current.MainPage.Navigation.PopAsync();
                    return;
                }
                // The single-select branches ignore ticked rows and use only SelectedItem from the
                // parameter; a null parameter makes SelectedItem null, and the first access throws
                // into the catch.
                if (CallFrom == "Gán nhãn mới")
                {
                    VmJalmeBex_TagAsignViewModel.SelectedItem.IdProduct = SelectedItem.Id;
                    VmJalmeBex_TagAsignViewModel.SelectedItem.ProductName = SelectedItem.Name;
                    await Application.Current.MainPage.Navigation.PopAsync();
                    return;
                }
                if (CallFrom == "Chỉnh sửa nhãn")
                {
                    VmJalmeBex_ProductStockViewModel.SelectedItem.IdProduct = SelectedItem.Id;
                    VmJalmeBex_ProductStockViewModel.SelectedItem.ProductName = SelectedItem.Name;
                    await Application.Current.MainPage.Navigation.PopAsync();
                    return;
                }
                if (CallFrom == "Tiếp nhận")
                {
                    VmJalmeBex_ErrorCollectViewModel.SelectedItem.IdProduct = SelectedItem.Id;
                    VmJalmeBex_ErrorCollectViewModel.SelectedItem.ProductName = SelectedItem.Name;
                    await Application.Current.MainPage.Navigation.PopAsync();
                    return;
                }
                // The print-sample target receives kind, model and image as well as id and name.
                if (CallFrom == "Mẫu in")
                {
                    VmJalmeBex_SamplePrintViewModel.SelectedItem.IdProduct = SelectedItem.Id;
                    VmJalmeBex_SamplePrintViewModel.SelectedItem.ProductName = SelectedItem.Name;
                    VmJalmeBex_SamplePrintViewModel.SelectedItem.IdProductKind = SelectedItem.IdProductKind;
                    VmJalmeBex_SamplePrintViewModel.SelectedItem.ProductKindName = SelectedItem.ProductKindName;
                    VmJalmeBex_SamplePrintViewModel.SelectedItem.IdProductModel = SelectedItem.IdProductModel;
                    VmJalmeBex_SamplePrintViewModel.SelectedItem.ProductModelName = SelectedItem.ProductModelName;
                    VmJalmeBex_SamplePrintViewModel.SelectedItem.ProductImage = SelectedItem.ImageURI;
                    await Application.Current.MainPage.Navigation.PopAsync();
                    return;
                }
                return;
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

        /// <summary>
        /// Reloads groups, units and the store's products, filtered by ProductModel only when its
        /// Id is set; kind is not checked here.
        /// </summary>
        public ICommand LoadProductInStockCommand => new Command(async (e) =>
        {
            // While TakeAndUploadPictureCommand holds IsTakePicture true, one request to this load
            // is dropped and the flag is cleared, so the list is not rebuilt during an upload.
            if (IsTakePicture)
            {
                IsTakePicture = false;
                return;
            }

            if (IsBusy) return;
            IsBusy = true;

            try
            {
                // Groups and units get the same store filter and mark reset as in LoadDataCommand.
                ProductGroupItems.Clear();
                foreach (var pg in await DataStoreProductGroup.GetItemsAsync())
                {
                    if (pg.IdShop != null && pg.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        pg.ChosenCaption = IconFont.CheckboxBlankOutline;
                        pg.ChosenColor = "White";
                        pg.IsDisplayExtra = false;
                        ProductGroupItems.Add(pg);
                    }
                }

                UnitItems.Clear();
                foreach (var unit in await DataStoreUnit.GetItemsAsync())
                {
                    if (unit.IdShop != null && unit.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        unit.ChosenCaption = IconFont.CheckboxBlankOutline;
                        unit.ChosenColor = "White";
                        unit.IsDisplayExtra = false;
                        UnitItems.Add(unit);
                    }
                }


                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                IsBusy = false;
                foreach (var item in items)
                {
                    if (item.IdShop != null && item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                        if (!(item.IdProductType < 2))
                        {
                            // With a non-empty ProductModel.Id a row must have that exact model,
                            // so rows with a null model are skipped.
                            if (ProductModel.Id != Guid.Empty) if (item.IdProductModel != ProductModel.Id) continue;
                            if (string.IsNullOrEmpty(item.ImageURI)) item.ImageURI = "nopicture.png";
                            item.PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString());
                            item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());

                            item.Quantity = 0;
                            item.PriceOutOldEx = UString.ConvertToVNNumber(item.PriceOutOld.Value.ToString());
                            item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.Value.ToString());
                            item.QuantityInStock = item.QuantityInStock;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;

                            // Quantities come from the return-order cart, as in LoadDataCommand.
                            if (VmJalmeBex_ReturnViewModel.CartProducts.Any(x => x.Id == item.Id))
                            {
                                item.Quantity = VmJalmeBex_ReturnViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity;
                            }
                            Items.Add(item);
                        }
                }

                // As in LoadDataCommand, OrgItems ends up the same instance as the sorted Items.
                Items = new ObservableCollection<JalmeBex_T_Product>(Items.OrderBy(s => s.Name).ToList());
                OrgItems = Items;
                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString());
                AddCartQuantity = UString.ConvertToVNNumber(Items.Sum(x => x.Quantity).ToString());
                return;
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

        /// <summary>
        /// Loads only products, with no groups or units, filtering by model and by kind each only
        /// when its Id is set. Example: an empty ProductModel.Id with ProductKind.Id K keeps every
        /// product of kind K, and with both set a row must match both.
        /// </summary>
        public ICommand LoadProductForChooseOneCommand => new Command(async (e) =>
        {
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                IsBusy = false;
                foreach (var item in items)
                {
                    if (item.IdShop != null && item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                        if (!(item.IdProductType < 2))
                        {
                            if (ProductModel.Id != Guid.Empty) if (item.IdProductModel != ProductModel.Id) continue;
                            if (ProductKind.Id != Guid.Empty) if (item.IdProductKind != ProductKind.Id) continue;
                            if (string.IsNullOrEmpty(item.ImageURI)) item.ImageURI = "nopicture.png";
                            item.PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString());
                            item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());

                            item.Quantity = 0;
                            item.PriceOutOldEx = UString.ConvertToVNNumber(item.PriceOutOld.Value.ToString());
                            item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.Value.ToString());
                            item.QuantityInStock = item.QuantityInStock;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;

                            if (VmJalmeBex_ReturnViewModel.CartProducts.Any(x => x.Id == item.Id))
                            {
                                item.Quantity = VmJalmeBex_ReturnViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity;
                            }
                            Items.Add(item);
                        }
                }

                // The chained assignment gives OrgItems and Items the same sorted instance.
                OrgItems = Items = new ObservableCollection<JalmeBex_T_Product>(Items.OrderBy(s => s.Name).ToList());
                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString());
                AddCartQuantity = UString.ConvertToVNNumber(Items.Sum(x => x.Quantity).ToString());
                return;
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

        /// <summary>
        /// Edit-list load: it applies no model or kind filter, and it re-applies the current
        /// SearchText after loading, so a filter typed before the reload still holds.
        /// </summary>
        public ICommand LoadProductInStockForEditCommand => new Command(async (e) =>
        {
            if (IsTakePicture)
            {
                IsTakePicture = false;
                return;
            }

            if (IsBusy) return;
            IsBusy = true;
            try
            {
                ProductGroupItems.Clear();
                foreach (var pg in await DataStoreProductGroup.GetItemsAsync())
                {
                    if (pg.IdShop != null && pg.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        pg.ChosenCaption = IconFont.CheckboxBlankOutline;
                        pg.ChosenColor = "White";
                        pg.IsDisplayExtra = false;
                        ProductGroupItems.Add(pg);
                    }
                }

                UnitItems.Clear();
                foreach (var unit in await DataStoreUnit.GetItemsAsync())
                {
                    if (unit.IdShop != null && unit.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        unit.ChosenCaption = IconFont.CheckboxBlankOutline;
                        unit.ChosenColor = "White";
                        unit.IsDisplayExtra = false;
                        UnitItems.Add(unit);
                    }
                }

                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                IsBusy = false;
                foreach (var item in items)
                {
                    if (item.IdShop != null && item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                        if (!(item.IdProductType < 2))
                        {
                            if (string.IsNullOrEmpty(item.ImageURI)) item.ImageURI = "nopicture.png";
                            item.PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString());
                            item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString());

                            item.Quantity = 0;
                            item.PriceOutOldEx = UString.ConvertToVNNumber(item.PriceOutOld.Value.ToString());
                            item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.Value.ToString());
                            item.QuantityInStock = item.QuantityInStock;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;

                            if (VmJalmeBex_ReturnViewModel.CartProducts.Any(x => x.Id == item.Id))
                            {
                                item.Quantity = VmJalmeBex_ReturnViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity;
                            }
                            Items.Add(item);
                        }
                }

                // Here OrgItems keeps the unsorted collection just filled, and Items becomes a new
                // sorted, possibly filtered copy, so the two are separate instances afterwards and
                // SaveCommand adds new rows to both.
                OrgItems = Items;
                if (SearchText != null && SearchText != "")
                    Items = new ObservableCollection<JalmeBex_T_Product>(OrgItems.Where(x => x.Name.ToUpper().Contains(SearchText.ToUpper())).OrderBy(s => s.Name).ToList());
                else
                    Items = new ObservableCollection<JalmeBex_T_Product>(OrgItems.OrderBy(s => s.Name).ToList());
                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString());
                AddCartQuantity = UString.ConvertToVNNumber(Items.Sum(x => x.Quantity).ToString());
                return;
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

        public string URL { get; set; }

        /// <summary>
        /// Takes or picks a photo, uploads it to Azure Blob Storage under a random name, and stores
        /// the blob URI in the product's ImageURI; when a product is passed, the change is also
        /// saved through DataStore.
        /// </summary>
        public ICommand TakeAndUploadPictureCommand => new Command(async (e) =>
        {
            try
            {
                // change value
                IsTakePicture = true;

                // mediafile
                MediaFile mediaFile = null;

                // A JalmeBex_T_Product parameter becomes SelectedItem; with no parameter, the
                // existing SelectedItem receives the URI and nothing is saved.
                JalmeBex_T_Product product = e as JalmeBex_T_Product;// get product to edit
                if (product != null)
                    SelectedItem = product;


                await CrossMedia.Current.Initialize();
                // The camera check runs before the action sheet, so picking from the device is
                // also refused where no camera is available.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                    return;
                }

                // A null result and the cancel text "Đóng" are handled alike: both end the command
                // without an upload.
                string opt = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh đại diện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                if (opt == null)
                    return;
                else if (opt.Equals("Chụp ảnh mới"))
                {
                    // Both sources scale the image so its larger side is at most 600 pixels; a
                    // cancelled capture or pick returns null, which is stored and stops the upload
                    // below.
                    mediaFile = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 600,
                        Directory = "Pictures",
                        Name = "myImage.jpg"
                    });
                    _mediaFile = mediaFile;
                }
                else if (opt.Equals("Chọn từ thiết bị"))
                {
                    mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions() { PhotoSize = PhotoSize.MaxWidthHeight, MaxWidthHeight = 600 });
                    _mediaFile = mediaFile;
                }
                else if (opt.Equals("Đóng"))
                    return;

                if (_mediaFile == null)
                    return;

                // Create the blob client.
                CloudBlobClient blobClient = CloudStorageAccount.Parse(sApp.Favorite.JalmeBexAppUserInfo.StorageKey).CreateCloudBlobClient();

                // Retrieve a reference to a container.
                CloudBlobContainer container = blobClient.GetContainerReference(sApp.Favorite.JalmeBexAppUserInfo.StorageContainer);

                // Create the container if it doesn't already exist.
                await container.CreateIfNotExistsAsync();

                // This also does not make a service call; it only creates a local object.
                string fileName = Guid.NewGuid().ToString();
                // Each upload gets a fresh GUID name with a .png extension, so each upload is a
                // new blob and no earlier blob is replaced.
                CloudBlockBlob blockBlob = container.GetBlockBlobReference(fileName + ".png");

                // uploadting     
                await blockBlob.UploadFromStreamAsync(_mediaFile.GetStream());

                // Without a product parameter only SelectedItem.ImageURI changes in memory, and
                // nothing is written to DataStore here.
                if (product == null)
                {
                    SelectedItem.ImageURI = blockBlob.Uri.AbsoluteUri;
                    return;
                }

                // The URI is written to the matching Items row and to SelectedItem in one chained
                // assignment, and then SelectedItem is saved; a product not found in Items is not
                // saved.
                if (Items.Any(s => s.Id == SelectedItem.Id))
                {
                    SelectedItem.ImageURI = Items.Where(s => s.Id == SelectedItem.Id).FirstOrDefault().ImageURI = blockBlob.Uri.AbsoluteUri;
                    await DataStore.UpdateItemAsync(SelectedItem);
                }

                return;
            }
            catch (Exception)
            {
                // Exceptions from the camera, the storage or DataStore are swallowed; finally
                // clears IsTakePicture in every case, so the next in-stock load runs.
                IsTakePicture = false;
            }
            finally
            {
                IsTakePicture = false;
            }
        });


        /// <summary>
        /// This and the Choose commands below open chooser popups over the current page, with a
        /// scale animation that enters from the right and leaves to the left; exceptions from the
        /// push are swallowed.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProductUnitCommand => new Command(async (e) =>
        {
            try
            {
                JalmeBex_UnitChooseView _page = new JalmeBex_UnitChooseView();
                _page.Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation { PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right, PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left };
                await PopupNavigation.PushAsync(_page, true);
            }
            catch (Exception ex)
            {
            }
        });

        [Obsolete]
        public ICommand ChooseProductGroupCommand => new Command(async (e) =>
        {
            try
            {
                JalmeBex_ProductGroupChooseView _page = new JalmeBex_ProductGroupChooseView();
                _page.Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation { PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right, PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left };
                await PopupNavigation.PushAsync(_page, true);
            }
            catch (Exception ex)
            {
            }
        });

        [Obsolete]
        public ICommand ChooseProductTypeCommand => new Command(async (e) =>
        {
            try
            {
                JalmeBex_ProductTypeChooseView _page = new JalmeBex_ProductTypeChooseView();
                _page.Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation { PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right, PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left };
                await PopupNavigation.PushAsync(_page, true);
            }
            catch (Exception ex)
            {
            }
        });

        [Obsolete]
        public ICommand ChooseProductKindCommand => new Command(async (e) =>
        {
            try
            {
                // The kind chooser receives the fixed caller label "Sản phẩm".
                JalmeBex_ProductKindChooseView _page = new JalmeBex_ProductKindChooseView("Sản phẩm");
                _page.Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation { PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right, PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left };
                await PopupNavigation.PushAsync(_page, true);
            }
            catch (Exception ex)
            {
            }

        });

        [Obsolete]
        public ICommand ChooseProductModelCommand => new Command(async (e) =>
        {
            try
            {
                // A model can be chosen only after a kind: a null or empty Item.IdProductKind
                // shows a toast, and otherwise its value is passed to the model chooser.
                if (Item.IdProductKind == null || Item.IdProductKind == Guid.Empty)
                {
                    _toastService.ShortAlert("Chưa chọn công nghệ");
                    return;
                }

                JalmeBex_ProductModelChooseView _page = new JalmeBex_ProductModelChooseView("Sản phẩm", (Guid)Item.IdProductKind);
                _page.Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation { PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right, PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left };
                await PopupNavigation.PushAsync(_page, true);
            }
            catch (Exception ex)
            {
            }
        });
        #endregion

        /// <summary>
        /// Starts a new product: a fresh Item with an empty Id, which SaveCommand treats as an
        /// insert.
        /// </summary>
        public ICommand AddCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Thêm sản phẩm";
                Item = new JalmeBex_T_Product();
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductEditView());
            }
            catch (Exception)
            {
            }
        });


        public ICommand EditCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Chỉnh sửa sản phẩm";
                // Item becomes the same object as SelectedItem, so changes made in the edit form
                // show in the list row before saving.
                Item = SelectedItem;
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductEditView());
            }
            catch (Exception)
            {
            }
        });

        /// <summary>
        /// Inserts when Item.Id is Guid.Empty and updates otherwise; the page is popped only when
        /// the store reports success, and finally frees IsBusy on every path.
        /// </summary>
        public ICommand SaveCommand => new Command(async (e) =>
        {
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                if (Item.Id == Guid.Empty)
                {
                    // New products are stamped with the current store's shop, branch and org, and
                    // null prices are stored as 0.
                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    if (Item.PriceIn == null) Item.PriceIn = 0;
                    if (Item.PriceOut == null) Item.PriceOut = 0;
                    var result = await DataStore.AddItemAsync(Item);
                    // A result with a non-empty Id counts as saved; it is added to Items, and to
                    // OrgItems only when that is a separate collection. Example: right after
                    // LoadDataCommand the two are one instance and a single Add covers both, while
                    // after a search they differ and each gets the row.
                    if (result.Id != Guid.Empty)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        Items.Add(result);
                        if (OrgItems != Items) OrgItems.Add(result);
                    }
                }
                else
                {
                    if (await DataStore.UpdateItemAsync(Item))
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        // After an update, Item and SelectedItem both point at the Items row with
                        // the same Id; if no such row exists, the result is null and the next line
                        // throws into the catch, with the page already popped.
                        var result = Item = SelectedItem = Items.FirstOrDefault(s => s.Id == Item.Id);
                        SelectedItem.UnitName = Item.UnitName;
                        SelectedItem.ProductGroupName = Item.ProductGroupName;
                        // Selection marks are cleared on the saved row.
                        SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                        SelectedItem.ChosenColor = "White";
                        SelectedItem.IsDisplayExtra = false;
                    }
                }
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally { IsBusy = false; }
        });

        /// <summary>
        /// Acts on SelectedItem; exceptions from the store are swallowed and leave the list
        /// unchanged.
        /// </summary>
        public ICommand DeleteCommand => new Command(async (e) =>
        {
            try
            {
                // The row is removed locally only when the store delete succeeds.
                if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                    Items.Remove(SelectedItem);
            }
            catch (Exception)
            {
            }
        });

        public ICommand UpdateMaintainPhaseCommand => new Command(async (e) =>
        {
            try
            {
                // Opens the maintenance-phase page and passes SelectedItem to its constructor.
                await Application.Current.MainPage.Navigation.PushAsync(new sApp.Views.JalmeBex_MaintainPhaseView(SelectedItem));
            }
            catch (Exception)
            {
            }
        });

        #region Close Command

        [Obsolete]
        public ICommand ClosePopupCommand => new Command(async (e) =>
        {
            try
            {
                // Pops every open popup.
                await PopupNavigation.PopAllAsync();
            }
            catch (Exception)
            {
            }
        });

        public ICommand CloseCommand => new Command((e) =>
        {
            try
            {
                // PopAsync is not awaited, so the try block catches only exceptions thrown before
                // the call returns its task.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        });

        #endregion
    }
}
