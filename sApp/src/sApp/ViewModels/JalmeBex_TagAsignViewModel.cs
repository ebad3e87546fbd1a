using System;
using System.Collections.Generic;
using Com.Zebra.Rfid.Api3;

using System.IO;
using Xamarin.Forms;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;

using System.Threading.Tasks;
using System.Linq;

using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Plugin.Media;
using Plugin.Media.Abstractions; 
using sApp.DependencyServices;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;
using sApp.Mvvm;
using sApp.Azures;
using sApp.Models;
using sApp.Views;
using sApp.Favorite;
using System.Runtime.CompilerServices;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_TagAsignViewModel))]


namespace sApp.ViewModels
{
    /// <summary>
    /// This view model is shared by the tag assign, tag edit, install, stock input, store move,
    /// lend and audit screens. PageTitle doubles as the current mode for saving and for routing
    /// RFID reads.
    /// </summary>
    public class JalmeBex_TagAsignViewModel : ViewModelBase
    {
        // Private variables
        private readonly IToastService _toastService = DependencyService.Get<IToastService>(); // dung chung cho cac ham
        private JalmeBex_T_Tag _selectedItem = new JalmeBex_T_Tag();
        private ObservableCollection<JalmeBex_T_Tag> _items = new ObservableCollection<JalmeBex_T_Tag>();
        private ObservableCollection<JalmeBex_T_Tag> _curItems = new ObservableCollection<JalmeBex_T_Tag>();
        private ObservableCollection<JalmeBex_T_ProductPartOnKind> _productpartonkinditems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
        /// <summary>
        /// The initial title puts RFID reads in assign mode until a load command sets another
        /// title.
        /// </summary>
        private String _pageTitle = "Gán nhãn mới";
        private Double? _popupwidth, _popupheight;
        private ObservableCollection<JalmeBex_T_ProductMaterialOnKind> _productmaterialonkinditems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
        private JalmeBex_T_ProductPartOnKind _selectedproductpartonkind;
        private JalmeBex_T_Product _selectedproduct;
        private ObservableCollection<JalmeBex_T_ProductPartOnTag> _productpartontagitems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>();
        private Double? _productpartrowheight = 0;
        private Double? _productmateialrowheight = 0;
        private MediaFile _mediaFile;
        /// <summary>
        /// This is the per-row height in the parts and materials height formulas. The edit,
        /// install-load, search and some other paths use the literal 139 instead, so changing this
        /// field alone does not change those.
        /// </summary>
        private Double? _itemproductpartrowheight = 139;
        private Double? _edititempopupwidth,_edititempopupheight;
        private bool _isloadforasign = false;
        private ObservableCollection<JalmeBex_T_Tag> _taglenditems = new ObservableCollection<JalmeBex_T_Tag>();
        private bool _isloadforedit = false;
        private JalmeBex_T_ProductMaterialOnKind _selectedproductmaterialonkind;
        private bool _isloadforinstall = false;
        private ObservableCollection<JalmeBex_T_ProductMaterialOnTag> _productmaterialontagitems = new ObservableCollection<JalmeBex_T_ProductMaterialOnTag>();
        private JalmeBex_T_ProductKind _selectedproductkind;
        private Double? _productrowheight;
        private ObservableCollection<JalmeBex_T_Tag> _inputitems = new ObservableCollection<JalmeBex_T_Tag>();
        private ObservableCollection<JalmeBex_T_Tag> _storemoveitems = new ObservableCollection<JalmeBex_T_Tag>();
        private ObservableCollection<JalmeBex_T_Tag> _lenditems = new ObservableCollection<JalmeBex_T_Tag>();
        private ObservableCollection<JalmeBex_T_Tag> _tagasignitems = new ObservableCollection<JalmeBex_T_Tag>();
        private bool _isloadfortagasign = false;
        private object tagreadlock = new object();
        private Boolean? _ishowclosebutton = false;
        private Boolean? _isshowadmin = false;
        private bool _isloadforeditoutside = false;

