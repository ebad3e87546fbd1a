using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm;
using sApp.ViewModels;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using Microsoft.WindowsAzure.Storage;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Interfaces.Animations;
using ZXing.Net.Mobile.Forms;
using System.IO;
using Com.Zebra.Rfid.Api3;
using System.Runtime.CompilerServices;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_ProductStockViewModel))]

namespace sApp.ViewModels
{

    /// <summary>
    /// View model for the tag-assign, stock input, move, lend, audit and install screens. One
    /// instance serves all of them, and PageTitle tells UpdateList and the save paths which screen
    /// is active.
    /// </summary>
    public class JalmeBex_ProductStockViewModel : ViewModelBase
    {
        /// <summary>
        /// Static, so one dictionary is shared by every instance of this view model and survives
        /// leaving the page. Keys are the RFID keys already listed. Only ClearTagForAsignCommand
        /// and ClearTagForInputCommand empty it, so a tag read in one mode stays blocked in the
        /// others until one of those runs.
        /// </summary>
        private static Dictionary<string, int> tagListDict = new Dictionary<string, int>();

        private object tagreadlock = new object();

        private MediaFile _mediaFile;

        /// <summary>
        /// Every collection is created up front, so bindings and the Add calls in the scan handlers
        /// never see null.
        /// </summary>
        public JalmeBex_ProductStockViewModel()
        {
            SelectedItem = new Models.JalmeBex_T_Tag();

            SelectedProductStock = new JalmeBex_ProductStockGroup("New", new List<Models.JalmeBex_T_Tag>());

            Items = new ObservableCollection<Models.JalmeBex_T_Tag>();
            TagAsignItems = new ObservableCollection<Models.JalmeBex_T_Tag>();
            TagSaleItems = new ObservableCollection<Models.JalmeBex_T_Tag>();
            CurItems = new ObservableCollection<JalmeBex_T_Tag>();
            ProductPartOnKindItems = new ObservableCollection<Models.JalmeBex_T_ProductPartOnKind>();
            ProductMaterialOnKindItems = new ObservableCollection<Models.JalmeBex_T_ProductMaterialOnKind>();
            ProductPartOnTagItems = new ObservableCollection<Models.JalmeBex_T_ProductPartOnTag>();
            ProductMaterialOnTagItems = new ObservableCollection<Models.JalmeBex_T_ProductMaterialOnTag>();
            InputItems = new ObservableCollection<Models.JalmeBex_T_Tag>();
            StoreMoveItems = new ObservableCollection<Models.JalmeBex_T_Tag>();
            SaleItems = new ObservableCollection<Models.JalmeBex_T_Tag>();
            ProductStockGroupItems = new ObservableCollection<JalmeBex_ProductStockGroup>();

            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            _toastService = Xamarin.Forms.DependencyService.Get<IToastService>();
        }

        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }

        readonly IToastService _toastService;

        /// <summary>
        /// DependencyService.Get returns null when nothing is registered. In that case each read of
        /// this property builds a new store, so the store must not be relied on to keep state
        /// between calls. The same applies to the other DataStore* properties.
        /// </summary>
        public JalmeBex_IDataStore<Models.JalmeBex_T_Tag> DataStore => Xamarin.Forms.DependencyService.Get<JalmeBex_IDataStore<Models.JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();

        public JalmeBex_IDataStore<Models.JalmeBex_T_ProductKind> DataStoreProductKind => Xamarin.Forms.DependencyService.Get<JalmeBex_IDataStore<Models.JalmeBex_T_ProductKind>>() ?? new JalmeBex_ProductKindDataStore();

        public JalmeBex_IDataStore<Models.JalmeBex_T_ProductPartOnKind> DataStoreProductPartOnKind => Xamarin.Forms.DependencyService.Get<JalmeBex_IDataStore<Models.JalmeBex_T_ProductPartOnKind>>() ?? new JalmeBex_ProductPartOnKindDataStore();
        public JalmeBex_IDataStore<Models.JalmeBex_T_ProductPartOnTag> DataStoreProductPartOnTag => Xamarin.Forms.DependencyService.Get<JalmeBex_IDataStore<Models.JalmeBex_T_ProductPartOnTag>>() ?? new JalmeBex_ProductPartOnTagDataStore();
        public JalmeBex_IDataStore<Models.JalmeBex_T_ProductMaterialOnTag> DataStoreProductMaterialOnTag => Xamarin.Forms.DependencyService.Get<JalmeBex_IDataStore<Models.JalmeBex_T_ProductMaterialOnTag>>() ?? new JalmeBex_ProductMaterialOnTagDataStore();

        public JalmeBex_IDataStore<elviZo.Models.JalmeBex_T_ReceiveOrderList> DataStoreReceiveOrderList => Xamarin.Forms.DependencyService.Get<JalmeBex_IDataStore<elviZo.Models.JalmeBex_T_ReceiveOrderList>>() ?? new JalmeBex_ReceiveOrderListDataStore();

        bool _isloadforasign = false;
        bool _isloadforedit = false;
        bool _isloadfortagasign = false;
        bool _isloadforinstall = false;
        bool _isloadforinstock = false;


        string _pageTitle = "Gán nhãn mới";
        /// <summary>
        /// PageTitle is more than a caption. TagReadEvent/UpdateList, SaveTagAsignCommand,
        /// SaveTagAsign and ChooseTagAsignActionCommand all branch on these exact strings. Changing
        /// a title text changes behaviour unless every comparison is changed with it.
        /// </summary>
        public string PageTitle
        {
            get { return _pageTitle; }
            set { if (SetProperty(ref _pageTitle, value)) { RaisePropertyChanged("PageTitle"); } }
        }

        double? _popupwidth;
        public double? PopupWidth
        {
            get { return _popupwidth; }
            set { if (SetProperty(ref _popupwidth, value)) { RaisePropertyChanged("PopupWidth"); } }
        }

        double? _popupheight;
        public double? PopupHeight
        {
            get { return _popupheight; }
            set { if (SetProperty(ref _popupheight, value)) { RaisePropertyChanged("PopupHeight"); } }
        }

        double? _edititempopupwidth;
        public double? EditItemPopupWidth
        {
            get { return _edititempopupwidth; }
            set { if (SetProperty(ref _edititempopupwidth, value)) { RaisePropertyChanged("EditItemPopupWidth"); } }
        }

        double? _edititempopupheight;
        public double? EditItemPopupHeight
        {
            get { return _edititempopupheight; }
            set { if (SetProperty(ref _edititempopupheight, value)) { RaisePropertyChanged("EditItemPopupHeight"); } }
        }

        /// <summary>
        /// Height of one part or material row. Every list height is Count × this + 9, so an empty
        /// list is 9 high.
        /// </summary>
        double? _itemproductpartrowheight = 139;
        public double? ItemProductPartRowHeight
        {
            get { return _itemproductpartrowheight; }
            set { if (SetProperty(ref _itemproductpartrowheight, value)) { RaisePropertyChanged("ItemProductPartRowHeight"); } }
        }

        double? _productrowheight;
        public double? ProductRowHeight
        {
            get { return _productrowheight; }
            set { if (SetProperty(ref _productrowheight, value)) { RaisePropertyChanged("ProductRowHeight"); } }
        }

        double? _productpartrowheight = 0;
        public double? ProductPartRowHeight
        {
            get { return _productpartrowheight; }
            set { if (SetProperty(ref _productpartrowheight, value)) { RaisePropertyChanged("ProductPartRowHeight"); } }
        }

        double? _productmateialrowheight = 0;
        public double? ProductMaterialRowHeight
        {
            get { return _productmateialrowheight; }
            set { if (SetProperty(ref _productmateialrowheight, value)) { RaisePropertyChanged("ProductMaterialRowHeight"); } }
        }

        Models.JalmeBex_T_Tag _selectedItem;
        public Models.JalmeBex_T_Tag SelectedItem
        {
            get { return _selectedItem; }
            set { if (SetProperty(ref _selectedItem, value)) { RaisePropertyChanged("SelectedItem"); } }
        }

        Models.JalmeBex_T_ProductKind _selectedproductkind;
        public Models.JalmeBex_T_ProductKind SelectedProductKind
        {
            get { return _selectedproductkind; }
            set { if (SetProperty(ref _selectedproductkind, value)) { RaisePropertyChanged("SelectedProductKind"); } }
        }

        Models.JalmeBex_T_Product _selectedproduct;
        public Models.JalmeBex_T_Product SelectedProduct
        {
            get { return _selectedproduct; }
            set { if (SetProperty(ref _selectedproduct, value)) { RaisePropertyChanged("SelectedProduct"); } }
        }


        Models.JalmeBex_T_ProductPartOnKind _selectedproductpartonkind;
        public Models.JalmeBex_T_ProductPartOnKind SelectedProductPartOnKind
        {
            get { return _selectedproductpartonkind; }
            set { if (SetProperty(ref _selectedproductpartonkind, value)) { RaisePropertyChanged("SelectedProductPartOnKind"); } }
        }

        Models.JalmeBex_T_ProductMaterialOnKind _selectedproductmaterialonkind;
        public Models.JalmeBex_T_ProductMaterialOnKind SelectedProductMaterialOnKind
        {
            get { return _selectedproductmaterialonkind; }
            set { if (SetProperty(ref _selectedproductmaterialonkind, value)) { RaisePropertyChanged("SelectedProductMaterialOnKind"); } }
        }

        ObservableCollection<Models.JalmeBex_T_Tag> _tagasignitems;
        public ObservableCollection<Models.JalmeBex_T_Tag> TagAsignItems
        {
            get { return _tagasignitems; }
            set { if (SetProperty(ref _tagasignitems, value)) { RaisePropertyChanged("TagAsignItems"); } }
        }

        ObservableCollection<Models.JalmeBex_T_Tag> _taglenditems;
        public ObservableCollection<Models.JalmeBex_T_Tag> TagSaleItems
        {
            get { return _taglenditems; }
            set { if (SetProperty(ref _taglenditems, value)) { RaisePropertyChanged("TagSaleItems"); } }
        }


        ObservableCollection<Models.JalmeBex_T_Tag> _items;
        public ObservableCollection<Models.JalmeBex_T_Tag> Items
        {
            get { return _items; }
            set { if (SetProperty(ref _items, value)) { RaisePropertyChanged("Items"); } }
        }

        ObservableCollection<Models.JalmeBex_T_Tag> _curItems;
        public ObservableCollection<Models.JalmeBex_T_Tag> CurItems
        {
            get { return _curItems; }
            set { if (SetProperty(ref _curItems, value)) { RaisePropertyChanged("CurItems"); } }
        }

