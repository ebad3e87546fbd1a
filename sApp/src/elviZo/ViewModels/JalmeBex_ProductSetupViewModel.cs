using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Com.Zebra.Rfid.Api3;
using Com.Zebra.Rfid.Api3.Events;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using Xamarin.Essentials;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_ProductSetupViewModel))]
    
namespace elviZo.ViewModels
{
    /// <summary>
    /// This view model backs the tag assignment, product setup and RFID stock screens. PageTitle
    /// doubles as the screen mode, and UpdateList uses it to decide where a read tag goes.
    /// </summary>
    public class JalmeBex_ProductSetupViewModel : ViewModelBase
    {
        readonly IToastService _toastService;

        private JalmeBex_T_Tag _selectedItem;

        private ObservableCollection<JalmeBex_T_Tag> _items;
        private ObservableCollection<JalmeBex_T_Tag> _curItems;
        private ObservableCollection<JalmeBex_T_ProductPartOnKind> _productpartonkinditems;
        private Double? _popupwidth = null;
        private Double? _popupheight = null;
        private Double? _productpartrowheight = 0;
        private ObservableCollection<JalmeBex_T_ProductMaterialOnKind> _productmaterialonkinditems;
        private JalmeBex_T_ProductPartOnKind _selectedproductpartonkind;
        private JalmeBex_T_ProductKind _selectedproductkind;
        private JalmeBex_T_Product _selectedproduct;
        private Double? _productmateialrowheight = 0;
        private ObservableCollection<JalmeBex_T_ProductPartOnTag> _productpartontagitems;
        public JalmeBex_ProductSetupViewModel()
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
        /// The store is resolved on every access. When nothing is registered with
        /// DependencyService, each access builds a new store, so two reads may return different
        /// objects.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductKind> DataStoreProductKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductKind>>() ?? new JalmeBex_ProductKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind> DataStoreProductPartOnKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind>>() ?? new JalmeBex_ProductPartOnKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag> DataStoreProductPartOnTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag>>() ?? new JalmeBex_ProductPartOnTagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag> DataStoreProductMaterialOnTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag>>() ?? new JalmeBex_ProductMaterialOnTagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList> DataStoreReceiveOrderList => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList>>() ?? new JalmeBex_ReceiveOrderListDataStore();