        // COSNTRUCTOR
        public JalmeBex_TagAsignViewModel()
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
        }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }

        // Properties -> thuoc tinh dung bind databinding
        public sApp.Azures.JalmeBex_IDataStore<sApp.Models.JalmeBex_T_Tag> DataStore => DependencyService.Get<sApp.Azures.JalmeBex_IDataStore<sApp.Models.JalmeBex_T_Tag>>() ?? new elviZo.Azures.JalmeBex_TagDataStore();
        public sApp.Azures.JalmeBex_IDataStore<sApp.Models.JalmeBex_T_ProductKind> DataStoreProductKind => DependencyService.Get<sApp.Azures.JalmeBex_IDataStore<sApp.Models.JalmeBex_T_ProductKind>>() ?? new elviZo.Azures.JalmeBex_ProductKindDataStore();
        public sApp.Azures.JalmeBex_IDataStore<sApp.Models.JalmeBex_T_ProductPartOnKind> DataStoreProductPartOnKind => DependencyService.Get<sApp.Azures.JalmeBex_IDataStore<sApp.Models.JalmeBex_T_ProductPartOnKind>>() ?? new elviZo.Azures.JalmeBex_ProductPartOnKindDataStore();
        public sApp.Azures.JalmeBex_IDataStore<sApp.Models.JalmeBex_T_ProductPartOnTag> DataStoreProductPartOnTag => DependencyService.Get<sApp.Azures.JalmeBex_IDataStore<sApp.Models.JalmeBex_T_ProductPartOnTag>>() ?? new sApp.Azures.JalmeBex_ProductPartOnTagDataStore();
        public sApp.Azures.JalmeBex_IDataStore<sApp.Models.JalmeBex_T_ProductMaterialOnTag> DataStoreProductMaterialOnTag => DependencyService.Get<sApp.Azures.JalmeBex_IDataStore<sApp.Models.JalmeBex_T_ProductMaterialOnTag>>() ?? new sApp.Azures.JalmeBex_ProductMaterialOnTagDataStore();
        public sApp.Azures.JalmeBex_IDataStore<elviZo.Models.JalmeBex_T_ReceiveOrderList> DataStoreReceiveOrderList => DependencyService.Get<sApp.Azures.JalmeBex_IDataStore<elviZo.Models.JalmeBex_T_ReceiveOrderList>>() ?? new sApp.Azures.JalmeBex_ReceiveOrderListDataStore();
        public string PageTitle
        {
            get => _pageTitle; set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged("PageTitle");
                }
            }
        }

        public Boolean? IsShowAdmin
        {
            get => _isshowadmin; set
            {
                if (SetProperty(ref _isshowadmin, value))
                {
                    RaisePropertyChanged("IsShowAdmin");
                }
            }
        }

        public Boolean? IsShowCloseButton
        {
            get => _ishowclosebutton; set
            {
                if (SetProperty(ref _ishowclosebutton, value))
                {
                    RaisePropertyChanged("IsShowCloseButton");
                }
            }
        }

        public Double? PopupWidth
        {
            get => _popupwidth; set
            {
                if (SetProperty(ref _popupwidth, value))
                {
                    RaisePropertyChanged("PopupWidth");
                }
            }
        }

        public Double? PopupHeight
        {
            get => _popupheight; set
            {
                if (SetProperty(ref _popupheight, value))
                {
                    RaisePropertyChanged("PopupHeight");
                }
            }
        }

        public Double? EditItemPopupWidth
        {
            get => _edititempopupwidth; set
            {
                if (SetProperty(ref _edititempopupwidth, value))
                {
                    RaisePropertyChanged("EditItemPopupWidth");
                }
            }
        }

        public Double? EditItemPopupHeight
        {
            get => _edititempopupheight; set
            {
                if (SetProperty(ref _edititempopupheight, value))
                {
                    RaisePropertyChanged("EditItemPopupHeight");
                }
            }
        }

        public Double? ItemProductPartRowHeight
        {
            get => _itemproductpartrowheight; set
            {
                if (SetProperty(ref _itemproductpartrowheight, value))
                {
                    RaisePropertyChanged("ItemProductPartRowHeight");
                }
            }
        }

        public Double? ProductRowHeight
        {
            get => _productrowheight; set
            {
                if (SetProperty(ref _productrowheight, value))
                {
                    RaisePropertyChanged("ProductRowHeight");
                }
            }
        }

        public Double? ProductPartRowHeight
        {
            get => _productpartrowheight; set
            {
                if (SetProperty(ref _productpartrowheight, value))
                {
                    RaisePropertyChanged("ProductPartRowHeight");
                }
            }
        }

        public Double? ProductMaterialRowHeight
        {
            get => _productmateialrowheight; set
            {
                if (SetProperty(ref _productmateialrowheight, value))
                {
                    RaisePropertyChanged("ProductMaterialRowHeight");
                }
            }
        }

        public JalmeBex_T_Tag SelectedItem
        {
            get => _selectedItem; set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged("SelectedItem");
                }
            }
        }
        public JalmeBex_T_ProductKind SelectedProductKind
        {
            get => _selectedproductkind; set
            {
                if (SetProperty(ref _selectedproductkind, value))
                {
                    RaisePropertyChanged("SelectedProductKind");
                }
            }
        }

        public JalmeBex_T_Product SelectedProduct
        {
            get => _selectedproduct; set
            {
                if (SetProperty(ref _selectedproduct, value))
                {
                    RaisePropertyChanged("SelectedProduct");
                }
            }
        }

        public JalmeBex_T_ProductPartOnKind SelectedProductPartOnKind
        {
            get => _selectedproductpartonkind; set
            {
                if (SetProperty(ref _selectedproductpartonkind, value))
                {
                    RaisePropertyChanged("SelectedProductPartOnKind");
                }
            }
        }

        public JalmeBex_T_ProductMaterialOnKind SelectedProductMaterialOnKind
        {
            get => _selectedproductmaterialonkind; set
            {
                if (SetProperty(ref _selectedproductmaterialonkind, value))
                {
                    RaisePropertyChanged("SelectedProductMaterialOnKind");
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Tag> TagAsignItems
        {
            get => _tagasignitems; set
            {
                if (SetProperty(ref _tagasignitems, value))
                {
                    RaisePropertyChanged("TagAsignItems");
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Tag> TagLendItems
        {
            get => _taglenditems; set
            {
                if (SetProperty(ref _taglenditems, value))
                {
                    RaisePropertyChanged("TagLendItems");
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Tag> Items
        {
            get => _items; set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged("Items");
                }
            }
        }
        public ObservableCollection<JalmeBex_T_Tag> CurItems
        {
            get => _curItems; set
            {
                if (SetProperty(ref _curItems, value))
                {
                    RaisePropertyChanged("CurItems");
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Tag> InputItems
        {
            get => _inputitems; set
            {
                if (SetProperty(ref _inputitems, value))
                {
                    RaisePropertyChanged("InputItems");
                }
            }
        }
        public ObservableCollection<JalmeBex_T_Tag> StoreMoveItems
        {
            get => _storemoveitems; set
            {
                if (SetProperty(ref _storemoveitems, value))
                {
                    RaisePropertyChanged("StoreMoveItems");
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Tag> LendItems
        {
            get => _lenditems; set
            {
                if (SetProperty(ref _lenditems, value))
                {
                    RaisePropertyChanged("LendItems");
                }
            }
        }

        public ObservableCollection<JalmeBex_T_ProductPartOnKind> ProductPartOnKindItems
        {
            get => _productpartonkinditems; set
            {
                if (SetProperty(ref _productpartonkinditems, value))
                {
                    RaisePropertyChanged("ProductPartOnKindItems");
                }
            }
        }

        public ObservableCollection<JalmeBex_T_ProductPartOnTag> ProductPartOnTagItems
        {
            get => _productpartontagitems; set
            {
                if (SetProperty(ref _productpartontagitems, value))
                {
                    RaisePropertyChanged("ProductPartOnTagItems");
                }
            }
        }

        public ObservableCollection<JalmeBex_T_ProductMaterialOnKind> ProductMaterialOnKindItems
        {
            get => _productmaterialonkinditems; set
            {
                if (SetProperty(ref _productmaterialonkinditems, value))
                {
                    RaisePropertyChanged("ProductMaterialOnKindItems");
                }
            }
        }

        public ObservableCollection<JalmeBex_T_ProductMaterialOnTag> ProductMaterialOnTagItems
        {
            get => _productmaterialontagitems; set
            {
                if (SetProperty(ref _productmaterialontagitems, value))
                {
                    RaisePropertyChanged("ProductMaterialOnTagItems");
                }
            }
        } 

        public bool IsLoadForTagAsign
        {
            get => _isloadfortagasign; set
            {
                if (SetProperty(ref _isloadfortagasign, value))
                {
                    RaisePropertyChanged("IsLoadForTagAsign");
                }
            }
        } 

        public bool IsLoadForEditOutside
        {
            get => _isloadforeditoutside; set
            {
                if (SetProperty(ref _isloadforeditoutside, value))
                {
                    RaisePropertyChanged("IsLoadForEditOutside");
                }
            }
        }

        public bool IsLoadForAsign
        {
            get => _isloadforasign; set
            {
                if (SetProperty(ref _isloadforasign, value))
                {
                    RaisePropertyChanged("IsLoadForAsign");
                }
            }
        }

        public bool IsLoadForEdit
        {
            get => _isloadforedit; set
            {
                if (SetProperty(ref _isloadforedit, value))
                {
                    RaisePropertyChanged("IsLoadForEdit");
                }
            }
        }

        public bool IsLoadForInstall
        {
            get => _isloadforinstall; set
            {
                if (SetProperty(ref _isloadforinstall, value))
                {
                    RaisePropertyChanged("IsLoadForInstall");
                }
            }
        }

        public ICommand LoadDataForAsignCommand
        {
            get
            {
                return new Command(async e =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    // IsLoadForTagAsign makes this load run once, so the page reappearing after a
                    // chooser view does not reset the entry. Only the "Làm mới" action clears the
                    // flag. SelectedItem itself is kept and only stamped with the current user.
                    if (IsLoadForTagAsign)
                    {
                        return;
                    }
                    IsBusy = true;
                    IsLoadForTagAsign = true;
                    try
                    {
                        // phan quyen
                        if (JalmeBexAppUserInfo.CurUser.UserFunction == "Kỹ thuật" || JalmeBexAppUserInfo.CurUser.UserFunction == "Quản lý" || JalmeBexAppUserInfo.CurUser.IsAdmin == true)
                        {
                            IsShowCloseButton = false;
                        }
                        else
                        {
                            IsShowCloseButton = true;
                        }
                        // Only managers and admins get the admin controls.
                        if (JalmeBexAppUserInfo.CurUser.UserFunction == "Quản lý" || JalmeBexAppUserInfo.CurUser.IsAdmin == true)
                        {
                            IsShowAdmin = true;
                        }
                        else
                        {
                            IsShowAdmin = false;
                        }
                        // theo view
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        // Popup sizes are in device-independent units: the pixel size divided by
                        // density, then scaled by a fraction. For example, a 1080 x 1920 px screen
                        // at density 3 gives 360 x 640. The RFID popup is then 270 x 480 and the
                        // edit popup 270 x about 213.3.
                        var popuptagasignheight = (float)0.75; // chiem 3/4 man hinh de huong dan su dung rfid
                        var popuptagasignwidth = (float)0.75;
                        var popupeditheight = (float)(1.0 / 3);// chiem 1/3 man hinh de huong dan su dung rfid
                        var popupeditwidth = (float)0.75;
                        PopupHeight = mainDisplayInfo.Height / density * popuptagasignheight;
                        PopupWidth = mainDisplayInfo.Width / density * popuptagasignwidth;
                        EditItemPopupHeight = mainDisplayInfo.Height / density * popupeditheight;
                        EditItemPopupWidth = mainDisplayInfo.Width / density * popupeditwidth;
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        // Parts list height is 139 per row plus 9. An empty list gives 9 and three
                        // parts give 426. The Double? arithmetic gives null if
                        // ItemProductPartRowHeight is null.
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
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
                return new Command(async e =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var popuptagasignheight = (float)0.75; // chiem 3/4 man hinh de huong dan su dung rfid
                        var popuptagasignwidth = (float)0.75;
                        var popupeditheight = (float)(1.0 / 3);// chiem 1/3 man hinh de huong dan su dung rfid
                        var popupeditwidth = (float)0.75;
                        PopupHeight = mainDisplayInfo.Height / density * popuptagasignheight;
                        PopupWidth = mainDisplayInfo.Width / density * popuptagasignwidth;
                        EditItemPopupHeight = mainDisplayInfo.Height / density * popupeditheight;
                        EditItemPopupWidth = mainDisplayInfo.Width / density * popupeditwidth;
                        SelectedItem = new JalmeBex_T_Tag();
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                        PageTitle = "Nhập kho sản phẩm";
                        // Product list height is 68 per row, so five tags give 340.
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
                return new Command(async e =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var popuptagasignheight = (float)0.75; // chiem 3/4 man hinh de huong dan su dung rfid
                        var popuptagasignwidth = (float)0.75;
                        PopupHeight = mainDisplayInfo.Height / density * popuptagasignheight;
                        PopupWidth = mainDisplayInfo.Width / density * popuptagasignwidth;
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
                return new Command(async e =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var popuptagasignheight = (float)0.75; // chiem 3/4 man hinh de huong dan su dung rfid
                        var popuptagasignwidth = (float)0.75;
                        PopupHeight = mainDisplayInfo.Height / density * popuptagasignheight;
                        PopupWidth = mainDisplayInfo.Width / density * popuptagasignwidth;
                        PageTitle = "Cho mượn sản phẩm";
                        ProductRowHeight = LendItems.Count * 68;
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
                return new Command(async e =>
                {
                    // The title is set before the busy check. Even when another command holds
                    // IsBusy, the reader is switched to audit mode.
                    PageTitle = "Kiểm kho sản phẩm";
                    ProductRowHeight = CurItems.Count * 68;
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var popuptagasignheight = (float)0.75; // chiem 3/4 man hinh de huong dan su dung rfid
                        var popuptagasignwidth = (float)0.75;
                        var popupeditheight = (float)(1.0 / 3);// chiem 1/3 man hinh de huong dan su dung rfid
                        var popupeditwidth = (float)0.75;
                        PopupHeight = mainDisplayInfo.Height / density * popuptagasignheight;
                        PopupWidth = mainDisplayInfo.Width / density * popuptagasignwidth;
                        EditItemPopupHeight = mainDisplayInfo.Height / density * popupeditheight;
                        EditItemPopupWidth = mainDisplayInfo.Width / density * popupeditwidth;
                        // Unlike the assign load, input and audit start from a fresh SelectedItem
                        // each time they load.
                        SelectedItem = new JalmeBex_T_Tag();
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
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

        public ICommand LoadStockDataCommand
        {
            get
            {
                return new Command(async e =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var popuptagasignheight = (float)0.75; // chiem 3/4 man hinh de huong dan su dung rfid
                        var popuptagasignwidth = (float)0.75;
                        PopupHeight = mainDisplayInfo.Height / density * popuptagasignheight;
                        PopupWidth = mainDisplayInfo.Width / density * popuptagasignwidth;
                            // The three lists are cleared in place, so views keep binding to the
                            // same collection objects.
                            TagAsignItems.Clear();
                            Items.Clear() ; 
                            TagLendItems.Clear();
                        var items = await DataStore.GetItemsAsync();
                        foreach (JalmeBex_T_Tag item in items)
                        {
                            // Only tags of the current store are listed.
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                            {
                                continue;
                            }
                            // Selection display fields are reset so that no tag shows as chosen
                            // after a reload.
                            item.ChosenCaption = "";
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
 
                            // Tags are bucketed by status: 1 goes to TagAsignItems, 2 to Items and
                            // 3 to TagLendItems. Tags with any other status are not listed.
                            if (item.CurrentStatus == 1)
                            {
                                TagAsignItems.Add(item);
                            }
                            else if (item.CurrentStatus == 2)
                            {
                                Items.Add(item);
                            }
                            else if (item.CurrentStatus == 3)
                            {
                                TagLendItems.Add(item);
                            }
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

        public ICommand LoadDataForEditCommand
        {
            get
            {
                return new Command(async e =>
                { 
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    // The close button is shown in edit mode whatever the user's role.
                    IsShowCloseButton = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var popuptagasignheight = (float)0.75; // chiem 3/4 man hinh de huong dan su dung rfid
                        var popuptagasignwidth = (float)0.75;
                        PopupHeight = mainDisplayInfo.Height / density * popuptagasignheight;
                        PopupWidth = mainDisplayInfo.Width / density * popuptagasignwidth;

                        // phan quyen
                        if (JalmeBexAppUserInfo.CurUser.UserFunction == "Quản lý" || JalmeBexAppUserInfo.CurUser.IsAdmin == true)
                        {
                            IsShowAdmin = true;
                        }
                        else
                        {
                            IsShowAdmin = false;
                        }

                        // ProductPartOnTagItems keeps the full store result. Only the display list
                        // below is filtered.
                        var items = await DataStoreProductPartOnTag.GetItemsAsync();
                        ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(items);
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        foreach (JalmeBex_T_ProductPartOnTag item in items)
                        {

                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                            {
                                continue;
                            }
                            // Only parts of the tag being edited are kept. Each is copied into an
                            // on-kind row so the same list and template serve both new and edited
                            // tags, and the Id comes from the on-tag row.
                            if (item.Tag != SelectedItem.Tag)
                            {
                                continue;
                            }
                            item.ChosenCaption = "";
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            var ppok = new JalmeBex_T_ProductPartOnKind();
                            ppok.Id = item.Id;
                            ppok.IdProductKind = item.IdProductKind;
                            ppok.IdProductPart = item.IdProductPart;
                            ppok.ProductPartCode = item.ProductPartCode;
                            ppok.ProductPartName = item.ProductPartName;
                            ppok.SerialNumber = item.SerialNumber;
                            ppok.ImageURI = item.ImageURI;
                            ProductPartOnKindItems.Add(ppok);
                        }
                        // This uses the literal 139 rather than ItemProductPartRowHeight.
                        ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;
                        PageTitle = "Chỉnh sửa nhãn";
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
                return new Command(async e =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    // ScanQR2FillOutForInstallCommand sets IsLoadForInstall before opening the
                    // scanner, so returning from the scanner page does not wipe the scanned tag.
                    // SaveInstallCommand clears the flag again.
                    if (IsLoadForInstall)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var popuptagasignheight = (float)0.75; // chiem 3/4 man hinh de huong dan su dung rfid
                        var popuptagasignwidth = (float)0.75;
                        PopupHeight = mainDisplayInfo.Height / density * popuptagasignheight;
                        PopupWidth = mainDisplayInfo.Width / density * popuptagasignwidth;
                        SelectedItem = new JalmeBex_T_Tag();
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;
                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * 139 + 9;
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
                return new Command(async e =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        string sQR = string.Empty;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét gán nhãn";
                        // Each run pushes a new scanner page, so the result handler below belongs
                        // only to that page and handlers do not pile up across scans.
                        await Application.Current.MainPage.Navigation.PushAsync(scanner);

                        scanner.OnScanResult += (result) =>
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (!scanner.IsScanning)
                            {
                                return;
                            }
                            scanner.IsScanning = false;
                            sQR = result.Text;
                            await Application.Current.MainPage.Navigation.PopAsync();

                            var item = await DataStore.GetItemAsync(sQR);
                            if (item != null)
                            {
                                // A tag that already exists switches the page to edit mode. The
                                // (Guid) cast requires the stored tag to have IdProductKind, and a
                                // null value throws at the cast.
                                SelectedItem = item;
                                // theo view

                                SelectedProductKind = new JalmeBex_T_ProductKind();
                                SelectedProductKind.Id = (Guid)item.IdProductKind;

                                var items = await DataStoreProductPartOnTag.GetItemsAsync();
                                ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(items);
                                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                                foreach (JalmeBex_T_ProductPartOnTag itemppok in items)
                                {
                                    // Parts are limited to the current store and to this tag
                                    // before they are shown.
                                    if (itemppok.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                    {
                                        continue;
                                    }
                                    if (itemppok.Tag != SelectedItem.Tag)
                                    {
                                        continue;
                                    }
                                    itemppok.ChosenCaption = "";
                                    itemppok.ChosenColor = "White";
                                    itemppok.IsDisplayExtra = false;
                                    var ppok = new JalmeBex_T_ProductPartOnKind();
                                    ppok.Id = itemppok.Id;
                                    ppok.IdProductKind = itemppok.IdProductKind;
                                    ppok.IdProductPart = itemppok.IdProductPart;
                                    ppok.ProductPartCode = itemppok.ProductPartCode;
                                    ppok.ProductPartName = itemppok.ProductPartName;
                                    ppok.SerialNumber = itemppok.SerialNumber;
                                    ppok.ImageURI = itemppok.ImageURI;
                                    ProductPartOnKindItems.Add(ppok);
                                }
                                ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                                PageTitle = "Chỉnh sửa nhãn";
                            }
                            else
                            {
                                // An unknown code starts a new assignment. The kind code comes
                                // from UString.Left(sQR, 6) and is looked up in
                                // JalmeBexAppUserInfo.ProductKind. An unknown kind gives Guid.Empty
                                // and an empty name, and ChooseProductCommand then does nothing.
                                var tagItem = new JalmeBex_T_Tag();
                                tagItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                                tagItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                                tagItem.Tag = sQR;
                                tagItem.ProductKindCode = UString.Left(sQR, 6);
                                tagItem.SerialNumber = "";
                                tagItem.IdProductKind = JalmeBexAppUserInfo.ProductKind.ContainsKey(tagItem.ProductKindCode) ? JalmeBexAppUserInfo.ProductKind[tagItem.ProductKindCode].Id : System.Guid.Empty;
                                tagItem.ProductKindName = JalmeBexAppUserInfo.ProductKind.ContainsKey(tagItem.ProductKindCode) ? JalmeBexAppUserInfo.ProductKind[tagItem.ProductKindCode].Name : "";


                                // load productpartonkind by k
                                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(JalmeBexAppUserInfo.ProductPartOnKindItems.Where(s => s.ProductKindCode == tagItem.ProductKindCode));
                                ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(JalmeBexAppUserInfo.ProductMaterialOnKindItems.Where(s => s.ProductKindCode == tagItem.ProductKindCode));
                                ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                                // SelectedItem is replaced only after both lists are built, so the
                                // view switches to the new tag in one step.
                                SelectedItem = tagItem;
                                SelectedProductKind = new JalmeBex_T_ProductKind();
                                SelectedProductKind.Id = (Guid)tagItem.IdProductKind;
                                PageTitle = "Gán nhãn mới";
                            }
                        });
                        // The scan is handled later in the callback, so IsBusy is released as soon
                        // as the scanner page is open. The callback itself runs without the busy
                        // guard.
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
                return new Command(async e =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        string sQR = string.Empty;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét QR sản phẩm";
                        await Application.Current.MainPage.Navigation.PushAsync(scanner);
                        scanner.OnScanResult += (result) =>
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (!scanner.IsScanning)
                            {
                                return;
                            }
                            scanner.IsScanning = false;
                            sQR = result.Text;
                            await Application.Current.MainPage.Navigation.PopAsync();

                            var item = await DataStore.GetItemAsync(sQR);
                            if (item != null)
                            {
                                SelectedItem = item;
                                var items = await DataStoreProductPartOnTag.GetItemsAsync();
                                ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(items);
                                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                                foreach (JalmeBex_T_ProductPartOnTag itemppok in items)
                                {
                                    // Parts are matched on Tag only, with no shop filter, so a tag
                                    // from any store can be checked.
                                    if (itemppok.Tag != SelectedItem.Tag)
                                    {
                                        continue;
                                    }
                                    itemppok.ChosenCaption = "";
                                    itemppok.ChosenColor = "White";
                                    itemppok.IsDisplayExtra = false;
                                    var ppok = new JalmeBex_T_ProductPartOnKind();
                                    ppok.Id = itemppok.Id;
                                    ppok.IdProductKind = itemppok.IdProductKind;
                                    ppok.IdProductPart = itemppok.IdProductPart;
                                    ppok.ProductPartCode = itemppok.ProductPartCode;
                                    ppok.ProductPartName = itemppok.ProductPartName;
                                    ppok.SerialNumber = itemppok.SerialNumber;
                                    ppok.ImageURI = itemppok.ImageURI;
                                    ProductPartOnKindItems.Add(ppok); 
                                }
                                ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                            }
                        });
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
                return new Command(async e =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        // The tag text typed into the current item is used as the key. The user
                        // stamp below applies to that item, which is replaced if the tag is found.
                        string sQR = SelectedItem.Tag;
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                        var item = await DataStore.GetItemAsync(sQR);
                        if (item != null)
                        {
                            SelectedItem = item;
                            // theo view
                            SelectedProductKind = new JalmeBex_T_ProductKind();
                            SelectedProductKind.Id = (Guid)item.IdProductKind;

                            var items = await DataStoreProductPartOnTag.GetItemsAsync();
                            ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(items);
                            // The parts list is cleared in place rather than replaced, so the
                            // bound collection object stays the same.
                            ProductPartOnKindItems.Clear();
                            foreach (JalmeBex_T_ProductPartOnTag itemppok in items)
                            {
                                if (itemppok.Tag != SelectedItem.Tag)
                                {
                                    continue;
                                }
                                itemppok.ChosenCaption = "";
                                itemppok.ChosenColor = "White";
                                itemppok.IsDisplayExtra = false;
                                var ppok = new JalmeBex_T_ProductPartOnKind();
                                ppok.Id = itemppok.Id;
                                ppok.IdProductKind = itemppok.IdProductKind;
                                ppok.IdProductPart = itemppok.IdProductPart;
                                ppok.ProductPartCode = itemppok.ProductPartCode;
                                ppok.ProductPartName = itemppok.ProductPartName;
                                ppok.SerialNumber = itemppok.SerialNumber;
                                ppok.ImageURI = itemppok.ImageURI;
                                ProductPartOnKindItems.Add(ppok);
                            }
                            ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;
                            PageTitle = "Chỉnh sửa nhãn";
                        }
                        else
                        {
                            var tagItem = new JalmeBex_T_Tag();
                            SelectedItem = tagItem;
                            tagItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                            tagItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                            tagItem.Tag = sQR;
                            tagItem.ProductKindCode = UString.Left(sQR, 6);
                            tagItem.SerialNumber = "";
                            // The kind is indexed directly here. An unknown kind code throws, and
                            // the catch leaves SelectedItem as the new tag with only person, Tag,
                            // kind code and serial set.
                            tagItem.IdProductKind = JalmeBexAppUserInfo.ProductKind[tagItem.ProductKindCode].Id;
                            tagItem.ProductKindName = JalmeBexAppUserInfo.ProductKind[tagItem.ProductKindCode].Name;


                            // load productpartonkind by k
                            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(JalmeBexAppUserInfo.ProductPartOnKindItems.Where(s => s.ProductKindCode == SelectedItem.ProductKindCode));
                            ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;
                            ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(JalmeBexAppUserInfo.ProductMaterialOnKindItems.Where(s => s.ProductKindCode == SelectedItem.ProductKindCode));
                            ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * 139 + 9;
                            PageTitle = "Gán nhãn mới";
                        }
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

        public ICommand ScanQR2FillOutForInstallCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        // The flag is set before the scanner opens, so LoadDataForInstallCommand
                        // leaves the form alone when the page reappears.
                        IsLoadForInstall = true;
                        IsBusy = true;
                        string sQR = string.Empty;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét QR";
                        await Application.Current.MainPage.Navigation.PushAsync(scanner);

                        scanner.OnScanResult += (result) =>
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (!scanner.IsScanning)
                            {
                                return;
                            }
                            scanner.IsScanning = false;
                            sQR = result.Text;
                            await Application.Current.MainPage.Navigation.PopAsync();

                            var item = await DataStore.GetItemAsync(sQR);
                            if (item != null)
                            {
                                SelectedItem = item;
                                var items = await DataStoreProductPartOnTag.GetItemsAsync();
                                ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(items);

                                var itemsprok = await DataStoreProductMaterialOnTag.GetItemsAsync();
                                ProductMaterialOnTagItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnTag>(itemsprok);
                                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                                foreach (JalmeBex_T_ProductPartOnTag itemppok in items)
                                {
                                    if (itemppok.Tag != SelectedItem.Tag)
                                    {
                                        continue;
                                    }
                                    itemppok.ChosenCaption = "";
                                    itemppok.ChosenColor = "White";
                                    itemppok.IsDisplayExtra = false;
                                    var ppok = new JalmeBex_T_ProductPartOnKind();
                                    ppok.Id = itemppok.Id;
                                    ppok.IdProductKind = itemppok.IdProductKind;
                                    ppok.IdProductPart = itemppok.IdProductPart;
                                    ppok.ProductPartCode = itemppok.ProductPartCode;
                                    ppok.ProductPartName = itemppok.ProductPartName;
                                    ppok.SerialNumber = itemppok.SerialNumber;
                                    ppok.ImageURI = itemppok.ImageURI;
                                    // Warranty dates are copied on this path, because
                                    // SaveInstallCommand writes WarrantyEndDate back for each
                                    // part.
                                    ppok.WarrantyEndDate = itemppok.WarrantyEndDate;
                                    ppok.WarrantyEndDateEx = itemppok.WarrantyEndDateEx;
                                    ProductPartOnKindItems.Add(ppok); 
                                }
                                ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                                // Kind default materials are used only when the store returns no
                                // material rows at all. Otherwise only rows whose Tag matches this
                                // tag are shown.
                                if (itemsprok == null || itemsprok.Count() == 0)
                                {
                                    ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>(JalmeBexAppUserInfo.ProductMaterialOnKindItems.Where(s => s.ProductKindCode == SelectedItem.ProductKindCode));
                                    ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                                }
                                else
                                {
                                    ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                                    foreach (var itemppok in itemsprok)
                                    {
                                        if (itemppok.Tag != SelectedItem.Tag)
                                        {
                                            continue;
                                        }
                                        itemppok.ChosenCaption = "";
                                        itemppok.ChosenColor = "White";
                                        itemppok.IsDisplayExtra = false;
                                        var ppok = new JalmeBex_T_ProductMaterialOnKind();
                                        ppok.Id = itemppok.Id;
                                        ppok.IdProductKind = itemppok.IdProductKind;
                                        ppok.IdProductMaterial = itemppok.IdProductMaterial;
                                        ppok.ProductMaterialCode = itemppok.ProductMaterialCode;
                                        ppok.ProductMaterialName = itemppok.ProductMaterialName;
                                        ppok.SerialNumber = itemppok.SerialNumber;
                                        ppok.ImageURI = itemppok.ImageURI;
                                        ppok.WarrantyEndDate = itemppok.WarrantyEndDate;
                                        ppok.WarrantyEndDateEx = itemppok.WarrantyEndDateEx;
                                        ProductMaterialOnKindItems.Add(ppok); 
                                    }
                                    ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                                }
                            }
                        });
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
                return new Command(async e =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        string sQR = string.Empty;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét QR nhập kho sản phẩm";
                        await Application.Current.MainPage.Navigation.PushAsync(scanner);
                        scanner.OnScanResult += (result) =>
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (!scanner.IsScanning)
                            {
                                return;
                            }
                            scanner.IsScanning = false;
                            sQR = result.Text;
                            await Application.Current.MainPage.Navigation.PopAsync();
                            var item = await DataStore.GetItemAsync(sQR);
                            if (item != null)
                            {
                                // Unknown codes are ignored. Scanning the same code twice adds it
                                // twice; only RFID reads are filtered through tagListDict.
                                InputItems.Add(item);
                                ProductRowHeight = CurItems.Count * 68;
                            }
                        });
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
                return new Command(async e =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        string sQR = string.Empty;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét QR chuyển kho sản phẩm";
                        await Application.Current.MainPage.Navigation.PushAsync(scanner);
                        scanner.OnScanResult += (result) =>
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (!scanner.IsScanning)
                            {
                                return;
                            }
                            scanner.IsScanning = false;
                            sQR = result.Text;
                            await Application.Current.MainPage.Navigation.PopAsync();
                            var item = await DataStore.GetItemAsync(sQR);
                            if (item != null)
                            {
                                // As with input, a found tag is appended with no duplicate check.
                                StoreMoveItems.Add(item);
                                ProductRowHeight = CurItems.Count * 68;
                            }
                        });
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
                return new Command(async e =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        string sQR = string.Empty;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét QR cho mượn sản phẩm";
                        await Application.Current.MainPage.Navigation.PushAsync(scanner); 

                        scanner.OnScanResult += (result) =>
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (!scanner.IsScanning)
                            {
                                return;
                            }
                            scanner.IsScanning = false;
                            sQR = result.Text;
                            await Application.Current.MainPage.Navigation.PopAsync();
                            var item = await DataStore.GetItemAsync(sQR);
                            if (item != null)
                            {
                                LendItems.Add(item);
                                ProductRowHeight = CurItems.Count * 68;
                            }
                        });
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
                return new Command(async e =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        string sQR = string.Empty;
                        ZXingScannerPage scanner = new ZXingScannerPage();
                        scanner.Title = "Quét QR kiểm kê sản phẩm";
                        await Application.Current.MainPage.Navigation.PushAsync(scanner);
                        scanner.OnScanResult += (result) =>
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (!scanner.IsScanning)
                            {
                                return;
                            }
                            scanner.IsScanning = false;
                            sQR = result.Text;
                            await Application.Current.MainPage.Navigation.PopAsync();
                            var item = await DataStore.GetItemAsync(sQR);
                            if (item != null)
                            {
                                // Each found tag is appended to the audit list, duplicates
                                // included.
                                CurItems.Add(item);
                                ProductRowHeight = CurItems.Count * 68;
                            }
                        });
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
                return new Command(
                    async e =>
                    {
                        try
                        {
                            var view = new JalmeBex_ProductKindChooseView("Gán nhãn mới");
                            ScaleAnimation popAnimation = new ScaleAnimation
                            {
                                PositionIn = MoveAnimationOptions.Right,
                                PositionOut = MoveAnimationOptions.Left
                            };
                            view.Animation = popAnimation;
                            await PopupNavigation.PushAsync(view);
                        }
                        catch (Exception)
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
                return new Command(async e =>
                {
                    try
                    {
                        var view = new JalmeBex_ProductModelChooseView("Gán nhãn mới", SelectedItem.IdProductKind.Value);
                        ScaleAnimation popAnimation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        view.Animation = popAnimation;
                        await PopupNavigation.PushAsync(view);
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }
        public ICommand ChooseProductCommand
        {
            get
            {
                return new Command(async e =>
                {
                    // The product chooser needs a chosen kind. A missing model is passed as
                    // Guid.Empty.
                    if (SelectedItem == null || SelectedItem.IdProductKind == null || SelectedItem.IdProductKind == System.Guid.Empty)
                    {
                        return;
                    }
                    // The kind Guid is rebuilt from its string form before it is passed on.
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductChooseOneView("Gán nhãn mới", new System.Guid(SelectedItem.IdProductKind.Value.ToString()), SelectedItem.IdProductModel == null ? System.Guid.Empty : SelectedItem.IdProductModel));
                });
            }
        }

        [Obsolete]
        public ICommand ChooseManufactureCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        var view = new JalmeBex_ManufactureChooseView("Gán nhãn mới");
                        ScaleAnimation popAnimation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        view.Animation = popAnimation;
                        await PopupNavigation.PushAsync(view);
                    }
                    catch (Exception)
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
                return new Command(async e =>
                {
                    try
                    {
                        var view = new JalmeBex_ProductOwnerChooseView("Gán nhãn mới");
                        ScaleAnimation popAnimation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        view.Animation = popAnimation;
                        await PopupNavigation.PushAsync(view);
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
                return new Command(async e =>
                { 
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Lắp đặt"));
                });
            }
        }

        [Obsolete]
        public ICommand ChooseBorrowPersonCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Cho mượn sản phẩm"));
                       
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
                return new Command(async e =>
                {
                    try
                    {
                        try
                        {
                            SelectedProductKind = new JalmeBex_T_ProductKind();
                            SelectedProductKind.Id = Guid.Parse(SelectedItem.IdProductKind.Value.ToString());
                            var view = new JalmeBex_ProductPartOnTagAddView("Gán nhãn", SelectedProductKind);
                            ScaleAnimation popAnimation = new ScaleAnimation
                            {
                                PositionIn = MoveAnimationOptions.Right,
                                PositionOut = MoveAnimationOptions.Left
                            };
                            view.Animation = popAnimation;
                            await PopupNavigation.PushAsync(view);
                        }
                        catch (Exception)
                        {
                            return;
                        }
                    }
                    catch (Exception)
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
                return new Command(async e =>
                {
                    try
                    {
                        var view = new JalmeBex_ProductPartOnTagEditView("Gán nhãn mới", SelectedProductPartOnKind.ProductPartName);
                        ScaleAnimation popAnimation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        view.Animation = popAnimation;
                        await PopupNavigation.PushAsync(view);
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand DeleteProductPartOnTagCommand
        {
            get
            {
                return new Command(async e =>
                {
                    // A parameter of another type becomes null, and nothing is removed.
                    var item = e as JalmeBex_T_ProductPartOnKind;
                    ProductPartOnKindItems.Remove(item);
                    // Both heights are recomputed, so the two lists stay sized together.
                    ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                    ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;

                });
            }
        }
         
        [Obsolete]
        public ICommand AddProductMaterialOnTagAsignCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        try
                        {
                            var view = new JalmeBex_ProductMaterialOnTagAddView("Gán nhãn");
                            ScaleAnimation popAnimation = new ScaleAnimation
                            {
                                PositionIn = MoveAnimationOptions.Right,
                                PositionOut = MoveAnimationOptions.Left
                            };
                            view.Animation = popAnimation;
                            await PopupNavigation.PushAsync(view);
                        }
                        catch (Exception)
                        {
                            return;
                        }
                    }
                    catch (Exception)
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
                return new Command(async e =>
                {
                    try
                    {
                        var view = new JalmeBex_ProductMaterialOnTagEditView("Gán nhãn");
                        ScaleAnimation popAnimation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        view.Animation = popAnimation;
                        await PopupNavigation.PushAsync(view);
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
                return new Command(async e =>
                {
                    var item = e as JalmeBex_T_ProductMaterialOnKind;
                    ProductMaterialOnKindItems.Remove(item);
                    ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                    ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;

                });
            }
        }

        public ICommand TakeAndUploadPartPictureCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        // The command parameter becomes the target part, because UploadPartImage
                        // writes ImageURI onto SelectedProductPartOnKind.
                        SelectedProductPartOnKind = e as JalmeBex_T_ProductPartOnKind;
                        await CrossMedia.Current.Initialize();
                        // Camera support is checked before the choice is offered, so picking from
                        // the device is also refused on a device without a camera.
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                            return;
                        }
                        var sAction = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                        // A dismissed sheet returns null and the cancel button returns "Đóng".
                        // Both end here without touching _mediaFile.
                        if (sAction == null)
                        {
                            return;
                        }

                        if (sAction.Equals("Chụp ảnh mới"))
                        {
                            // The library scales photos so the longer side is at most 600 px.
                            _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                            {
                                PhotoSize = PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600,
                                Directory = "Pictures",
                                Name = "myImage.jpg"
                            });
                        }
                        else if (sAction.Equals("Chọn từ thiết bị"))
                        {
                            _mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                            {
                                PhotoSize = PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600,
                            });
                        }
                        else if (sAction.Equals("Đóng"))
                        {
                            return;
                        }
                        // A cancelled capture or pick returns null, and nothing is uploaded.
                        if (_mediaFile == null)
                        {
                            return;
                        }
                        // The upload's return code is not checked. On failure, ImageURI keeps its
                        // previous value.
                        await UploadPartImage(_mediaFile.GetStream());

                        return;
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
                return new Command(async e =>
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
                        var sAction = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                        if (sAction == null)
                        {
                            return;
                        }

                        if (sAction.Equals("Chụp ảnh mới"))
                        {
                            _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                            {
                                PhotoSize = PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600,
                                Directory = "Pictures",
                                Name = "myImage.jpg"
                            });
                        }
                        else if (sAction.Equals("Chọn từ thiết bị"))
                        {
                            _mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                            {
                                PhotoSize = PhotoSize.MaxWidthHeight,
                                MaxWidthHeight = 600,
                            });
                        }
                        else if (sAction.Equals("Đóng"))
                        {
                            return;
                        }
                        if (_mediaFile == null)
                        {
                            return;
                        }
                        await UploadMaterialImage(_mediaFile.GetStream());

                        return;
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
                return new Command(async e =>
                {
                    try
                    {
                        // The title is set before the push, so the new page and the reader start
                        // in assign mode.
                        PageTitle = "Gán nhãn mới";
                        SelectedItem = new JalmeBex_T_Tag();
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TagAsignView());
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
                return new Command(async e =>
                {
                    try
                    {
                        PageTitle = "Chỉnh sửa nhãn";
                        // IsOutput decides which editor opens: tag editing before install, setup
                        // editing after.
                        if (SelectedItem.IsOutput == false)
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TagAsignEditView());
                        }
                        else
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductSetupEditView());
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
                return new Command(async e =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        // Installed tags cannot be deleted.
                        if (SelectedItem.IsOutput == true)
                        {
                            _toastService.ShortAlert("Hàng đã nhập kho, không thể xóa");
                            return;
                        }
                        // The tag leaves Items only after the store reports the delete succeeded.
                        if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                        {
                            Items.Remove(SelectedItem);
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
                return new Command(async e =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        IsBusy = true;
                        await SaveTagAsign();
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
        
        public ICommand SaveInstallCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        if (IsBusy)
                        {
                            return;
                        }
                        // Installed tags cannot be installed again. DeleteCommand refuses them as
                        // well.
                        if (SelectedItem.IsOutput == true)
                        {
                            _toastService.ShortAlert("Hàng đã nhập kho, không thể cập nhật");
                            return;
                        }
                        IsBusy = true;

                        // IsOutput is set before the update, so the stored tag records the
                        // install. EditCommand then opens the setup edit view for it.
                        SelectedItem.IsOutput = true;

                        await DataStore.UpdateItemAsync(SelectedItem); 

                        foreach (var item in ProductPartOnTagItems.Where(s => s.Tag == SelectedItem.Tag))
                        {
                            await DataStoreProductPartOnTag.DeleteItemAsync(item.Id);
                        }
                        foreach (var item in ProductMaterialOnTagItems.Where(s => s.Tag == SelectedItem.Tag))
                        {
                            await DataStoreProductMaterialOnTag.DeleteItemAsync(item.Id);
                        }
                        // Each part row is rebuilt from the form and linked by tag text, carrying
                        // the warranty end date the install path loaded.
                        foreach (var item in ProductPartOnKindItems)
                        {
                            var productparttag = new JalmeBex_T_ProductPartOnTag();
                            productparttag.Tag = SelectedItem.Tag;
                            productparttag.IdProductKind = item.IdProductKind;
                            productparttag.IdProductPart = item.IdProductPart;
                            productparttag.ImageURI = item.ImageURI;
                            productparttag.SerialNumber = item.SerialNumber;
                            productparttag.WarrantyEndDate = item.WarrantyEndDate;
                            await DataStoreProductPartOnTag.AddItemAsync(productparttag);
                        }
                        foreach (var item in ProductMaterialOnKindItems)
                        {
                            var productmaterialtag = new JalmeBex_T_ProductMaterialOnTag();
                            productmaterialtag.Tag = SelectedItem.Tag;
                            productmaterialtag.IdProductKind = item.IdProductKind;
                            productmaterialtag.IdProductMaterial = item.IdProductMaterial;
                            productmaterialtag.ImageURI = item.ImageURI;
                            productmaterialtag.SerialNumber = item.SerialNumber;
                            productmaterialtag.WarrantyEndDate = item.WarrantyEndDate;
                            await DataStoreProductMaterialOnTag.AddItemAsync(productmaterialtag);
                        } 

                        // The form is reset for the next install only after every write has
                        // succeeded. A failure keeps the entry on screen.
                        SelectedItem = new JalmeBex_T_Tag();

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
                        // Clearing the flag lets the next install page load reset the form.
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
                return new Command(async e =>
                {
                    JalmeBex_T_ReceiveOrderList OrderList = new JalmeBex_T_ReceiveOrderList();
                    try
                    {
                        OrderList.ReceiveOrderDetailList = new List<JalmeBex_T_ReceiveOrderDetailEx>();
                        foreach (JalmeBex_T_Tag item in InputItems)
                        {
                            JalmeBex_T_Tag tag_item = await DataStore.GetItemAsync(item.Tag);
                            JalmeBex_T_ReceiveOrderDetailEx obj = new JalmeBex_T_ReceiveOrderDetailEx();
                            obj.IdProductOwner = tag_item.IdProductOwner;
                            obj.IdProduct = tag_item.IdProduct;
                            obj.Code = tag_item.ProductCode;
                            obj.Name = tag_item.ProductName;
                            obj.Tag = tag_item.Tag;
                            // There is one detail line per tagged unit, so quantity is always 1.
                            obj.Quantity = 1;
                            obj.IdShop = Guid.Parse(JalmeBexAppUserInfo.CurStore.Id.ToString());
                            obj.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            obj.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                            OrderList.ReceiveOrderDetailList.Add(obj);
                        }


                        var now = DateTime.Now;
                        OrderList.ReceiveOrder = new JalmeBex_T_ReceiveOrder();
                        // "S" is not a date format specifier, so it is copied literally. The order
                        // number is S followed by 14 digits, 15 characters in all, with one-second
                        // resolution. Two saves within the same second get the same number.
                        OrderList.ReceiveOrder.OrderNo = now.ToString("SyyyyMMddHHmmss");
                        OrderList.ReceiveOrder.IsExpanded = true;
                        // The receive order is created already approved and not finished.
                        OrderList.ReceiveOrder.IsApproved = true;
                        OrderList.ReceiveOrder.IsFinished = false;
                        OrderList.ReceiveOrder.CreationDate = now;
                        OrderList.ReceiveOrder.CreationDateEx = OrderList.ReceiveOrder.CreationDate.Value.ToString("dd-MM-yyyy HH:mm:ss");
                        OrderList.ReceiveOrder.OrderDate = now;
                        OrderList.ReceiveOrder.OrderDateEx = OrderList.ReceiveOrder.OrderDate.Value.ToString("dd-MM-yyyy HH:mm:ss");
                        OrderList.ReceiveOrder.IdReceivePerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        OrderList.ReceiveOrder.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        OrderList.ReceiveOrder.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        OrderList.ReceiveOrder.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        // Tags are marked as in stock before the order is posted. A failed post
                        // leaves them already updated.
                        foreach (JalmeBex_T_Tag item in InputItems)
                        {
                            item.IdWarehouse = SelectedItem.IdWarehouse;
                            item.CurrentStatus = 2; //feature / 1 la mo moi, 2 la da nhap kho, 3 la return
                            item.InputDate = DateTime.Now;
                            item.InputDateEx = item.InputDate == null ? (String)null : ((DateTime)item.InputDate).ToString("dd-MM-yyyy HH:mm:ss");

                            await DataStore.UpdateItemAsync(item);
                        }
                        JalmeBex_T_ReceiveOrderList ret = await DataStoreReceiveOrderList.AddItemAsync(OrderList);
                        // Success is decided by the literal return code. Any other code keeps the
                        // lists so the user can retry.
                        if (ret.ReturnCode == "Thành công")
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
                return new Command(async e =>
                {
                    JalmeBex_T_ReceiveOrderList OrderList = new JalmeBex_T_ReceiveOrderList();
                    try
                    {
                        foreach (JalmeBex_T_Tag item in StoreMoveItems)
                        {
                            item.IdWarehouse = SelectedItem.IdWarehouse;
                            // A store move keeps status 2 and restamps InputDate with the time of
                            // the move.
                            item.CurrentStatus = 2; //feature / 1 la mo moi, 2 la da nhap kho, 3 la return
                            item.InputDate = DateTime.Now;
                            item.InputDateEx = item.InputDate == null ? (String)null : ((DateTime)item.InputDate).ToString("dd-MM-yyyy HH:mm:ss");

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
                return new Command(async e =>
                {
                    JalmeBex_T_ReceiveOrderList OrderList = new JalmeBex_T_ReceiveOrderList();
                    try
                    {
                        foreach (JalmeBex_T_Tag item in LendItems)
                        {
                            item.IdWarehouse = SelectedItem.IdWarehouse;
                            item.CurrentStatus = 3; //feature / 1 la mo moi, 2 la da nhap kho, 3 la return
                            item.LendDate = DateTime.Now;
                            item.LendDateEx = item.LendDate == null ? (String)null : ((DateTime)item.LendDate).ToString("dd-MM-yyyy HH:mm:ss");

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
                return new Command(e =>
                {
                    try
                    {
                        IsLoadForAsign = false;
                        SelectedItem = new JalmeBex_T_Tag();
                        // Clearing the dictionary lets tags that were already read be read again.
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
                return new Command(e =>
                {
                    try
                    {
                        // Clearing the dictionary lets tags that were already read be read again
                        // for a new input list.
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
                return new Command(e =>
                {
                    try
                    {
                        Application.Current.MainPage.Navigation.PopAsync();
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
                return new Command(
                    async e =>
                    {
                        try
                        { 
                            // The action sheet returns the chosen button text, or null when
                            // dismissed. Both cases fall through without saving unless "Ghi nhận"
                            // was chosen.
                            var sAction = await Application.Current.MainPage.DisplayActionSheet("Xử lý gán nhãn", "Đóng", null, "Ghi nhận", "Làm mới");
                            if (sAction == null)
                            {
                                return;
                            }

                            if (sAction.Equals("Ghi nhận"))
                            {
                                // Saving an edit needs the UserGroup "Quản trị hệ thống". This
                                // checks UserGroup, while the load commands decide visibility from
                                // UserFunction and IsAdmin. Saving a new tag has no role check
                                // here.
                                if (JalmeBexAppUserInfo.CurUser.UserGroup != "Quản trị hệ thống" && PageTitle == "Chỉnh sửa nhãn")
                                {
                                    _toastService.ShortAlert("Người dùng không có quyền chỉnh sửa nhãn");
                                    return;
                                }
                                await SaveTagAsign();
                            }
                            else if (sAction.Equals("Làm mới"))
                            {
                                // Clearing the flag lets LoadDataForAsignCommand initialise the
                                // page again the next time it runs.
                                IsLoadForTagAsign = false;
                                SelectedItem = new JalmeBex_T_Tag();
                                SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                                SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                                ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>();
                                TagAsignItems = new ObservableCollection<JalmeBex_T_Tag>();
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
                return new Command(
                    async e =>
                    {
                        try
                        {
                            var sAction = await Application.Current.MainPage.DisplayActionSheet("Xử lý chuyển kho", "Đóng", null, "Ghi nhận", "Xóa danh sách");
                            if (sAction == null)
                            {
                                return;
                            }
                            if (sAction.Equals("Ghi nhận"))
                            {
                                foreach (JalmeBex_T_Tag item in StoreMoveItems)
                                {
                                    item.IdWarehouse = SelectedItem.IdWarehouse;
                                    item.CurrentStatus = 2; //feature / 1 la mo moi, 2 la da nhap kho, 3 la return
                                    // A move recorded from this sheet stamps GetBackDate, not
                                    // InputDate as SaveStockMoveCommand does.
                                    item.GetBackDate = DateTime.Now;
                                    item.GetBackDateEx = item.GetBackDate == null ? (String)null : ((DateTime)item.GetBackDate).ToString("dd-MM-yyyy HH:mm:ss");
                                    await DataStore.UpdateItemAsync(item);
                                }
                                SelectedItem = new JalmeBex_T_Tag();
                                StoreMoveItems = new ObservableCollection<JalmeBex_T_Tag>();
                                _toastService.ShortAlert("Chuyển kho thành công");
                            }
                            else if (sAction.Equals("Xóa danh sách"))
                            {
                                StoreMoveItems = new ObservableCollection<JalmeBex_T_Tag>();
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
                return new Command(
                    async e =>
                    {
                        try
                        {
                            var sAction = await Application.Current.MainPage.DisplayActionSheet("Xử lý cho mượn", "Đóng", null, "Ghi nhận", "Xóa danh sách");
                            if (sAction == null)
                            {
                                return;
                            }
                            if (sAction.Equals("Ghi nhận"))
                            {
                                foreach (JalmeBex_T_Tag item in LendItems)
                                {
                                    item.IdWarehouse = SelectedItem.IdWarehouse;
                                    // Status 3 moves the tag into TagLendItems on the next stock
                                    // load and makes SaveTagAsign refuse it.
                                    item.CurrentStatus = 3; //feature / 1 la mo moi, 2 la da nhap kho, 3 la return
                                    item.LendDate = DateTime.Now;
                                    item.LendDateEx = item.LendDate == null ? (String)null : ((DateTime)item.LendDate).ToString("dd-MM-yyyy HH:mm:ss");
                                    await DataStore.UpdateItemAsync(item);
                                }
                                // SelectedItem and the list are reset only after every update has
                                // gone through.
                                SelectedItem = new JalmeBex_T_Tag();
                                LendItems = new ObservableCollection<JalmeBex_T_Tag>();
                                _toastService.ShortAlert("Cho mượn thành công");
                            }
                            else if (sAction.Equals("Xóa danh sách"))
                            {
                                LendItems = new ObservableCollection<JalmeBex_T_Tag>();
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
                return new Command(
                    async e =>
                    {
                        try
                        {
                            var sAction = await Application.Current.MainPage.DisplayActionSheet("Xử lý kiểm kho", "Đóng", null, "Lưu tạm kết quả", "Hoàn thành kiểm kê", "Xóa danh sách");
                            if (sAction == null)
                            {
                                return;
                            }
                            if (sAction.Equals("Lưu tạm kết quả"))
                            {
                                CurItems = new ObservableCollection<JalmeBex_T_Tag>();
                            }
                            else if (sAction.Equals("Hoàn thành kiểm kê"))
                            {
                                CurItems = new ObservableCollection<JalmeBex_T_Tag>();
                            }
                            else if (sAction.Equals("Xóa danh sách"))
                            {
                                CurItems = new ObservableCollection<JalmeBex_T_Tag>();
                            }
                        }
                        catch (Exception ex)
                        {
                            _toastService.LongAlert(ex.Message);
                        }
                    });
            }
        }
        
        private async Task<long> UploadPartImage(Stream stream)
        {
            try
            {
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                // Create the blob client.
                CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();
                // Retrieve reference to a previously created container.
                CloudBlobContainer container = blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                // Create the container if it doesn't already exist.
                await container.CreateIfNotExistsAsync();

                // Each upload gets a new GUID name, so it never overwrites an existing blob. A
                // replaced image's earlier blob stays in the container.
                CloudBlockBlob blockBlob = container.GetBlockBlobReference(Guid.NewGuid().ToString() + ".png");
                // Upload content to the blob, which will create the blob if it does not already exist.
                await blockBlob.UploadFromStreamAsync(stream);
                // The stored reference is the blob's absolute URI.
                SelectedProductPartOnKind.ImageURI = blockBlob.Uri.AbsoluteUri;
            }
            catch
            {
                // -6 means the upload failed and 0 means success.
                return -6; // upload picture error
            }
            return 0;
        }

        private async Task<long> UploadMaterialImage(Stream stream)
        {
            try
            {
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                // Create the blob client.
                CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();
                // Retrieve reference to a previously created container.
                CloudBlobContainer container = blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                // Create the container if it doesn't already exist.
                await container.CreateIfNotExistsAsync();

                CloudBlockBlob blockBlob = container.GetBlockBlobReference(Guid.NewGuid().ToString() + ".png");
                // Upload content to the blob, which will create the blob if it does not already exist.
                await blockBlob.UploadFromStreamAsync(stream);
                SelectedProductMaterialOnKind.ImageURI = blockBlob.Uri.AbsoluteUri;
            }
            catch
            {
                // -6 means the upload failed and 0 means success, as for part images.
                return -6; // upload picture error
            }
            return 0;
        }

        private async Task<long> SaveTagAsign()
        {
            try
            {
                // Status 3 or higher blocks both new and edit saves. The lend action writes status
                // 3.
                if (SelectedItem.CurrentStatus >= 3)
                {
                    _toastService.ShortAlert("Hàng đã xuất kho, không thể cập nhật");
                    return -1;
                }
                // PageTitle selects the save path: the assign title adds a tag and the edit title
                // updates one. Any other title saves nothing, returns -1 and puts the page back to
                // the assign title. The return value is 0 on success and -1 on refusal or error.
                if (PageTitle == "Gán nhãn mới")
                {

                    // The manufacturer warranty end must be set and must differ from the start.
                    // After a save the form resets start and end to the same moment, so saving
                    // again without choosing a new end date is refused here. The comparison uses
                    // the start value as the form holds it, before it is replaced below.
                    if (SelectedItem.OrgWarrantyEndDate == null || SelectedItem.OrgWarrantyStartDate == SelectedItem.OrgWarrantyEndDate)
                    {
                        _toastService.ShortAlert("Chưa chọn ngày kết thúc bảo hành nhà sản xuất");
                        return -1;
                    }
                    // chung
                    SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                    SelectedItem.TagAsignDateEx = SelectedItem.TagAsignDate == null ? (String)null : ((DateTime)SelectedItem.TagAsignDate).ToString("dd-MM-yyyy HH:mm:ss");
                    // The warranty start is taken from the tag assign date, replacing whatever
                    // start the form held. If TagAsignDate is null, both start fields become null.
                    SelectedItem.OrgWarrantyStartDate = SelectedItem.TagAsignDate;
                    SelectedItem.OrgWarrantyStartDateEx = SelectedItem.OrgWarrantyStartDate == null ? (String)null : ((DateTime)SelectedItem.OrgWarrantyStartDate).ToString("dd-MM-yyyy HH:mm:ss");
                    SelectedItem.OrgWarrantyEndDateEx = SelectedItem.OrgWarrantyEndDate == null ? (String)null : ((DateTime)SelectedItem.OrgWarrantyEndDate).ToString("dd-MM-yyyy HH:mm:ss");
                    SelectedItem.Quantity = 1;
                    // Per the status comments elsewhere in this class, 1 is newly opened, 2 is in
                    // stock and 3 is returned. A tag saved here goes straight to 2, and
                    // LoadStockDataCommand then lists it in Items.
                    SelectedItem.CurrentStatus = 2; //feature
                    SelectedItem.IsOutput = false;
                    var tag = await DataStore.AddItemAsync(SelectedItem);
                    // Part rows are written only when the store returns a tag with a non-empty Id.
                    // Each part row is linked by the tag text, not by that Id.
                    if (tag.Id != Guid.Empty)
                    {
                        foreach (var item in ProductPartOnKindItems)
                        {
                            var productparttag = new JalmeBex_T_ProductPartOnTag();
                            productparttag.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            productparttag.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            productparttag.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                            productparttag.Tag = SelectedItem.Tag;
                            productparttag.IdProductKind = item.IdProductKind;
                            productparttag.IdProductPart = item.IdProductPart;
                            productparttag.ImageURI = item.ImageURI;
                            productparttag.SerialNumber = item.SerialNumber;
                            await DataStoreProductPartOnTag.AddItemAsync(productparttag);
                        }
                        // This prepares the next entry while keeping the current user as the
                        // assigning person.
                        SelectedItem = new JalmeBex_T_Tag();
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                        // Start and end are set to the same moment, so the warranty check above
                        // refuses the next save until an end date is chosen.
                        SelectedItem.OrgWarrantyStartDate = DateTime.Now;
                        SelectedItem.OrgWarrantyStartDateEx = SelectedItem.OrgWarrantyStartDate == null ? (String)null : ((DateTime)SelectedItem.OrgWarrantyStartDate).ToString("dd-MM-yyyy HH:mm:ss");
                        SelectedItem.OrgWarrantyEndDate = SelectedItem.OrgWarrantyStartDate;
                        SelectedItem.OrgWarrantyEndDateEx = SelectedItem.OrgWarrantyEndDate == null ? (String)null : ((DateTime)SelectedItem.OrgWarrantyEndDate).ToString("dd-MM-yyyy HH:mm:ss");

                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                        ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                        _toastService.ShortAlert("Gán nhãn thành công");
                        // When the page was opened from another screen, it is popped after a
                        // successful save instead of staying open for another entry.
                        if(IsLoadForEditOutside == true)
                        {
                            await Application.Current.MainPage.Navigation.PopAsync();
                        }
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else if (PageTitle == "Chỉnh sửa nhãn")
                {
                    // This applies the same warranty rule as for a new tag: an unset end date, or
                    // one equal to the start, is refused.
                    if (SelectedItem.OrgWarrantyEndDate == null || SelectedItem.OrgWarrantyStartDate == SelectedItem.OrgWarrantyEndDate)
                    {
                        _toastService.ShortAlert("Chưa chọn ngày kết thúc bảo hành nhà sản xuất");
                        return -1;
                    }
                    SelectedItem.OrgWarrantyStartDate = SelectedItem.TagAsignDate;
                    SelectedItem.OrgWarrantyStartDateEx = SelectedItem.OrgWarrantyStartDate == null ? (String)null : ((DateTime)SelectedItem.OrgWarrantyStartDate).ToString("dd-MM-yyyy HH:mm:ss");
                    SelectedItem.OrgWarrantyEndDateEx = SelectedItem.OrgWarrantyEndDate == null ? (String)null : ((DateTime)SelectedItem.OrgWarrantyEndDate).ToString("dd-MM-yyyy HH:mm:ss");
                    await DataStore.UpdateItemAsync(SelectedItem);
                    foreach (var item in ProductPartOnTagItems)
                    {
                        // Each stored row of this tag whose part code still appears in the edited list is
                        // deleted, and the loop below then adds every listed part again. For those
                        // codes, the edited list decides what is stored.
                        if (item.Tag == SelectedItem.Tag && ProductPartOnKindItems.Where(s => s.ProductPartCode == item.ProductPartCode).Any())
                        {
                            await DataStoreProductPartOnTag.DeleteItemAsync(item.Id);
                        }
                    }
                    foreach (var item in ProductPartOnKindItems)
                    {
                        var productparttag = new JalmeBex_T_ProductPartOnTag();
                        productparttag.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        productparttag.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        productparttag.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        productparttag.Tag = SelectedItem.Tag;
                        productparttag.IdProductKind = item.IdProductKind;
                        productparttag.IdProductPart = item.IdProductPart;
                        productparttag.ImageURI = item.ImageURI;
                        productparttag.SerialNumber = item.SerialNumber;
                        await DataStoreProductPartOnTag.AddItemAsync(productparttag);
                    }
                    // The form is reset for the next entry, as after a new assignment, so the
                    // warranty check again needs a fresh end date.
                    SelectedItem = new JalmeBex_T_Tag();
                    SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                    SelectedItem.OrgWarrantyStartDate = DateTime.Now;
                    SelectedItem.OrgWarrantyStartDateEx = SelectedItem.OrgWarrantyStartDate == null ? (String)null : ((DateTime)SelectedItem.OrgWarrantyStartDate).ToString("dd-MM-yyyy HH:mm:ss");
                    SelectedItem.OrgWarrantyEndDate = SelectedItem.OrgWarrantyStartDate;
                    SelectedItem.OrgWarrantyEndDateEx = SelectedItem.OrgWarrantyEndDate == null ? (String)null : ((DateTime)SelectedItem.OrgWarrantyEndDate).ToString("dd-MM-yyyy HH:mm:ss");

                    ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                    ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                    ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                    ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                    _toastService.ShortAlert("Sửa nhãn thành công");
                    if (IsLoadForEditOutside == true)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    return 0;
                }
                else
                {
                    PageTitle = "Gán nhãn mới";
                    return -1;
                }
            }
            catch
            {
                return -1; // loi
            }
        }

        // DK: có 1 barcode vào hàm này
        // Hàm này có tất cả các dòng đang hiển thị..
		public override void TagReadEvent(TagData[] aryTags)
        {
            // The lock serializes overlapping reader callbacks, so each batch is walked in one
            // pass. The per-tag work is queued to the main thread by UpdateList.
            lock (tagreadlock)
            {
                try
                {
                    // A null batch is ignored, and empty TagIDs are skipped below.
                    if (aryTags == null)
                    {
                        return;
                    }
                    for (int index = 0; index < aryTags.Length; index++)
                    {
                        if (!String.IsNullOrEmpty(aryTags[index].TagID))
                        {
                            // Reads are deduplicated and looked up on the value of
                            // UString.Right(TagID, 9), not on the full TagID. Two tags that give
                            // the same value are treated as one.
                            var tag = UString.Right(aryTags[index].TagID, 9);
                            if (!tagListDict.ContainsKey(tag))
                            {
                                UpdateList(tag, aryTags[index].TagSeenCount);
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
        /// This dictionary is static, so every instance of this view model shares it and it
        /// survives leaving the page. Only ClearTagForAsignCommand and ClearTagForInputCommand
        /// empty it. Until one of them runs, a tag already recorded is ignored by the reader in
        /// every mode.
        /// </summary>
        private static Dictionary<String, int> tagListDict = new Dictionary<String, int>();


        private void UpdateList(String tag, int tagSeenCount)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // PageTitle is the mode switch for RFID reads, and each branch matches one
                    // exact title string, so changing a displayed title changes which list a read
                    // goes to. Assign mode only overwrites SelectedItem.Tag and never records the
                    // tag in tagListDict. Every later read therefore overwrites it again, and the
                    // last queued read wins.
                    if (PageTitle == "Gán nhãn mới")
                    {
                        SelectedItem.Tag = tag;
                    }
                    else if (PageTitle == "Nhập kho sản phẩm")
                    {

                        // If no stored tag matches, item is null and the next line throws. The
                        // empty catch swallows this before tagListDict.Add, so the tag stays
                        // unrecorded and a later read of it tries the lookup again.
                        var item = await DataStore.GetItemAsync(tag);
                        item.Tag = tag;
                        // TagReadEvent checks ContainsKey before this queued callback adds the
                        // key, so a tag read in two quick batches can reach this point twice. The
                        // second Add throws on the duplicate key, and because that happens before
                        // the list Add, the item is not listed twice.
                        tagListDict.Add(tag, tagSeenCount);
                        InputItems.Add(item);
                        ProductRowHeight = InputItems.Count * 68;
                    }
                    else if (PageTitle == "Chuyển kho sản phẩm")
                    {

                        var item = await DataStore.GetItemAsync(tag);
                        item.Tag = tag;
                        tagListDict.Add(tag, tagSeenCount);
                        StoreMoveItems.Add(item);
                        ProductRowHeight = StoreMoveItems.Count * 68;
                    }
                    else if (PageTitle == "Cho mượn sản phẩm")
                    {

                        var item = await DataStore.GetItemAsync(tag);
                        item.Tag = tag;
                        tagListDict.Add(tag, tagSeenCount);
                        LendItems.Add(item);
                        ProductRowHeight = LendItems.Count * 68;
                    }
                    else if (PageTitle == "Kiểm kho sản phẩm")
                    {
                        var item = await DataStore.GetItemAsync(tag);
                        item.Tag = tag;
                        tagListDict.Add(tag, tagSeenCount);
                        CurItems.Add(item);
                        ProductRowHeight = CurItems.Count * 68;
                    }
                } catch
                {
                }
            });
		}

		/// <summary>
		/// Synchronized locks on this instance, so the start and stop calls from a trigger press
		/// and release cannot run at the same time.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void StopInventory()
		{
			rfidModel.StopInventory();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		private void PerformInventory()
		{
			rfidModel.PerformInventory();
		}

		public override void StatusEvent(Com.Zebra.Rfid.Api3.Events.StatusEventData statusEvent)
		{
			STATUS_EVENT_TYPE eventType = statusEvent.StatusEventType;
			if (eventType == STATUS_EVENT_TYPE.InventoryStartEvent)
			{

			}
			else
			{
				STATUS_EVENT_TYPE eventType2 = statusEvent.StatusEventType;
				if (eventType2 == STATUS_EVENT_TYPE.InventoryStopEvent)
				{
					
				}
			}
		}

		public override void ReaderConnectionEvent(bool connection)
		{
			base.ReaderConnectionEvent(connection);
			
		}

		/// <summary>
		/// Holding the handheld trigger starts inventory and releasing it stops it. Reads arrive
		/// through TagReadEvent while the trigger is held.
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
    }
}
