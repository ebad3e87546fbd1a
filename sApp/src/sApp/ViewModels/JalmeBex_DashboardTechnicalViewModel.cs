/*
 * Backs the technician dashboard and the error collect and error fix screens of a Xamarin.Forms
 * app. It holds error-fix records, their detail steps, messages and RFID-read tags as bindable
 * properties. Load commands pull every record from the data stores, then filter in memory by
 * IdFixStatus and the current user into one collection per status. Action commands change
 * SelectedItem's status and dates, save it through DataStore and move rows between those
 * collections. QR scans and Zebra RFID trigger reads fill SelectedItem or tag lists, and RFID
 * reads are routed by PageTitle. Most commands share IsBusy as a re-entry guard, and the IsLoadFor
 * flags stop a screen's load command from wiping work in progress.
 */
using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm;
using sApp.Views;
using Com.Zebra.Rfid.Api3;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing;
using ZXing.Net.Mobile.Forms;

using Rg.Plugins.Popup.Extensions;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace sApp.ViewModels
{
    /// <summary>
    /// Uses IsBusy, rfidModel and the RFID callbacks inherited from ViewModelBase. Every collection
    /// is created in the constructor, so bindings start with empty lists rather than null. Commands
    /// later replace whole collections instead of clearing them, and each replacement raises its
    /// own change notification.
    /// </summary>
    public class JalmeBex_DashboardTechnicalViewModel : ViewModelBase
    {
        #region Declaration
        private readonly IToastService _toastService;
        private JalmeBex_T_ErrorFix _selectedItem;
        private ObservableCollection<JalmeBex_T_ErrorFix> _items;

        /// <summary>
        /// Static, so every instance of this view model shares one set of already-accepted tag keys
        /// for the app's lifetime. The shown code only adds entries, so a tag accepted once on any
        /// list page is skipped by TagReadEvent afterwards, even on another page. The int value
        /// holds the reader's seen count at the moment the tag was first accepted.
        /// </summary>
        private static Dictionary<string, int> tagListDict = new Dictionary<string, int>();
        private ObservableCollection<JalmeBex_T_Tag> _curItems;
        /// <summary>
        /// Serializes concurrent TagReadEvent calls, so the duplicate check against tagListDict
        /// runs over one batch at a time.
        /// </summary>
        private readonly object tagreadlock = new object();
        /// <summary>
        /// Drives behavior, not only the header: UpdateList routes RFID reads by its exact text,
        /// and ChooseErrorCollectActionCommand uses it to choose between adding and updating. The
        /// default value selects the add branch there.
        /// </summary>
        private string _pageTitle = "Tiếp nhận";
        private ObservableCollection<JalmeBex_T_ProductPartOnKind> _productpartonkinditems;
        private double? _popupwidth;
        private double? _popupheight;
        private ObservableCollection<JalmeBex_T_ProductMaterialOnKind> _productmaterialonkinditems;
        private JalmeBex_T_ProductPartOnKind _selectedproductpartonkind;
        private JalmeBex_T_Product _selectedproduct;
        private ObservableCollection<JalmeBex_T_ProductPartOnTag> _productpartontagitems;
        /// <summary>
        /// Holds the last photo taken or picked in TakeAndUploadFixErrorDetailPictureCommand. Each
        /// new pick overwrites it, and a null result (a cancelled pick) ends that command before
        /// any upload.
        /// </summary>
        private MediaFile _mediaFile;
        private double? _edititempopupwidth;
        private double? _edititempopupheight;
        private bool _isloadforasign;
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
        /// <summary>
        /// Part, material and detail list heights start at 0 and are later set by the load commands
        /// to count * 139 + 9, which gives 9 for an empty list.
        /// </summary>
        private double? _productpartrowheight = 0;
        private double? _productmateialrowheight = 0;
        /// <summary>
        /// Height of one part row. The QR fix scan multiplies it by the number of parts found, so 2
        /// parts give 2 * 139 + 9 = 287.
        /// </summary>
        private double? _itemproductpartrowheight = 139;
        private double? _errorfixdetailrowheight;
        private ObservableCollection<JalmeBex_T_FixStatus> _fixstatusitems;
        private JalmeBex_T_ErrorFixDetail _selectederrorfixdetail;
        private JalmeBex_T_ErrorCollect _selectederrorcollect;
        private string _timecountervalue;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errowait2fixitems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errorfixingitems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errorfixeditems;
        private string _staff;
        private ObservableCollection<JalmeBex_T_Message> _messageitems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errowait2confirmitems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errowait2asigntems;
        private ObservableCollection<JalmeBex_T_ErrorFix> _errorhistoryitems;
        private bool _isloadforerrorcollect;
        /// <summary>
        /// Starts empty. The MessageItems setter and the load commands overwrite it with a message
        /// count as text, which is either a total or an unread count depending on the command.
        /// </summary>
        private string _messagecount = "";
        #endregion

        #region Constructor
        /// <summary>
        /// Creates every bound collection, plus an empty SelectedItem, SelectedTagItem and
        /// SelectedErrorFixDetail, before any command can run. The commands dereference these
        /// objects (for example SelectedItem.Tag) without null checks.
        /// </summary>
        public JalmeBex_DashboardTechnicalViewModel()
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
            MessageItems = new ObservableCollection<JalmeBex_T_Message>();

            // Resolved once here. GotoCartCommand uses it to switch tabs, so
            // JalmeBex_TransTabbedPageViewModel must already be registered with DependencyService
            // when this constructor runs.
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            // Many commands call _toastService without a null check, so IToastService must be
            // registered before this view model is built.
            _toastService = DependencyService.Get<IToastService>();

            var selectedTime = new ObservableCollection<object>();

            IsBusy = false;
        }
        #endregion

        #region Service interface
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        /// <summary>
        /// Each access asks DependencyService for the registered store and falls back to a new
        /// concrete store when none is registered. Without a registration, every use therefore
        /// constructs a fresh instance rather than sharing one. The other store properties below
        /// follow the same pattern.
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
        #endregion

        #region Context methods
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }
        public ObservableCollection<object> SelectedTime
        {
            get => _selectedtime;
            set
            {
                _selectedtime = value;
                RaisePropertyChanged(nameof(SelectedTime));
            }
        }
        public double? PopupWidth
        {
            get => _popupwidth;
            set
            {
                if (SetProperty(ref _popupwidth, value))
                    RaisePropertyChanged(nameof(PopupWidth));
            }
        }
        public double? PopupHeight
        {
            get => _popupheight;
            set
            {
                if (SetProperty(ref _popupheight, value))
                    RaisePropertyChanged(nameof(PopupHeight));
            }
        }
        public double? EditItemPopupWidth
        {
            get => _edititempopupwidth;
            set
            {
                if (SetProperty(ref _edititempopupwidth, value))
                    RaisePropertyChanged(nameof(EditItemPopupWidth));
            }
        }
        public double? EditItemPopupHeight
        {
            get => _edititempopupheight;
            set
            {
                if (SetProperty(ref _edititempopupheight, value))
                    RaisePropertyChanged(nameof(EditItemPopupHeight));
            }
        }

        public double? ItemProductPartRowHeight
        {
            get => _itemproductpartrowheight;
            set
            {
                if (SetProperty(ref _itemproductpartrowheight, value))
                    RaisePropertyChanged(nameof(ItemProductPartRowHeight));
            }
        }
        public double? ProductRowHeight
        {
            get => _productrowheight;
            set
            {
                if (SetProperty(ref _productrowheight, value))
                    RaisePropertyChanged(nameof(ProductRowHeight));
            }
        }
        public double? ProductPartRowHeight
        {
            get => _productpartrowheight;
            set
            {
                if (SetProperty(ref _productpartrowheight, value))
                    RaisePropertyChanged(nameof(ProductPartRowHeight));
            }
        }
        public double? ProductMaterialRowHeight
        {
            get => _productmateialrowheight;
            set
            {
                if (SetProperty(ref _productmateialrowheight, value))
                    RaisePropertyChanged(nameof(ProductMaterialRowHeight));
            }
        }
        public double? ErrorFixDetailRowHeight
        {
            get => _errorfixdetailrowheight;
            set
            {
                if (SetProperty(ref _errorfixdetailrowheight , value))
                    RaisePropertyChanged(nameof(ErrorFixDetailRowHeight));
            }
        }

        public JalmeBex_T_ErrorFix SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }
        public JalmeBex_T_ErrorFixDetail SelectedErrorFixDetail
        {
            get => _selectederrorfixdetail;
            set
            {
                if (SetProperty(ref _selectederrorfixdetail, value))
                    RaisePropertyChanged(nameof(SelectedErrorFixDetail));
            }
        }
        public JalmeBex_T_Tag SelectedTagItem
        {
            get => _selectedTagItem;
            set
            {
                if (SetProperty(ref _selectedTagItem , value))
                    RaisePropertyChanged(nameof(SelectedTagItem));
            }
        }
        public JalmeBex_T_ErrorCollect SelectedErrorCollect
        {
            get => _selectederrorcollect;
            set
            {
                if (SetProperty(ref _selectederrorcollect , value))
                    RaisePropertyChanged(nameof(SelectedErrorCollect));
            }
        }
        
        public JalmeBex_T_ProductKind SelectedProductKind
        {
            get => _selectedproductkind;
            set
            {
                if (SetProperty(ref _selectedproductkind, value))
                    RaisePropertyChanged(nameof(SelectedProductKind));
            }
        }
        public JalmeBex_T_Product SelectedProduct
        {
            get => _selectedproduct;
            set
            {
                if (SetProperty(ref _selectedproduct, value))
                    RaisePropertyChanged(nameof(SelectedProduct));
            }
        }
        public JalmeBex_T_ProductPartOnKind SelectedProductPartOnKind
        {
            get => _selectedproductpartonkind;
            set
            {
                if (SetProperty(ref _selectedproductpartonkind, value))
                    RaisePropertyChanged(nameof(SelectedProductPartOnKind));
            }
        }
        public JalmeBex_T_ProductMaterialOnKind SelectedProductMaterialOnKind
        {
            get => _selectedproductmaterialonkind;
            set
            {
                if (SetProperty(ref _selectedproductmaterialonkind, value))
                    RaisePropertyChanged(nameof(SelectedProductMaterialOnKind));
            }
        }

        public ObservableCollection<JalmeBex_T_Tag> TagAsignItems
        {
            get => _tagasignitems;
            set
            {
                if (SetProperty(ref _tagasignitems, value))
                    RaisePropertyChanged(nameof(TagAsignItems));
            }
        }
        public ObservableCollection<JalmeBex_T_Tag> TagLendItems
        {
            get => _taglenditems;
            set
            {
                if (SetProperty(ref _taglenditems, value))
                    RaisePropertyChanged(nameof(TagLendItems));
            }
        }
       
        public ObservableCollection<JalmeBex_T_ErrorFix> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFixDetail> ErrorFixDetailItems
        {
            get => _errorfixdetailitems;
            set
            {
                if (SetProperty(ref _errorfixdetailitems, value))
                    RaisePropertyChanged(nameof(ErrorFixDetailItems));
            }
        }
        public ObservableCollection<JalmeBex_T_FixStatus> FixStatusItems
        {
            get => _fixstatusitems;
            set
            {
                if (SetProperty(ref _fixstatusitems, value))
                    RaisePropertyChanged(nameof(FixStatusItems));
            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorWait2AsignItems
        {
            get => _errowait2asigntems;
            set
            {
                if (SetProperty(ref _errowait2asigntems, value))
                    RaisePropertyChanged(nameof(ErrorWait2AsignItems));
            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorWait2ConfirmItems
        {
            get => _errowait2confirmitems;
            set
            {
                if (SetProperty(ref _errowait2confirmitems, value))
                    RaisePropertyChanged(nameof(ErrorWait2ConfirmItems));
            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorWait2FixItems
        {
            get => _errowait2fixitems;
            set
            {
                if (SetProperty(ref _errowait2fixitems, value))
                    RaisePropertyChanged(nameof(ErrorWait2FixItems));

            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorFixingItems
        {
            get => _errorfixingitems;
            set
            {
                if (SetProperty(ref _errorfixingitems , value))
                    RaisePropertyChanged(nameof(ErrorFixingItems));

            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorFixedItems
        {
            get => _errorfixeditems;
            set
            {
                if (SetProperty(ref _errorfixeditems, value))
                    RaisePropertyChanged(nameof(ErrorFixedItems));

            }
        }
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorHistoryItems
        {
            get => _errorhistoryitems;
            set
            {
                if (SetProperty(ref _errorhistoryitems,value))
                    RaisePropertyChanged(nameof(ErrorHistoryItems));

            }
        }
        public ObservableCollection<JalmeBex_T_Tag> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged(nameof(CurItems));
            }
        }
        public ObservableCollection<JalmeBex_T_Tag> InputItems
        {
            get => _inputitems;
            set
            {
                if (SetProperty(ref _inputitems, value))
                    RaisePropertyChanged(nameof(InputItems));
            }
        }
        public ObservableCollection<JalmeBex_T_Tag> StoreMoveItems
        {
            get => _storemoveitems;
            set
            {
                if (SetProperty(ref _storemoveitems , value))
                    RaisePropertyChanged(nameof(StoreMoveItems));
            }
        }
        public ObservableCollection<JalmeBex_T_Tag> LendItems
        {
            get => _lenditems;
            set
            {
                if (SetProperty(ref _lenditems , value))
                    RaisePropertyChanged(nameof(LendItems));
            }
        }
        public ObservableCollection<JalmeBex_T_ProductPartOnKind> ProductPartOnKindItems
        {
            get => _productpartonkinditems;
            set
            {
                if (SetProperty(ref _productpartonkinditems, value))
                    RaisePropertyChanged(nameof(ProductPartOnKindItems));
            }
        }
        public ObservableCollection<JalmeBex_T_ProductPartOnTag> ProductPartOnTagItems
        {
            get => _productpartontagitems;
            set
            {
                if (SetProperty(ref _productpartontagitems, value))
                    RaisePropertyChanged(nameof(ProductPartOnTagItems));
            }
        }
       
        public ObservableCollection<JalmeBex_T_ProductMaterialOnKind> ProductMaterialOnKindItems
        {
            get => _productmaterialonkinditems;
            set
            {
                if (SetProperty(ref _productmaterialonkinditems, value))
                    RaisePropertyChanged(nameof(ProductMaterialOnKindItems));
            }
        }
        public ObservableCollection<JalmeBex_T_ProductMaterialOnTag> ProductMaterialOnTagItems
        {
            get => _productmaterialontagitems;
            set
            {
                if (SetProperty(ref _productmaterialontagitems, value))
                    RaisePropertyChanged(nameof(ProductMaterialOnTagItems));
            }
        }
        
        public string TimeCounterValue
        {
            get => _timecountervalue;
            set
            {
                if (SetProperty(ref _timecountervalue, value))
                    RaisePropertyChanged(nameof(TimeCounterValue));
            }
        }
        public bool IsLoadForAsign
        {
            get { return _isloadforasign; }
            set
            {
                if (SetProperty(ref _isloadforasign, value))
                    RaisePropertyChanged(nameof(IsLoadForAsign));
            }
        }
        public bool IsLoadForEdit
        {
            get { return _isloadforedit; }
            set
            {
                if (SetProperty(ref _isloadforedit, value))
                    RaisePropertyChanged(nameof(IsLoadForEdit));
            }
        }
        public bool IsLoadForErrorCollect
        {
            get { return _isloadforerrorcollect; }
            set
            {
                if (SetProperty(ref _isloadforerrorcollect, value))
                    RaisePropertyChanged(nameof(IsLoadForErrorCollect));
            }
        }
        public bool IsLoadForErrorFix
        {
            get { return _isloadforerrorfix; }
            set
            {
                if (SetProperty(ref _isloadforerrorfix, value))
                    RaisePropertyChanged(nameof(IsLoadForErrorFix));
            }
        }

        public string MessageCount
        {
            get => _messagecount;
            set
            {
                if (SetProperty(ref _messagecount, value))
                    RaisePropertyChanged(nameof(MessageCount));
            }
        }
        public string Staff
        {
            get => _staff;
            set
            {
                if (SetProperty(ref _staff, value))
                    RaisePropertyChanged(nameof(Staff));
            }
        }

       
        public ObservableCollection<JalmeBex_T_Message> MessageItems
        {
            get => _messageitems;
            set
            {
                // Besides notifying, the setter refreshes MessageCount from the new collection's
                // size. Later Add calls on that same collection do not pass through here, so
                // commands that fill an empty collection must recount afterwards.
                if (SetProperty(ref _messageitems, value))
                {
                    RaisePropertyChanged(nameof(MessageItems));
                    MessageCount = _messageitems.Count.ToString();                    
                }
            }
        }
        #endregion

        #region Command declaration
        /// <summary>
        /// Toggles the tapped row's extra panel in ErrorWait2AsignItems and collapses all other
        /// rows, so after a tap at most one row is open. Example: rows A, B and C with B open;
        /// tapping A opens A in Wheat and closes B in White, and tapping A again closes it.
        /// </summary>
        public ICommand ExpandErrorWait2AsignCommand =>
       new Command(async (e) =>
       {
           if (IsBusy)
               return;

           IsBusy = true;

           // A parameter that is not a JalmeBex_T_ErrorFix makes SelectedItem null, so the Id
           // comparison below throws. The catch swallows the exception and finally clears IsBusy.
           SelectedItem = e as JalmeBex_T_ErrorFix;

           try
           {
               // All is used only to visit every row. The lambda always returns true, so
               // enumeration never stops early. The same pattern appears in the other Expand and
               // load commands.
               ErrorWait2AsignItems.All(f =>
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
        /// Same single-open toggle as ExpandErrorWait2AsignCommand, applied to
        /// ErrorWait2ConfirmItems. SelectedItem also becomes the tapped row for the accept and
        /// reject actions.
        /// </summary>
        public ICommand ExpandErrorWait2ConfirmCommand =>
       new Command(async (e) =>
       {
           if (IsBusy)
               return;

           IsBusy = true;

           SelectedItem = e as JalmeBex_T_ErrorFix;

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
        /// Same single-open toggle, applied to ErrorWait2FixItems.
        /// </summary>
        public ICommand ExpandErrorWait2FixCommand =>
       new Command(async (e) =>
       {
           if (IsBusy)
               return;

           IsBusy = true;

           SelectedItem = e as JalmeBex_T_ErrorFix;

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
        /// Same single-open toggle, applied to ErrorFixingItems.
        /// </summary>
        public ICommand ExpandErrorFixingCommand =>
        new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            SelectedItem = e as JalmeBex_T_ErrorFix;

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
        /// Same single-open toggle, applied to ErrorFixedItems.
        /// </summary>
        public ICommand ExpandErrorFixedCommand =>
        new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            SelectedItem = e as JalmeBex_T_ErrorFix;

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

        #region Được gọi từ JalmeBex_DashboardTechnicalView ErrorWait
        /// <summary>
        /// Opens the history page for SelectedItem and ignores the command parameter. SelectedItem
        /// is set when a row is tapped through an Expand command, so the page shows whichever
        /// record was tapped last.
        /// </summary>
        [Obsolete]
        public ICommand ViewErrorHistoryCommand =>
        new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ErrorFixHistoryView(SelectedItem));
            }
            catch (Exception)
            {
            }
        });
        /// <summary>
        /// Opens the detail page for SelectedItem, which is also the last row tapped through an
        /// Expand command. Navigation errors are swallowed.
        /// </summary>
        [Obsolete]
        public ICommand ViewErrorFixDetailCommand =>
        new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ErrorFixDetailView(SelectedItem));
            }
            catch (Exception)
            {
            }
        });
        #endregion

        #region Được gọi từ JalmeBex_DashboardTechnicalView ErrorWait2Asign

        /// <summary>
        /// Passes SelectedItem to the staff chooser popup, which slides in from the left and out to
        /// the right. Any failure to show the popup is swallowed.
        /// </summary>
        [Obsolete]
        public ICommand AsignTaskCommand =>
        new Command(async (e) =>
        {            
           try
            {
                var popupPage = new JalmeBex_StaffChooseView("Giao việc" , SelectedItem)
                {
                    Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                    {
                        PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left,
                        PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right
                    }
                };
                await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popupPage);

            }
            catch (Exception)
            { }
        });

        /// <summary>
        /// Looks up the text in SelectedItem.Tag by case-insensitive substring match over every tag
        /// in the store. Exactly one match copies that tag's product, kind, customer and
        /// manufacturer fields into SelectedItem. Zero or several matches open the product chooser
        /// popup instead. Example: "ab12" matches both "AB123" and "XAB12", so the popup opens. A
        /// null Tag throws, and the exception is swallowed.
        /// </summary>
        [Obsolete]
        public ICommand FindTagCommand =>
        new Command(async (e) =>
        {
            try
            {
                ObservableCollection<JalmeBex_T_Tag> tagSearchItems = new ObservableCollection<JalmeBex_T_Tag>((await DataStoreTag.GetItemsAsync()).Where(s => s.Tag.ToUpper().Contains(SelectedItem.Tag.ToUpper())));
          
                if (tagSearchItems.Count == 1)
                {
                    JalmeBex_T_Tag itemTmp = tagSearchItems.FirstOrDefault();
                    SelectedItem.Tag = itemTmp.Tag;
                    SelectedItem.SerialNumber = itemTmp.SerialNumber;
                    SelectedItem.IdProductKind = itemTmp.IdProductKind;
                    SelectedItem.IdProduct = itemTmp.IdProduct;                    
                    SelectedItem.ProductName = itemTmp.ProductName;
                    SelectedItem.IdCustomer = itemTmp.IdCustomer;
                    SelectedItem.CustomerName = itemTmp.CustomerName;
                    SelectedItem.ProductKindName = itemTmp.ProductKindName;
                    SelectedItem.ManufactureName = itemTmp.ManufactureName;
                }
                else
                {
                    var popupPage = new JalmeBex_ProductChoose4TaskFinishView("Hoành thành" , SelectedItem)
                    {
                        Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                        {
                            PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left,
                            PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right
                        }
                    };               
                    await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popupPage);
                }  
            }
            catch (Exception)
            {
            }
        });
        /// <summary>
        /// Closes a waiting-for-assignment record in one step. The collecting person becomes both
        /// assignee and fixer, and assignment, start and finish all get the same timestamp.
        /// IdFixStatus becomes 3, the status the load commands place in ErrorFixedItems. The row
        /// leaves the list only if the store update reports success.
        /// </summary>
        [Obsolete]
        public ICommand FinishTaskCommand =>
        new Command(async (e) =>
        {
            try
            {
                // oldErrorFix is the same object as SelectedItem, so Remove finds the row that was
                // just edited.
                JalmeBex_T_ErrorFix oldErrorFix = SelectedItem;
                SelectedItem.IdAsignPerson = SelectedItem.IdCollectPerson;
                SelectedItem.IdFixPerson = SelectedItem.IdCollectPerson;
                SelectedItem.AsignDate = DateTime.Now;
                // Each date is also kept as text in day-month-year form with 24-hour time. The
                // start and finish texts reuse AsignDate so that all three match exactly.
                SelectedItem.AsignDateEx = SelectedItem.AsignDate?.ToString("dd-MM-yyyy HH:mm:ss");
                SelectedItem.StartFixDate = SelectedItem.AsignDate;
                SelectedItem.StartFixDateEx = SelectedItem.AsignDate?.ToString("dd-MM-yyyy HH:mm:ss");
                SelectedItem.FinishFixDate = SelectedItem.AsignDate;
                SelectedItem.FinishFixDateEx = SelectedItem.AsignDate?.ToString("dd-MM-yyyy HH:mm:ss");
                SelectedItem.IdFixStatus = 3;

                if (await DataStore.UpdateItemAsync(SelectedItem))
                {
                    ErrorWait2AsignItems.Remove(oldErrorFix);
                    _toastService.ShortAlert("Đã ghi nhận");
                }
            }
            catch (Exception)
            {
            }
        });
        #endregion

       
        #region Được gọi từ JalmeBex_DashboardTechnicalView ErrorWait2Confirm
        /// <summary>
        /// Asks for confirmation, then sets IdFixStatus to 1. After a successful update it resets
        /// the row's display state and moves the row from ErrorWait2ConfirmItems to
        /// ErrorWait2FixItems, so the dashboard changes without a reload. A null choice returns at
        /// once, and the cancel caption falls through without changing anything.
        /// </summary>
        [Obsolete]
        public ICommand AcceptTaskCommand =>
        new Command(async (e) =>
        {
            try
            {
                JalmeBex_T_ErrorFix item = e as JalmeBex_T_ErrorFix;                   
                JalmeBex_T_ErrorFix oldItem = item;
                var action = await Application.Current.MainPage.DisplayActionSheet("Nhận công việc?", "Đóng", null, "Đồng ý");
                if (action == null)
                    return;
                if (action == "Đồng ý")
                {
                    // Status 1 is the value the load commands place in ErrorWait2FixItems. The row
                    // is mutated before the update, so a failed update leaves the in-memory object
                    // at 1 while it stays in the confirm list.
                    item.IdFixStatus = 1;
                    if (await DataStore.UpdateItemAsync(item))
                    {
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        ErrorWait2ConfirmItems.Remove(oldItem);
                        ErrorWait2FixItems.Add(item);
                    }
                }
            }
            catch (Exception)
            {
            }
        });
        /// <summary>
        /// On confirmation sets IdFixStatus to -1 and fills Note. After a successful update the row
        /// is removed from both the confirm and fix lists. Remove on a list that lacks the row does
        /// nothing, so the command works from either list. ErrorWait2AsignItems is not touched
        /// here, so the record shows up there on the next load.
        /// </summary>
        [Obsolete]
        public ICommand RejectTaskCommand =>
        new Command(async (e) =>
        {
            try
            {
                JalmeBex_T_ErrorFix item = e as JalmeBex_T_ErrorFix;
                JalmeBex_T_ErrorFix oldItem = item;
                var action = await Application.Current.MainPage.DisplayActionSheet("Từ chối việc?", "Đóng", null, "Đồng ý");
                if (action == null)
                    return;
                if (action == "Đồng ý")
                {
                    item.IdFixStatus = -1;
                    item.Note = "Từ chối việc";
                    if (await DataStore.UpdateItemAsync(item))
                    {
                        ErrorWait2ConfirmItems.Remove(oldItem);
                        ErrorWait2FixItems.Remove(oldItem);
                    }
                }
            }
            catch (Exception)
            {
            }
        });
        /// <summary>
        /// Deletes the record by Id in the store and, only if that succeeds, removes the row from
        /// ErrorWait2AsignItems. A null or wrongly typed parameter returns without touching the
        /// store.
        /// </summary>
        [Obsolete]
        public ICommand DeleteTaskCommand =>
        new Command(async (e) =>
        {
            try
            {
                JalmeBex_T_ErrorFix item = e as JalmeBex_T_ErrorFix;
                if (item == null)
                {
                    return;
                }

                if (await DataStore.DeleteItemAsync(item.Id))
                {
                    ErrorWait2AsignItems.Remove(item);
                }
            }
            catch (Exception)
            {
            }
        });

        #endregion
        

        #region Save Popup Command
        /// <summary>
        /// Sizes the popup to three quarters of the screen in device-independent units and loads
        /// every fix status for the chooser. Example: a 1080 x 1920 pixel screen at density 3 is
        /// 360 x 640 units, giving PopupWidth 270 and PopupHeight 480.
        /// </summary>
        public ICommand LoadFixStatusDataCommand =>
       new Command(async (e) =>
       {
           if (IsBusy)
               return;

           IsBusy = true;
           try
           {
               var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
               var density = mainDisplayInfo.Density;
               var ratio = 3.0 / 4;
               PopupHeight = mainDisplayInfo.Height / density * ratio;
               PopupWidth = mainDisplayInfo.Width / density * ratio;

               // A null result leaves the previous FixStatusItems in place.
               IEnumerable<JalmeBex_T_FixStatus> fixStatusItems = await DataStoreFixStatus.GetItemsAsync();
               if (fixStatusItems != null)
               {
                   FixStatusItems = new ObservableCollection<JalmeBex_T_FixStatus>(fixStatusItems);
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
        /// Starts a fresh detail for the add popup and sizes that popup to three quarters of the
        /// width but only three eighths of the height. A 640-unit-tall screen gives a PopupHeight
        /// of 240.
        /// </summary>
        public ICommand LoadErroFixDetailDataCommand =>
       new Command(async (e) =>
       {
           if (IsBusy)
               return;

           IsBusy = true;
           try
           {
               SelectedErrorFixDetail = new JalmeBex_T_ErrorFixDetail();

               var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
               var density = mainDisplayInfo.Density;
               var height = 3.0 / 8;
               var width = 3.0 / 4;
               PopupHeight = mainDisplayInfo.Height / density * height;
               PopupWidth = mainDisplayInfo.Width / density * width;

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

        #region Save AddOrEdit Command
        /// <summary>
        /// Loads every error-fix record, clears each row's caption, colour and expanded flag, and
        /// publishes the rows in Items newest CollectDate first. A null CollectDate compares lower
        /// than any date, so such rows sort last.
        /// </summary>
        public ICommand LoadErorCollectDataCommand =>
       new Command(async (e) =>
       {
           if (IsBusy)
               return;

           IsBusy = true;
           try
           {
               var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
               var density = mainDisplayInfo.Density;
               var ratio = 3.0 / 4;
               PopupHeight = mainDisplayInfo.Height / density * ratio;
               PopupWidth = mainDisplayInfo.Width / density * ratio;

               string errorFixItemId = string.Empty;

               var errorcollectitems = await DataStore.GetItemsAsync();
               if (errorcollectitems != null)
               {
                   errorcollectitems.All(c =>
                   {
                       c.ChosenCaption = "";
                       c.ChosenColor = "White";
                       c.IsDisplayExtra = false;
                       return true;
                   });
                   Items = new ObservableCollection<JalmeBex_T_ErrorFix>(errorcollectitems.OrderByDescending(s => s.CollectDate));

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
        /// Refreshes all messages, not filtered by user, along with their group keys, the message
        /// count and the current staff name. It then loads every error-fix record and keeps only
        /// IdFixStatus -1 in ErrorWait2AsignItems. The other status lists keep whatever they held
        /// before.
        /// </summary>
        public ICommand LoadTaskAsignDataCommand =>
       new Command(async (e) =>
       {
           if (IsBusy)
               return;

           IsBusy = true;
           try
           {
               #region
               var messageitems = await DataStoreMessage.GetItemsAsync();

               messageitems.All(f =>
               {
                   // GroupDateEx is derived from MessageTime via UString.Left with length 10. Rows
                   // that yield the same value share a group key.
                   f.GroupDateEx = UString.Left(f.MessageTime, 10);
                   return true;
               });

               MessageItems = new ObservableCollection<JalmeBex_T_Message>(messageitems);
               // The count here is the total number of messages, read or unread.
               // LoadTaskDataCommand counts only unread messages for the current user.
               MessageCount = MessageItems.Count().ToString();
               Staff = JalmeBexAppUserInfo.CurUser.Staff;


               #endregion

               var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
               var density = mainDisplayInfo.Density;
               var ratio = 3.0 / 4;
               PopupHeight = mainDisplayInfo.Height / density * ratio;
               PopupWidth = mainDisplayInfo.Width / density * ratio;

               string errorFixItemId = string.Empty;

               var erroritems = await DataStore.GetItemsAsync();
               if (erroritems != null)
               {
                   erroritems.All(f =>
                   {
                       // Error rows are grouped by a key derived the same way from CollectDateEx.
                       f.GroupDateEx = UString.Left(f.CollectDateEx, 10);
                       return true;
                   });

                   ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdFixStatus == -1));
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
        /// Loads messages and every error-fix record without any per-user filter. Records are split
        /// by IdFixStatus: -1 into ErrorWait2AsignItems, 0 into ErrorWait2ConfirmItems, 1 into
        /// ErrorWait2FixItems, 2 into ErrorFixingItems and 3 into ErrorFixedItems. A record with
        /// any other status appears in none of the lists.
        /// </summary>
        public ICommand LoadAllTaskDataCommand =>
       new Command(async (e) =>
       {
           if (IsBusy)
               return;
           IsBusy = true;
           try
           {
               #region // Message
               var messageitems = await DataStoreMessage.GetItemsAsync();
               // Assigning an empty collection first makes the setter set MessageCount to "0". The
               // Adds below bypass the setter, which is why the count is recomputed after the
               // loop.
               MessageItems = new ObservableCollection<JalmeBex_T_Message>();
               foreach (JalmeBex_T_Message message in messageitems)
               {
                   message.GroupDateEx = UString.Left(message.MessageTime, 10);
                   MessageItems.Add(message);
               }

               MessageCount = MessageItems.Count().ToString();
               Staff = JalmeBexAppUserInfo.CurUser.Staff;

               #endregion

               #region // ErrorFix
               var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
               var density = mainDisplayInfo.Density;
               var ratio = 3.0 / 4;
               PopupHeight = mainDisplayInfo.Height / density * ratio;
               PopupWidth = mainDisplayInfo.Width / density * ratio;

               string errorFixItemId = string.Empty;

               var erroritems = await DataStore.GetItemsAsync();
               if (erroritems != null)
               {
                   erroritems.All(s =>
                   {
                       s.GroupDateEx = UString.Left(s.CollectDateEx, 10);
                       return true;
                   });
                   ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdFixStatus == -1));
                   ErrorWait2ConfirmItems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdFixStatus == 0));
                   ErrorWait2FixItems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdFixStatus == 1));
                   ErrorFixingItems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdFixStatus == 2));
                   ErrorFixedItems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdFixStatus == 3));
               }
               #endregion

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
        /// Loads the current user's own dashboard. It shows only messages addressed to that user,
        /// an unread count in MessageCount, and only error-fix records whose IdFixPerson is that
        /// user, newest CollectDate first. Every row's display state is reset. The five status
        /// lists are filled from the filtered, sorted list, and because Where keeps order, each
        /// list stays newest first.
        /// </summary>
        public ICommand LoadTaskDataCommand =>
        new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                #region // Message
                var messageitems = await DataStoreMessage.GetItemsAsync();
                // The MessageItems setter first sets MessageCount to this user's total. The next
                // line overwrites it with the unread count. Example: 5 messages for the user, 2 of
                // them with IsRead false, leave MessageCount at "2".
                MessageItems = new ObservableCollection<JalmeBex_T_Message>(messageitems.Where(s => s.IdPerson == JalmeBexAppUserInfo.CurUser.IdPerson));                                
                MessageCount = messageitems.Where(s => s.IsRead == false && s.IdPerson == JalmeBexAppUserInfo.CurUser.IdPerson).Count().ToString();
                Staff = JalmeBexAppUserInfo.CurUser.Staff;

                #endregion

                #region // ErrorFix
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var ratio = 3.0 / 4;
                PopupHeight = mainDisplayInfo.Height / density * ratio;
                PopupWidth = mainDisplayInfo.Width / density * ratio;

                string errorFixItemId = string.Empty;

                var errorfixitems = await DataStore.GetItemsAsync();
                errorfixitems = new ObservableCollection<JalmeBex_T_ErrorFix>(errorfixitems.OrderByDescending(s => s.CollectDate));

                if (errorfixitems != null)
                {
                    // Compared against CurUser.IdPerson, so records not yet assigned to a fixer
                    // drop out here before bucketing.
                    errorfixitems = new ObservableCollection<JalmeBex_T_ErrorFix>(errorfixitems.Where(s => s.IdFixPerson == JalmeBexAppUserInfo.CurUser.IdPerson));

                    // The group key source depends on status. Records at -1 or 0 group by
                    // CollectDateEx, and records at 1, 2 or 3 group by AsignDateEx. Any other
                    // status keeps whatever GroupDateEx it already had.
                    errorfixitems.All(s =>
                    {
                        if (s.IdFixStatus == -1)
                        {
                            s.GroupDateEx = UString.Left(s.CollectDateEx, 10);
                        }else if (s.IdFixStatus == 0)
                        {
                            s.GroupDateEx = UString.Left(s.CollectDateEx, 10);
                        }
                        else if (s.IdFixStatus == 1)
                        {
                            s.GroupDateEx = UString.Left(s.AsignDateEx, 10);
                        }
                        else if (s.IdFixStatus == 2)
                        {
                            s.GroupDateEx = UString.Left(s.AsignDateEx, 10);
                        }
                        else if (s.IdFixStatus == 3)
                        {
                            s.GroupDateEx = UString.Left(s.AsignDateEx, 10);
                        }
                        s.ChosenColor = "White";
                        s.IsDisplayExtra = false;

                        return true;
                    });

                    ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>(errorfixitems.Where(s => s.IdFixStatus == -1));
                    ErrorWait2ConfirmItems = new ObservableCollection<JalmeBex_T_ErrorFix>(errorfixitems.Where(s => s.IdFixStatus == 0));
                    ErrorWait2FixItems = new ObservableCollection<JalmeBex_T_ErrorFix>(errorfixitems.Where(s => s.IdFixStatus == 1));
                    ErrorFixingItems = new ObservableCollection<JalmeBex_T_ErrorFix>(errorfixitems.Where(s => s.IdFixStatus == 2));
                    ErrorFixedItems = new ObservableCollection<JalmeBex_T_ErrorFix>(errorfixitems.Where(s => s.IdFixStatus == 3));
                }
                #endregion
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
        /// Fills ErrorHistoryItems with every record that shares SelectedItem's IdProductError,
        /// each grouped by a key derived from its collection date. SelectedItem must be set before
        /// this runs; a null SelectedItem throws inside the filter, and the exception is swallowed.
        /// </summary>
        public ICommand LoadErorHistoryDataCommand =>
       new Command(async (e) =>
       {
           if (IsBusy)
               return;

           IsBusy = true;
           try
           {
               var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
               var density = mainDisplayInfo.Density;
               var ratio = 3.0 / 4;
               PopupHeight = mainDisplayInfo.Height / density * ratio;
               PopupWidth = mainDisplayInfo.Width / density * ratio;

               var erroritems = await DataStore.GetItemsAsync();
               if (erroritems != null)
               {
                   erroritems.All(s =>
                   {
                       s.GroupDateEx = UString.Left(s.CollectDateEx, 10);
                       return true;
                   });
                   ErrorHistoryItems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdProductError == SelectedItem.IdProductError));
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
        /// Builds the same per-user view as LoadTaskDataCommand, with three differences.
        /// MessageCount is the user's total message count, not the unread count. The records are
        /// neither sorted nor reset in display state. Every record groups by CollectDateEx
        /// regardless of status.
        /// </summary>
        public ICommand LoadMessageDataCommand =>
       new Command(async (e) =>
       {
           if (IsBusy)
               return;

           IsBusy = true;
           try
           {

               #region
               var messageitems = await DataStoreMessage.GetItemsAsync();

               MessageItems = new ObservableCollection<JalmeBex_T_Message>();

               foreach (JalmeBex_T_Message message in messageitems)
               {
                   if (message.IdPerson == JalmeBexAppUserInfo.CurUser.IdPerson)
                   {
                       message.GroupDateEx = UString.Left(message.MessageTime, 10);
                       MessageItems.Add(message);
                   }
               }

               MessageCount = MessageItems.Count().ToString();
               Staff = JalmeBexAppUserInfo.CurUser.Staff;

               #endregion

               var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
               var density = mainDisplayInfo.Density;
               var ratio = 3.0 / 4;
               PopupHeight = mainDisplayInfo.Height / density * ratio;
               PopupWidth = mainDisplayInfo.Width / density * ratio;

               string errorFixItemId = string.Empty;

               var erroritems = await DataStore.GetItemsAsync();
               if (erroritems != null)
               {
                   // The fixer filter is applied before bucketing, so all five lists hold only the
                   // current user's work.
                   erroritems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdFixPerson == JalmeBexAppUserInfo.CurUser.IdPerson));

                   erroritems.All(f =>
                   {
                       f.GroupDateEx = UString.Left(f.CollectDateEx, 10);
                       return true;
                   });
                   ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdFixStatus == -1));
                   ErrorWait2ConfirmItems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdFixStatus == 0));
                   ErrorWait2FixItems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdFixStatus == 1));
                   ErrorFixingItems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdFixStatus == 2));
                   ErrorFixedItems = new ObservableCollection<JalmeBex_T_ErrorFix>(erroritems.Where(s => s.IdFixStatus == 3));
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

        #region Được gọi từ JalmeBex_TransTabbedPage
        /// <summary>
        /// Opens the message page. IsBusy blocks a second push while the first one is still being
        /// awaited.
        /// </summary>
        public ICommand Navigate2NotificationCommand =>
            new Command(async (e) =>
            {
                try
                {
                    if (IsBusy)
                        return;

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
        /// Raises IsLoadForErrorFix before switching to tab index 3. If LoadDataForErrorFixCommand
        /// runs on that switch, it returns at its guard, so it neither clears the part, material
        /// and detail lists nor restamps the fixer.
        /// </summary>
        public ICommand GotoCartCommand =>
       new Command(async (e) =>
       {
           IsLoadForErrorFix = true;

           VmJalmeBex_TransTabbedPageViewModel.TabIndex = 3;
           VmJalmeBex_TransTabbedPageViewModel.GoToTab();

           return;
       });
        #endregion

        #region Được gọi từ JalmeBex_DashboardTechnicalView
        /// <summary>
        /// Pushes the error-fix page for SelectedItem, which must already be chosen, for example
        /// through an Expand command.
        /// </summary>
        public ICommand ProccessErrorFixCommand =>
        new Command(async (e) =>
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ErrorFixView(SelectedItem));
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
        #endregion
        #region Được gọi từ JalmeBex_ErrorFixDetailView
        public ICommand ReplacteProductPartOnFixDetailCommand =>
        new Command(async (e) =>
        {
        });

        #endregion

        #region Load Data Command
        /// <summary>
        /// Only resizes the popup to three quarters of the screen. No data is loaded.
        /// </summary>
        public ICommand LoadMessageDataCommnad =>
        new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var ratio = 3.0 / 4;
                PopupHeight = mainDisplayInfo.Height / density * ratio;
                PopupWidth = mainDisplayInfo.Width / density * ratio;

                string errorFixItemId = string.Empty;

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
        /// Runs once per collection session. IsLoadForErrorCollect stays true until
        /// ChooseErrorCollectActionCommand saves or resets the form, so revisiting the page keeps a
        /// partly filled SelectedItem. When it does run, it stamps the current user as collector,
        /// empties the part, material and detail lists, and sets their heights to 0 * 139 + 9 = 9.
        /// It then opens only section A.
        /// </summary>
        public ICommand LoadDataForErrorCollectCommand =>
        new Command(async (e) =>
        {
            if (IsBusy)
                return;
            if (IsLoadForErrorCollect)
                return;

            IsBusy = true;
            // The flag is set before the try, so even a load that throws counts as done until
            // ChooseErrorCollectActionCommand resets it.
            IsLoadForErrorCollect = true;

            try
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var ratio = 3.0 / 4;
                PopupHeight = mainDisplayInfo.Height / density * ratio;
                PopupWidth = mainDisplayInfo.Width / density * ratio;

                SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                ProductPartRowHeight = ProductPartOnKindItems.Count * 139 + 9;
                ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();
                ProductMaterialRowHeight = ProductMaterialOnKindItems.Count * 139 + 9;
                ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();
                ErrorFixDetailRowHeight = ErrorFixDetailItems.Count * 139 + 9;

                // The chevron icon is set together with the flag so the section header shows the
                // expanded state. Sections B to E start closed.
                IsAExpanded = true;
                IsAExpandedIcon = IconFont.ChevronDoubleUp;

                IsBExpanded = false;
                IsCExpanded = false;
                IsDExpanded = false;
                IsEExpanded = false;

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
        /// Counterpart of LoadDataForErrorCollectCommand for the fix screen. It stamps the current
        /// user as fixer and empties the part, material and detail lists with heights of 9.
        /// IsLoadForErrorFix keeps it from running again until ChooseErrorFixActionCommand saves,
        /// finishes or resets, or GotoCartCommand raises the flag in advance.
        /// </summary>
        public ICommand LoadDataForErrorFixCommand =>
        new Command(async (e) =>
        {
            if (IsBusy)
                return;
            if (IsLoadForErrorFix)
                return;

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
                var ratio = 3.0 / 4;
                PopupHeight = mainDisplayInfo.Height / density * ratio;
                PopupWidth = mainDisplayInfo.Width / density * ratio;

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

        #endregion

        #region Scan QR Command
        /// <summary>
        /// Pushes a ZXing scanner page and attaches a result handler. The command itself finishes
        /// right after the push and clears IsBusy. The handler runs later, on the main thread, for
        /// each decoded frame.
        /// </summary>
        public ICommand ScanQR4ErrorCollectCommand =>
        new Command(async (e) =>
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                string sQR = string.Empty;
                ZXingScannerPage scanner = new ZXingScannerPage();
                scanner.Title = "Quét tiếp nhận lỗi";
                await Application.Current.MainPage.Navigation.PushAsync(scanner);

                scanner.OnScanResult += (result) =>
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        sQR = result.Text;

                        // Only 20-character codes are accepted. Anything else is ignored and the
                        // scanner keeps running.
                        if (sQR.Length != 20)
                        {
                            return;
                        }
                        // IsScanning acts as a once-only latch. The first accepted result turns it
                        // off, so frames already queued to the main thread return here instead of
                        // popping the page twice.
                        if (!scanner.IsScanning)
                        {
                            return;
                        }
                        scanner.IsScanning = false;
                        await Application.Current.MainPage.Navigation.PopAsync();

                        // The scanned text is used directly as the tag key. An unknown code closes
                        // the scanner but leaves SelectedItem unchanged, with no message.
                        JalmeBex_T_Tag tagItem = await DataStoreTag.GetItemAsync(sQR);

                        if (tagItem != null)
                        {
                            SelectedItem.Tag = tagItem.Tag;
                            SelectedItem.SerialNumber = tagItem.SerialNumber;
                            SelectedItem.IdProductKind = tagItem.IdProductKind;
                            SelectedItem.IdProduct = tagItem.IdProduct;                            
                            SelectedItem.ProductName = tagItem.ProductName;
                            SelectedItem.IdCustomer = tagItem.IdCustomer;
                            SelectedItem.CustomerName = tagItem.CustomerName;
                            SelectedItem.ProductKindName = tagItem.ProductKindName;
                            SelectedItem.ManufactureName = tagItem.ManufactureName;
                        }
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
        /// Scans a code to start or resume a fix. The code must exist as a tag. If an error-fix
        /// record is stored under it, that record must not be at status 0 or 3; it then becomes
        /// SelectedItem, and the first scan starts the fix clock. With no record, the tag's data
        /// are copied into the current SelectedItem instead. Either path starts a one-second
        /// elapsed-time timer and loads the parts registered on that tag in the current store.
        /// </summary>
        public ICommand ScanQR4ErrorFixCommand =>
        new Command(async (e) =>
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                string sQR = string.Empty;
                ZXingScannerPage scanner = new ZXingScannerPage();
                scanner.Title = "Quét xử lý lỗi";
                await Application.Current.MainPage.Navigation.PushAsync(scanner);

                scanner.OnScanResult += (result) =>
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        sQR = result.Text;

                        if (sQR.Length != 20)
                        {
                            return;
                        }

                        if (!scanner.IsScanning)
                        {
                            return;
                        }
                        scanner.IsScanning = false;
                        await Application.Current.MainPage.Navigation.PopAsync();

                        JalmeBex_T_Tag tagItem = await DataStoreTag.GetItemAsync(sQR);

                        if(tagItem == null)
                        {
                            _toastService.ShortAlert("Mã thẻ không tồn tại trong hệ thống. Hãy quét chọn sản phẩm khác");
                            return;
                        }

                        // The same scanned code is passed as the key for the error-fix lookup, so
                        // a record is found only if it is stored under that tag value.
                        JalmeBex_T_ErrorFix errorItem = await DataStore.GetItemAsync(sQR);

                        if (errorItem != null)
                        {
                            // Status 0 records must first go through AcceptTaskCommand, and status
                            // 3 records are finished. Both stop here with a toast before
                            // SelectedItem is replaced.
                            if (errorItem.IdFixStatus == 0)
                            {
                                _toastService.ShortAlert("Chưa nhận việc. Hãy nhận việc trước khi xử lý");
                                return;
                            }
                            if (errorItem.IdFixStatus == 3)
                            {
                                _toastService.ShortAlert("Công việc đã hoàn thành. Hãy quét chọn sản phẩm khác.");
                                return;
                            }
                            SelectedItem = errorItem;
                            // The condition is true only while StartFixDate is null. Only the
                            // first scan sets the start time, moves the record to status 2 and
                            // saves it. Later scans keep the original start, so the clock measures
                            // from the first scan.
                            if (!(SelectedItem.StartFixDate != null))
                            {
                                SelectedItem.StartFixDate = DateTime.Now;
                                SelectedItem.StartFixDateEx = SelectedItem.StartFixDate?.ToString("dd-MM-yyyy HH:mm:ss");
                                SelectedItem.IdFixStatus = 2;
                                SelectedItem.FixStatusName = "Đang xử lý";
                                await DataStore.UpdateItemAsync(SelectedItem);
                            }

                            // The callback returns true, so the timer repeats every second for the
                            // life of the app. Each scan that reaches this point starts its own
                            // timer, and all of them write the same TimeCounterValue.
                            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    try
                                    {
                                        // Hours come from TotalHours cast to int, so 26 hours show
                                        // as 26 rather than the Hours component 2. A null
                                        // StartFixDate throws on Value, and the empty catch skips
                                        // that tick.
                                        var elapsedTime = DateTime.Now - SelectedItem.StartFixDate.Value;
                                        TimeCounterValue = String.Format("{0}:{1}:{2}", (int)elapsedTime.TotalHours, elapsedTime.Minutes, elapsedTime.Seconds);            
                                        // The final text joins hours, minutes and seconds with
                                        // colons, each passed through AddZeroBefore. An elapsed 1
                                        // h 5 min 7 s is built from the parts 1, 5 and 7.
                                        TimeCounterValue = ((int)elapsedTime.TotalHours).ToString().AddZeroBefore(0) + ":" + elapsedTime.Minutes.ToString().AddZeroBefore(0) + ":" + elapsedTime.Seconds.ToString().AddZeroBefore(0);
                                    }
                                    catch (Exception){}
                                });
                                return true;
                            });

                            // Loads every part-on-tag row and keeps those for the current store
                            // and the scanned tag. Each kept row is copied into a
                            // JalmeBex_T_ProductPartOnKind so the part list can show it.
                            // ProductPartOnTagItems keeps the full, unfiltered list.
                            IEnumerable<JalmeBex_T_ProductPartOnTag> items = await DataStoreProductPartOnTag.GetItemsAsync();
                            ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(items);
                            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                            foreach (JalmeBex_T_ProductPartOnTag item in items)
                            {
                                if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id && item.Tag == SelectedItem.Tag)
                                {
                                    item.ChosenCaption = "";
                                    item.ChosenColor = "White";
                                    item.IsDisplayExtra = false;
                                    JalmeBex_T_ProductPartOnKind itemTmp = new JalmeBex_T_ProductPartOnKind()
                                    {
                                        Id = item.Id,
                                        IdProductKind = item.IdProductKind,
                                        IdProductPart = item.IdProductPart,
                                        ProductPartCode = item.ProductPartCode,
                                        ProductPartName = item.ProductPartName,
                                        SerialNumber = item.SerialNumber,
                                        ImageURI = item.ImageURI
                                    };
                                    ProductPartOnKindItems.Add(itemTmp);
                                }
                            }
                            // Height grows with the part count: 3 parts at the default 139 per row
                            // give 3 * 139 + 9 = 426.
                            double count = ProductPartOnKindItems.Count;
                            double? h1 = (count * ItemProductPartRowHeight);
                            double h2 = 9;
                            ProductPartRowHeight = h1 + h2;
                        }
                        else
                        {
                            // With no stored record, the scan fills the current SelectedItem from
                            // the tag's customer, product and warranty fields. It then runs the
                            // same start, timer and part loading as the found-record branch.
                            if(tagItem != null)
                            {
                                SelectedItem.Tag = tagItem.Tag;
                                SelectedItem.IdCustomer = tagItem.IdCustomer;
                                SelectedItem.IdProduct = tagItem.IdProduct;
                                SelectedItem.ProductKindName = tagItem.ProductKindName;
                                SelectedItem.ProductName = tagItem.ProductName;
                                SelectedItem.ManufactureName = tagItem.ManufactureName;
                                SelectedItem.WarrantyEndDateEx = tagItem.WarrantyEndDateEx;

                                // As above, only an unset StartFixDate is stamped, so the update
                                // runs once per record.
                                if (!(SelectedItem.StartFixDate != null))
                                {
                                    SelectedItem.StartFixDate = DateTime.Now;
                                    SelectedItem.StartFixDateEx = SelectedItem.StartFixDate?.ToString("dd-MM-yyyy HH:mm:ss");
                                    SelectedItem.IdFixStatus = 2;
                                    SelectedItem.FixStatusName = "Đang xử lý";
                                    await DataStore.UpdateItemAsync(SelectedItem);
                                }

                                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        try
                                        {
                                            var elapsedTime = DateTime.Now - SelectedItem.StartFixDate.Value;
                                            TimeCounterValue = String.Format("{0}:{1}:{2}", (int)elapsedTime.TotalHours, elapsedTime.Minutes, elapsedTime.Seconds);
                                            TimeCounterValue = ((int)elapsedTime.TotalHours).ToString().AddZeroBefore(0) + ":" + elapsedTime.Minutes.ToString().AddZeroBefore(0) + ":" + elapsedTime.Seconds.ToString().AddZeroBefore(0);
                                        }
                                        catch (Exception) { }
                                    });
                                    return true;
                                });

                                IEnumerable<JalmeBex_T_ProductPartOnTag> items = await DataStoreProductPartOnTag.GetItemsAsync();
                                ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>(items);
                                ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
                                foreach (JalmeBex_T_ProductPartOnTag item in items)
                                {
                                    if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id && item.Tag == SelectedItem.Tag)
                                    {
                                        item.ChosenCaption = "";
                                        item.ChosenColor = "White";
                                        item.IsDisplayExtra = false;
                                        JalmeBex_T_ProductPartOnKind itemTmp = new JalmeBex_T_ProductPartOnKind()
                                        {
                                            Id = item.Id,
                                            IdProductKind = item.IdProductKind,
                                            IdProductPart = item.IdProductPart,
                                            ProductPartCode = item.ProductPartCode,
                                            ProductPartName = item.ProductPartName,
                                            SerialNumber = item.SerialNumber,
                                            ImageURI = item.ImageURI
                                        };
                                        ProductPartOnKindItems.Add(itemTmp);
                                    }
                                }

                                double count = ProductPartOnKindItems.Count;
                                double? h1 = (count * ItemProductPartRowHeight);
                                double h2 = 9;
                                ProductPartRowHeight = h1 + h2;


                            }
                        }

                    });
                // IsBusy is cleared here, before the scan result arrives, so other commands are
                // not blocked while the scanner page is open.
                IsBusy = false;
            }
            catch (Exception exp)
            {
                // Errors thrown before the handler is attached, such as a failed push of the
                // scanner page, reach this catch and are shown as a toast. The handler runs after
                // this command has returned.
                _toastService.ShortAlert(exp.Message);
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        });
        #endregion

        #region Search Tag Command
        /// <summary>
        /// Same lookup as FindTagCommand: one case-insensitive substring match copies the tag's
        /// data into SelectedItem, and zero or several matches open the product chooser popup.
        /// </summary>
        [Obsolete]
        public ICommand SearchQR4CollectErrorCommand =>
        new Command(async (e) =>
        {
            try
            {
                ObservableCollection<JalmeBex_T_Tag> tagSearchItems =
                    new ObservableCollection<JalmeBex_T_Tag>((await DataStoreTag.GetItemsAsync()).Where
                    (s => s.Tag.ToUpper().Contains(SelectedItem.Tag.ToUpper())));

                if (tagSearchItems.Count == 1)
                {
                    JalmeBex_T_Tag itemTmp = tagSearchItems.FirstOrDefault();
                    SelectedItem.Tag = itemTmp.Tag;
                    SelectedItem.SerialNumber = itemTmp.SerialNumber;
                    SelectedItem.IdProductKind = itemTmp.IdProductKind;
                    SelectedItem.IdProduct = itemTmp.IdProduct;
                    SelectedItem.ProductName = itemTmp.ProductName;
                    SelectedItem.IdCustomer = itemTmp.IdCustomer;
                    SelectedItem.CustomerName = itemTmp.CustomerName;
                    SelectedItem.ProductKindName = itemTmp.ProductKindName;
                    SelectedItem.ManufactureName = itemTmp.ManufactureName;
                }
                else
                {
                    var popupPage = new JalmeBex_ProductChoose4TaskFinishView("Hoành thành", SelectedItem)
                    {
                        Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                        {
                            PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left,
                            PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right
                        }
                    };
                    await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popupPage);
                }
            }
            catch (Exception)
            {
            }
        });

        #endregion

        #region Error fix detail command
        /// <summary>
        /// Opens the detail add popup. Its can-execute always returns true, so the button is never
        /// disabled.
        /// </summary>
        [Obsolete]
        public ICommand AddErrorFixDetailCommand =>
        new Command(async (e) =>
        {
            try
            {
                var popupPage = new JalmeBex_ErrorFixDetailAddView()
                {
                    Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                    {
                        PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left,
                        PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right
                    }
                };
                await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popupPage);
            }
            catch (Exception)
            {
            }
        }, (e) => { return true; });
        /// <summary>
        /// Removes the detail only from the in-memory list. Details reach the store only when
        /// ChooseErrorFixActionCommand saves, so a removed step is simply never written.
        /// </summary>
        public ICommand DeleteErrorFixDetailCommand =>
       new Command(async (e) =>
       {
           try
           {
               JalmeBex_T_ErrorFixDetail item = e as JalmeBex_T_ErrorFixDetail;
               if (item == null)
               {
                   return;
               }
               ErrorFixDetailItems.Remove(item);
           }
           catch (Exception)
           {
           }
       });

        /// <summary>
        /// Opens the fix status chooser popup. SaveFixStatusCommand receives the choice made there.
        /// </summary>
        [Obsolete]
        public ICommand ChooseFixStatusCommand =>
        new Command(async (e) =>
        {
            try
            {
                var popupPage = new JalmeBex_ErrorFixStatusView()
                {
                    Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
                    {
                        PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left,
                        PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right
                    }
                };
                await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popupPage);
            }
            catch (Exception)
            {
            }
        });
        /// <summary>
        /// Copies the chosen status's Id and Name onto SelectedItem and closes every popup. Nothing
        /// is saved until ChooseErrorFixActionCommand runs. A parameter that is not a status throws
        /// on fixStatus.Id, which is swallowed and leaves the popup open.
        /// </summary>
        [Obsolete]
        public ICommand SaveFixStatusCommand =>
        new Command(async (e) =>
        {

            try
            {
                JalmeBex_T_FixStatus fixStatus = e as JalmeBex_T_FixStatus;

                SelectedItem.IdFixStatus = fixStatus.Id;
                SelectedItem.FixStatusName = fixStatus.Name;

                await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync();

            }
            catch (Exception)
            {
            }
        });

        #endregion

        #region Export, Import command
        /// <summary>
        /// Lets the user take or pick a photo, scaled so its longer side is at most 600, and
        /// uploads it with UploadErrorImage. That method writes the resulting URL to
        /// SelectedItem.ErrorImageURI. The part passed in is kept in SelectedProductPartOnKind, but
        /// the upload does not use it.
        /// </summary>
        public ICommand TakeAndUploadFixErrorDetailPictureCommand =>
        new Command(async (e) =>
        {
            try
            {
                if (IsBusy)
                    return;
                IsBusy = true;

                SelectedProductPartOnKind = e as JalmeBex_T_ProductPartOnKind;

                // Initialize is awaited first, before the availability flags and the photo calls
                // are read.
                await CrossMedia.Current.Initialize();

                // The camera check comes before the choice is shown, so a device without a camera
                // gets the alert even when picking from the gallery would have been chosen.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                    return;
                }

                var action = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh linh kiện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");

                if (action == null)
                    return;

                if (action.Equals("Chụp ảnh mới"))
                {
                    // New photos are stored with a fixed directory and file name; the returned
                    // MediaFile is what gets uploaded.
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
                        MaxWidthHeight = 600

                    });
                }
                else if (action.Equals("Đóng"))
                    return;
                if (_mediaFile == null)
                    return;

                var Result = await UploadErrorImage(_mediaFile.GetStream());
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
        /// Uploads the stream to Azure Blob Storage as a block blob named with a new GUID and a
        /// .png suffix. The connection string comes from JalmeBexAppUserInfo.StorageKey and the
        /// container name from JalmeBexAppUserInfo.StorageContainer, and the container is created
        /// if it does not exist. On success the blob's absolute URI goes to
        /// SelectedItem.ErrorImageURI and 0 is returned. Any exception returns -6 and leaves the
        /// URI as it was.
        /// </summary>
        private async Task<long> UploadErrorImage(Stream stream)
        {
            try
            {
                CloudStorageAccount _account = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                CloudBlobClient _blobClient = _account.CreateCloudBlobClient();
                CloudBlobContainer container = _blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();
                // A fresh GUID per upload keeps blob names from clashing, so a new image does not
                // replace an earlier one.
                var filename = Guid.NewGuid().ToString();
                CloudBlockBlob blockBlob = container.GetBlockBlobReference(filename + ".png");
                await blockBlob.UploadFromStreamAsync(stream);
                SelectedItem.ErrorImageURI = blockBlob.Uri.AbsoluteUri;

                return 0;
            }
            catch
            {
                return -6;
            }
        }
        /// <summary>
        /// Same upload as UploadErrorImage, but the URI is stored on
        /// SelectedErrorFixDetail.ImageURI. It also returns 0 on success and -6 on any exception.
        /// </summary>
        private async Task<long> UploadErrorFixDetailImage(Stream stream)
        {
            try
            {
                CloudStorageAccount _account = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                CloudBlobClient _blobClient = _account.CreateCloudBlobClient();
                CloudBlobContainer container = _blobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();
                var filename = Guid.NewGuid().ToString();
                CloudBlockBlob blockBlob = container.GetBlockBlobReference(filename + ".png");
                await blockBlob.UploadFromStreamAsync(stream);
                SelectedErrorFixDetail.ImageURI = blockBlob.Uri.AbsoluteUri;

                return 0;
            }
            catch
            {
                return -6;
            }
        }
        /// <summary>
        /// Stamps SelectedItem with the current store's shop, branch and organization, takes the
        /// tag from SelectedTagItem, formats CollectDate as date-only text and adds the record. A
        /// returned Id equal to default means the add produced no record, so the form is kept.
        /// Otherwise the form is cleared for the next entry.
        /// </summary>
        public ICommand SaveErrorFixCommand =>
      new Command(async (e) =>
      {
          try
          {
              if (IsBusy)
                  return;

              SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
              SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
              SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
              SelectedItem.Tag = SelectedTagItem.Tag;
              // Date only here (dd-MM-yyyy). ChooseErrorCollectActionCommand includes the time as
              // well.
              SelectedItem.CollectDateEx = SelectedItem.CollectDate?.ToString("dd-MM-yyyy");

              if ((await DataStore.AddItemAsync(SelectedItem)).Id != default)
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
      }, (e) => { return true; });
        /// <summary>
        /// Adds the popup's detail to the in-memory list as not completed and starts a new blank
        /// detail for the next entry. The list height grows with it: a third detail gives 3 * 139 +
        /// 9 = 426. All popups are then closed.
        /// </summary>
        [Obsolete]
        public ICommand SaveErrorFixDetailCommand =>
       new Command(async (e) =>
       {
           try
           {
               if (IsBusy)
                   return;
               IsBusy = true;

               SelectedErrorFixDetail.ChosenCaption = "";
               SelectedErrorFixDetail.ChosenColor = "White";
               SelectedErrorFixDetail.IsDisplayExtra = false;
               SelectedErrorFixDetail.IsCompleted = false;
               ErrorFixDetailItems.Add(SelectedErrorFixDetail);
               SelectedErrorFixDetail = new JalmeBex_T_ErrorFixDetail();
               ErrorFixDetailRowHeight = ErrorFixDetailItems.Count * 139 + 9;

               await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync();
           }
           catch (Exception)
           {
               IsBusy = false;
           }
           finally
           {
               IsBusy = false;
           }

       }, (e) => { return true; });
        /// <summary>
        /// Resets the form to a blank record and tag. The collecting or fixing person is not
        /// refilled here.
        /// </summary>
        public ICommand ClearErrorFixCommand =>
       new Command((e) =>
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
        #endregion

        /// <summary>
        /// Pushes the customer chooser, passing the collect caption; its can-execute always returns
        /// true.
        /// </summary>
        public ICommand ChooseCustomerCommand =>
       new Command(async (e) =>
       {
           await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Tiếp nhận"));

       }, (e) => { return true; });

        [Obsolete]
        public ICommand ChooseProductErrorCommand =>
        new Command(async (e) =>
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ProductErrorChooseForErrorCollectView());
            }
            catch (Exception)
            {
            }
        });

        /// <summary>
        /// Closes every open popup with animation and swallows errors.
        /// </summary>
        [Obsolete]
        public ICommand ClosePopupCommand =>
        new Command(async (e) =>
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
        /// Pops the current page without awaiting the pop.
        /// </summary>
        public ICommand CloseCommand =>
        new Command((e) =>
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
        /// Action sheet for the collect form: the first choice saves and the second clears the
        /// form. Both reset IsLoadForErrorCollect so LoadDataForErrorCollectCommand runs again.
        /// PageTitle decides whether saving adds a new record or updates an existing one, and any
        /// other title does nothing on save.
        /// </summary>
        public ICommand ChooseErrorCollectActionCommand =>
       new Command(async (e) =>
       {
           try
           {
               if (IsBusy)
                   return;

               var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý tiếp nhận", "Đóng", null, "Ghi nhận", "Làm mới");

               if (action == null)
                   return;

               if (action.Equals("Ghi nhận"))
               {
                   if (PageTitle == "Tiếp nhận")
                   {
                       SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                       SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                       SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                       // CollectDateEx is formatted before CollectDate is shifted by 7 hours. The
                       // text keeps the entered time while the stored DateTime is 7 hours later:
                       // an entry at 08:00 is saved with the text 08:00:00 and a CollectDate of
                       // 15:00.
                       SelectedItem.CollectDateEx = SelectedItem.CollectDate?.ToString("dd-MM-yyyy HH:mm:ss");
                       SelectedItem.CollectDate = SelectedItem.CollectDate?.AddHours(7.0);
                       // New collections start at -1, the status the load commands place in
                       // ErrorWait2AsignItems.
                       SelectedItem.IdFixStatus = -1;
                       // An Id still at default means the add failed, so the form and flag stay as
                       // they are and the user can retry.
                       if ((await DataStore.AddItemAsync(SelectedItem)).Id != default)
                       {
                           IsLoadForErrorCollect = false;
                           SelectedItem = new JalmeBex_T_ErrorFix();
                           SelectedTagItem = new JalmeBex_T_Tag();

                           SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                           SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                           _toastService.ShortAlert("Tiếp nhận thành công");
                       }
                   }
                   else if (PageTitle == "Chỉnh sửa tiếp nhận")
                   {
                       // Editing writes SelectedItem as it stands, keeping its status and dates.
                       // On success the form is cleared, but the collecting person is not refilled
                       // as it is in the add branch.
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
                   IsLoadForErrorCollect = false;
                   SelectedItem = new JalmeBex_T_ErrorFix();
                   SelectedTagItem = new JalmeBex_T_Tag();

                   // The cleared form is pre-filled with the current user as collector, as after a
                   // successful add.
                   SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                   SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;
               }

           }
           catch (Exception exp)
           {
               IsBusy = false;
               _toastService.LongAlert(exp.Message);
           }
           finally
           {
               IsBusy = false;
           }
       });
        /// <summary>
        /// Action sheet for the fix form with three outcomes. Saving keeps the chosen status, but
        /// if that status is already 3 it still requires every step to be done and records the
        /// finish time. Finishing forces status 3. In both cases the record is updated first; only
        /// after that is each detail added to the detail store with IdErrorFix set to the record's
        /// Id. The form, the detail list and IsLoadForErrorFix are then reset. Resetting clears
        /// only SelectedItem and the flag.
        /// </summary>
        public ICommand ChooseErrorFixActionCommand =>
       new Command(async (e) =>
       {
           try
           {
               var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý lỗi", "Đóng", null, "Ghi nhận", "Hoàn thành", "Làm mới");

               if (action == null)
               {
                   return;
               }

               if (action.Equals("Ghi nhận"))
               {
                   if (SelectedItem.IdFixStatus == 3)
                   {
                       // IsCompleted != true counts null as unfinished, while an empty detail list
                       // passes. Example: steps marked true and null are blocked, and no steps at
                       // all is allowed.
                       if (ErrorFixDetailItems.Where(s => s.IsCompleted != true).Any())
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

                   if (await DataStore.UpdateItemAsync(SelectedItem))
                   {
                       // Details are linked through the parent's Id, so they are written only
                       // after the parent update succeeds.
                       foreach (JalmeBex_T_ErrorFixDetail errorFixDetailItem in ErrorFixDetailItems)
                       {
                           errorFixDetailItem.IdErrorFix = SelectedItem.Id;

                           await DataStoreErrorFixDetail.AddItemAsync(errorFixDetailItem);
                       }
                       IsLoadForErrorFix = false;
                       SelectedItem = new JalmeBex_T_ErrorFix();
                       ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();
                       ErrorFixDetailRowHeight = ErrorFixDetailItems.Count * 139 + 9;
                       _toastService.ShortAlert("Đã ghi nhận");
                   }

               }
               else if (action.Equals("Hoàn thành"))
               {
                   // Same completion rule as the save branch, but applied unconditionally because
                   // this branch always sets status 3.
                   if (ErrorFixDetailItems.Where(s => s.IsCompleted != true).Any())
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
                       foreach (JalmeBex_T_ErrorFixDetail errorFixDetailItem in ErrorFixDetailItems)
                       {
                           errorFixDetailItem.IdErrorFix = SelectedItem.Id;

                           await DataStoreErrorFixDetail.AddItemAsync(errorFixDetailItem);
                       }
                       IsLoadForErrorFix = false;
                       SelectedItem = new JalmeBex_T_ErrorFix();
                       ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();
                       ErrorFixDetailRowHeight = ErrorFixDetailItems.Count * 139 + 9;
                       _toastService.ShortAlert("Đã ghi nhận");
                   }

               }
               else if (action.Equals("Làm mới"))
               {
                   IsLoadForErrorFix = false;
                   SelectedItem = new JalmeBex_T_ErrorFix();
               }

           }
           catch (Exception exp)
           {
               _toastService.LongAlert(exp.Message);
           }
       });
        #endregion

        #region Method declaration
        /// <summary>
        /// Receives each batch from the RFID reader. Under tagreadlock, every non-empty TagID is
        /// reduced with Right(9) to the key used everywhere else, and a key not yet in tagListDict
        /// is handed to UpdateList. A null batch and any exception are ignored.
        /// </summary>
        public override void TagReadEvent(TagData[] aryTags)
        {

            lock (tagreadlock)
            {
                try
                {
                    if (aryTags == null)
                    {
                        return;
                    }
                    string tag;
                    for (int index = 0; index < aryTags.Length; index++)
                    {
                        if (!string.IsNullOrEmpty(aryTags[index].TagID))
                        {
                            tag = aryTags[index].TagID.Right(9);
                            // Keys are added to tagListDict inside UpdateList, not here, and only
                            // on the list pages. On the label-assign page no key is ever stored,
                            // so every read of any tag reaches UpdateList and overwrites
                            // SelectedItem.Tag.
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
        /// Runs on the main thread and routes the tag by PageTitle. On the label-assign page it
        /// only sets SelectedItem.Tag. On the four list pages it loads the tag record, records the
        /// key in tagListDict and appends the record to that page's list. Titles matching none of
        /// these do nothing.
        /// </summary>
        private void UpdateList(string tag, int tagSeenCount)
        {
            Device.BeginInvokeOnMainThread(
                async () =>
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

                            // If the store has no record for the tag, newTag is null and the next
                            // line throws. The catch swallows the exception before the key is
                            // stored, so the same tag is tried again on a later read.
                            JalmeBex_T_Tag newTag = await DataStoreTag.GetItemAsync(tag);
                            newTag.Tag = tag;
                            tagListDict.Add(tag, tagSeenCount);
                            InputItems.Add(newTag);
                            ProductRowHeight = CurItems.Count * 68;
                            return;
                        }
                        if (PageTitle == "Chuyển kho sản phẩm")
                        {

                            JalmeBex_T_Tag newTag = await DataStoreTag.GetItemAsync(tag);
                            newTag.Tag = tag;
                            tagListDict.Add(tag, tagSeenCount);
                            StoreMoveItems.Add(newTag);
                            ProductRowHeight = CurItems.Count * 68;
                            return;
                        }
                        if (PageTitle == "Cho mượn sản phẩm")
                        {

                            JalmeBex_T_Tag newTag = await DataStoreTag.GetItemAsync(tag);
                            newTag.Tag = tag;
                            tagListDict.Add(tag, tagSeenCount);
                            LendItems.Add(newTag);
                            ProductRowHeight = CurItems.Count * 68;
                            return;
                        }
                        if (PageTitle == "Kiểm kho sản phẩm")
                        {

                            JalmeBex_T_Tag newTag = await DataStoreTag.GetItemAsync(tag);
                            newTag.Tag = tag;
                            tagListDict.Add(tag, tagSeenCount);
                            CurItems.Add(newTag);
                            // ProductRowHeight is CurItems' count times 68, so 5 counted tags give
                            // 340.
                            ProductRowHeight = CurItems.Count * 68;
                            return;
                        }

                    }
                    catch
                    {
                    }
                });
        }
        /// <summary>
        /// Maps the handheld trigger to inventory: pressing starts reading through rfidModel and
        /// releasing stops it. Tags read in between arrive through TagReadEvent.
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
        /// Synchronized locks on this instance, so a start and a stop from quick trigger presses
        /// cannot run at the same time. It uses a different lock from tagreadlock.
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
            var evType = statusEvent.StatusEventType;
        }
        /// <summary>
        /// Forwards connection changes to the base class with no extra handling here.
        /// </summary>
        public override void ReaderConnectionEvent(bool connection)
        {
            base.ReaderConnectionEvent(connection);
        }

        #endregion
    }
}
