/*
 * Drives the screen for receiving product faults. A tag is found by camera QR scan, by a typed
 * tag, or by the handheld RFID reader, and each source fills the form from several data stores.
 * Matching part rows become ProductPartOnKindItems, and the layout heights are recomputed from
 * their counts. A fault photo is uploaded to Azure blob storage and its URI is put on
 * SelectedItem, which the save paths send to DataStore with the current store's ids. RFID reads
 * are routed by the current PageTitle into one of four tag lists, with a static dictionary that
 * skips tags already listed.
 */
using elviZo.Azures;
using elviZo.Models;
using Com.Zebra.Rfid.Api3;
using ZXing.Net.Mobile.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using elviZo.Views;
using System.Runtime.CompilerServices;

namespace elviZo.ViewModels
{
    /// <summary>
    /// Every bindable property follows one pattern: the backing field changes through SetProperty,
    /// and RaisePropertyChanged runs only when SetProperty returns true. The RFID callbacks
    /// overridden at the end come from the base class and are driven by the reader model.
    /// </summary>
    public class JalmeBex_ProductFixViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor. The save paths and ChooseErrorCollectActionCommand use
        /// it for their short and long toasts.
        /// </summary>
        readonly IToastService _toastService;
        private JalmeBex_T_ErrorCollect _selectedItem;
        private ObservableCollection<JalmeBex_T_ErrorCollect> _items;
        private ObservableCollection<JalmeBex_T_Tag> _curItems;

        private ObservableCollection<JalmeBex_T_ProductPartOnKind> _productpartonkinditems;
        private double? _popupwidth;
        private double? _popupheight;
        private ObservableCollection<JalmeBex_T_ProductMaterialOnKind> _productmaterialonkinditems;
        private JalmeBex_T_ProductPartOnKind _selectedproductpartonkind;
        private JalmeBex_T_Product _selectedproduct;
        private ObservableCollection<JalmeBex_T_ProductPartOnTag> _productpartontagitems;
        private MediaFile _mediaFile;
        private double? _edititempopupwidth;
        private double? _edititempopupheight;
        private bool _isloadforasign;
        /// <summary>
        /// None of the branches in UpdateList match this starting title, so RFID reads have no
        /// effect until a command or the page sets PageTitle to one of those titles.
        /// </summary>
        private string _pageTitle = "Tiếp nhận";
        private ObservableCollection<JalmeBex_T_Tag> _taglenditems;
        private bool _isloadforedit;
        private JalmeBex_T_ProductMaterialOnKind _selectedproductmaterialonkind;
        private double? _productpartrowheight = 0;
        private double? _productmateialrowheight = 0;
        private bool _isloadforerrorcollect;
        /// <summary>
        /// Per-row height for part rows, used only by ScanQR4ErrorCollectCommand. The other
        /// commands multiply by the same 139 written as a literal.
        /// </summary>
        private double? itemproductpartrowheight = 139;
        private ObservableCollection<JalmeBex_T_ProductMaterialOnTag> _productmaterialontagitems;
        private JalmeBex_T_ProductKind _selectedproductkind;
        private double? _productrowheight;
        private ObservableCollection<JalmeBex_T_Tag> _inputitems;
        private ObservableCollection<JalmeBex_T_Tag> _storemoveitems;
        private ObservableCollection<JalmeBex_T_Tag> _lenditems;
        private ObservableCollection<JalmeBex_T_Tag> _tagasignitems;
        private JalmeBex_T_ErrorCollect _selectederrorcollect;
        private JalmeBex_T_Tag _selectedTagItem;

