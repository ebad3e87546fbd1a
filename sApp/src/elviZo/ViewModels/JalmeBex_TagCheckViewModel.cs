using System;
using System.Collections.Generic;
using Xamarin.Forms;
using elviZo.Models;
using elviZo.Azures;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;
using Rg.Plugins.Popup.Services;
using System.IO;
using Plugin.Media.Abstractions;
using Plugin.Media;
using elviZo.Views;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Syncfusion.SfPicker.XForms;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_TagCheckViewModel))]

namespace elviZo.ViewModels
{
    public class JalmeBex_TagCheckViewModel : ViewModelBase
    {
        private readonly IToastService _toastService;

        private MediaFile _mediaFile;

        /// <summary>
        /// This is static, so the set of tags already read is shared by every instance of this view
        /// model and outlives page re-creation. Only the Clear commands empty it. Until then a tag
        /// already in it is ignored by TagReadEvent.
        /// </summary>
        private static Dictionary<string, int> tagListDict = new Dictionary<string, int>();

        /// <summary>
        /// Every bound collection and SelectedItem start non-null, so bindings and commands can
        /// write into them before any load.
        /// </summary>
        public JalmeBex_TagCheckViewModel()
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
        /// Resolved again on every access. When nothing is registered, each access builds a new
        /// store.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductKind> DataStoreProductKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductKind>>() ?? new JalmeBex_ProductKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind> DataStoreProductPartOnKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind>>() ?? new JalmeBex_ProductPartOnKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag> DataStoreProductPartOnTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag>>() ?? new JalmeBex_ProductPartOnTagDataStore();

        public JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag> DataStoreProductMaterialOnTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag>>() ?? new JalmeBex_ProductMaterialOnTagDataStore();


        public JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList> DataStoreReceiveOrderList => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList>>() ?? new JalmeBex_ReceiveOrderListDataStore();


        #region Properties
        private string _pageTitle;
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

        private double? _popupwidth;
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

        private double? _popupheight;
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
        private double? _edititempopupwidth;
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

        private double? _edititempopupheight;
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
        /// Height of one part or material row. All list heights are count * this + 9.
        /// </summary>
        private double? _itemproductpartrowheight = 139;
        public double? ItemProductPartRowHeight
        {
            get => _itemproductpartrowheight;
            set
            {
                if (SetProperty(ref _itemproductpartrowheight, value))
                {
                    RaisePropertyChanged(nameof(ItemProductPartRowHeight));
                }
            }
        }
        /// <summary>
        /// Serialises TagReadEvent batches, which arrive from the reader rather than the UI thread.
        /// </summary>
        private object tagreadlock = new object();

        private double? _productrowheight;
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


        private double? _productpartrowheight = 0;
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

        private double? _productmateialrowheight = 0;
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

        private JalmeBex_T_Tag _selectedItem;
        public JalmeBex_T_Tag SelectedItem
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
        private JalmeBex_T_ProductKind _selectedproductkind;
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

        private JalmeBex_T_Product _selectedproduct;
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

        private JalmeBex_T_ProductPartOnKind _selectedproductpartonkind;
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

        private JalmeBex_T_ProductMaterialOnKind _selectedproductmaterialonkind;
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

        private ObservableCollection<JalmeBex_T_Tag> _tagasignitems;
        public ObservableCollection<JalmeBex_T_Tag> TagAsignItems
        {
            get => _tagasignitems;
            set
            {
                if (SetProperty(ref _tagasignitems, value))
                {
                    RaisePropertyChanged(nameof(TagAsignItems));
                }
            }
        }

        private ObservableCollection<JalmeBex_T_Tag> _taglenditems;
        public ObservableCollection<JalmeBex_T_Tag> TagLendItems
        {
            get => _taglenditems;
            set
            {
                if (SetProperty(ref _taglenditems, value))
                {
                    RaisePropertyChanged(nameof(TagLendItems));
                }
            }
        }
        private ObservableCollection<JalmeBex_T_Tag> _items;
        public ObservableCollection<JalmeBex_T_Tag> Items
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
        private ObservableCollection<JalmeBex_T_Tag> _curItems;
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



        private ObservableCollection<JalmeBex_T_Tag> _inputitems;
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


        private ObservableCollection<JalmeBex_T_Tag> _storemoveitems;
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

        private ObservableCollection<JalmeBex_T_Tag> _lenditems;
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

        private ObservableCollection<JalmeBex_T_ProductPartOnKind> _productpartonkinditems;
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

        private ObservableCollection<JalmeBex_T_ProductPartOnTag> _productpartontagitems;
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

        private ObservableCollection<JalmeBex_T_ProductMaterialOnKind> _productmaterialonkinditems;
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

        private ObservableCollection<JalmeBex_T_ProductMaterialOnTag> _productmaterialontagitems;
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


        private bool _isloadforasign = false;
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

        private bool _isloadforedit = false;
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

        private bool _isloadforinstall = false;
        public bool IsLoadForInstall
        {
            get => _isloadforinstall;
            set
            {
                if (SetProperty(ref _isloadforinstall, value))
                {
                    RaisePropertyChanged(nameof(IsLoadForInstall));
                }
            }
        }

        private bool _isJustPrint = false;

        private string _tagQuantityEx;

        private string _receiveOrderNo;

