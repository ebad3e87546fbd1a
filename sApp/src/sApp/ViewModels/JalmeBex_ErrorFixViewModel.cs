/*
 * Runs the screens for taking in a faulty product, handing its repair to staff, carrying out the
 * repair and browsing history and messages, all from one bindable view model that the assembly
 * attribute below registers with DependencyService. Commands fetch records from the JalmeBex data
 * stores, split error-fix records into lists by IdFixStatus (-1, 0, 1, 2 and 3, with 3 and above
 * also forming the work history), and write changes back before they move or drop entries in the
 * local lists. The Selected* properties carry the record being edited between pages and popups, so
 * a load, scan or choose command has to fill SelectedItem, SelectedErrorFixItem or
 * SelectedErrorFixDetail before a save command reads it. IsBusy and the IsLoadFor* flags block
 * re-entry and repeat loads, and the Zebra RFID callbacks at the end send read tags into lists
 * chosen by PageTitle.
 */
#region

using Com.Zebra.Rfid.Api3;
using Com.Zebra.Rfid.Api3.Events;
using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm;
using sApp.Views;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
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
using ZXing.Net.Mobile.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_ErrorFixViewModel))]

#endregion

namespace sApp.ViewModels
{
    /// <summary>
    /// Derives from ViewModelBase, whose SetProperty, RaisePropertyChanged and IsBusy members the
    /// properties and commands below use, and whose RFID callbacks TagReadEvent, HHTriggerEvent,
    /// StatusEvent and ReaderConnectionEvent it overrides.
    /// </summary>
    public class JalmeBex_ErrorFixViewModel : ViewModelBase
    {
        #region Init

        #region Constructor

        /// <summary>
        /// Plain auto-properties with no change notification, unlike the SetProperty-backed
        /// properties below. A binding keeps the value it first read until something else makes it
        /// read again.
        /// </summary>
        public string ErrorFileIcon { get; set; }
        public GridLength ReportExpandLayout { get; set; }

        /// <summary>
        /// Gives SelectedItem, the other selected error-fix, step and tag entries, and every list
        /// bound by the views an empty object first. The first binding pass and the first command
        /// therefore find objects rather than null. SelectedErrorCollect, SelectedProductKind,
        /// SelectedProduct and the two product-kind selections are not created here and start as
        /// null.
        /// </summary>
        public JalmeBex_ErrorFixViewModel()
        {
            // Init
            SelectedItem = new JalmeBex_T_ErrorFix();
            SelectedTagItem= new JalmeBex_T_Tag();
            SelectedErrorFixDetail = new JalmeBex_T_ErrorFixDetail();
            SelectedHistoryItem = new JalmeBex_T_ErrorFix();
            SelectedErrorFixItem = new JalmeBex_T_ErrorFix();

            SelectedProductPartOnTag = new JalmeBex_T_ProductPartOnTag();


            // Items is filled by LoadErorCollectDataCommand. Until then the binding shows this
            // empty list rather than null.
            Items = new ObservableCollection<JalmeBex_T_ErrorFix>();

            TagAsignItems = new ObservableCollection<JalmeBex_T_Tag>();
            TagLendItems = new ObservableCollection<JalmeBex_T_Tag>();
            CurItems = new ObservableCollection<JalmeBex_T_Tag>();

            // The part and material lists are replaced with new empty lists by the two
            // LoadDataFor* commands, which also reset their row heights.
            ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();
            ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();

            ProductPartOnTagItems = new ObservableCollection<JalmeBex_T_ProductPartOnTag>();
            ProductMaterialOnTagItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnTag>();
            InputItems = new ObservableCollection<JalmeBex_T_Tag>();
            StoreMoveItems = new ObservableCollection<JalmeBex_T_Tag>();
            LendItems = new ObservableCollection<JalmeBex_T_Tag>();
            // The step list starts empty and is rebuilt whenever a load, scan or save command
            // works on a repair record.
            ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();

            FixStatusItems = new ObservableCollection<JalmeBex_T_FixStatus>();



            // The five status lists and the history list are replaced as a whole by the task
            // loaders. The task commands add or remove single entries after a successful store
            // call.
            ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>();
            ErrorWait2ConfirmItems = new ObservableCollection<JalmeBex_T_ErrorFix>();
            ErrorWait2FixItems = new ObservableCollection<JalmeBex_T_ErrorFix>();
            ErrorFixingItems = new ObservableCollection<JalmeBex_T_ErrorFix>();
            ErrorFixedItems = new ObservableCollection<JalmeBex_T_ErrorFix>();
            ErrorHistoryItems = new ObservableCollection<JalmeBex_T_ErrorFix>();
            MessageItems = new ObservableCollection<JalmeBex_T_Message>();


            // Read once and kept. GotoCartCommand writes TabIndex on this object and calls
            // GoToTab. DependencyService.Get with no argument returns a shared global instance, so
            // other code asking for the type the same way gets this same object.
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();

            // The readonly toast service is fetched once. Every command that reports a validation
            // failure or a success message goes through it.
            _toastService = DependencyService.Get<IToastService>();



            new ObservableCollection<object>();


            // Starts idle so the first command that checks IsBusy is allowed to run.
            IsBusy = false;
        }

        #endregion Constructor
        #endregion Init

        #region Properties

        #region ViewModels

        /// <summary>
        /// Set in the constructor. It is a settable property, so replacing it changes which tabbed
        /// page GotoCartCommand switches.
        /// </summary>
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }

        #endregion ViewModels

        #region DataStore

        /// <summary>
        ///     Data Store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFix> DataStore =>
                    DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFix>>() ??
                    new JalmeBex_ErrorFixDataStore();

        /// <summary>
        ///     Data Store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ErrorCollect> DataStoreErrorCollect =>
                    DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorCollect>>() ??
                    new JalmeBex_ErrorCollectDataStore();

        /// <summary>
        ///     Data Store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFixDetail> DataStoreErrorFixDetail =>
                    DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFixDetail>>() ??
                    new JalmeBex_ErrorFixDetailDataStore();

        /// <summary>
        ///     Data Store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_FixStatus> DataStoreFixStatus =>
                    DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_FixStatus>>() ??
                    new JalmeBex_FixStatusDataStore();

        /// <summary>
        ///     Data Store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Tag> DataStoreTag =>
                    DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Tag>>() ??
                    new JalmeBex_TagDataStore();

        /// <summary>
        ///     Data Store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Message> DataStoreMessage =>
                    DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Message>>() ??
                    new JalmeBex_MessageDataStore();

        /// <summary>
        ///     Data Store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ProductKind> DataStoreProductKind =>
                    DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductKind>>() ??
                    new JalmeBex_ProductKindDataStore();

        /// <summary>
        ///     Data Store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind> DataStoreProductPartOnKind =>
                    DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnKind>>() ??
                    new JalmeBex_ProductPartOnKindDataStore();

        /// <summary>
        ///     Data Store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag> DataStoreProductPartOnTag =>
                    DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartOnTag>>() ??
                    new JalmeBex_ProductPartOnTagDataStore();

        /// <summary>
        ///     Data Store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag> DataStoreProductMaterialOnTag =>
                    DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductMaterialOnTag>>() ??
                    new JalmeBex_ProductMaterialOnTagDataStore();

        /// <summary>
        ///     Data Store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList> DataStoreReceiveOrderList =>
                    DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReceiveOrderList>>() ??
                    new JalmeBex_ReceiveOrderListDataStore();

        /// <summary>
        ///     Data Store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ProductPartReplace> DataStoreProductPartReplace =>
                    DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductPartReplace>>() ??
                    new JalmeBex_ProductPartReplaceDataStore();

        #endregion DataStore


        #region Variables

        /// <summary>
        /// Shows the short and long alerts. The commands use it for validation messages, success
        /// messages and caught exception texts.
        /// </summary>
        private readonly IToastService _toastService;

        /// <summary>
        /// Holds the photo from the last capture or pick in the two picture commands. It is a field
        /// shared by both, so each command overwrites it before testing it for null.
        /// </summary>
        private MediaFile _mediaFile;
              