        /// <summary>
        /// All collections start empty and not null, so later Clear and Add calls and Count-based
        /// height sums work before any load. SelectedItem and SelectedTagItem also start as empty
        /// objects so the save paths can assign fields without a null check.
        /// </summary>
        public JalmeBex_ProductFixViewModel()
        {
            SelectedItem = new JalmeBex_T_ErrorCollect();
            SelectedTagItem = new JalmeBex_T_Tag();
            Items = new ObservableCollection<JalmeBex_T_ErrorCollect>();
            TagAsignItems = new ObservableCollection<JalmeBex_T_Tag>();
            TagLendItems = new ObservableCollection<JalmeBex_T_Tag>();
            CurItems = new ObservableCollection<JalmeBex_T_Tag>();
            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
            ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
            ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>();
            ProductMaterialOnTagItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnTag>();
            InputItems = new ObservableCollection<JalmeBex_T_Tag>();
            StoreMoveItems = new ObservableCollection<JalmeBex_T_Tag>();
            LendItems = new ObservableCollection<JalmeBex_T_Tag>();
            _toastService = DependencyService.Get<IToastService>();
        }

        // dùng cho kết nối với đám mây Azure
        public JalmeBex_IDataStore<JalmeBex_T_ErrorCollect> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorCollect>>() ?? new JalmeBex_ErrorCollectDataStore();
        /// <summary>
        /// Each store property resolves through DependencyService on every access and falls back to
        /// a new concrete store when nothing is registered. In the fallback case, two accesses
        /// return two separate instances.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStoreTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductKind> DataStoreProductKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductKind>>() ?? new JalmeBex_ProductKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind> DataStoreProductPartOnKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind>>() ?? new JalmeBex_ProductPartOnKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag> DataStoreProductPartOnTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag>>() ?? new JalmeBex_ProductPartOnTagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag> DataStoreProductMaterialOnTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag>>() ?? new JalmeBex_ProductMaterialOnTagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList> DataStoreReceiveOrderList => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList>>() ?? new JalmeBex_ReceiveOrderListDataStore();

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                // The same SetProperty and RaisePropertyChanged pair guards every setter below, so
                // assigning an equal value raises nothing through this branch.
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }

        public double? PopupWidth
        {
            get => _popupwidth;
            set
            {
                if (SetProperty(ref _popupwidth, value))
                {
                    RaisePropertyChanged(nameof(PopupWidth));
                }
            }
        }

        public double? PopupHeight
        {
            get => _popupheight;
            set
            {
                if (SetProperty(ref _popupheight, value))
                {
                    RaisePropertyChanged(nameof(PopupHeight));
                }
            }
        }

        public double? EditItemPopupWidth
        {
            get => _edititempopupwidth;
            set
            {
                if (SetProperty(ref _edititempopupwidth, value))
                {
                    RaisePropertyChanged(nameof(EditItemPopupWidth));
                }
            }
        }

        public double? EditItemPopupHeight
        {
            get => _edititempopupheight;
            set
            {
                if (SetProperty(ref _edititempopupheight, value))
                {
                    RaisePropertyChanged(nameof(EditItemPopupHeight));
                }
            }
        }

        /// <summary>
        /// Starts at 139. Changing it affects only the height computed after a camera scan.
        /// </summary>
        public double? ItemProductPartRowHeight
        {
            get => itemproductpartrowheight;
            set
            {
                if (SetProperty(ref itemproductpartrowheight, value))
                {
                    RaisePropertyChanged(nameof(ItemProductPartRowHeight));
                }
            }
        }
        public double? ProductRowHeight
        {
            get => _productrowheight;
            set
            {
                if (SetProperty(ref _productrowheight, value))
                {
                    RaisePropertyChanged(nameof(ProductRowHeight));
                }
            }
        }
        /// <summary>
        /// Total height of the part list, set to item count times 139 plus 9. Three parts give 3 *
        /// 139 + 9 = 426, and an empty list gives 9.
        /// </summary>
        public double? ProductPartRowHeight
        {
            get => _productpartrowheight;
            set
            {
                if (SetProperty(ref _productpartrowheight, value))
                {
                    RaisePropertyChanged(nameof(ProductPartRowHeight));
                }
            }
        }

        public double? ProductMaterialRowHeight
        {
            get => _productmateialrowheight;
            set
            {
                if (SetProperty(ref _productmateialrowheight, value))
                {
                    RaisePropertyChanged(nameof(ProductMaterialRowHeight));
                }
            }
        }


        /// <summary>
        /// The fault record being filled in. The save paths stamp it with store and tag data before
        /// sending it, and replace it with a fresh object after a save that returns a non-empty Id.
        /// </summary>
        public JalmeBex_T_ErrorCollect SelectedItem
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

        /// <summary>
        /// Holds the tag found by a scan or search. Its Tag string is both the input read by
        /// SearchQR4CollectErrorCommand and the value copied into SelectedItem.Tag on save.
        /// </summary>
        public JalmeBex_T_Tag SelectedTagItem
        {
            get => _selectedTagItem;
            set
            {
                if (SetProperty(ref _selectedTagItem, value))
                {
                    RaisePropertyChanged(nameof(SelectedTagItem));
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

        public JalmeBex_T_Product SelectedProduct
        {
            get => _selectedproduct;
            set
            {
                if (SetProperty(ref _selectedproduct, value))
                {
                    RaisePropertyChanged(nameof(SelectedProduct));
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

        public JalmeBex_T_ProductMaterialOnKind SelectedProductMaterialOnKind
        {
            get => _selectedproductmaterialonkind;
            set
            {
                if (SetProperty(ref _selectedproductmaterialonkind, value))
                {
                    RaisePropertyChanged(nameof(SelectedProductMaterialOnKind));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Tag> TagAsignItems
        {
            get { return _tagasignitems; }
            set
            {
                if (SetProperty(ref _tagasignitems, value))
                {
                    RaisePropertyChanged(nameof(TagAsignItems));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Tag> TagLendItems
        {
            get { return _taglenditems; }
            set
            {
                if (SetProperty(ref _taglenditems, value))
                {
                    RaisePropertyChanged(nameof(TagLendItems));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_ErrorCollect> Items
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

        public ObservableCollection<JalmeBex_T_Tag> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value))
                {
                    RaisePropertyChanged(nameof(CurItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_Tag> InputItems
        {
            get => _inputitems;
            set
            {
                if (SetProperty(ref _inputitems, value))
                {
                    RaisePropertyChanged(nameof(InputItems));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Tag> StoreMoveItems
        {
            get => _storemoveitems;
            set
            {
                if (SetProperty(ref _storemoveitems, value))
                {
                    RaisePropertyChanged(nameof(StoreMoveItems));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Tag> LendItems
        {
            get => _lenditems;
            set
            {
                if (SetProperty(ref _lenditems, value))
                {
                    RaisePropertyChanged(nameof(LendItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ProductPartOnKind> ProductPartOnKindItems
        {
            get => _productpartonkinditems;
            set
            {
                if (SetProperty(ref _productpartonkinditems, value))
                {
                    RaisePropertyChanged(nameof(ProductPartOnKindItems));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_ProductPartOnTag> ProductPartOnTagItems
        {
            get => _productpartontagitems;
            set
            {
                if (SetProperty(ref _productpartontagitems, value))
                {
                    RaisePropertyChanged(nameof(ProductPartOnTagItems));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_ProductMaterialOnKind> ProductMaterialOnKindItems
        {
            get => _productmaterialonkinditems;
            set
            {
                if (SetProperty(ref _productmaterialonkinditems, value))
                {
                    RaisePropertyChanged(nameof(ProductMaterialOnKindItems));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_ProductMaterialOnTag> ProductMaterialOnTagItems
        {
            get => _productmaterialontagitems;
            set
            {
                if (SetProperty(ref _productmaterialontagitems, value))
                {
                    RaisePropertyChanged(nameof(ProductMaterialOnTagItems));
                }
            }
        }

        public bool IsLoadForAsign
        {
            get => _isloadforasign;
            set
            {
                if (SetProperty(ref _isloadforasign, value))
                {
                    RaisePropertyChanged(nameof(IsLoadForAsign));
                }
            }
        }

        public bool IsLoadForEdit
        {
            get => _isloadforedit;
            set
            {
                if (SetProperty(ref _isloadforedit, value))
                {
                    RaisePropertyChanged(nameof(IsLoadForEdit));
                }
            }
        }

        /// <summary>
        /// Set by LoadDataForErrorCollectCommand, and nothing in this class clears it, so that
        /// command initializes the form only once per view model instance.
        /// </summary>
        public bool IsLoadForErrorCollect
        {
            get => _isloadforerrorcollect;
            set
            {
                if (SetProperty(ref _isloadforerrorcollect, value))
                {
                    RaisePropertyChanged(nameof(IsLoadForErrorCollect));
                }
            }
        }

        /// <summary>
        /// The getter builds a new Command on every read. IsBusy keeps overlapping runs out, and
        /// the finally block always clears it.
        /// </summary>
        public ICommand LoadErorCollectDataCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                // MainDisplayInfo reports pixels, so dividing by Density gives device-independent
                // units, and the popup takes 75% of each side. A 2400 px tall screen at density 3
                // gives 2400 / 3 * 0.75 = 600.
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var percent = 0.75;
                PopupHeight = mainDisplayInfo.Height / density * percent;
                PopupWidth = mainDisplayInfo.Width / density * percent;

                var itemsprocessing = await DataStore.GetItemsAsync();
                if (itemsprocessing != null)
                {
                    // All is used only to visit every item. The lambda always returns true, so no
                    // item stops the walk, and each row's caption, colour and extra-display flag
                    // are reset before binding.
                    itemsprocessing.All(c =>
                    {
                        c.ChosenCaption = "";
                        c.ChosenColor = "White";
                        c.IsDisplayExtra = false;
                        return true;
                    });
                    // Newest CollectDate comes first. If CollectDate is nullable, items without a
                    // date sort last, because nulls compare lower than any value.
                    Items = new ObservableCollection<JalmeBex_T_ErrorCollect>(itemsprocessing.OrderByDescending(s => s.CollectDate));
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

        /// <summary>
        /// Resets the entry form for a new fault. Both IsBusy and the one-time
        /// IsLoadForErrorCollect flag must be clear for it to run.
        /// </summary>
        public ICommand LoadDataForErrorCollectCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }
            if (IsLoadForErrorCollect)
            {
                return;
            }
            IsBusy = true;
            IsLoadForErrorCollect = true;
            try
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var percent = 0.75;
                PopupHeight = mainDisplayInfo.Height / density * percent;
                PopupWidth = mainDisplayInfo.Width / density * percent;

                SelectedItem = new JalmeBex_T_ErrorCollect();
                SelectedTagItem = new JalmeBex_T_Tag();
                //Từ thông tin đăng nhập ta tạo ra một đối tượng on là một người đăng nhập vào phiên làm việc
                SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                // Together with the line above, this fills the collector fields from the logged-in
                // user before any other input. CurUser must already be set, or the access throws
                // and the catch leaves the form partly reset.
                SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                // Both lists were just replaced with empty ones, so each height here comes out as
                // 0 * 139 + 9 = 9.
                ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;
                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * 139 + 9;
                // Only the first section is left expanded, so the form opens at its first step.
                IsAExpanded = true;
                IsBExpanded = false;
                IsCExpanded = false;
                IsDExpanded = false;
                IsEExpanded = false;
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
        /// Opens the camera scanner and, on a valid code, loads the tag and the part rows that
        /// belong to it in the current store.
        /// </summary>
        public ICommand ScanQR4ErrorCollectCommand => new Command(async e =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                string sQR = string.Empty;
                bool scanHandled = false;
                // Built on each run. The scan handler captures this page together with the local
                // sQR and scanHandled variables.
                var scanner = new ZXingScannerPage();
                scanner.Title = "Quét tiếp nhận lỗi";
                await Application.Current.MainPage.Navigation.PushAsync(scanner);
                // The handler is attached after the page is pushed, and it marshals to the main
                // thread because it touches navigation and bound collections.
                scanner.OnScanResult += (result) => Device.BeginInvokeOnMainThread(async () =>
                {
                    sQR = result.Text;
                    // Only 20-character codes are accepted. Other results are ignored, and the
                    // scanner stays open for another try.
                    if (sQR.Length != 20)
                    {
                        return;
                    }
                    // The scanner may report more than one result. This flag lets only the first
                    // valid one close the page and query the stores.
                    if (scanHandled)
                    {
                        return;
                    }
                    scanHandled = true;
                    scanner.IsScanning = false;
                    // Scanning is stopped and the page is popped before the lookups, so the form
                    // is visible again while data loads.
                    await Application.Current.MainPage.Navigation.PopAsync();

                    // A null result, meaning an unknown tag, leaves SelectedTagItem and every list
                    // unchanged.
                    var item = await DataStoreTag.GetItemAsync(sQR);
                    if (item != null)
                    {
                        SelectedTagItem = item;
                        var items = await DataStoreProductPartOnTag.GetItemsAsync();
                        ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(items);
                        // Unlike the typed search, this replaces the collection instead of
                        // clearing it, so the UI rebinds to a new instance.
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        foreach (var product in items)
                        {
                            // Every part-on-tag row is fetched, and only those with the current
                            // store's Id and the scanned tag are copied into part-on-kind rows for
                            // display.
                            if (product.IdShop == JalmeBexAppUserInfo.CurStore.Id && product.Tag == sQR)
                            {
                                product.ChosenCaption = "";
                                product.ChosenColor = "White";
                                product.IsDisplayExtra = false;
                                var productOn = new JalmeBex_T_ProductPartOnKind();
                                productOn.Id = product.Id;
                                productOn.IdProductKind = product.IdProductKind;
                                productOn.IdProductPart = product.IdProductPart;
                                productOn.ProductPartCode=product.ProductPartCode;
                                productOn.ProductPartName=product.ProductPartName;
                                productOn.SerialNumber = product.SerialNumber;
                                productOn.ImageURI = product.ImageURI;
                                ProductPartOnKindItems.Add(productOn);
                            }
                        }
                        // Uses the bindable per-row height, 139 by default, so four parts give 139
                        // * 4 + 9 = 565.
                        ProductPartRowHeight = ((ItemProductPartRowHeight * ProductPartOnKindItems.Count) + 9);
                    }
                });

                // Runs right after the scanner page is shown, not after a scan. The result handler
                // therefore runs later, outside the IsBusy guard.
                IsBusy = false;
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

        // Tìm kiếm thông tin theo Tag được nhập vào
        public ICommand SearchQR4CollectErrorCommand => new Command(async e =>
        {
            // The typed-tag version of the camera scan. It looks up SelectedTagItem.Tag, rebuilds
            // the part list in place, and switches the title on success.
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                // Whatever string is bound to SelectedTagItem.Tag is used as the key. An unknown
                // key leaves the form and title unchanged.
                string sQR = SelectedTagItem.Tag;
                var item = await DataStoreTag.GetItemAsync(sQR);
                if (item != null)
                {
                    SelectedTagItem = item;
                    var items = await DataStoreProductPartOnTag.GetItemsAsync();
                    ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(items);
                    // Clearing keeps the same collection instance, so bindings stay attached while
                    // rows are refilled.
                    ProductPartOnKindItems.Clear();
                    foreach (var product in items)
                    {
                        // Compares against item.Tag, the stored tag returned by the lookup,
                        // instead of the raw typed string.
                        if (product.IdShop == JalmeBexAppUserInfo.CurStore.Id && product.Tag==item.Tag)
                        {
                            product.ChosenCaption = "";
                            product.ChosenColor = "White";
                            product.IsDisplayExtra = false;
                            var productOn = new JalmeBex_T_ProductPartOnKind();
                            productOn.Id = product.Id;
                            productOn.IdProductKind = product.IdProductKind;
                            productOn.IdProductPart = product.IdProductPart;
                            productOn.ProductPartCode = product.ProductPartCode;
                            productOn.ProductPartName = product.ProductPartName;
                            productOn.SerialNumber = product.SerialNumber;
                            productOn.ImageURI = product.ImageURI;
                            ProductPartOnKindItems.Add(productOn);
                        }
                    }
                    // Same sizing rule as elsewhere: with two matching parts the list height
                    // becomes 2 * 139 + 9 = 287.
                    ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;
                    // This title matches no branch in UpdateList, so RFID reads are dropped while
                    // it is showing.
                    PageTitle = "Chỉnh sửa nhãn";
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

        /// <summary>
        /// Shows the error-choice popup, which enters from the right and leaves to the left. Any
        /// exception is absorbed, so a failed push shows nothing.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProductErrorCommand => new Command(async e =>
        {
            try
            {
                var page = new JalmeBex_ProductErrorChooseView();
                var animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left,
                };
                page.Animation = animation;
                await PopupNavigation.PushAsync(page);
            }
            catch (Exception ex)
            {
            }
        });

        /// <summary>
        /// Lets the user shoot or pick a photo, capped at 600 px on its longer side, and uploads
        /// it. The resulting URI goes onto SelectedItem.
        /// </summary>
        public ICommand TakeAndUploadErrorPictureCommand => new Command(async e =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                // The command parameter is taken as the tapped part row. Any other type gives null
                // through as, without an exception.
                SelectedProductPartOnKind = e as JalmeBex_T_ProductPartOnKind;

                // Initialize must finish before the availability checks below are read.
                await CrossMedia.Current.Initialize();
                // Without a camera, or without photo-taking support, the user gets an alert and
                // the finally block still clears IsBusy.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                    return;
                }

                // DisplayActionSheet returns the text of the tapped button, or null when it is
                // dismissed. The branches below compare against the same literals shown here.
                string selectiontake = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                if (selectiontake == null)
                {
                    return;
                }
                // Equals is an exact, case-sensitive match, so these literals must stay identical
                // to the ones passed to the action sheet.
                if (selectiontake.Equals("Chụp ảnh mới"))
                {
                    _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 600,
                        Directory = "Pictures",
                        Name = "myImage.jpg"
                    });
                }
                else if (selectiontake.Equals("Chọn từ thiết bị"))
                {
                    _mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 600
                    });
                }
                else if (selectiontake.Equals("Đóng"))
                {
                    return;
                }

                // Both TakePhotoAsync and PickPhotoAsync give null when the user backs out, which
                // ends the command here.
                if (_mediaFile == null)
                    return;

                 // The status code returned by UploadErrorImage is not read here. A failure leaves
                 // ErrorImageURI as it was.
                 await UploadErrorImage(_mediaFile.GetStream());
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

        /// <summary>
        /// Completes SelectedItem with the current store's ids and the selected tag, then adds it
        /// through DataStore. The can-execute lambda always returns true.
        /// </summary>
        public ICommand SaveErrorCollectCommand => new Command(async e =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                // CurStore supplies shop, branch and org, so the record belongs to the store the
                // user is logged into at save time.
                SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                SelectedItem.Tag = SelectedTagItem.Tag;
                // Stores a text copy of the date as two-digit day, two-digit month and four-digit
                // year joined by dashes. It stays null when CollectDate is null.
                SelectedItem.CollectDateEx = SelectedItem.CollectDate?.ToString("dd-MM-yyyy");
                var result = await DataStore.AddItemAsync(SelectedItem);
                // An empty Id is the sign that the add failed. In that case the form keeps its
                // values so the user can retry, and no toast is shown.
                if (result.Id != Guid.Empty)
                {
                    SelectedItem = new JalmeBex_T_ErrorCollect();
                    SelectedTagItem = new JalmeBex_T_Tag();
                    _toastService.ShortAlert("Tiếp nhận thành công");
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
        }, (c) => { return true; });

        /// <summary>
        /// Discards the current entry by replacing both bound objects with fresh ones, without
        /// touching the part lists.
        /// </summary>
        public ICommand ClearErrorCollectCommand => new Command(e =>
        {
            try
            {
                SelectedItem = new JalmeBex_T_ErrorCollect();
                SelectedTagItem = new JalmeBex_T_Tag();
            }
            catch (Exception ex)
            {

            }
        });

        /// <summary>
        /// Pops the current page from the main navigation stack.
        /// </summary>
        public ICommand CloseCommand => new Command(e =>
        {
            try
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {

            }
        });

        /// <summary>
        /// Asks the user whether to save or to clear. The save path matches SaveErrorCollectCommand
        /// but has no IsBusy guard, and any exception appears as a long toast.
        /// </summary>
        public ICommand ChooseErrorCollectActionCommand => new Command(async e =>
        {
            try
            {
                // The cancel button text is also returned when tapped, and it matches neither
                // branch below, so it does nothing, like a dismissal.
                string selectionaction = await Application.Current.MainPage.DisplayActionSheet("Xử lý tiếp nhận", "Đóng", null, new string[] { "Ghi nhận", "Xóa thông tin" });
                if (selectionaction == null)
                {
                    return;
                }
                // Same steps as SaveErrorCollectCommand: store ids, tag and date text are filled,
                // then the form resets only on a non-empty returned Id.
                if (selectionaction.Equals("Ghi nhận"))
                {
                    SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    SelectedItem.Tag = SelectedTagItem.Tag;
                    SelectedItem.CollectDateEx = SelectedItem.CollectDate?.ToString("dd-MM-yyyy");
                    var result = await DataStore.AddItemAsync(SelectedItem);
                    if (result.Id != Guid.Empty)
                    {
                        SelectedItem = new JalmeBex_T_ErrorCollect();
                        SelectedTagItem = new JalmeBex_T_Tag();
                        _toastService.ShortAlert("Tiếp nhận thành công");
                    }
                }
                else if (selectionaction.Equals("Xóa thông tin"))
                {
                    SelectedItem = new JalmeBex_T_ErrorCollect();
                    SelectedTagItem = new JalmeBex_T_Tag();
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown as a toast and nothing is rethrown, so the
                // command always completes.
                _toastService.LongAlert(ex.Message);
            }
        });

        /// <summary>
        /// Returns 0 when the upload succeeds and -6 on any exception. On success,
        /// SelectedItem.ErrorImageURI points at the new blob.
        /// </summary>
        private async Task<long> UploadErrorImage(Stream stream)
        {
            try
            {
                // StorageKey is parsed as an Azure storage connection string. A malformed value
                // throws here and ends in the -6 return.
                var mStorageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                var CloudBlobClient = mStorageAccount.CreateCloudBlobClient();
                var container = CloudBlobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                // Creates the container on first use, so an empty account still works.
                await container.CreateIfNotExistsAsync();

                // A fresh GUID names each blob, so repeated uploads never overwrite one another.
                string fname = Guid.NewGuid().ToString();
                CloudBlockBlob blockBlob = container.GetBlockBlobReference(fname + ".png");
                await blockBlob.UploadFromStreamAsync(stream);
                // The absolute URI of the blob is kept on the record so the image can later be
                // loaded from it.
                SelectedItem.ErrorImageURI = blockBlob.Uri.AbsoluteUri;   //lấy đường link trực tiếp để load hình nhanh

            }
            catch
            {
                return -6;
            }
            return 0;
        }

        // xử lý sự kiện quét tag
        static Dictionary<string, int> tagListDict = new Dictionary<string, int>();
        /// <summary>
        /// Serializes TagReadEvent calls on this instance. The static dictionary has its own lock
        /// because UpdateList writes to it from the main thread.
        /// </summary>
        private readonly object tagreadlock = new object();
        /// <summary>
        /// Reader callback that turns each non-empty tag ID into a short key and passes keys not
        /// yet in tagListDict to UpdateList. The actual insert into the dictionary happens later,
        /// in UpdateList.
        /// </summary>
        public override void TagReadEvent(TagData[] aryTags)
        {
            lock (tagreadlock)
            {
                try
                {
                    // A null batch is ignored, and an empty array skips the loop.
                    if (aryTags == null)
                    {
                        return;
                    }
                    for (int index = 0; index < aryTags.Length; index++)
                    {
                        if (!string.IsNullOrEmpty(aryTags[index].TagID))
                        {
                            // Keys are produced by UString.Right with 9, and both the duplicate
                            // check and the dictionary use this value instead of the full ID.
                            string newTag = sApp.Favorite.UString.Right(aryTags[index].TagID, 9);
                            bool seen;
                            // Only the lookup is locked. The add happens later on the main thread,
                            // so one tag read twice in quick succession can be posted to
                            // UpdateList twice.
                            lock (tagListDict) { seen = tagListDict.ContainsKey(newTag); }
                            if (!seen)
                            {
                                // TagSeenCount from the first accepted read is the value stored
                                // for the key.
                                UpdateList(newTag, aryTags[index].TagSeenCount);
                            }
                        }
                    }
                }
                catch
                {

                }
            }
        }
        // hàm cập nhật dữ liệu
        private void UpdateList(string tag, int tagSeenCount)
        {
            // Đưa vào main thread
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Dispatches on PageTitle, so the list a tag joins depends on which title the page
                // currently shows. Nothing here removes keys from the static dictionary, so a
                // recorded tag is skipped by every later read in any instance.
                try
                {
                    // In this branch the tag only overwrites SelectedItem.Tag and is never
                    // recorded, so each new read replaces the previous one.
                    if (PageTitle == "Gán nhãn mới")
                    {
                        SelectedItem.Tag = tag;
                    }
                    else if (PageTitle == "Nhập kho sản phẩm")
                    {
                        // A tag unknown to the store returns null, so the next line throws and the
                        // catch drops the read before recording it. A later read of the same tag
                        // is then tried again.
                        var item = await DataStoreTag.GetItemAsync(tag);
                        item.Tag = tag;
                        // Recording happens before the list add. A second post of the same tag
                        // throws ArgumentException here, so it is never listed twice.
                        lock (tagListDict) { tagListDict.Add(tag, tagSeenCount); }
                        InputItems.Add(item);
                        // Each tag row is 68 units tall, so five tags give a list height of 5 * 68
                        // = 340. The three branches below follow the same steps for their own
                        // lists.
                        ProductRowHeight = InputItems.Count * 68;

                    }
                    else if (PageTitle == "Chuyển kho sản phẩm")
                    {
                        var item = await DataStoreTag.GetItemAsync(tag);
                        item.Tag = tag;
                        lock (tagListDict) { tagListDict.Add(tag, tagSeenCount); }
                        StoreMoveItems.Add(item);
                        ProductRowHeight = StoreMoveItems.Count * 68;

                    }
                    else if (PageTitle == "Cho mượn sản phẩm")
                    {
                        var item = await DataStoreTag.GetItemAsync(tag);
                        item.Tag = tag;
                        lock (tagListDict) { tagListDict.Add(tag, tagSeenCount); }
                        LendItems.Add(item);
                        ProductRowHeight = LendItems.Count * 68;

                    }
                    else if (PageTitle == "Kiểm kho sản phẩm")
                    {
                        var item = await DataStoreTag.GetItemAsync(tag);
                        item.Tag = tag;
                        lock (tagListDict) { tagListDict.Add(tag, tagSeenCount); }
                        CurItems.Add(item);
                        ProductRowHeight = CurItems.Count * 68;

                    }


                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// A pressed handheld trigger starts inventory and a released trigger stops it, so reading
        /// lasts only while the trigger is held.
        /// </summary>
        public override void HHTriggerEvent(bool pressed)
        {
            if (pressed)
                PerformInventory();
            else
                StopInventory();
        }
        /// <summary>
        /// Synchronized locks on this instance, so start and stop calls from trigger events cannot
        /// overlap.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void StopInventory()
        {
            BindableBase.rfidModel.StopInventory();
        }

        // hàm quét
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void PerformInventory()
        {
            // Starts reading on the reader model shared through BindableBase. Tags then arrive
            // through TagReadEvent.
            BindableBase.rfidModel.PerformInventory();
        }

        /// <summary>
        /// Reader status events are received and deliberately left without handling on this screen.
        /// </summary>
        public override void StatusEvent(Com.Zebra.Rfid.Api3.Events.StatusEventData statusEvent)
        {
        }
        /// <summary>
        /// Adds nothing of its own and passes connection changes to the base handler.
        /// </summary>
        public override void ReaderConnectionEvent(bool connection)
        {
            base.ReaderConnectionEvent(connection);
        }
    }
}