        private string _pageTitle = "Gán nhãn mới";
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value, "PageTitle"))
                {
                    RaisePropertyChanged("PageTitle");
                }
            }
        }

        public Double? PopupWidth
        {
            get => _popupwidth;
            set
            {
                if (SetProperty(ref _popupwidth, value, "PopupWidth"))
                {
                    RaisePropertyChanged("PopupWidth");
                }
            }
        }
        public Double? PopupHeight
        {
            get => _popupheight;
            set
            {
                if (SetProperty(ref _popupheight, value, "PopupHeight"))
                {
                    RaisePropertyChanged("PopupHeight");
                }
            }
        }

        private Double? _edititempopupwidth = null;
        public Double? EditItemPopupWidth
        {
            get => _edititempopupwidth;
            set
            {
                if (SetProperty(ref _edititempopupwidth, value, "EditItemPopupWidth"))
                {
                    RaisePropertyChanged("EditItemPopupWidth");
                }
            }
        }
        private Double? _edititempopupheight = null;
        public Double? EditItemPopupHeight
        {
            get => _edititempopupheight;
            set
            {
                if (SetProperty(ref _edititempopupheight, value, "EditItemPopupHeight"))
                {
                    RaisePropertyChanged("EditItemPopupHeight");
                }
            }
        }

        private Double? _itemproductpartrowheight = 139;
        public Double? ItemProductPartRowHeight
        {
            get => _itemproductpartrowheight;
            set
            {
                if (SetProperty(ref _itemproductpartrowheight, value, "ItemProductPartRowHeight"))
                {
                    RaisePropertyChanged("ItemProductPartRowHeight");
                }
            }
        }

        private Double? _productrowheight;
        public Double? ProductRowHeight
        {
            get => _productrowheight;
            set
            {
                if (SetProperty(ref _productrowheight, value, "ProductRowHeight"))
                {
                    RaisePropertyChanged("ProductRowHeight");
                }
            }
        }
        public Double? ProductPartRowHeight
        {
            get => _productpartrowheight;
            set
            {
                if (SetProperty(ref _productpartrowheight, value, "ProductPartRowHeight"))
                {
                    RaisePropertyChanged("ProductPartRowHeight");
                }
            }
        }
        public Double? ProductMaterialRowHeight
        {
            get => _productmateialrowheight;
            set
            {
                if (SetProperty(ref _productmateialrowheight, value, "ProductMaterialRowHeight"))
                {
                    RaisePropertyChanged("ProductMaterialRowHeight");
                }
            }
        }
        public JalmeBex_T_Tag SelectedItem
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

        public JalmeBex_T_ProductKind SelectedProductKind
        {
            get
            {
                return _selectedproductkind;
            }
            set
            {
                if (SetProperty(ref _selectedproductkind, value, "SelectedProductKind"))
                {
                    RaisePropertyChanged("SelectedProductKind");
                }
            }
        }

        public JalmeBex_T_Product SelectedProduct
        {
            get
            {
                return _selectedproduct;
            }
            set
            {
                if (SetProperty(ref _selectedproduct, value, "SelectedProduct"))
                {
                    RaisePropertyChanged("SelectedProduct");
                }
            }
        }

        public JalmeBex_T_ProductPartOnKind SelectedProductPartOnKind
        {
            get
            {
                return _selectedproductpartonkind;
            }
            set
            {
                if (SetProperty(ref _selectedproductpartonkind, value, "SelectedProductPartOnKind"))
                {
                    RaisePropertyChanged("SelectedProductPartOnKind");
                }
            }
        }

        private JalmeBex_T_ProductMaterialOnKind _selectedproductmaterialonkind;
        public JalmeBex_T_ProductMaterialOnKind SelectedProductMaterialOnKind
        {
            get
            {
                return _selectedproductmaterialonkind;
            }
            set
            {
                if (SetProperty(ref _selectedproductmaterialonkind, value, "SelectedProductMaterialOnKind"))
                {
                    RaisePropertyChanged("SelectedProductMaterialOnKind");
                }
            }
        }

        private ObservableCollection<JalmeBex_T_Tag> _tagasignitems;
        public ObservableCollection<JalmeBex_T_Tag> TagAsignItems
        {
            get => _tagasignitems;
            set
            {
                if (SetProperty(ref _tagasignitems, value, "TagAsignItems"))
                {
                    RaisePropertyChanged("TagAsignItems");
                }
            }
        }
        private ObservableCollection<JalmeBex_T_Tag> _taglenditems;
        public ObservableCollection<JalmeBex_T_Tag> TagLendItems
        {
            get => _taglenditems;
            set
            {
                if (SetProperty(ref _taglenditems, value, "TagLendItems"))
                {
                    RaisePropertyChanged("TagLendItems");
                }
            }
        }
        public ObservableCollection<JalmeBex_T_Tag> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value, "Items"))
                {
                    RaisePropertyChanged("Items");
                }
            }
        }
        public ObservableCollection<JalmeBex_T_Tag> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value, "CurItems"))
                {
                    RaisePropertyChanged("CurItems");
                }
            }
        }
        private ObservableCollection<JalmeBex_T_Tag> _inputitems;
        public ObservableCollection<JalmeBex_T_Tag> InputItems
        {
            get => _inputitems;
            set
            {
                if (SetProperty(ref _inputitems, value, "InputItems"))
                {
                    RaisePropertyChanged("InputItems");
                }
            }
        }
        private ObservableCollection<JalmeBex_T_Tag> _storemoveitems;
        public ObservableCollection<JalmeBex_T_Tag> StoreMoveItems
        {
            get => _storemoveitems;
            set
            {
                if (SetProperty(ref _storemoveitems, value, "StoreMoveItems"))
                {
                    RaisePropertyChanged("StoreMoveItems");
                }
            }
        }
        private ObservableCollection<JalmeBex_T_Tag> _lenditems;
        public ObservableCollection<JalmeBex_T_Tag> LendItems
        {
            get => _lenditems;
            set
            {
                if (SetProperty(ref _lenditems, value, "LendItems"))
                {
                    RaisePropertyChanged("LendItems");
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ProductPartOnKind> ProductPartOnKindItems
        {
            get => _productpartonkinditems;
            set
            {
                if (SetProperty(ref _productpartonkinditems, value, "ProductPartOnKindItems"))
                {
                    RaisePropertyChanged("ProductPartOnKindItems");
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ProductPartOnTag> ProductPartOnTagItems
        {
            get => _productpartontagitems;
            set
            {
                if (SetProperty(ref _productpartontagitems, value, "ProductPartOnTagItems"))
                {
                    RaisePropertyChanged("ProductPartOnTagItems");
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ProductMaterialOnKind> ProductMaterialOnKindItems
        {
            get => _productmaterialonkinditems;
            set
            {
                if (SetProperty(ref _productmaterialonkinditems, value, "ProductMaterialOnKindItems"))
                {
                    RaisePropertyChanged("ProductMaterialOnKindItems");
                }
            }
        }

        private ObservableCollection<JalmeBex_T_ProductMaterialOnTag> _productmaterialontagitems;
        public ObservableCollection<JalmeBex_T_ProductMaterialOnTag> ProductMaterialOnTagItems
        {
            get => _productmaterialontagitems;
            set
            {
                if (SetProperty(ref _productmaterialontagitems, value, "ProductMaterialOnTagItems"))
                {
                    RaisePropertyChanged("ProductMaterialOnTagItems");
                }
            }
        }

        object tagreadlock = new object();
        private bool _isloadforasign = false;
        public bool IsLoadForAsign
        {
            get => _isloadforasign;
            set
            {
                if (SetProperty(ref _isloadforasign, value, "IsLoadForAsign"))
                {
                    RaisePropertyChanged("IsLoadForAsign");
                }
            }
        }
        private bool _isloadforedit = false;
        public bool IsLoadForEdit
        {
            get => _isloadforedit;
            set
            {
                if (SetProperty(ref _isloadforedit, value, "IsLoadForEdit"))
                {
                    RaisePropertyChanged("IsLoadForEdit");
                }
            }
        }
        private bool _isloadforeditoutside = false;
        public bool IsLoadForEditOutside
        {
            get => _isloadforeditoutside;
            set
            {
                if (SetProperty(ref _isloadforeditoutside, value, "IsLoadForEditOutside"))
                {
                    RaisePropertyChanged("IsLoadForEditOutside");
                }
            }
        }
        private bool _isloadforinstall = false;
        public bool IsLoadForSetup
        {
            get => _isloadforinstall;
            set
            {
                if (SetProperty(ref _isloadforinstall, value, "IsLoadForSetup"))
                {
                    RaisePropertyChanged("IsLoadForSetup");
                }
            }
        }
        public ICommand LoadDataForAsignCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    // Nothing in this class sets IsLoadForAsign back to false, so every call after
                    // the first returns here.
                    if (IsLoadForAsign)
                    {
                        return;
                    }
                    IsBusy = true;
                    IsLoadForAsign = true;
                    try
                    {
                        DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double _d = mainDisplayInfo.Density;
                        double _p = 0.75;
                        double _pup = 0.33333334326744080;
                        double _pwp = 0.75;
                        // Popup sizes are in device-independent units: pixel size divided by
                        // density, then scaled. For example, 1080 x 1920 px at density 3 gives 360
                        // x 640. The main popup is then 270 x 480, and the edit popup is 270 x
                        // about 213, one third of the height.
                        PopupHeight = (mainDisplayInfo.Height / _d) * _p;
                        PopupWidth = (mainDisplayInfo.Width / _d) * _p;
                        EditItemPopupHeight = (mainDisplayInfo.Height / _d) * _pup;
                        EditItemPopupWidth = (mainDisplayInfo.Width / _d) * _pwp;
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                        SelectedItem = new JalmeBex_T_Tag();
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        // Row height is item count × ItemProductPartRowHeight (139 by default) +
                        // 9. An empty list gives 9 and three parts give 426. A null
                        // ItemProductPartRowHeight makes the result null.
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                        PageTitle = "Gán nhãn mới";
                        return;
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
        public ICommand LoadDataForInputCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double _d = mainDisplayInfo.Density;
                        double _p = 0.75;
                        double _pup = 0.33333334326744080;
                        double _pwp = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / _d) * _p;
                        PopupWidth = (mainDisplayInfo.Width / _d) * _p;
                        EditItemPopupHeight = (mainDisplayInfo.Height / _d) * _pup;
                        EditItemPopupWidth = (mainDisplayInfo.Width / _d) * _pwp;
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                        SelectedItem = new JalmeBex_T_Tag();
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                        PageTitle = "Nhập kho sản phẩm";
                        // The list is 68 per row, so 5 items give 340 and an empty list gives 0.
                        ProductRowHeight = InputItems.Count * 68;
                        return;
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

        #region "===== KHAI BÁO CÁC BIẾN : HÀNG HÓA THEO NHÃN TAG ====="


        public ICommand LoadDataForStoreMoveCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double _d = mainDisplayInfo.Density;
                        double _p = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / _d) * _p;
                        PopupWidth = (mainDisplayInfo.Width / _d) * _p;
                        PageTitle = "Chuyển kho sản phẩm";
                        ProductRowHeight = StoreMoveItems.Count * 68;
                        return;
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
        public ICommand LoadDataForLendCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double _d = mainDisplayInfo.Density;
                        double _p = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / _d) * _p;
                        PopupWidth = (mainDisplayInfo.Width / _d) * _p;
                        PageTitle = "Cho mượn sản phẩm";
                        ProductRowHeight = LendItems.Count * 68;
                        return;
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
        public ICommand LoadDataForAuditCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    // These two lines run before the busy check. The title, and with it the RFID
                    // read mode in UpdateList, switches even when another command holds IsBusy.
                    PageTitle = "Kiểm kho sản phẩm";
                    ProductRowHeight = CurItems.Count * 68;
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double _d = mainDisplayInfo.Density;
                        double _p = 0.75;
                        double _pup = 0.33333334326744080;
                        double _pwp = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / _d) * _p;
                        PopupWidth = (mainDisplayInfo.Width / _d) * _p;
                        EditItemPopupHeight = (mainDisplayInfo.Height / _d) * _pup;
                        EditItemPopupWidth = (mainDisplayInfo.Width / _d) * _pwp;
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                        SelectedItem = new JalmeBex_T_Tag();
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                        return;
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

        #endregion

        #region "===== KHAI BÁO CÁC BIẾN : HÀNG HÓA THEO NHÃN TAG ====="
        public ICommand LoadStockDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double _d = mainDisplayInfo.Density;
                        double _p = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / _d) * _p;
                        PopupWidth = (mainDisplayInfo.Width / _d) * _p;
                        // The lists are cleared in place rather than replaced, so bindings keep
                        // the same collection instances.
                        TagAsignItems.Clear();
                        Items.Clear();
                        TagLendItems.Clear();
                        foreach (var item in await DataStore.GetItemsAsync())
                        {
                            // Rows with a null IdShop or another store's id are skipped. Status
                            // values other than 1, 2 and 3 go to no list.
                            if (item.IdShop?.Equals(JalmeBexAppUserInfo.CurStore.Id) == true)
                            { // Chỉ load nhận trong chi nhánh
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                switch (item.CurrentStatus)
                                {
                                    case 1:
                                        TagAsignItems.Add(item);
                                        break;
                                    case 2:
                                        Items.Add(item);
                                        break;
                                    case 3:
                                        TagLendItems.Add(item);
                                        break;
                                }
                            }
                        }
                        return;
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

        #endregion
        public ICommand LoadDataForEditCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsLoadForEdit = true;
                    IsBusy = true;
                    try
                    {
                        DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double _d = mainDisplayInfo.Density;
                        double _p = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / _d) * _p;
                        PopupWidth = (mainDisplayInfo.Width / _d) * _p;
                        var ProductPartOnTags = await DataStoreProductPartOnTag.GetItemsAsync();
                        ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(ProductPartOnTags);
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        // Only rows whose Tag equals the selected tag are copied into the editable
                        // part list. The copies keep edits there separate from the loaded OnTag
                        // rows until a save.
                        foreach (JalmeBex_T_ProductPartOnTag item in ProductPartOnTags)
                        {
                            if (item.Tag == SelectedItem.Tag)
                            {
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                JalmeBex_T_ProductPartOnKind _items = new JalmeBex_T_ProductPartOnKind();
                                _items.Id = item.Id;
                                _items.IdProductKind = item.IdProductKind;
                                _items.IdProductPart = item.IdProductPart;
                                _items.ProductPartCode = item.ProductPartCode;
                                _items.ProductPartName = item.ProductPartName;
                                _items.SerialNumber = item.SerialNumber;
                                _items.ImageURI = item.ImageURI;
                                ProductPartOnKindItems.Add(_items);
                            }
                        }
                        // This uses the literal 139 instead of ItemProductPartRowHeight, so it
                        // will not follow a change to that property.
                        ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;
                        PageTitle = "Chỉnh sửa nhãn";
                        return;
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

        public ICommand LoadDataForSetupCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    // This returns early while IsLoadForSetup is true. In this class only the scan
                    // command sets it and only RefreshSetupProduct clears it. A loaded product
                    // therefore stays untouched until the form is reset.
                    if (IsLoadForSetup)
                    {
                        return;
                    }
                    else
                    {
                        IsBusy = true;
                        IsLoadForSetup = true;
                    }
                    try
                    {
                        DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        double _d = mainDisplayInfo.Density;
                        double _p = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / _d) * _p;
                        PopupWidth = (mainDisplayInfo.Width / _d) * _p;
                        SelectedItem.IdProductSetupPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.ProductSetupPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        // The literal 139 is used here as well, so these heights ignore
                        // ItemProductPartRowHeight.
                        ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;
                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * 139 + 9;
                        return;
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
        public ICommand LoadDataForSetupEditCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        PageTitle = "Chỉnh sửa lắp đặt";
                        string _code = SelectedItem.Tag;
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                        var item = await DataStore.GetItemAsync(_code);
                        if (item != null)
                        {
                            SelectedItem = item;
                            SelectedProductKind = new JalmeBex_T_ProductKind();
                            // IdProductKind.Value throws when the stored tag has no kind. The
                            // catch then ends the command after SelectedItem has already been
                            // replaced.
                            SelectedProductKind.Id = item.IdProductKind.Value;
                            SelectedItem.IdProductSetupPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                            SelectedItem.ProductSetupPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                            var ProductPartOnTags = await DataStoreProductPartOnTag.GetItemsAsync();
                            // Only this tag's stored rows at the current store are kept. These are
                            // exactly the rows SaveSetupForSale deletes before writing the edited lists.
                            ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(ProductPartOnTags.Where(s => s.Tag == SelectedItem.Tag && s.IdShop?.Equals(JalmeBexAppUserInfo.CurStore.Id) == true));
                            var ProductMaterialOnTags = await DataStoreProductMaterialOnTag.GetItemsAsync();
                            ProductMaterialOnTagItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnTag>(ProductMaterialOnTags.Where(s => s.Tag == SelectedItem.Tag));
                            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                            foreach (JalmeBex_T_ProductPartOnTag item1 in ProductPartOnTagItems)
                            {
                                // Only parts recorded at the current store are copied. A part this
                                // tag has at another store is not in ProductPartOnTagItems, so
                                // SaveSetupForSale leaves it stored.
                                if (item1.IdShop?.Equals(JalmeBexAppUserInfo.CurStore.Id) == true)
                                { // Chỉ load nhận trong chi nhánh
                                    item1.ChosenCaption = "";
                                    item1.ChosenColor = "White";
                                    item1.IsDisplayExtra = false;
                                    JalmeBex_T_ProductPartOnKind _items = new JalmeBex_T_ProductPartOnKind();
                                    _items.Id = item1.Id;
                                    _items.IdProductKind = item1.IdProductKind;
                                    _items.IdProductPart = item1.IdProductPart;
                                    _items.ProductPartCode = item1.ProductPartCode;
                                    _items.ProductPartName = item1.ProductPartName;
                                    _items.SerialNumber = item1.SerialNumber;
                                    _items.ImageURI = item1.ImageURI;
                                    _items.WarrantyEndDate = item1.WarrantyEndDate;
                                    _items.WarrantyEndDateEx = item1.WarrantyEndDateEx;
                                    ProductPartOnKindItems.Add(_items);
                                }
                            }
                            // When the tag has no saved materials, the kind's default materials
                            // are loaded only if no MaterialKindName appears more than once for
                            // that kind. For example, names A, B, B give the key B, so nothing is
                            // loaded and ProductMaterialOnKindItems is left empty.
                            if (ProductMaterialOnTagItems == null || ProductMaterialOnTagItems.Count() == 0)
                            {
                                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                                List<string> oItems = JalmeBexAppUserInfo.ProductMaterialOnKindItems
                                                                .Where(s => s.ProductKindCode == SelectedItem.ProductKindCode)
                                                                .GroupBy(x => x.MaterialKindName)
                                                                .Where(g => g.Count() > 1)
                                                                .Select(y => y.Key)
                                                                .ToList();
                                if (oItems == null || oItems.Count() == 0)
                                {
                                    ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(JalmeBexAppUserInfo.ProductMaterialOnKindItems
                                                                                .Where(s => s.ProductKindCode == SelectedItem.ProductKindCode).ToList());
                                }
                            }
                            else
                            {
                                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                                foreach (JalmeBex_T_ProductMaterialOnTag item1 in ProductMaterialOnTagItems)
                                {
                                    if (item1.IdShop?.Equals(JalmeBexAppUserInfo.CurStore.Id) == true)
                                    { // Chỉ load nhận trong chi nhánh
                                        item1.ChosenCaption = "";
                                        item1.ChosenColor = "White";
                                        item1.IsDisplayExtra = false;
                                        JalmeBex_T_ProductMaterialOnKind _items = new JalmeBex_T_ProductMaterialOnKind();
                                        _items.Id = item1.Id;
                                        _items.IdProductKind = item1.IdProductKind;
                                        _items.IdProductMaterial = item1.IdProductMaterial;
                                        _items.ProductMaterialCode = item1.ProductMaterialCode;
                                        _items.ProductMaterialName = item1.ProductMaterialName;
                                        _items.SerialNumber = item1.SerialNumber;
                                        _items.ImageURI = item1.ImageURI;
                                        _items.WarrantyEndDate = item1.WarrantyEndDate;
                                        _items.WarrantyEndDateEx = item1.WarrantyEndDateEx;
                                        _items.MaterialKindName = item1.MaterialKindName;
                                        _items.Note = item1.Note;
                                        ProductMaterialOnKindItems.Add(_items);
                                    }
                                }
                            }
                            ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                            ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                        }
                        return;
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

        public ICommand ScanQR2TagAsignCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        string sQR = String.Empty;
                        bool scanHandled = false;

                        var scanner = new ZXingScannerPage { Title = "Quét QR" };
                        await Application.Current.MainPage.Navigation.PushAsync(scanner);
                        // This runs on the main thread because it pops the scanner and replaces
                        // bound lists. A known tag loads its stored parts. An unknown tag starts a
                        // new one.
                        scanner.OnScanResult += result => Device.BeginInvokeOnMainThread(async () =>
                        {
                            sQR = result.Text;
                            if (scanHandled)
                                return;
                            scanHandled = true;
                            await Application.Current.MainPage.Navigation.PopAsync();

                            var item = await DataStore.GetItemAsync(sQR);
                            if (item != null)
                            { // Sản phẩm gắn nhãn có sẵn
                                SelectedItem = item;

                                var ProductPartOnTags = await DataStoreProductPartOnTag.GetItemsAsync();
                                ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(ProductPartOnTags);
                                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                                foreach (JalmeBex_T_ProductPartOnTag i in ProductPartOnTags)
                                {
                                    if (i.Tag == SelectedItem.Tag)
                                    {
                                        i.ChosenCaption = "";
                                        i.ChosenColor = "White";
                                        i.IsDisplayExtra = false;
                                        JalmeBex_T_ProductPartOnKind _items = new JalmeBex_T_ProductPartOnKind();
                                        _items.Id = i.Id;
                                        _items.IdProductKind = i.IdProductKind;
                                        _items.IdProductPart = i.IdProductPart;
                                        _items.ProductPartCode = i.ProductPartCode;
                                        _items.ProductPartName = i.ProductPartName;
                                        _items.SerialNumber = i.SerialNumber;
                                        _items.ImageURI = i.ImageURI;
                                        ProductPartOnKindItems.Add(_items);
                                    }
                                }
                                ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                                PageTitle = "Chỉnh sửa nhãn";
                            }
                            else
                            { // Sản phẩm gắn nhãn mới
                                // The serial is UString.Right(sQR, 14) with every "X" removed. The
                                // full scanned text stays the tag key.
                                string _qr = UString.Right(sQR, 14);
                                while (_qr.Contains("X"))
                                {
                                    _qr = _qr.Replace("X", "");
                                }
                                SelectedItem = new JalmeBex_T_Tag();
                                SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                                SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                                SelectedItem.Tag = sQR;
                                SelectedItem.ProductKindCode = UString.Left(sQR, 6);
                                SelectedItem.SerialNumber = _qr;
                                // If the kind code is missing from JalmeBexAppUserInfo.ProductKind,
                                // IdProductKind becomes Guid.Empty and the kind name is empty.
                                // ChooseProductCommand then refuses to navigate.
                                SelectedItem.IdProductKind = (JalmeBexAppUserInfo.ProductKind.ContainsKey(SelectedItem.ProductKindCode) ? JalmeBexAppUserInfo.ProductKind[SelectedItem.ProductKindCode].Id : default(Guid));
                                SelectedItem.ProductKindName = (JalmeBexAppUserInfo.ProductKind.ContainsKey(SelectedItem.ProductKindCode) ? JalmeBexAppUserInfo.ProductKind[SelectedItem.ProductKindCode].Name : "");

                                // A new tag starts from the kind's default parts and materials in
                                // the cached lists, matched by ProductKindCode.
                                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(JalmeBexAppUserInfo.ProductPartOnKindItems
                                                                            .Where(s => s.ProductKindCode == SelectedItem.ProductKindCode).ToList());
                                ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(JalmeBexAppUserInfo.ProductMaterialOnKindItems
                                                                            .Where(s => s.ProductKindCode == SelectedItem.ProductKindCode).ToList());
                                ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                                PageTitle = "Gán nhãn mới";
                            }
                        });
                        // IsBusy is cleared as soon as the scanner page is pushed. The scan
                        // handler runs later, after this command has returned, and outside this
                        // try block.
                        IsBusy = false;
                        return;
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

        public ICommand ScanQR4TagCheckingCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        string sQR = String.Empty;
                        bool scanHandled = false;

                        var scanner = new ZXingScannerPage { Title = "Quét QR sản phẩm" };
                        await Application.Current.MainPage.Navigation.PushAsync(scanner);
                        scanner.OnScanResult += result => Device.BeginInvokeOnMainThread(async () =>
                        {
                            sQR = result.Text;
                            // A code that is not 20 characters long is ignored and the scanner
                            // page stays open. Scanning continues until a 20-character code is
                            // read.
                            if (sQR.Length != 20)
                            {
                                return;
                            }
                            if (scanHandled)
                                return;
                            scanHandled = true;
                            await Application.Current.MainPage.Navigation.PopAsync();

                            var item = await DataStore.GetItemAsync(sQR);
                            if (item != null)
                            { // Sản phẩm gắn nhãn có sẵn
                                // This path changes no title, so the RFID read mode stays as it
                                // was.
                                SelectedItem = item;

                                var ProductPartOnTags = await DataStoreProductPartOnTag.GetItemsAsync();
                                ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(ProductPartOnTags);
                                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                                foreach (JalmeBex_T_ProductPartOnTag i in ProductPartOnTags)
                                {
                                    if (i.Tag == SelectedItem.Tag)
                                    {
                                        i.ChosenCaption = "";
                                        i.ChosenColor = "White";
                                        i.IsDisplayExtra = false;
                                        JalmeBex_T_ProductPartOnKind _items = new JalmeBex_T_ProductPartOnKind();
                                        _items.Id = i.Id;
                                        _items.IdProductKind = i.IdProductKind;
                                        _items.IdProductPart = i.IdProductPart;
                                        _items.ProductPartCode = i.ProductPartCode;
                                        _items.ProductPartName = i.ProductPartName;
                                        _items.SerialNumber = i.SerialNumber;
                                        _items.ImageURI = i.ImageURI;
                                        ProductPartOnKindItems.Add(_items);
                                    }
                                }
                                ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                            }
                        });
                        // As in the assign scan, IsBusy is false before any code is read, and the
                        // handler runs outside this try.
                        IsBusy = false;
                        return;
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

        public ICommand SearchQR2ProductSetupCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        string _code = SelectedItem.Tag;
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                        var item = await DataStore.GetItemAsync(_code);
                        if (item != null)
                        {
                            SelectedItem = item;
                            SelectedProductKind = new JalmeBex_T_ProductKind();
                            // As in the setup edit loader, a tag with no kind throws here and the
                            // command stops part way.
                            SelectedProductKind.Id = item.IdProductKind.Value;
                            SelectedItem.IdProductSetupPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                            SelectedItem.ProductSetupPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                            var ProductPartOnTags = await DataStoreProductPartOnTag.GetItemsAsync();
                            // Only this tag's stored rows are kept; SaveSetupForSale deletes those of
                            // the current store before saving.
                            ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(ProductPartOnTags.Where(s => s.Tag == SelectedItem.Tag));
                            var ProductMaterialOnTags = await DataStoreProductMaterialOnTag.GetItemsAsync();
                            ProductMaterialOnTagItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnTag>(ProductMaterialOnTags.Where(s => s.Tag == SelectedItem.Tag));
                            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                            foreach (JalmeBex_T_ProductPartOnTag item1 in ProductPartOnTagItems)
                            {
                                if (item1.IdShop?.Equals(JalmeBexAppUserInfo.CurStore.Id) == true)
                                { // Chỉ load nhận trong chi nhánh
                                    item1.ChosenCaption = "";
                                    item1.ChosenColor = "White";
                                    item1.IsDisplayExtra = false;
                                    JalmeBex_T_ProductPartOnKind _items = new JalmeBex_T_ProductPartOnKind();
                                    _items.Id = item1.Id;
                                    _items.IdProductKind = item1.IdProductKind;
                                    _items.IdProductPart = item1.IdProductPart;
                                    _items.ProductPartCode = item1.ProductPartCode;
                                    _items.ProductPartName = item1.ProductPartName;
                                    _items.SerialNumber = item1.SerialNumber;
                                    _items.ImageURI = item1.ImageURI;
                                    _items.WarrantyEndDate = item1.WarrantyEndDate;
                                    _items.WarrantyEndDateEx = item1.WarrantyEndDateEx;
                                    ProductPartOnKindItems.Add(_items);
                                }
                            }
                            // Same rule as the setup edit loader: defaults are loaded only when no
                            // MaterialKindName repeats for the kind, otherwise the list is left
                            // empty.
                            if (ProductMaterialOnTagItems == null || ProductMaterialOnTagItems.Count() == 0)
                            {
                                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                                List<string> oItems = JalmeBexAppUserInfo.ProductMaterialOnKindItems
                                                                .Where(s => s.ProductKindCode == SelectedItem.ProductKindCode)
                                                                .GroupBy(x => x.MaterialKindName)
                                                                .Where(g => g.Count() > 1)
                                                                .Select(y => y.Key)
                                                                .ToList();
                                if (oItems == null || oItems.Count() == 0)
                                {
                                    ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(JalmeBexAppUserInfo.ProductMaterialOnKindItems
                                                                                .Where(s => s.ProductKindCode == SelectedItem.ProductKindCode).ToList());
                                }
                            }
                            else
                            {
                                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                                foreach (JalmeBex_T_ProductMaterialOnTag item1 in ProductMaterialOnTagItems)
                                {
                                    if (item1.IdShop?.Equals(JalmeBexAppUserInfo.CurStore.Id) == true)
                                    { // Chỉ load nhận trong chi nhánh
                                        item1.ChosenCaption = "";
                                        item1.ChosenColor = "White";
                                        item1.IsDisplayExtra = false;
                                        JalmeBex_T_ProductMaterialOnKind _items = new JalmeBex_T_ProductMaterialOnKind();
                                        _items.Id = item1.Id;
                                        _items.IdProductKind = item1.IdProductKind;
                                        _items.IdProductMaterial = item1.IdProductMaterial;
                                        _items.ProductMaterialCode = item1.ProductMaterialCode;
                                        _items.ProductMaterialName = item1.ProductMaterialName;
                                        _items.SerialNumber = item1.SerialNumber;
                                        _items.ImageURI = item1.ImageURI;
                                        _items.WarrantyEndDate = item1.WarrantyEndDate;
                                        _items.WarrantyEndDateEx = item1.WarrantyEndDateEx;
                                        _items.MaterialKindName = item1.MaterialKindName;
                                        _items.Note = item1.Note;
                                        ProductMaterialOnKindItems.Add(_items);
                                    }
                                }
                            }
                            ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                            ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                        }
                        return;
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


        public ICommand ScanQR2ProductSetupCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        // While this flag is true, LoadDataForSetupCommand returns early and
                        // cannot clear the lists this scan fills. RefreshSetupProduct sets it back
                        // to false.
                        IsLoadForSetup = true; //Set flag outside to stay this frame
                        IsBusy = true;
                        string sQR = String.Empty;
                        bool scanHandled = false;

                        var scanner = new ZXingScannerPage { Title = "Quét lắp đặt sản phẩm" };
                        await Application.Current.MainPage.Navigation.PushAsync(scanner);
                        scanner.OnScanResult += result => Device.BeginInvokeOnMainThread(async () =>
                        {
                            sQR = result.Text;
                            if (scanHandled)
                                return;
                            scanHandled = true;
                            await Application.Current.MainPage.Navigation.PopAsync();

                            var item = await DataStore.GetItemAsync(sQR);
                            // Đã gắn nhãn
                            if (item != null)
                            {
                                SelectedItem = item;
                                SelectedProductKind = new JalmeBex_T_ProductKind();
                                // A tag with no kind throws here. This code runs inside the scan
                                // handler, not inside the command's try.
                                SelectedProductKind.Id = item.IdProductKind.Value;
                                SelectedItem.IdProductSetupPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                                SelectedItem.ProductSetupPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                                var ProductPartOnTags = await DataStoreProductPartOnTag.GetItemsAsync();
                                ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(ProductPartOnTags.Where(s => s.Tag == SelectedItem.Tag));
                                var ProductMaterialOnTags = await DataStoreProductMaterialOnTag.GetItemsAsync();
                                // Only this tag's stored material rows are kept; SaveSetupForSale
                                // deletes those of the current store before saving.
                                ProductMaterialOnTagItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnTag>(ProductMaterialOnTags.Where(s => s.Tag == SelectedItem.Tag));
                                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                                foreach (JalmeBex_T_ProductPartOnTag item1 in ProductPartOnTagItems)
                                {
                                    if (item1.IdShop?.Equals(JalmeBexAppUserInfo.CurStore.Id) == true)
                                    { // Chỉ load nhận trong chi nhánh
                                        item1.ChosenCaption = "";
                                        item1.ChosenColor = "White";
                                        item1.IsDisplayExtra = false;
                                        JalmeBex_T_ProductPartOnKind _items = new JalmeBex_T_ProductPartOnKind();
                                        _items.Id = item1.Id;
                                        _items.IdProductKind = item1.IdProductKind;
                                        _items.IdProductPart = item1.IdProductPart;
                                        _items.ProductPartCode = item1.ProductPartCode;
                                        _items.ProductPartName = item1.ProductPartName;
                                        _items.SerialNumber = item1.SerialNumber;
                                        _items.ImageURI = item1.ImageURI;
                                        _items.WarrantyEndDate = item1.WarrantyEndDate;
                                        _items.WarrantyEndDateEx = item1.WarrantyEndDateEx;
                                        ProductPartOnKindItems.Add(_items);
                                    }
                                }
                                // This branch loads the kind's default materials without the
                                // repeated-MaterialKindName check that the search and setup edit
                                // loaders apply.
                                if (ProductMaterialOnTagItems == null || ProductMaterialOnTagItems.Count() == 0)
                                {
                                    ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(JalmeBexAppUserInfo.ProductMaterialOnKindItems
                                                                                .Where(s => s.ProductKindCode == SelectedItem.ProductKindCode).ToList());
                                }
                                else
                                {
                                    ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                                    foreach (JalmeBex_T_ProductMaterialOnTag item1 in ProductMaterialOnTagItems)
                                    {
                                        if (item1.IdShop?.Equals(JalmeBexAppUserInfo.CurStore.Id) == true)
                                        { // Chỉ load nhận trong chi nhánh
                                            item1.ChosenCaption = "";
                                            item1.ChosenColor = "White";
                                            item1.IsDisplayExtra = false;
                                            JalmeBex_T_ProductMaterialOnKind _items = new JalmeBex_T_ProductMaterialOnKind();
                                            _items.Id = item1.Id;
                                            _items.IdProductKind = item1.IdProductKind;
                                            _items.IdProductMaterial = item1.IdProductMaterial;
                                            _items.ProductMaterialCode = item1.ProductMaterialCode;
                                            _items.ProductMaterialName = item1.ProductMaterialName;
                                            _items.SerialNumber = item1.SerialNumber;
                                            _items.ImageURI = item1.ImageURI;
                                            _items.WarrantyEndDate = item1.WarrantyEndDate;
                                            _items.WarrantyEndDateEx = item1.WarrantyEndDateEx;
                                            _items.MaterialKindName = item1.MaterialKindName;
                                            _items.Note = item1.Note;
                                            ProductMaterialOnKindItems.Add(_items);
                                        }
                                    }
                                }
                                ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                                ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                            }
                        });
                        // As in the other scans, IsBusy is false before any code is read, and the
                        // handler runs outside this try.
                        IsBusy = false;
                        return;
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

        public ICommand ChooseProductCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    /*
                    Nếu SelectedItem null hoặc kind null thì ko điều hướng
                    */
                    if (SelectedItem == null || SelectedItem.IdProductKind == null || SelectedItem.IdProductKind == default(Guid))
                    {
                        return;
                    }
                    // A missing model id is passed as Guid.Empty.
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductChooseOneView("Lắp đặt", SelectedItem.IdProductKind.Value, SelectedItem.IdProductModel ?? default(Guid)));
                });

            }
        }
        public ICommand ChooseCustomerCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Lắp đặt sản phẩm"));
                });
            }
        }

        [Obsolete]
        public ICommand ChooseBorrowPersonCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Cho mượn sản phẩm"));
                    }
                    catch (Exception ex)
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
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        try
                        {
                            ScaleAnimation _animation = new ScaleAnimation
                            {
                                PositionIn = MoveAnimationOptions.Right,
                                PositionOut = MoveAnimationOptions.Left
                            };
                            var _popup = new JalmeBex_ProductPartOnTagAddForSetupView("Lắp đặt", this.SelectedProductKind)
                            {
                                Animation = _animation
                            };
                            await PopupNavigation.PushAsync(_popup);
                        }
                        catch (Exception ex)
                        {
                            return;
                        }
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
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        ScaleAnimation _animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        var _popup = new JalmeBex_ProductPartOnTagEditForSetupView("Lắp đặt", this.SelectedProductPartOnKind.ProductPartName)
                        {
                            Animation = _animation
                        };
                        await PopupNavigation.PushAsync(_popup);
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
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        // A parameter that is not an JalmeBex_T_ProductPartOnKind becomes null, and
                        // Remove does nothing. The heights are recomputed either way.
                        var _item = e as JalmeBex_T_ProductPartOnKind;
                        ProductPartOnKindItems.Remove(_item);
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }

        //Product Material
        [Obsolete]
        public ICommand AddProductMaterialOnTagAsignCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        try
                        {
                            ScaleAnimation _animation = new ScaleAnimation
                            {
                                PositionIn = MoveAnimationOptions.Right,
                                PositionOut = MoveAnimationOptions.Left
                            };
                            var _popup = new JalmeBex_ProductMaterialOnTagAddForSetupView("Lắp đặt", this.SelectedProductKind)
                            {
                                Animation = _animation
                            };
                            await PopupNavigation.PushAsync(_popup);
                        }
                        catch (Exception ex)
                        {
                            return;
                        }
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
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        ScaleAnimation _animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        var _popup = new JalmeBex_ProductMaterialOnTagEditForSetupView("Lắp đặt", this.SelectedProductMaterialOnKind.ProductMaterialName)
                        {
                            Animation = _animation
                        };
                        await PopupNavigation.PushAsync(_popup);
                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }
        public ICommand DeleteProductMaterialOnTagCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        // A parameter of another type becomes null and nothing is removed. The
                        // heights are still recomputed.
                        var _item = e as JalmeBex_T_ProductMaterialOnKind;
                        ProductMaterialOnKindItems.Remove(_item);
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }

        #region "UPLOAD HÌNH ẢNH"

        public ICommand TakeAndUploadPartPictureCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        // The row comes from the command parameter. UploadPartImage sets its
                        // ImageURI only after the upload succeeds.
                        SelectedProductPartOnKind = e as JalmeBex_T_ProductPartOnKind;
                        await CrossMedia.Current.Initialize();
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                            return;
                        }
                        // DisplayActionSheet returns null when dismissed, or the cancel text when
                        // that button is tapped. Both end the command without a photo.
                        string resActionSheet = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                        if (resActionSheet == null)
                        {
                            return;
                        }
                        if (resActionSheet.Equals("Chụp ảnh mới"))
                        {
                            // MaxWidthHeight resizes the photo so its longer side is at most 600
                            // pixels.
                            _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                            {
                                PhotoSize = PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600,
                                Directory = "Pictures",
                                Name = "myImage.jpg"
                            });
                        }
                        else if (resActionSheet.Equals("Chọn từ thiết bị"))
                        {
                            _mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                            {
                                PhotoSize = PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600
                            });
                        }
                        else if (resActionSheet.Equals("Đóng"))
                        {
                            return;
                        }
                        // _mediaFile is one field shared by both picture commands. It is null when
                        // the user backs out of the camera or the picker.
                        if (_mediaFile == null)
                        {
                            return;
                        }
                        // If the upload fails, UploadPartImage returns -6, the row keeps its old
                        // ImageURI and the user is told.
                        if (await UploadPartImage(_mediaFile.GetStream()) != 0)
                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không lưu được ảnh", "Đóng");
                        return;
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
        public ICommand TakeAndUploadMaterialPictureCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        SelectedProductMaterialOnKind = e as JalmeBex_T_ProductMaterialOnKind;
                        await CrossMedia.Current.Initialize();
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                            return;
                        }
                        string resActionSheet = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                        if (resActionSheet == null)
                        {
                            return;
                        }
                        if (resActionSheet.Equals("Chụp ảnh mới"))
                        {
                            _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                            {
                                PhotoSize = PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600,
                                Directory = "Pictures",
                                Name = "myImage.jpg"
                            });
                        }
                        else if (resActionSheet.Equals("Chọn từ thiết bị"))
                        {
                            _mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                            {
                                PhotoSize = PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600
                            });
                        }
                        else if (resActionSheet.Equals("Đóng"))
                        {
                            return;
                        }
                        if (_mediaFile == null)
                        {
                            return;
                        }
                        if (await UploadMaterialImage(_mediaFile.GetStream()) != 0)
                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không lưu được ảnh", "Đóng");
                        return;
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

        #endregion

        #region "XỬ LÝ CHUNG"

        public ICommand SaveSetupForSaleCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        await SaveSetupForSale();
                        return;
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
        public ICommand CloseCommand
        {
            get
            {
                return new Xamarin.Forms.Command((e) =>
                {
                    try
                    {
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex2)
                    {
                    }
                });
            }
        }
        public ICommand ChooseProductSetupActionCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async (e) =>
                {
                    try
                    {
                        string resActionSheet = await Application.Current.MainPage.DisplayActionSheet("Xử lý lắp đặt", "Đóng", null, "Ghi nhận", "Làm mới");
                        if (resActionSheet == null)
                        {
                            return;
                        }
                        if (resActionSheet.Equals("Ghi nhận"))
                        {
                            // The form is reset only after a successful save, so a failed save
                            // leaves the entries for another try. The page is popped only when it
                            // was opened to edit from outside.
                            if (await SaveSetupForSale())
                            {
                                RefreshSetupProduct();
                                if (IsLoadForEditOutside)
                                {
                                    await Application.Current.MainPage.Navigation.PopAsync();
                                }
                            }
                        }
                        else if (resActionSheet.Equals("Làm mới"))
                        {
                            RefreshSetupProduct();
                        }
                    }
                    catch (Exception ex)
                    {
                        // SaveSetupForSale catches its own errors and returns false. This toast
                        // only shows errors from the action sheet, the reset or the navigation.
                        _toastService.LongAlert(ex.Message);
                    }
                });
            }
        }
        private void RefreshSetupProduct()
        {
            // Clearing this flag lets LoadDataForSetupCommand run again.
            IsLoadForSetup = false;
            SelectedItem = new JalmeBex_T_Tag();
            SelectedItem.IdProductSetupPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
            SelectedItem.ProductSetupPersonName = JalmeBexAppUserInfo.CurUser.Staff;
            // The warranty end date and the sale date both start at now. Their text forms use
            // dd-MM-yyyy HH:mm:ss.
            SelectedItem.WarrantyEndDate = DateTime.Now;
            SelectedItem.WarrantyEndDateEx = SelectedItem.WarrantyEndDate?.ToString("dd-MM-yyyy HH:mm:ss");
            SelectedItem.SaleDate = SelectedItem.WarrantyEndDate;
            SelectedItem.SaleDateEx = SelectedItem.SaleDate?.ToString("dd-MM-yyyy HH:mm:ss");
            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
            ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>();
            ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
            ProductMaterialOnTagItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnTag>();
            TagAsignItems = new ObservableCollection<JalmeBex_T_Tag>();
            ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
            ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
        }

        #endregion

        #region "METHODS PRIVATE"

        private MediaFile _mediaFile;
        private async Task<long> UploadPartImage(Stream stream)
        {
            try
            {  // Retrieve storage account from connection string.
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);    // Create the blob client.
                CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();// Retrieve reference to a previously created container.
                CloudBlobContainer container = blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);// Create the container if it doesn't already exist.
                // This lets the first upload work even when the container does not exist yet.
                // Later calls only check for it.
                await container.CreateIfNotExistsAsync();
                // Every upload gets a new GUID name. An existing blob is never overwritten, and
                // replacing a photo leaves the old blob in the container.
                String _guid = Guid.NewGuid().ToString();
                CloudBlockBlob blockBlob = container.GetBlockBlobReference(_guid + ".png");
                await blockBlob.UploadFromStreamAsync(stream);
                SelectedProductPartOnKind.ImageURI = blockBlob.Uri.AbsoluteUri;
            }
            catch
            {
                // Any failure returns -6, including a bad connection string, a network error or a
                // null selected row. A return of 0 means uploaded and ImageURI set.
                return -6;
            }
            return 0;
        }
        private async Task<long> UploadMaterialImage(Stream stream)
        {
            try
            {  // Retrieve storage account from connection string.
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);    // Create the blob client.
                CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();// Retrieve reference to a previously created container.
                CloudBlobContainer container = blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);// Create the container if it doesn't already exist.
                await container.CreateIfNotExistsAsync();
                String _guid = Guid.NewGuid().ToString();
                CloudBlockBlob blockBlob = container.GetBlockBlobReference(_guid + ".png");
                await blockBlob.UploadFromStreamAsync(stream);
                SelectedProductMaterialOnKind.ImageURI = blockBlob.Uri.AbsoluteUri;
            }
            catch
            {
                // Same codes as UploadPartImage: -6 on any failure, 0 once
                // SelectedProductMaterialOnKind.ImageURI is set.
                return -6;
            }
            return 0;
        }

        private async Task<bool> SaveSetupForSale()
        {
            try
            {
                // A missing warranty end date is the only check that stops a save. The caller then
                // keeps the form unchanged.
                if (SelectedItem.WarrantyEndDate == null)
                {
                    _toastService.ShortAlert("Chưa chọn ngày bảo hành");
                    return false;
                }
                // The text forms are rebuilt from the date values just before saving, in
                // dd-MM-yyyy HH:mm:ss. This keeps them in step with whatever date was picked.
                SelectedItem.SaleDateEx = SelectedItem.SaleDate?.ToString("dd-MM-yyyy HH:mm:ss");
                SelectedItem.WarrantyEndDateEx = SelectedItem.WarrantyEndDate?.ToString("dd-MM-yyyy HH:mm:ss");
                // Status 3 puts this tag into TagLendItems the next time LoadStockDataCommand
                // runs. Statuses 1 and 2 go to TagAsignItems and Items.
                SelectedItem.CurrentStatus = 3; //Cho mượn
                SelectedItem.IsOutput = true;
                // The tag is written before its part and material rows. Each store call is
                // separate, so if one fails the earlier steps stay done and the method shows the
                // error and returns false.
                await DataStore.UpdateItemAsync(SelectedItem);
                // Saved rows are replaced, not updated. Every row loaded for the tag at the current
                // store is deleted by Id, then one new row is added for each entry in the edited
                // OnKind lists. The OnTag lists must therefore hold the rows stored for this tag,
                // as the setup loaders fill them; rows of other stores stay stored.
                foreach (JalmeBex_T_ProductPartOnTag item in ProductPartOnTagItems.Where(s => s.IdShop?.Equals(JalmeBexAppUserInfo.CurStore.Id) == true))
                {
                    await DataStoreProductPartOnTag.DeleteItemAsync(item.Id);
                }
                foreach (JalmeBex_T_ProductMaterialOnTag item in ProductMaterialOnTagItems.Where(s => s.IdShop?.Equals(JalmeBexAppUserInfo.CurStore.Id) == true))
                {
                    await DataStoreProductMaterialOnTag.DeleteItemAsync(item.Id);
                }
                foreach (JalmeBex_T_ProductPartOnKind item in ProductPartOnKindItems)
                {
                    // New rows take shop, branch and org from the current store, so they pass the
                    // IdShop filter when the tag is loaded again at this store. No Id is set here.
                    var _item4Add = new JalmeBex_T_ProductPartOnTag();
                    _item4Add.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    _item4Add.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    _item4Add.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    _item4Add.Tag = SelectedItem.Tag;
                    _item4Add.IdProductKind = item.IdProductKind;
                    _item4Add.IdProductPart = item.IdProductPart;
                    _item4Add.ImageURI = item.ImageURI;
                    _item4Add.SerialNumber = item.SerialNumber;
                    _item4Add.WarrantyEndDate = item.WarrantyEndDate;
                    _item4Add.WarrantyEndDateEx = item.WarrantyEndDateEx;
                    _item4Add.Note = item.Note;
                    await DataStoreProductPartOnTag.AddItemAsync(_item4Add);
                }
                foreach (JalmeBex_T_ProductMaterialOnKind item in ProductMaterialOnKindItems)
                {
                    var _item4Add = new JalmeBex_T_ProductMaterialOnTag();
                    _item4Add.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    _item4Add.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    _item4Add.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    _item4Add.Tag = SelectedItem.Tag;
                    _item4Add.IdProductKind = item.IdProductKind;
                    _item4Add.IdProductMaterial = item.IdProductMaterial;
                    _item4Add.ImageURI = item.ImageURI;
                    _item4Add.SerialNumber = item.SerialNumber;
                    _item4Add.WarrantyEndDate = item.WarrantyEndDate;
                    _item4Add.WarrantyEndDateEx = item.WarrantyEndDateEx;
                    _item4Add.Note = item.Note;
                    await DataStoreProductMaterialOnTag.AddItemAsync(_item4Add);
                }
                ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                _toastService.ShortAlert("Lắp đặt thành công");
                return true;
            }
            catch (Exception ex)
            {
                _toastService.LongAlert(ex.Message);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Each instance of this view model has its own dictionary. Only UpdateList writes to it,
        /// and it only ever adds. A tag recorded once is skipped by later reads in the same screen
        /// mode. The keys join the screen mode with the shortened IDs built in TagReadEvent.
        /// </summary>
        Dictionary<string, int> tagListDict = new Dictionary<string, int>();
        private bool IsTagRecorded(string mode, string tag)
        {
            lock (tagListDict)
            {
                return tagListDict.ContainsKey(mode + "|" + tag);
            }
        }
        private void RecordTag(string mode, string tag, int tagSeenCount)
        {
            lock (tagListDict)
            {
                tagListDict.Add(mode + "|" + tag, tagSeenCount);
            }
        }
        public override void TagReadEvent(TagData[] aryTags)
        {
            // The lock serialises reader callbacks on this instance. The list changes are posted
            // to the main thread and run after the lock is released, so the lock does not cover
            // them.
            lock (tagreadlock)
            {
                try
                {
                    // A null batch is ignored. The catch means an error in one batch never
                    // propagates out of the reader callback.
                    if (aryTags == null) return;
                    for (int index = 0; index < aryTags.Length; index++)
                    {
                        if (!String.IsNullOrEmpty(aryTags[index].TagID))
                        {
                            // The key is UString.Right(TagID, 9). Two reader IDs that give the
                            // same result count as one tag. Null or empty IDs have already been
                            // skipped.
                            string _tag = UString.Right(aryTags[index].TagID, 9);
                            // This check only filters tags whose lookup has already finished. A
                            // tag still waiting on GetItemAsync passes again and is dropped later
                            // by the Add in UpdateList.
                            if (!IsTagRecorded(PageTitle, _tag))
                            {
                                UpdateList(_tag, aryTags[index].TagSeenCount);
                            }
                        }
                    }
                }
                catch
                {

                }
            }
        }
        private void UpdateList(string tag, int tagSeenCount)
        {
            // The work is posted to the main thread because it changes bound collections and
            // properties.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    string _mode = PageTitle;
                    // The mode is chosen by comparing PageTitle with the exact titles set by the
                    // LoadDataFor... commands. If a title is changed in one place but not the
                    // other, reads for that mode are dropped without any message. Other titles,
                    // such as the two edit titles, match no branch, and reads made under them are
                    // ignored.
                    if (PageTitle == "Gán nhãn mới")
                    {
                        // Assign mode never writes to tagListDict. Every read overwrites the tag,
                        // so the last tag read while the trigger is held wins.
                        SelectedItem.Tag = tag;
                    }
                    else if (PageTitle == "Nhập kho sản phẩm")
                    {
                        JalmeBex_T_Tag item = await DataStore.GetItemAsync(tag);
                        item.Tag = tag;
                        // The Add comes before the list insert, and that order keeps duplicates
                        // out. TagReadEvent checks ContainsKey before any lookup has finished, so
                        // the same tag can arrive here twice. The second Add then throws, the
                        // empty catch swallows the error, and the list keeps one entry. If
                        // GetItemAsync finds no tag, setting item.Tag throws before the Add. That
                        // tag is not recorded, so a later read tries it again.
                        RecordTag(_mode, tag, tagSeenCount);
                        InputItems.Add(item);
                        ProductRowHeight = InputItems.Count * 68;
                    }
                    else if (PageTitle == "Chuyển kho sản phẩm")
                    {
                        JalmeBex_T_Tag _Items = await DataStore.GetItemAsync(tag);
                        _Items.Tag = tag;
                        RecordTag(_mode, tag, tagSeenCount);
                        StoreMoveItems.Add(_Items);
                        // At 68 per row, 5 moved items give a list height of 340.
                        ProductRowHeight = StoreMoveItems.Count * 68;
                    }
                    else if (PageTitle == "Cho mượn sản phẩm")
                    {
                        JalmeBex_T_Tag _Items = await DataStore.GetItemAsync(tag);
                        _Items.Tag = tag;
                        RecordTag(_mode, tag, tagSeenCount);
                        LendItems.Add(_Items);
                        ProductRowHeight = LendItems.Count * 68;
                    }
                    else if (PageTitle == "Kiểm kho sản phẩm")
                    {
                        JalmeBex_T_Tag item = await DataStore.GetItemAsync(tag);
                        item.Tag = tag;
                        RecordTag(_mode, tag, tagSeenCount);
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
        /// Pressing the trigger starts inventory and releasing it stops. Tags read in between
        /// arrive through TagReadEvent.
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
        /// Synchronized locks on the instance, so starting and stopping inventory never overlap on
        /// one view model.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void StopInventory()
        {
            BindableBase.rfidModel.StopInventory();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void PerformInventory()
        {
            BindableBase.rfidModel.PerformInventory();
        }

        /// <summary>
        /// The status type is read but not acted on.
        /// </summary>
        public override void StatusEvent(StatusEventData statusEvent)
        {
            var statusEventType = statusEvent.StatusEventType;
        }
        public override void ReaderConnectionEvent(Boolean connection)
        {
            base.ReaderConnectionEvent(connection);
        }
    }
}
