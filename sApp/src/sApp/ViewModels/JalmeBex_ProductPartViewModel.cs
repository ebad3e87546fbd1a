/*
 * Manages product parts, the product kinds they belong to and the links between parts and kinds,
 * for the pages that list, edit, pick and photograph them. The assembly attribute above registers
 * the class with DependencyService, so other view models can fetch it the same way this one
 * fetches its peers. Load commands read every record from the data stores, keep only those of
 * JalmeBexAppUserInfo.CurStore, reset their display flags, sort them by name and copy the part
 * list into OrgItems, which SearchText filters back into Items. Choosing a kind runs
 * LoadProductParts, which fills ProductPartOnKindItems for that kind. The tag-assign and
 * product-setup variants compare IsSelected flags with the link lists held by those peer view
 * models and write the results directly into them. Many commands share the IsBusy guard, and
 * commands generally catch and discard exceptions before closing their page or popups.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Rg.Plugins.Popup.Services;

using sApp.Models;
using sApp.Azures;
using sApp.Resources;
using sApp.Views;
using sApp.Favorite;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_ProductPartViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_ProductPartViewModel : ViewModelBase
    {
        bool _isFirstLoad;
        string _pageTitle;

        /// <summary>
        /// The part shown on the edit page. AddCommand replaces it with a blank part and
        /// EditCommand points it at SelectedItem, and SaveCommand chooses between add and update
        /// from its Id.
        /// </summary>
        JalmeBex_T_ProductPart _item;
        JalmeBex_T_ProductPart _selectedItem;
        /// <summary>
        /// Neither constructor sets this, so it stays null until a load command picks the first
        /// kind or ChooseProductKindCommand sets one. The tag-assign and setup loaders read its Id,
        /// so one of those must run first.
        /// </summary>
        JalmeBex_T_ProductKind _selectedproductkind;
        JalmeBex_T_ProductPartOnKind _selectedproductpartonkind;
        string _searchText;
        /// <summary>
        /// Starts as an empty string, so an instance built with the parameterless constructor
        /// matches neither branch of SaveProductPartEditForTagAsignCommand.
        /// </summary>
        string _callFrom = "";
        /// <summary>
        /// Popup size in device-independent units, recomputed from the main display each time a
        /// load command runs.
        /// </summary>
        Double? _popupwidth;
        Double? _popupheight;
        ObservableCollection<JalmeBex_T_ProductPart> _items;
        /// <summary>
        /// Holds the full shop-filtered, name-sorted part list. SearchText always filters from this
        /// collection, so clearing the search brings every part back into Items.
        /// </summary>
        ObservableCollection<JalmeBex_T_ProductPart> _orgitems;
        ObservableCollection<JalmeBex_T_ProductPartOnKind> _productpartonkinditems;
        ObservableCollection<JalmeBex_T_ProductKind> _productkinditems;
        /// <summary>
        /// Together with _warrantyenddate, this buffers the serial number and warranty end that are
        /// copied from a peer view model's selected link and written back to it on save.
        /// </summary>
        string _serialnumber;
        DateTime? _warrantyenddate;
        /// <summary>
        /// Holds the last photo from the camera or gallery. Being a field, it survives between runs
        /// of TakeAndUploadPartPictureCommand.
        /// </summary>
        MediaFile _mediaFile;

        /// <summary>
        /// Creates every collection up front, so bindings and the Clear and Add calls in the
        /// commands never meet a null list. SelectedProductKind is the exception and stays null.
        /// </summary>
        public JalmeBex_ProductPartViewModel()
        {
            Item = new JalmeBex_T_ProductPart();
            SelectedItem = new JalmeBex_T_ProductPart();
            SelectedProductPartOnKind = new JalmeBex_T_ProductPartOnKind();
            Items = new ObservableCollection<JalmeBex_T_ProductPart>();
            OrgItems = new ObservableCollection<JalmeBex_T_ProductPart>();
            ProductKindItems = new ObservableCollection<JalmeBex_T_ProductKind>();
            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();

            // By default, DependencyService.Get returns one global instance per type, so these
            // references are the same objects that other code fetching them this way binds to. The
            // save commands further down change the lists of these objects directly.
            VmJalmeBex_ReturnViewModel = DependencyService.Get<ViewModels.JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<elviZo.ViewModels.JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<elviZo.ViewModels.JalmeBex_ProductViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<ViewModels.JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<ViewModels.JalmeBex_ProductStockViewModel>();
            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<elviZo.ViewModels.JalmeBex_ProductSetupViewModel>();
        }

        /// <summary>
        /// Apart from setting CallFrom from the argument, this does the same setup as the
        /// parameterless constructor.
        /// </summary>
        public JalmeBex_ProductPartViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_ProductPart();
            SelectedItem = new JalmeBex_T_ProductPart();
            SelectedProductPartOnKind = new JalmeBex_T_ProductPartOnKind();
            Items = new ObservableCollection<JalmeBex_T_ProductPart>();
            OrgItems = new ObservableCollection<JalmeBex_T_ProductPart>();
            ProductKindItems = new ObservableCollection<JalmeBex_T_ProductKind>();
            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();

            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<elviZo.ViewModels.JalmeBex_ProductSetupViewModel>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<ViewModels.JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<elviZo.ViewModels.JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<elviZo.ViewModels.JalmeBex_ProductViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<ViewModels.JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<ViewModels.JalmeBex_ProductStockViewModel>();
            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<elviZo.ViewModels.JalmeBex_ProductSetupViewModel>();
        }

        #region Properties
        /// <summary>
        /// Each access resolves the store again through DependencyService. When no store is
        /// registered, that single access creates a new concrete store object.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ProductPart> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPart>>() ?? new JalmeBex_ProductPartDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductKind> DataStoreProductKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductKind>>() ?? new JalmeBex_ProductKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind> DataStoreProductPartOnKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind>>() ?? new JalmeBex_ProductPartOnKindDataStore();

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }
        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }
        public JalmeBex_ProductStockViewModel VmJalmeBex_ProductStockViewModel { get; set; }
        public JalmeBex_ProductSetupViewModel VmJalmeBex_ProductSetupViewModel { get; set; }

        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set { if (SetProperty(ref _isFirstLoad, value)) { RaisePropertyChanged(nameof(IsFirstLoad)); } }
        }
        public string PageTitle
        {
            get { return _pageTitle; }
            set { if (SetProperty(ref _pageTitle, value)) { RaisePropertyChanged(nameof(PageTitle)); } }
        }
        public string CallFrom
        {
            get { return _callFrom; }
            set { if (SetProperty(ref _callFrom, value)) { RaisePropertyChanged(nameof(CallFrom)); } }
        }
        public Double? PopupWidth 
        {
            get { return _popupwidth; }
            set { if (SetProperty(ref _popupwidth, value)) { RaisePropertyChanged(nameof(PopupWidth)); } }
        }
        public Double? PopupHeight 
        {
            get { return _popupheight; }
            set { if (SetProperty(ref _popupheight, value)) { RaisePropertyChanged(nameof(PopupHeight)); } }
        }
        public string SearchText 
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));
                    try
                    {
                        // Case-insensitive substring match against OrgItems. For example, "ab"
                        // keeps "Cable" because "CABLE" contains "AB", and an empty string keeps
                        // every part. A null search text, or a part with a null Name, makes
                        // ToUpper throw; the catch drops the exception and Items keeps its
                        // previous content.
                        Items = new ObservableCollection<JalmeBex_T_ProductPart>(OrgItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception ex) { }
                }
            }
        }
        public string SerialNumber
        {
            get => _serialnumber;
            set
            {
                if (SetProperty(ref _serialnumber, value))
                {
                    RaisePropertyChanged(nameof(SerialNumber));
                }
            }
        }
        public DateTime? WarrantyEndDate
        {
            get => _warrantyenddate;
            set
            {
                if (SetProperty(ref _warrantyenddate, value))
                {
                    RaisePropertyChanged(nameof(WarrantyEndDate));
                }
            }
        }
        public JalmeBex_T_ProductPart Item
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
        public JalmeBex_T_ProductPart SelectedItem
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
        public JalmeBex_T_ProductKind SelectedProductKind
        {
            get => _selectedproductkind;
            set
            {
                if (SetProperty(ref _selectedproductkind, value))
                {
                    RaisePropertyChanged(nameof(SelectedProductKind));
                }
            }
        }
        public JalmeBex_T_ProductPartOnKind SelectedProductPartOnKind
        {
            get => _selectedproductpartonkind;
            set
            {
                if (SetProperty(ref _selectedproductpartonkind, value))
                {
                    RaisePropertyChanged(nameof(SelectedProductPartOnKind));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ProductKind> ProductKindItems
        {
            get { return _productkinditems; }
            set
            {
                if (SetProperty(ref _productkinditems, value))
                {
                    RaisePropertyChanged(nameof(ProductKindItems));
                }
            }
        }
        /// <summary>
        /// The load commands assign whole new collections here rather than only adding and removing
        /// items, so views have to follow this property's change notification, not just collection
        /// events.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ProductPart> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged(nameof(Items));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ProductPart> OrgItems
        {
            get { return _orgitems; }
            set
            {
                if (SetProperty(ref _orgitems, value))
                {
                    RaisePropertyChanged(nameof(OrgItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ProductPartOnKind> ProductPartOnKindItems
        {
            get { return _productpartonkinditems; }
            set
            {
                if (SetProperty(ref _productpartonkinditems, value))
                {
                    RaisePropertyChanged(nameof(ProductPartOnKindItems));
                }
            }
        }
        #endregion
        #region Commands  =====
        /// <summary>
        /// Main loader for the part list page. It sizes the popup, loads and prepares the current
        /// shop's parts, then loads that shop's kinds, selects the first kind and fetches its part
        /// links through LoadProductParts.
        /// </summary>
        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    // The guard drops a second tap while a load is running, rather than queueing
                    // it.
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    try
                    {
                        var displayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = displayInfo.Density;
                        // A float literal widened to double, so the factor is about 0.3333333. For
                        // example, a 1080 x 2400 pixel screen at density 3 is 360 x 800 units,
                        // which gives a popup height of about 266.7 and a width of 360 x 0.75 =
                        // 270.
                        double ratio = 0.3333333f;
                        PopupHeight = (displayInfo.Height / density) * ratio;
                        PopupWidth = (displayInfo.Width / density) * 0.75;

                        // The list is cleared before the await, so the bound view shows an empty
                        // list while the store call runs.
                        Items.Clear();
                        var tmpItems = await DataStore.GetItemsAsync();
                        // IsBusy is cleared after the first fetch, so from here the guard no
                        // longer blocks another run while kinds and links are still loading.
                        IsBusy = false;

                        foreach (var item in tmpItems)
                        {
                            // The stores return records of every shop. Only records whose IdShop
                            // equals the current store's Id are kept.
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                            // A part without an image URI falls back to the local "nopicture.png"
                            // image, so its image cell is never empty.
                            item.ImageURI = item.ImageURI == null ? "nopicture.png" : item.ImageURI;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            Items.Add(item);
                        }
                        // Sorting builds a new collection, and OrgItems is a second collection
                        // over the same parts. This means later search filtering replaces Items
                        // without removing anything from OrgItems.
                        Items = new ObservableCollection<JalmeBex_T_ProductPart>(Items.OrderBy(s => s.Name).ToList());                        
                        OrgItems = new ObservableCollection<JalmeBex_T_ProductPart>(Items);

                        ProductKindItems.Clear();
                        var tmpItems1 = await DataStoreProductKind.GetItemsAsync();
                        foreach (var item in tmpItems1)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            ProductKindItems.Add(item);
                        }
                        ProductKindItems = new ObservableCollection<JalmeBex_T_ProductKind>(ProductKindItems.OrderBy(s => s.Name).ToList());
                        // If no kind belongs to the current shop, FirstOrDefault yields null. The
                        // next line then throws, and the catch ends the command without loading
                        // any links.
                        SelectedProductKind = ProductKindItems.FirstOrDefault();
                        SelectedProductKind.ChosenColor = "LightGoldenrodYellow";
                        // This fills ProductPartOnKindItems with the links of the first kind,
                        // which is also highlighted.
                        await LoadProductParts(SelectedProductKind);
                    }
                    catch (Exception ex)
                    {
                        // IsBusy is reset here and again in finally, which runs whether or not an
                        // exception was caught.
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
        /// Loads the current shop's parts for a picker. It marks as selected each part that already
        /// has a link in ProductPartOnKindItems, which must already hold the chosen kind's links
        /// from LoadProductParts.
        /// </summary>
        public ICommand LoadProductPartDataCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    try
                    {
                        var displayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = displayInfo.Density;
                        var ratio = 0.75;
                        PopupHeight = (displayInfo.Height / density) * ratio;
                        // Both sides use 0.75. For example, 360 x 800 units gives a 270 x 600
                        // popup.
                        PopupWidth = (displayInfo.Width / density) * ratio;

                        Items.Clear();
                        var tmpItems = await DataStore.GetItemsAsync();
                        IsBusy = false;

                        foreach (var item in tmpItems)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            // Every part is checked against every link, so the cost grows as parts
                            // times links. A match only sets IsSelected to true; unmatched parts
                            // keep whatever value the store returned.
                            foreach (var item1 in ProductPartOnKindItems)
                            {
                                if (item1.IdProductPart == item.Id) item.IsSelected = true;
                            }
                            Items.Add(item);
                        }
                        Items = new ObservableCollection<JalmeBex_T_ProductPart>(Items.OrderBy(s => s.Name).ToList());
                        OrgItems = new ObservableCollection<JalmeBex_T_ProductPart>(Items);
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
            }
        }

        /// <summary>
        /// Does the same as LoadDataCommand without sizing the popup or filling in missing images.
        /// It also keeps IsBusy set until finally, so the guard covers the whole load here.
        /// </summary>
        public ICommand LoadProductKindDataCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    try
                    {
                        Items.Clear();
                        var tmpItems = await DataStore.GetItemsAsync();
                        foreach (var item in tmpItems)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            Items.Add(item);
                        }
                        Items = new ObservableCollection<JalmeBex_T_ProductPart>(Items.OrderBy(s => s.Name).ToList());
                        OrgItems = new ObservableCollection<JalmeBex_T_ProductPart>(Items);

                        ProductKindItems.Clear();
                        var tmpItems1 = await DataStoreProductKind.GetItemsAsync();
                        foreach (var item in tmpItems1)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            ProductKindItems.Add(item);
                        }
                        ProductKindItems = new ObservableCollection<JalmeBex_T_ProductKind>(ProductKindItems.OrderBy(s => s.Name).ToList());
                        // The same null case as in LoadDataCommand applies: with no kinds for the
                        // shop, the next line throws and the catch ends the command.
                        SelectedProductKind = ProductKindItems.FirstOrDefault();
                        SelectedProductKind.ChosenColor = "LightGoldenrodYellow";
                        await LoadProductParts(SelectedProductKind);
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
            }
        }

        [Obsolete]
        public ICommand ChooseProductKindCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    // The parameter is cast with as, so a parameter that is not a kind gives null,
                    // and that null becomes SelectedProductKind.
                    var item = e as JalmeBex_T_ProductKind;
                    SelectedProductKind = item;
                    await LoadProductParts(item);
                });
            }
        }
        /// <summary>
        /// Opens the part chooser as a popup that scales in from the right and out to the left.
        /// </summary>
        [Obsolete]
        public ICommand ViewProductPartsCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    try
                    {
                        var page = new JalmeBex_ProductPartChooseView();
                        page.Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                        {
                            PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right,
                            PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left
                        };
                        await PopupNavigation.PushAsync(page);
                    }
                    catch (Exception ex) { }
                });
            }
        }
        /// <summary>
        /// A new blank part has the default Guid as its Id, so the next SaveCommand takes the add
        /// branch.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    try
                    {
                        PageTitle = "Thêm linh kiện";
                        Item = new JalmeBex_T_ProductPart();
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductPartEditView());
                    }
                    catch (Exception ex) { }
                });
            }
        }
        /// <summary>
        /// Item becomes the same object as SelectedItem, so SaveCommand's update branch can find it
        /// again in Items by its Id.
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    try
                    {
                        PageTitle = "Chỉnh sửa linh kiện";
                        Item = SelectedItem;
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductPartEditView());
                    }
                    catch (Exception ex) { }
                });
            }
        }
        /// <summary>
        /// Adds or updates Item depending on whether its Id is still the default Guid, closes the
        /// edit page on success and refreshes the list entry.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    try
                    {
                        if (Item.Id == default(Guid))
                        {
                            // Shop, branch and organisation ids are stamped only on new parts,
                            // taken from the current store. Updated parts keep the values they
                            // already had.
                            Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                            var result = await DataStore.AddItemAsync(Item);
                            // The store signals a successful add by returning an item with a
                            // non-default Id. On any other result the edit page stays open.
                            if (result.Id != default(Guid))
                            {
                                await App.Current.MainPage.Navigation.PopAsync();
                                // Added after the pop, at the end of Items and OrgItems and not in
                                // name order, so search finds it.
                                Items.Add(result);
                                OrgItems.Add(result);
                            }
                        }
                        else
                        {
                            // On update, the edit page closes only if the store reports success.
                            var success = await DataStore.UpdateItemAsync(Item);
                            if (success)
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                // Item and SelectedItem are re-pointed at the list entry with the
                                // same Id, and its display flags are reset so the row shows
                                // unchecked. If Items no longer holds that Id, FirstOrDefault
                                // gives null, and the next line throws into the empty catch.
                                Item = SelectedItem = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                                SelectedItem.ChosenColor = "White";
                                SelectedItem.IsDisplayExtra = false;
                            }
                        }
                    }
                    catch (Exception ex) { }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        /// <summary>
        /// Syncs the part check boxes with the link table for SelectedProductKind. For example,
        /// with part A checked and unlinked, B unchecked and linked, and C checked and linked, A
        /// gets a new link, B's link is deleted and C is left alone.
        /// </summary>
        [Obsolete]
        public ICommand SaveProductPartAddCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    try
                    {
                        foreach (var item in Items)
                        {
                            // IsSelected is nullable. A part whose flag was never set counts as
                            // not selected.
                            if (item.IsSelected == true)
                            {
                                var x = new JalmeBex_T_ProductPartOnKind();
                                x.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                                x.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                                x.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                                // Each new link ties the checked part to the currently selected
                                // kind and to the current store's shop, branch and organisation.
                                x.IdProductKind = SelectedProductKind.Id;
                                x.IdProductPart = item.Id;

                                // Whether a link exists is judged only from the in-memory
                                // ProductPartOnKindItems that LoadProductParts loaded for the
                                // selected kind, not from the store.
                                if (!ProductPartOnKindItems.Where(s => s.IdProductPart == item.Id).Any()) // Si chua co thi them vao
                                {
                                    var added = await DataStoreProductPartOnKind.AddItemAsync(x);
                                    // The link enters the local list only when the store returns a
                                    // non-null record.
                                    if (added != null)
                                    {
                                        ProductPartOnKindItems.Add(added);
                                    }
                                }
                            }
                            else
                            {
                                if (ProductPartOnKindItems.Where(s => s.IdProductPart == item.Id).Any()) // neu tim thay thi xoa di
                                {
                                    // Only the first link found for the part is deleted, so if the
                                    // list holds two links to one part, one of them remains.
                                    var tmp = ProductPartOnKindItems.Where(s => s.IdProductPart == item.Id).FirstOrDefault();
                                    // The local list changes only after the store confirms the
                                    // delete.
                                    if (await DataStoreProductPartOnKind.DeleteItemAsync(tmp.Id))
                                    {
                                        ProductPartOnKindItems.Remove(tmp);
                                    }
                                }
                            }
                        }
                        // After syncing, the shared cache in JalmeBexAppUserInfo is refilled with
                        // every link from the store, across all shops and kinds.
                        var tmpItems = await DataStoreProductPartOnKind.GetItemsAsync();
                        JalmeBexAppUserInfo.ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(tmpItems);
                        JalmeBexAppUserInfo.ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(tmpItems);
                        // Closes every popup on the popup stack, not only the chooser.
                        await PopupNavigation.PopAllAsync();
                    }
                    catch (Exception ex) { }
                });
            }
        }

        /// <summary>
        /// The part leaves both lists before the store call, and they stay that way whatever
        /// DeleteItemAsync returns.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    try
                    {
                        Items.Remove(SelectedItem);
                        OrgItems.Remove(SelectedItem);
                        await DataStore.DeleteItemAsync(SelectedItem.Id);
                    }
                    catch (Exception ex) { }
                });
            }
        }

        /// <summary>
        /// Unlike DeleteCommand, the link leaves the local list only after the store reports that
        /// the delete succeeded.
        /// </summary>
        public ICommand DeletePartOnKindCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    try
                    {
                        if (await DataStoreProductPartOnKind.DeleteItemAsync(SelectedProductPartOnKind.Id))
                        {
                            ProductPartOnKindItems.Remove(SelectedProductPartOnKind);
                        }
                    }
                    catch (Exception ex) { }
                });
            }
        }

        /// <summary>
        /// Lets the user take or pick a photo for the link passed as the command parameter, then
        /// uploads it through UploadPartImage. The early returns inside try still run the finally
        /// block, so IsBusy is always cleared.
        /// </summary>
        public ICommand TakeAndUploadPartPictureCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    try
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;

                        // The parameter becomes the selected link, and UploadPartImage later
                        // writes the image URI onto this object.
                        SelectedProductPartOnKind = e as JalmeBex_T_ProductPartOnKind;
                        await CrossMedia.Current.Initialize();

                        // The camera check comes before the action sheet, so on a device without a
                        // camera the gallery option is not offered either.
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                            return;
                        }
                        // The call returns the text of the tapped button. Dismissing the sheet
                        // gives null, and the cancel button "Đóng" returns that text.
                        string action = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                        if (action == null) return;
                        if (action.Equals("Chụp ảnh mới"))
                        {
                            // With MaxWidthHeight, the photo is scaled so that its longer side is
                            // at most 600 pixels while keeping the aspect ratio. For example, 4000
                            // x 3000 becomes 600 x 450.
                            _mediaFile = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                            {
                                PhotoSize = PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600,
                                Directory = "Pictures",
                                Name = "myImage.jpg"
                            });
                        }
                        else if (action.Equals("Chọn từ thiết bị"))
                        {
                            _mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                            {
                                PhotoSize = PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600
                            });
                        }
                        else if (action.Equals("Đóng"))
                        {
                            return;
                        }
                        // The media calls give null when the user backs out of the camera or
                        // picker, so nothing is uploaded.
                        if (_mediaFile == null) return;
                        // The returned status code is not checked here.
                        await UploadPartImage(_mediaFile.GetStream());
                    }
                    catch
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
        /// Opens the maintenance phase page for the link currently held in
        /// SelectedProductPartOnKind.
        /// </summary>
        public ICommand UpdateCarePeriodCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_MaintainPhaseView(SelectedProductPartOnKind));
                    }
                    catch (Exception ex) { }
                });
            }
        }

        /// <summary>
        /// Closes all popups under the IsBusy guard, so repeated taps during the close animation
        /// are ignored.
        /// </summary>
        [Obsolete]
        public ICommand ClosePopupCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    try
                    {
                        if (IsBusy) return;
                        IsBusy = true;
                        await PopupNavigation.PopAllAsync();
                    }
                    catch (Exception ex) { IsBusy = false; }
                    finally { IsBusy = false; }
                });
            }
        }

        /// <summary>
        /// The lambda is not async. PopAsync starts the pop, its task is held but not awaited, and
        /// finally clears IsBusy straight away.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new Command((object e) =>
                {
                    try
                    {
                        if (IsBusy) return;
                        IsBusy = true;
                        var popuppage = Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex) { IsBusy = false; }
                    finally { IsBusy = false; }
                });
            }
        }

        /// <summary>
        /// Builds the link picker for the tag-assign page. It takes the current shop's links of
        /// SelectedProductKind and marks each one whose part already appears in the tag-assign view
        /// model's link list.
        /// </summary>
        public ICommand LoadProductPartForTagAsignCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    try
                    {
                        var displayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = displayInfo.Density;
                        var ratio = 0.75;
                        var ratio1 = 0.75;
                        PopupHeight = (displayInfo.Height / density) * ratio;
                        PopupWidth = (displayInfo.Width / density) * ratio1;

                        // A fresh collection replaces the old one before the fetch, so links from
                        // an earlier kind never linger.
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        var tmpItems = await DataStoreProductPartOnKind.GetItemsAsync();
                        foreach (var item in tmpItems)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                            // SelectedProductKind must already be set; if it is null, this line
                            // throws and the catch ends the load.
                            if (item.IdProductKind != SelectedProductKind.Id) continue;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            foreach (var item1 in VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems)
                            {
                                // Matching is by part id, not link id. The first hit marks the
                                // link and stops the inner scan.
                                if (item1.IdProductPart == item.IdProductPart) 
                                { 
                                    item.IsSelected = true;
                                    break; 
                                }
                            }
                            ProductPartOnKindItems.Add(item);
                        }
                        // LINQ OrderBy is stable, so links with equal ProductKindName keep the
                        // order the store returned them in.
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(ProductPartOnKindItems.OrderBy(s => s.ProductKindName).ToList());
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
            }
        }
        /// <summary>
        /// Prepares the single-link edit popup for the tag-assign page. It copies the serial number
        /// and warranty end of that page's selected link into this view model, then lists the
        /// shop's parts of the selected kind, with linked parts marked.
        /// </summary>
        public ICommand LoadProductPartForTagAsign4EditCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    try
                    {
                        var displayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = displayInfo.Density;
                        // The same factor of about 0.3333333 as in LoadDataCommand. For example,
                        // 800 units of height gives a popup about 266.7 high.
                        double ratio = 0.3333333f;
                        var ratio1 = 0.75;
                        PopupHeight = (displayInfo.Height / density) * ratio;
                        PopupWidth = (displayInfo.Width / density) * ratio1;

                        // The tag-assign view model must have a selected link; if it is null, this
                        // line throws before the list loads.
                        SerialNumber = VmJalmeBex_TagAsignViewModel.SelectedProductPartOnKind.SerialNumber;
                        WarrantyEndDate = VmJalmeBex_TagAsignViewModel.SelectedProductPartOnKind.WarrantyEndDate;

                        Items.Clear();
                        var tmpItems = await DataStore.GetItemsAsync();

                        // The kind filter runs first, then the shop filter below. A part has to
                        // match both to be listed.
                        foreach (var item in tmpItems.Where(s => s.IdProductKind == SelectedProductKind.Id))
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            foreach (var item1 in VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems)
                            {
                                // A part counts as linked when any link in the tag-assign list
                                // carries its Id as IdProductPart.
                                if (item1.IdProductPart == item.Id) item.IsSelected = true;
                            }
                            Items.Add(item);
                        }
                        Items = new ObservableCollection<JalmeBex_T_ProductPart>(Items.OrderBy(s => s.Name).ToList());
                        OrgItems = new ObservableCollection<JalmeBex_T_ProductPart>(Items);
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
            }
        }
        /// <summary>
        /// Mirrors LoadProductPartForTagAsignCommand against the product-setup view model's link
        /// list. The inner loop has no break, so it always scans the whole list.
        /// </summary>
        public ICommand LoadProductPartForProductSetupCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    try
                    {
                        var displayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = displayInfo.Density;
                        var ratio = 0.75;
                        var ratio1 = 0.75;
                        PopupHeight = (displayInfo.Height / density) * ratio;
                        PopupWidth = (displayInfo.Width / density) * ratio1;

                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        var tmpItems = await DataStoreProductPartOnKind.GetItemsAsync();
                        foreach (var item in tmpItems)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                            if (item.IdProductKind != SelectedProductKind.Id) continue;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            foreach (var item1 in VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems)
                            {
                                if (item1.IdProductPart == item.IdProductPart) item.IsSelected = true;
                            }
                            ProductPartOnKindItems.Add(item);
                        }
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(ProductPartOnKindItems.OrderBy(s => s.ProductKindName).ToList());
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
            }
        }

        /// <summary>
        /// Mirrors LoadProductPartForTagAsign4EditCommand, taking the edited link and the linked
        /// parts from the product-setup view model.
        /// </summary>
        public ICommand LoadProductPartForProductSetup4EditCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    try
                    {
                        var displayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = displayInfo.Density;
                        double ratio = 0.3333333f;
                        var ratio1 = 0.75;
                        PopupHeight = (displayInfo.Height / density) * ratio;
                        PopupWidth = (displayInfo.Width / density) * ratio1;

                        SerialNumber = VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind.SerialNumber;
                        WarrantyEndDate = VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind.WarrantyEndDate;

                        Items.Clear();
                        var tmpItems = await DataStore.GetItemsAsync();

                        foreach (var item in tmpItems.Where(s => s.IdProductKind == SelectedProductKind.Id))
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            foreach (var item1 in VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems)
                            {
                                if (item1.IdProductPart == item.Id) item.IsSelected = true;
                            }
                            Items.Add(item);
                        }
                        Items = new ObservableCollection<JalmeBex_T_ProductPart>(Items.OrderBy(s => s.Name).ToList());
                        OrgItems = new ObservableCollection<JalmeBex_T_ProductPart>(Items);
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
            }
        }

        /// <summary>
        /// Writes the buffered serial number and warranty end back to the peer view model chosen by
        /// CallFrom, then recomputes that page's part row height. Popups are closed even when
        /// CallFrom matches neither value.
        /// </summary>
        [Obsolete]
        public ICommand SaveProductPartEditForTagAsignCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    try
                    {
                        if (CallFrom == "Gán nhãn mới")
                        {
                            VmJalmeBex_TagAsignViewModel.SelectedProductPartOnKind.SerialNumber = SerialNumber;
                            VmJalmeBex_TagAsignViewModel.SelectedProductPartOnKind.WarrantyEndDate = WarrantyEndDate;
                            // A null warranty date gives a null display string through ?.
                            // otherwise the string is day-month-year with 24-hour time.
                            VmJalmeBex_TagAsignViewModel.SelectedProductPartOnKind.WarrantyEndDateEx = WarrantyEndDate?.ToString("dd-MM-yyyy HH:mm:ss");
                            // The row height is the link count times the per-row height plus 9.
                            // For example, 4 links at 45 each gives 4 x 45 + 9 = 189.
                            VmJalmeBex_TagAsignViewModel.ProductPartRowHeight = (VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.Count * VmJalmeBex_TagAsignViewModel.ItemProductPartRowHeight) + 9.0;

                            // The buffers are reset so the next edit does not start with these
                            // values: an empty serial number and the current time.
                            SerialNumber = "";
                            WarrantyEndDate = DateTime.Now;
                        }
                        else if (CallFrom == "Lắp đặt")
                        {
                            VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind.SerialNumber = SerialNumber;
                            VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind.WarrantyEndDate = WarrantyEndDate;
                            VmJalmeBex_ProductSetupViewModel.SelectedProductPartOnKind.WarrantyEndDateEx = WarrantyEndDate?.ToString("dd-MM-yyyy HH:mm:ss");
                            VmJalmeBex_ProductSetupViewModel.ProductPartRowHeight = (VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.Count * VmJalmeBex_ProductSetupViewModel.ItemProductPartRowHeight) + 9.0;

                            SerialNumber = "";
                            WarrantyEndDate = DateTime.Now;
                        }
                        await PopupNavigation.PopAllAsync();
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        /// <summary>
        /// Copies the picker result into the tag-assign view model's link list. Checked links are
        /// added if their part is missing, and unchecked links are removed if their part is
        /// present.
        /// </summary>
        [Obsolete]
        public ICommand SaveProductPartAddForTagAsinCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    try
                    {
                        // Both queries are deferred and read this view model's list, while the
                        // loops only change the peer's list. A link whose IsSelected is null falls
                        // into neither query and is left as it is.
                        var selecteditems = ProductPartOnKindItems.Where(s => s.IsSelected == true);
                        var unselecteditems = ProductPartOnKindItems.Where(s => s.IsSelected == false);
                        foreach (var selecteditem in selecteditems) // Then add new item on kind
                        {
                            var x = new JalmeBex_T_ProductPartOnKind();
                            x.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            x.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            x.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                            // The copy keeps the store Id of the picked link. Its kind comes from
                            // the tag-assign page's selected item, not from SelectedProductKind.
                            x.Id = selecteditem.Id;
                            x.IdProductKind = VmJalmeBex_TagAsignViewModel.SelectedItem.IdProductKind;
                            x.IdProductPart = selecteditem.IdProductPart;
                            x.ProductPartCode = selecteditem.ProductPartCode;
                            x.ProductPartName = selecteditem.ProductPartName;
                            x.ImageURI = selecteditem.ImageURI;

                            // Adding is deduplicated by part id, so picking a part that is already
                            // listed adds nothing.
                            if (!VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.Where(s => s.IdProductPart == selecteditem.IdProductPart).Any()) // Si chua co thi them vao
                            {
                                VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.Add(x);
                            }
                        }
                        foreach (var unselecteditem in unselecteditems) // Then remove the unselected item on kind
                        {
                            if (VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.Where(s => s.IdProductPart == unselecteditem.IdProductPart).Any()) // Tim thay thi xoa di
                            {
                                // Only the first entry for the part is removed.
                                var tmp = VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.Where(s => s.IdProductPart == unselecteditem.IdProductPart)
                                                                                .FirstOrDefault();
                                VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.Remove(tmp);
                            }
                        }
                        // Both heights use the part row height per entry. For example, 3 parts and
                        // 2 materials at 40 give 129 and 89.
                        VmJalmeBex_TagAsignViewModel.ProductPartRowHeight = (VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.Count * VmJalmeBex_TagAsignViewModel.ItemProductPartRowHeight) + 9.0;
                        VmJalmeBex_TagAsignViewModel.ProductMaterialRowHeight = (VmJalmeBex_TagAsignViewModel.ProductMaterialOnKindItems.Count * VmJalmeBex_TagAsignViewModel.ItemProductPartRowHeight) + 9.0;
                        await PopupNavigation.PopAllAsync();
                    }
                    catch (Exception ex) { }
                });
            }
        }

        /// <summary>
        /// Mirrors SaveProductPartAddForTagAsinCommand, writing into the product-setup view model's
        /// link list and row heights.
        /// </summary>
        [Obsolete]
        public ICommand SaveProductPartAddForProdutSetupCommand
        {
            get
            {
                return new Command(async (object e) =>
                {
                    try
                    {
                        var selecteditems = ProductPartOnKindItems.Where(s => s.IsSelected == true);
                        var unselecteditems = ProductPartOnKindItems.Where(s => s.IsSelected == false);
                        foreach (var selecteditem in selecteditems) // Then add new item on kind
                        {
                            var x = new JalmeBex_T_ProductPartOnKind();
                            x.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            x.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            x.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                            x.Id = selecteditem.Id;
                            x.IdProductKind = VmJalmeBex_ProductSetupViewModel.SelectedItem.IdProductKind;
                            x.IdProductPart = selecteditem.IdProductPart;
                            x.ProductPartCode = selecteditem.ProductPartCode;
                            x.ProductPartName = selecteditem.ProductPartName;
                            x.ImageURI = selecteditem.ImageURI;

                            if (!VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.Where(s => s.IdProductPart == selecteditem.IdProductPart).Any()) // Si chua co thi them vao
                            {
                                VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.Add(x);
                            }
                        }
                        foreach (var unselecteditem in unselecteditems) // Then remove the unselected item on kind
                        {
                            if (VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.Where(s => s.IdProductPart == unselecteditem.IdProductPart).Any()) // Tim thay thi xoa di
                            {
                                var tmp = VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.Where(s => s.IdProductPart == unselecteditem.IdProductPart)
                                                                                .FirstOrDefault();
                                VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.Remove(tmp);
                            }
                        }                        
                        VmJalmeBex_ProductSetupViewModel.ProductPartRowHeight = (VmJalmeBex_ProductSetupViewModel.ProductPartOnKindItems.Count * VmJalmeBex_ProductSetupViewModel.ItemProductPartRowHeight) + 9.0;
                        VmJalmeBex_ProductSetupViewModel.ProductMaterialRowHeight = (VmJalmeBex_ProductSetupViewModel.ProductMaterialOnKindItems.Count * VmJalmeBex_ProductSetupViewModel.ItemProductPartRowHeight) + 9.0;
                        await PopupNavigation.PopAllAsync();
                    }
                    catch (Exception ex) { }
                });
            }
        }
        #endregion

        /// <summary>
        /// Highlights the given kind and loads its part links into ProductPartOnKindItems.
        /// </summary>
        async System.Threading.Tasks.Task LoadProductParts(JalmeBex_T_ProductKind item)
        {
            // All is used here only to walk the list. The lambda always returns true, so it visits
            // every kind. Non-matching kinds turn white, and the match is colored through the
            // argument object, which for a list entry is the same kind.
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

            // A null kind, or a kind named "Tất cả", leaves ProductPartOnKindItems as it was.
            if (item != null && item.Name != "Tất cả")
            {
                var tmpItems = await DataStoreProductPartOnKind.GetItemsAsync();
                // Links are filtered by kind only, not by shop, and the list is replaced rather
                // than merged.
                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(tmpItems.Where(s => s.IdProductKind == item.Id).ToList());
            }
        }

        /// <summary>
        /// Uploads the image stream to Azure Blob Storage and stores the blob URI on the selected
        /// link, both in the store and in the local list. It returns 0 on success and -6 if any
        /// step throws.
        /// </summary>
        async Task<long> UploadPartImage(System.IO.Stream stream)
        {
            try
            {
                // The connection string and container name both come from JalmeBexAppUserInfo, and
                // the container is created on first use.
                var storageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                var blobClient = storageAccount.CreateCloudBlobClient();
                var container = blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();
                var accessfilename = Guid.NewGuid().ToString();
                // Each upload gets a new random Guid name with a .png extension, whatever format
                // the photo is in, so earlier images are never overwritten.
                var blockBlob = container.GetBlockBlobReference(accessfilename + ".png");
                await blockBlob.UploadFromStreamAsync(stream);
                SelectedProductPartOnKind.ImageURI = blockBlob.Uri.AbsoluteUri;
                // The store update's result is not checked before the URI is mirrored locally.
                await DataStoreProductPartOnKind.UpdateItemAsync(SelectedProductPartOnKind);
                // This copies the URI to the list entry with the same Id so the visible row
                // updates. If no entry matches, tmp is null and the method returns -6, even though
                // the blob and the store update are already done.
                var tmp = ProductPartOnKindItems.Where(s => s.Id == SelectedProductPartOnKind.Id).FirstOrDefault();
                tmp.ImageURI = SelectedProductPartOnKind.ImageURI;
            }
            catch
            {
                return -6;
            }
            return 0;
        }
    }
}