        ObservableCollection<Models.JalmeBex_T_Tag> _inputitems;
        public ObservableCollection<Models.JalmeBex_T_Tag> InputItems
        {
            get { return _inputitems; }
            set { if (SetProperty(ref _inputitems, value)) { RaisePropertyChanged("InputItems"); } }
        }

        ObservableCollection<Models.JalmeBex_T_Tag> _storemoveitems;
        public ObservableCollection<Models.JalmeBex_T_Tag> StoreMoveItems
        {
            get { return _storemoveitems; }
            set { if (SetProperty(ref _storemoveitems, value)) { RaisePropertyChanged("StoreMoveItems"); } }
        }

        ObservableCollection<Models.JalmeBex_T_Tag> _saleitems;
        public ObservableCollection<Models.JalmeBex_T_Tag> SaleItems
        {
            get { return _saleitems; }
            set { if (SetProperty(ref _saleitems, value)) { RaisePropertyChanged("SaleItems"); } }
        }

        ObservableCollection<Models.JalmeBex_T_ProductPartOnKind> _productpartonkinditems;
        public ObservableCollection<Models.JalmeBex_T_ProductPartOnKind> ProductPartOnKindItems
        {
            get { return _productpartonkinditems; }
            set { if (SetProperty(ref _productpartonkinditems, value)) { RaisePropertyChanged("ProductPartOnKindItems"); } }
        }

        ObservableCollection<Models.JalmeBex_T_ProductPartOnTag> _productpartontagitems;
        public ObservableCollection<Models.JalmeBex_T_ProductPartOnTag> ProductPartOnTagItems
        {
            get { return _productpartontagitems; }
            set { if (SetProperty(ref _productpartontagitems, value)) { RaisePropertyChanged("ProductPartOnTagItems"); } }
        }

        ObservableCollection<Models.JalmeBex_T_ProductMaterialOnKind> _productmaterialonkinditems;
        public ObservableCollection<Models.JalmeBex_T_ProductMaterialOnKind> ProductMaterialOnKindItems
        {
            get { return _productmaterialonkinditems; }
            set { if (SetProperty(ref _productmaterialonkinditems, value)) { RaisePropertyChanged("ProductMaterialOnKindItems"); } }
        }

        ObservableCollection<Models.JalmeBex_T_ProductMaterialOnTag> _productmaterialontagitems;
        public ObservableCollection<Models.JalmeBex_T_ProductMaterialOnTag> ProductMaterialOnTagItems
        {
            get { return _productmaterialontagitems; }
            set { if (SetProperty(ref _productmaterialontagitems, value)) { RaisePropertyChanged("ProductMaterialOnTagItems"); } }
        }

        ObservableCollection<JalmeBex_ProductStockGroup> _productstockgroupitems;
        public ObservableCollection<JalmeBex_ProductStockGroup> ProductStockGroupItems
        {
            get { return _productstockgroupitems; }
            set { if (SetProperty(ref _productstockgroupitems, value)) { RaisePropertyChanged("ProductStockGroupItems"); } }
        }

        JalmeBex_ProductStockGroup _selectedproductstock;
        public JalmeBex_ProductStockGroup SelectedProductStock
        {
            get { return _selectedproductstock; }
            set { if (SetProperty(ref _selectedproductstock, value)) { RaisePropertyChanged("SelectedProductStock"); } }
        }

        public bool IsLoadForAsign
        {
            get { return _isloadforasign; }
            set { if (SetProperty(ref _isloadforasign, value)) { RaisePropertyChanged("IsLoadForAsign"); } }
        }

        public bool IsLoadForEdit
        {
            get { return _isloadforedit; }
            set { if (SetProperty(ref _isloadforedit, value)) { RaisePropertyChanged("IsLoadForEdit"); } }
        }

        public bool IsLoadForTagAsign
        {
            get { return _isloadfortagasign; }
            set { if (SetProperty(ref _isloadfortagasign, value)) { RaisePropertyChanged("IsLoadForTagAsign"); } }
        }

        public bool IsLoadForInstall
        {
            get { return _isloadforinstall; }
            set { if (SetProperty(ref _isloadforinstall, value)) { RaisePropertyChanged("IsLoadForInstall"); } }
        }

        public bool IsLoadForInStock
        {
            get { return _isloadforinstock; }
            set { if (SetProperty(ref _isloadforinstock, value)) { RaisePropertyChanged("IsLoadForInStock"); } }
        }

        bool? _ishowclosebutton = false;
        public bool? IsShowCloseButton
        {
            get { return _ishowclosebutton; }
            set { if (SetProperty(ref _ishowclosebutton, value)) { RaisePropertyChanged("IsShowCloseButton"); } }
        }


        public ICommand LoadDataForAsignCommand
        {
            get
            {
                return new Command(async (e) =>
                {

                    if (IsBusy)
                        return;
                    if (IsLoadForAsign)
                        return;

                    IsBusy = true;
                    IsLoadForAsign = true;

                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double currentwidth = mainDisplayInfo.Density;
                        double popupwidthratio = 0.75;
                        double edititempopupheightratio = 0.3333333432674408;
                        double edititempopupwidthratio = 0.75;

                        // Density turns pixels into layout units. For example, a screen 1920
                        // pixels high at density 3 is 640 units, so the popup is 0.75 × 640 = 480
                        // units high.
                        PopupHeight = mainDisplayInfo.Height / currentwidth * popupwidthratio;
                        PopupWidth = mainDisplayInfo.Width / currentwidth * popupwidthratio;
                        // The edit popup takes about a third of the screen height. On the 640-unit
                        // example that is about 213 units.
                        EditItemPopupHeight = mainDisplayInfo.Height / currentwidth * edititempopupheightratio;
                        EditItemPopupWidth = mainDisplayInfo.Width / currentwidth * edititempopupwidthratio;

                        SelectedItem = new Models.JalmeBex_T_Tag();
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                        ProductPartOnKindItems = new ObservableCollection<Models.JalmeBex_T_ProductPartOnKind>();
                        // The list is empty here, so the height is 0 × 139 + 9 = 9.
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;

                        ProductMaterialOnKindItems = new ObservableCollection<Models.JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;

                        IsAExpanded = true;
                        IsBExpanded = false;
                        IsCExpanded = false;
                        IsDExpanded = false;
                        IsEExpanded = false;

                        PageTitle = "Gán nhãn mới";
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand LoadDataForInputCommand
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
                        double currentwidth = mainDisplayInfo.Density;
                        double popupwidthratio = 0.75;
                        double edititempopupheightratio = 0.3333333432674408;
                        double edititempopupwidthratio = 0.75;

                        PopupHeight = mainDisplayInfo.Height / currentwidth * popupwidthratio;
                        PopupWidth = mainDisplayInfo.Width / currentwidth * popupwidthratio;
                        EditItemPopupHeight = mainDisplayInfo.Height / currentwidth * edititempopupheightratio;
                        EditItemPopupWidth = mainDisplayInfo.Width / currentwidth * edititempopupwidthratio;

                        SelectedItem = new Models.JalmeBex_T_Tag();
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                        ProductPartOnKindItems = new ObservableCollection<Models.JalmeBex_T_ProductPartOnKind>();
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;

                        ProductMaterialOnKindItems = new ObservableCollection<Models.JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;

                        PageTitle = "Nhập kho sản phẩm";
                        // Each product row is 68 high, so 5 items give 340.
                        ProductRowHeight = CurItems.Count * 68;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand LoadDataForStoreMoveCommand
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
                        double currentwidth = mainDisplayInfo.Density;
                        double popupwidthratio = 0.75;

                        PopupHeight = mainDisplayInfo.Height / currentwidth * popupwidthratio;
                        PopupWidth = mainDisplayInfo.Width / currentwidth * popupwidthratio;

                        PageTitle = "Chuyển kho sản phẩm";
                        ProductRowHeight = StoreMoveItems.Count * 68;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand LoadDataForLendCommand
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
                        double currentwidth = mainDisplayInfo.Density;
                        double popupwidthratio = 0.75;

                        PopupHeight = mainDisplayInfo.Height / currentwidth * popupwidthratio;
                        PopupWidth = mainDisplayInfo.Width / currentwidth * popupwidthratio;

                        PageTitle = "Cho mượn sản phẩm";
                        ProductRowHeight = SaleItems.Count * 68;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand LoadDataForAuditCommand
        {
            get
            {
                return new Command(async (e) =>
                {

                    // The title is set before the busy check. The RFID reads therefore switch to
                    // audit mode even when the rest of the load is skipped.
                    PageTitle = "Kiểm kho sản phẩm";
                    ProductRowHeight = CurItems.Count * 68;

                    if (IsBusy)
                        return;

                    IsBusy = true;

                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double currentwidth = mainDisplayInfo.Density;
                        double popupwidthratio = 0.75;
                        double edititempopupheightratio = 0.3333333432674408;
                        double edititempopupwidthratio = 0.75;

                        PopupHeight = mainDisplayInfo.Height / currentwidth * popupwidthratio;
                        PopupWidth = mainDisplayInfo.Width / currentwidth * popupwidthratio;
                        EditItemPopupHeight = mainDisplayInfo.Height / currentwidth * edititempopupheightratio;
                        EditItemPopupWidth = mainDisplayInfo.Width / currentwidth * edititempopupwidthratio;

                        SelectedItem = new Models.JalmeBex_T_Tag();
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                        ProductPartOnKindItems = new ObservableCollection<Models.JalmeBex_T_ProductPartOnKind>();
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;

                        ProductMaterialOnKindItems = new ObservableCollection<Models.JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand ScanQR2TagAsignCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;

                        string sQR = string.Empty;
                        bool scanHandled = false;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét gán nhãn";
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(scanner);
                        // The handler is attached after the scanner page is pushed. It runs once
                        // per decoded code, on the scanner's thread, long after this command has
                        // returned.
                        scanner.OnScanResult += (result) =>
                        {
                            // Navigation and the bound collections must be touched on the UI
                            // thread, so all work on the result is posted there.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                sQR = result.Text;
                                if (scanHandled)
                                    return;
                                scanHandled = true;
                                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

                                JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(sQR);
                                if (_tag != null)
                                {
                                    SelectedItem = _tag;

                                    var itemspart = await DataStoreProductPartOnTag.GetItemsAsync();
                                    // ProductPartOnTagItems keeps every row returned, for all
                                    // tags. Only ProductPartOnKindItems is filtered to this tag.
                                    ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(itemspart);

                                    ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();

                                    foreach (var item in itemspart)
                                    {
                                        // The stored part rows are copied into
                                        // ProductPartOnKindItems so that the new-tag and edit
                                        // screens share one editor list. Id keeps the stored row's
                                        // Id.
                                        if (item.Tag == SelectedItem.Tag)
                                        {
                                            item.ChosenCaption = "";
                                            item.ChosenColor = "White";
                                            item.IsDisplayExtra = false;

                                            JalmeBex_T_ProductPartOnKind _productpartonkind = new JalmeBex_T_ProductPartOnKind();
                                            _productpartonkind.Id = item.Id;
                                            _productpartonkind.IdProductKind = item.IdProductKind;
                                            _productpartonkind.IdProductPart = item.IdProductPart;
                                            _productpartonkind.ProductPartCode = item.ProductPartCode;
                                            _productpartonkind.ProductPartName = item.ProductPartName;
                                            _productpartonkind.SerialNumber = item.SerialNumber;
                                            _productpartonkind.ImageURI = item.ImageURI;

                                            ProductPartOnKindItems.Add(_productpartonkind);
                                        }
                                    }

                                    // With 3 parts and the default row height of 139, the height
                                    // is 3 × 139 + 9 = 426. If ItemProductPartRowHeight is null,
                                    // the result is null.
                                    double count = ProductPartOnKindItems.Count;
                                    double? height = ItemProductPartRowHeight * count;
                                    double width = 1 * 9;
                                    ProductPartRowHeight = height + width;

                                    PageTitle = "Chỉnh sửa nhãn";
                                }
                                else
                                {
                                    // Every "X" is removed from the extracted part before it
                                    // becomes the serial number. For example, "XX0012X" becomes
                                    // "0012".
                                    string iciarecode = UString.Right(sQR, 14);
                                    while (iciarecode.Contains("X")) iciarecode = iciarecode.Replace("X", "");

                                    SelectedItem = new Models.JalmeBex_T_Tag();
                                    SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                                    SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                                    SelectedItem.Tag = sQR;
                                    SelectedItem.ProductKindCode = UString.Left(sQR, 6);
                                    SelectedItem.SerialNumber = iciarecode;
                                    // An unknown kind code gives Guid.Empty and an empty name.
                                    // ChooseProductCommand treats Guid.Empty as no kind chosen and
                                    // does nothing.
                                    SelectedItem.IdProductKind = JalmeBexAppUserInfo.ProductKind.ContainsKey(SelectedItem.ProductKindCode) ? JalmeBexAppUserInfo.ProductKind[SelectedItem.ProductKindCode].Id : new Guid();
                                    SelectedItem.ProductKindName = JalmeBexAppUserInfo.ProductKind.ContainsKey(SelectedItem.ProductKindCode) ? JalmeBexAppUserInfo.ProductKind[SelectedItem.ProductKindCode].Name : "";

                                    ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(JalmeBexAppUserInfo.ProductPartOnKindItems.Where(s => s.ProductKindCode == SelectedItem.ProductKindCode));
                                    ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;

                                    ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(JalmeBexAppUserInfo.ProductMaterialOnKindItems.Where(s => s.ProductKindCode == SelectedItem.ProductKindCode));
                                    ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;

                                    PageTitle = "Gán nhãn mới";
                                }
                            });
                        };

                        // The scan result arrives later through the handler, so the busy flag only
                        // covers opening the scanner. It does not block commands while the scanner
                        // is open.
                        IsBusy = false;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                });
            }
        }

        public ICommand ScanQR4TagCheckingCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;

                        string sQR = string.Empty;
                        bool scanHandled = false;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét QR sản phẩm";
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(scanner);
                        scanner.OnScanResult += (result) =>
                        {
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                sQR = result.Text;
                                // Only 20-character codes are accepted. Any other code returns
                                // without popping, so the scanner stays open and keeps reading.
                                if (sQR.Length != 20)
                                    return;

                                if (scanHandled)
                                    return;
                                scanHandled = true;
                                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

                                JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(sQR);
                                if (_tag != null)
                                {
                                    SelectedItem = _tag;

                                    var itemspart = await DataStoreProductPartOnTag.GetItemsAsync();
                                    ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(itemspart);

                                    ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();

                                    foreach (var item in itemspart)
                                    {
                                        if (item.Tag == SelectedItem.Tag)
                                        {
                                            item.ChosenCaption = "";
                                            item.ChosenColor = "White";
                                            item.IsDisplayExtra = false;

                                            JalmeBex_T_ProductPartOnKind _productpartonkind = new JalmeBex_T_ProductPartOnKind();
                                            _productpartonkind.Id = item.Id;
                                            _productpartonkind.IdProductKind = item.IdProductKind;
                                            _productpartonkind.IdProductPart = item.IdProductPart;
                                            _productpartonkind.ProductPartCode = item.ProductPartCode;
                                            _productpartonkind.ProductPartName = item.ProductPartName;
                                            _productpartonkind.SerialNumber = item.SerialNumber;
                                            _productpartonkind.ImageURI = item.ImageURI;

                                            ProductPartOnKindItems.Add(_productpartonkind);
                                        }
                                    }

                                    double count = ProductPartOnKindItems.Count;
                                    double? height = ItemProductPartRowHeight * count;
                                    double width = 1 * 9;
                                    ProductPartRowHeight = height + width;
                                }
                            });
                        };

