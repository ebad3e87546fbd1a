/*
 * Intake and repair view model for error records. It builds ErrorFix records from a scanned or
 * searched product tag and saves them through the DependencyService-resolved stores. It then moves
 * them through the numeric fix statuses -1, 0, 1, 2 and 3, which the load commands split into one
 * observable list per status. Most commands guard on IsBusy, size popups from the device display
 * and write results into SelectedItem, the shared record each screen binds to and that save or
 * refresh actions replace with a blank one. Photos go to Azure Blob Storage and their URIs are
 * written onto the record being edited. RFID reader callbacks from the base class are filtered
 * through a process-wide dictionary and routed into tag lists according to the current PageTitle.
 */
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;
using System.Windows.Input;
using Plugin.Media;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using Rg.Plugins.Popup.Services;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_ErrorCollectViewModel))]

namespace elviZo.ViewModels
{
    /// <summary>
    /// Serves the error intake, task list and repair flows, and is registered with the
    /// DependencyService so pages resolving it share SelectedItem and the status lists. Collections
    /// are mostly replaced wholesale, so bindings get one property change per list. The accept,
    /// reject, finish and delete task commands and the step list instead use Add and Remove, and
    /// rely on ObservableCollection's own collection-changed events.
    /// </summary>
    public class JalmeBex_ErrorCollectViewModel : ViewModelBase
    {
        #region Instances, Global Variables and Constructor

        /// <summary>
        /// Resolved once in the constructor. Every user-facing message in this class goes through
        /// ShortAlert or LongAlert on it, except the camera alert and the action sheets shown
        /// through MainPage.
        /// </summary>
        private readonly IToastService _toastService;
        /// <summary>
        /// The initial title is the literal that ChooseErrorCollectActionCommand compares against
        /// to choose its create branch, and UpdateList compares PageTitle with other literals to
        /// route RFID reads. These strings must stay identical to the titles that pages assign.
        /// </summary>
        private string _pageTitle = "Tiếp nhận";

        private JalmeBex_T_ErrorFix _selectedItem;
        private ObservableCollection<JalmeBex_T_ErrorFix> _items;
        private ObservableCollection<JalmeBex_T_Tag> _curItems;
        private ObservableCollection<JalmeBex_T_ProductPartOnKind> _productpartonkinditems;
        private double? _popupwidth;
        private double? _popupheight;
        /// <summary>
        /// Starts at 0 and is later set to Count * 139 + 9 by the load commands, so an empty part
        /// list yields 9.
        /// </summary>
        private double? _productpartrowheight=0;
        private ObservableCollection<JalmeBex_T_ProductMaterialOnKind> _productmaterialonkinditems;
        private double? _productmateialrowheight=0;
        private JalmeBex_T_ProductPartOnKind _selectedproductpartonkind;
        private JalmeBex_T_Product _selectedproduct;
        private ObservableCollection<JalmeBex_T_ProductPartOnTag> _productpartontagitems;
        private MediaFile _mediaFile;
        private double? _edititempopupwidth;
        private double? _edititempopupheight;
        private bool _isloadforasign;
        /// <summary>
        /// Per-row height used only by ScanQR4ErrorFixCommand when sizing the part list. The other
        /// commands multiply by the literal 139, so changing this default alone does not change
        /// them.
        /// </summary>
        private double? _itemproductpartrowheight= 139;
        private ObservableCollection<JalmeBex_T_Tag> _taglenditems;
        private bool _isloadforedit;
        private JalmeBex_T_ProductMaterialOnKind _selectedproductmaterialonkind;
        private bool _isloadforerrorfix;
        private ObservableCollection<JalmeBex_T_ProductMaterialOnTag> _productmaterialontagitems;
        private JalmeBex_T_ProductKind _selectedproductkind;
        private double? _productrowheight;
        private ObservableCollection<JalmeBex_T_Tag> _inputitems;
        private ObservableCollection<JalmeBex_T_Tag> _storemoveitems;
        private ObservableCollection<JalmeBex_T_Tag> _lenditems;
        private ObservableCollection<JalmeBex_T_Tag> _tagasignitems;
        private JalmeBex_T_Tag _selectedTagItem;
        private ObservableCollection<object> _selectedtime;
        private ObservableCollection<JalmeBex_T_ErrorFixDetail> _errorfixdetailitems;
        private double? _errorfixdetailrowheight;
        private ObservableCollection<JalmeBex_T_FixStatus> _fixstatusitems;
        private JalmeBex_T_ErrorFixDetail _selectederrorfixdetail;
        private JalmeBex_T_ErrorCollect _selectederrorcollect;
        /// <summary>
        /// Holds the colon-separated hours, minutes and seconds text that the timers started by
        /// ScanQR4ErrorFixCommand rewrite every second.
        /// </summary>
        private string _timecountervalue;
        /// <summary>
        /// The six ErrorFix lists from here down are slices of one DataStore read. The task loads
        /// fill them by IdFixStatus: -1 into ErrorWait2AsignItems, 0 into ErrorWait2ConfirmItems, 1
        /// into ErrorWait2FixItems, 2 into ErrorFixingItems and 3 into ErrorFixedItems. The history
        /// list is filled by IdProductError instead.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ErrorFix> _errowait2fixitems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errorfixingitems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errorfixeditems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errowait2asigntems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errowait2confirmitems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errorhistoryitems;

        /// <summary>
        /// Every collection starts empty rather than null, so bindings and the in-place Add and
        /// Remove calls in the commands have a list before the first load. The selections start as
        /// blank records, so commands that write into SelectedItem or SelectedTagItem have a
        /// target.
        /// </summary>
        public JalmeBex_ErrorCollectViewModel()
        {
            SelectedItem = new JalmeBex_T_ErrorFix();
            SelectedTagItem = new JalmeBex_T_Tag();
            SelectedErrorFixDetail = new JalmeBex_T_ErrorFixDetail();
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
            // Assigning MessageItems runs its setter, so MessageCount becomes "0" here as well.
            MessageItems= new ObservableCollection<JalmeBex_T_Message>();

            // GotoCartCommand switches tabs through this instance, so it has to resolve to the
            // same tabbed-page view model the pages use.
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            _toastService = DependencyService.Get<IToastService>();
            var selectuser = new ObservableCollection<object>();
            IsBusy = false;
        }

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }

        /// <summary>
        /// Each access asks the DependencyService again and, when nothing is registered, builds a
        /// new JalmeBex_ErrorFixDataStore. A command that touches DataStore twice may therefore
        /// talk to two separate store objects. The other DataStore properties below follow the same
        /// pattern for their record types.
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

