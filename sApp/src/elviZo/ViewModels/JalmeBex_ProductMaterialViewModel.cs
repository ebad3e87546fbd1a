/*
 * Backs the screens that list, edit and link "material" products (IdProductType 3 or above) for
 * the current store, and the popups that pick materials for the tag-assign and installation
 * screens. Load commands fetch from the data stores, keep only rows whose IdShop matches
 * JalmeBexAppUserInfo.CurStore, sort by name into Items, and copy that list to OrgItems, which
 * SearchText filters. Ticks shown in the pickers come from the ProductMaterialOnKindItems lists of
 * this or another view model. The save commands then either write link rows to the store or copy
 * the ticked rows back into those view models before closing every popup. The IsBusy flag from
 * ViewModelBase keeps most load commands from running twice at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_ProductMaterialViewModel))]

namespace elviZo.ViewModels
{
    /// <summary>
    /// Registered through the assembly-level Dependency attribute, so DependencyService.Get returns
    /// a shared instance, and the popups and other view models see the same Items,
    /// SelectedProductKind and CallFrom state.
    /// </summary>
    public class JalmeBex_ProductMaterialViewModel : ViewModelBase
    {
        #region constructor
        /// <summary>
        /// Set only by the parameterless constructor; SaveProductMaterialAddForProductSetupCommand
        /// uses it to show the duplicate-kind warning.
        /// </summary>
        private readonly IToastService _toastService;
        /// <summary>
        /// Every collection and selection starts as an empty object rather than null, so the load
        /// commands can call Clear and Add and the bindings have something to show before the first
        /// load.
        /// </summary>
        public JalmeBex_ProductMaterialViewModel()
        {
            Item = new JalmeBex_T_Product();
            SelectedItem = new JalmeBex_T_Product();
            SelectedProductMaterialOnKind = new JalmeBex_T_ProductMaterialOnKind();
            Items = new ObservableCollection<JalmeBex_T_Product>();
            OrgItems = new ObservableCollection<JalmeBex_T_Product>();
            ProductKindItems = new ObservableCollection<JalmeBex_T_ProductKind>();
            ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();

            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<JalmeBex_ProductSetupViewModel>();
            _toastService = DependencyService.Get<IToastService>();
        }
        /// <summary>
        /// CallFrom picks which of the linked view models the edit-save commands write back to:
        /// "Gán nhãn mới" targets the tag-assign view model and "Lắp đặt" the installation view
        /// model.
        /// </summary>
        public JalmeBex_ProductMaterialViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_Product();
            SelectedItem = new JalmeBex_T_Product();
            SelectedProductMaterialOnKind = new JalmeBex_T_ProductMaterialOnKind();
            Items = new ObservableCollection<JalmeBex_T_Product>();
            OrgItems = new ObservableCollection<JalmeBex_T_Product>();
            ProductKindItems = new ObservableCollection<JalmeBex_T_ProductKind>();
            ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();

            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<JalmeBex_ProductSetupViewModel>();
        }
        /// <summary>
        /// Each access asks DependencyService again and builds a new JalmeBex_ProductDataStore only
        /// when nothing is registered, so two reads in one command can return different store
        /// objects when that fallback is used.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Product> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Product>>() ?? new JalmeBex_ProductDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductKind> DataStoreProductKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductKind>>() ?? new JalmeBex_ProductKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnKind> DataStoreProductMaterialOnKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnKind>>() ?? new JalmeBex_ProductMaterialOnKindDataStore();
        /// <summary>
        /// Peer view models taken from DependencyService when this object is built; the tag-assign
        /// and installation pickers read their ProductMaterialOnKindItems for ticks and write
        /// selections back into them.
        /// </summary>
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }
        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }
        public JalmeBex_ProductSetupViewModel VmJalmeBex_ProductSetupViewModel { get; set; }

        #endregion

        #region Property
        /// <summary>
        /// Holds the photo from the last camera or gallery pick;
        /// TakeAndUploadMaterialPictureCommand uploads its stream.
        /// </summary>
        private MediaFile _mediaFile;

        private bool _isFirstLoad;
        public bool IsFirstLoad { get => _isFirstLoad; set { if (SetProperty(ref _isFirstLoad, value)) { RaisePropertyChanged(() => IsFirstLoad); } } }

        private string _pageTitle;
        public string PageTitle { get => _pageTitle; set { if (SetProperty(ref _pageTitle, value)) { RaisePropertyChanged(() => PageTitle); } } }
        /// <summary>
        /// Starts empty, so a parameterless instance matches neither CallFrom branch in the save
        /// commands.
        /// </summary>
        private string _callFrom = "";
        public string CallFrom { get => _callFrom; set { if (SetProperty(ref _callFrom, value)) { RaisePropertyChanged(() => CallFrom); } } }
        private string _serialnumber = null;
        public string SerialNumber { get => _serialnumber; set { if (SetProperty(ref _serialnumber, value)) { RaisePropertyChanged(() => SerialNumber); } } }
        /// <summary>
        /// Defaults to the moment the view model is built, and the edit-save commands put it back
        /// to DateTime.Now after copying it out.
        /// </summary>
        private DateTime? _warrantyenddate = DateTime.Now;
        public DateTime? WarrantyEndDate { get { return _warrantyenddate; } set { if (SetProperty(ref _warrantyenddate, value)) { RaisePropertyChanged(() => WarrantyEndDate); } } }
        private string _note = null;
        public string Note { get => _note; set { if (SetProperty(ref _note, value)) { RaisePropertyChanged(() => Note); } } }

        /// <summary>
        /// Popup size in device-independent units, set by the load commands from the screen size
        /// divided by display density.
        /// </summary>
        private double? _popupwidth;
        public double? PopupWidth { get => _popupwidth; set { if (SetProperty(ref _popupwidth, value)) { RaisePropertyChanged(() => PopupWidth); } } }

        private double? _popupheight;
        public double? PopupHeight { get => _popupheight; set { if (SetProperty(ref _popupheight, value)) { RaisePropertyChanged(() => PopupHeight); } } }


        private string _searchText;
        /// <summary>
        /// Every change rebuilds Items from OrgItems, never from Items, so narrowing and then
        /// widening the search brings rows back.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(() => SearchText);
                    try
                    {
                        // Matching ignores case and looks anywhere in Name: "bo" finds "Bolt" and
                        // "ELBOW". A null search text or a product with a null Name throws inside
                        // the filter; the catch swallows it and Items keeps its previous contents.
                        Items = new ObservableCollection<JalmeBex_T_Product>(OrgItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception) { }
                }

            }
        }
        /// <summary>
        /// The product the edit page works on; AddCommand sets a new empty product and EditCommand
        /// points it at SelectedItem itself, so edits change that list row before they are saved.
        /// </summary>
        private JalmeBex_T_Product _item;
        public JalmeBex_T_Product Item { get => _item; set { if (SetProperty(ref _item, value)) { RaisePropertyChanged(() => Item); } } }

        private JalmeBex_T_Product _selectedItem;
        public JalmeBex_T_Product SelectedItem { get => _selectedItem; set { if (SetProperty(ref _selectedItem, value)) { RaisePropertyChanged(() => SelectedItem); } } }

        private JalmeBex_T_ProductKind _selectedproductkind;
        public JalmeBex_T_ProductKind SelectedProductKind { get => _selectedproductkind; set { if (SetProperty(ref _selectedproductkind, value)) { RaisePropertyChanged(() => SelectedProductKind); } } }

        private JalmeBex_T_ProductMaterialOnKind _selectedproductpartonkind;
        public JalmeBex_T_ProductMaterialOnKind SelectedProductMaterialOnKind { get => _selectedproductpartonkind; set { if (SetProperty(ref _selectedproductpartonkind, value)) { RaisePropertyChanged(() => SelectedProductMaterialOnKind); } } }

        private ObservableCollection<JalmeBex_T_ProductKind> _productkinditems;
        public ObservableCollection<JalmeBex_T_ProductKind> ProductKindItems { get => _productkinditems; set { if (SetProperty(ref _productkinditems, value)) { RaisePropertyChanged(() => ProductKindItems); } } }

        private ObservableCollection<JalmeBex_T_Product> _items;
        public ObservableCollection<JalmeBex_T_Product> Items { get => _items; set { if (SetProperty(ref _items, value)) { RaisePropertyChanged(() => Items); } } }

        private ObservableCollection<JalmeBex_T_Product> _orgitems;
        /// <summary>
        /// Unfiltered copy of the last load, used only as the source for SearchText; SaveCommand
        /// and DeleteCommand keep it in step with Items.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Product> OrgItems { get => _orgitems; set { if (SetProperty(ref _orgitems, value)) { RaisePropertyChanged(() => OrgItems); } } }

        private ObservableCollection<JalmeBex_T_ProductMaterialOnKind> _productpartonkinditems;
        public ObservableCollection<JalmeBex_T_ProductMaterialOnKind> ProductMaterialOnKindItems { get => _productpartonkinditems; set { if (SetProperty(ref _productpartonkinditems, value)) { RaisePropertyChanged(() => ProductMaterialOnKindItems); } } }

        #endregion

        #region Command
        /// <summary>
        /// Each read of the property builds a new Command object, so a binding gets a fresh
        /// instance but they all share this view model's state.
        /// </summary>
        public ICommand LoadProductMaterialDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // A load already in progress makes a second tap do nothing.
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var percent = 0.75;
                        // Pixels divided by density give units: a 1080 × 2340 px screen at density
                        // 3 is 360 × 780 units, and 0.75 of that is a 270 × 585 popup.
                        PopupHeight = (mainDisplayInfo.Height / density) * percent;
                        PopupWidth = (mainDisplayInfo.Width / density) * percent;

                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        // IsBusy is cleared as soon as the fetch returns, so the busy guard covers
                        // only the network call and not the filtering loop below.
                        IsBusy = false;
                        foreach (var item in items)
                        {
                            // Rows of other stores are skipped.
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;

                            // Product types 1 and 2 are left out; only types 3 and up, the type
                            // SaveCommand gives new materials, are listed.
                            if (item.IdProductType < 3)
                                continue;

                            // A missing image falls back to the bundled "nopicture.png" so the
                            // image cell always has a source.
                            item.ImageURI = item.ImageURI == null ? "nopicture.png" : item.ImageURI;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;

                            // A product is ticked when any link row in ProductMaterialOnKindItems
                            // points to it; products without a link keep whatever IsSelected they
                            // already had.
                            foreach (var x in ProductMaterialOnKindItems)
                            {
                                if (x.IdProductMaterial == item.Id)
                                {
                                    item.IsSelected = true;
                                }
                            }
                            Items.Add(item);
                        }

                        // Sorting builds a new collection, and assigning it raises the Items
                        // change so the bound list redraws in name order.
                        Items = new ObservableCollection<JalmeBex_T_Product>(Items.OrderBy(s => s.Name).ToList());
                        // OrgItems gets its own collection of the same product objects, so later
                        // Items filtering never removes rows from it.
                        OrgItems = new ObservableCollection<JalmeBex_T_Product>(Items);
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
        /// Loads the materials, then the product kinds, selects the first kind by name and loads
        /// its material links.
        /// </summary>
        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        // Unlike LoadProductMaterialDataCommand, height uses this fixed fraction
                        // while width stays at 0.75.
                        var percentheight = 0.333333343267440795898437500000;
                        var percentwidth = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / density) * percentheight;
                        PopupWidth = (mainDisplayInfo.Width / density) * percentwidth;

                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        IsBusy = false;
                        foreach (var item in items)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;

                            if (item.IdProductType < 3)
                                continue;

                            item.ImageURI = item.ImageURI == null ? "nopicture.png" : item.ImageURI;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            Items.Add(item);
                        }

                        Items = new ObservableCollection<JalmeBex_T_Product>(Items.OrderBy(s => s.Name).ToList());
                        OrgItems = new ObservableCollection<JalmeBex_T_Product>(Items);

                        // Product kinds follow the same store filter and are sorted by name before
                        // one is chosen.
                        ProductKindItems.Clear();
                        var productkindritems = await DataStoreProductKind.GetItemsAsync();

                        foreach (var item in productkindritems)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;

                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            ProductKindItems.Add(item);
                        }
                        ProductKindItems = new ObservableCollection<JalmeBex_T_ProductKind>(ProductKindItems.OrderBy(s => s.Name).ToList());
                        // With no kinds for the store FirstOrDefault gives null, the next line
                        // throws, and the catch ends the command before LoadProductMaterials runs,
                        // so ProductMaterialOnKindItems keeps its previous rows.
                        SelectedProductKind = ProductKindItems.FirstOrDefault();
                        SelectedProductKind.ChosenColor = "LightGoldenrodYellow";
                        // Loads the links of the first kind so ProductMaterialOnKindItems matches
                        // the highlighted kind.
                        await LoadProductMaterials(SelectedProductKind);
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
        /// Same two loads as LoadDataCommand but without resizing the popup and without the
        /// "nopicture.png" fallback.
        /// </summary>
        public ICommand LoadProductKindDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    try
                    {
                        // IsBusy stays set until the finally block here, through both fetches and
                        // the link load.
                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        foreach (var item in items)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;

                            if (item.IdProductType < 3)
                                continue;

                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            Items.Add(item);
                        }

                        Items = new ObservableCollection<JalmeBex_T_Product>(Items.OrderBy(s => s.Name).ToList());
                        OrgItems = new ObservableCollection<JalmeBex_T_Product>(Items);

                        ProductKindItems.Clear();
                        var items2 = await DataStoreProductKind.GetItemsAsync();
                        foreach (var item in items2)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;

                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            ProductKindItems.Add(item);
                        }
                        ProductKindItems = new ObservableCollection<JalmeBex_T_ProductKind>(ProductKindItems.OrderBy(s => s.Name).ToList());
                        // An empty kind list makes SelectedProductKind null and the next line
                        // throws into the catch, the same as in LoadDataCommand.
                        SelectedProductKind = ProductKindItems.FirstOrDefault();
                        SelectedProductKind.ChosenColor = "LightGoldenrodYellow";
                        await LoadProductMaterials(SelectedProductKind);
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

        [Obsolete]
        public ICommand ChooseMaterialKindCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        // Opens the material-kind chooser as a popup sliding in from the right and
                        // out to the left; a failure to push it is swallowed.
                        var x = new JalmeBex_MaterialKindChooseView()
                        {
                            Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                            {
                                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
                            }
                        };
                        await PopupNavigation.PushAsync(x);
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }

        [Obsolete]
        public ICommand ChooseProductKindCommand
        {
            get
            {
                return new Command((async e =>
                {
                    // A parameter that is not a JalmeBex_T_ProductKind sets SelectedProductKind to
                    // null before the links are loaded.
                    var item = e as JalmeBex_T_ProductKind;
                    SelectedProductKind = item;
                    await LoadProductMaterials(item);
                }));
            }
        }

        [Obsolete]
        public ICommand ViewProductMaterialsCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        // Opens the material chooser popup with the same slide animation as the
                        // kind chooser.
                        var x = new JalmeBex_ProductMaterialChooseView()
                        {
                            Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                            {
                                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
                            }
                        };
                        await PopupNavigation.PushAsync(x);
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }

        /// <summary>
        /// Brings the store's link rows for SelectedProductKind in line with the ticks on Items: a
        /// ticked product with no link gets one added, and an unticked product with a link has it
        /// deleted.
        /// </summary>
        [Obsolete]
        public ICommand SaveProductMaterialsCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        var selectedOpts = Items.Where(s => s.IsSelected == true);
                        foreach (var item in Items)
                        {
                            // A null IsSelected counts as not ticked and takes the else branch.
                            if (item.IsSelected == true)
                            {
                                // The new link carries the current store's shop, branch and
                                // organisation ids and ties the selected kind to this material.
                                var newItem = new JalmeBex_T_ProductMaterialOnKind()
                                {
                                    IdShop = JalmeBexAppUserInfo.CurStore.Id,
                                    IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch,
                                    IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg,
                                    IdProductKind = SelectedProductKind.Id,
                                    IdProductMaterial = item.Id
                                };

                                // A product that already has a link is not added again, so saving
                                // twice does not create duplicates.
                                if (!ProductMaterialOnKindItems.Where(s => s.IdProductMaterial == item.Id).Any())
                                {
                                    // The link joins ProductMaterialOnKindItems only when the
                                    // store returns a row, so a null result leaves the local list
                                    // unchanged.
                                    var itemNew = await DataStoreProductMaterialOnKind.AddItemAsync(newItem);
                                    if (itemNew != null)
                                    {
                                        ProductMaterialOnKindItems.Add(itemNew);
                                    }
                                }
                            }
                            else
                            {
                                // Only the first matching link is deleted; if two links pointed to
                                // the same material, one would remain.
                                if (ProductMaterialOnKindItems.Where(s => s.IdProductMaterial == item.Id).Any())
                                {
                                    var uint_itemcopy = ProductMaterialOnKindItems.Where(s => s.IdProductMaterial == item.Id).FirstOrDefault();
                                    var x = await DataStoreProductMaterialOnKind.DeleteItemAsync(uint_itemcopy.Id);
                                    if (x == true)
                                    {
                                        ProductMaterialOnKindItems.Remove(uint_itemcopy);
                                    }
                                }
                            }
                        }
                        // Closes every popup once the loop has finished; an exception in the loop
                        // skips this and leaves them open.
                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }

        [Obsolete]
        public ICommand SaveSerialNumberCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        // SelectedItem is set from the command parameter, and a parameter that is
                        // not an JalmeBex_T_Product sets it to null.
                        SelectedItem = e as JalmeBex_T_Product;

                        // Only the "Lắp đặt" caller gets the serial number; for other callers it
                        // is just cleared.
                        if (CallFrom == "Lắp đặt")
                        {
                            VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind.SerialNumber = SerialNumber;
                        }
                        // The field is blanked before the popup closes so the next open starts
                        // empty.
                        SerialNumber = "";
                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }

        /// <summary>
        /// Prepares a blank product, then opens the edit page on the main navigation stack.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        PageTitle = "Thêm nguyên liệu";
                        // A new product has an empty Id, which SaveCommand takes as "insert".
                        Item = new JalmeBex_T_Product();
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductMaterialEditView());
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }

        /// <summary>
        /// Opens the edit page on the currently selected product.
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        PageTitle = "Chỉnh sửa nguyên liệu";
                        // Item and SelectedItem become the same object, so field edits show in the
                        // list row even if the save later fails.
                        Item = SelectedItem;
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductMaterialEditView());
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }

        /// <summary>
        /// Inserts when Item.Id is Guid.Empty and updates otherwise; IsBusy keeps a double tap from
        /// saving twice.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new Command((async e =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    try
                    {
                        // The empty Id is the only sign of a new product.
                        if (Item.Id == Guid.Empty)
                        {
                            Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                            // Type 3 is the lowest type the load commands keep, so a new product
                            // passes their IdProductType filter.
                            Item.IdProductType = 3;
                            // Missing prices are stored as 0 so the store never gets null prices.
                            if (Item.PriceIn == null)
                                Item.PriceIn = 0;
                            if (Item.PriceOut == null)
                                Item.PriceOut = 0;

                            // A null result throws on result.Id below; the catch swallows it and
                            // the edit page stays open.
                            var result = await DataStore.AddItemAsync(Item);
                            if (result.Id != Guid.Empty)
                            {
                                // The page is popped before the list is updated. The new row is
                                // appended unsorted to Items and OrgItems, so a search keeps it.
                                await Application.Current.MainPage.Navigation.PopAsync();
                                Items.Add(result);
                                OrgItems.Add(result);
                            }

                        }
                        else
                        {
                            // Only a true result closes the page; a false result leaves the user
                            // on the edit page with their changes.
                            var result = await DataStore.UpdateItemAsync(Item);
                            if (result == true)
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                // The row is looked up by Id in Items; if a search has hidden it,
                                // item is null and the next lines throw into the catch after the
                                // page has already closed.
                                var item = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                Item = SelectedItem = item;
                                // The row's display state goes back to the unchecked caption,
                                // white background and hidden extras.
                                SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                                SelectedItem.ChosenColor = "White";
                                SelectedItem.IsDisplayExtra = false;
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
                }));
            }
        }

        /// <summary>
        /// Deletes SelectedItem from the store, then from both lists.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        // The row leaves Items and OrgItems only when the store delete succeeds,
                        // so a search does not bring it back.
                        if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                        {
                            OrgItems.Remove(SelectedItem);
                            Items.Remove(SelectedItem);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }

        /// <summary>
        /// Deletes the selected link row from the store and removes it from
        /// ProductMaterialOnKindItems only when the store reports success.
        /// </summary>
        public ICommand DeletePartOnKindCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        // The link to delete comes from SelectedProductMaterialOnKind, not from
                        // the command parameter.
                        var x = await DataStoreProductMaterialOnKind.DeleteItemAsync(SelectedProductMaterialOnKind.Id);
                        if (x == true)
                        {
                            ProductMaterialOnKindItems.Remove(SelectedProductMaterialOnKind);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }


        /// <summary>
        /// Takes or picks a photo for a link row, uploads it to blob storage and saves the
        /// resulting URL on that row.
        /// </summary>
        public ICommand TakeAndUploadMaterialPictureCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // The busy check sits inside the try, so the finally block below runs even
                        // on this early return.
                        if (IsBusy)
                            return;

                        IsBusy = true;

                        // The command parameter becomes the row that UploadMaterialImage updates;
                        // a non-link parameter makes it null.
                        SelectedProductMaterialOnKind = e as JalmeBex_T_ProductMaterialOnKind;
                        await CrossMedia.Current.Initialize();
                        // Checking only camera support means a device without a camera cannot use
                        // the gallery option either.
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                            return;
                        }
                        // The action sheet returns the tapped button text; the checks below
                        // compare it with the same literals, so they must stay identical to these.
                        var answer = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                        // A dismissed sheet gives null and ends the command.
                        if (answer == null)
                            return;
                        if (answer.Equals("Chụp ảnh mới"))
                        {
                            // PhotoSize.MaxWidthHeight with 600 scales the longest side down to
                            // 600 px before upload.
                            _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                            {
                                PhotoSize = PhotoSize.MaxWidthHeight,
                                Directory = "Pictures",
                                Name = "myImage.jpg",
                                MaxWidthHeight = 600,
                            });
                        }
                        else if (answer.Equals("Chọn từ thiết bị"))
                        {
                            // Gallery picks get the same 600 px limit as camera shots.
                            _mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                            {
                                PhotoSize = PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600,
                            });
                        }
                        else if (answer.Equals("Đóng"))
                        {
                            return;
                        }

                        // A cancelled camera or picker gives null and nothing is uploaded.
                        if (_mediaFile == null)
                            return;

                        // A failed upload is reported to the user.
                        if (await UploadMaterialImage(_mediaFile.GetStream()) != 0)
                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không lưu được ảnh", "Đóng");
                    }
                    catch { }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        [Obsolete]
        public ICommand ClosePopupCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        // Closes every popup on the stack, not just the top one, with animation.
                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }

        /// <summary>
        /// Pops the current page off the main navigation stack.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new Command(e =>
                {
                    try
                    {
                        // PopAsync is not awaited, so the try covers only starting the pop and
                        // this command returns at once.
                        Application.Current.MainPage.Navigation.PopAsync();

                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
        /// <summary>
        /// Fills Items with the selected kind's products for the tag-assign picker and ticks those
        /// already on the tag-assign view model.
        /// </summary>
        public ICommand LoadProductMaterialForTagAsignCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var percentheight = 0.333333343267440795898437500000;
                        var percentwidth = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / density) * percentheight;
                        PopupWidth = (mainDisplayInfo.Width / density) * percentwidth;

                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        // SelectedProductKind must be set first; a null kind throws here and the
                        // catch leaves Items empty.
                        var itemslist = items.Where(s => s.IdProductKind == SelectedProductKind.Id).ToList();
                        foreach (var item in itemslist)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;

                            if (item.IdProductKind != SelectedProductKind.Id)
                                continue;

                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;

                            // Ticks come from the tag-assign screen's list, not from this view
                            // model's links.
                            foreach (var x in VmJalmeBex_TagAsignViewModel.ProductMaterialOnKindItems)
                            {
                                if (x.IdProductMaterial == item.Id)
                                {
                                    item.IsSelected = true;
                                }
                            }

                            Items.Add(item);
                        }

                        Items = new ObservableCollection<JalmeBex_T_Product>(Items.OrderBy(s => s.Name).ToList());
                        OrgItems = new ObservableCollection<JalmeBex_T_Product>(Items);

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
        /// Same picker fill as LoadProductMaterialForTagAsignCommand, but first copies the serial
        /// number and warranty end date of the row being edited so the form shows them.
        /// </summary>
        public ICommand LoadProductMaterialForTagAsign4EditCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var percentheight = 0.333333343267440795898437500000;
                        var percentwidth = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / density) * percentheight;
                        PopupWidth = (mainDisplayInfo.Width / density) * percentwidth;

                        // The row being edited is read from the tag-assign view model's
                        // SelectedProductPartOnKind.
                        SerialNumber = VmJalmeBex_TagAsignViewModel.SelectedProductPartOnKind.SerialNumber;
                        WarrantyEndDate = VmJalmeBex_TagAsignViewModel.SelectedProductPartOnKind.WarrantyEndDate;

                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        var itemslist = items.Where(s => s.IdProductKind == SelectedProductKind.Id).ToList();
                        foreach (var item in itemslist)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;

                            // Unlike the non-edit tag-assign loader, this one also drops product
                            // types below 3.
                            if (item.IdProductType < 3)
                                continue;

                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;

                            foreach (var x in VmJalmeBex_TagAsignViewModel.ProductMaterialOnKindItems)
                            {
                                if (x.IdProductMaterial == item.Id)
                                {
                                    item.IsSelected = true;
                                }
                            }

                            Items.Add(item);
                        }

                        Items = new ObservableCollection<JalmeBex_T_Product>(Items.OrderBy(s => s.Name).ToList());
                        OrgItems = new ObservableCollection<JalmeBex_T_Product>(Items);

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
        /// Loads link rows, not products, for SelectedProductKind into ProductMaterialOnKindItems
        /// for the installation picker.
        /// </summary>
        public ICommand LoadProductMaterialForProductSetupCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var percentheight = 0.75;
                        var percentwidth = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / density) * percentheight;
                        PopupWidth = (mainDisplayInfo.Width / density) * percentwidth;

                        // The list is replaced before the fetch so rows of an earlier kind never
                        // mix with the new ones.
                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                        var items = await DataStoreProductMaterialOnKind.GetItemsAsync();
                        foreach (var item in items)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;

                            // Only links of the selected kind are kept; a null SelectedProductKind
                            // throws and leaves the list empty.
                            if (item.IdProductKind != SelectedProductKind.Id)
                                continue;

                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;

                            // A link is ticked when the installation screen already holds a row
                            // for the same material id.
                            foreach (var x in VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems)
                            {
                                if (x.IdProductMaterial == item.IdProductMaterial)
                                {
                                    item.IsSelected = true;
                                }
                            }

                            ProductMaterialOnKindItems.Add(item);
                        }

                        // Sorted by ProductMaterialName; rows with a null name sort first.
                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(ProductMaterialOnKindItems.OrderBy(s => s.ProductMaterialName).ToList());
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
        /// Same picker fill as the tag-assign edit loader, but the edited row's serial number and
        /// warranty and the existing ticks come from the installation view model.
        /// </summary>
        public ICommand LoadProductMaterialForProductSetup4EditCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var percentheight = 0.75;
                        var percentwidth = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / density) * percentheight;
                        PopupWidth = (mainDisplayInfo.Width / density) * percentwidth;

                        // The row being edited is read from the installation view model's
                        // SelectedProductPartOnKind.
                        SerialNumber = VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind.SerialNumber;
                        WarrantyEndDate = VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind.WarrantyEndDate;

                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        // Products are narrowed to the selected kind before the store and type
                        // checks below.
                        var itemslist = items.Where(s => s.IdProductKind == SelectedProductKind.Id).ToList();
                        foreach (var item in itemslist)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;

                            if (item.IdProductType < 3)
                                continue;

                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;

                            // Ticks are taken from the installation screen's list.
                            foreach (var x in VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems)
                            {
                                if (x.IdProductMaterial == item.Id)
                                {
                                    item.IsSelected = true;
                                }
                            }

                            Items.Add(item);
                        }

                        Items = new ObservableCollection<JalmeBex_T_Product>(Items.OrderBy(s => s.Name).ToList());
                        OrgItems = new ObservableCollection<JalmeBex_T_Product>(Items);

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
        /// Copies the form fields onto the selected row of whichever view model CallFrom names,
        /// resizes that view model's list, resets the form and closes all popups.
        /// </summary>
        [Obsolete]
        public ICommand SaveProductMaterialEditForTagAsignCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        // With any other CallFrom value nothing is copied, but the popups still
                        // close.
                        if (CallFrom == "Gán nhãn mới")
                        {
                            VmJalmeBex_TagAsignViewModel.SelectedProductMaterialOnKind.SerialNumber = SerialNumber;
                            VmJalmeBex_TagAsignViewModel.SelectedProductMaterialOnKind.Note = Note;
                            // The warranty is stored as text in day-month-year, 24-hour form; a
                            // null date gives a null string.
                            VmJalmeBex_TagAsignViewModel.SelectedProductMaterialOnKind.WarrantyEndDateEx = WarrantyEndDate?.ToString("dd-MM-yyyy HH:mm:ss");//format lại datetime;
                            // List height is row count times the per-row height plus 9 of padding:
                            // 4 rows at 40 each give 169. A null per-row height makes the result
                            // null.
                            double? productpartrowheight = VmJalmeBex_TagAsignViewModel.ProductMaterialOnKindItems.Count() * VmJalmeBex_TagAsignViewModel.ItemProductPartRowHeight;
                            var paddingrow = 9;
                            VmJalmeBex_TagAsignViewModel.ProductPartRowHeight = productpartrowheight + paddingrow;
                            SerialNumber = "";
                            WarrantyEndDate = DateTime.Now;
                        }
                        else if (CallFrom == "Lắp đặt")
                        {
                            VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind.SerialNumber = SerialNumber;
                            VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind.Note = Note;
                            VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind.WarrantyEndDateEx = WarrantyEndDate?.ToString("dd-MM-yyyy HH:mm:ss");//format lại datetime;
                            double? productpartrowheight = VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.Count() * VmJalmeBex_ProductSetupViewModel.ItemProductPartRowHeight;
                            var paddingrow = 9;
                            VmJalmeBex_ProductSetupViewModel.ProductPartRowHeight = productpartrowheight + paddingrow;
                            SerialNumber = "";
                            WarrantyEndDate = DateTime.Now;

                        }

                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }

        /// <summary>
        /// Runs the same two CallFrom branches as SaveProductMaterialEditForTagAsignCommand; Note
        /// is copied but never reset, so it carries into the next edit.
        /// </summary>
        [Obsolete]
        public ICommand SaveProductMaterialEditForProductSetupCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        // "Gán nhãn mới" writes into the tag-assign view model and "Lắp đặt" into
                        // the installation view model.
                        if (CallFrom == "Gán nhãn mới")
                        {
                            VmJalmeBex_TagAsignViewModel.SelectedProductMaterialOnKind.SerialNumber = SerialNumber;
                            VmJalmeBex_TagAsignViewModel.SelectedProductMaterialOnKind.Note = Note;
                            VmJalmeBex_TagAsignViewModel.SelectedProductMaterialOnKind.WarrantyEndDateEx = WarrantyEndDate?.ToString("dd-MM-yyyy HH:mm:ss");//format lại datetime;
                            double? productpartrowheight = VmJalmeBex_TagAsignViewModel.ProductMaterialOnKindItems.Count() * VmJalmeBex_TagAsignViewModel.ItemProductPartRowHeight;
                            var paddingrow = 9;
                            VmJalmeBex_TagAsignViewModel.ProductPartRowHeight = productpartrowheight + paddingrow;
                            SerialNumber = "";
                            WarrantyEndDate = DateTime.Now;
                        }
                        else if (CallFrom == "Lắp đặt")
                        {
                            VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind.SerialNumber = SerialNumber;
                            VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind.Note = Note;
                            VmJalmeBex_ProductSetupViewModel.SelectedProductMaterialOnKind.WarrantyEndDateEx = WarrantyEndDate?.ToString("dd-MM-yyyy HH:mm:ss");//format lại datetime;
                            double? productmaterialrowheight = VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.Count() * VmJalmeBex_ProductSetupViewModel.ItemProductPartRowHeight;
                            var paddingrow = 9;
                            VmJalmeBex_ProductSetupViewModel.ProductPartRowHeight = productmaterialrowheight + paddingrow;
                            SerialNumber = "";
                            WarrantyEndDate = DateTime.Now;

                        }

                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }

        /// <summary>
        /// Copies the ticked link rows into the tag-assign view model's ProductMaterialOnKindItems,
        /// then resizes both of its lists and closes all popups.
        /// </summary>
        [Obsolete]
        public ICommand SaveProductMaterialAddForTagAsinCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        // Only ticked rows are visited; a row whose IsSelected is null or false is
                        // skipped.
                        foreach (var item in ProductMaterialOnKindItems.Where(s => s.IsSelected == true))
                        {
                            if (item.IsSelected == true)
                            {
                                // A new object is built for the other view model so it does not
                                // share this picker's row; the kind comes from the tag-assign
                                // screen's selected item while the Id is kept from the link row.
                                var newItem = new JalmeBex_T_ProductMaterialOnKind()
                                {
                                    IdShop = JalmeBexAppUserInfo.CurStore.Id,
                                    IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch,
                                    IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg,
                                    Id = item.Id,
                                    IdProductKind = VmJalmeBex_TagAsignViewModel.SelectedItem.IdProductKind,
                                    IdProductMaterial = item.IdProductMaterial,
                                    ProductMaterialCode = item.ProductMaterialCode,
                                    ProductMaterialName = item.ProductMaterialName,
                                };

                                // A material already on the tag-assign screen is not added twice.
                                if (!VmJalmeBex_TagAsignViewModel.ProductMaterialOnKindItems.Where(s => s.IdProductMaterial == item.IdProductMaterial).Any())
                                {
                                    VmJalmeBex_TagAsignViewModel.ProductMaterialOnKindItems.Add(newItem);
                                }
                            }
                            else
                            {
                                if (VmJalmeBex_TagAsignViewModel.ProductMaterialOnKindItems.Where(s => s.IdProductMaterial == item.IdProductMaterial).Any())
                                {
                                    var itemProductMaterialOnKind = ProductMaterialOnKindItems.Where(s => s.IdProductMaterial == item.IdProductMaterial).FirstOrDefault();
                                    VmJalmeBex_TagAsignViewModel.ProductMaterialOnKindItems.Remove(itemProductMaterialOnKind);
                                }
                            }
                        }
                        // Both heights use the same per-row height plus 9: 3 part rows at 40 give
                        // 129, and the material list is sized the same way from its own count.
                        VmJalmeBex_TagAsignViewModel.ProductPartRowHeight = VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.Count() * VmJalmeBex_TagAsignViewModel.ItemProductPartRowHeight + 9;
                        VmJalmeBex_TagAsignViewModel.ProductMaterialRowHeight = VmJalmeBex_TagAsignViewModel.ProductMaterialOnKindItems.Count() * VmJalmeBex_TagAsignViewModel.ItemProductPartRowHeight + 9;
                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }

        /// <summary>
        /// Copies ticked link rows into the installation view model and removes unticked ones, but
        /// refuses the whole save when two ticked rows share a material kind.
        /// </summary>
        [Obsolete]
        public ICommand SaveProductMaterialAddForProductSetupCommand
        {
            get
            {
                return new Command((async e =>
                {
                    try
                    {
                        //Bind data cũ trong ProductMaterialOnKindItems
                        var selectedOpts = ProductMaterialOnKindItems.Where(s => s.IsSelected == true);
                        var unselectedOpts = ProductMaterialOnKindItems.Where(s => s.IsSelected == false);

                        // Groups the ticked rows by MaterialKindName and keeps the names used more
                        // than once: ticks on A and B of kind X and C of kind Y give the list [X].
                        // Two ticked rows with a null kind name also count as a repeat.
                        var GroupProductMaterialName = selectedOpts.GroupBy(x => x.MaterialKindName)
                         .Where(g => g.Count() > 1)
                         .Select(y => y.Key).ToList();

                        // On a repeat only a toast is shown and the method returns before anything
                        // is copied, so the popup stays open for the user to change the ticks.
                        if (GroupProductMaterialName != null && GroupProductMaterialName.Count() >= 1)
                        {
                            _toastService.ShortAlert("Danh sách trùng loại nguyên liệu");
                            return;
                        }
                        //Bind danh sách nguyên liệu đã chọn
                        foreach (var item in selectedOpts)
                        {
                            // Each ticked row is rebuilt with the installation screen's selected
                            // kind and keeps its own Id, code, names and note.
                            var newItem = new JalmeBex_T_ProductMaterialOnKind()
                            {
                                IdShop = JalmeBexAppUserInfo.CurStore.Id,
                                IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch,
                                IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg,
                                Id = item.Id,
                                IdProductKind = VmJalmeBex_ProductSetupViewModel.SelectedItem.IdProductKind,
                                IdProductMaterial = item.IdProductMaterial,
                                ProductMaterialCode = item.ProductMaterialCode,
                                ProductMaterialName = item.ProductMaterialName,
                                MaterialKindName = item.MaterialKindName,
                                Note = item.Note
                            };

                            // A material already on the installation screen is left as it is, so
                            // an existing row's serial number and warranty survive.
                            if (!VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.Where(s => s.IdProductMaterial == item.IdProductMaterial).Any())
                            {
                                VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.Add(newItem);
                            }
                        }

                        //Xóa nguyên liệu không chọn
                        foreach (var unselecteditem in unselectedOpts)
                        {
                            // Rows with a null IsSelected fall in neither query, so their entries
                            // on the installation screen are neither added nor removed.
                            if (VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.Where(s => s.IdProductMaterial == unselecteditem.IdProductMaterial).Any())
                            {
                                var itemProductMaterialOnKind = VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.Where(s => s.IdProductMaterial == unselecteditem.IdProductMaterial).FirstOrDefault();
                                VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.Remove(itemProductMaterialOnKind);
                            }
                        }

                        // Recomputes both list heights of the installation view model as count
                        // times per-row height plus 9, after the adds and removes above.
                        VmJalmeBex_ProductSetupViewModel.ProductPartRowHeight = VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.Count() * VmJalmeBex_ProductSetupViewModel.ItemProductPartRowHeight + 9;
                        VmJalmeBex_ProductSetupViewModel.ProductMaterialRowHeight = VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.Count() * VmJalmeBex_ProductSetupViewModel.ItemProductPartRowHeight + 9;
                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception)
                    {

                    }
                }));
            }
        }
        #endregion

        #region Passing Method
        /// <summary>
        /// Highlights the given kind in ProductKindItems and replaces ProductMaterialOnKindItems
        /// with that kind's links from the store.
        /// </summary>
        private async Task LoadProductMaterials(JalmeBex_T_ProductKind item)
        {
            // All is used here only to visit every kind: the lambda always returns true, so the
            // scan never stops early.
            ProductKindItems.All(c =>
            {
                if (c.Id == item.Id)
                {
                    item.ChosenColor = "LightGoldenrodYellow";
                }
                else
                {
                    c.ChosenColor = "White";
                }
                return true;
            });

            // A null kind or the kind named "Tất cả" keeps the current link list and skips the
            // fetch.
            if (item != null && item.Name != "Tất cả")
            {

                var items = await DataStoreProductMaterialOnKind.GetItemsAsync();

                // Every link is fetched and filtered here by IdProductKind; shop is not checked.
                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(items.Where(s => s.IdProductKind == item.Id).ToList());
            }
        }
        /// <summary>
        /// Uploads the image stream to blob storage under a random name and saves its URL on
        /// SelectedProductMaterialOnKind; returns 0 on success and -6 when any step throws.
        /// </summary>
        private async Task<long> UploadMaterialImage(Stream stream)
        {
            try
            {
                // StorageKey is parsed as a storage connection string and StorageContainer names
                // the container; the container is created on first use.
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();
                CloudBlobContainer container = blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();
                // A fresh GUID per upload means a new blob for every photo, and the ".png" suffix
                // is used whatever format the photo is in.
                string guid = Guid.NewGuid().ToString();
                CloudBlockBlob blockBlob = container.GetBlockBlobReference(guid + ".png");

                await blockBlob.UploadFromStreamAsync(stream);
                // The row gets the blob's full URL, and the store update runs with its result
                // ignored.
                SelectedProductMaterialOnKind.ImageURI = blockBlob.Uri.AbsoluteUri;
                await DataStoreProductMaterialOnKind.UpdateItemAsync(SelectedProductMaterialOnKind);
                // The matching row in ProductMaterialOnKindItems gets the same URL so the list
                // shows the new image; if no row has that Id this throws and the method returns -6
                // although the upload and the store update already happened.
                ProductMaterialOnKindItems.Where(s => s.Id == SelectedProductMaterialOnKind.Id).FirstOrDefault().ImageURI = SelectedProductMaterialOnKind.ImageURI;
            }
            catch { return -6; }
            // 0 is the only success value; the caller shows an alert for anything else.
            return 0;
        }
        #endregion
    }
}
