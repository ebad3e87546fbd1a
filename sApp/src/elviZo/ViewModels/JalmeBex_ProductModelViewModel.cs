/*
 * Keeps a list of product model records for the current store, and lets the user load it, filter
 * it by text, add, edit and delete records, and attach a photo uploaded to Azure blob storage.
 * CurItems holds the unfiltered result of the last load, and Items is the list shown to the user,
 * which SearchText rebuilds from CurItems. Item is the record open in the edit page and
 * SelectedItem is the chosen row: AddCommand and EditCommand set Item before pushing the edit
 * view, and SaveCommand then picks insert or update by Item.Id. When the view acts as a picker,
 * CallFrom decides which sibling view model receives the chosen record, and IsBusy stops the load,
 * save and photo commands from running twice at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using elviZo.Models;
using elviZo.Views;
using System.Threading.Tasks;
using System.IO;
using elviZo.Azures;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Plugin.Media.Abstractions;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_ProductModelViewModel))]
namespace elviZo.ViewModels
{
    /// <summary>
    /// View model for the product model list, its edit page and its picker popup; the assembly
    /// attribute above registers it with DependencyService, which builds it through the
    /// parameterless constructor.
    /// </summary>
    public class JalmeBex_ProductModelViewModel : ViewModelBase
    {
        bool _isFirstLoad;
        /// <summary>
        /// Creates every collection and record up front, so the load commands can call Items.Clear
        /// and the pickers can read SelectedItem without first checking for null.
        /// </summary>
        public JalmeBex_ProductModelViewModel()
        {
            Item = new JalmeBex_T_ProductModel();
            Product = new JalmeBex_T_Product();
            SelectedItem = new JalmeBex_T_ProductModel();
            Items = new ObservableCollection<JalmeBex_T_ProductModel>();
            CurItems = new ObservableCollection<JalmeBex_T_ProductModel>();
            
            // ChooseProductModelCommand and its picker branches write into these references, so a
            // choice reaches whichever instances DependencyService returned when this object was
            // built.
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
        }
        /// <summary>
        /// Same setup as the parameterless constructor, but CallFrom is stored first so the picker
        /// branches in ChooseProductModelCommand know where to send the chosen record.
        /// </summary>
        public JalmeBex_ProductModelViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_ProductModel();
            Product = new JalmeBex_T_Product();
            SelectedItem = new JalmeBex_T_ProductModel();
            Items = new ObservableCollection<JalmeBex_T_ProductModel>();
            CurItems = new ObservableCollection<JalmeBex_T_ProductModel>();

            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
        }
        /// <summary>
        /// This is resolved again on every access. When no store is registered, each access builds
        /// a new JalmeBex_ProductModelDataStore, so two calls may not share an instance.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ProductModel> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductModel>>() ?? new JalmeBex_ProductModelDataStore();
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }
        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }
        public JalmeBex_ProductStockViewModel VmJalmeBex_ProductStockViewModel { get; set; }
        /// <summary>
        /// Like every bindable property here, the notification is raised only when SetProperty
        /// reports that the value changed, so assigning the same value again stays silent.
        /// </summary>
        public bool IsFirstLoad
        {
            get
            {
                return _isFirstLoad;
            }
            set
            {
                if (SetProperty(ref _isFirstLoad, value, "IsFirstLoad"))
                {
                    RaisePropertyChanged("IsFirstLoad");
                }
            }
        }
        string _pageTitle;
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                if (SetProperty(ref _pageTitle, value, "PageTitle"))
                {
                    RaisePropertyChanged("PageTitle");
                }
            }
        }
        /// <summary>
        /// Starts as an empty string, which matches none of the literals tested in
        /// ChooseProductModelCommand, so a plain list view never writes into a sibling view model.
        /// </summary>
        string _callFrom = "";
        public string CallFrom
        {
            get
            {
                return _callFrom;
            }
            set
            {
                if (SetProperty(ref _callFrom, value, "CallFrom"))
                {
                    RaisePropertyChanged("CallFrom");
                }
            }
        }
        Guid _idproductkind;
        /// <summary>
        /// Read only by LoadDataOnKindCommand as an exact-match filter; until it is set it stays
        /// Guid.Empty, and only records whose kind is also Guid.Empty pass.
        /// </summary>
        public Guid IdProductKind
        {
            get
            {
                return _idproductkind;
            }
            set
            {
                if (SetProperty(ref _idproductkind, value, "IdProductKind"))
                {
                    RaisePropertyChanged("IdProductKind");
                }
            }
        }
        JalmeBex_T_Product _product;
        public JalmeBex_T_Product Product
        {
            get
            {
                return _product;
            }
            set
            {
                if (SetProperty(ref _product, value, "Product"))
                {
                    RaisePropertyChanged("Product");
                }
            }
        }

        double? _popupwidth;
        /// <summary>
        /// Nullable sizes in device-independent units, filled by both load commands at three
        /// quarters of the screen size.
        /// </summary>
        public double? PopupWidth
        {
            get
            {
                return _popupwidth;
            }
            set
            {
                if (SetProperty(ref _popupwidth, value, "PopupWidth"))
                {
                    RaisePropertyChanged("PopupWidth");
                }
            }
        }
        double? _popupheight;
        public double? PopupHeight
        {
            get
            {
                return _popupheight;
            }
            set
            {
                if (SetProperty(ref _popupheight, value, "PopupHeight"))
                {
                    RaisePropertyChanged("PopupHeight");
                }
            }
        }
        string _searchText;
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                if (SetProperty(ref _searchText, value, "SearchText"))
                {
                    RaisePropertyChanged("SearchText");
                    try
                    {
                        // Matches case-insensitively by upper-casing both sides, always starting
                        // from the full CurItems list, so clearing the text to "" brings back
                        // every row. For example, "ab" keeps "Cable" and "TAB". A null search text
                        // or a record with a null Name throws, and the empty catch then leaves
                        // Items as it was.
                        Items = new ObservableCollection<JalmeBex_T_ProductModel>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception ex)
                    { }
                }
            }
        }
        JalmeBex_T_ProductModel _item;
        public JalmeBex_T_ProductModel Item
        {
            get
            {
                return _item;
            }
            set
            {
                if (SetProperty(ref _item, value, "Item"))
                {
                    RaisePropertyChanged("Item");
                }
            }
        }
        JalmeBex_T_ProductModel _selectedItem;
        public JalmeBex_T_ProductModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (SetProperty(ref _selectedItem, value, "SelectedItem"))
                {
                    RaisePropertyChanged("SelectedItem");
                }
            }
        }
        /// <summary>
        /// Bound list that the user sees; the load, filter and save paths replace it or add to it,
        /// while CurItems keeps the unfiltered rows.
        /// </summary>
        ObservableCollection<JalmeBex_T_ProductModel> _items;
        public ObservableCollection<JalmeBex_T_ProductModel> Items
        {
            get
            {
                return _items;
            }
            set
            {
                if (SetProperty(ref _items, value, "Items"))
                {
                    RaisePropertyChanged("Items");
                }
            }
        }
        /// <summary>
        /// Snapshot of the last load that SearchText filters from; SaveCommand and DeleteCommand
        /// change it together with Items so that later filtering stays in step.
        /// </summary>
        ObservableCollection<JalmeBex_T_ProductModel> _curItems;
        public ObservableCollection<JalmeBex_T_ProductModel> CurItems
        {
            get
            {
                return _curItems;
            }
            set
            {
                if (SetProperty(ref _curItems, value, "CurItems"))
                {
                    RaisePropertyChanged("CurItems");
                }
            }
        }
        /// <summary>
        /// Builds a new Command on every get. It fetches all records, keeps those of the current
        /// store, resets their display state and publishes them sorted by Name into both Items and
        /// CurItems.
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
                        var mainDisplayInfo = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var ratiopopup = 0.75;
                        // Screen pixels divided by density give device-independent units, then
                        // scaled by 0.75: a 1920-pixel-tall screen at density 3 gives 1920 / 3 *
                        // 0.75 = 480.
                        PopupHeight = mainDisplayInfo.Height / density * ratiopopup;
                        PopupWidth = mainDisplayInfo.Width / density * ratiopopup;

                        // Emptied before the fetch so the old rows do not stay mixed in with the
                        // new ones while the store is read.
                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        // IsBusy is cleared as soon as the fetch returns, before the rows are
                        // copied, so another load can start while this one is still filling Items.
                        IsBusy = false;
                        foreach (JalmeBex_T_ProductModel o in items)
                        {
                            // Only records whose IdShop equals the current store's Id are kept;
                            // the rest are skipped.
                            if (o.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                            // A missing image becomes the bundled placeholder name so the image
                            // binding always has a source.
                            o.ImageURI = o.ImageURI == null ? "nopicture.png" : o.ImageURI;
                            // Every row starts unchecked, white and with its extra section hidden,
                            // whatever state the record object held before.
                            o.ChosenCaption = IconFont.CheckboxBlankOutline;
                            o.ChosenColor = "White";
                            o.IsDisplayExtra = false;
                            Items.Add(o);
                        }
                        // Replacing Items with a new sorted collection fires a single property
                        // change instead of one event per row. CurItems gets its own copy, so
                        // later filtering of Items never shrinks CurItems.
                        Items = new ObservableCollection<JalmeBex_T_ProductModel>(Items.OrderBy(s => s.Name).ToList());
                        CurItems = new ObservableCollection<JalmeBex_T_ProductModel>(Items);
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
        /// Same as LoadDataCommand, but it also keeps only rows whose IdProductKind equals this
        /// view model's IdProductKind, and it leaves ImageURI exactly as loaded.
        /// </summary>
        public ICommand LoadDataOnKindCommand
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
                        var mainDisplayInfo = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var ratiopopup = 0.75;
                        PopupHeight = mainDisplayInfo.Height / density * ratiopopup;
                        PopupWidth = mainDisplayInfo.Width / density * ratiopopup;

                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        IsBusy = false;
                        foreach (JalmeBex_T_ProductModel o in items)
                        {
                            if (o.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                            if (o.IdProductKind != IdProductKind) continue;
                            o.ChosenCaption = IconFont.CheckboxBlankOutline;
                            o.ChosenColor = "White";
                            o.IsDisplayExtra = false;
                            Items.Add(o);
                        }
                        Items = new ObservableCollection<JalmeBex_T_ProductModel>(Items.OrderBy(s => s.Name).ToList());
                        CurItems = new ObservableCollection<JalmeBex_T_ProductModel>(Items);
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
        public ICommand ChooseProductModelCommand => new Command(async (e) =>
        {
            // The command parameter is the tapped row; a parameter that is not a product model
            // makes SelectedItem null.
            SelectedItem = e as JalmeBex_T_ProductModel;
            // The literal in CallFrom picks which sibling view model receives the choice. In each
            // matched branch the popup stack is closed afterwards; any other value only updates
            // SelectedItem and leaves the popup open.
            if (CallFrom == "Sản phẩm")
            {
                // The Product page gets the whole record plus its Id, Name and ImageURI copied
                // onto the product being edited.
                VmJalmeBex_ProductViewModel.ProductModel = SelectedItem;
                VmJalmeBex_ProductViewModel.Item.IdProductModel = SelectedItem.Id;
                VmJalmeBex_ProductViewModel.Item.ProductModelName = SelectedItem.Name;
                VmJalmeBex_ProductViewModel.Item.ImageURI = SelectedItem.ImageURI;
                await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
            }
            else if (CallFrom == "Gán nhãn mới")
            {
                VmJalmeBex_TagAsignViewModel.SelectedItem.IdProductModel = SelectedItem.Id;
                VmJalmeBex_TagAsignViewModel.SelectedItem.ProductModelName = SelectedItem.Name;
                await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
            }
            else if (CallFrom == "Chỉnh sửa nhãn")
            {
                VmJalmeBex_ProductStockViewModel.SelectedItem.IdProductModel = SelectedItem.Id;
                VmJalmeBex_ProductStockViewModel.SelectedItem.ProductModelName = SelectedItem.Name;
                await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
            }
        });
        [Obsolete]
        public ICommand ChooseProductKindCommand => new Command(async (e) =>
        {
            try
            {
                // Opens the product kind chooser as a popup that scales in from the right and out
                // to the left; the literal passed in tells that view where its choice came from.
                JalmeBex_ProductKindChooseView ppage = new JalmeBex_ProductKindChooseView("Dòng sản phẩm");
                Rg.Plugins.Popup.Animations.ScaleAnimation sa = new Rg.Plugins.Popup.Animations.ScaleAnimation();
                sa.PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right;
                sa.PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left;
                ppage.Animation = sa;
                await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(ppage, true);
            }
            catch (Exception ex)
            {
            }
        });
        /// <summary>
        /// Starts a blank record whose Id is Guid.Empty, which is what sends SaveCommand down the
        /// insert path.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        PageTitle = "Thêm chất liệu";
                        Item = new JalmeBex_T_ProductModel();
                        await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductModelEditView());
                    }
                    catch (Exception ex)
                    { }
                });
            }
        }
        public ICommand EditCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        PageTitle = "Chỉnh sửa chất liệu";
                        // Item and SelectedItem become the same object, so edits made in the form
                        // change the list row at once, even before Save succeeds.
                        Item = SelectedItem;
                        await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductModelEditView());
                    }
                    catch (Exception ex)
                    { }
                });
            }
        }
        /// <summary>
        /// Saves Item and then pops the edit page. A Guid.Empty Id means insert, and any other Id
        /// means update; every failure is swallowed by the empty catch, and IsBusy is always
        /// cleared in finally.
        /// </summary>
        public ICommand SaveCommand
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
                        if (Item.Id == Guid.Empty)
                        {
                            // New records are stamped with the current store's shop, branch and
                            // organisation ids before they are sent, which is what the shop filter
                            // in the load commands later matches on.
                            Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                            var result = await DataStore.AddItemAsync(Item);
                            // The insert counts as a success only when the store returns a record
                            // with a non-empty Id; otherwise the page stays open.
                            if (result.Id != Guid.Empty)
                            {
                                await App.Current.MainPage.Navigation.PopAsync();
                                // The returned record is appended to the end of both lists without
                                // re-sorting, so it shows last until the next load.
                                Items.Add(result);
                                CurItems.Add(result);
                            }
                        }
                        else
                        {
                            if (await DataStore.UpdateItemAsync(Item))
                            {
                                await App.Current.MainPage.Navigation.PopAsync();
                                // Rebinds SelectedItem and Item to the row in Items with the same
                                // Id and resets its display state; if no row matches, the next
                                // line throws and the catch ends the command with the page already
                                // popped.
                                SelectedItem = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                Item = SelectedItem;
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
            }
        }
        public ICommand DeleteCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // The row leaves Items and CurItems only when the store delete
                        // succeeds.
                        if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                        {
                            // Remove works by reference, so only the exact SelectedItem object is
                            // taken out of each list.
                            CurItems.Remove(SelectedItem);
                            Items.Remove(SelectedItem);
                        }
                    }
                    catch (Exception ex)
                    { }
                });
            }
        }
        /// <summary>
        /// Holds the last captured or picked photo between the capture step and the upload inside
        /// TakeAndUploadModelPictureCommand.
        /// </summary>
        MediaFile _mediaFile;
        /// <summary>
        /// Lets the user take or pick a photo for the tapped row, uploads it, and shows an alert
        /// when UploadModelImage returns a non-zero code. Every early return still passes through
        /// finally, which clears IsBusy.
        /// </summary>
        public ICommand TakeAndUploadModelPictureCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy) return;
                        IsBusy = true;

                        SelectedItem = e as JalmeBex_T_ProductModel;
                        // The media plugin has to be initialised before its availability flags or
                        // its capture methods are used.
                        await Plugin.Media.CrossMedia.Current.Initialize();

                        // This camera check runs before the choice is offered, so on a device with
                        // no camera even picking from the gallery is refused.
                        if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await App.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                            return;
                        }
                        string action = await App.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                        // A null result and the cancel literal both leave the command without
                        // touching _mediaFile or the record.
                        if (action == null) return;
                        else if (action.Equals("Chụp ảnh mới"))
                        {
                            _mediaFile = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                            {
                                PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600,
                                Directory = "Pictures",
                                Name = "myImage.jpg"
                            });
                        }
                        else if (action.Equals("Chọn từ thiết bị"))
                        {
                            _mediaFile = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                            {
                                PhotoSize = Plugin.Media.Abstractions.PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600
                            });
                        }
                        else if (action.Equals("Đóng"))
                        {
                            return;
                        }
                        // A cancelled capture or pick returns null, and no upload is tried.
                        if (_mediaFile == null)
                            return;

                        // UploadModelImage returns 0 on success and -6 on any exception, so any
                        // non-zero value brings up the save-failed alert.
                        if (await UploadModelImage(_mediaFile.GetStream()) != 0)
                            await App.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không lưu được ảnh", "Đóng");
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
        [Obsolete]
        public ICommand ClosePopupCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception ex)
                    { }
                });
            }
        }
        public ICommand CloseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        // The pop is started without being awaited, so the command returns at once
                        // and the try block only catches errors thrown before the pop begins.
                        App.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    { }
                });
            }
        }
        /// <summary>
        /// Uploads the stream as a new blob, stores the blob's URL on SelectedItem, saves it
        /// through the data store and mirrors the URL onto the matching row in Items. It returns 0
        /// when all of this finishes and -6 when any step throws.
        /// </summary>
        private async Task<long> UploadModelImage(Stream stream)
        {
            try
            {
                CloudBlobClient cloudBlobClient = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey).CreateCloudBlobClient();
                var container = cloudBlobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                // Creates the container on first use, so a fresh storage account works without any
                // setup beforehand.
                await container.CreateIfNotExistsAsync();
                string fileId = Guid.NewGuid().ToString();
                // A new GUID per upload gives each photo its own blob name and never overwrites an
                // earlier one; the .png extension is fixed whatever the stream holds.
                CloudBlockBlob blockBlob = container.GetBlockBlobReference(fileId + ".png");
                await blockBlob.UploadFromStreamAsync(stream);
                SelectedItem.ImageURI = blockBlob.Uri.AbsoluteUri;
                // The boolean result of the update is not checked, so the method still returns 0
                // when the store refuses the change.
                await DataStore.UpdateItemAsync(SelectedItem);
                // If no row in Items has this Id, the dereference throws and the method returns
                // -6, even though the blob was already uploaded and the store update already sent.
                Items.Where(s => s.Id == SelectedItem.Id).FirstOrDefault().ImageURI = SelectedItem.ImageURI;
            }
            catch (Exception ex)
            {
                return -6;
            }

            return 0;
        }

    }
}
