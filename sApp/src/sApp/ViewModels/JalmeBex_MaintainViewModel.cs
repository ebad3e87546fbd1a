/*
 * Maintenance screen view model. It resolves a tag by QR scan or typed code and moves the tag to
 * its next maintenance phase in memory. It then lists that phase's steps, and on "Ghi nhận" stores
 * a work record, one step row per listed step, and the updated tag. A second path loads the
 * current store's past work records, expands one row at a time and loads the chosen record's step
 * rows. RFID reads are filtered by a static dictionary of seen keys and routed by PageTitle into
 * tag lists. Most commands return early while the inherited IsBusy flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;
using System.Windows.Input;
using System.Runtime.CompilerServices;

using sApp.Mvvm;
using Xamarin.Forms;
using Xamarin.Essentials;
using sApp.Models;
using sApp.Azures;
using System.Collections.ObjectModel;
using sApp.DependencyServices;
using System.Collections.Concurrent;
using sApp.Favorite;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_MaintainViewModel))]

namespace sApp.ViewModels
{

    /// <summary>
    /// The assembly-level Dependency attribute above registers this class with DependencyService,
    /// so code that resolves it through DependencyService.Get receives one shared instance. Every
    /// page bound that way sees the same selections, lists and busy flag, not a copy per page.
    /// </summary>
    public class JalmeBex_MaintainViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor. Used to show error text from ScanQR4MaintainCommand
        /// and ChooseMaintainActionCommand and the confirmation after a recorded maintenance.
        /// </summary>
        private readonly IToastService _toastService;

        /// <summary>
        /// The work record whose row was last tapped in ExpandMaintainWorkHistoryCommand.
        /// LoadMaintainWorkDetailDataCommand filters step rows by its Id. UpdateList also writes a
        /// read tag into it when PageTitle is "Gán nhãn mới".
        /// </summary>
        private JalmeBex_T_MaintainWork _selectedItem;
        private ObservableCollection<JalmeBex_T_ErrorFix> _items;
        private ObservableCollection<JalmeBex_T_Tag> _curItems;
        private ObservableCollection<JalmeBex_T_ProductPartOnKind> _productpartonkinditems;
        private double? _popupwidth;
        private double? _popupheight;
        private ObservableCollection<JalmeBex_T_ProductMaterialOnKind> _productmaterialonkinditems;
        private JalmeBex_T_ProductPartOnKind _selectedproductpartonkind;
        private JalmeBex_T_Product _selectedproduct;
        private ObservableCollection<JalmeBex_T_ProductPartOnTag> _productpartontagitems;
        private Plugin.Media.Abstractions.MediaFile _mediaFile;
        private double? _edititempopupwidth;
        private double? _edititempopupheight;
        private bool _isloadforasign;
        private ObservableCollection<JalmeBex_T_Tag> _taglenditems;
        private bool _isloadforedit;
        /// <summary>
        /// Starts at 0 rather than null, so a binding to ProductPartRowHeight gets a number before
        /// anything sets it.
        /// </summary>
        private double? _productpartrowheight = 0;
        private double? _productmateialrowheight = 0;
        private JalmeBex_T_ProductMaterialOnKind _selectedproductmaterialonkind;
        private bool _isloadforerrorfix;
        private ObservableCollection<JalmeBex_T_ProductMaterialOnTag> _productmaterialontagitems;
        private JalmeBex_T_ProductKind _selectedproductkind;
        private double? _productrowheight;
        private ObservableCollection<JalmeBex_T_Tag> _inputitems;
        private ObservableCollection<JalmeBex_T_Tag> _storemoveitems;
        private ObservableCollection<JalmeBex_T_Tag> _lenditems;
        private ObservableCollection<JalmeBex_T_Tag> _tagasignitems;
        /// <summary>
        /// The tag being maintained. The scan and search commands replace it with the looked-up tag
        /// after advancing its phase, and ChooseMaintainActionCommand builds the work record from
        /// it and writes it back to the tag store.
        /// </summary>
        private JalmeBex_T_Tag _selectedTagItem;
        private ObservableCollection<object> _selectedtime;
        private ObservableCollection<JalmeBex_T_ErrorFixDetail> _errorfixdetailitems;
        private double? _errorfixdetailrowheight;
        private ObservableCollection<JalmeBex_T_FixStatus> _fixstatusitems;
        private JalmeBex_T_ErrorFixDetail _selectederrorfixdetail;
        private JalmeBex_T_ErrorCollect _selectederrorcollect;
        private string _timecountervalue;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errowait2fixitems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errorfixingitems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errorfixeditems;
        /// <summary>
        /// The default title matches none of the titles that UpdateList compares against, so RFID
        /// reads on this screen add nothing to any list.
        /// </summary>
        private string _pageTitle = "Bảo trì";
        private string _staff;
        private ObservableCollection<JalmeBex_T_Message> _messageitems;
        /// <summary>
        /// Only initialised here; no code in this class changes it afterwards.
        /// </summary>
        private double? _itemproductpartrowheight = 139;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errowait2confirmitems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errowait2asigntems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errorhistoryitems;
        private bool _isloadforerrorcollect;
        private string _callfrom;
        private JalmeBex_T_MaintainWork _selectedhistoryitem;
        private JalmeBex_T_ErrorFix _selectederrorfixitem;
        /// <summary>
        /// Steps of the tag's current phase, rebuilt by the scan and search commands. Its count
        /// drives MaintainWorkDetailRowHeight, and each entry's IsDone is copied into a stored step
        /// row when the work is recorded.
        /// </summary>
        private ObservableCollection<JalmeBex_T_MaintainStep> _maintainsteps;
        private ObservableCollection<JalmeBex_T_MaintainWork> _maintainworkhistoryitems;
        private ObservableCollection<JalmeBex_T_MaintainWork_MaintainStep> _maintainworkdetailitems;
        private double? _maintainworkdetailrowheight;
        /// <summary>
        /// Once-only guard for LoadMaintainWorkHistory and LoadDataForMaintainCommand. Both set it
        /// to true, and nothing in this class sets it back to false.
        /// </summary>
        private bool _isloadformaintainworkhistory;

        //message count
        private String _messagecount = "";
        
        /// <summary>
        /// Every selection and collection starts as an empty object rather than null. Bindings
        /// therefore have something to show, and code such as SearchQR4MaintainCommand's read of
        /// SelectedTagItem.Tag or the Count reads on MaintainSteps does not throw before any load
        /// has run.
        /// </summary>
        public JalmeBex_MaintainViewModel()
        {

            SelectedItem = new JalmeBex_T_MaintainWork();
            SelectedTagItem = new JalmeBex_T_Tag();
            SelectedErrorFixDetail = new JalmeBex_T_ErrorFixDetail();
            SelectedHistoryItem = new JalmeBex_T_MaintainWork();
            SelectedErrorFixItem = new JalmeBex_T_ErrorFix();
            Items = new ObservableCollection<JalmeBex_T_ErrorFix>();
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
            ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();
            FixStatusItems = new ObservableCollection<JalmeBex_T_FixStatus>();
            ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>();
            ErrorWait2ConfirmItems = new ObservableCollection<JalmeBex_T_ErrorFix>();
            ErrorWait2FixItems = new ObservableCollection<JalmeBex_T_ErrorFix>();
            ErrorFixingItems = new ObservableCollection<JalmeBex_T_ErrorFix>();
            ErrorFixedItems = new ObservableCollection<JalmeBex_T_ErrorFix>();
            ErrorHistoryItems = new ObservableCollection<JalmeBex_T_ErrorFix>();
            MaintainSteps = new ObservableCollection<JalmeBex_T_MaintainStep>();
            MaintainWorkHistoryItems = new ObservableCollection<JalmeBex_T_MaintainWork>();
            MaintainWorkDetailItems = new ObservableCollection<JalmeBex_T_MaintainWork_MaintainStep>();
            MessageItems = new ObservableCollection<JalmeBex_T_Message>();
            // Resolved through DependencyService like this class itself, so it is whatever
            // instance is registered for that type, or null if none is.
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<elviZo.ViewModels.JalmeBex_TransTabbedPageViewModel>();
            _toastService = DependencyService.Get<IToastService>();
            // Starts not busy, so the first command to run passes the IsBusy guard.
            IsBusy = false;
        }




        #region View Model
        /// <summary>
        /// Set from DependencyService in the constructor; nothing else in this class reads it.
        /// </summary>
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        #endregion
        #region "Database connection"
        /// <summary>
        /// Each read of a DataStore property asks DependencyService again. When no implementation
        /// is registered, a new concrete store is created on every read, so a command that reads
        /// the same property twice talks to two separate objects.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFix> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFix>>() ?? new JalmeBex_ErrorFixDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ErrorCollect> DataStoreErrorCollect => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorCollect>>() ?? new JalmeBex_ErrorCollectDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFixDetail> DataStoreErrorFixDetail => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFixDetail>>() ?? new JalmeBex_ErrorFixDetailDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_FixStatus> DataStoreFixStatus => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_FixStatus>>() ?? new JalmeBex_FixStatusDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStoreTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ?? new JalmeBex_TagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_Message> DataStoreMessage => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Message>>() ?? new JalmeBex_MessageDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductKind> DataStoreProductKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductKind>>() ?? new JalmeBex_ProductKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind> DataStoreProductPartOnKind => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind>>() ?? new JalmeBex_ProductPartOnKindDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag> DataStoreProductPartOnTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag>>() ?? new JalmeBex_ProductPartOnTagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag> DataStoreProductMaterialOnTag => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag>>() ?? new JalmeBex_ProductMaterialOnTagDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList> DataStoreReceiveOrderList => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList>>() ?? new JalmeBex_ReceiveOrderListDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_MaintainWork> DataStoreMaintainWork => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_MaintainWork>>() ?? new JalmeBex_MaintainWorkDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_MaintainPhase> DataStoreMaintainPhase => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_MaintainPhase>>() ?? new JalmeBex_MaintainPhaseDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_MaintainStep> DataStoreMaintainStep => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_MaintainStep>>() ?? new JalmeBex_MaintainStepDataStore();
        public JalmeBex_IDataStore<JalmeBex_T_MaintainWork_MaintainStep> DataStoreMaintainWorkStep => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_MaintainWork_MaintainStep>>() ?? new JalmeBex_MaintainWork_MaintainStepDataStore();
        #endregion

        #region"Business"
        /// <summary>
        /// UpdateList compares this text against fixed titles to decide which list a freshly read
        /// RFID tag goes into. Changing the title therefore changes where reads land.
        /// </summary>
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                // The property is notified only when SetProperty reports a new value, so assigning
                // the same text again raises no change.
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }
        public string CallFrom
        {
            get => _callfrom;
            set
            {
                if (SetProperty(ref _callfrom, value))
                {
                    RaisePropertyChanged(nameof(CallFrom));
                }
            }

        }
        /// <summary>
        /// Unlike the other properties, this setter notifies on every assignment, even when the
        /// same collection is assigned again.
        /// </summary>
        public ObservableCollection<object> SelectedTime
        {
            get => _selectedtime;
            set
            {
                _selectedtime = value;
                RaisePropertyChanged(nameof(SelectedTime));


            }
        }
        /// <summary>
        /// Set by the load commands to three quarters of the screen width in device-independent
        /// units. For example, 1080 px at density 3 gives 360 × 0.75 = 270.
        /// </summary>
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
        /// Seeded with 139 by the field initialiser and not changed anywhere in this class.
        /// </summary>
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
        public double? ErrorFixDetailRowHeight
        {
            get => _errorfixdetailrowheight;
            set
            {
                if (SetProperty(ref _errorfixdetailrowheight, value))
                {
                    RaisePropertyChanged(nameof(ErrorFixDetailRowHeight));
                }
            }
        }
        /// <summary>
        /// Derived as count × 139 + 9 from either MaintainSteps or MaintainWorkDetailItems,
        /// whichever was loaded last. For example, 3 steps give 426, and an empty list gives 9.
        /// </summary>
        public double? MaintainWorkDetailRowHeight
        {
            get => _maintainworkdetailrowheight;
            set
            {
                if (SetProperty(ref _maintainworkdetailrowheight, value))
                {
                    RaisePropertyChanged(nameof(MaintainWorkDetailRowHeight));
                }
            }
        }
       


        public JalmeBex_T_MaintainWork SelectedHistoryItem
        {
            get => _selectedhistoryitem;
            set
            {
                if (SetProperty(ref _selectedhistoryitem, value))
                {
                    RaisePropertyChanged(nameof(SelectedHistoryItem));
                }
            }
        }
        /// <summary>
        /// Also the source of SelectedItem.Id for the detail filter. Replacing this object without
        /// going through ExpandMaintainWorkHistoryCommand changes which step rows
        /// LoadMaintainWorkDetailDataCommand shows.
        /// </summary>
        public JalmeBex_T_MaintainWork SelectedItem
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

        public JalmeBex_T_ErrorFix SelectedErrorFixItem
        {
            get => _selectederrorfixitem;
            set
            {
                if (SetProperty(ref _selectederrorfixitem, value))
                {
                    RaisePropertyChanged(nameof(SelectedErrorFixItem));
                }
            }
        }

        public JalmeBex_T_ErrorFixDetail SelectedErrorFixDetail
        {
            get => _selectederrorfixdetail;
            set
            {
                if (SetProperty(ref _selectederrorfixdetail, value))
                {
                    RaisePropertyChanged(nameof(SelectedErrorFixDetail));
                }
            }
        }
        /// <summary>
        /// Replaced wholesale after a scan, search or record, so bindings see a new object rather
        /// than changed fields on the old one.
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
        public JalmeBex_T_ErrorCollect SelectedErrorCollect
        {
            get => _selectederrorcollect;
            set
            {
                if (SetProperty(ref _selectederrorcollect, value))
                {
                    RaisePropertyChanged(nameof(SelectedErrorCollect));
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
            get => _tagasignitems;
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
            get => _taglenditems;
            set
            {
                if (SetProperty(ref _taglenditems, value))
                {
                    RaisePropertyChanged(nameof(TagLendItems));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_ErrorFix> Items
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
        public ObservableCollection<JalmeBex_T_ErrorFixDetail> ErrorFixDetailItems
        {
            get => _errorfixdetailitems;
            set
            {
                if (SetProperty(ref _errorfixdetailitems, value))
                {
                    RaisePropertyChanged(nameof(ErrorFixDetailItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_FixStatus> FixStatusItems
        {
            get => _fixstatusitems;
            set
            {
                if (SetProperty(ref _fixstatusitems, value))
                {
                    RaisePropertyChanged(nameof(FixStatusItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorWait2AsignItems
        {
            get => _errowait2asigntems;
            set
            {
                if (SetProperty(ref _errowait2asigntems, value))
                {
                    RaisePropertyChanged(nameof(ErrorWait2AsignItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorWait2ConfirmItems
        {
            get => _errowait2confirmitems;
            set
            {
                if (SetProperty(ref _errowait2confirmitems, value))
                {
                    RaisePropertyChanged(nameof(ErrorWait2ConfirmItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorWait2FixItems
        {
            get => _errowait2fixitems;
            set
            {
                if (SetProperty(ref _errowait2fixitems, value))
                {
                    RaisePropertyChanged(nameof(ErrorWait2FixItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorFixingItems
        {
            get => _errorfixingitems;
            set
            {
                if (SetProperty(ref _errorfixingitems, value))
                {
                    RaisePropertyChanged(nameof(ErrorFixingItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorFixedItems
        {
            get => _errorfixeditems;
            set
            {
                if (SetProperty(ref _errorfixeditems, value))
                {
                    RaisePropertyChanged(nameof(ErrorFixedItems));
                }
            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorHistoryItems
        {
            get => _errorhistoryitems;
            set
            {
                if (SetProperty(ref _errorhistoryitems, value))
                {
                    RaisePropertyChanged(nameof(ErrorHistoryItems));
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
        public ObservableCollection<JalmeBex_T_MaintainStep> MaintainSteps
        {
            get => _maintainsteps;
            set
            {
                if (SetProperty(ref _maintainsteps, value))
                {
                    RaisePropertyChanged(nameof(MaintainSteps));
                }
            }
        }
        public String TimeCounterValue
        {
            get => _timecountervalue;
            set
            {
                if (SetProperty(ref _timecountervalue, value))
                {
                    RaisePropertyChanged(nameof(TimeCounterValue));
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
        public bool IsLoadForErrorFix
        {
            get => _isloadforerrorfix;
            set
            {
                if (SetProperty(ref _isloadforerrorfix, value))
                {
                    RaisePropertyChanged(nameof(IsLoadForErrorFix));
                }
            }
        }
        /// <summary>
        /// Guard checked by LoadDataForMaintainCommand and LoadMaintainWorkHistory. With it set,
        /// both return at once.
        /// </summary>
        public bool IsLoadForMaintainWorkHistory
        {
            get => _isloadformaintainworkhistory;
            set
            {
                if (SetProperty(ref _isloadformaintainworkhistory, value))
                {
                    RaisePropertyChanged(nameof(IsLoadForMaintainWorkHistory));
                }
            }
        }
        public string MessageCount
        {
            get => _messagecount;
            set
            {
                if (SetProperty(ref _messagecount, value))
                {
                    RaisePropertyChanged(nameof(MessageCount));
                }
            }
        }
        public string Staff
        {
            get => _staff;
            set
            {
                if (SetProperty(ref _staff, value))
                {
                    RaisePropertyChanged(nameof(Staff));
                }
            }
        }
        /// <summary>
        /// MessageCount is recomputed only when a new collection is assigned here. Adding to or
        /// removing from the current collection later leaves MessageCount at its old value.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Message> MessageItems
        {
            get => _messageitems;
            set
            {
                if (SetProperty(ref _messageitems, value))
                {
                    RaisePropertyChanged(nameof(MessageItems));
                    // The count is turned into text because MessageCount is a string property. For
                    // example, a collection of 4 messages yields "4".
                    MessageCount = _messageitems.Count.ToString();
                }
            }
        }
        /// <summary>
        /// Holds only the current store's records, newest FinishDate first, each with ChosenColor
        /// "White" and IsDisplayExtra false until a row is expanded.
        /// </summary>
        public ObservableCollection<JalmeBex_T_MaintainWork> MaintainWorkHistoryItems
        {
            get => _maintainworkhistoryitems;
            set
            {
                if (SetProperty(ref _maintainworkhistoryitems, value))
                {
                    RaisePropertyChanged(nameof(MaintainWorkHistoryItems));
                }
            }
        }
        /// <summary>
        /// Step rows belonging to SelectedItem, filled by LoadMaintainWorkDetailDataCommand.
        /// </summary>
        public ObservableCollection<JalmeBex_T_MaintainWork_MaintainStep> MaintainWorkDetailItems
        {
            get => _maintainworkdetailitems;
            set
            {
                if (SetProperty(ref _maintainworkdetailitems, value))
                {
                    RaisePropertyChanged(nameof(MaintainWorkDetailItems));
                }
            }
        }
        #endregion
        #region Commands



        /// <summary>
        /// Each read of an expression-bodied command property builds a new Command object, so a
        /// binding holds whichever instance it read. The command sizes the popup and the step list
        /// from the steps already loaded; it fetches nothing itself.
        /// </summary>
        public ICommand LoadDataForMaintainCommand =>
            new Command<object>(async (e) =>
            {
                if(IsBusy)
                {
                    return;
                }
                // Shares the once-only flag with LoadMaintainWorkHistory. Whichever of the two
                // runs first blocks every later call of both.
                if(IsLoadForMaintainWorkHistory)
                {
                    return;
                }
                IsLoadForMaintainWorkHistory = true;
                IsBusy = true;
                try
                {
                    // Pixel size divided by density gives device-independent units, scaled by
                    // 0.75. For example, a 2400 px tall screen at density 3 gives 800 × 0.75 = 600
                    // for PopupHeight.
                    var maindisplayinfo = DeviceDisplay.MainDisplayInfo;
                    var density = maindisplayinfo.Density;
                    double size = 0.75;
                    PopupHeight = maindisplayinfo.Height / density * size;
                    PopupWidth = maindisplayinfo.Width / density * size;
                    // Uses the current MaintainSteps count. Running this before a scan gives 0 ×
                    // 139 + 9 = 9.
                    MaintainWorkDetailRowHeight = MaintainSteps.Count * 139 + 9;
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

        /// <summary>
        /// Loads every work record from the store, keeps the current store's ones newest first, and
        /// resets their row state. The A section opens and sections B to E close first, so the list
        /// is shown collapsed.
        /// </summary>
        public ICommand LoadMaintainWorkHistoryDataCommand =>
            new Command<object>(async (e) =>
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                try
                {
                    // These expander flags and icons come from the base class; only section A is
                    // opened here.
                    IsAExpanded = true;
                    IsAExpandedIcon = IconFont.ChevronDoubleUp;

                    IsBExpanded = false;

                    IsCExpanded = false;
                    IsDExpanded = false;
                    IsEExpanded = false;
                    var maindisplayinfo = DeviceDisplay.MainDisplayInfo;
                    var density = maindisplayinfo.Density;
                    double size = 0.75;
                    PopupHeight = maindisplayinfo.Height / density * size;
                    PopupWidth = maindisplayinfo.Width / density * size;

                    // The cast lets the later OrderByDescending and Where run on the store's
                    // result as an IEnumerable of work records.
                    var itemsa = (IEnumerable<JalmeBex_T_MaintainWork>)(await DataStoreMaintainWork.GetItemsAsync());
                    // Sorting by FinishDate descending puts the most recently finished work first.
                    // Records are grouped by day through GroupDateEx below.
                    var items = new ObservableCollection<JalmeBex_T_MaintainWork>(itemsa.OrderByDescending(s=>s.FinishDate));
                    if (items != null)
                    {
                        // All is used as a loop here. The lambda always returns true, so it visits
                        // every element and sets each record's row state.
                        items.All(s => {
                            // GroupDateEx is derived from FinishDateEx through Left(10).
                            // ChooseMaintainActionCommand writes FinishDateEx as "dd-MM-yyyy
                            // HH:mm:ss", whose date part is ten characters long.
                            s.GroupDateEx = s.FinishDateEx.Left(10);
                            s.ChosenColor = "White";
                            s.IsDisplayExtra = false;
                            return true;
                        });
                        // Records of other stores are dropped by comparing IdShop with the current
                        // store's Id. A fresh collection is assigned, so the setter notifies the
                        // view.
                        MaintainWorkHistoryItems = new ObservableCollection<JalmeBex_T_MaintainWork>(items.Where(s=> (s.IdShop == JalmeBexAppUserInfo.CurStore.Id)));
                    }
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
        /// <summary>
        /// Same steps as LoadMaintainWorkHistoryDataCommand. Like that command and unlike
        /// LoadMaintainWorkHistory, it has no once-only flag, so it reloads each time it runs.
        /// </summary>
        public ICommand RefreshMaintainWorkHistoryDataCommand =>
            new Command<object>(async (e) =>
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                try
                {
                    IsAExpanded = true;
                    IsAExpandedIcon = IconFont.ChevronDoubleUp;

                    IsBExpanded = false;

                    IsCExpanded = false;
                    IsDExpanded = false;
                    IsEExpanded = false;
                    var maindisplayinfo = DeviceDisplay.MainDisplayInfo;
                    var density = maindisplayinfo.Density;
                    double size = 0.75;
                    PopupHeight = maindisplayinfo.Height / density * size;
                    PopupWidth = maindisplayinfo.Width / density * size;

                    var itemsa = (IEnumerable<JalmeBex_T_MaintainWork>)(await DataStoreMaintainWork.GetItemsAsync());
                    var items = new ObservableCollection<JalmeBex_T_MaintainWork>(itemsa.OrderByDescending(s => s.FinishDate));
                    if (items != null)
                    {
                        items.All(s => {
                            s.GroupDateEx = s.FinishDateEx.Left(10);
                            s.ChosenColor = "White";
                            s.IsDisplayExtra = false;
                            return true;
                        });
                        MaintainWorkHistoryItems = new ObservableCollection<JalmeBex_T_MaintainWork>(items.Where(s => (s.IdShop == JalmeBexAppUserInfo.CurStore.Id) ));
                    }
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
        public ICommand ExpandMaintainWorkHistoryCommand =>
            new Command<object>(async (e) =>
            {
                if (IsBusy)
                {
                    return;
                }
                // The tapped row becomes SelectedItem, which LoadMaintainWorkDetailDataCommand
                // later filters on. Any argument that is not an JalmeBex_T_MaintainWork leaves
                // SelectedItem null. The Id read below then throws inside the try, and no row
                // toggles.
                SelectedItem = e as JalmeBex_T_MaintainWork;
                IsBusy = true;
                try
                {
                    // Accordion behaviour: the tapped row toggles, and every other row collapses
                    // and turns "White". For example, tapping an open row closes it and leaves all
                    // rows closed, while tapping a closed row opens it and closes the one that was
                    // open.
                    MaintainWorkHistoryItems.All(f =>
                    {
                        if (f.Id == SelectedItem.Id)
                        {
                            f.IsDisplayExtra = !f.IsDisplayExtra;
                            // IsDisplayExtra is nullable here, so .Value is read after the toggle
                            // has just given it a value. An open row shows "Wheat".
                            f.ChosenColor = f.IsDisplayExtra.Value ? "Wheat" : "White";
                        }
                        else
                        {
                            f.ChosenColor = "White";
                            f.IsDisplayExtra = false;
                        }
                        return true;
                    });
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
        /// <summary>
        /// Pushes the detail page on the main navigation stack. Any exception from the push is
        /// swallowed, so a failed push is silent.
        /// </summary>
        public ICommand ViewMaintainWorkDetailCommand =>
           new Command<object>(async (e) =>
           {
               try
               {
                   await Application.Current.MainPage.Navigation.PushAsync(
                       new Views.JalmeBex_MaintainWorkDetailView());

               }
               catch (Exception)
               {

               }
           });
        /// <summary>
        /// Shows the step rows of the record chosen in ExpandMaintainWorkHistoryCommand. It opens
        /// sections A and B and sizes the list from the number of rows found.
        /// </summary>
        public ICommand LoadMaintainWorkDetailDataCommand =>
           new Command<object>(async (e) =>
           {
               if (IsBusy)
               {
                   return;
               }
               IsBusy = true;
               try
               {
                   IsAExpanded = true;
                   IsAExpandedIcon = IconFont.ChevronDoubleUp;

                   IsBExpanded = true;
                   IsBExpandedIcon = IconFont.ChevronDoubleUp;

                   IsCExpanded = false;
                   IsDExpanded = false;
                   IsEExpanded = false;
                   var maindisplayinfo = DeviceDisplay.MainDisplayInfo;
                   var density = maindisplayinfo.Density;
                   double size = 0.75;
                   PopupHeight = maindisplayinfo.Height / density * size;
                   PopupWidth = maindisplayinfo.Width / density * size;

                   // All step rows are fetched and then filtered in memory by IdMaintainWork.
                   var itemsa = await DataStoreMaintainWorkStep.GetItemsAsync() ;
                   var items = new ObservableCollection<JalmeBex_T_MaintainWork_MaintainStep>(itemsa);
                   // With the constructor's empty SelectedItem, its Id has the default value, so
                   // the list normally comes back empty until a history row has been tapped.
                   MaintainWorkDetailItems = new ObservableCollection<JalmeBex_T_MaintainWork_MaintainStep>(items.Where(s => s.IdMaintainWork == SelectedItem.Id));
                   // For example, 2 step rows give 2 × 139 + 9 = 287.
                   MaintainWorkDetailRowHeight = MaintainWorkDetailItems.Count * 139 + 9;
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


        #region Hanlde QR

        /// <summary>
        /// Opens a camera scanner page and, on the first result, looks up the tag and advances its
        /// maintenance phase in memory. It then fills MaintainSteps with that phase's steps.
        /// Nothing is saved until ChooseMaintainActionCommand runs.
        /// </summary>
        [Obsolete]
        public ICommand ScanQR4MaintainCommand =>
            new Command<object>(async (e) =>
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
                    // The scanner page is pushed first, and the result handler is attached after
                    // the push returns.
                    var scanner = new ZXing.Net.Mobile.Forms.ZXingScannerPage();
                    scanner.Title = "Quét xử lý bảo trì";
                    await Application.Current.MainPage.Navigation.PushAsync(scanner);
                    // The scanner can report a result several times. Each report is queued on the
                    // main thread, where the UI properties below may be changed.
                    scanner.OnScanResult += (result) =>
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            sQR = result.Text;
                            // Only the first queued result is handled. Later ones see scanHandled
                            // true and return before popping or looking anything up.
                            if (scanHandled)
                                return;
                            scanHandled = true;
                            // The scanner page is popped before the lookups, so the user returns
                            // to the maintenance screen while the tag loads.
                            await Application.Current.MainPage.Navigation.PopAsync();
                            //Handle QR
                            var tag = await DataStoreTag.GetItemAsync(sQR);
                            // All phases are loaded once and searched in memory for the tag's
                            // current phase, its successor and the first phase.
                            var maintainphases = (IEnumerable<JalmeBex_T_MaintainPhase>)(await DataStoreMaintainPhase.GetItemsAsync());
                            if(tag!=null)
                            {
                                // The phase cycle: a tag already in a phase moves to the phase
                                // with PhaseOrder + 1. If its current phase is flagged
                                // IsLastMaintainTimeInCircle, it wraps back to PhaseOrder 1. If
                                // the stored phase Id is not in the list, or its phase is not
                                // flagged last and has no phase with the next PhaseOrder, the tag
                                // is left unchanged.
                                if(tag.IdLastMaintainPhase!=null && tag.IdLastMaintainPhase!=default(Guid))
                                {
                                    // For example, a tag in a phase with PhaseOrder 2 that is not
                                    // flagged last, where some phase has PhaseOrder 3, moves to
                                    // that phase. Its LastMaintainDate then moves forward by that
                                    // phase's NextMaintainDays.
                                    if(maintainphases.Where(s=>s.Id==tag.IdLastMaintainPhase).Any())
                                    {
                                        var lastmaintainphase = maintainphases.Where(s => s.Id == tag.IdLastMaintainPhase).FirstOrDefault();
                                        if (!lastmaintainphase.IsLastMaintainTimeInCircle.Value && maintainphases.Where(s => s.PhaseOrder == lastmaintainphase.PhaseOrder + 1).Any())
                                        {
                                            // The successor is searched among all phases, not just
                                            // the tag's product. A phase not flagged as last with
                                            // no phase of the next PhaseOrder leaves the tag as it is.
                                            var nextmaintainphase = maintainphases.Where(s => s.PhaseOrder == lastmaintainphase.PhaseOrder + 1).FirstOrDefault();
                                            tag.IdLastMaintainPhase = nextmaintainphase.Id;
                                            tag.LastMaintainPhaseName = nextmaintainphase.Name;
                                            // With a null LastMaintainDate, the ?. operator leaves
                                            // both the date and its text null while the phase
                                            // still advances.
                                            tag.LastMaintainDate = tag.LastMaintainDate?.AddDays((int)nextmaintainphase.NextMaintainDays);
                                            tag.LastMaintainDateEx = tag.LastMaintainDate?.ToString("dd-MM-yyyy HH:mm:ss");
                                        }
                                        else if (lastmaintainphase.IsLastMaintainTimeInCircle.Value)
                                        {
                                            var firstmaintainphase = maintainphases.Where(s => s.PhaseOrder == 1).FirstOrDefault();
                                            tag.IdLastMaintainPhase = firstmaintainphase.Id;
                                            tag.LastMaintainPhaseName = firstmaintainphase.Name;
                                            tag.LastMaintainDate = tag.LastMaintainDate?.AddDays((int)firstmaintainphase.NextMaintainDays);
                                            tag.LastMaintainDateEx = tag.LastMaintainDate?.ToString("dd-MM-yyyy HH:mm:ss");
                                        }
                                    }
                                    
                                }
                                else
                                {
                                    // A tag with no phase yet starts at the first phase with
                                    // PhaseOrder 1 that carries a non-empty IdProduct or
                                    // IdProductPart. The match does not compare these against the
                                    // tag's own product. With no such phase, the tag keeps an
                                    // empty phase.
                                    var maintainphase = maintainphases.Where(s => s.PhaseOrder == 1 && ((s.IdProduct != default(Guid) && s.IdProduct != null) || (s.IdProductPart != default(Guid) && s.IdProductPart != null))).FirstOrDefault();
                                    if (maintainphase != null)
                                    {
                                        tag.IdLastMaintainPhase = maintainphase.Id;
                                        tag.LastMaintainPhaseName = maintainphase.Name;
                                        // The first due date counts from TagAsignDate rather than
                                        // LastMaintainDate. For example, an assign date of 10-01
                                        // plus 30 NextMaintainDays gives 09-02 of the same year.
                                        tag.LastMaintainDate = tag.TagAsignDate?.AddDays((int)maintainphase.NextMaintainDays);
                                        tag.LastMaintainDateEx = tag.LastMaintainDate?.ToString("dd-MM-yyyy HH:mm:ss");
                                    }
                                        
                                }
                                // The advanced tag becomes the selection, so
                                // ChooseMaintainActionCommand later records this phase and writes
                                // these dates back to the tag store.
                                SelectedTagItem = tag;
                                var maintainsteps = await DataStoreMaintainStep.GetItemsAsync();
                                // A fresh collection is assigned before filling it, so steps of a
                                // previously scanned tag never carry over.
                                MaintainSteps = new ObservableCollection<JalmeBex_T_MaintainStep>();
                                foreach (var maintainstep in maintainsteps)
                                {
                                    if (maintainstep.IdMaintainPhase == tag.IdLastMaintainPhase)
                                    {
                                        MaintainSteps.Add(maintainstep);
                                    }
                                }
                            }
                            // Runs even when no tag was found, in which case MaintainSteps and its
                            // height stay as they were before the scan.
                            MaintainWorkDetailRowHeight = MaintainSteps.Count * 139 + 9;
                        });
                    // IsBusy is cleared right after the scanner is pushed. The result handler runs
                    // later on the main thread, outside this try block.
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    _toastService.ShortAlert(ex.Message);
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        /// <summary>
        /// Same phase advance and step listing as ScanQR4MaintainCommand, but keyed by the code
        /// already in SelectedTagItem.Tag. It is not guarded by IsBusy, and every exception is
        /// swallowed.
        /// </summary>
        [Obsolete]

        public ICommand SearchQR4MaintainCommand =>
            new Command<object>(async (e) =>
            {
                try
                {
                    
                    // The lookup uses whatever Tag text the current selection holds. With the
                    // constructor's empty tag, this is its default Tag value.
                    var tag = await DataStoreTag.GetItemAsync(SelectedTagItem.Tag);
                    var maintainphases = (IEnumerable<JalmeBex_T_MaintainPhase>)(await DataStoreMaintainPhase.GetItemsAsync());
                    if (tag != null)
                    {
                        if (tag.IdLastMaintainPhase != null && tag.IdLastMaintainPhase != default(Guid))
                        {
                            if (maintainphases.Where(s => s.Id == tag.IdLastMaintainPhase).Any())
                            {
                                var lastmaintainphase = maintainphases.Where(s => s.Id == tag.IdLastMaintainPhase).FirstOrDefault();
                                if (!lastmaintainphase.IsLastMaintainTimeInCircle.Value && maintainphases.Where(s => s.PhaseOrder == lastmaintainphase.PhaseOrder + 1).Any())
                                {
                                    var nextmaintainphase = maintainphases.Where(s => s.PhaseOrder == lastmaintainphase.PhaseOrder + 1).FirstOrDefault();
                                    tag.IdLastMaintainPhase = nextmaintainphase.Id;
                                    tag.LastMaintainPhaseName = nextmaintainphase.Name;
                                    tag.LastMaintainDate = tag.LastMaintainDate?.AddDays((int)nextmaintainphase.NextMaintainDays);
                                    tag.LastMaintainDateEx = tag.LastMaintainDate?.ToString("dd-MM-yyyy HH:mm:ss");
                                }
                                else if (lastmaintainphase.IsLastMaintainTimeInCircle.Value)
                                {
                                    var firstmaintainphase = maintainphases.Where(s => s.PhaseOrder == 1).FirstOrDefault();
                                    tag.IdLastMaintainPhase = firstmaintainphase.Id;
                                    tag.LastMaintainPhaseName = firstmaintainphase.Name;
                                    tag.LastMaintainDate = tag.LastMaintainDate?.AddDays((int)firstmaintainphase.NextMaintainDays);
                                    tag.LastMaintainDateEx = tag.LastMaintainDate?.ToString("dd-MM-yyyy HH:mm:ss");
                                }
                            }

                        }
                        else
                        {
                            var maintainphase = maintainphases.Where(s => s.PhaseOrder == 1 && ((s.IdProduct != default(Guid) && s.IdProduct != null) || (s.IdProductPart != default(Guid) && s.IdProductPart != null))).FirstOrDefault();
                            if(maintainphase!=null)
                            {
                                tag.IdLastMaintainPhase = maintainphase.Id;
                                tag.LastMaintainPhaseName = maintainphase.Name;
                                tag.LastMaintainDate = tag.TagAsignDate?.AddDays((int)maintainphase.NextMaintainDays);
                                tag.LastMaintainDateEx = tag.LastMaintainDate?.ToString("dd-MM-yyyy HH:mm:ss");
                            }
                        }
                        SelectedTagItem = tag;
                        var maintainsteps =(IEnumerable<JalmeBex_T_MaintainStep>) await DataStoreMaintainStep.GetItemsAsync();
                        MaintainSteps = new ObservableCollection<JalmeBex_T_MaintainStep>();
                        foreach(var maintainstep in maintainsteps)
                        {
                            if(maintainstep.IdMaintainPhase==tag.IdLastMaintainPhase)
                            {
                                MaintainSteps.Add(maintainstep);
                            }
                        }
                    }
                    // Computed from MaintainSteps whether or not the tag was found. For example, 4
                    // steps give 4 × 139 + 9 = 565.
                    MaintainWorkDetailRowHeight = MaintainSteps.Count * 139+9;
                }
                catch (Exception)
                {

                }
            });


        #endregion

        /// <summary>
        /// Closes every open popup through the popup plugin's navigation, with animation turned on
        /// by the true argument. Errors are swallowed.
        /// </summary>
        [Obsolete]
        public ICommand ClosePopupCommand =>
            new Command<object>(async (e) =>
            {
                try
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
                }
                catch (Exception)
                {

                }
            });
        /// <summary>
        /// Pops the top page of the main navigation stack without awaiting the pop, and swallows
        /// any exception raised.
        /// </summary>
        public ICommand CloseCommand =>
    new Command<object>((e) =>
    {
        try
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }
        catch (Exception)
        {

        }
    });
        /// <summary>
        /// Offers two choices for the tag in SelectedTagItem. "Ghi nhận" stores a finished work
        /// record, one step row per listed step and the advanced tag, then clears the screen. "Làm
        /// mới" only clears the selection and the steps.
        /// </summary>
        public ICommand ChooseMaintainActionCommand =>
new Command<object>(async (e) =>
{
    try
    {
        // Tapping the cancel button returns its text, which matches neither option, so neither
        // branch runs. A null result returns early.
        var result = await Application.Current.MainPage.DisplayActionSheet("Xử lý bảo trì", "Đóng", null, new string[] { "Ghi nhận",  "Làm mới"});
        if (result == null)
        {
            return;
        }
        if (result.Equals("Ghi nhận"))
        {
            // The work record takes its store, branch and organisation from the current store, its
            // person from the current user, and its phase and dates from the advanced tag.
            var item = new JalmeBex_T_MaintainWork();
            item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
            item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
            item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
            item.IdProduct = SelectedTagItem.IdProduct;
            item.Tag = SelectedTagItem.Tag;
            item.IdMaintainPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
            item.IdMaintainPhase = SelectedTagItem.IdLastMaintainPhase;
            item.CreationDate = DateTime.Now;
            // CreationDateEx takes the tag's LastMaintainDateEx text, not a formatting of
            // CreationDate. MaintainDate and MaintainDateEx take the same tag values.
            item.CreationDateEx = SelectedTagItem.LastMaintainDateEx;
            item.MaintainDate = SelectedTagItem.LastMaintainDate;
            item.MaintainDateEx = SelectedTagItem.LastMaintainDateEx;
            item.FinishDate = item.CreationDate;
            item.FinishDateEx = item.FinishDate?.ToString("dd-MM-yyyy HH:mm:ss");
            // The record is stored already finished: FinishDate equals CreationDate, and IsDone is
            // true.
            item.IsDone = true;
            var maintainworkresult = await DataStoreMaintainWork.AddItemAsync(item);
            // The && operator short-circuits. The tag is written back only when the new record
            // came back with a non-empty Id, and the steps are written only when both calls
            // succeed. If the tag update returns false, no step rows are added and the selection
            // is kept.
            if ((maintainworkresult.Id != default(Guid)) && await DataStoreTag.UpdateItemAsync(SelectedTagItem))
            {
                // One step row per listed step, each linked to the new record's Id and carrying
                // that step's IsDone. The rows are added one at a time in the list's order.
                foreach(var maintainstep in MaintainSteps)
                {
                    var newworkstep = new JalmeBex_T_MaintainWork_MaintainStep();
                    newworkstep.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    newworkstep.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    newworkstep.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    newworkstep.IdMaintainWork = maintainworkresult.Id;
                    newworkstep.IdMaintainStep = maintainstep.Id;
                    newworkstep.IsDone = maintainstep.IsDone;
                    await DataStoreMaintainWorkStep.AddItemAsync(newworkstep);
                }
               
                    // After a successful record, the screen resets to an empty tag and no steps,
                    // so the height drops to 9 and the next scan starts clean.
                    SelectedTagItem = new JalmeBex_T_Tag();
                    MaintainSteps = new ObservableCollection<JalmeBex_T_MaintainStep>();
                    MaintainWorkDetailRowHeight = MaintainSteps.Count * 139 + 9;
                    _toastService.LongAlert("Đã ghi nhận");
                
            }

        }
        else if (result.Equals("Làm mới"))
        {
            // Unlike the recording branch, this leaves MaintainWorkDetailRowHeight at its last
            // value.
            SelectedTagItem = new JalmeBex_T_Tag();
            MaintainSteps = new ObservableCollection<JalmeBex_T_MaintainStep>();
        }
    }
    catch (Exception ex)
    {
        _toastService.LongAlert(ex.Message);
    }
});
        #endregion
        #region Load Dashboard Funtions
        /// <summary>
        /// Task version of the history load for callers that await it. It returns false when busy,
        /// when a load has already run, or on any error, and true after filling
        /// MaintainWorkHistoryItems.
        /// </summary>
        public async Task<bool> LoadMaintainWorkHistory()
        {
            if (IsBusy)
            {
                return false;
            }
            // Because nothing resets this flag, a second call returns false without reloading.
            // RefreshMaintainWorkHistoryDataCommand is the path that reloads each time.
            if (IsLoadForMaintainWorkHistory)
            {
                return false;
            }
            IsLoadForMaintainWorkHistory = true;
            IsBusy = true;
            try
            {
                IsAExpanded = true;
                IsAExpandedIcon = IconFont.ChevronDoubleUp;

                IsBExpanded = false;

                IsCExpanded = false;
                IsDExpanded = false;
                IsEExpanded = false;
                var maindisplayinfo = DeviceDisplay.MainDisplayInfo;
                var density = maindisplayinfo.Density;
                double size = 0.75;
                PopupHeight = maindisplayinfo.Height / density * size;
                PopupWidth = maindisplayinfo.Width / density * size;

                var items = (IEnumerable<JalmeBex_T_MaintainWork>)(await DataStoreMaintainWork.GetItemsAsync());
                // The sorted result is stored back into the same IEnumerable variable. The filter
                // below therefore works on the newest-first order.
                items = new ObservableCollection<JalmeBex_T_MaintainWork>(items.OrderByDescending(s => s.FinishDate));
                if (items != null)
                {
                    items.All(s => {
                        s.GroupDateEx = s.FinishDateEx.Left(10);
                        s.ChosenColor = "White";
                        s.IsDisplayExtra = false;
                        return true;
                    });
                    MaintainWorkHistoryItems = new ObservableCollection<JalmeBex_T_MaintainWork>(items.Where(s => ( s.IdShop == JalmeBexAppUserInfo.CurStore.Id )));
                }
                // True is returned even when the filter leaves no records for the current store.
                return true;
            }
            catch
            {
                IsBusy = false;
                // Any exception yields false. The once-only flag stays set, so a failed load is
                // not retried through this method.
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion
        /// <summary>
        /// Static, so the seen keys are shared by every instance for the life of the process.
        /// Nothing in this class clears or removes from it, so a key once added is skipped by every
        /// later read.
        /// </summary>
        private static Dictionary<string, int> tagListDict = new Dictionary<string, int>();
        /// <summary>
        /// Serialises calls of TagReadEvent on this instance. It covers the ContainsKey check and
        /// the queuing of UpdateList, while the dictionary write happens later on the main thread.
        /// </summary>
        private object tagreadlock = new object();




        /// <summary>
        /// Reader status events are ignored on this screen.
        /// </summary>
        public override void StatusEvent(Com.Zebra.Rfid.Api3.Events.StatusEventData statusEvent)
        {
        }

        /// <summary>
        /// Adds nothing to the base class handling of reader connection changes.
        /// </summary>
        public override void ReaderConnectionEvent(bool connection)
        {
            base.ReaderConnectionEvent(connection);
        }
        /// <summary>
        /// Receives a batch of RFID reads. It passes each tag whose key has not been recorded yet
        /// to UpdateList, which looks the tag up and records it on the main thread.
        /// </summary>
        public override void TagReadEvent(Com.Zebra.Rfid.Api3.TagData[] aryTags)
        {
            lock (tagreadlock)
            {
                try
                {
                    if (aryTags == null)
                        return;
                   
                    for (int i = 0; i < aryTags.Length; i++)
                    {
                        // Reads with a null or empty TagID are skipped; the IsNullOrEmpty check
                        // alone covers both cases.
                        if (aryTags[i].TagID != null && !string.IsNullOrEmpty(aryTags[i].TagID))
                        {
                            // Only the key produced by Right(9) of the TagID is used. Two IDs that
                            // produce the same key are treated as one tag.
                            string strsTag = aryTags[i].TagID.Right(9);
                            // Between this check and the Add in UpdateList, further reads of the
                            // same key can queue more UpdateList calls.
                            if (!tagListDict.ContainsKey(strsTag))
                            {
                                UpdateList(strsTag, aryTags[i].TagSeenCount);
                            }
                        }
                    }
                    return;
                }
                catch
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Runs on the main thread and routes a new read by PageTitle. Under the four stock titles
        /// it looks the tag up, records the key, appends the tag to that title's list and grows
        /// ProductRowHeight. Under "Gán nhãn mới" it only sets SelectedItem.Tag.
        /// </summary>
        private void UpdateList(string tag, int tagSeenCount)
        {
            // Queued to the main thread because it changes bound collections and properties. The
            // lookup is awaited there as well.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // select item do read RFiD Tag
                    if (PageTitle == "Gán nhãn mới")
                    {
                        // This branch does not record the key in tagListDict, so each later read
                        // of the same tag sets it again.
                        SelectedItem.Tag = tag;
                        
                    }
                    else if (PageTitle == "Nhập kho sản phẩm")
                    {
                        // If the lookup returns null, setting Tag throws. The empty catch absorbs
                        // it before the key is recorded, so a later read of the same tag tries
                        // again.
                        var item = await DataStoreTag.GetItemAsync(tag);
                        item.Tag = tag;
                        // The key is recorded before the tag is appended. A second queued call for
                        // the same key throws at Add, and the catch skips its append, so each list
                        // gets the tag once.
                        tagListDict.Add(tag, tagSeenCount);
                        InputItems.Add(item);
                        // For example, 5 read tags give a ProductRowHeight of 5 × 68 = 340.
                        ProductRowHeight = InputItems.Count * 68;
                    }
                    else if (PageTitle == "Chuyển kho sản phẩm")
                    {
                        var item = await DataStoreTag.GetItemAsync(tag);
                        item.Tag = tag;
                        tagListDict.Add(tag, tagSeenCount);
                        StoreMoveItems.Add(item);
                        ProductRowHeight = StoreMoveItems.Count * 68;
                    }
                    else if (PageTitle == "Cho mượn sản phẩm")
                    {
                        var item = await DataStoreTag.GetItemAsync(tag);
                        item.Tag = tag;
                        tagListDict.Add(tag, tagSeenCount);
                        LendItems.Add(item);
                        ProductRowHeight = LendItems.Count * 68;
                    }
                    else if (PageTitle == "Kiểm kho sản phẩm")
                    {
                        var item = await DataStoreTag.GetItemAsync(tag);
                        item.Tag = tag;
                        tagListDict.Add(tag, tagSeenCount);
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
        /// The reader's hand trigger drives inventory: pressing it starts an inventory run, and
        /// releasing it stops the run.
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
        /// Synchronized takes a lock on this instance, so StopInventory and PerformInventory never
        /// run at the same time for the same view model.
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
    }

}
