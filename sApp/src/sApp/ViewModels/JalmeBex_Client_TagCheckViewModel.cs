/*
 * Runs a Xamarin.Forms screen that finds a tag by QR scan, typed code or RFID read, edits its part
 * and material rows, and saves tag assignment, installation, stock input, store move and lending
 * through the JalmeBex data stores. RFID batches pass from TagReadEvent, filtered by the static
 * tagListDict, to UpdateList on the main thread, where PageTitle picks the receiving collection.
 * PageTitle also switches SaveTagAsignCommand between add and edit, so AddCommand or EditCommand
 * must set it first. Save commands copy the edited rows into new on-tag records; photos go to
 * Azure blob storage and only their URI is kept.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_Client_TagCheckViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Registered for DependencyService by the assembly-level Dependency attribute, so
    /// DependencyService.Get can hand out an instance of it. The override methods at the end
    /// receive the RFID reader's tag, trigger, status and connection callbacks.
    /// </summary>
    public class JalmeBex_Client_TagCheckViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor and used for every success, refusal and error toast
        /// raised by the commands.
        /// </summary>
        private readonly IToastService _toastService;
        /// <summary>
        /// Static, so every instance of this view model shares it. Keys are shortened tag IDs that
        /// UpdateList has already placed into a list, values the reader's seen count; TagReadEvent
        /// skips any key already present, and only ClearTagForAsignCommand and
        /// ClearTagForInputCommand empty it.
        /// </summary>
        private static Dictionary<string, int> tagListDict = new Dictionary<string, int>();
        /// <summary>
        /// Starts every collection empty and SelectedItem as a blank tag, so bindings and the list
        /// commands have non-null targets from the first load.
        /// </summary>
        public JalmeBex_Client_TagCheckViewModel()
        {
            SelectedItem = new JalmeBex_T_Tag();

            Items = new ObservableCollection<JalmeBex_T_Tag>();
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

            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            _toastService = DependencyService.Get<IToastService>();
        }


        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }

        /// <summary>
        /// Each access asks DependencyService again; when no implementation is registered, a new
        /// JalmeBex_TagDataStore is built on that access, so two reads of DataStore within one
        /// command can reach different store objects. The five store properties after it follow the
        /// same pattern.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductKind> DataStoreProductKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductKind>>() ?? new JalmeBex_ProductKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind> DataStoreProductPartOnKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind>>() ?? new JalmeBex_ProductPartOnKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag> DataStoreProductPartOnTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag>>() ?? new JalmeBex_ProductPartOnTagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag> DataStoreProductMaterialOnTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag>>() ?? new JalmeBex_ProductMaterialOnTagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList> DataStoreReceiveOrderList => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList>>() ?? new JalmeBex_ReceiveOrderListDataStore();

        string _pageTitle;
        /// <summary>
        /// Doubles as a mode switch: SaveTagAsignCommand and UpdateList compare it against fixed
        /// string literals, so a title must match one of those literals exactly for its branch to
        /// run.
        /// </summary>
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
        /// Popup sizes are in device-independent units and are filled from the main display by
        /// LoadDataForTagCheckingCommand; they stay null until that command runs.
        /// </summary>
        double? _popupwidth;
        public double? PopupWidth
        {
            get => _popupwidth;
            set
            {
                if (SetProperty(ref _popupwidth, value))
                    RaisePropertyChanged("PopupWidth");
            }
        }

        double? _popupheight;
        public double? PopupHeight
        {
            get => _popupheight;
            set
            {
                if (SetProperty(ref _popupheight, value))
                    RaisePropertyChanged("PopupHeight");
            }
        }

        double? _edititempopupwidth;
        public double? EditItemPopupWidth
        {
            get => _edititempopupwidth;
            set
            {
                if (SetProperty(ref _edititempopupwidth, value))
                    RaisePropertyChanged("EditItemPopupWidth");
            }
        }

        double? _edititempopupheight;
        public double? EditItemPopupHeight
        {
            get => _edititempopupheight;
            set
            {
                if (SetProperty(ref _edititempopupheight, value))
                    RaisePropertyChanged("EditItemPopupHeight");
            }
        }

        /// <summary>
        /// Height of one part or material row. The list heights are count times this plus 9, so 3
        /// rows give 3 × 139 + 9 = 426. If this is set to null, the lifted arithmetic makes those
        /// list heights null as well.
        /// </summary>
        double? _itemproductpartrowheight = 139;
        public double? ItemProductPartRowHeight
        {
            get => _itemproductpartrowheight;
            set
            {
                if (SetProperty(ref _itemproductpartrowheight, value))
                    RaisePropertyChanged("ItemProductPartRowHeight");
            }
        }
        /// <summary>
        /// Height of the scanned-tag list, set at 68 per row by UpdateList and the clear commands;
        /// 5 rows give 340.
        /// </summary>
        double? _productrowheight;
        public double? ProductRowHeight
        {
            get => _productrowheight;
            set
            {
                if (SetProperty(ref _productrowheight, value))
                    RaisePropertyChanged("ProductRowHeight");
            }
        }

        /// <summary>
        /// Stays 0 until a command recomputes it; with an empty part list the commands set it to 0
        /// × 139 + 9 = 9.
        /// </summary>
        double? _productpartrowheight = 0;
        public double? ProductPartRowHeight
        {
            get => _productpartrowheight;
            set
            {
                if (SetProperty(ref _productpartrowheight, value))
                    RaisePropertyChanged("ProductPartRowHeight");
            }
        }
        double? _productmateialrowheight = 0;
        public double? ProductMaterialRowHeight
        {
            get => _productmateialrowheight;
            set
            {
                if (SetProperty(ref _productmateialrowheight, value))
                    RaisePropertyChanged("ProductMaterialRowHeight");
            }
        }

        JalmeBex_T_Tag _selectedItem;       
        /// <summary>
        /// The tag being worked on. It also serves as the form for the stock commands, which read
        /// IdWarehouse from it, and the save commands replace it with a fresh blank tag after a
        /// successful save.
        /// </summary>
        public JalmeBex_T_Tag SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged("SelectedItem");
            }
        }

        JalmeBex_T_ProductKind _selectedproductkind;
        public JalmeBex_T_ProductKind SelectedProductKind
        {
            get => _selectedproductkind;
            set
            {
                if (SetProperty(ref _selectedproductkind, value))
                    RaisePropertyChanged("SelectedProductKind");
            }
        }
        JalmeBex_T_Product _selectedproduct;
        public JalmeBex_T_Product SelectedProduct
        {
            get => _selectedproduct;
            set
            {
                if (SetProperty(ref _selectedproduct, value))
                    RaisePropertyChanged("SelectedProduct");
            }
        }
        JalmeBex_T_ProductPartOnKind _selectedproductpartonkind;
        /// <summary>
        /// Set by TakeAndUploadPartPictureCommand from its command parameter; UploadPartImage
        /// writes the uploaded blob URI onto this row.
        /// </summary>
        public JalmeBex_T_ProductPartOnKind SelectedProductPartOnKind
        {
            get => _selectedproductpartonkind;
            set
            {
                if (SetProperty(ref _selectedproductpartonkind, value))
                    RaisePropertyChanged("SelectedProductPartOnKind");
            }
        }
        JalmeBex_T_ProductMaterialOnKind _selectedproductmaterialonkind;
        /// <summary>
        /// Set by TakeAndUploadMaterialPictureCommand from its parameter; UploadMaterialImage
        /// writes the blob URI onto this row.
        /// </summary>
        public JalmeBex_T_ProductMaterialOnKind SelectedProductMaterialOnKind
        {
            get => _selectedproductmaterialonkind;
            set
            {
                if (SetProperty(ref _selectedproductmaterialonkind, value))
                    RaisePropertyChanged("SelectedProductMaterialOnKind");
            }
        }

        ObservableCollection<JalmeBex_T_Tag> _tagasignitems;
        public ObservableCollection<JalmeBex_T_Tag> TagAsignItems
        {
            get => _tagasignitems;
            set
            {
                if (SetProperty(ref _tagasignitems, value))
                    RaisePropertyChanged("TagAsignItems");
            }
        }

        ObservableCollection<JalmeBex_T_Tag> _taglenditems;
        public ObservableCollection<JalmeBex_T_Tag> TagLendItems
        {
            get => _taglenditems;
            set
            {
                if (SetProperty(ref _taglenditems, value))
                    RaisePropertyChanged("TagLendItems");
            }
        }

        ObservableCollection<JalmeBex_T_Tag> _items;
        /// <summary>
        /// DeleteCommand removes SelectedItem from this list only after the store confirms the
        /// delete.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Tag> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged("Items");
            }
        }
        ObservableCollection<JalmeBex_T_Tag> _curItems;
        /// <summary>
        /// Audit list filled by UpdateList in its audit-title branch; ChooseStoreAuditActionCommand
        /// replaces it with an empty list for every choice.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Tag> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged("CurItems");
            }
        }

        ObservableCollection<JalmeBex_T_Tag> _inputitems;
        /// <summary>
        /// Tags gathered for stock input by UpdateList; SaveStockInputCommand turns them into one
        /// receive order.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Tag> InputItems
        {
            get => _inputitems;
            set
            {
                if (SetProperty(ref _inputitems, value))
                    RaisePropertyChanged("InputItems");
            }
        }
        ObservableCollection<JalmeBex_T_Tag> _storemoveitems;
        /// <summary>
        /// Tags gathered for a store move; both SaveStockMoveCommand and
        /// ChooseStoreMoveActionCommand write the chosen warehouse to each of them.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Tag> StoreMoveItems
        {
            get => _storemoveitems;
            set
            {
                if (SetProperty(ref _storemoveitems, value))
                    RaisePropertyChanged("StoreMoveItems");
            }
        }
        ObservableCollection<JalmeBex_T_Tag> _lenditems;
        /// <summary>
        /// Tags gathered for lending; the lend commands give each one the Lend status and a lend
        /// date.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Tag> LendItems
        {
            get => _lenditems;
            set
            {
                if (SetProperty(ref _lenditems, value))
                    RaisePropertyChanged("LendItems");
            }
        }

        ObservableCollection<JalmeBex_T_ProductPartOnKind> _productpartonkinditems;
        /// <summary>
        /// Editable part rows for the current tag. Scan and search fill it from stored
        /// ProductPartOnTag rows, so a loaded row's Id is the Id of that stored record; the save
        /// commands copy every row into a new on-tag record.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ProductPartOnKind> ProductPartOnKindItems
        {
            get => _productpartonkinditems;
            set
            {
                if (SetProperty(ref _productpartonkinditems, value))
                    RaisePropertyChanged("ProductPartOnKindItems");
            }
        }
        ObservableCollection<JalmeBex_T_ProductPartOnTag> _productpartontagitems;
        /// <summary>
        /// Every stored ProductPartOnTag row, loaded by the scan and search commands; the save
        /// commands check it to find which stored rows to delete before re-adding parts.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ProductPartOnTag> ProductPartOnTagItems
        {
            get => _productpartontagitems;
            set
            {
                if (SetProperty(ref _productpartontagitems, value))
                    RaisePropertyChanged("ProductPartOnTagItems");
            }
        }

        ObservableCollection<JalmeBex_T_ProductMaterialOnKind> _productmaterialonkinditems;
        public ObservableCollection<JalmeBex_T_ProductMaterialOnKind> ProductMaterialOnKindItems
        {
            get => _productmaterialonkinditems;
            set
            {
                if (SetProperty(ref _productmaterialonkinditems, value))
                    RaisePropertyChanged("ProductMaterialOnKindItems");
            }
        }
        ObservableCollection<JalmeBex_T_ProductMaterialOnTag> _productmaterialontagitems;
        public ObservableCollection<JalmeBex_T_ProductMaterialOnTag> ProductMaterialOnTagItems
        {
            get => _productmaterialontagitems;
            set
            {
                if (SetProperty(ref _productmaterialontagitems, value))
                    RaisePropertyChanged("ProductMaterialOnTagItems");
            }
        }

        /// <summary>
        /// Overwritten by each take or pick. A cancelled camera or picker leaves it null, which
        /// ends the command before any upload.
        /// </summary>
        MediaFile _mediaFile;

        bool _isJustPrint;
        /// <summary>
        /// Its backing field is declared after the property. It is cleared by SaveTagAsignCommand,
        /// whether the save succeeds or fails, and by ClearTagForAsignCommand.
        /// </summary>
        public bool IsLoadForAsign
        {
            get => _isloadforasign;
            set
            {
                if (SetProperty(ref _isloadforasign, value))
                    RaisePropertyChanged("IsLoadForAsign");
            }
        }
        bool _isloadforasign;
        public bool IsLoadForEdit
        {
            get => _isloadforedit;
            set
            {
                if (SetProperty(ref _isloadforedit, value))
                    RaisePropertyChanged("IsLoadForEdit");
            }
        }
        bool _isloadforedit;
        /// <summary>
        /// Cleared by SaveInstallCommand whether the save succeeds or fails.
        /// </summary>
        public bool IsLoadForInstall
        {
            get => _isloadforinstall;
            set
            {
                if (SetProperty(ref _isloadforinstall, value))
                    RaisePropertyChanged("IsLoadForInstall");
            }
        }
        bool _isloadforinstall;

        string _tagQuantityEx;
        string _receiveOrderNo;

        string _command;
        string _commandFrom;

        /// <summary>
        /// Instance lock taken by TagReadEvent, so reader callbacks on this view model run one at a
        /// time; the list updates themselves are posted to the main thread.
        /// </summary>
        object tagreadlock = new object();
        int? _scanPower = 292;

        /// <summary>
        /// Resets the screen for a new lookup. It expands the first section, sizes the popups,
        /// replaces SelectedItem with a blank tag and empties both row lists, leaving their heights
        /// at 0 × row height + 9 = 9. The IsBusy check sits outside the try, so a call while busy
        /// returns without touching the flag. Like every command here, the property body builds a
        /// new Command on each get.
        /// </summary>
        public ICommand LoadDataForTagCheckingCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                IsAExpanded = true;
                IsBExpanded = false;
                IsCExpanded = false;
                IsDExpanded = false;
                IsEExpanded = false;

                // Sizes are pixels divided by density. A 1080 × 1920 pixel display at density 3
                // gives 360 × 640 units, so the popup becomes 270 wide by 480 high and the edit
                // popup 270 wide by about 213 high, a third of 640.
                DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                double density = mainDisplayInfo.Density;
                double visibleWidth = 0.75;
                double visibleWidthEx = 0.3333333f;
                double visibleHeight = 0.75f;
                this.PopupHeight = (mainDisplayInfo.Height / density) * visibleWidth;
                this.PopupWidth = (mainDisplayInfo.Width / density) * visibleHeight;
                this.EditItemPopupHeight = (mainDisplayInfo.Height / density) * visibleWidthEx;
                this.EditItemPopupWidth = (mainDisplayInfo.Width / density) * visibleHeight;

                this.SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                this.SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                SelectedItem = new JalmeBex_T_Tag();

                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                this.ProductPartRowHeight = ((this.ProductPartOnKindItems.Count) * this.ItemProductPartRowHeight) + 9;
                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                this.ProductMaterialRowHeight = ((this.ProductMaterialOnKindItems.Count) * this.ItemProductPartRowHeight) + 9;
            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
            finally { IsBusy = false; }
        });

        /// <summary>
        /// Opens a ZXing scanner page and returns at once; the lookup runs later in the scan
        /// handler. The busy flag is cleared as soon as the page is pushed, so it does not cover
        /// the scan or the store reads that follow.
        /// </summary>
        public ICommand ScanQR4TagCheckingCommand => new Command(async (e) =>
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                string sQR = string.Empty;
                bool scanHandled = false;
                var scanner = new ZXingScannerPage();
                scanner.Title = "Quét tra cứu sản phẩm";

                await Application.Current.MainPage.Navigation.PushAsync(scanner);

                // The handler is attached after the page is pushed, and only the first result
                // the scanner reports is handled.
                scanner.OnScanResult += (result) =>
                {
                    // scanHandled is read and set only inside the main-thread callback with no
                    // await between them, so two results posted close together cannot both pass
                    // the check.
                    scanner.IsScanning = false;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (scanHandled)
                            return;
                        scanHandled = true;
                        sQR = result.Text;

                        // The scanner page is popped before the store lookup, so the user is back
                        // on the calling page while the tag loads.
                        await Application.Current.MainPage.Navigation.PopAsync();

                        // The QR text is used directly as the tag key. When no tag matches,
                        // SelectedItem and both part lists keep their earlier contents.
                        JalmeBex_T_Tag i = await DataStore.GetItemAsync(sQR);
                        if (i != null)
                        {
                            SelectedItem = i;

                            // All ProductPartOnTag rows are fetched and filtered here by Tag; the
                            // full set is kept in ProductPartOnTagItems for the later save
                            // commands.
                            IEnumerable<JalmeBex_T_ProductPartOnTag> productponkinditems = await DataStoreProductPartOnTag.GetItemsAsync();
                            this.ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(productponkinditems);

                            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                            foreach (JalmeBex_T_ProductPartOnTag item in productponkinditems)
                            {
                                if (item.Tag == SelectedItem.Tag)
                                {
                                    // The display fields are reset on the stored rows held in
                                    // ProductPartOnTagItems, not on the copies added to
                                    // ProductPartOnKindItems.
                                    item.ChosenCaption = "";
                                    item.ChosenColor = "White";
                                    item.IsDisplayExtra = false;

                                    // Each matching row is copied into a ProductPartOnKind so it
                                    // can be edited in the same list that newly added parts use;
                                    // the copy keeps the stored row's Id.
                                    JalmeBex_T_ProductPartOnKind curitem = new JalmeBex_T_ProductPartOnKind();
                                    curitem.Id = item.Id;
                                    curitem.IdProductKind = item.IdProductKind;
                                    curitem.IdProductPart = item.IdProductPart;
                                    curitem.ProductPartCode = item.ProductPartCode;
                                    curitem.ProductPartName = item.ProductPartName;
                                    curitem.SerialNumber = item.SerialNumber;
                                    curitem.ImageURI = item.ImageURI;
                                    ProductPartOnKindItems.Add(curitem);
                                }
                            }

                            // Two matching parts give 2 × 139 + 9 = 287.
                            this.ProductPartRowHeight = ((this.ProductPartOnKindItems.Count) * this.ItemProductPartRowHeight) + 9;
                        }
                    });
                };

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
            finally { IsBusy = false; }
        });

        /// <summary>
        /// Performs the same lookup as the scan command, but the key is the Tag already typed or
        /// read into SelectedItem. The part list is cleared in place rather than replaced, so the
        /// collection bound to the view stays the same object.
        /// </summary>
        public ICommand SearchQR4TagCheckingCommand => new Command(async (e) =>
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                string sTag = this.SelectedItem.Tag;
                // These stamps remain on SelectedItem only when no stored tag matches; a match
                // replaces SelectedItem entirely.
                this.SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                this.SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                JalmeBex_T_Tag i = await DataStore.GetItemAsync(sTag);
                if (i != null)
                {
                    SelectedItem = i;

                    IEnumerable<JalmeBex_T_ProductPartOnTag> productponkinditems = await DataStoreProductPartOnTag.GetItemsAsync();
                    this.ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(productponkinditems);

                    ProductPartOnKindItems.Clear();
                    foreach (JalmeBex_T_ProductPartOnTag item in productponkinditems)
                    {
                        if (item.Tag == SelectedItem.Tag)
                        {
                            item.ChosenCaption = "";
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;

                            JalmeBex_T_ProductPartOnKind curitem = new JalmeBex_T_ProductPartOnKind();
                            curitem.Id = item.Id;
                            curitem.IdProductKind = item.IdProductKind;
                            curitem.IdProductPart = item.IdProductPart;
                            curitem.ProductPartCode = item.ProductPartCode;
                            curitem.ProductPartName = item.ProductPartName;
                            curitem.SerialNumber = item.SerialNumber;
                            curitem.ImageURI = item.ImageURI;
                            ProductPartOnKindItems.Add(curitem);
                        }
                    }
                    // Uses the literal 139 rather than ItemProductPartRowHeight, so changing that
                    // property does not affect this result; three parts give 3 × 139 + 9 = 426.
                    this.ProductPartRowHeight = ((this.ProductPartOnKindItems.Count) * 139) + 9;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
            finally { IsBusy = false; }
        });

        [Obsolete]
        public ICommand ChooseProductKindCommand => new Command(async (e) =>
        {
            try
            {
                JalmeBex_ProductKindChooseView popup = new JalmeBex_ProductKindChooseView("Gán nhãn mới");
                ScaleAnimation myAnimation = new ScaleAnimation()
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.Animation = myAnimation;
                await PopupNavigation.PushAsync(popup, true);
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
                // IdProductKind.Value throws when no kind has been chosen; the exception is caught
                // and no popup opens.
                JalmeBex_ProductModelChooseView popup = new JalmeBex_ProductModelChooseView("Gán nhãn mới", SelectedItem.IdProductKind.Value);
                ScaleAnimation myAnimation = new ScaleAnimation()
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.Animation = myAnimation;
                await PopupNavigation.PushAsync(popup, true);
            }
            catch (Exception ex)
            {

            }
        });

        [Obsolete]
        public ICommand ChooseManufactureCommand => new Command(async (e) =>
        {
            try
            {
                JalmeBex_ManufactureChooseView popup = new JalmeBex_ManufactureChooseView("Gán nhãn mới");
                ScaleAnimation myAnimation = new ScaleAnimation()
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.Animation = myAnimation;
                await PopupNavigation.PushAsync(popup, true);
            }
            catch (Exception ex)
            {

            }
        });

        [Obsolete]
        public ICommand ChooseProductOwnerCommand => new Command(async (e) =>
        {
            try
            {
                JalmeBex_ProductOwnerChooseView popup = new JalmeBex_ProductOwnerChooseView("Gán nhãn mới");
                ScaleAnimation myAnimation = new ScaleAnimation()
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.Animation = myAnimation;
                await PopupNavigation.PushAsync(popup, true);
            }
            catch (Exception ex)
            {

            }
        });


        public ICommand ChooseCustomerCommand => new Command(async (e) =>
        {
            // Pushes the customer picker as a full navigation page rather than a popup.
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Lắp đặt"));
        });

        [Obsolete]
        public ICommand ChooseBorrowPersonCommand => new Command(async (e) =>
        {
            try
            {
                // Reuses the customer picker page with a different title.
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Cho mượn sản phẩm"));
            }
            catch (Exception ex)
            {

            }
        });


        [Obsolete]
        public ICommand AddProductPartOnTagCommand => new Command(async (e) =>
        {
            try
            {
                // Both the inner and the outer catch swallow failures, so a failed push shows
                // nothing to the user.
                JalmeBex_ProductPartOnTagAddView popup = new JalmeBex_ProductPartOnTagAddView("Gán nhãn");
                try
                {
                    ScaleAnimation myAnimation = new ScaleAnimation()
                    {
                        PositionIn = MoveAnimationOptions.Right,
                        PositionOut = MoveAnimationOptions.Left
                    };
                    popup.Animation = myAnimation;
                    await PopupNavigation.PushAsync(popup, true);
                }
                catch (Exception ex)
                { }
            }
            catch (Exception ex)
            {
            }
        });
        [Obsolete]
        public ICommand EditProductPartOnTagCommand => new Command(async (e) =>
        {
            try
            {
                // SelectedProductPartOnKind must be set before this runs; if it is null, the name
                // lookup throws inside the try and no popup opens.
                JalmeBex_ProductPartOnTagEditView popup = new JalmeBex_ProductPartOnTagEditView("Gán nhãn mới", SelectedProductPartOnKind.ProductPartName);
                ScaleAnimation myAnimation = new ScaleAnimation()
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.Animation = myAnimation;
                await PopupNavigation.PushAsync(popup, true);
            }
            catch (Exception ex)
            {

            }
        });

        /// <summary>
        /// Removes the row passed as the command parameter from the editable list only, with no
        /// store call; what happens to a stored on-tag row depends on the save command that runs
        /// later. Both heights are recomputed, so 2 parts and 1 material give 287 and 148.
        /// </summary>
        public ICommand DeleteProductPartOnTagCommand => new Command(async (e) =>
        {
            try
            {
                JalmeBex_T_ProductPartOnKind curItem = e as JalmeBex_T_ProductPartOnKind;
                // If the parameter is not a ProductPartOnKind, curItem is null and Remove finds
                // nothing to remove.
                this.ProductPartOnKindItems.Remove(curItem);

                this.ProductPartRowHeight = ((this.ProductPartOnKindItems.Count) * this.ItemProductPartRowHeight) + 9;
                this.ProductMaterialRowHeight = ((this.ProductMaterialOnKindItems.Count) * this.ItemProductPartRowHeight) + 9;
            }
            catch (Exception ex)
            {

            }
        });


        [Obsolete]
        public ICommand AddProductMaterialOnTagAsignCommand => new Command(async (e) =>
        {
            try
            {
                JalmeBex_ProductMaterialOnTagAddView popup = new JalmeBex_ProductMaterialOnTagAddView("Gán nhãn");
                try
                {
                    ScaleAnimation myAnimation = new ScaleAnimation()
                    {
                        PositionIn = MoveAnimationOptions.Right,
                        PositionOut = MoveAnimationOptions.Left
                    };
                    popup.Animation = myAnimation;
                    await PopupNavigation.PushAsync(popup, true);
                }
                catch (Exception ex)
                { }
            }
            catch (Exception ex)
            {
            }
        });
        [Obsolete]
        public ICommand EditProductMaterialOnTagCommand => new Command(async (e) =>
        {
            try
            {
                JalmeBex_ProductMaterialOnTagEditView popup = new JalmeBex_ProductMaterialOnTagEditView("Gán nhãn");
                ScaleAnimation myAnimation = new ScaleAnimation()
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.Animation = myAnimation;
                await PopupNavigation.PushAsync(popup, true);
            }
            catch (Exception ex)
            {

            }
        });

        /// <summary>
        /// Mirrors DeleteProductPartOnTagCommand for material rows and recomputes both list heights
        /// in the same way.
        /// </summary>
        public ICommand DeleteProductMaterialOnTagCommand => new Command(async (e) =>
        {
            try
            {
                JalmeBex_T_ProductMaterialOnKind curItem = e as JalmeBex_T_ProductMaterialOnKind;
                this.ProductMaterialOnKindItems.Remove(curItem);

                this.ProductPartRowHeight = ((this.ProductPartOnKindItems.Count) * this.ItemProductPartRowHeight) + 9;
                this.ProductMaterialRowHeight = ((this.ProductMaterialOnKindItems.Count) * this.ItemProductPartRowHeight) + 9;
            }
            catch (Exception ex)
            {

            }
        });


        /// <summary>
        /// Takes or picks a photo for the part row passed as the parameter and uploads it. The
        /// row's ImageURI reaches the database only when a save command later copies it into an
        /// on-tag record.
        /// </summary>
        public ICommand TakeAndUploadPartPictureCommand => new Command(async (e) =>
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                SelectedProductPartOnKind = e as JalmeBex_T_ProductPartOnKind;

                // Plugin.Media needs Initialize awaited before its availability flags are read.
                await CrossMedia.Current.Initialize();

                // This check runs before the choice is offered, so without a usable camera the
                // pick-from-device option is not reached either.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                    return;
                }

                // Dismissing the sheet returns null; tapping the cancel button returns its text,
                // which matches the final else-if.
                string selection = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                if (selection == null)
                    return;
                else if (selection.Equals("Chụp ảnh mới"))
                {
                    // MaxWidthHeight scales the longest side down to 600 pixels while keeping the
                    // aspect ratio, so a 4000 × 3000 photo becomes 600 × 450.
                    _mediaFile = await CrossMedia.Current.TakePhotoAsync(
                        new StoreCameraMediaOptions
                        {
                            PhotoSize = PhotoSize.MaxWidthHeight,
                            MaxWidthHeight = 600,
                            Directory = "Pictures",
                            Name = "myImage.jpg"
                        });
                }
                else if (selection.Equals("Chọn từ thiết bị"))
                {
                    _mediaFile = await CrossMedia.Current.PickPhotoAsync(
                    new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 600
                    });
                }
                else if (selection.Equals("Đóng"))
                {
                    return;
                }

                if (_mediaFile == null)
                {
                    return;
                }

                // The upload's result code is not inspected; on failure the row's ImageURI keeps
                // its previous value.
                await UploadPartImage(_mediaFile.GetStream());

            }
            catch
            {
                IsBusy = false;
            }
            finally { IsBusy = false; }
        });


        /// <summary>
        /// Follows the same flow as the part picture command, but the target is the material row
        /// and UploadMaterialImage writes the URI.
        /// </summary>
        public ICommand TakeAndUploadMaterialPictureCommand => new Command(async (e) =>
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                SelectedProductMaterialOnKind = e as JalmeBex_T_ProductMaterialOnKind;

                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                    return;
                }

                string selection = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                if (selection == null)
                    return;
                else if (selection.Equals("Chụp ảnh mới"))
                {
                    _mediaFile = await CrossMedia.Current.TakePhotoAsync(
                        new StoreCameraMediaOptions
                        {
                            PhotoSize = PhotoSize.MaxWidthHeight,
                            MaxWidthHeight = 600,
                            Directory = "Pictures",
                            Name = "myImage.jpg"
                        });
                }
                else if (selection.Equals("Chọn từ thiết bị"))
                {
                    _mediaFile = await CrossMedia.Current.PickPhotoAsync(
                    new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 600
                    });
                }
                else if (selection.Equals("Đóng"))
                {
                    return;
                }

                if (_mediaFile == null)
                {
                    return;
                }

                await UploadMaterialImage(_mediaFile.GetStream());
            }
            catch
            {
                IsBusy = false;
            }
            finally { IsBusy = false; }
        });


        /// <summary>
        /// Sets the title that SaveTagAsignCommand treats as add mode, starts from a blank tag and
        /// opens the assignment page.
        /// </summary>
        public ICommand AddCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Gán nhãn mới";

                SelectedItem = new JalmeBex_T_Tag();

                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TagAsignView());
            }
            catch (Exception ex)
            {
            }
        });

        /// <summary>
        /// Sets the title that SaveTagAsignCommand treats as edit mode and keeps the current
        /// SelectedItem. Tags whose IsOutput is false open the assignment editor; any other value
        /// opens the setup editor.
        /// </summary>
        public ICommand EditCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Chỉnh sửa nhãn";
                if (SelectedItem.IsOutput == false)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TagAsignEditView());
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductSetupEditView());
                }

            }
            catch (Exception ex)
            {
            }
        });

        /// <summary>
        /// Refuses tags whose IsOutput is true, and removes SelectedItem from Items only when the
        /// store's delete returns true, so a failed delete leaves the list unchanged.
        /// </summary>
        public ICommand DeleteCommand => new Command(async (e) =>
        {
            try
            {
                if (IsBusy)
                    return;

                if (SelectedItem.IsOutput == true)
                {
                    _toastService.ShortAlert("Hàng đã nhập kho, không thể xóa");
                    return;
                }

                if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                {
                    Items.Remove(SelectedItem);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
            finally { IsBusy = false; }
        });

        /// <summary>
        /// Blocked once CurrentStatus has reached InputCompleted. PageTitle selects the branch: the
        /// add title creates a tag and its parts, and the edit title updates the tag and rewrites
        /// matching part rows. A title matching neither saves nothing. Afterwards PageTitle falls
        /// back to the add title either way, so a second save without EditCommand runs as an add.
        /// </summary>
        public ICommand SaveTagAsignCommand => new Command(async (e) =>
        {
            try
            {
                if (IsBusy)
                    return;


                if (SelectedItem.CurrentStatus >= (long)EnumTagStatus.InputCompleted)
                {
                    _toastService.ShortAlert("Hàng đã nhập kho, không thể cập nhật");
                    return;
                }

                IsBusy = true;

                if (PageTitle == "Gán nhãn mới")
                {
                    // New tags are stamped with the current store, branch, organization and user;
                    // Quantity 1, CurrentStatus 1 and IsOutput false are their starting values.
                    SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                    // The ?. call leaves TagAsignDateEx null when TagAsignDate is null.
                    SelectedItem.TagAsignDateEx = SelectedItem.TagAsignDate?.ToString("dd-MM-yyyy HH:mm:ss");

                    this.SelectedItem.Quantity = 1;
                    this.SelectedItem.CurrentStatus = 1;
                    this.SelectedItem.IsOutput = false;

                    var item = await DataStore.AddItemAsync(SelectedItem);
                    // Parts are added only when the store returns a non-empty Id. A null return
                    // throws, and the catch leaves the form as it was.
                    if (item.Id != Guid.Empty)
                    {
                        foreach (JalmeBex_T_ProductPartOnKind item2 in ProductPartOnKindItems)
                        {
                            // Each part row becomes a new on-tag record keyed by the tag code; the
                            // row's Id is not copied.
                            JalmeBex_T_ProductPartOnTag post = new JalmeBex_T_ProductPartOnTag();
                            post.Tag = SelectedItem.Tag;
                            post.IdProductKind = item2.IdProductKind;
                            post.IdProductPart = item2.IdProductPart;
                            post.ImageURI = item2.ImageURI;
                            post.SerialNumber = item2.SerialNumber;
                            await DataStoreProductPartOnTag.AddItemAsync(post);
                        }

                        // On success the form resets to a blank tag and an empty part list, which
                        // gives a height of 9.
                        SelectedItem = new JalmeBex_T_Tag();
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        this.ProductPartRowHeight = ((this.ProductPartOnKindItems.Count) * this.ItemProductPartRowHeight) + 9;

                        _toastService.ShortAlert("Gán nhãn thành công");
                    }
                }
                else if (PageTitle == "Chỉnh sửa nhãn")
                {
                    // The tag is updated before its part rows are touched, so if a later part call
                    // fails, the tag update stays in the store.
                    await DataStore.UpdateItemAsync(SelectedItem);

                    // Loaded rows of this tag whose part code appears in the edited list are deleted before
                    // every listed part is re-added, so a part is not stored twice. Rows whose
                    // code is no longer listed stay in the store.
                    foreach (JalmeBex_T_ProductPartOnTag item in ProductPartOnTagItems)
                    {
                        IEnumerable<JalmeBex_T_ProductPartOnKind> pmkz = ProductPartOnKindItems.Where(s => s.ProductPartCode == item.ProductPartCode);
                        if (item.Tag == SelectedItem.Tag && pmkz.Any())
                        {
                            await DataStoreProductPartOnTag.DeleteItemAsync(item.Id);
                        }
                    }

                    // Every listed part is then added as a new record, including rows loaded from
                    // the store whose old record was just deleted.
                    foreach (JalmeBex_T_ProductPartOnKind item2 in ProductPartOnKindItems)
                    {
                        JalmeBex_T_ProductPartOnTag post = new JalmeBex_T_ProductPartOnTag();
                        post.Tag = SelectedItem.Tag;
                        post.IdProductKind = item2.IdProductKind;
                        post.IdProductPart = item2.IdProductPart;
                        post.ImageURI = item2.ImageURI;
                        post.SerialNumber = item2.SerialNumber;
                        await DataStoreProductPartOnTag.AddItemAsync(post);
                    }

                    SelectedItem = new JalmeBex_T_Tag();
                    ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                    this.ProductPartRowHeight = ((this.ProductPartOnKindItems.Count) * this.ItemProductPartRowHeight) + 9;

                    _toastService.ShortAlert("Sửa nhãn thành công");
                }

                this.PageTitle = "Gán nhãn mới";
            }
            catch (Exception ex)
            {
                IsBusy = false;
                this.IsLoadForAsign = false;
            }
            finally
            {
                this.IsLoadForAsign = false;
                IsBusy = false;
            }
        });

        /// <summary>
        /// Refuses tags already marked IsOutput, then sets IsOutput to true and stores the tag
        /// before rewriting its part and material rows. Unlike the assignment save, this one copies
        /// WarrantyEndDate into each new on-tag record.
        /// </summary>
        public ICommand SaveInstallCommand => new Command(async (e) =>
        {
            try
            {
                if (IsBusy)
                    return;


                if (SelectedItem.IsOutput == true)
                {
                    _toastService.ShortAlert("Hàng đã nhập kho, không thể cập nhật");
                    return;
                }

                IsBusy = true;

                // IsOutput is set on SelectedItem before the store call. After a failure
                // SelectedItem keeps the new value, so the check before it refuses a second
                // attempt.
                SelectedItem.IsOutput = true;

                await DataStore.UpdateItemAsync(SelectedItem);

                // Every loaded part row of this tag and every loaded material row is deleted before
                // the current lists are re-added, so repeated saves do not duplicate rows.
                foreach (JalmeBex_T_ProductPartOnTag item in ProductPartOnTagItems)
                {
                    if (item.Tag == SelectedItem.Tag)
                        await DataStoreProductPartOnTag.DeleteItemAsync(item.Id);
                }
                foreach (JalmeBex_T_ProductMaterialOnTag item in ProductMaterialOnTagItems)
                {
                    await DataStoreProductMaterialOnTag.DeleteItemAsync(item.Id);
                }

                foreach (JalmeBex_T_ProductPartOnKind item2 in ProductPartOnKindItems)
                {
                    JalmeBex_T_ProductPartOnTag post = new JalmeBex_T_ProductPartOnTag();
                    post.Tag = SelectedItem.Tag;
                    post.IdProductKind = item2.IdProductKind;
                    post.IdProductPart = item2.IdProductPart;
                    post.ImageURI = item2.ImageURI;
                    post.SerialNumber = item2.SerialNumber;
                    post.WarrantyEndDate = item2.WarrantyEndDate;
                    await DataStoreProductPartOnTag.AddItemAsync(post);
                }

                foreach (JalmeBex_T_ProductMaterialOnKind item2 in ProductMaterialOnKindItems)
                {
                    JalmeBex_T_ProductMaterialOnTag post = new JalmeBex_T_ProductMaterialOnTag();
                    post.Tag = SelectedItem.Tag;
                    post.IdProductKind = item2.IdProductKind;
                    post.IdProductMaterial = item2.IdProductMaterial;
                    post.ImageURI = item2.ImageURI;
                    post.SerialNumber = item2.SerialNumber;
                    post.WarrantyEndDate = item2.WarrantyEndDate;
                    await DataStoreProductMaterialOnTag.AddItemAsync(post);
                }

                // After success the form and both row lists are emptied, so both heights become 9.
                SelectedItem = new JalmeBex_T_Tag();
                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();

                this.ProductPartRowHeight = ((this.ProductPartOnKindItems.Count) * this.ItemProductPartRowHeight) + 9;
                this.ProductMaterialRowHeight = ((this.ProductMaterialOnKindItems.Count) * this.ItemProductPartRowHeight) + 9;

                _toastService.ShortAlert("Lắp đặt thành công");
            }
            catch (Exception ex)
            {
                IsBusy = false;
                this.IsLoadForInstall = false;
            }
            finally
            {
                this.IsLoadForInstall = false;
                IsBusy = false;
            }
        });

        /// <summary>
        /// Builds one receive order whose lines come from InputItems, one unit per tag, stamped with
        /// the current store and user.
        /// </summary>
        public ICommand SaveStockInputCommand => new Command(async (e) =>
        {
            // The whole order is assembled in memory and posted with a single AddItemAsync at the
            // end.
            JalmeBex_T_ReceiveOrderList receiveOrderList = new JalmeBex_T_ReceiveOrderList();

            try
            {
                receiveOrderList.ReceiveOrderDetailList = new List<JalmeBex_T_ReceiveOrderDetailEx>();

                string sTag = "";
                foreach (JalmeBex_T_Tag item0 in InputItems)
                {
                    sTag = item0.Tag;

                    // Each tag is re-read from the store by its code, so the order lines use
                    // stored product fields. If a tag is missing, the null access throws and the
                    // catch shows the error before anything has been written.
                    JalmeBex_T_Tag item = await DataStore.GetItemAsync(sTag);

                    JalmeBex_T_ReceiveOrderDetailEx item2 = new JalmeBex_T_ReceiveOrderDetailEx();
                    item2.IdProductOwner = item.IdProductOwner;
                    item2.IdProduct = item.IdProduct;
                    item2.Code = item.ProductCode;
                    item2.Name = item.ProductName;
                    item2.Tag = item.Tag;
                    item2.Quantity = 1;
                    item2.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    item2.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    item2.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    receiveOrderList.ReceiveOrderDetailList.Add(item2);
                }

                DateTime dt = DateTime.Now;

                receiveOrderList.ReceiveOrder = new JalmeBex_T_ReceiveOrder();
                // The letter S is copied literally, followed by 14 digits of local year, month,
                // day, hour, minute and second, so two orders posted in the same second get the
                // same number.
                receiveOrderList.ReceiveOrder.OrderNo = dt.ToString("SyyyyMMddHHmmss");

                // The order is created approved and unfinished, with its creation and order dates
                // both taken from dt.
                receiveOrderList.ReceiveOrder.IsExpanded = true;
                receiveOrderList.ReceiveOrder.IsApproved = true;
                receiveOrderList.ReceiveOrder.IsFinished = false;
                receiveOrderList.ReceiveOrder.CreationDate = dt;
                receiveOrderList.ReceiveOrder.CreationDateEx = dt.ToString("dd-MM-yyyy HH:mm:ss");
                receiveOrderList.ReceiveOrder.OrderDate = dt;
                receiveOrderList.ReceiveOrder.OrderDateEx = dt.ToString("dd-MM-yyyy HH:mm:ss");

                receiveOrderList.ReceiveOrder.IdReceivePerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                receiveOrderList.ReceiveOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                receiveOrderList.ReceiveOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                receiveOrderList.ReceiveOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                // Tags are moved to the selected warehouse and marked InputCompleted before the
                // order is posted. If the post or a later update fails, the updates already made
                // stay in the store.
                foreach (JalmeBex_T_Tag item in InputItems)
                {
                    item.IdWarehouse = SelectedItem.IdWarehouse;
                    item.CurrentStatus = (long)EnumTagStatus.InputCompleted;
                    item.InputDate = DateTime.Now;
                    item.InputDateEx = item.InputDate?.ToString("dd-MM-yyyy HH:mm:ss");
                    await DataStore.UpdateItemAsync(item);
                }

                var post_item = await DataStoreReceiveOrderList.AddItemAsync(receiveOrderList);
                // Only when ReturnCode equals the literal checked here is the toast shown and the
                // form and list reset; any other code leaves InputItems in place. tagListDict is
                // not cleared, so the saved tags stay filtered out of later reads until a clear
                // command runs.
                if (post_item.ReturnCode == "Thành công")
                {
                    _toastService.ShortAlert("Nhập kho thành công");
                    SelectedItem = new JalmeBex_T_Tag();
                    InputItems = new ObservableCollection<JalmeBex_T_Tag>();
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                _toastService.ShortAlert(ex.Message);
            }
            finally { IsBusy = false; }
        });


        /// <summary>
        /// Writes the chosen warehouse, the InputCompleted status and an input date to each tag in
        /// StoreMoveItems one at a time. The list is kept, and a failure partway through leaves the
        /// earlier tags updated.
        /// </summary>
        public ICommand SaveStockMoveCommand => new Command(async (e) =>
        {
            try
            {
                foreach (JalmeBex_T_Tag item in StoreMoveItems)
                {
                    item.IdWarehouse = SelectedItem.IdWarehouse;
                    item.CurrentStatus = (long)EnumTagStatus.InputCompleted;
                    item.InputDate = DateTime.Now;
                    item.InputDateEx = item.InputDate?.ToString("dd-MM-yyyy HH:mm:ss");
                    await DataStore.UpdateItemAsync(item);
                }

                _toastService.ShortAlert("Chuyển kho thành công");
            }
            catch (Exception ex)
            {
                IsBusy = false;
                _toastService.ShortAlert(ex.Message);
            }
            finally { IsBusy = false; }
        });

        /// <summary>
        /// Writes the chosen warehouse, the Lend status and a lend date to each tag in LendItems
        /// one at a time; the list is kept after saving.
        /// </summary>
        public ICommand SaveStockLendCommand => new Command(async (e) =>
        {
            try
            {
                foreach (JalmeBex_T_Tag item in LendItems)
                {
                    item.IdWarehouse = SelectedItem.IdWarehouse;
                    item.CurrentStatus = (long)EnumTagStatus.Lend;
                    item.LendDate = DateTime.Now;
                    item.LendDateEx = item.LendDate?.ToString("dd-MM-yyyy HH:mm:ss");
                    await DataStore.UpdateItemAsync(item);
                }

                _toastService.ShortAlert("Cho mượn thành công");
            }
            catch (Exception ex)
            {
                IsBusy = false;
                _toastService.ShortAlert(ex.Message);
            }
            finally { IsBusy = false; }
        });

        /// <summary>
        /// Empties tagListDict as well as the lists, so tags read earlier can be listed again.
        /// Because the dictionary is static, this also affects every other instance of the view
        /// model.
        /// </summary>
        public ICommand ClearTagForAsignCommand => new Command((e) =>
        {
            try
            {
                IsLoadForAsign = false;
                SelectedItem = new JalmeBex_T_Tag();
                tagListDict.Clear();
                CurItems = new ObservableCollection<JalmeBex_T_Tag>();
                // With the list just emptied, this sets ProductRowHeight to 0.
                this.ProductRowHeight = (CurItems.Count) * 68;
            }
            catch (Exception ex)
            {

            }
        });

        public ICommand ClearTagForInputCommand => new Command((e) =>
        {
            try
            {
                // Clears the shared tag filter and replaces the input list with an empty one.
                tagListDict.Clear();
                InputItems = new ObservableCollection<JalmeBex_T_Tag>();
                this.ProductRowHeight = (CurItems.Count) * 68;
            }
            catch (Exception ex)
            {

            }
        });

        public ICommand CloseCommand => new Command((e) =>
        {
            try
            {
                // Pops the current page from the main page's navigation stack.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch
            {
            }
        });

        /// <summary>
        /// Unlike SaveStockMoveCommand, the first of the two options here stamps GetBackDate
        /// instead of InputDate, then resets SelectedItem and empties the list; errors use the long
        /// toast.
        /// </summary>
        public ICommand ChooseStoreMoveActionCommand => new Command(async (e) =>
        {
            try
            {
                string selection = await Application.Current.MainPage.DisplayActionSheet("Xử lý chuyển kho", "Đóng", null, "Ghi nhận", "Xóa danh sách");

                if (selection == null)
                    return;
                else if (selection.Equals("Ghi nhận"))
                {
                    foreach (JalmeBex_T_Tag item in StoreMoveItems)
                    {
                        item.IdWarehouse = SelectedItem.IdWarehouse;
                        item.CurrentStatus = (long)EnumTagStatus.InputCompleted;
                        item.GetBackDate = DateTime.Now;
                        item.GetBackDateEx = item.GetBackDate?.ToString("dd-MM-yyyy HH:mm:ss");
                        await DataStore.UpdateItemAsync(item);                        
                    }

                    SelectedItem = new JalmeBex_T_Tag();
                    StoreMoveItems = new ObservableCollection<JalmeBex_T_Tag>();

                    _toastService.ShortAlert("Chuyển kho thành công");
                }
                else if (selection.Equals("Xóa danh sách"))
                {
                    StoreMoveItems = new ObservableCollection<JalmeBex_T_Tag>();
                }
            }
            catch (Exception ex)
            {
                _toastService.LongAlert(ex.Message);
            }
        });

        /// <summary>
        /// Mirrors ChooseStoreMoveActionCommand for lending: with the first option each listed tag
        /// gets the Lend status and a lend date, and the list is then emptied.
        /// </summary>
        public ICommand ChooseTagLendActionCommand => new Command(async (e) =>
        {
            try
            {
                string selection = await Application.Current.MainPage.DisplayActionSheet("Xử lý cho mượn", "Đóng", null, "Ghi nhận", "Xóa danh sách");

                if (selection == null)
                    return;
                else if (selection.Equals("Ghi nhận"))
                {
                    foreach (JalmeBex_T_Tag item in LendItems)
                    {
                        item.IdWarehouse = SelectedItem.IdWarehouse;
                        item.CurrentStatus = (long)EnumTagStatus.Lend;
                        item.LendDate = DateTime.Now;
                        item.LendDateEx = item.LendDate?.ToString("dd-MM-yyyy HH:mm:ss");
                        await DataStore.UpdateItemAsync(item);
                    }

                    SelectedItem = new JalmeBex_T_Tag();
                    LendItems = new ObservableCollection<JalmeBex_T_Tag>();

                    _toastService.ShortAlert("Cho mượn thành công");
                }
                else if (selection.Equals("Xóa danh sách"))
                {
                    LendItems = new ObservableCollection<JalmeBex_T_Tag>();
                }
            }
            catch (Exception ex)
            {
                _toastService.LongAlert(ex.Message);
            }
        });

        /// <summary>
        /// Every choice only replaces CurItems with an empty list and nothing is written to a
        /// store. tagListDict keeps its keys, so tags already read are not listed again until a
        /// clear command empties it.
        /// </summary>
        public ICommand ChooseStoreAuditActionCommand => new Command(async (e) =>
        {
            try
            {
                string selection = await Application.Current.MainPage.DisplayActionSheet("Xử lý kiểm kho", "Đóng", null, "Lưu tạm kết quả", "Hoàn thành kiểm kê", "Xóa danh sách");

                if (selection == null)
                    return;
                else if (selection.Equals("Lưu tạm kết quả"))
                {
                    CurItems = new ObservableCollection<JalmeBex_T_Tag>();
                }
                else if (selection.Equals("Hoàn thành kiểm kê"))
                {
                    CurItems = new ObservableCollection<JalmeBex_T_Tag>();
                }
                else if (selection.Equals("Xóa danh sách"))
                {
                    CurItems = new ObservableCollection<JalmeBex_T_Tag>();
                }
            }
            catch (Exception ex)
            {
                _toastService.LongAlert(ex.Message);
            }
        });


        /// <summary>
        /// Parses the storage connection string held in JalmeBexAppUserInfo, creates the container
        /// if it is missing and uploads the stream as a block blob. Returns 0 on success and -6 on
        /// any exception, in which case ImageURI is not changed.
        /// </summary>
        private async Task<long> UploadPartImage(Stream stream)
        {
            try
            {
                var connectionstring = JalmeBexAppUserInfo.StorageKey;
                var storageAccount = CloudStorageAccount.Parse(connectionstring);
                var blobClient = storageAccount.CreateCloudBlobClient();
                var container = blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();
                // A new GUID per upload means a retake never overwrites an earlier blob; the blob
                // is named with a .png extension whatever the image format, and nothing here
                // deletes older blobs.
                var id = Guid.NewGuid().ToString();

                CloudBlockBlob blockBlob = container.GetBlockBlobReference($"{id}.png");
                await blockBlob.UploadFromStreamAsync(stream);

                // AbsoluteUri is the full blob URL; only this string is kept on the row, and the
                // save commands later copy it into the on-tag record.
                this.SelectedProductPartOnKind.ImageURI = blockBlob.Uri.AbsoluteUri;
            }
            catch
            {
                return -6;
            }

            return 0;
        }

        /// <summary>
        /// Performs the same steps as UploadPartImage but writes the URI onto
        /// SelectedProductMaterialOnKind.
        /// </summary>
        private async Task<long> UploadMaterialImage(Stream stream)
        {
            try
            {
                var connectionstring = JalmeBexAppUserInfo.StorageKey;
                var storageAccount = CloudStorageAccount.Parse(connectionstring);
                var blobClient = storageAccount.CreateCloudBlobClient();
                var container = blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();
                var id = Guid.NewGuid().ToString();

                CloudBlockBlob blockBlob = container.GetBlockBlobReference($"{id}.png");
                await blockBlob.UploadFromStreamAsync(stream);

                this.SelectedProductMaterialOnKind.ImageURI = blockBlob.Uri.AbsoluteUri;
            }
            catch
            {
                return -6;
            }

            return 0;
        }

        /// <summary>
        /// Reader callback with a batch of tag reads, run under tagreadlock. Each non-empty ID is
        /// shortened with UString.Right and 9, then passed to UpdateList unless that key is already
        /// in tagListDict. The dictionary is written only later on the main thread, so reads of the
        /// same tag that arrive before that write can each reach UpdateList.
        /// </summary>
        public override void TagReadEvent(Com.Zebra.Rfid.Api3.TagData[] aryTags)
        {
            lock (tagreadlock)
            {
                try
                {
                    if (aryTags == null)
                    {
                        return;
                    }

                    for (int i = 0; i < aryTags.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(aryTags[i].TagID))
                        {
                            var xTagId = UString.Right(aryTags[i].TagID, 9);
                            if (!tagListDict.ContainsKey(xTagId))
                            {
                                UpdateList(xTagId, aryTags[i].TagSeenCount);
                            }
                        }
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Posts the work to the main thread because it changes bound collections. The add title
        /// only copies the code into SelectedItem.Tag and does not record it in tagListDict, so
        /// later reads keep overwriting it. The other titles look the tag up and append it to
        /// InputItems, StoreMoveItems, LendItems or CurItems.
        /// </summary>
        private void UpdateList(string tag, int tagSeenCount)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (PageTitle == "Gán nhãn mới")
                    {
                        this.SelectedItem.Tag = tag;
                    }
                    else if (PageTitle == "Nhập kho sản phẩm")
                    {
                        // If the tag is not in the store, tag2 is null, the next line throws and
                        // the catch drops the read. The key is not recorded, so a later read
                        // retries the lookup.
                        JalmeBex_T_Tag tag2 = await DataStore.GetItemAsync(tag);
                        tag2.Tag = tag;

                        // The key is added before the list, so when two queued reads of one tag
                        // both get this far, the second Dictionary.Add throws ArgumentException
                        // and the tag is listed only once.
                        tagListDict.Add(tag, tagSeenCount);
                        InputItems.Add(tag2);

                        ProductRowHeight = (CurItems.Count) * 68;
                    }
                    else if (PageTitle == "Chuyển kho sản phẩm")
                    {
                        JalmeBex_T_Tag tag2 = await DataStore.GetItemAsync(tag);
                        tag2.Tag = tag;

                        tagListDict.Add(tag, tagSeenCount);
                        StoreMoveItems.Add(tag2);

                        ProductRowHeight = (CurItems.Count) * 68;
                    }
                    else if (PageTitle == "Cho mượn sản phẩm")
                    {
                        JalmeBex_T_Tag tag2 = await DataStore.GetItemAsync(tag);
                        tag2.Tag = tag;

                        tagListDict.Add(tag, tagSeenCount);
                        LendItems.Add(tag2);

                        ProductRowHeight = (CurItems.Count) * 68;
                    }
                    else if (PageTitle == "Kiểm kho sản phẩm")
                    {
                        JalmeBex_T_Tag tag2 = await DataStore.GetItemAsync(tag);
                        tag2.Tag = tag;
                        tagListDict.Add(tag, tagSeenCount);
                        CurItems.Add(tag2);

                        // Five audited tags give a list height of 5 × 68 = 340.
                        ProductRowHeight = (CurItems.Count) * 68;
                    }
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Pressing the handheld trigger starts an inventory on BindableBase.rfidModel, and
        /// releasing it stops the inventory.
        /// </summary>
        public override void HHTriggerEvent(bool pressed)
        {
            if (pressed)
            {
                PerformInventory();
            }
            else
            {
                StopInventory();
            }
        }

        /// <summary>
        /// Synchronized locks the instance for the call, so a stop and a start from this view model
        /// cannot run at the same time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        void StopInventory()
        {
            BindableBase.rfidModel.StopInventory();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        void PerformInventory()
        {
            BindableBase.rfidModel.PerformInventory();
        }

        public override void StatusEvent(Com.Zebra.Rfid.Api3.Events.StatusEventData statusEvent)
        {
            var xStatusEventType = statusEvent.StatusEventType;

            if (xStatusEventType == Com.Zebra.Rfid.Api3.STATUS_EVENT_TYPE.InventoryStartEvent)
            {

            }

            var xInventoryStopEvent = statusEvent.StatusEventType;

            if (xInventoryStopEvent == Com.Zebra.Rfid.Api3.STATUS_EVENT_TYPE.InventoryStopEvent)
            {

            }
        }

        /// <summary>
        /// Passes connection changes straight to the base implementation.
        /// </summary>
        public override void ReaderConnectionEvent(bool connection)
        {
            base.ReaderConnectionEvent(connection);
        }
    }
}