        /// <summary>
        /// Like the other notifying properties here, the setter calls SetProperty and raises a
        /// second notification through the expression overload only when SetProperty reports a
        /// change. Assigning an equal value raises nothing. PageTitle also selects branches in
        /// ChooseErrorCollectActionCommand and UpdateList.
        /// </summary>
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged(() => PageTitle);
                }
            }
        }

        /// <summary>
        /// Unlike the other properties, this setter stores and notifies on every assignment, even
        /// when the same collection is assigned again.
        /// </summary>
        public ObservableCollection<object> SelectedTime
        {
            get => _selectedtime;
            set
            {
                _selectedtime = value;
                RaisePropertyChanged("SelectedTime");
            }
        }
        /// <summary>
        /// Set by the load commands to a fraction of the screen in device-independent units;
        /// LoadFixStatusDataCommand shows the calculation with numbers.
        /// </summary>
        public double? PopupWidth
        {
            get => _popupwidth;
            set
            {
                if (SetProperty(ref _popupwidth, value))
                {
                    RaisePropertyChanged(() => PopupWidth);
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
                    RaisePropertyChanged(() => PopupHeight);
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
                    RaisePropertyChanged(() => EditItemPopupWidth);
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
                    RaisePropertyChanged(() => EditItemPopupHeight);
                }
            }
        }

        public double? ItemProductPartRowHeight
        {
            get => _itemproductpartrowheight;
            set
            {
                if (SetProperty(ref _itemproductpartrowheight, value))
                {
                    RaisePropertyChanged(() => ItemProductPartRowHeight);
                }
            }
        }

        /// <summary>
        /// Set by UpdateList to CurItems.Count * 68 each time an RFID read is listed.
        /// </summary>
        public double? ProductRowHeight
        {
            get => _productrowheight;
            set
            {
                if (SetProperty(ref _productrowheight, value))
                {
                    RaisePropertyChanged(() => ProductRowHeight);
                }
            }
        }
        /// <summary>
        /// Bound height for the part list. The load commands set it to Count * 139 + 9, and a
        /// repair scan sets it to Count * ItemProductPartRowHeight + 9.
        /// </summary>
        public double? ProductPartRowHeight
        {
            get => _productpartrowheight;
            set
            {
                if (SetProperty(ref _productpartrowheight, value))
                {
                    RaisePropertyChanged(() => ProductPartRowHeight);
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
                    RaisePropertyChanged(() => ProductMaterialRowHeight);
                }
            }
        }
        /// <summary>
        /// Recomputed as ErrorFixDetailItems.Count * 139 + 9 when that list is replaced or
        /// extended. Adding to the collection does not update it, so SaveErrorFixDetailCommand
        /// recomputes it after each Add.
        /// </summary>
        public double? ErrorFixDetailRowHeight
        {
            get => _errorfixdetailrowheight;
            set
            {
                if (SetProperty(ref _errorfixdetailrowheight, value))
                {
                    RaisePropertyChanged(() => ErrorFixDetailRowHeight);
                }
            }
        }

        /// <summary>
        /// The record every intake and repair screen edits. Save, refresh and clear actions replace
        /// it with a fresh instance rather than resetting fields. The repair timer reads this
        /// property on each tick, so it follows a replacement rather than staying with the record
        /// it started on.
        /// </summary>
        public JalmeBex_T_ErrorFix SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged(() => SelectedItem);
                }
            }

        }

        /// <summary>
        /// The step being composed in the detail popup. SaveErrorFixDetailCommand moves it into
        /// ErrorFixDetailItems and replaces it, and UploadErrorFixDetailImage writes the photo URI
        /// onto it.
        /// </summary>
        public JalmeBex_T_ErrorFixDetail SelectedErrorFixDetail
        {
            get => _selectederrorfixdetail;
            set
            {
                if (SetProperty(ref _selectederrorfixdetail, value))
                {
                    RaisePropertyChanged(() => SelectedErrorFixDetail);
                }
            }

        }
        /// <summary>
        /// SaveErrorFixCommand copies its Tag onto SelectedItem before saving. The intake actions
        /// replace it with a blank tag after a successful save or a refresh.
        /// </summary>
        public JalmeBex_T_Tag SelectedTagItem
        {
            get => _selectedTagItem;
            set
            {
                if (SetProperty(ref _selectedTagItem, value))
                {
                    RaisePropertyChanged(() => SelectedTagItem);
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
                    RaisePropertyChanged(() => SelectedErrorCollect);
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
                    RaisePropertyChanged(() => SelectedProductKind);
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
                    RaisePropertyChanged(() => SelectedProduct);
                }
            }

        }
        /// <summary>
        /// Set by TakeAndUploadFixErrorDetailPictureCommand from the command parameter; a parameter
        /// of another type makes it null.
        /// </summary>
        public JalmeBex_T_ProductPartOnKind SelectedProductPartOnKind
        {
            get => _selectedproductpartonkind;
            set
            {
                if (SetProperty(ref _selectedproductpartonkind, value))
                {
                    RaisePropertyChanged(() => SelectedProductPartOnKind);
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
                    RaisePropertyChanged(() => SelectedProductMaterialOnKind);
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
                    RaisePropertyChanged(() => TagAsignItems);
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
                    RaisePropertyChanged(() => TagLendItems);
                }
            }
        }



        /// <summary>
        /// Filled by LoadErorCollectDataCommand with every ErrorFix, newest CollectDate first.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ErrorFix> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged(() => Items);
                }
            }
        }
        /// <summary>
        /// Pending repair steps held only in memory. ChooseErrorFixActionCommand writes them to
        /// DataStoreErrorFixDetail after the parent ErrorFix update succeeds, stamping each with
        /// the parent Id.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ErrorFixDetail> ErrorFixDetailItems
        {
            get => _errorfixdetailitems;
            set
            {
                if (SetProperty(ref _errorfixdetailitems, value))
                {
                    RaisePropertyChanged(() => ErrorFixDetailItems);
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
                    RaisePropertyChanged(() => FixStatusItems);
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
                    RaisePropertyChanged(() => ErrorWait2AsignItems);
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
                    RaisePropertyChanged(() => ErrorWait2ConfirmItems);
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
                    RaisePropertyChanged(() => ErrorWait2FixItems);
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
                    RaisePropertyChanged(() => ErrorFixingItems);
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
                    RaisePropertyChanged(() => ErrorFixedItems);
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
                    RaisePropertyChanged(() => ErrorHistoryItems);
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
                    RaisePropertyChanged(() => CurItems);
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
                    RaisePropertyChanged(() => InputItems);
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
                    RaisePropertyChanged(() => StoreMoveItems);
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
                    RaisePropertyChanged(() => LendItems);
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
                    RaisePropertyChanged(() => ProductPartOnKindItems);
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
                    RaisePropertyChanged(() => ProductPartOnTagItems);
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
                    RaisePropertyChanged(() => ProductMaterialOnKindItems);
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
                    RaisePropertyChanged(() => ProductMaterialOnTagItems);
                }
            }
        }
        public string TimeCounterValue
        {
            get => _timecountervalue;
            set
            {
                if (SetProperty(ref _timecountervalue, value))
                {
                    RaisePropertyChanged(() => TimeCounterValue);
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
                    RaisePropertyChanged(() => IsLoadForAsign);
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
                    RaisePropertyChanged(() => IsLoadForEdit);
                }
            }
        }

        /// <summary>
        /// Set when LoadDataForErrorFixCommand first runs, and by GotoCartCommand. While it is
        /// true, that load command returns at once, so the current SelectedItem and step list
        /// survive revisiting the page. The repair actions clear it after saving or refreshing.
        /// </summary>
        public bool IsLoadForErrorFix
        {
            get => _isloadforerrorfix;
            set
            {
                if (SetProperty(ref _isloadforerrorfix, value))
                {
                    RaisePropertyChanged(() => IsLoadForErrorFix);
                }
            }
        }

        private bool _isloadforerrorcollect;
        /// <summary>
        /// The same one-shot guard for LoadDataForErrorCollectCommand.
        /// ChooseErrorCollectActionCommand clears it after a save or refresh, so the next visit
        /// reinitialises the intake form.
        /// </summary>
        public bool IsLoadForErrorCollect
        {
            get => _isloadforerrorcollect;
            set
            {
                if (SetProperty(ref _isloadforerrorcollect, value))
                {
                    RaisePropertyChanged(() => IsLoadForErrorCollect);
                }
            }
        }

        private string _messagecount = "";
        /// <summary>
        /// Count text shown for MessageItems. Adding to that collection does not run the
        /// MessageItems setter, so the loads that build the list item by item set this again after
        /// their loop.
        /// </summary>
        public string MessageCount
        {
            get => _messagecount;
            set
            {
                if (SetProperty(ref _messagecount, value))
                {
                    RaisePropertyChanged(() => MessageCount);
                }
            }
        }

        private string _staff;
        public string Staff
        {
            get => _staff;
            set
            {
                if (SetProperty(ref _staff, value))
                {
                    RaisePropertyChanged(() => Staff);
                }
            }
        }

        private ObservableCollection<JalmeBex_T_Message> _messageitems;
        /// <summary>
        /// Assigning a new collection also rewrites MessageCount from its Count, so assigning null
        /// here would throw inside the setter.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Message> MessageItems
        {
            get => _messageitems;
            set
            {
                if (SetProperty(ref _messageitems, value))
                {
                    RaisePropertyChanged(() => MessageItems);
                    MessageCount = _messageitems.Count.ToString();
                }
            }
        }

        /// <summary>
        /// Serialises TagReadEvent callbacks so two reader batches are never filtered at the same
        /// time on this instance.
        /// </summary>
        private object tagreadlock = new object();
        /// <summary>
        /// Static, so every instance shares it for the life of the process. Keys are the reduced
        /// tag IDs that UpdateList has listed, and each value is the reader's seen count at that
        /// moment. No member of this class removes keys, so a tag that has been listed is skipped
        /// by TagReadEvent from then on.
        /// </summary>
        private static Dictionary<string, int> tagListDict = new Dictionary<string, int>();

        #endregion

        #region Commands

        /// <summary>
        /// Accordion toggle for the waiting-to-assign list. The tapped record flips IsDisplayExtra
        /// and turns Wheat when opened, while every other record is collapsed and painted White.
        /// Taps that arrive while IsBusy is set are dropped.
        /// </summary>
        public ICommand ExpandErrorWait2AsignCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            // A parameter that is not a JalmeBex_T_ErrorFix leaves SelectedItem null. The Id
            // comparison then throws inside the pass, and the catch swallows the exception.
            SelectedItem = e as JalmeBex_T_ErrorFix;

            IsBusy = true;

            try
            {
                // All is used only to visit each element. The predicate always returns true, so
                // the pass never stops early and its boolean result is discarded.
                ErrorWait2AsignItems.All(f =>
                {
                    if (f.Id == SelectedItem.Id)
                    {
                        // IsDisplayExtra is nullable. A record that arrives with null stays null
                        // after negation, so .Value on the next line throws and the catch ends the
                        // pass with later records untouched.
                        f.IsDisplayExtra = !f.IsDisplayExtra;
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
        /// Same accordion toggle as ExpandErrorWait2AsignCommand, applied to
        /// ErrorWait2ConfirmItems; it also makes the tapped record SelectedItem.
        /// </summary>
        public ICommand ExpandErrorWait2ConfirmCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            SelectedItem = e as JalmeBex_T_ErrorFix;

            IsBusy = true;

            try
            {
                ErrorWait2ConfirmItems.All(f =>
                {
                    if (f.Id == SelectedItem.Id)
                    {
                        f.IsDisplayExtra = !f.IsDisplayExtra;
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
        /// Same accordion toggle as ExpandErrorWait2AsignCommand, applied to ErrorWait2FixItems; it
        /// also makes the tapped record SelectedItem.
        /// </summary>
        public ICommand ExpandErrorWait2FixCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            SelectedItem = e as JalmeBex_T_ErrorFix;

            IsBusy = true;

            try
            {
                ErrorWait2FixItems.All(f =>
                {
                    if (f.Id == SelectedItem.Id)
                    {
                        f.IsDisplayExtra = !f.IsDisplayExtra;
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
        /// Same accordion toggle as ExpandErrorWait2AsignCommand, applied to ErrorFixingItems; it
        /// also makes the tapped record SelectedItem.
        /// </summary>
        public ICommand ExpandErrorFixingCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            SelectedItem = e as JalmeBex_T_ErrorFix;

            IsBusy = true;

            try
            {
                ErrorFixingItems.All(f =>
                {
                    if (f.Id == SelectedItem.Id)
                    {
                        f.IsDisplayExtra = !f.IsDisplayExtra;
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
        /// Same accordion toggle as ExpandErrorWait2AsignCommand, applied to ErrorFixedItems; it
        /// also makes the tapped record SelectedItem.
        /// </summary>
        public ICommand ExpandErrorFixedCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            SelectedItem = e as JalmeBex_T_ErrorFix;

            IsBusy = true;

            try
            {
                ErrorFixedItems.All(f =>
                {
                    if (f.Id == SelectedItem.Id)
                    {
                        f.IsDisplayExtra = !f.IsDisplayExtra;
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
        /// Only pushes the history page. ErrorHistoryItems is filled separately by
        /// LoadErorHistoryDataCommand from SelectedItem.IdProductError, so SelectedItem should
        /// already be the record whose history is wanted.
        /// </summary>
        [Obsolete]
        public ICommand ViewErrorHistoryCommand => new Command(async e =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new sApp.Views.JalmeBex_ErrorFixHistoryView());
            }
            catch (Exception)
            {

            }
        });

        /// <summary>
        /// Opens the staff chooser popup for the current SelectedItem, sliding in from the right
        /// and out to the left; navigation errors are swallowed.
        /// </summary>
        [Obsolete]
        public ICommand AsignTaskCommand => new Command(async e =>
        {
            try
            {
                var popup = new JalmeBex_StaffChooseView("Giao việc", SelectedItem);
                var animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.Animation = animation;
                await PopupNavigation.PushAsync(popup);
            }
            catch (Exception)
            {

            }
        });

        /// <summary>
        /// Looks up products with a customer whose tag contains the partial tag typed into
        /// SelectedItem.Tag, ignoring case.
        /// </summary>
        [Obsolete]
        public ICommand FindTagCommand=> new Command(async e =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                var tagItems = await DataStoreTag.GetItemsAsync();

                if (tagItems != null)
                {
                    // Only tags with a non-empty IdCustomer are kept. For example, typing "ab12"
                    // matches both "XAB12Y" and "AB123", which is two matches. A null Tag on any
                    // record, or a null SelectedItem.Tag, throws and the catch ends the search.
                    var t = new ObservableCollection<JalmeBex_T_Tag>(tagItems.Where(s => 
                    s.IdCustomer != null && s.IdCustomer != default(Guid)
                    && s.Tag.ToUpper().Contains(SelectedItem.Tag.ToUpper())));

                    if (t.Count==1)
                    {
                        // Copies nine product and customer fields from the single match onto
                        // SelectedItem. The record itself stays the same instance.
                        var tagitem = t.FirstOrDefault();
                        if (tagitem.IdCustomer ==null || tagitem.IdCustomer == default(Guid))
                        {
                            _toastService.ShortAlert("Sản phẩm chưa được lắp đặt");
                            return;
                        }
                        SelectedItem.Tag = tagitem.Tag;
                        SelectedItem.SerialNumber = tagitem.SerialNumber;
                        SelectedItem.IdProductKind = tagitem.IdProductKind;
                        SelectedItem.IdProduct = tagitem.IdProduct;
                        SelectedItem.ProductName = tagitem.ProductName;
                        SelectedItem.IdCustomer = tagitem.IdCustomer;
                        SelectedItem.CustomerName = tagitem.CustomerName;
                        SelectedItem.ProductKindName = tagitem.ProductKindName;
                        SelectedItem.ManufactureName = tagitem.ManufactureName;
                    }
                    // Two or more matches open a chooser. No match does nothing.
                    if (t.Count >= 2)
                    {
                        var popup = new JalmeBex_ProductChoose4TaskFinishView("Tiếp nhận", SelectedItem);
                        var animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        };
                        popup.Animation = animation;
                        await PopupNavigation.PushAsync(popup);
                    }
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
        /// Closes a task in one step. The collector is recorded as the fixer, the finish date is
        /// stamped and IdFixStatus becomes 3. Only after the store accepts the update does the
        /// record leave ErrorWait2AsignItems.
        /// </summary>
        [Obsolete]
        public ICommand FinishTaskCommand => new Command(async e =>
        {
            try
            {
                // oldErrorFix names the same object as SelectedItem, not a snapshot, so the
                // changes below are visible through both names.
                var oldErrorFix = SelectedItem;
                SelectedItem.IdFixPerson = SelectedItem.IdCollectPerson;
                SelectedItem.FinishFixDate = DateTime.Now;
                // The finish-date text here is date-only ("dd-MM-yyyy"), whereas the repair
                // actions format it with the time.
                SelectedItem.FinishFixDateEx = SelectedItem.FinishFixDate?.ToString("dd-MM-yyyy");
                SelectedItem.IdFixStatus = 3;

                if (await DataStore.UpdateItemAsync(SelectedItem))
                {
                    ErrorWait2AsignItems.Remove(oldErrorFix);
                    _toastService.ShortAlert("Đã ghi nhận");
                };
            }
            catch (Exception)
            {
            }
        });
        /// <summary>
        /// Accepts a task passed as the command parameter. Its status becomes 1, and it moves from
        /// ErrorWait2ConfirmItems to ErrorWait2FixItems only if the store update succeeds. On
        /// failure, the in-memory record keeps the new status and note but stays in its list.
        /// </summary>
        [Obsolete]
        public ICommand AcceptTaskCommand => new Command(async e =>
        {
            try
            {
                var s = e as JalmeBex_T_ErrorFix;
                var oldItem = s;
                
                s.IdFixStatus = 1;
                s.ActionNote = "Nhận công việc";
                if (await DataStore.UpdateItemAsync(s))
                {
                    ErrorWait2ConfirmItems.Remove(oldItem);
                    ErrorWait2FixItems.Add(s);
                };
            }
            catch (Exception)
            {
            }
        });
        /// <summary>
        /// Rejects a task. Status returns to -1, Note is set, and after a successful update the
        /// record is removed from both the confirm and to-fix lists. Remove on a list that lacks
        /// the record does nothing. The record is not added to ErrorWait2AsignItems here.
        /// </summary>
        [Obsolete]
        public ICommand RejectTaskCommand => new Command(async e =>
        {
            try
            {
                var s = e as JalmeBex_T_ErrorFix;
                var oldItem = s;

                s.IdFixStatus = -1;
                s.Note = "Từ chối việc";
                if (await DataStore.UpdateItemAsync(s))
                {
                    ErrorWait2ConfirmItems.Remove(oldItem);
                    ErrorWait2FixItems.Remove(oldItem);
                };
            }
            catch (Exception)
            {
            }
        });
        /// <summary>
        /// Deletes by Id in the store, and removes the record from ErrorWait2AsignItems only when
        /// the store reports success.
        /// </summary>
        [Obsolete]
        public ICommand DeleteTaskCommand => new Command(async e =>
        {
            try
            {
                var s = e as JalmeBex_T_ErrorFix;
                if (await DataStore.DeleteItemAsync(s.Id))
                {
                    ErrorWait2AsignItems.Remove(s);
                };
            }
            catch (Exception)
            {
            }
        });

        /// <summary>
        /// Sizes the popup to three quarters of the screen in each direction and loads every fix
        /// status for the status chooser. A null result leaves the previous FixStatusItems in
        /// place.
        /// </summary>
        public ICommand LoadFixStatusDataCommand => new Command(async e =>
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
                var widthRatio = 0.75;
                var heightRatio = 0.75;

                var height = mainDisplayInfo.Height;
                var width = mainDisplayInfo.Width;
                var Topusername = string.Empty;

                // DeviceDisplay reports pixels, so dividing by Density gives device-independent
                // units. For example, 1080 x 1920 pixels at density 3 gives 360 x 640, and the
                // 0.75 ratios give a 270 x 480 popup.
                PopupHeight = (height / density) * heightRatio;
                PopupWidth = (width / density) * widthRatio;


                var fixstatusitems = await DataStoreFixStatus.GetItemsAsync();
                if (fixstatusitems != null)
                {
                    FixStatusItems = new ObservableCollection<JalmeBex_T_FixStatus>(fixstatusitems);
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
        /// Starts a blank step for the detail popup and sizes that popup.
        /// </summary>
        public ICommand LoadErroFixDetailDataCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                SelectedErrorFixDetail = new JalmeBex_T_ErrorFixDetail();
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var widthRatio = 0.75;
                // Half the usual height ratio: on a screen 640 units tall, the detail popup is 240
                // units high instead of 480.
                var heightRatio = 0.375;
                var height = mainDisplayInfo.Height;
                var width = mainDisplayInfo.Width;
                var Topusername = string.Empty;
                PopupHeight = (height / density) * heightRatio;
                PopupWidth = (width / density) * widthRatio;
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

        #region Error Collect

        /// <summary>
        /// Loads every ErrorFix for the intake list and resets each record's display state, so no
        /// row starts out expanded or highlighted.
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
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var widthRatio = 0.75;
                var heightRatio = 0.75;
                var height = mainDisplayInfo.Height;
                var width = mainDisplayInfo.Width;
                var Topusername = string.Empty;

                PopupHeight = (height / density) * heightRatio;
                PopupWidth = (width / density) * widthRatio;

                var items = await DataStore.GetItemsAsync();

                if (items != null)
                {
                    items.All(c =>
                    {
                        c.ChosenCaption = "";
                        c.ChosenColor = "White";
                        c.IsDisplayExtra = false;
                        return true;
                    });

                    // Newest CollectDate first. Records with a null CollectDate sort after all
                    // dated ones under the default nullable comparer.
                    Items = new ObservableCollection<JalmeBex_T_ErrorFix>(items.OrderByDescending(s => s.CollectDate));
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
        #endregion

        #region Task

        /// <summary>
        /// Loads every message and the waiting-to-assign records without filtering by user. If the
        /// message store returns null, All throws and the catch ends the command before any later
        /// step runs.
        /// </summary>
        public ICommand LoadTaskAsignDataCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {

                var mItems = await DataStoreMessage.GetItemsAsync();

                mItems.All(f =>
                {
                    // GroupDateEx is the grouping key for the message list, taken from MessageTime
                    // through UString.Left with a length of 10.
                    f.GroupDateEx = UString.Left(f.MessageTime, 10);
                    return true;
                });

                MessageItems = new ObservableCollection<JalmeBex_T_Message>(mItems);

                MessageCount = MessageItems.Count().ToString();
                Staff = JalmeBexAppUserInfo.CurUser.Staff;

                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var widthRatio = 0.75;
                var heightRatio = 0.75;
                var height = mainDisplayInfo.Height;
                var width = mainDisplayInfo.Width;
                PopupHeight = (height / density) * heightRatio;
                PopupWidth = (width / density) * widthRatio;

                _= string.Empty;

                var items = await DataStore.GetItemsAsync();

                if (items != null)
                {
                    items.All(s =>
                    {
                        // CollectDateEx is written elsewhere in this class with "dd-MM-yyyy" or
                        // "dd-MM-yyyy HH:mm:ss", and the date part of both formats is 10
                        // characters long.
                        s.GroupDateEx = UString.Left(s.CollectDateEx, 10);
                        return true;
                    });


                    // Only records with IdFixStatus -1 are kept; this command leaves the other
                    // status lists untouched.
                    ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == -1).Select(r=>r));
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
        /// Same load as LoadTaskDataCommand but without any per-user filter. Every message and
        /// every ErrorFix is included, and the records are split across the five status lists.
        /// </summary>
        public ICommand LoadAllTaskDataCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {

                var mItems = await DataStoreMessage.GetItemsAsync();
                // The list is created empty and filled with Add, which does not run the
                // MessageItems setter, so MessageCount is recomputed after the loop.
                MessageItems = new ObservableCollection<JalmeBex_T_Message>();
                foreach (var minfoitem in mItems)
                {
                    minfoitem.GroupDateEx = UString.Left(minfoitem.MessageTime, 10);
                    MessageItems.Add(minfoitem);
                }

                MessageCount = MessageItems.Count().ToString();
                Staff = JalmeBexAppUserInfo.CurUser.Staff;

                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var widthRatio = 0.75;
                var heightRatio = 0.75;
                var height = mainDisplayInfo.Height;
                var width = mainDisplayInfo.Width;
                PopupHeight = (height / density) * heightRatio;
                PopupWidth = (width / density) * widthRatio;

                _= string.Empty;

                var items = await DataStore.GetItemsAsync();

                if (items!=null )
                {
                    items.All(s =>
                    {
                        s.GroupDateEx = UString.Left(s.CollectDateEx, 10);
                        return true;
                    });


                    // Records whose IdFixStatus is null or outside -1 to 3 appear in none of the
                    // five lists.
                    ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == -1));
                    ErrorWait2ConfirmItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == 0));
                    ErrorWait2FixItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == 1));
                    ErrorFixingItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == 2));
                    ErrorFixedItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == 3));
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
        /// Shows only the current user's messages (matched by IdPerson) and the ErrorFix records
        /// whose IdFixPerson is the current user, split by status.
        /// </summary>
        public ICommand LoadTaskDataCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {

                var mItems = await DataStoreMessage.GetItemsAsync();
                MessageItems = new ObservableCollection<JalmeBex_T_Message>();
                foreach (var minfoitem in mItems)
                {
                    // Messages for other people are skipped; only the current user's messages get
                    // a GroupDateEx and are listed.
                    if (minfoitem.IdPerson != JalmeBexAppUserInfo.CurUser.IdPerson)
                    {
                        continue;
                    }
                    else
                    {
                        minfoitem.GroupDateEx = UString.Left(minfoitem.MessageTime, 10);
                        MessageItems.Add(minfoitem);
                    }
                }

                MessageCount = MessageItems.Count().ToString();
                Staff = JalmeBexAppUserInfo.CurUser.Staff;

                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var widthRatio = 0.75;
                var heightRatio = 0.75;
                var height = mainDisplayInfo.Height;
                var width = mainDisplayInfo.Width;
                PopupHeight = (height / density) * heightRatio;
                PopupWidth = (width / density) * widthRatio;

                string Topusername = string.Empty;


                var items = await DataStore.GetItemsAsync();

                if (items != null)
                {
                    // Replacing items with the filtered copy means the GroupDateEx pass and the
                    // five status splits below see only this user's records.
                    items= new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixPerson == JalmeBexAppUserInfo.CurUser.IdPerson));
                    items.All(s =>
                    {
                        s.GroupDateEx = UString.Left(s.CollectDateEx, 10);
                        return true;
                    });


                    ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == -1).Select(r => r));
                    ErrorWait2ConfirmItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == 0).Select(r => r));
                    ErrorWait2FixItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == 1).Select(r => r));
                    ErrorFixingItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == 2).Select(r => r));
                    ErrorFixedItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == 3).Select(r => r));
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
        /// Fills ErrorHistoryItems with every stored ErrorFix that shares
        /// SelectedItem.IdProductError. SelectedItem has to be set before this runs, or the
        /// comparison throws and the catch ends the command.
        /// </summary>
        public ICommand LoadErorHistoryDataCommand => new Command(async e =>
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
                var widthRatio = 0.75;
                var heightRatio = 0.75;
                var height = mainDisplayInfo.Height;
                var width = mainDisplayInfo.Width;
                var Topusername = string.Empty;

                PopupHeight = (height / density) * heightRatio;
                PopupWidth = (width / density) * widthRatio;

                var items = await DataStore.GetItemsAsync();

                if (items != null)
                {
                    items.All(s =>
                    {
                        s.GroupDateEx = UString.Left(s.CollectDateEx, 10);
                        return true;
                    });

                    ErrorHistoryItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdProductError == SelectedItem.IdProductError).Select(r => r));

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
        /// Same effect as LoadTaskDataCommand: the current user's messages and assigned ErrorFix
        /// records, split by status.
        /// </summary>
        public ICommand LoadMessageDataCommand => new Command(async e =>
        {

            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {

               var mItems = await DataStoreMessage.GetItemsAsync();
               MessageItems = new ObservableCollection<JalmeBex_T_Message>();
               foreach (var minfoitem in mItems)
               {
                   if (minfoitem.IdPerson != JalmeBexAppUserInfo.CurUser.IdPerson)
                   {
                        continue;
                   }
                   else
                   {
                        minfoitem.GroupDateEx = UString.Left(minfoitem.MessageTime, 10);
                        MessageItems.Add(minfoitem);
                   }
               }

                MessageCount = MessageItems.Count().ToString();
                Staff = JalmeBexAppUserInfo.CurUser.Staff;

                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var widthRatio = 0.75;
                var heightRatio = 0.75;
                var height = mainDisplayInfo.Height;
                var width = mainDisplayInfo.Width;
                PopupHeight = (height / density) * heightRatio;
                PopupWidth = (width / density) * widthRatio;

                string Topusername = string.Empty;


                var items = await DataStore.GetItemsAsync();

                if (items != null)
                {
                    items = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixPerson == JalmeBexAppUserInfo.CurUser.IdPerson));

                    items.All(s =>
                    {
                        s.GroupDateEx = UString.Left(s.CollectDateEx, 10);
                        return true;
                    });


                    ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == -1).Select(r => r));
                    ErrorWait2ConfirmItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == 0).Select(r => r));
                    ErrorWait2FixItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == 1).Select(r => r));
                    ErrorFixingItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == 2).Select(r => r));
                    ErrorFixedItems = new ObservableCollection<JalmeBex_T_ErrorFix>(items.Where(s => s.IdFixStatus == 3).Select(r => r));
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
        /// Pushes the message page, holding IsBusy only while the push is awaited.
        /// </summary>
        public ICommand Navigate2NotificationCommand => new Command(async e =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MessageView());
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
        /// Marks the repair form as already loaded before switching to tab index 3. A later run of
        /// LoadDataForErrorFixCommand then returns at once and leaves SelectedItem as it is.
        /// </summary>
        public ICommand GotoCartCommand => new Command(async e =>
        {
            IsLoadForErrorFix = true;
            VmJalmeBex_TransTabbedPageViewModel.TabIndex = 3;
            VmJalmeBex_TransTabbedPageViewModel.GoToTab();
        });

        /// <summary>
        /// Pushes the repair page, holding IsBusy only while the push is awaited.
        /// </summary>
        public ICommand ProccessErrorFixCommand => new Command(async e =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ErrorFixView());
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

        public ICommand ReplacteProductPartOnFixDetailCommand => new Command(async e =>
        {
            
        });
        #endregion
        /// <summary>
        /// Only recomputes the popup size; it loads no data.
        /// </summary>
        public ICommand LoadMessageDataCommnad => new Command(async e =>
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
                var widthRatio = 0.75;
                var heightRatio = 0.75;
                var height = mainDisplayInfo.Height;
                var width = mainDisplayInfo.Width;
                PopupHeight = (height / density) * heightRatio;
                PopupWidth = (width / density) * widthRatio;

                string Topusername = string.Empty;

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
        /// Prepares a blank intake form once: the current user becomes the collecting person, and
        /// the part, material and step lists are emptied. IsLoadForErrorCollect is set before the
        /// work, so returning to the page does not wipe a half-filled form until a save or refresh
        /// clears the flag.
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
                var widthRatio = 0.75;
                var heightRatio = 0.75;
                var height = mainDisplayInfo.Height;
                var width = mainDisplayInfo.Width;
                PopupHeight = (height / density) * heightRatio;
                PopupWidth = (width / density) * widthRatio;

                // The intake is attributed to the signed-in user. If CurUser is not set, this
                // throws and the rest of the reset is skipped.
                SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                // With an empty list the height is 0 * 139 + 9 = 9 units.
                ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;

                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * 139 + 9;

                ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();
                ErrorFixDetailRowHeight = ErrorFixDetailItems.Count * 139 + 9;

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
        /// The same one-shot preparation for the repair form, with the current user as fixer. It
        /// also opens the first expandable section and collapses the other four.
        /// </summary>
        public ICommand LoadDataForErrorFixCommand => new Command(async e =>
        {
            if (IsBusy)
            {
                return;
            }

            if (IsLoadForErrorFix)
            {
                return;
            }

            IsLoadForErrorFix = true;
            IsBusy = true;

            try
            {
                IsAExpanded = true;
                IsAExpandedIcon = IconFont.ChevronDoubleUp;
                IsBExpanded = false;
                IsCExpanded = false;
                IsDExpanded = false;
                IsEExpanded = false;

                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var widthRatio = 0.75;
                var heightRatio = 0.75;
                var height = mainDisplayInfo.Height;
                var width = mainDisplayInfo.Width;
                PopupHeight = (height / density) * heightRatio;
                PopupWidth = (width / density) * widthRatio;

                // The repair is attributed to the signed-in user. SelectedItem keeps whatever else
                // it held before this load.
                SelectedItem.IdFixPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                SelectedItem.FixPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;

                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * 139 + 9;

                ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();
                ErrorFixDetailRowHeight = ErrorFixDetailItems.Count * 139 + 9;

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
        /// Opens a ZXing scanner and, on the first 20-character code, fills SelectedItem's product
        /// and customer fields from the matching tag. Codes of any other length are ignored and the
        /// scanner stays open.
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
                var scanner = new ZXingScannerPage
                {
                    Title = "Quét tiếp nhận lỗi"
                };
                bool scanHandled = false;
                // The handler is attached after the page has been pushed and stays attached to
                // this scanner instance; scanHandled keeps later results from being processed
                // again.
                await Application.Current.MainPage.Navigation.PushAsync(scanner);
                scanner.OnScanResult += (result) =>
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Results are moved to the main thread before touching navigation or
                    // SelectedItem.
                    sQR = result.Text;
                    if (sQR.Length != 20)
                    {
                        return;
                    }
                    // The scanner keeps reporting while a code stays in view. This flag lets only
                    // the first accepted result pop the page and look up the tag. It is checked
                    // after the length test, so codes of the wrong length never set it.
                    if (scanHandled)
                    {
                        return;
                    }
                    scanHandled = true;
                    // The page is popped before the store lookup, so the user is back on the form
                    // while the tag loads.
                    await Application.Current.MainPage.Navigation.PopAsync();
                    var tagItem = await DataStoreTag.GetItemAsync(sQR);
                    if (tagItem != null)
                    {
                        // A tag without a customer is rejected with the toast and SelectedItem is
                        // left unchanged. An unknown code, which yields a null tag, changes
                        // nothing and shows nothing.
                        if (tagItem.IdCustomer == null || tagItem.IdCustomer == default(Guid))
                        {
                            _toastService.ShortAlert("Sản phẩm chưa được lắp đặt");
                            return;
                        }
                        SelectedItem.Tag = tagItem.Tag;
                        SelectedItem.SerialNumber = tagItem.SerialNumber;
                        SelectedItem.IdProductKind = tagItem.IdProductKind;
                        SelectedItem.IdProduct = tagItem.IdProduct;
                        SelectedItem.ProductName = tagItem.ProductName;
                        SelectedItem.IdCustomer = tagItem.IdCustomer;
                        SelectedItem.CustomerName = tagItem.CustomerName;
                        SelectedItem.ProductKindName = tagItem.ProductKindName;
                        SelectedItem.ManufactureName = tagItem.ManufactureName;
                        return;
                    }
                });
            }
            catch (Exception)
            {
                IsBusy = false;
            }
            finally
            {
                // IsBusy is cleared as soon as the scanner is shown, not when the scan completes,
                // so other commands can run while the scanner is open.
                IsBusy = false;
            }
        });

        /// <summary>
        /// Opens the repair scanner. The first 20-character code must be a known tag, and an
        /// ErrorFix stored under the same code is then looked up. An existing record with status 0
        /// or 3 is refused. Otherwise it becomes SelectedItem, is marked as started if needed, a
        /// one-second elapsed-time counter starts, and its parts for the current store are listed.
        /// Without a stored record, the tag's fields go into the current SelectedItem and the same
        /// steps follow.
        /// </summary>
        public ICommand ScanQR4ErrorFixCommand => new Command(async e =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                string sQR = string.Empty;
                var scanner = new ZXingScannerPage
                {
                    Title = "Quét xử lý lỗi"
                };
                bool scanHandled = false;

                await Application.Current.MainPage.Navigation.PushAsync(scanner);
                
                scanner.OnScanResult += (result)=>
                Device.BeginInvokeOnMainThread(async () =>

                {
                    sQR = result.Text;
                    if (sQR.Length != 20)
                    {
                        return;
                    }

                    if (scanHandled)
                    {
                        return;
                    }
                    scanHandled = true;

                    await Application.Current.MainPage.Navigation.PopAsync();

                    var tagItem = await DataStoreTag.GetItemAsync(sQR);
                    if (tagItem == null)
                    {
                        _toastService.ShortAlert("Mã thẻ không tồn tại trong hệ thống. Hãy quét chọn sản phẩm khác");
                        return;
                    }

                    // The ErrorFix lookup uses the scanned code itself as its key, the same value
                    // that was passed to DataStoreTag.
                    var errFix = await DataStore.GetItemAsync(sQR);

                    if (errFix != null)
                    {
                        // Records with status 0 or 3 are refused with a toast before SelectedItem
                        // is changed.
                        if (errFix.IdFixStatus == 0)
                        {
                            _toastService.ShortAlert("Chưa nhận việc. Hãy nhận việc trước khi xử lý");
                            return;
                        }

                        if (errFix.IdFixStatus == 3)
                        {
                            _toastService.ShortAlert("Công việc đã hoàn thành. Hãy quét chọn sản phẩm khác.");
                            return;
                        }

                        SelectedItem = errFix;

                        // Only the first scan stamps StartFixDate, sets status 2 and saves.
                        // Rescanning a record already in progress keeps its original start, so the
                        // counter continues from it.
                        if (!SelectedItem.StartFixDate.HasValue)
                        {
                            SelectedItem.StartFixDate = DateTime.Now;
                            SelectedItem.StartFixDateEx = SelectedItem.StartFixDate?.ToString("dd-MM-yyyy HH:mm:ss");
                            SelectedItem.IdFixStatus = 2;
                            SelectedItem.FixStatusName = "Đang xử lý";
                            await DataStore.UpdateItemAsync(SelectedItem);
                        }

                        // Device.StartTimer repeats while the callback returns true, and this one
                        // always does. Each successful scan therefore adds another timer that
                        // keeps running, and all of them write TimeCounterValue from the current
                        // SelectedItem.
                        Device.StartTimer(TimeSpan.FromSeconds(1.0), () =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                // Example: a repair started 26 h 5 min 3 s ago gives TotalHours of
                                // about 26.08, cast to 26, so hours do not wrap at a day; Minutes
                                // is 5 and Seconds is 3. The first format gives "26:5:3", and the
                                // next assignment replaces it with each part passed through
                                // UString.AddZeroBefore. If SelectedItem has no StartFixDate,
                                // .Value throws and the empty catch skips that tick.
                                TimeSpan elapsed = DateTime.Now - SelectedItem.StartFixDate.Value;
                                TimeCounterValue = string.Format("{0}:{1}:{2}",(int)elapsed.TotalHours, elapsed.Minutes, elapsed.Seconds);
                                TimeCounterValue = $"{UString.AddZeroBefore(((int)elapsed.TotalHours).ToString())}:{UString.AddZeroBefore(elapsed.Minutes.ToString())}:{UString.AddZeroBefore(elapsed.Seconds.ToString())}";
                            }
                            catch (Exception) { }
                        });

                        return true;
                        });
                        // All part-on-tag records go into ProductPartOnTagItems unfiltered. Only
                        // those for the current store and this tag are copied, reshaped as
                        // ProductPartOnKind rows, into the list the page shows.
                        var ppotItems = await DataStoreProductPartOnTag.GetItemsAsync();
                        ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(ppotItems);
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        foreach (var item in ppotItems)
                        {
                            if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id && item.Tag == SelectedItem.Tag)
                            {
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;

                                var poItem = new JalmeBex_T_ProductPartOnKind()
                                {
                                    Id = item.Id,
                                    IdProductKind = item.IdProductKind,
                                    IdProductPart = item.IdProductPart,
                                    ProductPartCode = item.ProductPartCode,
                                    ProductPartName = item.ProductPartName,
                                    SerialNumber = item.SerialNumber,
                                    ImageURI = item.ImageURI
                                };
                                ProductPartOnKindItems.Add(poItem);
                            }
                        }
                        // Example: three matching parts with the default ItemProductPartRowHeight
                        // give 3 * 139 + 9 = 426.
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        return;
                    }

                    // Reached only when no ErrorFix exists for the code. The known tag's product
                    // fields, including the warranty end text, are written into whatever
                    // SelectedItem currently holds. The same start, save, timer and part-list
                    // steps then run as in the branch above.
                    if (tagItem != null)
                    {
                        SelectedItem.Tag = tagItem.Tag;
                        SelectedItem.IdCustomer = tagItem.IdCustomer;
                        SelectedItem.IdProduct = tagItem.IdProduct;
                        SelectedItem.ProductKindName = tagItem.ProductKindName;
                        SelectedItem.ProductName = tagItem.ProductName;
                        SelectedItem.ManufactureName = tagItem.ManufactureName;
                        SelectedItem.WarrantyEndDateEx = tagItem.WarrantyEndDateEx;

                        if (!SelectedItem.StartFixDate.HasValue)
                        {
                            SelectedItem.StartFixDate = DateTime.Now;
                            SelectedItem.StartFixDateEx = SelectedItem.StartFixDate?.ToString("dd-MM-yyyy HH:mm:ss");
                            SelectedItem.IdFixStatus = 2;
                            SelectedItem.FixStatusName = "Đang xử lý";
                            await DataStore.UpdateItemAsync(SelectedItem);
                        }

                        Device.StartTimer(TimeSpan.FromSeconds(1.0), () =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                TimeSpan elapsed = DateTime.Now - SelectedItem.StartFixDate.Value;
                                TimeCounterValue = string.Format("{0}:{1}:{2}", (int)elapsed.TotalHours, elapsed.Minutes, elapsed.Seconds);
                                TimeCounterValue = $"{UString.AddZeroBefore(((int)elapsed.TotalHours).ToString())}:{UString.AddZeroBefore(elapsed.Minutes.ToString())}:{UString.AddZeroBefore(elapsed.Seconds.ToString())}";
                            }
                            catch (Exception) { }
                        });

                            return true;
                        });
                        var ppotItems = await DataStoreProductPartOnTag.GetItemsAsync();
                        ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(ppotItems);
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                        foreach (var item in ppotItems)
                        {
                            if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id && item.Tag == SelectedItem.Tag)
                            {
                                item.ChosenCaption = "";
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;

                                var poItem = new JalmeBex_T_ProductPartOnKind()
                                {
                                    Id = item.Id,
                                    IdProductKind = item.IdProductKind,
                                    IdProductPart = item.IdProductPart,
                                    ProductPartCode = item.ProductPartCode,
                                    ProductPartName = item.ProductPartName,
                                    SerialNumber = item.SerialNumber,
                                    ImageURI = item.ImageURI
                                };
                                ProductPartOnKindItems.Add(poItem);
                            }
                        }
                        ProductPartRowHeight = ProductPartOnKindItems.Count * ItemProductPartRowHeight + 9;
                        return;
                    }
                });
                
                // Runs right after the handler is attached, before any scan result arrives.
                IsBusy = false;
            }
            catch (Exception e1)
            {
                // Only failures up to attaching the handler reach this catch; the handler runs
                // later on the main thread, outside this try.
                _toastService.ShortAlert(e1.Message);
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        });

        /// <summary>
        /// Searches tags by case-insensitive containment of SelectedItem.Tag. Unlike
        /// FindTagCommand, no customer filter is applied, and every count other than exactly one,
        /// zero included, opens the chooser popup.
        /// </summary>
        [Obsolete]
        public ICommand SearchQR4CollectErrorCommand => new Command(async e =>
        {
            try
            {
                var items = 
                new ObservableCollection<JalmeBex_T_Tag>( 
                    (await DataStoreTag.GetItemsAsync())
                    .Where(s => s.Tag.ToUpper().Contains(SelectedItem.Tag.ToUpper())));

                if (items.Count == 1)
                {
                    var item = items.FirstOrDefault();
                    SelectedItem.Tag = item.Tag;
                    SelectedItem.SerialNumber = item.SerialNumber;
                    SelectedItem.IdProductKind = item.IdProductKind;
                    SelectedItem.IdProduct = item.IdProduct;
                    SelectedItem.ProductName = item.ProductName;
                    SelectedItem.IdCustomer = item.IdCustomer;
                    SelectedItem.CustomerName = item.CustomerName;
                    SelectedItem.ProductKindName = item.ProductKindName;
                    SelectedItem.ManufactureName = item.ManufactureName;
                    return;
                }

                var popup = new JalmeBex_ProductChoose4TaskFinishView("Hoành thành", SelectedItem);
                var animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.Animation = animation;
                await PopupNavigation.PushAsync(popup,true);
            }
            catch (Exception)
            {
            }
        });

        /// <summary>
        /// Opens the step-entry popup; the second lambda is a canExecute that always returns true.
        /// </summary>
        [Obsolete]
        public ICommand AddErrorFixDetailCommand => new Command(async e =>
        {
            try
            {
                var popup = new JalmeBex_ErrorFixDetailAddView();
                var animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.Animation = animation;
                await PopupNavigation.PushAsync(popup);
            }
            catch (Exception)
            {

            }
        },e1 => {
            return true;
        });

        /// <summary>
        /// Removes the selected step from the in-memory list; when that step is not in the list,
        /// nothing changes.
        /// </summary>
        public ICommand DeleteErrorFixDetailCommand => new Command(async e =>
        {
            try
            {
                ErrorFixDetailItems.Remove(SelectedErrorFixDetail);
            }
            catch (Exception)
            {
            }
        });

        /// <summary>
        /// Opens the status chooser popup; SaveFixStatusCommand then handles the choice.
        /// </summary>
        [Obsolete]
        public ICommand ChooseFixStatusCommand => new Command(async e =>
        {
            try
            {
                var popup = new JalmeBex_ErrorFixStatusView();
                var animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.Animation = animation;
                await PopupNavigation.PushAsync(popup);
            }
            catch (Exception)
            {

            }
        });
        /// <summary>
        /// Copies the chosen status Id and name onto SelectedItem and closes every open popup.
        /// Nothing reaches the store until a repair action runs.
        /// </summary>
        [Obsolete]
        public ICommand SaveFixStatusCommand => new Command(async e =>
        {
            try
            {
                var obj = e as JalmeBex_T_FixStatus;

                SelectedItem.IdFixStatus = obj.Id;
                SelectedItem.FixStatusName = obj.Name;
                await PopupNavigation.PopAllAsync();
            }
            catch (Exception)
            {
            }
        });

        /// <summary>
        /// Opens the product-kind chooser popup for the intake form; navigation errors are
        /// swallowed.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProductKindCommand => new Command(async e =>
        {
            try
            {
                var popup = new JalmeBex_ProductKindChooseView("Tiếp nhận");
                var animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.Animation = animation;
                await PopupNavigation.PushAsync(popup);
            }
            catch (Exception)
            {

            }
        });

        /// <summary>
        /// Pushes the product chooser for SelectedItem's product kind and does nothing when no kind
        /// is chosen. A missing product model is passed as Guid.Empty.
        /// </summary>
        public ICommand ChooseProductCommand => new Command(async e =>
        {
            if (SelectedItem == null || SelectedItem.IdProductKind == null || SelectedItem.IdProductKind == default(Guid))
            {
                return;
            }

            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductChooseOneView("Tiếp nhận", SelectedItem.IdProductKind.Value, SelectedItem.IdProductModel ?? default(Guid)));

        });

        /// <summary>
        /// Opens the manufacturer chooser popup for the intake form; navigation errors are
        /// swallowed.
        /// </summary>
        [Obsolete]
        public ICommand ChooseManufactureCommand => new Command(async e =>
        {
            try
            {
                var popup = new JalmeBex_ManufactureChooseView("Tiếp nhận");
                var animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                popup.Animation = animation;
                await PopupNavigation.PushAsync(popup);
            }
            catch (Exception)
            {

            }
        });

        /// <summary>
        /// Takes or picks a photo, scaled to at most 600 on its larger side, and uploads it as the
        /// error image of SelectedItem.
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

                await CrossMedia.Current.Initialize();
                // The camera check runs before the user chooses, so a device without a usable
                // camera shows the alert even when the user would have picked an existing photo.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                    return;
                }

                // The action sheet returns the cancel text when cancel is tapped, and may return
                // null when dismissed; both end the command.
                var selectaction = await Application.Current.MainPage.DisplayActionSheet("Ảnh lỗi", "Đóng", null, new[] { "Chọn từ thiết bị", "Chụp ảnh mới" });

                if (selectaction == null)
                {
                    return;
                }
                if (selectaction.Equals("Chụp ảnh mới"))
                {
                    // PhotoSize.MaxWidthHeight with 600 scales the image so that its larger side
                    // is at most 600 pixels. For example, a 4000 x 3000 photo becomes 600 x 450.
                    _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        Directory = "Pictures",
                        Name = "myImage.jpg",
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 600,
                    });
                }
                else if (selectaction.Equals("Chọn từ thiết bị"))
                {
                    _mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 600,
                    });
                }
                else if (selectaction.Equals("Đóng"))
                {
                    return;
                }

                // _mediaFile is null when the user backs out of the camera or gallery.
                if (_mediaFile == null)
                {
                    return;
                }

                // The returned status code is not read, so a failed upload leaves ErrorImageURI
                // unchanged and shows no message.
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
        /// Same capture and upload flow for a repair-step photo. The part row passed as parameter
        /// is kept in SelectedProductPartOnKind, and the URI lands on SelectedErrorFixDetail.
        /// </summary>
        public ICommand TakeAndUploadFixErrorDetailPictureCommand => new Command(async e =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                SelectedProductPartOnKind = e as JalmeBex_T_ProductPartOnKind;
                await CrossMedia.Current.Initialize();
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                    return;
                }

                var selectaction = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, new[] { "Chọn từ thiết bị", "Chụp ảnh mới" });

                if (selectaction == null)
                {
                    return;
                }
                if (selectaction.Equals("Chụp ảnh mới"))
                {
                    _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        Directory = "Pictures",
                        Name = "myImage.jpg",
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 600,
                    });
                }
                else if (selectaction.Equals("Chọn từ thiết bị"))
                {
                    _mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                    {
                        PhotoSize = PhotoSize.MaxWidthHeight,
                        MaxWidthHeight = 600,
                    });
                }
                else if (selectaction.Equals("Đóng"))
                {
                    return;
                }

                if (_mediaFile == null)
                {
                    return;
                }

                await UploadErrorFixDetailImage(_mediaFile.GetStream());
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
        /// Creates a new ErrorFix from the form with the current store, branch and organisation,
        /// the selected tag and a date-only CollectDateEx. It resets the form once the store
        /// returns an item with a non-empty Id.
        /// </summary>
        public ICommand SaveErrorFixCommand => new Command(async e =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                // SelectedItem.Tag is overwritten at this point by SelectedTagItem.Tag, whatever a
                // scan or search had written into it.
                SelectedItem.Tag = SelectedTagItem.Tag;
                SelectedItem.CollectDateEx = SelectedItem.CollectDate?.ToString("dd-MM-yyyy");

                var addedItem = await DataStore.AddItemAsync(SelectedItem);

                // A non-empty Guid Id counts as success. A null result from AddItemAsync throws
                // here, and the catch drops it without a message.
                if (addedItem.Id != default(Guid))
                {
                    SelectedItem = new JalmeBex_T_ErrorFix();
                    SelectedTagItem = new JalmeBex_T_Tag();
                    _toastService.ShortAlert("Tiếp nhận thành công");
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
        },e1=>{ return true; });

        [Obsolete]
        public ICommand SaveErrorFixDetailCommand => new Command(async e =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                SelectedErrorFixDetail.ChosenCaption = "";
                SelectedErrorFixDetail.ChosenColor = "White";
                SelectedErrorFixDetail.IsDisplayExtra = false;
                SelectedErrorFixDetail.IsCompleted = false;

                ErrorFixDetailItems.Add(SelectedErrorFixDetail);
                SelectedErrorFixDetail = new JalmeBex_T_ErrorFixDetail();

                ErrorFixDetailRowHeight = ErrorFixDetailItems.Count * 139 + 9;

                await PopupNavigation.PopAllAsync(true);

            }
            catch (Exception)
            {
                IsBusy = false;

            }
            finally
            {
                IsBusy = false;
            }
        }, e1 => {
            return true;
        });
        /// <summary>
        /// Leaves a blank form without refilling the collecting person, unlike the refresh action
        /// of ChooseErrorCollectActionCommand.
        /// </summary>
        public ICommand ClearErrorFixCommand => new Command(e =>
        {
            try
            {
                SelectedItem = new JalmeBex_T_ErrorFix();
                SelectedTagItem = new JalmeBex_T_Tag();
            }
            catch (Exception)
            {

            }
        });

        /// <summary>
        /// Opens the customer chooser page for intake; exceptions from the push are not caught
        /// here.
        /// </summary>
        public ICommand ChooseCustomerCommand => new Command(async e =>
        {
            await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Tiếp nhận"));
        });

        /// <summary>
        /// Opens the product-error chooser page; navigation errors are swallowed.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProductErrorCommand => new Command(async e =>
        {
            try
            {

                await Application.Current.MainPage.Navigation.PushAsync(new sApp.Views.JalmeBex_ProductErrorChooseForErrorCollectView("Tiếp nhận"));
            }
            catch (Exception)
            {

            }
        });

        /// <summary>
        /// Closes every open popup at once, not just the top one.
        /// </summary>
        [Obsolete]
        public ICommand ClosePopupCommand => new Command(async e =>
        {
            try
            {
                await PopupNavigation.PopAllAsync();
            }
            catch (Exception)
            {
            }
        });

        /// <summary>
        /// PopAsync is not awaited, so the catch only sees errors raised synchronously by the call.
        /// </summary>
        public ICommand CloseCommand => new Command(e =>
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
        /// Action sheet for the intake form. "Ghi nhận" saves: under the initial page title it
        /// creates a new record with status -1, and under the edit title it updates the existing
        /// one. "Làm mới" discards the form. After a create or refresh, the form is reset with the
        /// current user as collector and IsLoadForErrorCollect is cleared, so the next load
        /// reinitialises it.
        /// </summary>
        public ICommand ChooseErrorCollectActionCommand => new Command(async e =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                string action = await Application.Current.MainPage.DisplayActionSheet("Xử lý tiếp nhận", "Đóng", null, new[] { "Ghi nhận", "Làm mới" });

                if (action == null)
                {
                    return;
                }

                if (action.Equals("Ghi nhận"))
                {

                    if (PageTitle == "Tiếp nhận")
                    {
                        SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        // CollectDateEx is formatted before CollectDate is shifted by seven hours,
                        // so the text keeps the time as entered while CollectDate carries the
                        // shifted value. For example, 08:30 entered gives text ending 08:30:00 and
                        // a CollectDate of 15:30.
                        SelectedItem.CollectDateEx = SelectedItem.CollectDate?.ToString("dd-MM-yyyy HH:mm:ss");
                        SelectedItem.CollectDate = SelectedItem.CollectDate?.AddHours(7);
                        // New intake records start at -1, the status that ErrorWait2AsignItems is
                        // filtered on.
                        SelectedItem.IdFixStatus = -1;

                        var addedItem = await DataStore.AddItemAsync(SelectedItem);

                        if (addedItem.Id != default(Guid))
                        {
                            IsLoadForErrorCollect = false;
                            SelectedItem = new JalmeBex_T_ErrorFix();
                            SelectedTagItem = new JalmeBex_T_Tag();
                            SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                            SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                            _toastService.ShortAlert("Tiếp nhận thành công");
                        }
                    }

                    // An update keeps the record's existing status and dates. On success the form
                    // is reset, but the collector fields are not refilled as they are in the
                    // create branch.
                    if (PageTitle == "Chỉnh sửa tiếp nhận")
                    {
                        if (await DataStore.UpdateItemAsync(SelectedItem))
                        {
                            IsLoadForErrorCollect = false;
                            SelectedItem = new JalmeBex_T_ErrorFix();
                            SelectedTagItem = new JalmeBex_T_Tag();
                            SelectedItem = new JalmeBex_T_ErrorFix();
                            SelectedTagItem = new JalmeBex_T_Tag();
                            _toastService.ShortAlert("Chỉnh sửa thành công");
                        }
                    }
                }
                else if (action.Equals("Làm mới"))
                {
                    // Refresh resets the form and refills the collector from the signed-in user
                    // without touching the store.
                    IsLoadForErrorCollect = false;
                    SelectedItem = new JalmeBex_T_ErrorFix();
                    SelectedTagItem = new JalmeBex_T_Tag();
                    SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                    SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                }


            }
            catch (Exception e1)
            {
                IsBusy = false;
                // Any failure, including a null result from AddItemAsync, is shown as a long toast
                // carrying the exception message.
                _toastService.LongAlert(e1.Message);
            }
            finally
            {
                IsBusy = false;
            }
            
        });

        /// <summary>
        /// Action sheet for the repair form. "Ghi nhận" saves the record as it is, "Hoàn thành"
        /// forces status 3, and "Làm mới" discards it. Saving status 3 by either route requires
        /// every step to have IsCompleted equal to true and stamps FinishFixDate. After the
        /// ErrorFix update succeeds, each step is added to the step store in turn, then the form,
        /// step list and row height are reset.
        /// </summary>
        public ICommand ChooseErrorFixActionCommand => new Command(async e =>
        {
            try
            {
                string action = await Application.Current.MainPage.DisplayActionSheet("Xử lý lỗi", "Đóng", null, new[] { "Ghi nhận", "Hoàn thành", "Làm mới"});

                if (action == null)
                {
                    return;
                }

                if (action.Equals("Ghi nhận"))
                {
                    if (SelectedItem.IdFixStatus == 3)
                    {
                        // A step whose IsCompleted is null counts as unfinished because the test
                        // is != true. An empty step list passes.
                        if (System.Linq.Enumerable.Any(ErrorFixDetailItems.Where(s => s.IsCompleted != true)))
                        {
                            _toastService.ShortAlert("Các bước chưa hoàn thành");
                            return;
                        }
                    }

                    SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    if (SelectedItem.IdFixStatus == 3)
                    {
                        SelectedItem.FinishFixDate = DateTime.Now;
                        SelectedItem.FinishFixDateEx = SelectedItem.FinishFixDate?.ToString("dd-MM-yyyy HH:mm:ss");
                    }
                    // When the update returns false, nothing is reset and no message is shown. The
                    // later action checks do not match this action, so the command simply ends.
                    if (await DataStore.UpdateItemAsync(SelectedItem))
                    {
                        // Steps are saved only after the parent update succeeds, and each gets the
                        // parent Id first. If one add throws, the loop stops, the remaining steps
                        // are not saved and the form is not reset; the catch shows the message.
                        foreach (var item in ErrorFixDetailItems)
                        {
                            item.IdErrorFix = SelectedItem.Id;
                            await DataStoreErrorFixDetail.AddItemAsync(item);
                        }
                        IsLoadForErrorFix = false;
                        SelectedItem = new JalmeBex_T_ErrorFix();
                        ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();
                        ErrorFixDetailRowHeight = ErrorFixDetailItems.Count * 139 + 9;

                        _toastService.ShortAlert("Đã ghi nhận");
                        return;
                    }
                }

                // Forces status 3 regardless of the status chosen earlier, after the same
                // completeness check.
                if (action.Equals("Hoàn thành"))
                {
                    if (System.Linq.Enumerable.Any(ErrorFixDetailItems.Where(s => s.IsCompleted != true)))
                    {
                        _toastService.ShortAlert("Các bước chưa hoàn thành");
                        return;
                    }

                    SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    SelectedItem.IdFixStatus = 3;
                    SelectedItem.FinishFixDate = DateTime.Now;
                    SelectedItem.FinishFixDateEx = SelectedItem.FinishFixDate?.ToString("dd-MM-yyyy HH:mm:ss");

                    if (await DataStore.UpdateItemAsync(SelectedItem))
                    {
                        foreach (var item in ErrorFixDetailItems)
                        {
                            item.IdErrorFix = SelectedItem.Id;
                            await DataStoreErrorFixDetail.AddItemAsync(item);
                        }
                        IsLoadForErrorFix = false;
                        SelectedItem = new JalmeBex_T_ErrorFix();
                        ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();
                        ErrorFixDetailRowHeight = ErrorFixDetailItems.Count * 139 + 9;

                        _toastService.ShortAlert("Đã ghi nhận");

                        return;
                    }
                }

                // Refresh discards the current record without saving; ErrorFixDetailItems is kept
                // as it is.
                if (action.Equals("Làm mới"))
                {
                    IsLoadForErrorFix = false;
                    SelectedItem = new JalmeBex_T_ErrorFix();
                }
            }
            catch (Exception e1)
            {
                _toastService.LongAlert(e1.Message);
            }
        });
        #endregion

        #region Methods

        /// <summary>
        /// Uploads the stream as a block blob named with a new GUID plus ".png" into the container
        /// named by JalmeBexAppUserInfo.StorageContainer. It uses JalmeBexAppUserInfo.StorageKey as
        /// the storage connection string and writes the blob's absolute URI to
        /// SelectedItem.ErrorImageURI. Returns 0 on success and -6 on any exception.
        /// </summary>
        private async Task<long> UploadErrorImage(Stream stream)
        {
            try
            {
                var blobClient = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey).CreateCloudBlobClient();
                var container = blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                // Creates the container on first use; later calls find it already there and
                // continue.
                await container.CreateIfNotExistsAsync();

                // A fresh GUID per upload keeps images from overwriting one another in the shared
                // container.
                var name = Guid.NewGuid().ToString();
                var blockBlob = container.GetBlockBlobReference($"{name}.png");
                await blockBlob.UploadFromStreamAsync(stream);
                SelectedItem.ErrorImageURI = blockBlob.Uri.AbsoluteUri;
            }
            catch
            {
                return -6;
            }
            return 0;
        }
        /// <summary>
        /// Same upload as UploadErrorImage, writing the URI to SelectedErrorFixDetail.ImageURI
        /// instead. If writing the URI fails, the blob has already been stored and the method still
        /// returns -6.
        /// </summary>
        private async Task<long> UploadErrorFixDetailImage(Stream stream)
        {
            try
            {
                var blobClient = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey).CreateCloudBlobClient();
                var container = blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();

                var name = Guid.NewGuid().ToString();
                var blockBlob = container.GetBlockBlobReference($"{name}.png");
                await blockBlob.UploadFromStreamAsync(stream);
                SelectedErrorFixDetail.ImageURI = blockBlob.Uri.AbsoluteUri;
            }
            catch
            {
                return -6;
            }
            return 0;
        }

        /// <summary>
        /// Called with each batch of RFID reads. Each non-empty TagID is reduced through
        /// UString.Right with length 9 and passed to UpdateList unless tagListDict already holds
        /// that key. Exceptions are swallowed, so one bad read does not stop later batches.
        /// </summary>
        public override void TagReadEvent(Com.Zebra.Rfid.Api3.TagData[] aryTags)
        {
            // tagreadlock serialises whole batches. tagListDict has its own lock because
            // UpdateList writes to it from the main thread.
            lock (tagreadlock)
            {
                try
                {
                    if (aryTags == null) return;

                    for (int i = 0; i < aryTags.Length; i++)
                    {
                        
                        if (!string.IsNullOrEmpty(aryTags[i].TagID))
                        {
                            string sTag = UString.Right(aryTags[i].TagID, 9);
                            bool seen;
                            // The key is added only later, on the main thread in UpdateList, after
                            // the tag record loads. A repeat read queued before then reaches Add
                            // with a duplicate key, which throws and is dropped by UpdateList's
                            // catch.
                            lock (tagListDict) { seen = tagListDict.ContainsKey(sTag); }
                            if (!seen)
                            {
                                UpdateList(sTag, aryTags[i].TagSeenCount);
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
        /// Routes one new tag on the main thread according to PageTitle. The assign title only
        /// writes the tag into SelectedItem.Tag and does not record it in tagListDict. The four
        /// listing titles load the tag record, record the key with its seen count and append the
        /// record to that page's list. Any other title does nothing.
        /// </summary>
        private void UpdateList(string tag, int tagSeenCount)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {

                    if (PageTitle == "Gán nhãn mới")
                    {
                        SelectedItem.Tag = tag;
                        return;
                    }
                    if (PageTitle == "Nhập kho sản phẩm")
                    {
                        // If the lookup yields null, tagShow.Tag throws and the catch drops the
                        // read before the key is recorded, so the same tag is tried again on a
                        // later read.
                        var tagShow = await DataStoreTag.GetItemAsync(tag);
                        tagShow.Tag = tag;
                        lock (tagListDict) { tagListDict.Add(tag, tagSeenCount); }
                        InputItems.Add(tagShow);
                        // The height is always computed from CurItems, whichever list received the
                        // tag; for example, three items in CurItems give 204.
                        ProductRowHeight = CurItems.Count * 68;

                        return;
                    }
                    if (PageTitle == "Chuyển kho sản phẩm")
                    {
                        var tagShow = await DataStoreTag.GetItemAsync(tag);
                        tagShow.Tag = tag;
                        lock (tagListDict) { tagListDict.Add(tag, tagSeenCount); }
                        StoreMoveItems.Add(tagShow);
                        ProductRowHeight = CurItems.Count * 68;

                        return;
                    }
                    if (PageTitle == "Cho mượn sản phẩm")
                    {
                        var tagShow = await DataStoreTag.GetItemAsync(tag);
                        tagShow.Tag = tag;
                        lock (tagListDict) { tagListDict.Add(tag, tagSeenCount); }
                        LendItems.Add(tagShow);
                        ProductRowHeight = CurItems.Count * 68;

                        return;
                    }
                    if (PageTitle == "Kiểm kho sản phẩm")
                    {
                        var tagShow = await DataStoreTag.GetItemAsync(tag);
                        tagShow.Tag = tag;
                        lock (tagListDict) { tagListDict.Add(tag, tagSeenCount); }
                        CurItems.Add(tagShow);
                        ProductRowHeight = CurItems.Count * 68;
                    }
                }
                catch
                {
                }


            });
        }

        /// <summary>
        /// Handheld trigger: pressing starts an RFID inventory and releasing stops it, both through
        /// the shared BindableBase.rfidModel.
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
        /// Synchronized locks on this instance, so a stop and a start issued by rapid trigger
        /// events do not run concurrently on the same view model.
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
        /// Reader status events are ignored by this view model.
        /// </summary>
        public override void StatusEvent(Com.Zebra.Rfid.Api3.Events.StatusEventData statusEvent)
        {
        }
        /// <summary>
        /// Connection changes are handled entirely by the base class.
        /// </summary>
        public override void ReaderConnectionEvent(bool connection)
        {
            base.ReaderConnectionEvent(connection);
        }
        #endregion

    }
}