        private string _command;

        private string _commandFrom;

        private int? _scanPower = 292;
        #endregion

        public ICommand LoadDataForTagCheckingCommand
        {
            get => new Command(async (e) =>
            {
                if (IsBusy) return;

                IsBusy = true;
                try
                {

                    var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                    var density = mainDisplayInfo.Density;
                    var popupHeightWeight = 60.0 / 80.0;
                    var popupHeightWeightEdit = 30f / 90f;
                    var popupWidthWeight = 60.0 / 80.0;

                    // Pixels are divided by density to give device-independent units, then scaled,
                    // e.g. a height of 2340 at density 3 gives 780 * 0.75 = 585.
                    PopupHeight = (mainDisplayInfo.Height / density) * popupHeightWeight;
                    PopupWidth = (mainDisplayInfo.Width / density) * popupHeightWeight;

                    // The edit popup gets a third of the screen height, e.g. 780 * 30 / 90 = 260.
                    EditItemPopupHeight = (mainDisplayInfo.Height / density) * popupHeightWeightEdit;
                    EditItemPopupWidth = (mainDisplayInfo.Width / density) * popupWidthWeight;

                    SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                    SelectedItem = new JalmeBex_T_Tag();

                    ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                    // An empty list gives 0 * 139 + 9 = 9.
                    ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;

                    ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                    ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                }
                catch (Exception) { IsBusy = false; }
                finally { IsBusy = false; }
            });
        }


        public ICommand ScanQR4TagCheckingCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    if (IsBusy) return;

                    IsBusy = true;
                    string sQR = string.Empty;
                    bool scanHandled = false;