                        IsBusy = false;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                });
            }
        }

        public ICommand SearchQR2TagAsignCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;

                        string sQR = SelectedItem.Tag;
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                        JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(sQR);
                        if (_tag != null)
                        {
                            SelectedItem = _tag;

                            var itemspart = await DataStoreProductPartOnTag.GetItemsAsync();
                            ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(itemspart);

                            ProductPartOnKindItems.Clear();

                            foreach (var item in itemspart)
                            {
                                if (item.Tag == SelectedItem.Tag)
                                {
                                    item.ChosenCaption = "";
                                    item.ChosenColor = "White";
                                    item.IsDisplayExtra = false;

                                    JalmeBex_T_ProductPartOnKind _productpartonkind = new JalmeBex_T_ProductPartOnKind();
                                    _productpartonkind.Id = item.Id;
                                    _productpartonkind.IdProductKind = item.IdProductKind;
                                    _productpartonkind.IdProductPart = item.IdProductPart;
                                    _productpartonkind.ProductPartCode = item.ProductPartCode;
                                    _productpartonkind.ProductPartName = item.ProductPartName;
                                    _productpartonkind.SerialNumber = item.SerialNumber;
                                    _productpartonkind.ImageURI = item.ImageURI;

                                    ProductPartOnKindItems.Add(_productpartonkind);
                                }
                            }

                            // The literal 139 matches the ItemProductPartRowHeight default. The
                            // height is computed from the list, so changing one without the other
                            // gives different heights on different screens.
                            ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;
                            PageTitle = "Chỉnh sửa nhãn";
                        }
                        else
                        {
                            string iciarecode = UString.Right(sQR, 14);
                            while (iciarecode.Contains("X")) iciarecode = iciarecode.Replace("X", "");

                            SelectedItem = new Models.JalmeBex_T_Tag();
                            SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                            SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                            SelectedItem.Tag = sQR;
                            SelectedItem.ProductKindCode = UString.Left(sQR, 6);
                            SelectedItem.SerialNumber = iciarecode;
                            // Unlike the scan path, the kind is indexed directly. An unknown kind
                            // code throws KeyNotFoundException, and the catch ends the search with
                            // SelectedItem holding the tag and serial but no kind.
                            SelectedItem.IdProductKind = JalmeBexAppUserInfo.ProductKind[SelectedItem.ProductKindCode].Id;
                            SelectedItem.ProductKindName = JalmeBexAppUserInfo.ProductKind[SelectedItem.ProductKindCode].Name;

                            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(JalmeBexAppUserInfo.ProductPartOnKindItems.Where(s => s.ProductKindCode == SelectedItem.ProductKindCode));
                            ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;

                            ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(JalmeBexAppUserInfo.ProductMaterialOnKindItems.Where(s => s.ProductKindCode == SelectedItem.ProductKindCode));
                            ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * 139 + 9;

                            PageTitle = "Gán nhãn mới";
                        }
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                });
            }
        }

        public ICommand ScanQR2FillOutForInstallCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                            return;


                        // Set before the scanner opens so that LoadDataForInstallCommand leaves
                        // the scanned data alone when this page shows again.
                        IsLoadForInstall = true;
                        IsBusy = true;

                        string sQR = string.Empty;
                        bool scanHandled = false;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét QR";
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(scanner);
                        scanner.OnScanResult += (result) =>
                        {
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                sQR = result.Text;
                                // Same 20-character rule as ScanQR4TagCheckingCommand.
                                // SaveInstallCommand also refuses tags shorter than 20.
                                if (sQR.Length != 20)
                                    return;

                                if (scanHandled)
                                    return;
                                scanHandled = true;
                                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

                                JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(sQR);
                                if (_tag != null)
                                {
                                    SelectedItem = _tag;

                                    var itemspart = await DataStoreProductPartOnTag.GetItemsAsync();
                                    ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(itemspart);

                                    var itemsmaterial = await DataStoreProductMaterialOnTag.GetItemsAsync();
                                    ProductMaterialOnTagItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnTag>(itemsmaterial);

                                    ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();

                                    foreach (var item in itemspart)
                                    {
                                        if (item.Tag == SelectedItem.Tag)
                                        {
                                            item.ChosenCaption = "";
                                            item.ChosenColor = "White";
                                            item.IsDisplayExtra = false;

                                            JalmeBex_T_ProductPartOnKind _productpartonkind = new JalmeBex_T_ProductPartOnKind();
                                            _productpartonkind.Id = item.Id;
                                            _productpartonkind.IdProductKind = item.IdProductKind;
                                            _productpartonkind.IdProductPart = item.IdProductPart;
                                            _productpartonkind.ProductPartCode = item.ProductPartCode;
                                            _productpartonkind.ProductPartName = item.ProductPartName;
                                            _productpartonkind.SerialNumber = item.SerialNumber;
                                            _productpartonkind.ImageURI = item.ImageURI;
                                            // The warranty end dates are copied here because
                                            // SaveInstallCommand writes WarrantyEndDate back to
                                            // the stored rows.
                                            _productpartonkind.WarrantyEndDate = item.WarrantyEndDate;
                                            _productpartonkind.WarrantyEndDateEx = item.WarrantyEndDateEx;

                                            ProductPartOnKindItems.Add(_productpartonkind);
                                        }
                                    }

                                    // The kind's default materials are used only when the store
                                    // returns no material rows for any tag. Otherwise only rows
                                    // for this tag are copied.
                                    if (itemsmaterial == null || itemsmaterial.Count() == 0)
                                    {
                                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(JalmeBexAppUserInfo.ProductMaterialOnKindItems.Where(s => s.ProductKindCode == SelectedItem.ProductKindCode));
                                    }
                                    else
                                    {
                                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();

                                        foreach (var item in itemsmaterial)
                                        {
                                            if (item.Tag == SelectedItem.Tag)
                                            {
                                                item.ChosenCaption = "";
                                                item.ChosenColor = "White";
                                                item.IsDisplayExtra = false;

                                                JalmeBex_T_ProductMaterialOnKind _productmaterialonkind = new JalmeBex_T_ProductMaterialOnKind();
                                                _productmaterialonkind.Id = item.Id;
                                                _productmaterialonkind.IdProductKind = item.IdProductKind;
                                                _productmaterialonkind.IdProductMaterial = item.IdProductMaterial;
                                                _productmaterialonkind.ProductMaterialCode = item.ProductMaterialCode;
                                                _productmaterialonkind.ProductMaterialName = item.ProductMaterialName;
                                                _productmaterialonkind.SerialNumber = item.SerialNumber;
                                                _productmaterialonkind.ImageURI = item.ImageURI;
                                                _productmaterialonkind.WarrantyEndDate = item.WarrantyEndDate;
                                                _productmaterialonkind.WarrantyEndDateEx = item.WarrantyEndDateEx;

                                                ProductMaterialOnKindItems.Add(_productmaterialonkind);
                                            }
                                        }

                                    }

                                    double countpart = ProductPartOnKindItems.Count;
                                    double? heightpart = ItemProductPartRowHeight * countpart;
                                    double widthpart = 1 * 9;
                                    ProductPartRowHeight = heightpart + widthpart;

                                    double countmaterial = ProductMaterialOnKindItems.Count;
                                    double? heightmaterial = ItemProductPartRowHeight * countmaterial;
                                    double widthmaterial = 1 * 9;
                                    ProductMaterialRowHeight = heightmaterial + widthmaterial;
                                }
                            });
                        };

                        IsBusy = false;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                });
            }
        }

        public ICommand ScanTagForInputCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;

                        string sQR = string.Empty;
                        bool scanHandled = false;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét QR nhập kho sản phẩm";
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(scanner);
                        scanner.OnScanResult += (result) =>
                        {
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                sQR = result.Text;

                                if (scanHandled)
                                    return;
                                scanHandled = true;
                                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

                                JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(sQR);
                                if (_tag != null)
                                {
                                    // There is no duplicate check on this path. Scanning the same
                                    // code twice lists the tag twice; only RFID reads go through
                                    // tagListDict.
                                    InputItems.Add(_tag);
                                    ProductRowHeight = CurItems.Count * 68;
                                }
                            });
                        };

                        IsBusy = false;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                });
            }
        }

        public ICommand ScanTagForStoreMoveCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;

                        string sQR = string.Empty;
                        bool scanHandled = false;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét QR chuyển kho sản phẩm";
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(scanner);
                        scanner.OnScanResult += (result) =>
                        {
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                sQR = result.Text;

                                if (scanHandled)
                                    return;
                                scanHandled = true;
                                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

                                JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(sQR);
                                if (_tag != null)
                                {
                                    // Unknown codes are ignored without a message. Known tags are
                                    // added even if already listed.
                                    StoreMoveItems.Add(_tag);
                                    ProductRowHeight = CurItems.Count * 68;
                                }
                            });
                        };

                        IsBusy = false;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                });
            }
        }

        public ICommand ScanTagForLendCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;

                        string sQR = string.Empty;
                        bool scanHandled = false;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét QR cho mượn sản phẩm";
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(scanner);
                        scanner.OnScanResult += (result) =>
                        {
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                sQR = result.Text;

                                if (scanHandled)
                                    return;
                                scanHandled = true;
                                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

                                JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(sQR);
                                if (_tag != null)
                                {
                                    SaleItems.Add(_tag);
                                    ProductRowHeight = CurItems.Count * 68;
                                }
                            });
                        };

                        IsBusy = false;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                });
            }
        }

        public ICommand ScanTagForAuditCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;

                        string sQR = string.Empty;
                        bool scanHandled = false;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét QR kiểm kê sản phẩm";
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(scanner);
                        scanner.OnScanResult += (result) =>
                        {
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                sQR = result.Text;

                                if (scanHandled)
                                    return;
                                scanHandled = true;
                                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

                                JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(sQR);
                                if (_tag != null)
                                {
                                    CurItems.Add(_tag);
                                    ProductRowHeight = CurItems.Count * 68;
                                }
                            });
                        };

                        IsBusy = false;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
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
                return new Command(async (e) =>
                {
                    try
                    {
                        JalmeBex_ProductKindChooseView _picktypepopup = new JalmeBex_ProductKindChooseView("Gán nhãn mới");
                        ScaleAnimation animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        _picktypepopup.Animation = animation;
                        await PopupNavigation.PushAsync(_picktypepopup, true);

                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }

        [Obsolete]
        public ICommand ChooseProductModelCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        JalmeBex_ProductModelChooseView _picktypepopup = new JalmeBex_ProductModelChooseView("Gán nhãn mới", (Guid)SelectedItem.IdProductKind);
                        ScaleAnimation animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        _picktypepopup.Animation = animation;
                        await PopupNavigation.PushAsync(_picktypepopup, true);

                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }

        public ICommand ChooseProductCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // Guid.Empty means no kind chosen, as set by the scan path for unknown kind
                    // codes. The product picker needs a kind, so nothing opens without one.
                    if (SelectedItem == null
                        || SelectedItem.IdProductKind == null
                        || SelectedItem.IdProductKind == new Guid())
                    {
                        return;
                    }

                    // IdProductModel must be set as well. Casting a null Guid? throws, and this
                    // command has no catch.
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(
                            new JalmeBex_ProductChooseOneView("Gán nhãn mới",
                                                          (Guid)SelectedItem.IdProductKind,
                                                          (Guid)SelectedItem.IdProductModel
                        ));
                });
            }
        }

        [Obsolete]
        public ICommand ChooseManufactureCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        JalmeBex_ManufactureChooseView _picktypepopup = new JalmeBex_ManufactureChooseView("Gán nhãn mới");
                        ScaleAnimation animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        _picktypepopup.Animation = animation;
                        await PopupNavigation.PushAsync(_picktypepopup, true);

                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }

        [Obsolete]
        public ICommand ChooseProductOwnerCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        JalmeBex_ProductOwnerChooseView _picktypepopup = new JalmeBex_ProductOwnerChooseView("Gán nhãn mới");
                        ScaleAnimation animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        _picktypepopup.Animation = animation;
                        await PopupNavigation.PushAsync(_picktypepopup, true);
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand ChooseCustomerCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Lắp đặt"));
                });
            }
        }

        [Obsolete]
        public ICommand ChooseBorrowPersonCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Cho mượn sản phẩm"));
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        [Obsolete]
        public ICommand AddProductPartOnTagCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        JalmeBex_ProductPartOnTagAddView _picktypepopup = new JalmeBex_ProductPartOnTagAddView("Gán nhãn");
                        ScaleAnimation animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        _picktypepopup.Animation = animation;
                        await PopupNavigation.PushAsync(_picktypepopup, true);
                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }

        [Obsolete]
        public ICommand EditProductPartOnTagCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        JalmeBex_ProductPartOnTagEditView _editpopup = new JalmeBex_ProductPartOnTagEditView("Gán nhãn mới", SelectedProductPartOnKind.ProductPartName);
                        ScaleAnimation animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        _editpopup.Animation = animation;
                        await PopupNavigation.PushAsync(_editpopup, true);

                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }

        public ICommand DeleteProductPartOnTagCommand
        {
            get
            {
                return new Command(async (e) =>
                {

                    try
                    {
                        var _partonkind = e as JalmeBex_T_ProductPartOnKind;

                        // Only the editor list changes here. The stored part rows change when the
                        // tag is saved.
                        ProductPartOnKindItems.Remove(_partonkind);
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;

                    }
                    catch (Exception ex)
                    {
                        var mess = ex.Message;
                    }

                });
            }
        }

        [Obsolete]
        public ICommand AddProductMaterialOnTagAsignCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        JalmeBex_ProductMaterialOnTagAddView _picktypepopup = new JalmeBex_ProductMaterialOnTagAddView("Gán nhãn");
                        ScaleAnimation animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        _picktypepopup.Animation = animation;
                        await PopupNavigation.PushAsync(_picktypepopup, true);
                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }

        [Obsolete]
        public ICommand EditProductMaterialOnTagCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        JalmeBex_ProductMaterialOnTagEditView _editpopup = new JalmeBex_ProductMaterialOnTagEditView("Gán nhãn");
                        ScaleAnimation animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        _editpopup.Animation = animation;
                        await PopupNavigation.PushAsync(_editpopup, true);
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand DeleteProductMaterialOnTagCommand
        {
            get
            {
                return new Command(async (e) =>
                {

                    try
                    {
                        var _materialonkind = e as JalmeBex_T_ProductMaterialOnKind;
                        // Only the editor list changes here; the stored material rows change on
                        // the next install save.
                        ProductMaterialOnKindItems.Remove(_materialonkind);
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;

                    }
                    catch (Exception ex)
                    {
                        var mess = ex.Message;
                    }

                });
            }
        }

        public ICommand TakeAndUploadPartPictureCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;

                        // The tapped row comes in as the command parameter. It must be stored
                        // before the upload, because UploadPartImage writes the image URI into
                        // SelectedProductPartOnKind.
                        SelectedProductPartOnKind = e as JalmeBex_T_ProductPartOnKind;

                        await CrossMedia.Current.Initialize();

                        // The camera check runs before the choice is offered. On a device without
                        // a camera, picking from the gallery is refused as well.
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {

                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                            return;
                        }

                        // The cancel button returns its own caption, "Đóng", and dismissing the
                        // sheet returns null. Both end the command without a photo.
                        var action = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                        switch (action)
                        {
                            case null:
                                return;
                            case "Chụp ảnh mới":

                                // MaxWidthHeight scales the photo so its longer side is at most
                                // 600 pixels. For example, 3000 × 2000 becomes 600 × 400.
                                MediaFile mediafile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                                {
                                    PhotoSize = PhotoSize.MaxWidthHeight,
                                    Directory = "Pictures",
                                    Name = "myImage.jpg",
                                    MaxWidthHeight = 600
                                });
                                _mediaFile = mediafile;
                                break;
                            case "Chọn từ thiết bị":
                                PickMediaOptions pickmediaoptions = new PickMediaOptions();
                                pickmediaoptions.PhotoSize = PhotoSize.MaxWidthHeight;
                                pickmediaoptions.MaxWidthHeight = 600;
                                mediafile = await CrossMedia.Current.PickPhotoAsync(pickmediaoptions);
                                _mediaFile = mediafile;
                                break;
                            case "Đóng":
                                return;

                        }

                        // The camera or picker returns null when the user backs out, and then
                        // nothing is uploaded.
                        if (_mediaFile == null)
                            return;

                        // The upload result is not checked. On failure the part keeps its old
                        // ImageURI and no message is shown.
                        await UploadPartImage(_mediaFile.GetStream());




                    }
                    catch
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                });
            }
        }

        public ICommand TakeAndUploadMaterialPictureCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                            return;

                        IsBusy = true;

                        // Same as the part command: the tapped material row must be stored before
                        // UploadMaterialImage writes its image URI.
                        SelectedProductMaterialOnKind = e as JalmeBex_T_ProductMaterialOnKind;

                        await CrossMedia.Current.Initialize();

                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {

                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                            return;
                        }

                        var action = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                        switch (action)
                        {
                            case null:
                                return;
                            case "Chụp ảnh mới":

                                MediaFile mediafile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                                {
                                    PhotoSize = PhotoSize.MaxWidthHeight,
                                    Directory = "Pictures",
                                    Name = "myImage.jpg",
                                    MaxWidthHeight = 600
                                });
                                _mediaFile = mediafile;
                                break;
                            case "Chọn từ thiết bị":
                                PickMediaOptions pickmediaoptions = new PickMediaOptions();
                                pickmediaoptions.PhotoSize = PhotoSize.MaxWidthHeight;
                                pickmediaoptions.MaxWidthHeight = 600;
                                mediafile = await CrossMedia.Current.PickPhotoAsync(pickmediaoptions);
                                _mediaFile = mediafile;
                                break;
                            case "Đóng":
                                return;

                        }

                        if (_mediaFile == null)
                            return;

                        await UploadMaterialImage(_mediaFile.GetStream());




                    }
                    catch
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                });
            }
        }

        public ICommand AddCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        PageTitle = "Gán nhãn mới";

                        SelectedItem = new Models.JalmeBex_T_Tag();

                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TagAsignView());
                    }
                    catch (Exception)
                    {
                    }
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
                        PageTitle = "Chỉnh sửa nhãn";

                        if (SelectedItem.IsOutput == false)
                        {
                            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(
                                    new JalmeBex_TagAsignEditView(SelectedItem, true));
                        }
                        else
                        {
                            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(
                                new JalmeBex_ProductSetupEditView(SelectedItem, true));
                        }

                    }
                    catch (Exception)
                    {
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
                        if (IsBusy)
                            return;

                        // Only users whose UserFunction is exactly "Quản lý" may delete. Others
                        // get a toast and nothing is touched.
                        if (JalmeBexAppUserInfo.CurUser.UserFunction != "Quản lý")
                        {
                            _toastService.ShortAlert("Người dùng không có quyền xóa");
                            return;
                        }

                        // Installed items (IsOutput true) cannot be deleted from stock.
                        if (SelectedItem.IsOutput == true)
                        {
                            _toastService.ShortAlert("Hàng đã lắp đặt, không thể xóa");
                            return;
                        }

                        string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(
                            "Xóa tồn kho?", "Đóng", null, "Đồng ý");
                        switch (action)
                        {
                            case null:
                                return;
                            case "Đồng ý":
                                // The item leaves InputItems only after the store confirms the
                                // delete. A failed delete leaves the list unchanged.
                                if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                                {
                                    InputItems.Remove(SelectedItem);
                                }
                                break;


                        }
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand SaveTagAsignCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                            return;

                        // This command refuses anything at status 2 or above, yet a successful
                        // save sets status 2 itself. Once saved, a tag cannot be saved again
                        // through this command.
                        if (SelectedItem.CurrentStatus >= 2)
                        {
                            _toastService.ShortAlert("Hàng đã nhập kho, không thể cập nhật");
                            return;
                        }

                        IsBusy = true;

                        if (PageTitle == "Gán nhãn mới")
                        {
                            SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                            SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                            SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                            // All Ex fields hold the same text form, day-month-year then 24-hour
                            // time to the second. A null date gives a null text.
                            SelectedItem.TagAsignDateEx = SelectedItem.TagAsignDate == null ? null : ((DateTime)SelectedItem.TagAsignDate).ToString("dd-MM-yyyy HH:mm:ss");

                            SelectedItem.InputDate = SelectedItem.TagAsignDate;
                            SelectedItem.InputDateEx = SelectedItem.InputDate == null ? null : ((DateTime)SelectedItem.InputDate).ToString("dd-MM-yyyy HH:mm:ss");

                            SelectedItem.Quantity = 1;
                            // Status 2 is the in-stock state; LoadStockData files these tags into
                            // InputItems.
                            SelectedItem.CurrentStatus = 2;
                            SelectedItem.IsOutput = false;


                            var _updatetag = await DataStore.AddItemAsync(SelectedItem);
                            // Guid.Empty in the returned Id marks a failed insert. Parts are
                            // written, and the form cleared, only after a real Id comes back.
                            if (_updatetag.Id != new Guid())
                            {
                                foreach (var item in ProductPartOnKindItems)
                                {
                                    JalmeBex_T_ProductPartOnTag _newitem = new JalmeBex_T_ProductPartOnTag();
                                    _newitem.Tag = SelectedItem.Tag;
                                    _newitem.IdProductKind = item.IdProductKind;
                                    _newitem.IdProductPart = item.IdProductPart;
                                    _newitem.ImageURI = item.ImageURI;
                                    _newitem.SerialNumber = item.SerialNumber;

                                    await DataStoreProductPartOnTag.AddItemAsync(_newitem);
                                }

                                // The form is reset for the next tag, keeping the current user as
                                // assigner.
                                SelectedItem = new Models.JalmeBex_T_Tag();
                                SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                                SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                                ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;

                                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                                ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;

                                IsAExpanded = true;
                                IsBExpanded = false;
                                IsCExpanded = false;
                                IsDExpanded = false;
                                IsEExpanded = false;

                                _toastService.ShortAlert("Gán nhãn thành công");
                            }
                        }
                        else if (PageTitle == "Chỉnh sửa nhãn")
                        {
                            await DataStore.UpdateItemAsync(SelectedItem);

                            // Existing rows for part codes still in the list are deleted first,
                            // then the whole list is added again. Keep this order so the re-added
                            // rows are not removed.
                            foreach (var item in ProductPartOnTagItems)
                            {
                                if (item.Tag == SelectedItem.Tag && ProductPartOnKindItems.Where(s => s.ProductPartCode == item.ProductPartCode).Any())
                                {
                                    await DataStoreProductPartOnTag.DeleteItemAsync(item.Id);
                                }
                            }

                            foreach (var item in ProductPartOnKindItems)
                            {
                                JalmeBex_T_ProductPartOnTag _newitem = new JalmeBex_T_ProductPartOnTag();
                                _newitem.Tag = SelectedItem.Tag;
                                _newitem.IdProductKind = item.IdProductKind;
                                _newitem.IdProductPart = item.IdProductPart;
                                _newitem.ImageURI = item.ImageURI;
                                _newitem.SerialNumber = item.SerialNumber;

                                await DataStoreProductPartOnTag.AddItemAsync(_newitem);
                            }

                            // After an edit the form goes back to a blank tag. The line after the
                            // branch then switches the title back to new-tag mode.
                            SelectedItem = new Models.JalmeBex_T_Tag();
                            SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                            SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                            ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;

                            ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                            ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;

                            IsAExpanded = true;
                            IsBExpanded = false;
                            IsCExpanded = false;
                            IsDExpanded = false;
                            IsEExpanded = false;

                            _toastService.ShortAlert("Sửa nhãn thành công");
                        }

                        PageTitle = "Gán nhãn mới";
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand SaveInstallCommand
        {
            get
            {
                return new Command(async (e) =>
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

                        // Tags shorter than 20 characters are refused, matching the length the
                        // install scan accepts.
                        if (SelectedItem.Tag.Length < 20)
                        {
                            _toastService.ShortAlert("Nhãn không hợp lệ: số lượng ký tự < 20");
                            return;
                        }

                        if (SelectedItem.Tag.Length >= 20
                            && UString.Left(SelectedItem.Tag, 6) != SelectedItem.ProductKindCode)
                        {
                            _toastService.ShortAlert("Nhãn không hợp lệ: nhãn không chứa mã công nghệ");
                            return;
                        }

                        IsBusy = true;


                        // The item is marked installed and stored before its part and material
                        // rows are rewritten. A failure in the loops below still leaves it
                        // installed.
                        SelectedItem.IsOutput = true;
                        await DataStore.UpdateItemAsync(SelectedItem);

                        foreach (var item in ProductPartOnTagItems)
                        {
                            if (item.Tag == SelectedItem.Tag)
                                await DataStoreProductPartOnTag.DeleteItemAsync(item.Id);
                        }

                        foreach (var item in ProductMaterialOnTagItems)
                        {
                            if (item.Tag == SelectedItem.Tag)
                                await DataStoreProductMaterialOnTag.DeleteItemAsync(item.Id);
                        }

                        foreach (var item in ProductPartOnKindItems)
                        {
                            JalmeBex_T_ProductPartOnTag _newitem = new JalmeBex_T_ProductPartOnTag();
                            _newitem.Tag = SelectedItem.Tag;
                            _newitem.IdProductKind = item.IdProductKind;
                            _newitem.IdProductPart = item.IdProductPart;
                            _newitem.ImageURI = item.ImageURI;
                            _newitem.SerialNumber = item.SerialNumber;
                            // Only the warranty end date is kept per part here. WarrantyEndDateEx
                            // is not copied back to the stored row.
                            _newitem.WarrantyEndDate = item.WarrantyEndDate;

                            await DataStoreProductPartOnTag.AddItemAsync(_newitem);
                        }

                        foreach (var item in ProductMaterialOnKindItems)
                        {
                            JalmeBex_T_ProductMaterialOnTag _newitem = new JalmeBex_T_ProductMaterialOnTag();
                            _newitem.Tag = SelectedItem.Tag;
                            _newitem.IdProductKind = item.IdProductKind;
                            _newitem.IdProductMaterial = item.IdProductMaterial;
                            _newitem.ImageURI = item.ImageURI;
                            _newitem.SerialNumber = item.SerialNumber;
                            _newitem.WarrantyEndDate = item.WarrantyEndDate;

                            await DataStoreProductMaterialOnTag.AddItemAsync(_newitem);
                        }

                        SelectedItem = new Models.JalmeBex_T_Tag();

                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;

                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;

                        _toastService.ShortAlert("Lắp đặt thành công");

                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        IsLoadForInstall = false;
                        return;
                    }
                    finally
                    {
                        // Clearing the flag lets LoadDataForInstallCommand reset the form again,
                        // whether the save succeeded or failed.
                        IsLoadForInstall = false;
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand SaveStockInputCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    JalmeBex_T_ReceiveOrderList _inorderlist = new JalmeBex_T_ReceiveOrderList();

                    try
                    {
                        _inorderlist.ReceiveOrderDetailList = new List<JalmeBex_T_ReceiveOrderDetailEx>();

                        foreach (var item in InputItems)
                        {
                            // A tag missing from the store gives null here. The next line then
                            // throws, and the catch shows the message without posting the order.
                            JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(item.Tag);

                            JalmeBex_T_ReceiveOrderDetailEx _inorder = new JalmeBex_T_ReceiveOrderDetailEx();
                            _inorder.IdProductOwner = _tag.IdProductOwner;
                            _inorder.IdProduct = _tag.IdProduct;
                            _inorder.Code = _tag.ProductCode;
                            _inorder.Name = _tag.ProductName;
                            _inorder.Tag = _tag.Tag;
                            _inorder.Quantity = 1;
                            _inorder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            _inorder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            _inorder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                            _inorderlist.ReceiveOrderDetailList.Add(_inorder);
                        }

                        DateTime cur_datetime = DateTime.Now;
                        _inorderlist.ReceiveOrder = new JalmeBex_T_ReceiveOrder();
                        // "S" is not a DateTime format specifier, so it is copied literally. The
                        // result is "S" followed by 14 digits of local time to the second. Two
                        // saves within the same second get the same order number.
                        _inorderlist.ReceiveOrder.OrderNo = cur_datetime.ToString("SyyyyMMddHHmmss");
                        _inorderlist.ReceiveOrder.IsExpanded = true;
                        _inorderlist.ReceiveOrder.IsApproved = true;
                        _inorderlist.ReceiveOrder.IsFinished = false;
                        _inorderlist.ReceiveOrder.CreationDate = cur_datetime;
                        _inorderlist.ReceiveOrder.CreationDateEx = cur_datetime.ToString("dd-MM-yyyy HH:mm:ss"); ;
                        _inorderlist.ReceiveOrder.OrderDate = cur_datetime;
                        _inorderlist.ReceiveOrder.OrderDateEx = cur_datetime.ToString("dd-MM-yyyy HH:mm:ss");
                        _inorderlist.ReceiveOrder.IdReceivePerson = JalmeBexAppUserInfo.CurUser.IdPerson;

                        _inorderlist.ReceiveOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        _inorderlist.ReceiveOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        _inorderlist.ReceiveOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                        // The tags are marked in stock before the receive order is posted. If the
                        // post fails or returns another code, the tags keep status 2 and the list
                        // is not cleared.
                        foreach (var item in InputItems)
                        {
                            item.IdWarehouse = SelectedItem.IdWarehouse;
                            item.CurrentStatus = 2;
                            item.InputDate = DateTime.Now;
                            item.InputDateEx = item.InputDate == null ? null : ((DateTime)item.InputDate).ToString("dd-MM-yyyy HH:mm:ss");

                            await DataStore.UpdateItemAsync(item);
                        }

                        var updateitem = await DataStoreReceiveOrderList.AddItemAsync(_inorderlist);
                        // Success is detected by comparing ReturnCode to this exact text. Any
                        // other text leaves the form as it is, with no toast.
                        if (updateitem.ReturnCode == "Thành công")
                        {
                            _toastService.ShortAlert("Nhập kho thành công");

                            SelectedItem = new Models.JalmeBex_T_Tag();
                            InputItems = new ObservableCollection<Models.JalmeBex_T_Tag>();
                        }
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        _toastService.ShortAlert(ex.Message);
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand SaveStockMoveCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    JalmeBex_T_ReceiveOrderList _inorderlist = new JalmeBex_T_ReceiveOrderList();
                    try
                    {
                        foreach (var item in StoreMoveItems)
                        {
                            item.IdWarehouse = SelectedItem.IdWarehouse;
                            item.CurrentStatus = 2;
                            item.InputDate = DateTime.Now;
                            item.InputDateEx = item.InputDate == null ? null : ((DateTime)item.InputDate).ToString("dd-MM-yyyy HH:mm:ss");

                            await DataStore.UpdateItemAsync(item);
                        }

                        _toastService.ShortAlert("Chuyển kho thành công");
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        _toastService.ShortAlert(ex.Message);
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand SaveStockLendCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    JalmeBex_T_ReceiveOrderList _inorderlist = new JalmeBex_T_ReceiveOrderList();
                    try
                    {
                        foreach (var item in SaleItems)
                        {
                            // Status 2 keeps these tags in InputItems on the next load. Only
                            // ChooseTagLendActionCommand moves them to status 3.
                            item.IdWarehouse = SelectedItem.IdWarehouse;
                            item.CurrentStatus = 2;
                            item.LendDate = DateTime.Now;
                            item.LendDateEx = item.LendDate == null ? null : ((DateTime)item.LendDate).ToString("dd-MM-yyyy HH:mm:ss");

                            await DataStore.UpdateItemAsync(item);
                        }

                        _toastService.ShortAlert("Cho mượn thành công");
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        _toastService.ShortAlert(ex.Message);
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand ClearTagForAsignCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        // Clearing IsLoadForAsign lets LoadDataForAsignCommand reset the form the
                        // next time it runs.
                        IsLoadForAsign = false;
                        SelectedItem = new Models.JalmeBex_T_Tag();
                        // Emptying the shared dictionary lets tags already read be picked up again
                        // by the RFID reader.
                        tagListDict.Clear();
                        CurItems = new ObservableCollection<JalmeBex_T_Tag>();

                        ProductRowHeight = CurItems.Count * 68;
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand ClearTagForInputCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        // Emptying tagListDict here also allows tags read in the other modes to be
                        // listed again, since the dictionary is shared.
                        tagListDict.Clear();
                        InputItems = new ObservableCollection<JalmeBex_T_Tag>();

                        ProductRowHeight = CurItems.Count * 68;
                    }
                    catch (Exception)
                    {
                    }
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
                        Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand ChooseTagAsignActionCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Xử lý gán nhãn", "Đóng", null, "Ghi nhận", "Làm mới");
                        switch (action)
                        {
                            case null:
                                return;
                            case "Ghi nhận":
                                // Editing an existing tag needs the UserGroup "Quản trị hệ thống".
                                // Saving a new tag is open to every user.
                                if (JalmeBexAppUserInfo.CurUser.UserGroup != "Quản trị hệ thống" && PageTitle == "Chỉnh sửa nhãn")
                                {
                                    _toastService.ShortAlert("Người dùng không có quyền chỉnh sửa nhãn");
                                    return;
                                }

                                // The result code is ignored. Refusals have already shown their
                                // own toast inside SaveTagAsign.
                                await SaveTagAsign();
                                break;
                            case "Làm mới":
                                IsLoadForTagAsign = false;

                                SelectedItem = new Models.JalmeBex_T_Tag();
                                SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                                SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                                ProductPartOnKindItems = new ObservableCollection<Models.JalmeBex_T_ProductPartOnKind>();
                                ProductPartOnTagItems = new ObservableCollection<Models.JalmeBex_T_ProductPartOnTag>();
                                TagAsignItems = new ObservableCollection<Models.JalmeBex_T_Tag>();

                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        _toastService.LongAlert(ex.Message);
                    }
                });
            }
        }

        public ICommand ChooseStoreMoveActionCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Xử lý chuyển kho", "Đóng", null, "Ghi nhận", "Xóa danh sách");
                        switch (action)
                        {
                            case null:
                                return;
                            case "Ghi nhận":
                                foreach (var item in StoreMoveItems)
                                {
                                    item.IdWarehouse = SelectedItem.IdWarehouse;
                                    item.CurrentStatus = 2;
                                    // Moving stock stamps GetBackDate here, while
                                    // SaveStockMoveCommand stamps InputDate. Both keep status 2.
                                    item.GetBackDate = DateTime.Now;
                                    item.GetBackDateEx = item.GetBackDate == null ? null : ((DateTime)item.GetBackDate).ToString("dd-MM-yyyy HH:mm:ss");

                                    await DataStore.UpdateItemAsync(item);
                                }

                                SelectedItem = new Models.JalmeBex_T_Tag();
                                StoreMoveItems = new ObservableCollection<Models.JalmeBex_T_Tag>();

                                _toastService.ShortAlert("Chuyển kho thành công");
                                break;
                            case "Xóa danh sách":
                                StoreMoveItems = new ObservableCollection<Models.JalmeBex_T_Tag>();

                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        _toastService.LongAlert(ex.Message);
                    }
                });
            }
        }

        public ICommand ChooseTagLendActionCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Xử lý cho mượn", "Đóng", null, "Ghi nhận", "Xóa danh sách");
                        switch (action)
                        {
                            case null:
                                return;
                            case "Ghi nhận":
                                foreach (var item in SaleItems)
                                {
                                    item.IdWarehouse = SelectedItem.IdWarehouse;
                                    // Status 3 is the lent state; LoadStockData files these tags
                                    // into SaleItems.
                                    item.CurrentStatus = 3;
                                    item.LendDate = DateTime.Now;
                                    item.LendDateEx = item.LendDate == null ? null : ((DateTime)item.LendDate).ToString("dd-MM-yyyy HH:mm:ss");

                                    await DataStore.UpdateItemAsync(item);
                                }

                                SelectedItem = new Models.JalmeBex_T_Tag();
                                SaleItems = new ObservableCollection<Models.JalmeBex_T_Tag>();


                                _toastService.ShortAlert("Cho mượn thành công");
                                break;
                            case "Xóa danh sách":
                                SaleItems = new ObservableCollection<Models.JalmeBex_T_Tag>();

                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        _toastService.LongAlert(ex.Message);
                    }
                });
            }
        }

        public ICommand ChooseStoreAuditActionCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Xử lý kiểm kho", "Đóng", null, "Lưu tạm kết quả", "Hoàn thành kiểm kê", "Xóa danh sách");
                        switch (action)
                        {
                            case null:
                                return;
                            case "Lưu tạm kết quả":
                                CurItems = new ObservableCollection<Models.JalmeBex_T_Tag>();

                                break;
                            case "Hoàn thành kiểm kê":
                                CurItems = new ObservableCollection<Models.JalmeBex_T_Tag>();
                                break;
                            case "Xóa danh sách":
                                CurItems = new ObservableCollection<Models.JalmeBex_T_Tag>();

                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        _toastService.LongAlert(ex.Message);
                    }
                });
            }
        }

        public ICommand LoadStockDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {

                    if (IsBusy)
                        return;
                    // Nothing in this class clears IsLoadForInStock, so this load runs at most
                    // once per view model. Use RefreshStockDataCommand to reload.
                    if (IsLoadForInStock)
                        return;

                    IsBusy = true;
                    IsLoadForInStock = true;

                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double currentwidth = mainDisplayInfo.Density;
                        double popupwidthratio = 0.75;

                        PopupHeight = mainDisplayInfo.Height / currentwidth * popupwidthratio;
                        PopupWidth = mainDisplayInfo.Width / currentwidth * popupwidthratio;

                        // Sorted by kind name before the split, so each of the three lists comes
                        // out in kind-name order.
                        IEnumerable<JalmeBex_T_Tag> items = (await DataStore.GetItemsAsync()).OrderBy(s => s.ProductKindName);
                        InputItems = new ObservableCollection<Models.JalmeBex_T_Tag>();
                        SaleItems = new ObservableCollection<Models.JalmeBex_T_Tag>();

                        foreach (JalmeBex_T_Tag item in items)
                        {
                            // Only tags of the current store are listed. Tags from other stores
                            // are skipped, whatever their status.
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;

                            // Status 1 goes to TagAsignItems, 2 to InputItems and 3 to SaleItems.
                            // Any other status is not listed at all.
                            if (item.CurrentStatus == 1)
                            {
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                TagAsignItems.Add(item);
                            }
                            else if (item.CurrentStatus == 2)
                            {
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                InputItems.Add(item);
                            }
                            else if (item.CurrentStatus == 3)
                            {
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                SaleItems.Add(item);
                            }


                        }

                        // Returning inside try still runs the finally, so IsBusy is cleared on
                        // every path.
                        return;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand RefreshStockDataCommand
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
                        double currentwidth = mainDisplayInfo.Density;
                        double popupwidthratio = 0.75;

                        PopupHeight = mainDisplayInfo.Height / currentwidth * popupwidthratio;
                        PopupWidth = mainDisplayInfo.Width / currentwidth * popupwidthratio;

                        IEnumerable<JalmeBex_T_Tag> items = (await DataStore.GetItemsAsync()).OrderBy(s => s.ProductKindName);
                        InputItems = new ObservableCollection<Models.JalmeBex_T_Tag>();
                        SaleItems = new ObservableCollection<Models.JalmeBex_T_Tag>();

                        foreach (JalmeBex_T_Tag item in items)
                        {
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;

                            if (item.CurrentStatus == 1)
                            {
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                TagAsignItems.Add(item);
                            }
                            else if (item.CurrentStatus == 2)
                            {
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                InputItems.Add(item);
                            }
                            else if (item.CurrentStatus == 3)
                            {
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                SaleItems.Add(item);
                            }


                        }

                        return;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand LoadDataForEditCommand
        {
            get
            {
                return new Command(async (e) =>
                {

                    if (IsBusy)
                        return;

                    IsBusy = true;

                    // Set before the try, so the close button shows even when the load fails.
                    IsShowCloseButton = true;

                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double currentwidth = mainDisplayInfo.Density;
                        double popupwidthratio = 0.75;

                        PopupHeight = mainDisplayInfo.Height / currentwidth * popupwidthratio;
                        PopupWidth = mainDisplayInfo.Width / currentwidth * popupwidthratio;


                        // Every stored part row is loaded and then filtered to the selected tag.
                        // SelectedItem must already hold that tag.
                        var itemspart = await DataStoreProductPartOnTag.GetItemsAsync();
                        ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(itemspart);

                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        foreach (var item in itemspart)
                        {
                            if (item.Tag == SelectedItem.Tag)
                            {
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;

                                JalmeBex_T_ProductPartOnKind _partonkind = new JalmeBex_T_ProductPartOnKind();
                                _partonkind.Id = item.Id;
                                _partonkind.IdProductKind = item.IdProductKind;
                                _partonkind.IdProductPart = item.IdProductPart;
                                _partonkind.ProductPartCode = item.ProductPartCode;
                                _partonkind.ProductPartName = item.ProductPartName;
                                _partonkind.SerialNumber = item.SerialNumber;
                                _partonkind.ImageURI = item.ImageURI;

                                ProductPartOnKindItems.Add(_partonkind);
                            }
                        }

                        // 139 matches the ItemProductPartRowHeight default. With 2 parts the
                        // height is 2 × 139 + 9 = 287.
                        ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;
                        PageTitle = "Chỉnh sửa nhãn";
                        return;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand LoadDataForInstallCommand
        {
            get
            {
                return new Command(async (e) =>
                {

                    if (IsBusy)
                        return;
                    // While a scan for install is under way or filled in, this load is skipped.
                    // Coming back from the scanner therefore does not replace the scanned item
                    // with a blank one. SaveInstallCommand clears the flag.
                    if (IsLoadForInstall)
                        return;

                    IsBusy = true;

                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double currentwidth = mainDisplayInfo.Density;
                        double popupwidthratio = 0.75;

                        PopupHeight = mainDisplayInfo.Height / currentwidth * popupwidthratio;
                        PopupWidth = mainDisplayInfo.Width / currentwidth * popupwidthratio;

                        SelectedItem = new Models.JalmeBex_T_Tag();

                        ProductPartOnKindItems = new ObservableCollection<Models.JalmeBex_T_ProductPartOnKind>();
                        ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;

                        ProductMaterialOnKindItems = new ObservableCollection<Models.JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * 139 + 9;

                        return;
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        return;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public async Task<bool> LoadStockData()
        {

            if (IsBusy)
                return false;
            // Same once-only flag as LoadStockDataCommand. The two share it, so whichever runs
            // first blocks the other. Returns false when skipped, busy or failed.
            if (IsLoadForInStock)
                return false;

            IsBusy = true;
            IsLoadForInStock = true;

            try
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                double currentwidth = mainDisplayInfo.Density;
                double popupwidthratio = 0.75;

                PopupHeight = mainDisplayInfo.Height / currentwidth * popupwidthratio;
                PopupWidth = mainDisplayInfo.Width / currentwidth * popupwidthratio;

                IEnumerable<JalmeBex_T_Tag> items = (await DataStore.GetItemsAsync()).OrderBy(s => s.ProductKindName);
                InputItems = new ObservableCollection<Models.JalmeBex_T_Tag>();
                SaleItems = new ObservableCollection<Models.JalmeBex_T_Tag>();

                foreach (JalmeBex_T_Tag item in items)
                {
                    if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                        continue;

                    if (item.CurrentStatus == 1)
                    {
                        item.ChosenCaption = "";
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        TagAsignItems.Add(item);
                    }
                    else if (item.CurrentStatus == 2)
                    {
                        item.ChosenCaption = "";
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        InputItems.Add(item);
                    }
                    else if (item.CurrentStatus == 3)
                    {
                        item.ChosenCaption = "";
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        SaleItems.Add(item);
                    }


                }

                return true;
            }
            catch (Exception)
            {
                IsBusy = false;
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task<long> UploadPartImage(Stream stream)
        {

            try
            {

                // The account comes from the connection string in JalmeBexAppUserInfo.StorageKey. The
                // container is created on first use if missing.
                var storagecredentials = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                var blobclient = storagecredentials.CreateCloudBlobClient();
                var container = blobclient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();

                string newfile = Guid.NewGuid().ToString();
                // A new GUID name per upload means no earlier image is ever overwritten. Every
                // photo taken leaves its own blob.
                var blockBlob = container.GetBlockBlobReference(newfile + ".png");
                await blockBlob.UploadFromStreamAsync(stream);

                // The URI is stored only in the editor row. It reaches the data store when the tag
                // or install is saved.
                SelectedProductPartOnKind.ImageURI = blockBlob.Uri.AbsoluteUri;


            }
            catch
            {
                // Any failure returns -6 and leaves ImageURI unchanged. 0 means the upload
                // succeeded.
                return -6;
            }


            return 0;
        }

        private async Task<long> UploadMaterialImage(Stream stream)
        {

            try
            {

                var storagecredentials = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                var blobclient = storagecredentials.CreateCloudBlobClient();
                var container = blobclient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();

                string newfile = Guid.NewGuid().ToString();
                var blockBlob = container.GetBlockBlobReference(newfile + ".png");
                await blockBlob.UploadFromStreamAsync(stream);

                // As with parts, the URI is stored only in the editor row until the next save.
                SelectedProductMaterialOnKind.ImageURI = blockBlob.Uri.AbsoluteUri;


            }
            catch
            {
                return -6;
            }


            return 0;
        }

        /// <summary>
        /// Shared save for the tag-assign screen. It returns 0 on success and -1 on any refusal or
        /// exception. Refusals show a toast; exceptions are swallowed without one.
        /// </summary>
        private async Task<long> SaveTagAsign()
        {
            try
            {
                // Status 3 is the lent state that LoadStockData files into SaleItems. Tags in that
                // state, or beyond, are refused here.
                if (SelectedItem.CurrentStatus >= 3)
                {
                    _toastService.ShortAlert("Hàng đã xuất kho, không thể cập nhật");
                    return -1;
                }

                if (PageTitle == "Gán nhãn mới")
                {
                    // After each save SelectedItem is reset with the warranty start and end both
                    // set to now. The user must pick a different end date before the next save
                    // passes this check.
                    if (SelectedItem.OrgWarrantyEndDate == null || SelectedItem.OrgWarrantyStartDate == SelectedItem.OrgWarrantyEndDate)
                    {
                        _toastService.ShortAlert("Chưa chọn ngày kết thúc bảo hành nhà sản xuất");
                        return -1;
                    }

                    SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                    // TagAsignDate is the source for the input date and the warranty start. A null
                    // TagAsignDate leaves all three and their text forms null.
                    SelectedItem.TagAsignDateEx = SelectedItem.TagAsignDate == null ? null : ((DateTime)SelectedItem.TagAsignDate).ToString("dd-MM-yyyy HH:mm:ss");

                    SelectedItem.InputDate = SelectedItem.TagAsignDate;
                    SelectedItem.InputDateEx = SelectedItem.InputDate == null ? null : ((DateTime)SelectedItem.InputDate).ToString("dd-MM-yyyy HH:mm:ss");

                    // The warranty start is overwritten with TagAsignDate only after the check
                    // above. The check compares against the start date the item already had.
                    SelectedItem.OrgWarrantyStartDate = SelectedItem.TagAsignDate;
                    SelectedItem.OrgWarrantyStartDateEx = SelectedItem.OrgWarrantyStartDate == null ? null : ((DateTime)SelectedItem.OrgWarrantyStartDate).ToString("dd-MM-yyyy HH:mm:ss");

                    SelectedItem.OrgWarrantyEndDateEx = SelectedItem.OrgWarrantyEndDate == null ? null : ((DateTime)SelectedItem.OrgWarrantyEndDate).ToString("dd-MM-yyyy HH:mm:ss");

                    SelectedItem.Quantity = 1;
                    SelectedItem.CurrentStatus = 2;
                    SelectedItem.IsOutput = false;


                    // The tag row is stored first, and its part rows only after the returned Id is
                    // not Guid.Empty. An empty Id means the store rejected the tag, and no parts
                    // are written.
                    var _updatetag = await DataStore.AddItemAsync(SelectedItem);
                    if (_updatetag.Id != new Guid())
                    {
                        foreach (var item in ProductPartOnKindItems)
                        {
                            JalmeBex_T_ProductPartOnTag _newitem = new JalmeBex_T_ProductPartOnTag();
                            _newitem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            _newitem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            _newitem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                            _newitem.Tag = SelectedItem.Tag;
                            _newitem.IdProductKind = item.IdProductKind;
                            _newitem.IdProductPart = item.IdProductPart;
                            _newitem.ImageURI = item.ImageURI;
                            _newitem.SerialNumber = item.SerialNumber;

                            await DataStoreProductPartOnTag.AddItemAsync(_newitem);
                        }

                        SelectedItem = new Models.JalmeBex_T_Tag();
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                        // Start and end are set equal on purpose, so the warranty check above
                        // blocks the next save until a new end date is chosen.
                        SelectedItem.OrgWarrantyStartDate = DateTime.Now;
                        // The text form is set alongside the date so bindings on the Ex field show
                        // the same value.
                        SelectedItem.OrgWarrantyStartDateEx = SelectedItem.OrgWarrantyStartDate == null ? null : ((DateTime)SelectedItem.OrgWarrantyStartDate).ToString("dd-MM-yyyy HH:mm:ss");
                        SelectedItem.OrgWarrantyEndDate = SelectedItem.OrgWarrantyStartDate;
                        SelectedItem.OrgWarrantyEndDateEx = SelectedItem.OrgWarrantyEndDate == null ? null : ((DateTime)SelectedItem.OrgWarrantyEndDate).ToString("dd-MM-yyyy HH:mm:ss");

                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;

                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;

                        _toastService.ShortAlert("Gán nhãn thành công");

                        return 0;
                    }

                    return -1;
                }
                else if (PageTitle == "Chỉnh sửa nhãn")
                {
                    if (SelectedItem.OrgWarrantyEndDate == null || SelectedItem.OrgWarrantyStartDate == SelectedItem.OrgWarrantyEndDate)
                    {
                        _toastService.ShortAlert("Chưa chọn ngày kết thúc bảo hành nhà sản xuất");
                        return -1;
                    }

                    SelectedItem.OrgWarrantyStartDate = SelectedItem.TagAsignDate;
                    SelectedItem.OrgWarrantyStartDateEx = SelectedItem.OrgWarrantyStartDate == null ? null : ((DateTime)SelectedItem.OrgWarrantyStartDate).ToString("dd-MM-yyyy HH:mm:ss");
                    SelectedItem.OrgWarrantyEndDateEx = SelectedItem.OrgWarrantyEndDate == null ? null : ((DateTime)SelectedItem.OrgWarrantyEndDate).ToString("dd-MM-yyyy HH:mm:ss");

                    await DataStore.UpdateItemAsync(SelectedItem);

                    // Stored rows whose part code is still in the editor list are deleted before
                    // the list is re-added. Reversing the two loops would delete the rows just
                    // added.
                    foreach (var item in ProductPartOnTagItems)
                    {
                        if (item.Tag == SelectedItem.Tag && ProductPartOnKindItems.Where(s => s.ProductPartCode == item.ProductPartCode).Any())
                        {
                            await DataStoreProductPartOnTag.DeleteItemAsync(item.Id);
                        }
                    }

                    foreach (var item in ProductPartOnKindItems)
                    {
                        JalmeBex_T_ProductPartOnTag _newitem = new JalmeBex_T_ProductPartOnTag();
                        _newitem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        _newitem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        _newitem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        _newitem.Tag = SelectedItem.Tag;
                        _newitem.IdProductKind = item.IdProductKind;
                        _newitem.IdProductPart = item.IdProductPart;
                        _newitem.ImageURI = item.ImageURI;
                        _newitem.SerialNumber = item.SerialNumber;

                        await DataStoreProductPartOnTag.AddItemAsync(_newitem);
                    }

                    SelectedItem = new Models.JalmeBex_T_Tag();
                    SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                    SelectedItem.OrgWarrantyStartDate = DateTime.Now;
                    SelectedItem.OrgWarrantyStartDateEx = SelectedItem.OrgWarrantyStartDate == null ? null : ((DateTime)SelectedItem.OrgWarrantyStartDate).ToString("dd-MM-yyyy HH:mm:ss");
                    SelectedItem.OrgWarrantyEndDate = SelectedItem.OrgWarrantyStartDate;
                    SelectedItem.OrgWarrantyEndDateEx = SelectedItem.OrgWarrantyEndDate == null ? null : ((DateTime)SelectedItem.OrgWarrantyEndDate).ToString("dd-MM-yyyy HH:mm:ss");

                    ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                    ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;

                    ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                    ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;

                    _toastService.ShortAlert("Sửa nhãn thành công");

                    return 0;
                }

                // Reached only when PageTitle is neither of the two save titles. The screen is
                // switched back to the new-tag mode and nothing is saved.
                PageTitle = "Gán nhãn mới";
                return -1;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Called by the RFID reader for each batch of reads. The lock keeps two batches from
        /// checking tagListDict at the same time. The list work itself is posted to the main thread
        /// by UpdateList, so it runs after the lock is released.
        /// </summary>
        public override void TagReadEvent(TagData[] aryTags)
        {
            lock (tagreadlock)
            {
                try
                {
                    // A null batch is ignored. Reads with an empty TagID are skipped below.
                    if (aryTags == null)
                        return;

                    for (int iX = 0; iX <= aryTags.Length - 1; iX++)
                    {
                        if (!string.IsNullOrEmpty(aryTags[iX].TagID))
                        {
                            // The key is UString.Right(TagID, 9), not the full TagID. Two IDs that
                            // give the same key count as one tag. That key, not the full ID, is
                            // what UpdateList looks up in the data store and writes into Tag.
                            string _tag = UString.Right(aryTags[iX].TagID, 9);

                            // Keys already in tagListDict are dropped here. The dictionary is
                            // filled on the main thread inside UpdateList, not here. A tag read
                            // again before its first lookup finishes therefore passes this check a
                            // second time.
                            if (!tagListDict.ContainsKey(_tag))
                                UpdateList(_tag, aryTags[iX].TagSeenCount);
                        }

                    }
                }
                catch
                {
                }
            }
        }
        
        /// <summary>
        /// PageTitle decides where an RFID read goes. The exact title strings set by the
        /// LoadDataFor* commands are the only values that do anything. Under any other title the
        /// read is ignored and nothing is added to tagListDict.
        /// </summary>
        void UpdateList(string tag, int tagSeenCount)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // In the new-tag mode the key is not added to tagListDict. Every later read
                    // replaces SelectedItem.Tag, so the last tag read before saving is the one
                    // assigned.
                    if (PageTitle == "Gán nhãn mới")
                    {
                        SelectedItem.Tag = tag;
                    }
                    else if (PageTitle == "Nhập kho sản phẩm")
                    {
                        // An unknown key returns no tag, so the next line throws and the catch
                        // swallows it. The key never reaches tagListDict, so each later read of
                        // that tag repeats the lookup.
                        JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(tag);
                        _tag.Tag = tag;
                        // The key is added before the item is listed. If a second read of the same
                        // tag was queued before this one finished, its Add throws on the duplicate
                        // key. The catch drops it, and the tag is listed once.
                        tagListDict.Add(tag, tagSeenCount);
                        InputItems.Add(_tag);

                        ProductRowHeight = CurItems.Count * 68;
                    }
                    else if (PageTitle == "Chuyển kho sản phẩm")
                    {
                        JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(tag);
                        _tag.Tag = tag;
                        tagListDict.Add(tag, tagSeenCount);
                        StoreMoveItems.Add(_tag);

                        ProductRowHeight = CurItems.Count * 68;
                    }
                    else if (PageTitle == "Cho mượn sản phẩm")
                    {
                        JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(tag);
                        _tag.Tag = tag;
                        tagListDict.Add(tag, tagSeenCount);
                        SaleItems.Add(_tag);

                        ProductRowHeight = CurItems.Count * 68;
                    }
                    else if (PageTitle == "Kiểm kho sản phẩm")
                    {
                        JalmeBex_T_Tag _tag = await DataStore.GetItemAsync(tag);
                        _tag.Tag = tag;
                        tagListDict.Add(tag, tagSeenCount);
                        CurItems.Add(_tag);

                        ProductRowHeight = CurItems.Count * 68;
                    }
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Pressing the handheld trigger starts an RFID inventory and releasing it stops one. The
        /// reads then arrive through TagReadEvent.
        /// </summary>
        public override void HHTriggerEvent(bool pressed)
        {
            if (pressed)
                PerformInventory();
            else
                StopInventory();
        }

        /// <summary>
        /// Synchronized locks on this instance, so a start and a stop from quick trigger presses
        /// never run at the same time on the same view model.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        void StopInventory()
        {
            BindableBase.rfidModel.StopInventory();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void PerformInventory()
        {
            BindableBase.rfidModel.PerformInventory();
        }

        public override void StatusEvent(Com.Zebra.Rfid.Api3.Events.StatusEventData statusEvent)
        {
        }

        /// <summary>
        /// Nothing extra is done on connect or disconnect; the base class handles it.
        /// </summary>
        public override void ReaderConnectionEvent(bool connection)
        {
            base.ReaderConnectionEvent(connection);
        }

    }

}