        /// <summary>
        /// Starts as "Tiếp nhận". ChooseErrorCollectActionCommand compares it with that value and
        /// with "Chỉnh sửa tiếp nhận" to choose between adding and updating. UpdateList compares it
        /// with five titles to decide where an RFID tag goes. A title matching none of those makes
        /// both of them ignore their input.
        /// </summary>
        private string _pageTitle = "Tiếp nhận";

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                // RaisePropertyChanged runs only when SetProperty returns true. The same pattern
                // backs nearly every property below, so an assignment that SetProperty does not
                // report as a change raises nothing extra.
                if (SetProperty(ref _pageTitle, value)) RaisePropertyChanged("PageTitle");
            }
        }

        private string _callfrom;

        public string CallFrom
        {
            get => _callfrom;
            set
            {
                if (SetProperty(ref _callfrom, value)) RaisePropertyChanged("CallFrom");
            }
        }


        private ObservableCollection<object> _selectedtime;
        /// <summary>
        /// Unlike the properties around it, this skips SetProperty. Assigning it raises
        /// SelectedTime every time, even when the same collection is set again.
        /// </summary>
        public ObservableCollection<object> SelectedTime
        {
            get
            {
                return _selectedtime;
            }
            set 
            { 
                 _selectedtime = value;
                RaisePropertyChanged("SelectedTime");

            }
        }

         double? _popupwidth;
        /// <summary>
        /// Written by the load commands as the display width in device-independent units times a
        /// ratio. It stays null until one of them has run.
        /// </summary>
        public double? PopupWidth
        {
            get => _popupwidth;
            set
            {
                if (SetProperty(ref _popupwidth, value)) RaisePropertyChanged("PopupWidth");
            }
        }


        double? _popupheight;
        /// <summary>
        /// Written with PopupWidth by the same load commands. Some of them use a different ratio
        /// for height than for width.
        /// </summary>
        public double? PopupHeight
        {
            get => _popupheight;
            set
            {
                if (SetProperty(ref _popupheight, value)) RaisePropertyChanged("PopupHeight");
            }
        }

         double? _edititempopupwidth;
        public double? EditItemPopupWidth
        {
            get => _edititempopupwidth;
            set
            {
                if (SetProperty(ref _edititempopupwidth, value)) RaisePropertyChanged("EditItemPopupWidth");
            }
        }


        double? _edititempopupheight;
        public double? EditItemPopupHeight
        {
            get => _edititempopupheight;
            set
            {
                if (SetProperty(ref _edititempopupheight, value)) RaisePropertyChanged("EditItemPopupHeight");
            }
        }

        /// <summary>
        /// Defaults to 139, the per-row height of the error-fix detail list. The load, scan and
        /// search commands set ErrorFixDetailRowHeight to count × this value + 9. Other commands
        /// multiply by the literal 139 instead of reading this property.
        /// </summary>
        double? _itemproductpartrowheight = 139;
        public double? ItemProductPartRowHeight
        {
            get => _itemproductpartrowheight;
            set
            {
                if (SetProperty(ref _itemproductpartrowheight, value)) RaisePropertyChanged("ItemProductPartRowHeight");
            }
        }

        double? _productrowheight;
        /// <summary>
        /// Set by UpdateList after an RFID tag is added, as the count of CurItems times 68. It
        /// stays null until the first tag is listed.
        /// </summary>
        public double? ProductRowHeight
        {
            get => _productrowheight;
            set
            {
                if (SetProperty(ref _productrowheight, value)) RaisePropertyChanged("ProductRowHeight");
            }
        }

        /// <summary>
        /// Starts at 0. The collect and repair load commands set it to list count × 139 + 9, which
        /// is 9 for the lists they have just emptied.
        /// </summary>
        double? _productpartrowheight =0;
        public double? ProductPartRowHeight
        {
            get => _productpartrowheight;
            set
            {
                if (SetProperty(ref _productpartrowheight, value)) RaisePropertyChanged("ProductPartRowHeight");
            }
        }

        /// <summary>
        /// Follows the same rule as ProductPartRowHeight, applied to ProductMaterialOnKindItems.
        /// </summary>
        double? _productmateialrowheight = 0;
        public double? ProductMaterialRowHeight
        {
            get => _productmateialrowheight;
            set
            {
                if (SetProperty(ref _productmateialrowheight, value)) RaisePropertyChanged("ProductMaterialRowHeight");
            }
        }

        /// <summary>
        /// Height for the step list: count × row height + 9, so 3 steps give 3 × 139 + 9 = 426. The
        /// commands that load, add or reset ErrorFixDetailItems set it again, because the
        /// collection gives no height update by itself.
        /// </summary>
        double? _errorfixdetailrowheight;
        public double? ErrorFixDetailRowHeight
        {
            get => _errorfixdetailrowheight;
            set
            {
                if (SetProperty(ref _errorfixdetailrowheight, value)) RaisePropertyChanged("ErrorFixDetailRowHeight");
            }
        }

        /// <summary>
        /// Its Tag and IdCustomer choose the rows LoadErorHistoryDataCommand shows. An empty or
        /// null Tag gives an empty history.
        /// </summary>
        JalmeBex_T_ErrorFix _selectedhistoryitem;
        /// <summary>
        ///     Biến chứa entry hiện tại
        /// </summary>
        public JalmeBex_T_ErrorFix SelectedHistoryItem
        {
            get => _selectedhistoryitem;
            set
            {
                if (SetProperty(ref _selectedhistoryitem, value)) RaisePropertyChanged("SelectedHistoryItem");
            }
        }


        /// <summary>
        /// The error-fix record used by the intake and task screens. The Expand commands set it
        /// from the tapped row, the scan and search commands fill its product and customer fields,
        /// and the save commands add or update it. After a successful save it is replaced by a new
        /// empty record.
        /// </summary>
        JalmeBex_T_ErrorFix _selectedItem;
        /// <summary>
        ///     Biến chứa entry hiện tại
        /// </summary>
        public JalmeBex_T_ErrorFix SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value)) RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// The record on the repair screen. LoadDataForErrorFixCommand and the scan and search
        /// commands assign SelectedItem to it, so the two properties then refer to one object. A
        /// field set through either one then shows through both until one of them is replaced.
        /// </summary>
        JalmeBex_T_ErrorFix _selectederrorfixitem;
        /// <summary>
        ///     Biến chứa entry hiện tại
        /// </summary>
        public JalmeBex_T_ErrorFix SelectedErrorFixItem
        {
            get => _selectederrorfixitem;
            set
            {
                if (SetProperty(ref _selectederrorfixitem, value)) RaisePropertyChanged("SelectedErrorFixItem");
            }
        }

        /// <summary>
        /// The step being edited in the step popup. SaveErrorFixDetailCommand appends it to
        /// ErrorFixDetailItems and replaces it. UploadErrorFixDetailImage writes its ImageURI, and
        /// SaveProductPartReplaceCommand writes its Note.
        /// </summary>
        JalmeBex_T_ErrorFixDetail _selectederrorfixdetail;
        /// <summary>
        ///     Biến chứa entry hiện tại
        /// </summary>
        public JalmeBex_T_ErrorFixDetail SelectedErrorFixDetail
        {
            get => _selectederrorfixdetail;
            set
            {
                if (SetProperty(ref _selectederrorfixdetail, value)) RaisePropertyChanged("SelectedErrorFixDetail");
            }
        }


        /// <summary>
        /// The tag from the last lookup of the repair scan and search commands. SaveErrorFixCommand
        /// copies its Tag onto SelectedItem, so it must hold the intended tag before that save
        /// runs.
        /// </summary>
        JalmeBex_T_Tag _selectedTagItem;
        /// <summary>
        ///     Biến chứa entry hiện tại
        /// </summary>
        public JalmeBex_T_Tag SelectedTagItem
        {
            get => _selectedTagItem;
            set
            {
                if (SetProperty(ref _selectedTagItem, value)) RaisePropertyChanged("SelectedTagItem");
            }
        }


        JalmeBex_T_ErrorCollect _selectederrorcollect;
        /// <summary>
        ///     Biến chứa entry hiện tại
        /// </summary>
        public JalmeBex_T_ErrorCollect SelectedErrorCollect
        {
            get => _selectederrorcollect;
            set
            {
                if (SetProperty(ref _selectederrorcollect, value)) RaisePropertyChanged("SelectedErrorCollect");
            }
        }

        JalmeBex_T_ProductKind _selectedproductkind;

        /// <summary>
        ///     Biến chứa entry hiện tại
        /// </summary>
        public JalmeBex_T_ProductKind SelectedProductKind
        {
            get => _selectedproductkind;
            set
            {
                if (SetProperty(ref _selectedproductkind, value)) RaisePropertyChanged("SelectedProductKind");
            }
        }

        JalmeBex_T_Product _selectedproduct;
        /// <summary>
        ///     Biến chứa entry hiện tại
        /// </summary>
        public JalmeBex_T_Product SelectedProduct
        {
            get => _selectedproduct;
            set
            {
                if (SetProperty(ref _selectedproduct, value)) RaisePropertyChanged("SelectedProduct");
            }
        }


        JalmeBex_T_ProductPartOnKind _selectedproductpartonkind;
        /// <summary>
        ///     Biến chứa entry hiện tại
        /// </summary>
        public JalmeBex_T_ProductPartOnKind SelectedProductPartOnKind
        {
            get => _selectedproductpartonkind;
            set
            {
                if (SetProperty(ref _selectedproductpartonkind, value)) RaisePropertyChanged("SelectedProductPartOnKind");
            }
        }

        /// <summary>
        /// The part picked for replacement. ChooseProductPartCommand sets it and moves its serial
        /// to OldSerialNumber. SaveProductPartReplaceCommand writes it back to the store and logs
        /// the swap from its two serials.
        /// </summary>
        JalmeBex_T_ProductPartOnTag _selectedproductpartontag;
        /// <summary>
        ///     Biến chứa entry hiện tại
        /// </summary>
        public JalmeBex_T_ProductPartOnTag SelectedProductPartOnTag
        {
            get => _selectedproductpartontag;
            set
            {
                if (SetProperty(ref _selectedproductpartontag, value)) RaisePropertyChanged("JalmeBex_T_ProductPartOnTag");
            }
        }


        JalmeBex_T_ProductMaterialOnKind _selectedproductmaterialonkind;
        /// <summary>
        ///     Biến chứa entry hiện tại
        /// </summary>
        public JalmeBex_T_ProductMaterialOnKind SelectedProductMaterialOnKind
        {
            get => _selectedproductmaterialonkind;
            set
            {
                if (SetProperty(ref _selectedproductmaterialonkind, value)) RaisePropertyChanged("SelectedProductMaterialOnKind");
            }
        }




        private ObservableCollection<JalmeBex_T_Tag> _tagasignitems;
        public ObservableCollection<JalmeBex_T_Tag> TagAsignItems
        {
            get => _tagasignitems;
            set
            {
                if (SetProperty(ref _tagasignitems, value)) RaisePropertyChanged("TagAsignItems");
            }
        }

        private ObservableCollection<JalmeBex_T_Tag> _taglenditems;
        public ObservableCollection<JalmeBex_T_Tag> TagLendItems
        {
            get => _taglenditems;
            set
            {
                if (SetProperty(ref _taglenditems, value)) RaisePropertyChanged("TagLendItems");
            }
        }

        /// <summary>
        /// All error-fix records, newest CollectDate first, as loaded by
        /// LoadErorCollectDataCommand.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ErrorFix> _items;
        public ObservableCollection<JalmeBex_T_ErrorFix> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value)) RaisePropertyChanged("Items");
            }
        }

        private ObservableCollection<JalmeBex_T_ErrorFixDetail> _errorfixdetailitems;

        /// <summary>
        /// Steps of the repair being worked on, limited to the current store and the current
        /// record. A step added by SaveErrorFixDetailCommand lives only in this list until
        /// ChooseErrorFixActionCommand stores it.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ErrorFixDetail> ErrorFixDetailItems
        {
            get => _errorfixdetailitems;
            set
            {
                if (SetProperty(ref _errorfixdetailitems, value)) RaisePropertyChanged("ErrorFixDetailItems");
            }
        }

        private ObservableCollection<JalmeBex_T_FixStatus> _fixstatusitems;

        public ObservableCollection<JalmeBex_T_FixStatus> FixStatusItems
        {
            get => _fixstatusitems;
            set
            {
                if (SetProperty(ref _fixstatusitems, value)) RaisePropertyChanged("FixStatusItems");
            }
        }

        private ObservableCollection<JalmeBex_T_ErrorFix> _errowait2asigntems;
        /// <summary>
        /// Records with IdFixStatus -1. FinishTaskCommand and DeleteTaskCommand remove an entry
        /// once the store call succeeds.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorWait2AsignItems
        {
            get => _errowait2asigntems;
            set
            {
                if (SetProperty(ref _errowait2asigntems, value)) RaisePropertyChanged("ErrorWait2AsignItems");
            }
        }

        private ObservableCollection<JalmeBex_T_ErrorFix> _errowait2confirmitems;
        /// <summary>
        /// Records with IdFixStatus 0. AcceptTaskCommand and RejectTaskCommand take entries out of
        /// it after their store update succeeds.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorWait2ConfirmItems
        {
            get => _errowait2confirmitems;
            set
            {
                if (SetProperty(ref _errowait2confirmitems, value)) RaisePropertyChanged("ErrorWait2ConfirmItems");
            }
        }

        private ObservableCollection<JalmeBex_T_ErrorFix> _errowait2fixitems;
        /// <summary>
        /// Records with IdFixStatus 1. AcceptTaskCommand adds the accepted record here.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorWait2FixItems
        {
            get => _errowait2fixitems;
            set
            {
                if (SetProperty(ref _errowait2fixitems, value)) RaisePropertyChanged("ErrorWait2FixItems");
            }
        }

        private ObservableCollection<JalmeBex_T_ErrorFix> _errorfixingitems;
        /// <summary>
        /// Records with IdFixStatus 2, the status the repair scan and ChooseErrorFixCommand set
        /// when work starts.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorFixingItems
        {
            get => _errorfixingitems;
            set
            {
                if (SetProperty(ref _errorfixingitems, value)) RaisePropertyChanged("ErrorFixingItems");
            }
        }

        private ObservableCollection<JalmeBex_T_ErrorFix> _errorfixeditems;
        /// <summary>
        /// Records with IdFixStatus 3. CloseTaskCommand removes a record here after it has stored
        /// status 4.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorFixedItems
        {
            get => _errorfixeditems;
            set
            {
                if (SetProperty(ref _errorfixeditems, value)) RaisePropertyChanged("ErrorFixedItems");
            }
        }

        private ObservableCollection<JalmeBex_T_ErrorFix> _errorhistoryitems;
        /// <summary>
        /// Filled in one of two ways. The work-history loaders put in records of status 3 and
        /// above, newest FinishFixDate first. LoadErorHistoryDataCommand puts in the records that
        /// share SelectedHistoryItem's tag and customer.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ErrorFix> ErrorHistoryItems
        {
            get => _errorhistoryitems;
            set
            {
                if (SetProperty(ref _errorhistoryitems, value)) RaisePropertyChanged("ErrorHistoryItems");
            }
        }

        private ObservableCollection<JalmeBex_T_Tag> _curItems;
        /// <summary>
        /// Tags read by RFID while PageTitle is "Kiểm kho sản phẩm". Its count also drives
        /// ProductRowHeight in all four list branches of UpdateList.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Tag> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value)) RaisePropertyChanged("CurItems");
            }
        }

        private ObservableCollection<JalmeBex_T_Tag> _inputitems;
        /// <summary>
        /// Tags read by RFID while PageTitle is "Nhập kho sản phẩm".
        /// </summary>
        public ObservableCollection<JalmeBex_T_Tag> InputItems
        {
            get => _inputitems;
            set
            {
                if (SetProperty(ref _inputitems, value)) RaisePropertyChanged("InputItems");
            }
        }

        private ObservableCollection<JalmeBex_T_Tag> _storemoveitems;
        /// <summary>
        /// Tags read by RFID while PageTitle is "Chuyển kho sản phẩm".
        /// </summary>
        public ObservableCollection<JalmeBex_T_Tag> StoreMoveItems
        {
            get => _storemoveitems;
            set
            {
                if (SetProperty(ref _storemoveitems, value)) RaisePropertyChanged("StoreMoveItems");
            }
        }

        private ObservableCollection<JalmeBex_T_Tag> _lenditems;
        /// <summary>
        /// Tags read by RFID while PageTitle is "Cho mượn sản phẩm".
        /// </summary>
        public ObservableCollection<JalmeBex_T_Tag> LendItems
        {
            get => _lenditems;
            set
            {
                if (SetProperty(ref _lenditems, value)) RaisePropertyChanged("LendItems");
            }
        }





        private ObservableCollection<JalmeBex_T_ProductPartOnKind> _productpartonkinditems;
        public ObservableCollection<JalmeBex_T_ProductPartOnKind> ProductPartOnKindItems
        {
            get => _productpartonkinditems;
            set
            {
                if (SetProperty(ref _productpartonkinditems, value)) RaisePropertyChanged("ProductPartOnKindItems");
            }
        }
        private ObservableCollection<JalmeBex_T_ProductPartOnTag> _productpartontagitems;
        public ObservableCollection<JalmeBex_T_ProductPartOnTag> ProductPartOnTagItems
        {
            get => _productpartontagitems;
            set
            {
                if (SetProperty(ref _productpartontagitems, value)) RaisePropertyChanged("ProductPartOnTagItems");
            }
        }



        private ObservableCollection<JalmeBex_T_ProductMaterialOnKind> _productmaterialonkinditems;
        public ObservableCollection<JalmeBex_T_ProductMaterialOnKind> ProductMaterialOnKindItems
        {
            get => _productmaterialonkinditems;
            set
            {
                if (SetProperty(ref _productmaterialonkinditems, value)) RaisePropertyChanged("ProductMaterialOnKindItems");
            }
        }

        private ObservableCollection<JalmeBex_T_ProductMaterialOnTag> _productmaterialontagitems;
        public ObservableCollection<JalmeBex_T_ProductMaterialOnTag> ProductMaterialOnTagItems
        {
            get => _productmaterialontagitems;
            set
            {
                if (SetProperty(ref _productmaterialontagitems, value)) RaisePropertyChanged("ProductMaterialOnTagItems");
            }
        }


        string _timecountervalue;
        /// <summary>
        /// Elapsed repair time as text, written once a second by the timer that the repair scan and
        /// search commands start.
        /// </summary>
        public string TimeCounterValue
        {
            get => _timecountervalue;
            set
            {
                if (SetProperty(ref _timecountervalue, value)) RaisePropertyChanged("TimeCounterValue");
            }
        }

        bool _isloadforasign;
        public bool IsLoadForAsign
        {
            get => _isloadforasign;
            set
            {
                if (SetProperty(ref _isloadforasign, value)) RaisePropertyChanged("IsLoadForAsign");
            }
        }


        bool _isloadforedit;
        public bool IsLoadForEdit
        {
            get => _isloadforedit;
            set
            {
                if (SetProperty(ref _isloadforedit, value)) RaisePropertyChanged("IsLoadForEdit");
            }
        }

        bool _isloadforerrorcollect;
        /// <summary>
        /// One-shot flag. LoadDataForErrorCollectCommand sets it and returns early while it is
        /// true. ChooseErrorCollectActionCommand clears it after an edit is saved, so the next load
        /// prepares the screen again.
        /// </summary>
        public bool IsLoadForErrorCollect
        {
            get => _isloadforerrorcollect;
            set
            {
                if (SetProperty(ref _isloadforerrorcollect, value)) RaisePropertyChanged("IsLoadForErrorCollect");
            }
        }

        bool _isloadforerrorfix;
        /// <summary>
        /// One-shot flag for LoadDataForErrorFixCommand. GotoCartCommand sets it before it switches
        /// tabs, so that load then returns early. The "Làm mới" branches of the two Choose...Action
        /// commands clear it.
        /// </summary>
        public bool IsLoadForErrorFix
        {
            get => _isloadforerrorfix;
            set
            {
                if (SetProperty(ref _isloadforerrorfix, value)) RaisePropertyChanged("IsLoadForErrorFix");
            }
        }


        bool _isloadforerrorfixworkhistory;
        /// <summary>
        /// One-shot flag shared by LoadErorFixWorkHistoryDataCommand and LoadErrorFixWorkHistory.
        /// RefreshErorFixWorkHistoryDataCommand reloads without checking it.
        /// </summary>
        public bool IsLoadForErrorFixWorkHistory
        {
            get => _isloadforerrorfixworkhistory;
            set
            {
                if (SetProperty(ref _isloadforerrorfixworkhistory, value)) RaisePropertyChanged("IsLoadForErrorFixWorkHistory");
            }
        }
        

        string _messagecount = "";
        /// <summary>
        /// The number of MessageItems as text, starting as an empty string. The MessageItems setter
        /// sets it, and the message loaders set it again after they add their items.
        /// </summary>
        public string MessageCount
        {
            get => _messagecount;
            set
            {
                if (SetProperty(ref _messagecount, value)) RaisePropertyChanged("MessageCount");
            }
        }

        string _staff = "";
        /// <summary>
        /// Name of the current user, copied from JalmeBexAppUserInfo.CurUser by the task and
        /// message loaders.
        /// </summary>
        public string Staff
        {
            get => _staff;
            set
            {
                if (SetProperty(ref _staff, value)) RaisePropertyChanged("Staff");
            }
        }


        ObservableCollection<JalmeBex_T_Message> _messageitems;
        public ObservableCollection<JalmeBex_T_Message> MessageItems
        {
            get => _messageitems;
            set
            {
                if (SetProperty(ref _messageitems, value))
                {
                    RaisePropertyChanged("MessageItems");

                    // Counts the collection just assigned. Items added to it later do not pass
                    // through this setter, so the loaders that fill it with Add set MessageCount
                    // again afterward.
                    this.MessageCount = this._messageitems.Count.ToString();

                }
            }
        }
        #endregion Variables

        #endregion Properties

        #region Commands



        /// <summary>
        /// Each get builds a new Command, so a binding reads it once and keeps that instance. The
        /// command opens the tapped row of ErrorWait2AsignItems and collapses every other row. The
        /// five Expand commands below follow the same steps on their own lists.
        /// </summary>
        public ICommand ExpandErrorWait2AsignCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    // A tap that arrives while IsBusy is true is dropped before SelectedItem
                    // changes.
                    if (IsBusy) return;
                    // The tapped row becomes SelectedItem, which the task and page commands that
                    // read SelectedItem then act on.
                    this.SelectedItem = e as JalmeBex_T_ErrorFix;
                    this.IsBusy = true;
                    try
                    {
                        // All is used as a loop here, not as a test. It stops at the first false,
                        // and the lambda returns true for every row, so every row is visited.
                        this.ErrorWait2AsignItems
                        .All
                        (
                            f =>
                            {
                                // A parameter that is not an JalmeBex_T_ErrorFix makes SelectedItem
                                // null. This comparison then throws, and the catch ends the pass.
                                if (f.Id == this.SelectedItem.Id)
                                {
                                    // Toggles the tapped row: an open row closes and turns White,
                                    // a closed row opens and turns Wheat. IsDisplayExtra is
                                    // nullable, and the loaders that set it to false give it a
                                    // value to toggle.
                                    f.IsDisplayExtra = !f.IsDisplayExtra;
                                    f.ChosenColor = f.IsDisplayExtra.Value ? "Wheat" : "White";
                                }
                                else
                                {
                                    // Every other row is closed and reset to White, so at most one
                                    // row in the list is open after a tap.
                                    f.ChosenColor = "White";
                                    f.IsDisplayExtra = false;
                                }

                                return true;
                            }
                        );
                    }
                    catch (Exception)
                    {
                        // The finally below clears IsBusy as well. The catch only stops the
                        // exception from leaving the async lambda.
                        this.IsBusy = false;
                    }
                    finally
                    {
                        this.IsBusy = false;
                    }
                });

            }
        }


        /// <summary>
        /// Same open and collapse steps as ExpandErrorWait2AsignCommand, applied to
        /// ErrorWait2ConfirmItems.
        /// </summary>
        public ICommand ExpandErrorWait2ConfirmCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;
                    this.SelectedItem = e as JalmeBex_T_ErrorFix;
                    this.IsBusy = true;
                    try
                    {
                        this.ErrorWait2ConfirmItems
                        .All
                        (
                            f =>
                            {
                                if (f.Id == this.SelectedItem.Id)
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
                            }
                        );
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                    finally
                    {
                        this.IsBusy = false;
                    }
                });

            }
        }


        /// <summary>
        /// Same open and collapse steps, applied to ErrorWait2FixItems.
        /// </summary>
        public ICommand ExpandErrorWait2FixCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;
                    this.SelectedItem = e as JalmeBex_T_ErrorFix;
                    this.IsBusy = true;
                    try
                    {
                        this.ErrorWait2FixItems
                        .All
                        (
                            f =>
                            {
                                if (f.Id == this.SelectedItem.Id)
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
                            }
                        );
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                    finally
                    {
                        this.IsBusy = false;
                    }
                });

            }
        }


        /// <summary>
        /// Same open and collapse steps, applied to ErrorFixingItems.
        /// </summary>
        public ICommand ExpandErrorFixingCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;
                    this.SelectedItem = e as JalmeBex_T_ErrorFix;
                    this.IsBusy = true;
                    try
                    {
                        this.ErrorFixingItems
                        .All
                        (
                            f =>
                            {
                                if (f.Id == this.SelectedItem.Id)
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
                            }
                        );
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                    finally
                    {
                        this.IsBusy = false;
                    }
                });

            }
        }


        /// <summary>
        /// Same open and collapse steps, applied to ErrorFixedItems.
        /// </summary>
        public ICommand ExpandErrorFixedCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;
                    this.SelectedItem = e as JalmeBex_T_ErrorFix;
                    this.IsBusy = true;
                    try
                    {
                        this.ErrorFixedItems
                        .All
                        (
                            f =>
                            {
                                if (f.Id == this.SelectedItem.Id)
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
                            }
                        );
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                    finally
                    {
                        this.IsBusy = false;
                    }
                });

            }
        }

        /// <summary>
        /// Same open and collapse steps, applied to ErrorHistoryItems, which holds either the work
        /// history or one product's history.
        /// </summary>
        public ICommand ExpandErrorHistoryCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;
                    this.SelectedItem = e as JalmeBex_T_ErrorFix;
                    this.IsBusy = true;
                    try
                    {
                        this.ErrorHistoryItems
                        .All
                        (
                            f =>
                            {
                                if (f.Id == this.SelectedItem.Id)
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
                            }
                        );
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                    finally
                    {
                        this.IsBusy = false;
                    }
                });

            }
        }

        /// <summary>
        /// Opens the detail page for whatever SelectedItem holds at that moment. The command
        /// parameter is not read, so an Expand command or another selection step has to run first.
        /// </summary>
        [Obsolete]
        public ICommand ViewErrorFixDetailCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ErrorFixDetailView(SelectedItem));
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }

        /// <summary>
        /// Opens the history page for the current SelectedItem. Like the detail command, it ignores
        /// its parameter.
        /// </summary>
        [Obsolete]
        public ICommand ViewErrorHistoryCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ErrorFixHistoryView(SelectedItem));
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }


        /// <summary>
        /// Shows the staff chooser popup with "Giao việc" and SelectedItem, using a scale animation
        /// that enters from the right and leaves to the left.
        /// </summary>
        [Obsolete]
        public ICommand AsignTaskCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        var _ = new JalmeBex_StaffChooseView("Giao việc", SelectedItem)
                        {
                            Animation = new ScaleAnimation
                            {
                                PositionIn = MoveAnimationOptions.Right,
                                PositionOut = MoveAnimationOptions.Left
                            }
                        };

                        await PopupNavigation.PushAsync(_);
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }

        /// <summary>
        /// Finds installed tags whose text contains SelectedItem.Tag, ignoring case. A single match
        /// fills SelectedItem, and exactly two matches open a chooser popup.
        /// </summary>
        [Obsolete]
        public ICommand FindTagCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;

                        IsBusy = true;

                        var items = await DataStoreTag.GetItemsAsync();

                        // A null result ends the command here, and finally still clears IsBusy.
                        if (items == null) return;

                        // Keeps tags with a non-empty IdCustomer whose Tag contains the typed text
                        // once both are upper-cased, so "ab12" matches "XAB123". A null
                        // SelectedItem.Tag, or a null Tag on a stored entry, throws, and the catch
                        // ends the command.
                        var _items = new ObservableCollection<JalmeBex_T_Tag>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        s.IdCustomer != null
                                            &&
                                        s.IdCustomer != null
                                            && s.IdCustomer != Guid.Empty
                                            && s.Tag.ToUpper().Contains(SelectedItem.Tag.ToUpper())
                                )
                            );

                        // One match copies its product, kind, manufacturer and customer fields
                        // onto SelectedItem, and two matches open the chooser. Zero, three or more
                        // matches change nothing and show no message.
                        if (_items.Count == 1)
                        {
                            var s = _items.FirstOrDefault();

                            if (s.IdCustomer != null && s.IdCustomer != null && s.IdCustomer != Guid.Empty)
                            {
                                SelectedItem.Tag = s.Tag;
                                SelectedItem.SerialNumber = s.SerialNumber;
                                SelectedItem.IdProductKind = s.IdProductKind;
                                SelectedItem.IdProduct = s.IdProduct;
                                SelectedItem.ProductName = s.ProductName;
                                SelectedItem.IdCustomer = s.IdCustomer;
                                SelectedItem.CustomerName = s.CustomerName;
                                SelectedItem.ProductKindName = s.ProductKindName;
                                SelectedItem.ManufactureName = s.ManufactureName;
                            }
                            else
                            {
                                _toastService.ShortAlert("Sản phẩm chưa được lắp đặt");
                            }
                        }
                        else if (_items.Count == 2)
                        {
                            // The chooser receives "Tiếp nhận" and SelectedItem, so a choice made
                            // there can fill the same record.
                            var _ = new JalmeBex_ProductChoose4TaskFinishView("Tiếp nhận", SelectedItem)
                            {
                                Animation = new ScaleAnimation
                                {
                                    PositionIn = MoveAnimationOptions.Right,
                                    PositionOut = MoveAnimationOptions.Left
                                }
                            };

                            await PopupNavigation.PushAsync(_);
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
            }
        }


        /// <summary>
        /// Closes a task in a single step. The collector becomes both assignee and repairer, and
        /// the assign, start and finish times all get the same moment, stored as DateTime and as
        /// day-month-year text with 24-hour time.
        /// </summary>
        [Obsolete]
        public ICommand FinishTaskCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        // Keeps the current reference so that this same object can be removed from
                        // ErrorWait2AsignItems after the update.
                        var oldErrorFix = SelectedItem;

                        SelectedItem.IdAsignPerson = SelectedItem.IdCollectPerson;
                        SelectedItem.IdFixPerson = SelectedItem.IdCollectPerson;
                        SelectedItem.AsignDate = DateTime.Now;
                        // The text form comes from AsignDate just set, so all three text dates
                        // below are identical.
                        SelectedItem.AsignDateEx = SelectedItem.AsignDate?.ToString("dd-MM-yyyy HH:mm:ss");
                        SelectedItem.StartFixDate = SelectedItem.AsignDate;
                        SelectedItem.StartFixDateEx = SelectedItem.AsignDate?.ToString("dd-MM-yyyy HH:mm:ss");
                        SelectedItem.FinishFixDate = SelectedItem.AsignDate;
                        SelectedItem.FinishFixDateEx = SelectedItem.AsignDate?.ToString("dd-MM-yyyy HH:mm:ss");

                        // 3 is the value that the task loaders sort into ErrorFixedItems.
                        SelectedItem.IdFixStatus = 3;

                        // The record leaves ErrorWait2AsignItems only when the store reports
                        // success. On false, the edits stay on SelectedItem in memory only.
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
            }
        }


        /// <summary>
        /// Sets SelectedItem to status 4 and removes it from ErrorFixedItems once stored. Status 4
        /// belongs to none of the five status lists but passes the work-history filter of 3 and
        /// above.
        /// </summary>
        [Obsolete]
        public ICommand CloseTaskCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        var oldErrorFix = SelectedItem;

                        // The object is changed before the store call, so a failed update leaves
                        // status 4 on the in-memory record while it stays in ErrorFixedItems.
                        SelectedItem.IdFixStatus = 4;

                        if (await DataStore.UpdateItemAsync(SelectedItem))
                        {
                            ErrorFixedItems.Remove(oldErrorFix);

                            _toastService.ShortAlert("Đã ghi nhận");
                        }
                    }
                    catch (Exception)
                    {

                    }

                });
            }
        }


        /// <summary>
        /// Lets only the assigned person accept: the parameter record's IdFixPerson must equal the
        /// current user's IdPerson. After confirmation it sets status 1 and, once stored, moves the
        /// record from the confirm list to the list waiting for repair.
        /// </summary>
        [Obsolete]
        public ICommand AcceptTaskCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        var item = e as JalmeBex_T_ErrorFix;

                        if (item.IdFixPerson != JalmeBexAppUserInfo.CurUser.IdPerson)
                        {
                            _toastService.ShortAlert("Công việc không được giao cho nhân viên này");
                            return;
                        }

                        // DisplayActionSheet returns the text of the tapped button. "Đóng" and a
                        // null answer both leave the record unchanged.
                        var action = await Application.Current.MainPage.DisplayActionSheet("Nhận công việc?", "Đóng", null, "Đồng ý");
                        if (action == null) return;
                        if (action == "Đồng ý")
                        {
                            item.IdFixStatus = 1;

                            if (await DataStore.UpdateItemAsync(item))
                            {
                                // Looks the row up by Id, so the right row goes even when the list
                                // holds a different object with the same Id. If no row matches,
                                // Remove(null) returns false and nothing changes.
                                var r1 = ErrorWait2ConfirmItems.Where(s => s.Id == item.Id).FirstOrDefault();

                                ErrorWait2ConfirmItems.Remove(r1);
                                ErrorWait2FixItems.Add(item);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }

                });
            }
        }

        /// <summary>
        /// Uses the same assignee check and confirmation as AcceptTaskCommand. A rejected record
        /// goes back to status -1 with a fixed note and leaves ErrorWait2ConfirmItems. It is not
        /// added to ErrorWait2AsignItems, where it appears only after the next task load.
        /// </summary>
        [Obsolete]
        public ICommand RejectTaskCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        var item = e as JalmeBex_T_ErrorFix;

                        if (item.IdFixPerson != JalmeBexAppUserInfo.CurUser.IdPerson)
                        {
                            _toastService.ShortAlert("Công việc không được giao cho nhân viên này");
                            return;
                        }

                        var action = await Application.Current.MainPage.DisplayActionSheet("Từ chối việc?", "Đóng", null, "Đồng ý");
                        if (action == null) return;
                        if (action == "Đồng ý")
                        {
                            item.IdFixStatus = -1;
                            item.Note = "Từ chối việc";

                            if (await DataStore.UpdateItemAsync(item))
                            {
                                var r1 = ErrorWait2ConfirmItems.Where(s => s.Id == item.Id).FirstOrDefault();

                                ErrorWait2ConfirmItems.Remove(r1);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }

                });
            }
        }

        /// <summary>
        /// Deletes the parameter record by Id. Only when the store confirms does it remove that
        /// object from ErrorWait2AsignItems, and this removal goes by the object's equality, not by
        /// an Id lookup.
        /// </summary>
        [Obsolete]
        public ICommand DeleteTaskCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        var item = e as JalmeBex_T_ErrorFix;

                        if (await DataStore.DeleteItemAsync(item.Id))
                        {
                            ErrorWait2AsignItems.Remove(item);
                        }
                    }
                    catch (Exception)
                    {

                    }

                });
            }
        }



        /// <summary>
        /// Sizes the popup to three quarters of the screen and loads the statuses that the status
        /// chooser lists. A null result keeps the previous list.
        /// </summary>
        public ICommand LoadFixStatusDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        // MainDisplayInfo gives pixels, and dividing by Density gives
                        // device-independent units. A 1080 × 1920 screen at density 3 is 360 × 640
                        // units, and × 0.75 gives a popup 270 wide and 480 tall.
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        //Get Metrics
                        double dmy_density = mainDisplayInfo.Density;

                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);


                        var message = string.Empty;

                        var items = await DataStoreFixStatus.GetItemsAsync();

                        if (items != null)
                        {
                            FixStatusItems = new ObservableCollection<JalmeBex_T_FixStatus>(items);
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

            }
        }




        /// <summary>
        /// Starts a new empty step for the step popup and sizes that popup lower than it is wide.
        /// </summary>
        public ICommand LoadErroFixDetailDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {

                        // Replaces any step left over from an earlier popup, so the form opens
                        // blank.
                        SelectedErrorFixDetail = new JalmeBex_T_ErrorFixDetail();

                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        //Get Metrics
                        double dmy_density = mainDisplayInfo.Density;

                        // Height uses 0.375 and width 0.75, so a 360 × 640 unit screen gives a
                        // popup 270 wide and 240 tall.
                        double dmy_Ratio1 = 0.375;
                        double dmy_Ratio2 = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density *  dmy_Ratio1);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio2);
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

            }
        }


        /// <summary>
        /// Sizes the replacement popup and lists the parts recorded for the tag of
        /// SelectedErrorFixItem, clearing any earlier part choice first.
        /// </summary>
        public ICommand LoadData4ProductPartReplaceCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        //Get Metrics
                        double dmy_density = mainDisplayInfo.Density;

                        double dmy_Ratio1 = 0.75;
                        // 6f / 7 is worked out in float and then widened, about 0.857. A
                        // 360-unit-wide screen gives a popup about 308.6 wide, while the height
                        // keeps 0.75.
                        double dmy_Ratio2 = 6f / 7;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio1);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio2);



                        var items = await DataStoreProductPartOnTag.GetItemsAsync();

                        // Clearing the choice here means SaveProductPartReplaceCommand has no part
                        // to write until ChooseProductPartCommand sets one.
                        SelectedProductPartOnTag = new JalmeBex_T_ProductPartOnTag();
                        // Compares Tag with exact string equality, so a part stored under a tag
                        // with different case or spacing is not listed. A null result from the
                        // store makes Where throw into the catch.
                        ProductPartOnTagItems =
                            new ObservableCollection<JalmeBex_T_ProductPartOnTag>
                            (
                                items.Where
                                (
                                    s => s.Tag == SelectedErrorFixItem.Tag
                                )
                            );

                        // Update UI
                        ProductPartOnTagItems
                        .All
                        (
                            s =>
                            {
                                s.WarrantyEndDateEx = s.WarrantyEndDateEx.Left(10);

                                return true;
                            }
                        );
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

            }
        }


        /// <summary>
        /// Marks the tapped part for replacement. Its current serial moves to OldSerialNumber and
        /// SerialNumber is blanked for the new one, and SaveProductPartReplaceCommand records both
        /// values. Tapping the same part twice copies the blank serial into OldSerialNumber.
        /// </summary>
        public ICommand ChooseProductPartCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        // A parameter of another type gives null, the next line throws, and the
                        // catch leaves the earlier selection replaced by null.
                        SelectedProductPartOnTag = e as JalmeBex_T_ProductPartOnTag;

                        SelectedProductPartOnTag.OldSerialNumber = SelectedProductPartOnTag.SerialNumber;
                        SelectedProductPartOnTag.SerialNumber = "";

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

            }
        }

        /// <summary>
        /// Loads every error-fix record into Items, newest CollectDate first, after clearing each
        /// record's caption, colour and open state so no row starts expanded.
        /// </summary>
        public ICommand LoadErorCollectDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        //Get Metrics
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        // Update UI
                        double dmy_density = mainDisplayInfo.Density;


                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density* dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density* dmy_Ratio);

                        var message = string.Empty;

                        var items = await DataStore.GetItemsAsync();

                        if (items != null)
                        {
                            // All with a lambda that returns true is used as a loop over every
                            // record, as in the Expand commands.
                            items.All
                            (
                                c =>
                                {
                                    c.ChosenCaption = "";
                                    c.ChosenColor = "White";
                                    c.IsDisplayExtra = false;
                                    return true;
                                }
                            );

                            // OrderByDescending puts records with a null CollectDate last, because
                            // the default comparer for a nullable date ranks null below any value.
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

            }
        }



        /// <summary>
        /// Fills ErrorWait2AsignItems with the status -1 records of all staff, newest collection
        /// first, and records the current user's name in Staff.
        /// </summary>
        public ICommand LoadTaskAsignDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        Staff = JalmeBexAppUserInfo.CurUser.Staff;

                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        //Get Metrics
                        double dmy_density = mainDisplayInfo.Density;

                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);


                        var message = string.Empty;

                        var items = await DataStore.GetItemsAsync();

                        // Sorting before filtering keeps the status list in newest-first order,
                        // because Where keeps the order of its source.
                        items = new ObservableCollection<JalmeBex_T_ErrorFix>(items.OrderByDescending(s => s.CollectDate));

                        if (items != null)
                        {
                            items
                            .All
                            (
                                s =>
                                {
                                    s.GroupDateEx = s.CollectDateEx.Left(10);
                                    return true;
                                }
                            );

                            ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  -1
                                        )
                                )
                            );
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

            }
        }



        /// <summary>
        /// Loads every record and splits it into five lists by IdFixStatus: -1, 0, 1, 2 and 3. A
        /// record with 4 or any other value lands in none of them, and each list keeps the
        /// newest-first CollectDate order.
        /// </summary>
        public ICommand LoadAllTaskDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        Staff = JalmeBexAppUserInfo.CurUser.Staff;

                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        //Get Metrics
                        double dmy_density = mainDisplayInfo.Density;

                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);


                        var message = string.Empty;

                        var items = await DataStore.GetItemsAsync();

                        items = new ObservableCollection<JalmeBex_T_ErrorFix>(items.OrderByDescending(s => s.CollectDate));

                        if (items != null)
                        {
                            items
                            .All
                            (
                                s =>
                                {
                                    s.GroupDateEx = s.CollectDateEx.Left(10);

                                    // Closes every row and sets it to White, so the Expand
                                    // commands start from a known state.
                                    s.ChosenColor = "White";
                                    s.IsDisplayExtra = false;

                                    return true;
                                }
                            );

                            ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  -1
                                        )
                                )
                            );

                            // Each list is a new collection, so removing an entry from one list in
                            // a task command leaves the others as they are.
                            ErrorWait2ConfirmItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  0
                                        )
                                )
                            );

                            ErrorWait2FixItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  1
                                        )
                                )
                            );

                            ErrorFixingItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  2
                                        )
                                )
                            );


                            ErrorFixedItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  3
                                        )
                                )
                            );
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

            }
        }

        /// <summary>
        /// Loads the current user's messages, then the error-fix records assigned to the current
        /// user, and splits those records into the same five status lists as
        /// LoadAllTaskDataCommand. The records are not sorted here and keep the store's order.
        /// </summary>
        public ICommand LoadTaskDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        //Get Message
                        var messageitems = await DataStoreMessage.GetItemsAsync();

                        // Assigning an empty collection runs the setter, which sets MessageCount
                        // to "0". The Add calls below bypass the setter, so the count is set again
                        // after the loop.
                        MessageItems = new ObservableCollection<JalmeBex_T_Message>();

                        foreach (var i in messageitems)
                        {
                            // Keeps the messages whose IdPerson matches the current user. A null
                            // result from the store makes the foreach throw before the popup size
                            // or the task lists change.
                            if (i.IdPerson == JalmeBexAppUserInfo.CurUser.IdPerson)
                            {
                                i.GroupDateEx = i.MessageTime.Left(10);
                                
                                MessageItems.Add(i);
                            }
                        }

                        this.MessageCount = MessageItems.Count().ToString();

                        Staff = JalmeBexAppUserInfo.CurUser.Staff;

                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        //Get Metrics
                        double dmy_density = mainDisplayInfo.Density;


                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);


                        var message = string.Empty;

                        var items = await DataStore.GetItemsAsync();


                        if (items != null)
                        {

                            // Limits the records to those whose IdFixPerson is the current user,
                            // so every status list shows only that person's work.
                            items = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s => s.IdFixPerson == JalmeBexAppUserInfo.CurUser.IdPerson
                                )
                            );

                            // Unlike LoadAllTaskDataCommand, this leaves ChosenColor and
                            // IsDisplayExtra as the store returned them.
                            items
                            .All
                            (
                                s =>
                                {
                                    s.GroupDateEx = s.CollectDateEx.Left(10);
                                    return true;
                                }
                            );

                           

                            ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  -1
                                        )
                                )
                            );

                            ErrorWait2ConfirmItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                            items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  0
                                        )
                                )
                            );

                            ErrorWait2FixItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                            items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  1
                                        )
                                )
                            );


                            ErrorFixingItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  2
                                        )
                                )
                            );


                            ErrorFixedItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  3
                                        )
                                )
                            );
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

            }
        }

        /// <summary>
        /// Only sizes the popup, with a ratio of 0.875: 360 × 640 units give 315 × 560.
        /// </summary>
        public ICommand LoadErorFixDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        //Get Metrics
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        // Update UI
                        double dmy_density = mainDisplayInfo.Density;


                        double dmy_Ratio = 0.875;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);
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
            }
        }



        /// <summary>
        /// Lists the steps of SelectedItem recorded for the current store and sets the list height
        /// to count × ItemProductPartRowHeight + 9.
        /// </summary>
        public ICommand LoadErorFixDetailDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        //Get Metrics
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        // Update UI
                        double dmy_density = mainDisplayInfo.Density;

                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);

                        // The step list is cleared before filtering, so a null result leaves an
                        // empty list, although the height line below is still reached.
                        var items = await DataStoreErrorFixDetail.GetItemsAsync();

                        ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();

                        if (items != null)
                        {
                            foreach (var i in items)
                            {
                                // Both tests must pass, so a step from another store with the same
                                // error-fix Id is left out.
                                if(i.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                                {
                                    if(i.IdErrorFix == this.SelectedItem.Id)
                                    {
                                        i.ChosenColor = "White";
                                        i.IsDisplayExtra = false;

                                        // Show
                                        ErrorFixDetailItems.Add(i);
                                    }
                                }
                            }
                        }

                        // Complex Calcualtion
                        ErrorFixDetailRowHeight =
                            (ErrorFixDetailItems.Count() * ItemProductPartRowHeight)+ 9;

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

            }
        }


        /// <summary>
        /// Shows the records for the same product tag and the same customer as SelectedHistoryItem,
        /// newest CollectDate first, with every row closed and White.
        /// </summary>
        public ICommand LoadErorHistoryDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        //Get Metrics
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        // Update UI
                        double dmy_density = mainDisplayInfo.Density;

                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);

                        var items = await DataStore.GetItemsAsync();


                        items = new ObservableCollection<JalmeBex_T_ErrorFix>(items.OrderByDescending(s => s.CollectDate));
                        if (items != null)
                        {
                            items
                            .All
                            (
                                s =>
                                {
                                    s.GroupDateEx = s.CollectDateEx.Left(10);
                                    s.ChosenColor = "White";
                                    s.IsDisplayExtra = false;

                                    return true;
                                }
                            );

                            // An empty or null Tag skips the filter and falls through to the empty
                            // list set below.
                            if(this.SelectedHistoryItem.Tag != "" && this.SelectedHistoryItem.Tag != null)
                            {
                                ErrorHistoryItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                                    (
                                        items
                                        .Where
                                        (
                                            s => 
                                            {
                                                // A record needs both the same Tag and the same
                                                // IdCustomer, so the same tag recorded under another
                                                // customer is left out.
                                                if(s.Tag == this.SelectedHistoryItem.Tag)
                                                {
                                                    return
                                                        s.IdCustomer == this.SelectedHistoryItem.IdCustomer;
                                                }

                                                return false;
                                            }
                                        )
                                    );
                                // Leaves before the empty assignment below, and finally still
                                // clears IsBusy.
                                return;
                            }

                            ErrorHistoryItems = new ObservableCollection<JalmeBex_T_ErrorFix>();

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

            }
        }



        /// <summary>
        /// Loads the work history once per instance: records of status 3 or higher, newest
        /// FinishFixDate first. The one-shot flag is set before loading, so a failed load is not
        /// retried by this command.
        /// </summary>
        public ICommand LoadErorFixWorkHistoryDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    if (IsLoadForErrorFixWorkHistory) return;

                    IsBusy = true;

                    IsLoadForErrorFixWorkHistory = true;

                    try
                    {
                        //Get Metrics
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        // Update UI
                        double dmy_density = mainDisplayInfo.Density;

                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);

                        var items = await DataStore.GetItemsAsync();

                        items = new ObservableCollection<JalmeBex_T_ErrorFix>(items.OrderByDescending(s => s.FinishFixDate));

                        if (items != null)
                        {
                            items
                            .All
                            (
                                s =>
                                {
                                    s.GroupDateEx = s.CollectDateEx.Left(10);
                                    s.ChosenColor = "White";
                                    s.IsDisplayExtra = false;

                                    return true;
                                }
                            );

                            // Sorted again after filtering, with the same order as the first sort:
                            // newest FinishFixDate first, and records with a null date last.
                            ErrorHistoryItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                                    (
                                        items
                                        .Where
                                        (
                                            s => s.IdFixStatus >= 3
                                        ).OrderByDescending(s => s.FinishFixDate)
                                    );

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

            }
        }

        /// <summary>
        /// Runs the same load as LoadErorFixWorkHistoryDataCommand without the one-shot flag, so
        /// every call that finds IsBusy false reloads the history.
        /// </summary>
        public ICommand RefreshErorFixWorkHistoryDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        //Get Metrics
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        // Update UI
                        double dmy_density = mainDisplayInfo.Density;

                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);

                        var items = await DataStore.GetItemsAsync();

                        items = new ObservableCollection<JalmeBex_T_ErrorFix>(items.OrderByDescending(s => s.FinishFixDate));

                        if (items != null)
                        {
                            items
                            .All
                            (
                                s =>
                                {
                                    s.GroupDateEx = s.CollectDateEx.Left(10);
                                    s.ChosenColor = "White";
                                    s.IsDisplayExtra = false;

                                    return true;
                                }
                            );

                            ErrorHistoryItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                                    (
                                        items
                                        .Where
                                        (
                                            s => s.IdFixStatus >= 3
                                        ).OrderByDescending(s => s.FinishFixDate)
                                    );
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

            }
        }

        /// <summary>
        /// Runs the same steps as LoadTaskDataCommand: the current user's messages and their count,
        /// then that user's records split into the five status lists.
        /// </summary>
        public ICommand LoadMessageDataCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        //Get Message
                        var messageitems = await DataStoreMessage.GetItemsAsync();

                        MessageItems = new ObservableCollection<JalmeBex_T_Message>();

                        foreach (var i in messageitems)
                        {
                            if (i.IdPerson == JalmeBexAppUserInfo.CurUser.IdPerson)
                            {
                                i.GroupDateEx = i.MessageTime.Left(10);

                                MessageItems.Add(i);
                            }
                        }

                        this.MessageCount = MessageItems.Count().ToString();

                        Staff = JalmeBexAppUserInfo.CurUser.Staff;

                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        //Get Metrics
                        double dmy_density = mainDisplayInfo.Density;


                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);


                        var message = string.Empty;

                        var items = await DataStore.GetItemsAsync();


                        if (items != null)
                        {

                            items = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s => s.IdFixPerson == JalmeBexAppUserInfo.CurUser.IdPerson
                                )
                            );

                            items
                            .All
                            (
                                s =>
                                {
                                    s.GroupDateEx = s.CollectDateEx.Left(10);
                                    return true;
                                }
                            );



                            ErrorWait2AsignItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  -1
                                        )
                                )
                            );

                            ErrorWait2ConfirmItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                            items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  0
                                        )
                                )
                            );

                            ErrorWait2FixItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                            items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  1
                                        )
                                )
                            );


                            ErrorFixingItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  2
                                        )
                                )
                            );


                            ErrorFixedItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s =>
                                        (
                                            s.IdFixStatus ==  3
                                        )
                                )
                            );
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

            }
        }

        /// <summary>
        /// Pushes the message page. IsBusy makes a second tap during the awaited push return early
        /// instead of pushing a second page.
        /// </summary>
        public ICommand Navigate2NotificationCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;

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
            }
        }

        /// <summary>
        /// Switches the tabbed page to index 3. Setting IsLoadForErrorFix first makes
        /// LoadDataForErrorFixCommand return early, so that load does not replace
        /// SelectedErrorFixItem or its step list.
        /// </summary>
        public ICommand GotoCartCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    IsLoadForErrorFix = true;
                    VmJalmeBex_TransTabbedPageViewModel.TabIndex = 3;

                    VmJalmeBex_TransTabbedPageViewModel.GoToTab();
                });
            }
        }

        /// <summary>
        /// Opens the repair page only for the person SelectedItem is assigned to. Anyone else gets
        /// a toast and stays on the current page.
        /// </summary>
        public ICommand ProccessErrorFixCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;

                        IsBusy = true;

                        if (SelectedItem.IdFixPerson != JalmeBexAppUserInfo.CurUser.IdPerson)
                        {
                            _toastService.ShortAlert("Công việc không được giao cho nhân viên này");
                            return;
                        }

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
            }
        }


        /// <summary>
        /// Shows the part replacement popup with the same scale animation as the other popups.
        /// </summary>
        [Obsolete]
        public ICommand ReplacteProductPartOnFixDetailCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    var _ = new JalmeBex_ProductPartReplaceView()
                    {
                        Animation = new ScaleAnimation
                        {
                            PositionIn = MoveAnimationOptions.Right,
                            PositionOut = MoveAnimationOptions.Left
                        }
                    };

                    await PopupNavigation.PushAsync(_);

                });
            }
        }

        /// <summary>
        /// Only sizes the popup, to 0.75 of the screen in both directions.
        /// </summary>
        [Obsolete]
        public ICommand LoadMessageDataCommnad
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        //Get Metrics
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        // Update UI
                        double dmy_density = mainDisplayInfo.Density;


                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);

                        var item = string.Empty;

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

            }
        }

        /// <summary>
        /// Prepares the intake screen once. It sets the current user as collector on SelectedItem,
        /// empties the part, material and step lists along with their heights, and opens section A
        /// with the others closed.
        /// </summary>
        public ICommand LoadDataForErrorCollectCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    // Checked after IsBusy and set before any work, so a second call returns here
                    // until ChooseErrorCollectActionCommand clears the flag after an edit.
                    if (IsLoadForErrorCollect) return;

                    IsBusy = true;

                    IsLoadForErrorCollect = true;

                    try
                    {
                        //Get Metrics
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        // Update UI
                        double dmy_density = mainDisplayInfo.Density;

                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);

                        // The collector is written onto the existing SelectedItem, so data already
                        // typed into the form stays in place.
                        SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                        // An empty list gives a height of 0 × 139 + 9 = 9, the same base the step
                        // list uses.
                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();

                        //Update UI
                        ProductPartRowHeight = (ProductPartOnKindItems.Count() * 139) + 9;



                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();

                        //Update UI
                        ProductMaterialRowHeight = (ProductMaterialOnKindItems.Count() * 139) + 9;



                        ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();

                        //Update UI
                        ErrorFixDetailRowHeight = (ErrorFixDetailItems.Count() * 139) + 9;


                        // Section A opens with the double-up chevron icon and sections B to E
                        // close.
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
            }
        }

        /// <summary>
        /// Prepares the repair screen once. SelectedItem becomes SelectedErrorFixItem with the
        /// current user as repairer, and that record's steps for the current store are loaded.
        /// </summary>
        public ICommand LoadDataForErrorFixCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    if (IsBusy) return;

                    if (IsLoadForErrorFix) return;

                    // Set before IsBusy and before the work, so a load ended by an exception still
                    // counts as done until a "Làm mới" branch clears the flag.
                    IsLoadForErrorFix = true;

                    IsBusy = true;

                    try
                    {
                        //Get Metrics
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        // Update UI
                        double dmy_density = mainDisplayInfo.Density;

                        double dmy_Ratio = 0.75;

                        PopupHeight =
                            (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                        PopupWidth =
                            (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);

                        SelectedErrorFixItem = new JalmeBex_T_ErrorFix();

                        // From here SelectedItem and SelectedErrorFixItem are one object, so
                        // setting IdFixPerson and FixPersonName below also changes SelectedItem.
                        SelectedErrorFixItem = SelectedItem;

                        SelectedErrorFixItem.IdFixPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        SelectedErrorFixItem.FixPersonName = JalmeBexAppUserInfo.CurUser.Staff;



                        ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>();


                        //Update UI
                        ProductPartRowHeight = (ProductPartOnKindItems.Count() * 139) + 9;


                        ProductMaterialOnKindItems = new ObservableCollection<JalmeBex_T_ProductMaterialOnKind>();


                        //Update UI
                        ProductMaterialRowHeight = (ProductMaterialOnKindItems.Count() * 139) + 9;

                        ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();

                        // A null result makes the foreach throw, which leaves the step list empty
                        // and keeps the sections as they were.
                        var items = await DataStoreErrorFixDetail.GetItemsAsync();

                        ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();

                        foreach (var i in items)
                        {
                            // Both tests must pass: a step from another store with the same
                            // error-fix Id is left out.
                            if(i.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                            {
                                if(i.IdErrorFix == this.SelectedErrorFixItem.Id)
                                {
                                    i.ChosenCaption = "";
                                    i.ChosenColor = "White";
                                    i.IsDisplayExtra = false;


                                    // Show
                                    ErrorFixDetailItems.Add(i);
                                }
                            }
                        }

                        // Complex Calcualtion
                        ErrorFixDetailRowHeight =
                            (ErrorFixDetailItems.Count() * ItemProductPartRowHeight) + 9;

                        // Section A opens with the double-up chevron icon and sections B to E
                        // close, as in the intake load.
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
            }
        }





        /// <summary>
        /// Opens the camera scanner and, for the first 20-character code read, fills SelectedItem
        /// from the matching tag if that tag is installed at a customer.
        /// </summary>
        public ICommand ScanQR4ErrorCollectCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;

                        IsBusy = true;

                        var sQR = string.Empty;

                        // The page is created on every run, so each scan has its own page, handler
                        // and scanHandled flag.
                        var scanner = new ZXingScannerPage();
                        scanner.Title = "Quét tiếp nhận lỗi";
                        var scanHandled = false;
                        // The handler is attached after the push returns. The command then ends,
                        // and finally clears IsBusy while the scanner is still open, so IsBusy
                        // does not cover the scan itself.
                        await Application.Current.MainPage.Navigation.PushAsync(scanner);

                        scanner.OnScanResult += (result) =>
                        {
                            // OnScanResult can fire many times for one code. The work is moved to
                            // the main thread, where scanHandled lets only the first accepted code
                            // through.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                sQR = result.Text;

                                // A code of any other length is ignored and does not close the
                                // scanner. It is also checked before scanHandled, so it does not
                                // use up the one accepted scan.
                                if (sQR.Length != 20) return;

                                if (scanHandled) return;
                                scanHandled = true;

                                // The scanner page is popped before the tag lookup, so the user is
                                // back on the form while the store call runs.
                                await Application.Current.MainPage.Navigation.PopAsync();

                                // The scanned text is used as the tag key. A tag that is not found
                                // leaves SelectedItem unchanged and shows no message.
                                var item = await DataStoreTag.GetItemAsync(sQR);

                                if (item != null)
                                {
                                    // A tag with a null or Guid.Empty IdCustomer gets only the
                                    // toast, and nothing is copied onto SelectedItem.
                                    if(item.IdCustomer != null && item.IdCustomer != null && item.IdCustomer != Guid.Empty)
                                    {
                                        SelectedItem.Tag = item.Tag;
                                        SelectedItem.SerialNumber = item.SerialNumber;
                                        SelectedItem.IdProductKind = item.IdProductKind;
                                        SelectedItem.IdProduct = item.IdProduct;
                                        SelectedItem.ProductName = item.ProductName;
                                        SelectedItem.IdCustomer = item.IdCustomer;
                                        SelectedItem.CustomerName = item.CustomerName;
                                        SelectedItem.ProductKindName = item.ProductKindName;
                                        SelectedItem.ManufactureName = item.ManufactureName;
                                    } else
                                    {
                                        _toastService.ShortAlert("Sản phẩm chưa được lắp đặt");
                                    }
                                }
                            });
                        };
                    }
                    catch (Exception)
                    {
                        this.IsBusy = false;
                    }
                    finally
                    {
                        this.IsBusy = false;
                    }
                });
            }
        }


        /// <summary>
        /// Scans a tag for the repair screen. It checks that the tag belongs to the customer of
        /// SelectedItem, copies the product fields, starts the repair clock and reloads the
        /// record's steps for the current store.
        /// </summary>
        [Obsolete]
        public ICommand ScanQR4ErrorFixCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;

                        IsBusy = true;


                        var sQR = string.Empty;

                        var scanner = new ZXingScannerPage();
                        scanner.Title = "Quét xử lý lỗi";
                        var scanHandled = false;
                        await Application.Current.MainPage.Navigation.PushAsync(scanner);

                        scanner.OnScanResult += (result) =>
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                sQR = result.Text;

                                // Unlike the intake scan, a code of any length is accepted, and
                                // the first result closes the scanner.
                                if (scanHandled) return;
                                scanHandled = true;

                                await Application.Current.MainPage.Navigation.PopAsync();

                                // SelectedItem must be set. It then becomes SelectedErrorFixItem,
                                // so both refer to the same record.
                                if(SelectedItem != null)
                                {
                                    SelectedErrorFixItem = SelectedItem;
                                }
                                else
                                {
                                    _toastService.ShortAlert("Chưa chọn công việc sửa lỗi");
                                    return;
                                }

                                var item = await DataStoreTag.GetItemAsync(sQR);

                                if (item != null)
                                {
                                    // A tag belonging to another customer is refused: the steps
                                    // are cleared, the height drops to 0 × row height + 9 = 9, and
                                    // SelectedErrorFixItem is pointed back at SelectedItem.
                                    if (SelectedErrorFixItem.IdCustomer != item.IdCustomer)
                                    {
                                        _toastService.ShortAlert("Sản phẩm thuộc khách hàng khác");

                                        SelectedErrorFixItem = new JalmeBex_T_ErrorFix();

                         
                                        ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();

                                         
                                        ErrorFixDetailRowHeight =
                                            (ErrorFixDetailItems.Count() * ItemProductPartRowHeight) + 9;

                                        if (SelectedItem != null)
                                        {
                                            SelectedErrorFixItem = SelectedItem;
                                        }
                                        else
                                        {
                                            _toastService.ShortAlert("Chưa chọn công việc sửa lỗi");
                                        }

                                        return;
                                    }

                                    // The found tag is kept in SelectedTagItem, where
                                    // SaveErrorFixCommand later reads its Tag.
                                    SelectedTagItem = item;


                                    SelectedErrorFixItem.Tag = item.Tag;
                                    SelectedErrorFixItem.IdProduct = item.IdProduct;
                                    SelectedErrorFixItem.IdProductKind = item.IdProductKind;
                                    SelectedErrorFixItem.ProductName = item.ProductName;
                                    SelectedErrorFixItem.ProductKindName = item.ProductKindName;
                                    SelectedErrorFixItem.WarrantyEndDateEx = item.WarrantyEndDateEx;
                                    SelectedErrorFixItem.ManufactureName = item.ManufactureName;

                                    // Only a record without a start time is started: status 2, its
                                    // name and the start time are set and stored. A later scan
                                    // keeps the first StartFixDate, so the clock measures from the
                                    // first scan.
                                    if (SelectedErrorFixItem.StartFixDate == null)
                                    {
                                        SelectedErrorFixItem.StartFixDate = DateTime.Now;
                                        SelectedErrorFixItem.StartFixDateEx = SelectedErrorFixItem.StartFixDate?.ToString("dd-MM-yyyy HH:mm:ss");

                                        SelectedErrorFixItem.IdFixStatus = 2;
                                        SelectedErrorFixItem.FixStatusName = "Đang xử lý";

                                        await DataStore.UpdateItemAsync(SelectedErrorFixItem);
                                    }

                                    // Starts a timer that ticks every second and keeps running
                                    // because the callback returns true. Each further successful
                                    // scan starts another timer next to the ones already running.
                                    Device.StartTimer
                                    (
                                        TimeSpan.FromSeconds(1),
                                        () =>
                                        {
                                            Device.BeginInvokeOnMainThread
                                            (()=>
                                            {
                                                try
                                                {
                                                    // Elapsed time since StartFixDate. (int)TotalHours
                                                    // counts past 24, so 1 day 2 h 5 min 7 s gives 26
                                                    // hours with 5 minutes and 7 seconds. If
                                                    // StartFixDate is null, .Value throws and the empty
                                                    // catch skips that tick.
                                                    var sTrace = DateTime.Now - SelectedErrorFixItem.StartFixDate.Value;


                                                    this.TimeCounterValue =
                                                        string.Format("{0}:{1}:{2}", (int)sTrace.TotalHours, sTrace.Minutes, sTrace.Seconds);

                                                    // Overwrites the string.Format result of the line
                                                    // above in the same tick, so this second form is the
                                                    // value left after each tick.
                                                    this.TimeCounterValue = ((int)sTrace.TotalHours).ToString().AddZeroBefore(0) + ":" + sTrace.Minutes.ToString().AddZeroBefore(0) + ":" + sTrace.Seconds.ToString().AddZeroBefore(0);
                                                }
                                                catch (Exception)
                                                {

                                                }
                                            }
                                            );

                                            return true;
                                        }
                                    );
                                }

                                // Runs even when no tag was found, so the steps of
                                // SelectedErrorFixItem are reloaded after any accepted scan that
                                // passes the customer check.
                                var items = await DataStoreErrorFixDetail.GetItemsAsync();

                                ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();

                                foreach (var i in items)
                                {
                                    if (i.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                                    {
                                        if (i.IdErrorFix == this.SelectedErrorFixItem.Id)
                                        {
                                            i.ChosenCaption = "";
                                            i.ChosenColor = "White";
                                            i.IsDisplayExtra = false;


                                            // Show
                                            ErrorFixDetailItems.Add(i);
                                        }
                                    }
                                }

                                // Complex Calcualtion
                                ErrorFixDetailRowHeight =
                                    (ErrorFixDetailItems.Count() * ItemProductPartRowHeight) + 9;
                            });
                        };

                        IsBusy = false;
                    }
                    catch (Exception ex)
                    {
                        // Shows the message of an exception thrown before the scanner opens.
                        // Exceptions inside the scan handler are thrown after this try has ended
                        // and are not caught here.
                        _toastService.ShortAlert(ex.Message);
                        this.IsBusy = false;
                    }
                    finally
                    {
                        this.IsBusy = false;
                    }
                });
            }
        }


        /// <summary>
        /// Runs the same steps as ScanQR4ErrorFixCommand for a tag typed into
        /// SelectedErrorFixItem.Tag instead of one scanned by the camera.
        /// </summary>
        [Obsolete]
        public ICommand SearchQR4ErrorFixCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;

                        IsBusy = true;


                        // Read before SelectedErrorFixItem is replaced by SelectedItem below.
                        // Reversing the order would look up SelectedItem's tag instead of the
                        // typed one, unless the two already refer to one object.
                        var sQR = SelectedErrorFixItem.Tag;

                       

                        if (SelectedItem != null)
                        {
                            SelectedErrorFixItem = SelectedItem;
                        }
                        else
                        {
                            _toastService.ShortAlert("Chưa chọn công việc sửa lỗi");
                            return;
                        }


                        var item = await DataStoreTag.GetItemAsync(sQR);

                        if (item != null)
                        {
                            if (SelectedErrorFixItem.IdCustomer != item.IdCustomer)
                            {
                                _toastService.ShortAlert("Sản phẩm thuộc khách hàng khác");

                                SelectedErrorFixItem = new JalmeBex_T_ErrorFix();


                                ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();


                                ErrorFixDetailRowHeight =
                                    (ErrorFixDetailItems.Count() * ItemProductPartRowHeight) + 9;

                                if (SelectedItem != null)
                                {
                                    SelectedErrorFixItem = SelectedItem;
                                }
                                else
                                {
                                    _toastService.ShortAlert("Chưa chọn công việc sửa lỗi");
                                }

                                return;
                            }

                            SelectedTagItem = item;


                            SelectedErrorFixItem.Tag = item.Tag;
                            SelectedErrorFixItem.IdProduct = item.IdProduct;
                            SelectedErrorFixItem.IdProductKind = item.IdProductKind;
                            SelectedErrorFixItem.ProductName = item.ProductName;
                            SelectedErrorFixItem.ProductKindName = item.ProductKindName;
                            SelectedErrorFixItem.WarrantyEndDateEx = item.WarrantyEndDateEx;
                            SelectedErrorFixItem.ManufactureName = item.ManufactureName;

                            // As in the scan command, only a record without a start time gets
                            // status 2, a start time and a store update.
                            if (SelectedErrorFixItem.StartFixDate == null)
                            {
                                SelectedErrorFixItem.StartFixDate = DateTime.Now;
                                SelectedErrorFixItem.StartFixDateEx = SelectedErrorFixItem.StartFixDate?.ToString("dd-MM-yyyy HH:mm:ss");
                                SelectedErrorFixItem.IdFixStatus = 2;

                                SelectedErrorFixItem.FixStatusName = "Đang xử lý";

                                await DataStore.UpdateItemAsync(SelectedErrorFixItem);
                            }

                            // Starts another one-second timer on every successful search, in
                            // addition to any timers already running.
                            Device.StartTimer
                            (
                                TimeSpan.FromSeconds(1),
                                () =>
                                {
                                    Device.BeginInvokeOnMainThread
                                    (() =>
                                    {
                                        try
                                        {
                                            var sTrace = DateTime.Now - SelectedErrorFixItem.StartFixDate.Value;


                                            this.TimeCounterValue =
                                                string.Format("{0}:{1}:{2}", (int)sTrace.TotalHours, sTrace.Minutes, sTrace.Seconds);

                                            this.TimeCounterValue = ((int)sTrace.TotalHours).ToString().AddZeroBefore(0) + ":" + sTrace.Minutes.ToString().AddZeroBefore(0) + ":" + sTrace.Seconds.ToString().AddZeroBefore(0);
                                        }
                                        catch (Exception)
                                        {

                                        }
                                    }
                                    );

                                    return true;
                                }
                            );
                        }

                        // Runs even when the tag was not found, and reloads the steps of
                        // SelectedErrorFixItem for the current store.
                        var items = await DataStoreErrorFixDetail.GetItemsAsync();

                        ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();

                        foreach (var i in items)
                        {
                            if (i.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                            {
                                if (i.IdErrorFix == this.SelectedErrorFixItem.Id)
                                {
                                    i.ChosenCaption = "";
                                    i.ChosenColor = "White";
                                    i.IsDisplayExtra = false;


                                    // Show
                                    ErrorFixDetailItems.Add(i);
                                }
                            }
                        }

                        // Complex Calcualtion
                        ErrorFixDetailRowHeight =
                            (ErrorFixDetailItems.Count() * ItemProductPartRowHeight) + 9;


                        IsBusy = false;
                    }
                    catch (Exception ex)
                    {
                        _toastService.ShortAlert(ex.Message);
                        this.IsBusy = false;
                    }
                    finally
                    {
                        this.IsBusy = false;
                    }
                });
            }
        }


        /// <summary>
        /// Searches all tags for text containing SelectedItem.Tag, ignoring case, and fills
        /// SelectedItem from a single match. Zero or several matches open the product chooser
        /// popup. Unlike FindTagCommand, tags that are not installed at a customer are included.
        /// </summary>
        [Obsolete]
        public ICommand SearchQR4CollectErrorCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        var item = await DataStoreTag.GetItemsAsync();

                        var items = new ObservableCollection<JalmeBex_T_Tag>
                        (
                            item.Where(s => s.Tag.ToUpper().Contains(this.SelectedItem.Tag.ToUpper()))
                        );

                        if (items.Count == 1)
                        {
                            var s = items.FirstOrDefault();
                            SelectedItem.Tag = s.Tag;
                            SelectedItem.SerialNumber = s.SerialNumber;
                            SelectedItem.IdProductKind = s.IdProductKind;
                            SelectedItem.IdProduct = s.IdProduct;
                            SelectedItem.ProductName = s.ProductName;
                            SelectedItem.IdCustomer = s.IdCustomer;
                            SelectedItem.CustomerName = s.CustomerName;
                            SelectedItem.ProductKindName = s.ProductKindName;
                            SelectedItem.ManufactureName = s.ManufactureName;
                        }
                        else
                        {
                            // The chooser receives "Hoành thành" and SelectedItem, while
                            // FindTagCommand passes "Tiếp nhận".
                            var _ = new JalmeBex_ProductChoose4TaskFinishView("Hoành thành", SelectedItem)
                            {
                                Animation = new ScaleAnimation
                                {
                                    PositionIn = MoveAnimationOptions.Right,
                                    PositionOut = MoveAnimationOptions.Left
                                }
                            };

                            await PopupNavigation.PushAsync(_);
                        }
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }


        /// <summary>
        /// Shows the step entry popup. Its CanExecute returns true, so the bound button stays
        /// enabled.
        /// </summary>
        [Obsolete]
        public ICommand AddErrorFixDetailCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        var _ = new JalmeBex_ErrorFixDetailAddView()
                        {
                            Animation = new ScaleAnimation
                            {
                                PositionIn = MoveAnimationOptions.Right,
                                PositionOut = MoveAnimationOptions.Left
                            }
                        };

                        await PopupNavigation.PushAsync(_);
                    }
                    catch (Exception)
                    { }
                },
                    c => //CanExecute
                    {
                        return true;
                    });
            }
        }
       
        /// <summary>
        /// Removes a step from the local list only, with no store call. ChooseErrorFixActionCommand
        /// later writes only the steps still in the list.
        /// </summary>
        public ICommand DeleteErrorFixDetailCommand
        {
            get
            {
                return new Xamarin.Forms.Command( e =>
                {
                    try
                    {
                        try
                        {
                            // A parameter that is not a step, or a step that is not in the list,
                            // makes Remove return false with no change.
                            ErrorFixDetailItems.Remove(e as JalmeBex_T_ErrorFixDetail);
                        }
                        catch(Exception)
                        {

                        }
                    }
                    catch (Exception)
                    {
                       
                    }
                });
            }
        }


        /// <summary>
        /// Picks the record for the repair screen. A record in status 1 or 2 is set to 2 with its
        /// start time reset to now, and then every popup closes.
        /// </summary>
        [Obsolete]
        public ICommand ChooseErrorFixCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        SelectedErrorFixItem = e as JalmeBex_T_ErrorFix;

                        // Other statuses keep their status and start time. Only the selection
                        // changes.
                        if(SelectedErrorFixItem.IdFixStatus == 1 || SelectedErrorFixItem.IdFixStatus == 2)
                        {
                            SelectedErrorFixItem.IdFixStatus = 2;
                            SelectedErrorFixItem.FixStatusName = "Đang xử lý";
                            SelectedErrorFixItem.StartFixDate = DateTime.Now;
                            SelectedErrorFixItem.StartFixDateEx = SelectedErrorFixItem.StartFixDate?.ToString("dd-MM-yyyy HH:mm:ss");
                        }

                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception)
                    {

                    }

                });
            }
        }



        /// <summary>
        /// Shows the status chooser popup. SaveFixStatusCommand applies the choice made there.
        /// </summary>
        [Obsolete]
        public ICommand ChooseFixStatusCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        var _ = new JalmeBex_ErrorFixStatusView()
                        {
                            Animation = new ScaleAnimation
                            {
                                PositionIn = MoveAnimationOptions.Right,
                                PositionOut = MoveAnimationOptions.Left
                            }
                        };

                        await PopupNavigation.PushAsync(_);
                    }
                    catch (Exception)
                    { }
                });
            }
        }


        /// <summary>
        /// Copies the chosen status Id and Name onto SelectedErrorFixItem in memory only.
        /// ChooseErrorFixActionCommand stores them, and a choice of 3 there runs the completion
        /// checks.
        /// </summary>
        [Obsolete]
        public ICommand SaveFixStatusCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        var item = e as JalmeBex_T_FixStatus;

                        SelectedErrorFixItem.IdFixStatus = item.Id;

                        SelectedErrorFixItem.FixStatusName = item.Name;

                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception)
                    { }
                });
            }
        }




        /// <summary>
        /// Gets a photo from the camera or the gallery, scaled so neither side exceeds 600 pixels,
        /// and stores its blob URI on SelectedErrorFixItem through UploadErrorImage.
        /// </summary>
        public ICommand TakeAndUploadErrorPictureCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;

                        IsBusy = true;

                        SelectedProductPartOnKind = e as JalmeBex_T_ProductPartOnKind;

                        // Plugin.Media needs Initialize before its availability flags are read.
                        await CrossMedia.Current.Initialize();

                        // The camera check runs before the choice is offered, so a device without
                        // a usable camera cannot pick from the gallery either.
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                            return;
                        }

                        var action = await Application.Current.MainPage.DisplayActionSheet("Ảnh lỗi", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");

                        // Dismissing the sheet gives null, and the command ends without touching
                        // _mediaFile.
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
                                MaxWidthHeight = 600
                            });
                        }
                        else if (action.Equals("Đóng"))
                        {
                            return;
                        }

                        

                        // A cancelled capture or pick leaves _mediaFile null, and nothing is
                        // uploaded.
                        if (_mediaFile == null)
                        {
                            return;
                        }

                        // The upload's result code, 0 or -6, is not checked. After a failed
                        // upload, ErrorImageURI keeps its earlier value.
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
            }
        }


        /// <summary>
        /// Follows the same flow as TakeAndUploadErrorPictureCommand under its own sheet title, and
        /// stores the URI on SelectedErrorFixDetail through UploadErrorFixDetailImage.
        /// </summary>
        public ICommand TakeAndUploadFixErrorDetailPictureCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;

                        IsBusy = true;

                        SelectedProductPartOnKind = e as JalmeBex_T_ProductPartOnKind;

                        await CrossMedia.Current.Initialize();

                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                            return;
                        }

                        var action = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh bước xử lý", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");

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
                                MaxWidthHeight = 600
                            });
                        }
                        else if (action.Equals("Đóng"))
                        {
                            return;
                        }



                        if (_mediaFile == null)
                        {
                            return;
                        }

                        // The URI lands on the step being edited, which SaveErrorFixDetailCommand
                        // later appends to the list.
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
            }
        }


        /// <summary>
        /// Adds SelectedItem as a new record stamped with the current store, branch and
        /// organisation. It takes its Tag from SelectedTagItem and its CollectDateEx from the date
        /// alone. A non-empty returned Id resets both selections for the next entry.
        /// </summary>
        public ICommand SaveErrorFixCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;


                        this.SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        this.SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        this.SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        this.SelectedItem.Tag = this.SelectedTagItem.Tag;
                        // Formats only the date, dd-MM-yyyy, while ChooseErrorCollectActionCommand
                        // also keeps the time.
                        this.SelectedItem.CollectDateEx = this.SelectedItem.CollectDate?.ToString("dd-MM-yyyy");

                        var item = await DataStore.AddItemAsync(SelectedItem);

                        // AddItemAsync returns the stored record. A Guid.Empty Id counts as not
                        // saved, and the entry stays on screen for another try.
                        if (item.Id != Guid.Empty)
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

                },

                    c => //CanExecute
                    {
                        return true;
                    });
            }
        }

        /// <summary>
        /// Appends the popup's step to the list as not completed, starts a new step for the next
        /// entry, sets the list height at 139 per row and closes every popup. Nothing is stored
        /// here.
        /// </summary>
        [Obsolete]
        public ICommand SaveErrorFixDetailCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;

                        IsBusy = true;

                        SelectedErrorFixDetail.ChosenCaption = "";
                        SelectedErrorFixDetail.ChosenColor = "White";
                        SelectedErrorFixDetail.IsDisplayExtra = false;
                        // Because IsCompleted is false, ChooseErrorFixActionCommand refuses status
                        // 3 until this step is marked complete.
                        SelectedErrorFixDetail.IsCompleted = false;

                        ErrorFixDetailItems.Add(SelectedErrorFixDetail);

                        // The added object stays in the list, and the popup gets a new one, so
                        // later edits in the popup do not change the step just added.
                        SelectedErrorFixDetail = new JalmeBex_T_ErrorFixDetail();

                        // The height counts the step just added: two steps give 2 × 139 + 9 = 287.
                        ErrorFixDetailRowHeight =
                            (ErrorFixDetailItems.Count() * 139) + 9;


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

                },

                    c => //CanExecute
                    {
                        return true;
                    });
            }
        }


        /// <summary>
        /// Stores the edited part on the tag and, only if that succeeds, logs a replacement record
        /// with the old and new serials and notes the part name on the current step. The popups
        /// close whether the update succeeded or not.
        /// </summary>
        [Obsolete]
        public ICommand SaveProductPartReplaceCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;

                        IsBusy = true;

                        if (await DataStoreProductPartOnTag.UpdateItemAsync(SelectedProductPartOnTag))
                        {
                            var prep = new JalmeBex_T_ProductPartReplace();
                            prep.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            prep.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            prep.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                            // The replacement record takes its repair Id, product and tag from
                            // SelectedErrorFixItem, so that record must be the one on the repair
                            // screen.
                            prep.IdErrorFix = this.SelectedErrorFixItem.Id;
                            prep.IdProduct = this.SelectedErrorFixItem.IdProduct;
                            prep.IdProductPart = this.SelectedProductPartOnTag.IdProductPart;
                            prep.Tag = this.SelectedErrorFixItem.Tag;
                            prep.OldSerialNumber = this.SelectedProductPartOnTag.OldSerialNumber;
                            prep.SerialNumber = this.SelectedProductPartOnTag.SerialNumber;
                            // CreationDate and ReplaceDate share one timestamp, and their text
                            // forms share one string.
                            prep.CreationDate = DateTime.Now;
                            prep.CreationDateEx = prep.CreationDate?.ToString("dd-MM-yyyy HH:mm:ss");
                            prep.ReplaceDate = prep.CreationDate;
                            prep.ReplaceDateEx = prep.CreationDateEx;

                            await DataStoreProductPartReplace.AddItemAsync(prep);

                            // The note is "Thay linh kiện " followed by the part's
                            // ProductPartName, and the step is stored right away through its own
                            // data store.
                            this.SelectedErrorFixDetail.Note = "Thay linh kiện " + SelectedProductPartOnTag.ProductPartName;
                            this.SelectedErrorFixDetail.IsDisplayExtra = false;

                            await DataStoreErrorFixDetail.UpdateItemAsync(this.SelectedErrorFixDetail);
                        }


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

                },

                    c => //CanExecute
                    {
                        return true;
                    });
            }
        }


        /// <summary>
        /// Starts a blank intake with new empty SelectedItem and SelectedTagItem. The collector is
        /// not set here, unlike after a save in ChooseErrorCollectActionCommand.
        /// </summary>
        public ICommand ClearErrorFixCommand
        {
            get
            {
                return new Xamarin.Forms.Command(e =>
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
            }
        }

        /// <summary>
        /// Pushes the customer chooser page with "Tiếp nhận" as its argument.
        /// </summary>
        public ICommand ChooseCustomerCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Tiếp nhận"));

                });
            }
        }

        /// <summary>
        /// Pushes the product error chooser page with "Sửa lỗi". IsBusy blocks a second push while
        /// the first is awaited.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProductErrorCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;

                        IsBusy = true;

                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ProductErrorChooseForErrorCollectView("Sửa lỗi"));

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
            }
        }


        /// <summary>
        /// Closes every popup on the Rg.Plugins.Popup stack, with animation.
        /// </summary>
        [Obsolete]
        public ICommand ClosePopupCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception)
                    { }
                });
            }
        }

        /// <summary>
        /// Starts popping the current page without awaiting it. The try covers only the start of
        /// the call.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new Xamarin.Forms.Command
                    (e =>
                    {
                        try
                        {
                            Application.Current.MainPage.Navigation.PopAsync();
                        }
                        catch (Exception)
                        { }
                    });
            }
        }

        /// <summary>
        /// Saves the intake form once the user picks "Ghi nhận". It adds a new record when
        /// PageTitle is "Tiếp nhận" and updates one when it is "Chỉnh sửa tiếp nhận". After a
        /// success the form starts over with the current user as collector.
        /// </summary>
        public ICommand ChooseErrorCollectActionCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        if (IsBusy) return;


                        var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý tiếp nhận", "Đóng", null, "Ghi nhận");
                        if (action == null) return;


                        if (action.Equals("Ghi nhận"))
                        {
                            if (PageTitle == "Tiếp nhận")
                            {
                                // A new intake needs a product error chosen. Null or Guid.Empty
                                // stops the save with a toast.
                                if (SelectedItem.IdProductError == null || SelectedItem.IdProductError == Guid.Empty)
                                {
                                    _toastService.ShortAlert("Chưa chọn tình trạng lỗi");
                                    return;
                                }

                                this.SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                                this.SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                                this.SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                                // CollectDateEx is formatted before CollectDate is moved. A
                                // collection at 08:00 reads 08:00:00 in the text while the stored
                                // CollectDate becomes 15:00. Swapping these two lines would put
                                // the shifted time into the text as well.
                                this.SelectedItem.CollectDateEx = this.SelectedItem.CollectDate?.ToString("dd-MM-yyyy HH:mm:ss");
                                this.SelectedItem.CollectDate = this.SelectedItem.CollectDate?.AddHours(7);
                                // -1 places the new record in ErrorWait2AsignItems on the next
                                // task load.
                                this.SelectedItem.IdFixStatus = -1;

                                var item = await DataStore.AddItemAsync(SelectedItem);

                                // Only a non-empty Id from the store counts as saved. Otherwise
                                // the form keeps its data so the user can try again.
                                if (item.Id != Guid.Empty)
                                {
                                    SelectedItem = new JalmeBex_T_ErrorFix();
                                    SelectedTagItem = new JalmeBex_T_Tag();

                                    // Set after the reset, on the new empty SelectedItem, so the
                                    // next intake already names the collector.
                                    this.SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                                    this.SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                                    _toastService.ShortAlert("Tiếp nhận thành công");
                                }


                            }
                            else
                            {
                                if (PageTitle == "Chỉnh sửa tiếp nhận")
                                {
                                    // Edits go through UpdateItemAsync, which returns true or
                                    // false rather than the stored record.
                                    var item = await DataStore.UpdateItemAsync(SelectedItem);

                                    if (item)
                                    {
                                        // Clearing the flag lets LoadDataForErrorCollectCommand
                                        // prepare the screen again the next time it runs.
                                        IsLoadForErrorCollect = false;

                                        SelectedItem = new JalmeBex_T_ErrorFix();
                                        SelectedTagItem = new JalmeBex_T_Tag();

                                        this.SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                                        this.SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                                        _toastService.ShortAlert("Chỉnh sửa thành công");
                                    }


                                }
                            }
                        } 
                        else if (action.Equals("Làm mới"))
                        {
                            // Resets both the intake record and the repair record, with the
                            // current user as collector and as repairer, and lets
                            // LoadDataForErrorFixCommand run again.
                            IsLoadForErrorFix = false;

                            this.SelectedTagItem = new JalmeBex_T_Tag();
                            this.SelectedItem = new JalmeBex_T_ErrorFix();
                            this.SelectedErrorFixItem = new JalmeBex_T_ErrorFix();

                            this.SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                            this.SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                            this.SelectedErrorFixItem.IdFixPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                            this.SelectedErrorFixItem.FixPersonName = JalmeBexAppUserInfo.CurUser.Staff;



                        }

                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        // Exceptions, including those from the store, are shown as a long toast.
                        _toastService.LongAlert(ex.Message);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }


        /// <summary>
        /// Saves the repair record and its steps after "Ghi nhận", with extra checks when
        /// IdFixStatus is 3. On success it clears the record and the steps and pops the repair
        /// page.
        /// </summary>
        public ICommand ChooseErrorFixActionCommand
        {
            get
            {
                return new Xamarin.Forms.Command(async e =>
                {
                    try
                    {
                        var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý lỗi", "Đóng", null, "Ghi nhận");
                        if (action == null) return;


                        if (action.Equals("Ghi nhận"))
                        {


                            var sCaption = string.Empty;
                            // Requires both a product on the record and a non-empty record Id
                            // before anything is saved.
                            if (SelectedErrorFixItem.IdProduct == null || SelectedErrorFixItem.Id == Guid.Empty)
                            {
                                _toastService.ShortAlert("Chưa chọn sản phẩm để sửa lỗi");
                                return;
                            }

                            // Status 3 needs a root-cause conclusion, a proposal and every step
                            // marked complete. An empty step list passes the last check.
                            if(SelectedErrorFixItem.IdFixStatus ==3 )
                            {
                                if (SelectedErrorFixItem.RealRootCause == "" || SelectedErrorFixItem.RealRootCause == null)
                                {
                                    _toastService.ShortAlert("Chưa nhập kết luận nguyên nhân");
                                    return;
                                }

                                if (SelectedErrorFixItem.ActionNote == "" || SelectedErrorFixItem.ActionNote == null)
                                {
                                    _toastService.ShortAlert("Chưa nhập đề xuất");
                                    return;
                                }

                                if(ErrorFixDetailItems.Where(s=>s.IsCompleted == false).Any())
                                {
                                    _toastService.ShortAlert("Các bước chưa hoàn thành");
                                    return;
                                }
                            }


                            // The record is stamped with the current store, branch and
                            // organisation on every save, replacing any earlier values.
                            this.SelectedErrorFixItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            this.SelectedErrorFixItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            this.SelectedErrorFixItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;


                            // FinishFixDate is stamped only for status 3, at the moment of saving.
                            if(SelectedErrorFixItem.IdFixStatus == 3)
                            {
                                SelectedErrorFixItem.FinishFixDate = DateTime.Now;
                                SelectedErrorFixItem.FinishFixDateEx = SelectedErrorFixItem.FinishFixDate?.ToString("dd-MM-yyyy HH:mm:ss");
                            }

                            var item = await DataStore.UpdateItemAsync(SelectedErrorFixItem);

                            // Steps are saved only after the record update succeeds, one at a
                            // time. A step with a non-empty Id is updated, and one with an empty
                            // Id is stamped with the store and record Ids and added. A failure
                            // partway throws into the catch after the earlier steps are already
                            // stored.
                            if (item)
                            {
                               foreach(var i in ErrorFixDetailItems)
                                {
                                    if(i.Id != Guid.Empty)
                                    {
                                        var id = i.Id;

                                        await DataStoreErrorFixDetail.UpdateItemAsync(i);
                                    }
                                    else
                                    {
                                        i.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                                        i.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                                        i.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                                        i.IdErrorFix = SelectedErrorFixItem.Id;

                                        await DataStoreErrorFixDetail.AddItemAsync(i);
                                    }
                                }

                                // Resets before the pop, so the next visit starts with an empty
                                // record and a step list of height 9.
                                SelectedErrorFixItem = new JalmeBex_T_ErrorFix();

                                ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();
                                ErrorFixDetailRowHeight = (ErrorFixDetailItems.Count() * 139) + 9;

                                _toastService.ShortAlert("Đã ghi nhận");

                                await Application.Current.MainPage.Navigation.PopAsync();
                            }
                        }
                        else if (action.Equals("Làm mới"))
                        {
                            // Lets LoadDataForErrorFixCommand run again and restarts the repair
                            // from SelectedItem with the current user as repairer and an empty
                            // step list.
                            IsLoadForErrorFix = false;

                            this.SelectedErrorFixItem = new JalmeBex_T_ErrorFix();
                            // Both properties point to one object again after the reset. The new
                            // JalmeBex_T_ErrorFix on the line above is replaced at once.
                            this.SelectedErrorFixItem = SelectedItem;
                            this.SelectedErrorFixItem.IdFixPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                            this.SelectedErrorFixItem.FixPersonName = JalmeBexAppUserInfo.CurUser.Staff;


                            ErrorFixDetailItems = new ObservableCollection<JalmeBex_T_ErrorFixDetail>();

                            ErrorFixDetailRowHeight = (ErrorFixDetailItems.Count() * 139) + 9;


                        }

                    }
                    catch (Exception ex)
                    {
                        // Exceptions are shown as a long toast. This command neither checks nor
                        // sets IsBusy.
                        _toastService.LongAlert(ex.Message);
                    }

                });
            }
        }
        #endregion Commands

        #region Supported Functions

        /// <summary>
        ///     Uploads the error image to blob storage
        /// </summary>
        /// <param name="stream"></param>
        /// <returns>0 on success, -6 on failure</returns>
        private async Task<long> UploadErrorImage(Stream stream)
        {
            try
            {
                // Parses the storage connection string from JalmeBexAppUserInfo.StorageKey and
                // makes sure the container exists before every upload.
                var account = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                var client = account.CreateCloudBlobClient();
                var container = client.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();

                // A new GUID names each blob, so uploads do not overwrite one another in practice.
                // The extension is .png whatever format the photo has.
                var name = Guid.NewGuid().ToString();
                var blockBlob = container.GetBlockBlobReference(name + ".png");
                await blockBlob.UploadFromStreamAsync(stream);

                // Only a completed upload sets ErrorImageURI. Any failure returns -6 and leaves it
                // unchanged.
                this.SelectedErrorFixItem.ErrorImageURI = blockBlob.Uri.AbsoluteUri;

            }
            catch
            {
                return -6;
            }

            return 0;
        }


        /// <summary>
        ///     Uploads the fix step image to blob storage
        /// </summary>
        /// <param name="stream"></param>
        /// <returns>0 on success, -6 on failure</returns>
        private async Task<long> UploadErrorFixDetailImage(Stream stream)
        {
            try
            {
                // Uses the same connection, container and naming as UploadErrorImage.
                var account = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                var client = account.CreateCloudBlobClient();
                var container = client.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);
                await container.CreateIfNotExistsAsync();

                var name = Guid.NewGuid().ToString();
                var blockBlob = container.GetBlockBlobReference(name + ".png");
                await blockBlob.UploadFromStreamAsync(stream);

                // Stores the URI on SelectedErrorFixDetail instead of on the repair record, and
                // only after the upload has completed.
                this.SelectedErrorFixDetail.ImageURI = blockBlob.Uri.AbsoluteUri;
            }
            catch
            {
                return -6;
            }

            return 0;
        }

        /// <summary>
        /// Awaitable form of LoadErorFixWorkHistoryDataCommand. It returns false when busy, when
        /// already loaded or when the load throws, and true after a load.
        /// </summary>
        public async Task<bool> LoadErrorFixWorkHistory()
        {
            if (IsBusy) return false;

            if (IsLoadForErrorFixWorkHistory) return false;

            IsBusy = true;

            // The one-shot flag is set before loading, so a false caused by a failure still blocks
            // later calls.
            IsLoadForErrorFixWorkHistory = true;

            try
            {
                //Get Metrics
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                // Update UI
                double dmy_density = mainDisplayInfo.Density;

                double dmy_Ratio = 0.75;

                PopupHeight =
                    (double?)(mainDisplayInfo.Height / dmy_density * dmy_Ratio);

                PopupWidth =
                    (double?)(mainDisplayInfo.Width / dmy_density * dmy_Ratio);

                var items = await DataStore.GetItemsAsync();

                items = new ObservableCollection<JalmeBex_T_ErrorFix>(items.OrderByDescending(s => s.FinishFixDate));

                if (items != null)
                {
                    items
                    .All
                    (
                        s =>
                        {
                            s.GroupDateEx = s.CollectDateEx.Left(10);
                            s.ChosenColor = "White";
                            s.IsDisplayExtra = false;

                            return true;
                        }
                    );

                    ErrorHistoryItems = new ObservableCollection<JalmeBex_T_ErrorFix>
                            (
                                items
                                .Where
                                (
                                    s => s.IdFixStatus >= 3
                                ).OrderByDescending(s => s.FinishFixDate)
                            );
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

        #endregion Supported Functions

        #region Zebra_RFID
        /// <summary>
        /// Store list of tags read in a Dictionary
        /// </summary>
        private Dictionary<string, int> tagListDict = new Dictionary<string, int>();
        /// <summary>
        /// Handles reader callbacks. Each non-empty TagID is cut with Right(9) and passed to
        /// UpdateList unless that cut value is already in tagListDict.
        /// </summary>
        public override void TagReadEvent(TagData[] aryTags)
        {
            // The lock serialises overlapping read callbacks, so the ContainsKey checks on the
            // dictionary do not interleave. tagListDict belongs to this instance, so a new page
            // lists a tag again that an earlier page has seen.
            lock (tagreadlock)
            {
                try
                {
                    if (aryTags != null)
                    {
                        for (var i = 0; i < aryTags.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(aryTags[i].TagID))
                            {
                                // Two TagIDs with the same Right(9) value count as one tag here.
                                string tag =  aryTags[i].TagID.Right(9);

                                if (!tagListDict.ContainsKey(tag))
                                {
                                    UpdateList(tag, aryTags[i].TagSeenCount);
                                }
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
        /// Field initialisers run before the constructor body, so the lock object exists before any
        /// reader callback can arrive.
        /// </summary>
        private object tagreadlock = new object ();

        /// <summary>
        /// Update the ObservableCollection of RFIDTags to reflect on the UI
        /// </summary>
        private void UpdateList(string tag, int tagSeenCount)
        {
            // Runs on the main thread, so list changes happen where the bindings read them. The
            // dictionary entry is added only after the store lookup succeeds, so a tag whose
            // lookup fails is tried again on its next read.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // On the new-label page the tag goes straight into SelectedItem.Tag and is not
                    // recorded, so every later read replaces it with the newest tag.
                    if (PageTitle == "Gán nhãn mới")
                    {
                        SelectedItem.Tag = tag;

                        return;
                    }



                    if (PageTitle == "Nhập kho sản phẩm")
                    {
                        // A null lookup result throws on the next line, and the catch drops it
                        // without recording the tag.
                        var s = await DataStoreTag.GetItemAsync(tag);

                        s.Tag = tag;

                        // The tag is recorded before the item is listed, so TagReadEvent skips
                        // later reads of the same tag.
                        tagListDict.Add(tag, tagSeenCount);

                        InputItems.Add(s);

                        //Update UI
                        ProductRowHeight = (CurItems.Count() * 68);

                        return;
                    }

                    if (PageTitle == "Chuyển kho sản phẩm")
                    {
                        // Same lookup and recording as the branch above, listed in StoreMoveItems.
                        var s = await DataStoreTag.GetItemAsync(tag);

                        s.Tag = tag;

                        tagListDict.Add(tag, tagSeenCount);

                        StoreMoveItems.Add(s);


                        //Update UI
                        ProductRowHeight = (CurItems.Count() * 68);

                        return;
                    }

                    if (PageTitle == "Cho mượn sản phẩm")
                    {
                        // Same lookup and recording, listed in LendItems.
                        var s = await DataStoreTag.GetItemAsync(tag);

                        s.Tag = tag;

                        tagListDict.Add(tag, tagSeenCount);

                        LendItems.Add(s);

                        //Update UI
                        ProductRowHeight = (CurItems.Count() * 68);

                        return;
                    }

                    if (PageTitle == "Kiểm kho sản phẩm")
                    {
                        // Same lookup and recording, listed in CurItems.
                        var s = await DataStoreTag.GetItemAsync(tag);

                        s.Tag = tag;

                        tagListDict.Add(tag, tagSeenCount);

                        // Here ProductRowHeight follows the list that has just grown: 5 tags give
                        // 5 × 68 = 340. The other three branches also take the count of CurItems.
                        CurItems.Add(s);

                        //Update UI
                        ProductRowHeight = (CurItems.Count() * 68);

                        return;
                    }
                }
                catch
                {

                }
            });
        }

        #region Scan perform


        /// <summary>
        /// Maps the handheld trigger to the reader: pressing starts an inventory and releasing
        /// stops it.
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
        /// Perform Stop Inventory Operation
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        private void StopInventory()
        {
            // MethodImplOptions.Synchronized locks on this instance for both methods, so a start
            // and a stop cannot run at the same moment.
            BindableBase.rfidModel.StopInventory();
        }

        /// <summary>
        ///  Wait To Finish Inventory Operation
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        private void PerformInventory()
        {
            BindableBase.rfidModel.PerformInventory();
        }


        public override void StatusEvent(StatusEventData statusEvent)
        {
            var str = String.Empty;
            switch (statusEvent.StatusEventType)
            {
                case STATUS_EVENT_TYPE.InventoryStartEvent:
                    {
                        str = "InventoryStartEvent";
                    }
                    break;

                case STATUS_EVENT_TYPE.InventoryStopEvent:
                    {
                        str = "InventoryStopEvent";
                    }
                    break;
            }
        }


        public override void ReaderConnectionEvent(bool connection)
        {
            // Passes connection changes straight to the base class.
            base.ReaderConnectionEvent(connection);
        }
        #endregion


        #endregion Zebra_RFID
    }


}