                    var scanner = new ZXingScannerPage { Title = "Quét tra cứu sản phẩm" };
                    await Application.Current.MainPage.Navigation.PushAsync(scanner);
                    // The handler is attached after the page is pushed. Its work is marshalled to
                    // the UI thread because it navigates and replaces bound collections.
                    scanner.OnScanResult += (result) =>
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        { 
                            sQR = result.Text;
                            // Only codes of exactly 20 characters are used. Anything else leaves
                            // the scanner page open so scanning continues. SaveInstallCommand also
                            // rejects tags shorter than 20.
                            if (sQR.Length != 20) return;

                            if (scanHandled)
                                return;
                            scanHandled = true;
                            await Application.Current.MainPage.Navigation.PopAsync();

                            var item = await DataStore.GetItemAsync(sQR);

                            if (item != null)
                            {
                                SelectedItem = item;
                                
                                // Every part row is fetched and then filtered here. Parts must
                                // match both the current shop and the tag. Materials below match
                                // on the tag only.
                                var items = await DataStoreProductPartOnTag.GetItemsAsync();
                                ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(items);

                                var materialitems = await DataStoreProductMaterialOnTag.GetItemsAsync();
                                ProductMaterialOnTagItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnTag>(materialitems);

                                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                                foreach (var elem in items)
                                {
                                    if (elem.IdShop == JalmeBexAppUserInfo.CurStore.Id 
                                        && elem.Tag == SelectedItem.Tag)
                                    {
                                        // Display flags are reset on the fetched row before it is
                                        // copied.
                                        elem.ChosenCaption = string.Empty;
                                        elem.ChosenColor = "White";
                                        elem.IsDisplayExtra = false;
                                        // The display row takes the Id of the stored on-tag row,
                                        // not of a kind definition.
                                        JalmeBex_T_ProductPartOnKind pok = new JalmeBex_T_ProductPartOnKind();
                                        pok.Id = elem.Id;
                                        pok.IdProductKind = elem.IdProductKind;
                                        pok.IdProductPart = elem.IdProductPart;
                                        pok.ProductPartCode = elem.ProductPartCode;
                                        pok.ProductPartName = elem.ProductPartName;
                                        pok.SerialNumber = elem.SerialNumber;
                                        pok.ImageURI = elem.ImageURI;
                                        pok.WarrantyEndDate = elem.WarrantyEndDate;
                                        pok.WarrantyEndDateEx = elem.WarrantyEndDateEx;
                                        ProductPartOnKindItems.Add(pok);
                                    }
                                }

                                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                                foreach (var elem in materialitems)
                                {
                                    if (elem.Tag == SelectedItem.Tag)
                                    {
                                        elem.ChosenCaption = string.Empty;
                                        elem.ChosenColor = "White";
                                        elem.IsDisplayExtra = false;
                                        JalmeBex_T_ProductMaterialOnKind dt = new JalmeBex_T_ProductMaterialOnKind();
                                        dt.Id = elem.Id;
                                        dt.IdProductKind = elem.IdProductKind;
                                        dt.IdProductMaterial = elem.IdProductMaterial;
                                        dt.ProductMaterialCode = elem.ProductMaterialCode;
                                        dt.ProductMaterialName = elem.ProductMaterialName;
                                        dt.SerialNumber = elem.SerialNumber;
                                        dt.ImageURI = elem.ImageURI;
                                        dt.WarrantyEndDate = elem.WarrantyEndDate;
                                        dt.WarrantyEndDateEx = elem.WarrantyEndDateEx;
                                        ProductMaterialOnKindItems.Add(dt);
                                    }
                                }


                                // Heights follow the row counts, e.g. 2 parts give 2 * 139 + 9 =
                                // 287 and none gives 9. If ItemProductPartRowHeight is null, the
                                // result is null.
                                ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                                ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                            }
                            
                            return;
                        });
                    };


                    // IsBusy is cleared as soon as the scanner page is pushed. The lookup inside
                    // the handler runs after this command has returned.
                    IsBusy = false;
                }
                catch (Exception) { IsBusy = false; }
                finally { IsBusy = false; }
            });
        }

        /// <summary>
        /// Looks up the tag typed into SelectedItem.Tag. Unlike the scan path, there is no shop
        /// filter, warranty fields are not copied, and material lists are left as they are.
        /// </summary>
        public ICommand SearchQR4TagCheckingCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    if (IsBusy) return;

                    IsBusy = true;
                    string sNum = SelectedItem.Tag;
                    SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                    var item = await DataStore.GetItemAsync(sNum);

                    if (item != null)
                    {
                        SelectedItem = item;

                        var items = await DataStoreProductPartOnTag.GetItemsAsync();
                        ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(items);

                        // The existing collection is cleared in place rather than replaced.
                        ProductPartOnKindItems.Clear();
                        foreach (var elem in items)
                        {
                            if (elem.Tag == SelectedItem.Tag)
                            {
                                elem.ChosenCaption = string.Empty;
                                elem.ChosenColor = "White";
                                elem.IsDisplayExtra = false;
                                JalmeBex_T_ProductPartOnKind pok = new JalmeBex_T_ProductPartOnKind();
                                pok.Id = elem.Id;
                                pok.IdProductKind = elem.IdProductKind;
                                pok.IdProductPart = elem.IdProductPart;
                                pok.ProductPartCode = elem.ProductPartCode;
                                pok.ProductPartName = elem.ProductPartName;
                                pok.SerialNumber = elem.SerialNumber;
                                pok.ImageURI = elem.ImageURI;
                                ProductPartOnKindItems.Add(pok);
                            }
                        }

                        // 139 equals the default ItemProductPartRowHeight, so 3 parts give 426.
                        ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;
                    }
                }
                catch (Exception) { IsBusy = false; }
                finally { IsBusy = false; }
            });
        }

        [Obsolete]
        public ICommand ChooseProductKindCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    var customPopup = new JalmeBex_ProductKindChooseView("Gán nhãn mới");
                    var zoomAnimation = new ScaleAnimation();
                    zoomAnimation.PositionIn = MoveAnimationOptions.Right;
                    zoomAnimation.PositionOut = MoveAnimationOptions.Left;
                    customPopup.Animation = zoomAnimation;
                    await PopupNavigation.PushAsync(customPopup);
                }
                catch (Exception) { }
            });
        }

        [Obsolete]
        public ICommand ChooseProductModelCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    var customPopup = new JalmeBex_ProductModelChooseView("Gán nhãn mới", (Guid)SelectedItem.IdProductKind);
                    var zoomAnimation = new ScaleAnimation();
                    zoomAnimation.PositionIn = MoveAnimationOptions.Right;
                    zoomAnimation.PositionOut = MoveAnimationOptions.Left;
                    customPopup.Animation = zoomAnimation;
                    await PopupNavigation.PushAsync(customPopup);
                }
                catch (Exception) { }
            });
        }
        [Obsolete]
        public ICommand ChooseManufactureCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    var customPopup = new JalmeBex_ManufactureChooseView("Gán nhãn mới");
                    var zoomAnimation = new ScaleAnimation();
                    zoomAnimation.PositionIn = MoveAnimationOptions.Right;
                    zoomAnimation.PositionOut = MoveAnimationOptions.Left;
                    customPopup.Animation = zoomAnimation;
                    await PopupNavigation.PushAsync(customPopup);
                }
                catch (Exception) { }
            });
        }

        [Obsolete]
        public ICommand ChooseProductOwnerCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    var customPopup = new JalmeBex_ProductOwnerChooseView("Gán nhãn mới");
                    var zoomAnimation = new ScaleAnimation();
                    zoomAnimation.PositionIn = MoveAnimationOptions.Right;
                    zoomAnimation.PositionOut = MoveAnimationOptions.Left;
                    customPopup.Animation = zoomAnimation;
                    await PopupNavigation.PushAsync(customPopup);
                }
                catch (Exception) { }
            });
        }
        public ICommand ChooseCustomerCommand
        {
            get => new Command(async (e) =>
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Lắp đặt"), true);
            });
        }
        [Obsolete]
        public ICommand ChooseBorrowPersonCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Cho mượn sản phẩm"), true);
                }
                catch (Exception) { }
            });
        }

        [Obsolete]
        public ICommand AddProductPartOnTagCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    try
                    {
                        var customPopup = new JalmeBex_ProductPartOnTagAddView("Gán nhãn");
                        var zoomAnimation = new ScaleAnimation();
                        zoomAnimation.PositionIn = MoveAnimationOptions.Right;
                        zoomAnimation.PositionOut = MoveAnimationOptions.Left;
                        customPopup.Animation = zoomAnimation;
                        await PopupNavigation.PushAsync(customPopup);
                    }
                    catch (Exception) { }
                }
                catch (Exception) { }
            });
        }

        [Obsolete]
        public ICommand EditProductPartOnTagCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    // A null SelectedProductPartOnKind throws here, and the empty catch means no
                    // popup opens.
                    var customPopup = new JalmeBex_ProductPartOnTagEditView("Gán nhãn mới", SelectedProductPartOnKind.ProductPartName);
                    var zoomAnimation = new ScaleAnimation();
                    zoomAnimation.PositionIn = MoveAnimationOptions.Right;
                    zoomAnimation.PositionOut = MoveAnimationOptions.Left;
                    customPopup.Animation = zoomAnimation;
                    await PopupNavigation.PushAsync(customPopup);
                }
                catch (Exception) { }
            });
        }

        public ICommand DeleteProductPartOnTagCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    // A parameter of another type gives null, and Remove(null) leaves the list
                    // unchanged.
                    var selecteditem = e as JalmeBex_T_ProductPartOnKind;
                    ProductPartOnKindItems.Remove(selecteditem);
                    ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                    ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                }
                catch (Exception) { }
            });
        }

        [Obsolete]
        public ICommand AddProductMaterialOnTagAsignCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    try
                    {
                        var customPopup = new JalmeBex_ProductMaterialOnTagAddView("Gán nhãn");
                        var zoomAnimation = new ScaleAnimation();
                        zoomAnimation.PositionIn = MoveAnimationOptions.Right;
                        zoomAnimation.PositionOut = MoveAnimationOptions.Left;
                        customPopup.Animation = zoomAnimation;
                        await PopupNavigation.PushAsync(customPopup);
                    }
                    catch (Exception) { }
                }
                catch (Exception) { }
            });
        }

        [Obsolete]
        public ICommand EditProductMaterialOnTagCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    var customPopup = new JalmeBex_ProductMaterialOnTagEditView("Gán nhãn");
                    var zoomAnimation = new ScaleAnimation();
                    zoomAnimation.PositionIn = MoveAnimationOptions.Right;
                    zoomAnimation.PositionOut = MoveAnimationOptions.Left;
                    customPopup.Animation = zoomAnimation;
                    await PopupNavigation.PushAsync(customPopup);
                }
                catch (Exception) { }
            });
        }

        public ICommand DeleteProductMaterialOnTagCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    // A parameter of another type gives null, and Remove(null) leaves the list
                    // unchanged.
                    var selecteditem = e as JalmeBex_T_ProductMaterialOnKind;
                    ProductMaterialOnKindItems.Remove(selecteditem);
                    ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                    ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * ItemProductPartRowHeight + 9;
                }
                catch (Exception) { }
            });
        }



        public ICommand TakeAndUploadPartPictureCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    if (IsBusy) return;

                    IsBusy = true;
                    // This must be set before the upload, because UploadPartImage writes the URI
                    // into this row. A parameter of another type leaves it null, and the write
                    // then fails inside the upload's catch.
                    SelectedProductPartOnKind = e as JalmeBex_T_ProductPartOnKind;

                    await CrossMedia.Current.Initialize();
             
                    // Both options are gated on a camera. Without one the alert is shown and
                    // neither taking nor picking runs.
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                        return;
                    }

                    var action = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                    // Null comes from dismissing the sheet. The cancel button returns its own
                    // text, handled below.
                    if (action == null) return;

                    if (action.Equals("Chụp ảnh mới"))
                    {
                        // The longer side is capped at 600 pixels before upload.
                        _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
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
                            MaxWidthHeight = 600,
                        });
                    }
                    else if (action.Equals("Đóng")) return;

                    if (_mediaFile == null) return;
                    // A failed upload leaves the row's image unchanged and is reported.
                    if (await UploadPartImage(_mediaFile.GetStream()) != 0)
                        await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không lưu được ảnh", "Đóng");
                    

                }
                catch { IsBusy = false; }
                finally { IsBusy = false; }
            });
        }
        

        public ICommand TakeAndUploadMaterialPictureCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    // Must be set before UploadMaterialImage, which writes the URI into this row.
                    SelectedProductMaterialOnKind = e as JalmeBex_T_ProductMaterialOnKind;

                    await CrossMedia.Current.Initialize();

                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                        return;
                    }

                    var action = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
                    if (action == null) return;

                    if (action.Equals("Chụp ảnh mới"))
                    {
                        _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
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
                            MaxWidthHeight = 600,
                        });
                    }
                    else if (action.Equals("Đóng")) return;

                    // Null when the camera or picker is cancelled.
                    if (_mediaFile == null) return;
                    if (await UploadMaterialImage(_mediaFile.GetStream()) != 0)
                        await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không lưu được ảnh", "Đóng");
                    
                }
                catch { IsBusy = false; }
                finally { IsBusy = false; }
            });
        }

        public ICommand AddCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    PageTitle = "Gán nhãn mới";
                    SelectedItem = new JalmeBex_T_Tag();
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TagAsignView(), true);
                }
                catch (Exception) { }
            });
        }

        public ICommand EditCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    PageTitle = "Chỉnh sửa nhãn";
                    if (SelectedItem.IsOutput == false)
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TagAsignEditView(), true);
                    }
                    else
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductSetupEditView(), true);
                    }
                }
                catch (Exception) { }
            });
        }

        public ICommand DeleteCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    if (IsBusy) return;

                    // Items already output cannot be deleted. IsBusy is only read here, never set.
                    if (SelectedItem.IsOutput == true)
                    {
                        _toastService.ShortAlert("Hàng đã nhập kho, không thể xóa");
                        return;
                    }

                    var _delete = await DataStore.DeleteItemAsync(SelectedItem.Id);
                    // The row leaves the local list only when the store reports the delete
                    // succeeded.
                    if (_delete == true)
                    {
                        Items.Remove(SelectedItem);
                    }
                }
                catch (Exception) { IsBusy = false; }
                finally { IsBusy = false; }
            });
        }

        public ICommand SaveTagAsignCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    if (IsBusy) return;

                    // Status values as this class writes them: assignment sets 1, stock input,
                    // transfer and lend-save set 2, and the lend action sets 3. Anything at 2 or
                    // above is blocked here.
                    if (SelectedItem.CurrentStatus >= 2)
                    {
                        _toastService.ShortAlert("Hàng đã nhập kho, không thể cập nhật");
                        return;
                    }

                    IsBusy = true;
                    
                    // PageTitle picks create or edit, and these strings must match the ones
                    // AddCommand and EditCommand set. With any other title nothing is saved, but
                    // the title is still reset below.
                    if (PageTitle == "Gán nhãn mới")
                    {
                        SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        SelectedItem.IdTagAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.TagAsignPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                        // Stays null when TagAsignDate has no value. The pattern is
                        // day-month-four-digit-year, then 24-hour time to the second.
                        SelectedItem.TagAsignDateEx = SelectedItem.TagAsignDate?.ToString("dd-MM-yyyy HH:mm:ss");

                        // Each tag stands for exactly one unit.
                        SelectedItem.Quantity = 1;

                        SelectedItem.CurrentStatus = 1;
                        SelectedItem.IsOutput = false;

                        var rs = await DataStore.AddItemAsync(SelectedItem);

                        

                        // Part rows are written only when the store returned the tag with a
                        // non-empty Id. Otherwise the form is kept as entered and no toast is
                        // shown. A null result throws into the catch.
                        if (rs.Id != Guid.Empty)
                        {
                            foreach (var elem in ProductPartOnKindItems)
                            {
                                JalmeBex_T_ProductPartOnTag pot = new JalmeBex_T_ProductPartOnTag();
                                pot.Tag = SelectedItem.Tag;
                                pot.IdProductKind = elem.IdProductKind;
                                pot.IdProductPart = elem.IdProductPart;
                                pot.ImageURI = elem.ImageURI;
                                pot.SerialNumber = elem.SerialNumber;
                                await DataStoreProductPartOnTag.AddItemAsync(pot);
                            }

                            SelectedItem = new JalmeBex_T_Tag();
                            

                            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                            ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;

                            _toastService.ShortAlert("Gán nhãn thành công");

                        }
                    }
                    else if (PageTitle == "Chỉnh sửa nhãn")
                    {
                        await DataStore.UpdateItemAsync(SelectedItem);

                        // Stored rows are deleted only when a part with the same ProductPartCode
                        // is still in the edited list. Every listed part is then inserted as a new
                        // row, linked by the Tag string.
                        foreach (var item in ProductPartOnTagItems)
                        {
                            if (item.Tag == SelectedItem.Tag && ProductPartOnKindItems.Where(s => s.ProductPartCode == item.ProductPartCode).Any())
                            {
                                await DataStoreProductPartOnTag.DeleteItemAsync(item.Id);
                            }
                        }

                        foreach (var elem in ProductPartOnKindItems)
                        {
                            JalmeBex_T_ProductPartOnTag pot = new JalmeBex_T_ProductPartOnTag();
                            pot.Tag = SelectedItem.Tag;
                            pot.IdProductKind = elem.IdProductKind;
                            pot.IdProductPart = elem.IdProductPart;
                            pot.ImageURI = elem.ImageURI;
                            pot.SerialNumber = elem.SerialNumber;
                            await DataStoreProductPartOnTag.AddItemAsync(pot);
                        }

                        SelectedItem = new JalmeBex_T_Tag();
                       
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;

                        _toastService.ShortAlert("Sửa nhãn thành công");
                    }

                    // After either branch the page returns to create mode, so the next save adds a
                    // new tag.
                    PageTitle = "Gán nhãn mới";
                }
                catch (Exception) { IsBusy = false; IsLoadForAsign = false; }
                finally { IsLoadForAsign = false; IsBusy = false; }
            });
        }


        
        public ICommand SaveInstallCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    if (IsBusy) return;

                    if (SelectedItem.IsOutput == true)
                    {
                        _toastService.ShortAlert("Hàng đã nhập kho, không thể cập nhật");
                        return;
                    }

                    // Tags shorter than 20 characters are refused before anything is written.
                    if (SelectedItem.Tag.Length < 20)
                    {
                        _toastService.ShortAlert("Nhãn không hợp lệ: số lượng ký tự < 20");
                        return;
                    }

                    if (SelectedItem.Tag.Length >= 20 && sApp.Favorite.UString.Left(SelectedItem.Tag, 6) != SelectedItem.ProductKindCode)
                    {
                        _toastService.ShortAlert("Nhãn không hợp lệ: nhãn không chứa mã công nghệ");
                        return;
                    }

                    IsBusy = true;

                    

                    // IsOutput is set before the update. Once it is stored, DeleteCommand and this
                    // command refuse the tag.
                    SelectedItem.IsOutput = true;
                    await DataStore.UpdateItemAsync(SelectedItem);

                    // The deletes run before the inserts, so a part that stays on the list is not
                    // stored twice.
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

                    foreach (var elem in ProductPartOnKindItems)
                    {
                        JalmeBex_T_ProductPartOnTag pot = new JalmeBex_T_ProductPartOnTag();
                        pot.Tag = SelectedItem.Tag;
                        pot.IdProductKind = elem.IdProductKind;
                        pot.IdProductPart = elem.IdProductPart;
                        pot.ImageURI = elem.ImageURI;
                        pot.SerialNumber = elem.SerialNumber;
                        // Only the install path stores warranty end dates on the on-tag rows.
                        pot.WarrantyEndDate = elem.WarrantyEndDate;
                        await DataStoreProductPartOnTag.AddItemAsync(pot);
                    }

                    foreach (var elem in ProductMaterialOnKindItems)
                    {
                        JalmeBex_T_ProductMaterialOnTag pot = new JalmeBex_T_ProductMaterialOnTag();
                        pot.Tag = SelectedItem.Tag;
                        pot.IdProductKind = elem.IdProductKind;
                        pot.IdProductMaterial = elem.IdProductMaterial;
                        pot.ImageURI = elem.ImageURI;
                        pot.SerialNumber = elem.SerialNumber;
                        pot.WarrantyEndDate = elem.WarrantyEndDate;
                        await DataStoreProductMaterialOnTag.AddItemAsync(pot);
                    }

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
                    IsLoadForInstall = false;
                    IsBusy = false;
                }
            });
        }

        public ICommand SaveStockInputCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    JalmeBex_T_ReceiveOrderList receiveOrderList = new JalmeBex_T_ReceiveOrderList();
                    receiveOrderList.ReceiveOrderDetailList = new List<JalmeBex_T_ReceiveOrderDetailEx>();

                    // One detail line per scanned tag, each re-read from the store with quantity
                    // 1. A tag the store cannot find makes the next line throw, and the message is
                    // shown as a toast.
                    foreach (var elem in InputItems)
                    {
                        var tag = await DataStore.GetItemAsync(elem.Tag);

                        JalmeBex_T_ReceiveOrderDetailEx r = new JalmeBex_T_ReceiveOrderDetailEx();
                        r.IdProductOwner = tag.IdProductOwner;
                        r.IdProduct = tag.IdProduct;
                        r.Code = tag.ProductCode;
                        r.Name = tag.ProductName;
                        r.Tag = tag.Tag;
                        r.Quantity = 1;
                        r.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        r.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        r.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                        receiveOrderList.ReceiveOrderDetailList.Add(r);
                    }

                    var dt = DateTime.Now;
                    receiveOrderList.ReceiveOrder = new JalmeBex_T_ReceiveOrder();
                    // S is not a date format specifier, so it is copied as a literal: "S" followed
                    // by 14 digits from year to second. Two orders created in the same second get
                    // the same number.
                    receiveOrderList.ReceiveOrder.OrderNo = dt.ToString("SyyyyMMddHHmmss");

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

                    // Tag rows are updated before the receive order is posted. If the post fails
                    // or returns another code, these tags already carry status 2 and the new
                    // warehouse.
                    foreach (var elem in InputItems)
                    {
                        elem.IdWarehouse = SelectedItem.IdWarehouse;

                        elem.CurrentStatus = 2;
                        elem.InputDate = DateTime.Now;
                        elem.InputDateEx = elem.InputDate?.ToString("dd-MM-yyyy HH:mm:ss");

                        await DataStore.UpdateItemAsync(elem);
                    }

                    var rs = await DataStoreReceiveOrderList.AddItemAsync(receiveOrderList);
                    // Success is judged only by this exact ReturnCode text. Any other value leaves
                    // the lists in place with no toast.
                    if (rs.ReturnCode == "Thành công")
                    {
                        _toastService.ShortAlert("Nhập kho thành công");

                        SelectedItem = new JalmeBex_T_Tag();
                        InputItems = new ObservableCollection<JalmeBex_T_Tag>();
                    }
                }
                catch (Exception ex)
                {
                    // Whatever was written before the exception stays written. Only the message is
                    // shown.
                    _toastService.ShortAlert(ex.Message);
                    IsBusy = false;
                    return;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        public ICommand SaveStockMoveCommand
        {
            get => new Command(async (e) =>
            {
                JalmeBex_T_ReceiveOrderList receiveOrderList = new JalmeBex_T_ReceiveOrderList();
                
                try
                {
                    foreach (var elem in StoreMoveItems)
                    {
                        elem.IdWarehouse = SelectedItem.IdWarehouse;

                        // Same update as stock input, stamped with InputDate.
                        elem.CurrentStatus = 2;
                        elem.InputDate = DateTime.Now;
                        elem.InputDateEx = elem.InputDate?.ToString("dd-MM-yyyy HH:mm:ss");
                        await DataStore.UpdateItemAsync(elem);
                    }

                    _toastService.ShortAlert("Chuyển kho thành công");
                }
                catch (Exception ex)
                {
                    _toastService.ShortAlert(ex.Message);
                    IsBusy = false;
                    return;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        public ICommand SaveStockLendCommand
        {
            get => new Command(async (e) =>
            {
                JalmeBex_T_ReceiveOrderList receiveOrderList = new JalmeBex_T_ReceiveOrderList();
                
                try
                {
                    foreach (var elem in LendItems)
                    {
                        elem.IdWarehouse = SelectedItem.IdWarehouse;

                        // Status 2 here, unlike the 3 set by ChooseTagLendActionCommand.
                        elem.CurrentStatus = 2;
                        elem.LendDate = DateTime.Now;
                        elem.LendDateEx = elem.LendDate?.ToString("dd-MM-yyyy HH:mm:ss");
                        await DataStore.UpdateItemAsync(elem);
                    }

                    _toastService.ShortAlert("Cho mượn thành công");
                }
                catch (Exception ex)
                {
                    _toastService.ShortAlert(ex.Message);
                    IsBusy = false;
                    return;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        public ICommand ClearTagForAsignCommand
        {
            get => new Command((e) =>
            {
                try
                {
                    IsLoadForAsign = false;
                    SelectedItem = new JalmeBex_T_Tag();

                    // Emptying the static read set lets the same physical tags be read again.
                    lock (tagListDict) { tagListDict.Clear(); }
                    CurItems = new ObservableCollection<JalmeBex_T_Tag>();
                    // With the list just emptied, this is always 0.
                    ProductRowHeight = CurItems.Count * 68;
                }
                catch (Exception) { }
            });
        }
        
        public ICommand ClearTagForInputCommand
        {
            get => new Command((e) =>
            {
                try
                {
                    // Empties the static read set and the input list that input-mode reads fill,
                    // so a tag read again is listed once. The current SelectedItem is kept.
                    lock (tagListDict) { tagListDict.Clear(); }
                    InputItems = new ObservableCollection<JalmeBex_T_Tag>();
                    ProductRowHeight = CurItems.Count * 68;
                }
                catch (Exception) { }
            });
        }

        public ICommand CloseCommand
        {
            get => new Command((e) =>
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

        public ICommand ChooseStoreMoveActionCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý chuyển kho", "Đóng", null, "Ghi nhận", "Xóa danh sách");
                    if (action == null) return;

                    // Transfer: every listed item moves to the selected warehouse at status 2 and
                    // is stamped with GetBackDate.
                    if (action.Equals("Ghi nhận"))
                    {

                        foreach (var elem in StoreMoveItems)
                        {
                            elem.IdWarehouse = SelectedItem.IdWarehouse;

                            elem.CurrentStatus = 2;
                            elem.GetBackDate = DateTime.Now;
                            elem.GetBackDateEx = elem.GetBackDate?.ToString("dd-MM-yyyy HH:mm:ss");
                            await DataStore.UpdateItemAsync(elem);
                        }

                        SelectedItem = new JalmeBex_T_Tag();
                        StoreMoveItems = new ObservableCollection<JalmeBex_T_Tag>();

                        _toastService.ShortAlert("Chuyển kho thành công");
                    }
                    else if (action.Equals("Xóa danh sách"))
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

        public ICommand ChooseTagLendActionCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý cho mượn", "Đóng", null, "Ghi nhận", "Xóa danh sách");
                    if (action == null) return;

                    // Lend: items move to the selected warehouse at status 3, stamped with
                    // LendDate. SaveStockLendCommand sets 2 instead.
                    if (action.Equals("Ghi nhận"))
                    {

                        foreach (var elem in LendItems)
                        {
                            elem.IdWarehouse = SelectedItem.IdWarehouse;

                            elem.CurrentStatus = 3;
                            elem.LendDate = DateTime.Now;
                            elem.LendDateEx = elem.LendDate?.ToString("dd-MM-yyyy HH:mm:ss");
                            await DataStore.UpdateItemAsync(elem);
                        }

                        SelectedItem = new JalmeBex_T_Tag();
                        LendItems = new ObservableCollection<JalmeBex_T_Tag>();

                        _toastService.ShortAlert("Cho mượn thành công");
                    }
                    else if (action.Equals("Xóa danh sách"))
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

        /// <summary>
        /// All three options only empty CurItems. tagListDict is kept, so tags already read stay
        /// ignored until a Clear command runs.
        /// </summary>
        public ICommand ChooseStoreAuditActionCommand
        {
            get => new Command(async (e) =>
            {
                try
                {
                    var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý kiểm kho", "Đóng", null, "Lưu tạm kết quả", "Hoàn thành kiểm kê", "Xóa danh sách");
                    if (action == null) return;

                    if (action.Equals("Lưu tạm kết quả"))
                    {
                        CurItems = new ObservableCollection<JalmeBex_T_Tag>();
                    }

                    if (action.Equals("Hoàn thành kiểm kê"))
                    {
                        CurItems = new ObservableCollection<JalmeBex_T_Tag>();
                    }

                    if (action.Equals("Xóa danh sách"))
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

        /// <summary>
        /// Uploads a part photo to Azure blob storage and writes its URI into
        /// SelectedProductPartOnKind, which the caller must set first. It returns 0 on success and
        /// -6 on any failure. On failure ImageURI is left as it was.
        /// </summary>
        private async Task<long> UploadPartImage(Stream stream)
        {
            try
            {
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();
                CloudBlobContainer container = blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                // The container is created on first use, so a fresh storage account needs no
                // setup.
                await container.CreateIfNotExistsAsync();
                // A new GUID names each blob, so uploads never overwrite one another.
                string _guid = Guid.NewGuid().ToString();
                CloudBlockBlob blockBlob = container.GetBlockBlobReference(_guid + ".png");
                await blockBlob.UploadFromStreamAsync(stream);

                SelectedProductPartOnKind.ImageURI = blockBlob.Uri.AbsoluteUri;

            }
            catch
            {
                return -6;
            }

            return 0;
        }

        /// <summary>
        /// Same as UploadPartImage, but the URI goes into SelectedProductMaterialOnKind.
        /// </summary>
        private async Task<long> UploadMaterialImage(Stream stream)
        {
            try
            {
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();
                CloudBlobContainer container = blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();
                string _guid = Guid.NewGuid().ToString();
                CloudBlockBlob blockBlob = container.GetBlockBlobReference(_guid + ".png");
                await blockBlob.UploadFromStreamAsync(stream);

                SelectedProductMaterialOnKind.ImageURI = blockBlob.Uri.AbsoluteUri;

            }
            catch
            {
                return -6;
            }

            return 0;
        }

        /// <summary>
        /// Callback from the Zebra RFID reader with a batch of tag reads. The lock serialises
        /// batches, so each key check sees every key already added. Null entries or empty TagIDs
        /// are skipped.
        /// </summary>
        public override void TagReadEvent(Com.Zebra.Rfid.Api3.TagData[] aryTags)
        {
            lock (tagreadlock)
            {
                try
                {
                    if (aryTags == null) return;

                    for (int index = 0; index < aryTags.Length; index++)
                    {
                        if (!String.IsNullOrEmpty(aryTags[index].TagID))
                        {
                            // The value UString.Right returns for 9 is used both as the dedup key
                            // and as the Tag written into items, so the two must stay the same.
                            string tagid = sApp.Favorite.UString.Right(aryTags[index].TagID, 9);


                            // The key is checked here but only added later in UpdateList on the UI
                            // thread. A tag read again before that queued work runs is queued
                            // twice. The second Dictionary.Add then throws, and the empty catch
                            // absorbs it before the item is added a second time.
                            bool seen;
                            lock (tagListDict) { seen = tagListDict.ContainsKey(tagid); }
                            if (!seen)
                            {
                                UpdateList(tagid, aryTags[index].TagSeenCount);
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Routes one new tag read by PageTitle, so the title strings act as the mode switch and
        /// must match the ones the pages set exactly. Any other title drops the read.
        /// </summary>
        void UpdateList(string tag, int tagSeenCount)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (PageTitle == "Gán nhãn mới")
                    {
                        // In assign mode the tag is never put into tagListDict, so every read
                        // overwrites SelectedItem.Tag and the last read wins.
                        SelectedItem.Tag = tag;
                    }
                    else if (PageTitle == "Nhập kho sản phẩm")
                    {
                        // If the store has no row for this tag, item is null and the next line
                        // throws. The catch then runs before the dictionary Add, so the tag stays
                        // unrecorded and a later read of it is tried again.
                        var item = await DataStore.GetItemAsync(tag);
                        item.Tag = tag;

                        lock (tagListDict) { tagListDict.Add(tag, tagSeenCount); }
                        InputItems.Add(item);

                        // Each row is 68 high, e.g. 5 items give 340.
                        ProductRowHeight = CurItems.Count * 68;
                    }
                    else if (PageTitle == "Chuyển kho sản phẩm")
                    {
                        var item = await DataStore.GetItemAsync(tag);
                        item.Tag = tag;

                        lock (tagListDict) { tagListDict.Add(tag, tagSeenCount); }
                        StoreMoveItems.Add(item);

                        ProductRowHeight = CurItems.Count * 68;
                    }
                    else if (PageTitle == "Cho mượn sản phẩm")
                    {
                        var item = await DataStore.GetItemAsync(tag);
                        item.Tag = tag;

                        lock (tagListDict) { tagListDict.Add(tag, tagSeenCount); }
                        LendItems.Add(item);

                        ProductRowHeight = CurItems.Count * 68;
                    }
                    else if (PageTitle == "Kiểm kho sản phẩm")
                    {
                        var item = await DataStore.GetItemAsync(tag);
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
        /// Synchronized locks on this instance for the call, so a start and a stop from trigger
        /// events never overlap.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        void StopInventory()
        {
            sApp.Mvvm.BindableBase.rfidModel.StopInventory();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        void PerformInventory()
        {
            sApp.Mvvm.BindableBase.rfidModel.PerformInventory();
        }

        /// <summary>
        /// The handheld trigger runs an inventory while held down and stops it on release.
        /// </summary>
        public override void HHTriggerEvent(bool pressed)
        {
            if (pressed)
                PerformInventory();
            else
                StopInventory();
        }

        public override void StatusEvent(Com.Zebra.Rfid.Api3.Events.StatusEventData statusEvent)
        {
            var type = statusEvent.StatusEventType;
            var start = Com.Zebra.Rfid.Api3.STATUS_EVENT_TYPE.InventoryStartEvent;
            var stop = Com.Zebra.Rfid.Api3.STATUS_EVENT_TYPE.InventoryStopEvent;
        }

        public override void ReaderConnectionEvent(bool connection)
        {
            base.ReaderConnectionEvent(connection);
        }
    }
}
