/*
 * Backs a product list screen: it loads products from a data store, keeps a sorted master copy for
 * text search, and merges the products the user ticked into the cart or order-detail lists of the
 * shared return-order view model before returning to the previous page. LoadDataCommand fills
 * Items and CurItems, and SearchText then filters CurItems back into Items. ChooseProductCommand
 * reads the ticked rows and writes totals into the shared view model. The image commands let the
 * user take or pick a photo and upload it to Azure blob storage, storing the resulting address on
 * Item. The IsBusy flag stops loading, choosing and uploading from running twice at once.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Plugin.Media;
using Plugin.Media.Abstractions;
using elviZo.Azures;
using elviZo.Models;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.sStore_ProductViewModel))]

namespace elviZo.ViewModels
{
    /// <summary>
    /// Holds both the list state and the editing state (Item) for products, so the list page and
    /// the edit page can share one instance.
    /// </summary>
    public class sStore_ProductViewModel : ViewModelBase
    {
        #region Contructors

        public sStore_ProductViewModel()
        {
            Item = new sStore_T_Product();
            SelectedItem = new sStore_T_Product();
            Items = new System.Collections.ObjectModel.ObservableCollection<sStore_T_Product>();
            ItemProducts = new System.Collections.ObjectModel.ObservableCollection<sStore_T_Product>();
            CurItems = new System.Collections.ObjectModel.ObservableCollection<sStore_T_Product>();
            VmsStore_ReturnViewModel = DependencyService.Get<sStore_ReturnOrderViewModel>();
            VmsStore_TransTabbedPageViewModel = DependencyService.Get<sStore_TransTabbedPageViewModel>();
        }

        /// <summary>
        /// Same setup as the parameterless constructor, but also records which screen opened the
        /// list; ChooseProductCommand compares CallFrom against two exact captions to decide where
        /// the chosen products go.
        /// </summary>
        public sStore_ProductViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new sStore_T_Product();
            SelectedItem = new sStore_T_Product();
            Items = new System.Collections.ObjectModel.ObservableCollection<sStore_T_Product>();
            ItemProducts = new System.Collections.ObjectModel.ObservableCollection<sStore_T_Product>();
            CurItems = new System.Collections.ObjectModel.ObservableCollection<sStore_T_Product>();
            VmsStore_ReturnViewModel = DependencyService.Get<sStore_ReturnOrderViewModel>();
            VmsStore_TransTabbedPageViewModel = DependencyService.Get<sStore_TransTabbedPageViewModel>();
        }

        #endregion Contructors

        #region Properties

        /// <summary>
        /// Resolved again on every access; when no data store is registered, a new
        /// sStore_ProductDataStore is created each time.
        /// </summary>
        public sStore_IDataStore<sStore_T_Product> DataStore => DependencyService.Get<sStore_IDataStore<sStore_T_Product>>() ?? new sStore_ProductDataStore();

        public sStore_TransTabbedPageViewModel VmsStore_TransTabbedPageViewModel { get; set; }

        public sStore_ReturnOrderViewModel VmsStore_ReturnViewModel { get; set; }

        private bool _isFirstLoad;

        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                    RaisePropertyChanged("IsFirstLoad");
            }
        }

        private string _pageTitle;

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged("PageTitle");
            }
        }

        /// <summary>
        /// Starts empty, so ChooseProductCommand matches neither caption and does nothing until a
        /// caller sets it.
        /// </summary>
        private string _callFrom = "";

        public string CallFrom
        {
            get => _callFrom;
            set
            {
                if (SetProperty(ref _callFrom, value))
                    RaisePropertyChanged("CallFrom");
            }
        }

        /// <summary>
        /// Holds the formatted count of rows currently in Items, and is refreshed after each load
        /// and each search.
        /// </summary>
        private string _totalQuantity;

        public string TotalQuantity
        {
            get => _totalQuantity;
            set
            {
                if (SetProperty(ref _totalQuantity, value))
                    RaisePropertyChanged("TotalQuantity");
            }
        }

        private string _searchText;

        public string SearchText
        {
            get => _searchText;
            set
            {
                // Filtering only runs when the text really changes.
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged("SearchText");

                    try
                    {
                        // Matching ignores case by upper-casing both sides, and always starts from
                        // CurItems rather than the current Items, so narrowing and then widening
                        // the search brings rows back. For example, "co" matches "Coca" and
                        // "Cacao". If any step throws, for instance on a null Name or null search
                        // text, the empty catch leaves Items and the count as they were.
                        Items = new System.Collections.ObjectModel.ObservableCollection<sStore_T_Product>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                        TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                    }
                    catch (Exception) { }
                }
            }
        }

        private sStore_T_Product _item;

        public sStore_T_Product Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged("Item");
            }
        }
        private sStore_T_Product _selectedItem;

        public sStore_T_Product SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Formatted sum of the Quantity of every loaded product, which is the number of units
        /// already in the cart.
        /// </summary>
        private string _addCartQuantity;

        public string AddCartQuantity
        {
            get => _addCartQuantity;
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                    RaisePropertyChanged("AddCartQuantity");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<sStore_T_Product> _items;

        public System.Collections.ObjectModel.ObservableCollection<sStore_T_Product> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged("Items");
            }
        }

        /// <summary>
        /// Unfiltered, name-sorted copy of the last load; SearchText reads from it and never
        /// changes it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<sStore_T_Product> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged("CurItems");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<sStore_T_Product> _curItems;

        private System.Collections.ObjectModel.ObservableCollection<sStore_T_Product> _itemProducts;

        public System.Collections.ObjectModel.ObservableCollection<sStore_T_Product> ItemProducts
        {
            get => _itemProducts;
            set
            {
                if (SetProperty(ref _itemProducts, value))
                    RaisePropertyChanged("ItemProducts");
            }
        }

        #endregion Properties

        #region Functions

        public ICommand AddProduct2CartCommand => new Command(async e =>
        {
        });

        /// <summary>
        /// Only changes the display text QuantityEx, formatted with two decimals, and only when
        /// Quantity is at least 2, so the shown value never drops below 1. A null parameter or one
        /// of another type makes the cast yield null and throws.
        /// </summary>
        public ICommand DecreaseCommand => new Command(e =>
        {
            sStore_T_Product _myData = e as sStore_T_Product;
            if (_myData.Quantity >= 2) _myData.QuantityEx = UString.ConvertToVNNumber((_myData.Quantity - 1).ToString(), 2);
        });

        /// <summary>
        /// Shows Quantity + 1 in QuantityEx with no upper limit.
        /// </summary>
        public ICommand IncreaseCommand => new Command(e =>
        {
            sStore_T_Product _myData = e as sStore_T_Product;
            _myData.QuantityEx = UString.ConvertToVNNumber((_myData.Quantity + 1).ToString(), 2);
        });

        public ICommand LoadDataCommand => new Command(async e =>
        {
            // Drops repeated taps while a load is running.
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                Items.Clear();
                var _items = await DataStore.GetItemsAsync();
                // The busy flag is cleared as soon as the fetch returns, before the rows are
                // prepared.
                IsBusy = false;
                foreach (var item in _items)
                {
                    // Products without an image get a fixed placeholder image address.
                    if (string.IsNullOrEmpty(item.ImageURI)) item.ImageURI = "https://vignette.wikia.nocookie.net/tu-chan-lieu-thien-quan/images/1/12/No-image-news.png/revision/latest?cb=20191022055835&path-prefix=vi";
                    item.PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString(), 0);
                    item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString(), 0);
                    // Quantity is reset so that only the quantity already in the cart survives a
                    // reload; the check below copies it back from the first matching cart product.
                    item.Quantity = 0;

                    // These two lines format the nullable prices the same way as above, so a
                    // product with a null PriceOutOld or PriceOut is still loaded.
                    item.PriceOutOldEx = UString.ConvertToVNNumber(item.PriceOutOld.ToString(), 0);
                    item.PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString(), 0);

                    // Every row starts unticked: blank checkbox icon, white colour and
                    // IsDisplayExtra false. ChooseProductCommand later reads IsDisplayExtra to
                    // tell which rows were ticked.
                    item.ChosenCaption = IconFont.CheckboxBlankOutline;
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;

                    if (VmsStore_ReturnViewModel.CartProducts.Where(x => x.Id == item.Id).Any())
                        item.Quantity = VmsStore_ReturnViewModel.CartProducts.Where(x => x.Id == item.Id).FirstOrDefault().Quantity;

                    Items.Add(item);
                }
                // Rows are rebuilt in name order into a new collection, and CurItems gets its own
                // copy, so later filtering of Items never shrinks the master list.
                Items = new System.Collections.ObjectModel.ObservableCollection<sStore_T_Product>(Items.OrderBy(s => s.Name).ToList());
                CurItems = new System.Collections.ObjectModel.ObservableCollection<sStore_T_Product>(Items);
                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);

                AddCartQuantity = UString.ConvertToVNNumber(Items.Sum(x => x.Quantity).ToString(), 0);
            }
            catch (Exception) { IsBusy = false; }
            finally { IsBusy = false; }
        });
        /// <summary>
        /// Commits the ticked rows to the shared view model and pops the page; the two branches
        /// differ only in the target list and in which quantity total they update.
        /// </summary>
        public ICommand ChooseProductCommand => new Command(async e =>
        {
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                // Editing an existing order: ticked products are merged into DetailItems, the
                // order detail lines.
                if (CallFrom == "Chỉnh sửa đơn bán hàng")
                {
                    // IsDisplayExtra is nullable and read with .Value, so a null value throws and
                    // the catch ends the whole command without popping the page. ToList takes a
                    // snapshot before the shared lists are changed.
                    foreach (var item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                    {
                        // A product not yet listed is added as a new, unticked line that copies
                        // the price, quantity and codes of the row.
                        if (!VmsStore_ReturnViewModel.DetailItems.Where(s => s.Id == item.Id).Any())
                        {
                            VmsStore_ReturnViewModel.DetailItems.Add(new sStore_T_ReturnOrderDetailEx()
                            {
                                IdProduct = item.Id,
                                PriceOut = item.PriceOut,
                                Quantity = item.Quantity,
                                QuantityEx = item.QuantityEx,
                                Code = item.Code,
                                Name = item.Name,
                                IsDisplayExtra = false,
                                ChosenCaption = IconFont.CheckboxBlankOutline,
                                ChosenColor = "White"
                            });
                        }
                        else
                        {
                            // The predicate updates the first matching line and returns true, so
                            // FirstOrDefault stops there and is used only for that side effect.
                            // Quantities add up: an existing line with 2 plus a chosen row with 3
                            // becomes 5, shown with two decimals.
                            VmsStore_ReturnViewModel.DetailItems.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                            {
                                c.IsDisplayExtra = false;
                                c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                                c.Quantity = item.Quantity + c.Quantity;
                                c.QuantityEx = UString.ConvertToVNNumber(c.Quantity.ToString(), 2);
                                return true;
                            });
                        }
                    }
                    // Totals are recomputed over the whole list rather than only the new rows. For
                    // example, lines of 10000 × 5 and 5000 × 2 give 60000.
                    VmsStore_ReturnViewModel.TotalAmount = UString.ConvertToVNNumber(VmsStore_ReturnViewModel.DetailItems.Sum(x => x.PriceOut * x.Quantity).ToString(), 2);
                    VmsStore_ReturnViewModel.EditCartQuantity = UString.ConvertToVNNumber(VmsStore_ReturnViewModel.DetailItems.Sum(x => x.Quantity).ToString(), 2);
                    // IsEditLoaded tells the shared view model that its lists changed, before this
                    // page is popped.
                    VmsStore_ReturnViewModel.IsEditLoaded = true;
                    await Application.Current.MainPage.Navigation.PopAsync();
                    return;
                }
                // Placing a new order: the same merge, but into CartProducts, with full product
                // fields and formatted prices so the cart can show them directly.
                if (CallFrom == "Đặt đơn bán hàng")
                {
                    foreach (var item in Items.Where(s => s.IsDisplayExtra.Value).ToList())
                    {
                        if (!VmsStore_ReturnViewModel.CartProducts.Where(s => s.Id == item.Id).Any())
                        {
                            VmsStore_ReturnViewModel.CartProducts.Add(new sStore_T_Product()
                            {
                                Id = item.Id,
                                PriceIn = item.PriceIn,
                                PriceInEx = UString.ConvertToVNNumber(item.PriceIn.ToString(), 0),
                                PriceOut = item.PriceOut,
                                PriceOutEx = UString.ConvertToVNNumber(item.PriceOut.ToString(), 0),
                                Quantity = item.Quantity,
                                QuantityEx = item.QuantityEx,
                                Code = item.Code,
                                Name = item.Name,
                                ImageURI = item.ImageURI,
                                MixTime = item.MixTime,
                                IsDisplayExtra = false,
                                ChosenCaption = IconFont.CheckboxBlankOutline,
                                ChosenColor = "White"
                            });
                        }
                        else
                        {
                            VmsStore_ReturnViewModel.CartProducts.Where(s => s.Id == item.Id).FirstOrDefault(c =>
                            {
                                c.IsDisplayExtra = false;
                                c.ChosenCaption = IconFont.CheckboxBlankOutline;
                                c.ChosenColor = "White";
                                c.Quantity = item.Quantity + c.Quantity;
                                c.QuantityEx = UString.ConvertToVNNumber(c.Quantity.ToString(), 2);
                                return true;
                            });
                        }
                    }
                    // Recomputes the cart value and the item count over the whole cart; the count
                    // goes to AddCartQuantity instead of EditCartQuantity.
                    VmsStore_ReturnViewModel.TotalAmount = UString.ConvertToVNNumber(VmsStore_ReturnViewModel.CartProducts.Sum(x => x.PriceOut * x.Quantity).ToString(), 2);
                    VmsStore_ReturnViewModel.AddCartQuantity = UString.ConvertToVNNumber(VmsStore_ReturnViewModel.CartProducts.Sum(x => x.Quantity).ToString(), 2);
                    VmsStore_ReturnViewModel.IsEditLoaded = true;
                    await Application.Current.MainPage.Navigation.PopAsync();
                    return;
                }
            }
            catch (Exception) { IsBusy = false; }
            finally { IsBusy = false; }
        });

        #region Image

        public string URL { get; set; }

        /// <summary>
        /// Returns 0 on success and also when another operation is busy (without uploading), and -6
        /// when anything in the upload throws. Success is shown only by Item.ImageURI being set.
        /// </summary>
        private async Task<long> UploadImage(Stream stream)
        {
            try
            {
                if (IsBusy) return 0;
                IsBusy = true;

                // The connection string comes from the stored app user settings; a bad value makes
                // Parse throw, which yields -6.
                CloudStorageAccount cloudStorageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                CloudBlobClient cloudBlobClient = cloudStorageAccount.CreateCloudBlobClient();
                CloudBlobContainer container = cloudBlobClient.GetContainerReference("<container-name>");
                // Creates the container on first use, so a fresh storage account works without
                // setup.
                await container.CreateIfNotExistsAsync();
                // A new GUID per upload keeps blob names unique, so an upload never overwrites an
                // earlier image. Every blob gets a .png name whatever the source format.
                string _blobName = Guid.NewGuid().ToString();

                CloudBlockBlob blockBlob = container.GetBlockBlobReference(_blobName + ".png");
                await blockBlob.UploadFromStreamAsync(stream);

                // The absolute blob address becomes the product's image address, which the edit
                // page can then save with the product.
                Item.ImageURI = blockBlob.Uri.AbsoluteUri;
            }
            catch
            {
                IsBusy = false;
                return -6;
            }
            finally { IsBusy = false; }
            return 0;
        }

        /// <summary>
        /// Kept between runs of the command; it holds the photo last taken or picked.
        /// </summary>
        private MediaFile _mediaFile;

        public ICommand TakeAndUploadPictureCommand => new Command(async e =>
        {
            await CrossMedia.Current.Initialize();
            // The device check runs before the choice is shown, so without a usable camera neither
            // option is offered, not even picking from the gallery.
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await App.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                return;
            }

            var actionSheet = await App.Current.MainPage.DisplayActionSheet("Chọn ảnh đại diện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");

            // A dismissed action sheet returns null; the "Đóng" button returns its caption and is
            // handled below.
            if (actionSheet == null) return;

            // Taken photos are saved under the Pictures directory with a fixed file name.
            if (actionSheet.Equals("Chụp ảnh mới")) _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Directory = "Pictures", Name = "myImage.jpg" });
            else if (actionSheet.Equals("Chọn từ thiết bị")) _mediaFile = await CrossMedia.Current.PickPhotoAsync();
            else if (actionSheet.Equals("Đóng")) return;

            // Null when the user cancels the camera or the picker, which shows the error alert.
            if (_mediaFile == null)
            {
                await App.Current.MainPage.DisplayAlert("Thông báo lỗi", "Có lỗi ", "đóng");
                return;
            }
            // The upload's result code is discarded, so a failed upload shows no message.
            _ = await UploadImage(_mediaFile.GetStream());
        });

        #endregion Image

        public ICommand AddCommand => new Command(async e =>
        {
            try
            {
                // A fresh Item is set before the editor opens, so adding starts from empty fields;
                // UpdateCommand below keeps the current Item.
                Item = new sStore_T_Product();
                await Application.Current.MainPage.Navigation.PushAsync(new sStore_ProductEditView());
            }
            catch (Exception)
            {
            }
        });

        public ICommand UpdateCommand => new Command(async e =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sStore_ProductEditView());
            }
            catch (Exception)
            {
            }
        });

        public ICommand CloseCommand => new Command(e =>
        {
            try
            {
                // The pop task is not awaited, so the command returns at once.
                _ = Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        });

        #endregion Functions
    }
}
