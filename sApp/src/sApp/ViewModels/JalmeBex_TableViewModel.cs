/*
 * Drives the table screens of a sales app: it loads the current store's tables and table areas
 * from data stores, filters them by area and by search text, and lets the user open, edit, print,
 * delete, move or merge the order on a table. Tables live in three collections: OrgItems holds the
 * full sorted list from the last load, while Items and ChoosenItems are copies rebuilt from it or
 * from fresh data. Commands share state through SelectedItem, the table an action applies to, and
 * PageTitle, which selects the mode a table chooser runs in. Order work is handed to the
 * ReturnOrder view model and the return-order data stores, and navigation goes through Rg popups
 * and the main page's navigation stack.
 */
using sApp.DependencyServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using sApp.Azures;
using sApp.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using sApp.Favorite;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;
using sApp.Views;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_TableViewModel))]

namespace sApp.ViewModels 
{ 
    /// <summary>
    /// Registered with DependencyService by the assembly attribute above, so DependencyService.Get
    /// can resolve this type; with the default global lookup, every caller that fetches it gets one
    /// shared instance, and so one SelectedItem and one PageTitle.
    /// </summary>
    public class JalmeBex_TableViewModel : ViewModelBase
    {

        /// <summary>
        /// Resolved once in the constructor; shows the short and long toast messages after order
        /// and merge actions.
        /// </summary>
        private readonly IToastService _toastService;
        private ObservableCollection<JalmeBex_T_Table> _items;
        private string _pageTitle;
        private JalmeBex_T_Table _selectedItem;
        private string _totalQuantity;
        private ObservableCollection<JalmeBex_T_TableArea> _tableAreaItems;
        private JalmeBex_T_Table _item;
        /// <summary>
        /// Backs OrgItems, the unfiltered sorted table list; it is not created in the constructor
        /// and stays null until LoadDataCommand or ReloadDataCommand has run.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Table> _orgItems;
        private JalmeBex_T_TableArea _selectedAreaItem;
        /// <summary>
        /// Nullable, but only ever assigned true or false here; it starts false so the screen reads
        /// as not loaded before the first fetch.
        /// </summary>
        private bool? _isLoaded = false;
        private ObservableCollection<JalmeBex_T_Table> _chosenItems;
        private string _searchText;
        /// <summary>
        /// Popup sizes in device-independent units, computed by LoadDataCommand from the screen
        /// size.
        /// </summary>
        private double? _popupwidth;
        private double? _popupheight;
        public JalmeBex_ExtraViewModel VmJalmeBex_ExtraViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        /// <summary>
        /// Created once with the view model; by contrast DataStore, DataStoreTableArea and
        /// DataStoreReturnOrderList are looked up through DependencyService on every access and
        /// fall back to a new concrete store when none is registered.
        /// </summary>
        public JalmeBex_ReturnOrderDataStore DataStoreReturnOrder = new JalmeBex_ReturnOrderDataStore();
        public JalmeBex_ReturnOrderDetailExDataStore DataStoreReturnOrderDetailEx = new JalmeBex_ReturnOrderDetailExDataStore();
        /// <summary>
        /// Creates empty collections so the load commands can call Clear and Add at once, and gives
        /// SelectedItem a blank table so code reading SelectedItem.Id has an object before the user
        /// picks one.
        /// </summary>
        public JalmeBex_TableViewModel()
        {
            SelectedItem = new JalmeBex_T_Table();
            Items = new ObservableCollection<JalmeBex_T_Table>();
            ChoosenItems = new ObservableCollection<JalmeBex_T_Table>();
            TableAreaItems = new ObservableCollection<JalmeBex_T_TableArea>();
            // The toast service and the three collaborating view models come from
            // DependencyService; the commands below write straight into those view models'
            // properties.
            _toastService = DependencyService.Get<IToastService>();
            VmJalmeBex_ExtraViewModel = DependencyService.Get<JalmeBex_ExtraViewModel>();
            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
        }

        /// <summary>
        /// Instance data store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Table> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Table>>() ?? new JalmeBex_TableDataStore();
        /// <summary>
        /// Instance data store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_TableArea> DataStoreTableArea => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_TableArea>>() ?? new JalmeBex_TableAreaDataStore();

        /// <summary>
        /// Instance data store
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ReturnOrderList> DataStoreReturnOrderList => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ReturnOrderList>>() ?? new JalmeBex_ReturnOrderListDataStore();

        /// <summary>
        /// Title bar
        /// </summary>
        public string PageTitle
        {
            // Besides the page heading, PageTitle acts as a mode switch: ChooseTableActionCommand,
            // LoadTableAvailableCommand and ReLoadTableAvailableCommand compare it with the
            // literals "Chọn bàn", "Chuyển bàn" and "Gộp bàn", so changing it changes what those
            // commands do.
            get => _pageTitle;
            set
            {
                // RaisePropertyChanged runs only when SetProperty reports a change, so assigning
                // the same value raises nothing extra from this setter.
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }
        /// <summary>
        /// Set by ChooseAreaCommand and read by ReloadDataCommand, which narrows Items to this area
        /// again after fresh data arrives.
        /// </summary>
        public JalmeBex_T_TableArea SelectedAreaItem
        {
            get => _selectedAreaItem;
            set
            {
                if (SetProperty(ref _selectedAreaItem, value))
                    RaisePropertyChanged(nameof(SelectedAreaItem));
            }
        }
        /// <summary>
        /// Instance selected Item
        /// </summary>
        public JalmeBex_T_Table SelectedItem
        {
            // The table every order action works on: ViewOrder, EditOrder, PrintOrder and
            // DeleteOrder look up its order by SelectedItem.Id, and the move and merge branches
            // treat it as the table that already holds the order.
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }
        public double? PopupWidth
        {
            get { return _popupwidth; }
            set
            {
                // The inequality check on the nullable value comes before SetProperty, so setting
                // an equal size raises no notification.
                if (_popupwidth != value)
                {
                    SetProperty(ref _popupwidth, value);
                    RaisePropertyChanged(nameof(PopupWidth));
                }
            }
        }
        public double? PopupHeight
        {
            get { return _popupheight; }
            set
            {
                if (_popupheight != value)
                {
                    SetProperty(ref _popupheight, value);
                    RaisePropertyChanged(nameof(PopupHeight));
                }
            }
        }
        /// <summary>
        /// The table shown on the table edit page: AddCommand sets a new blank table, EditCommand
        /// sets the selected table itself, and SaveCommand sends it to the data store.
        /// </summary>
        public JalmeBex_T_Table Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged(nameof(Item));
            }
        }
        /// <summary>
        /// Full list of the current store's tables sorted by Name; SearchText and ChooseAreaCommand
        /// rebuild Items and ChoosenItems from it, so a load must have run before they are used.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Table> OrgItems {
            get => _orgItems;
            set
            {
                if (SetProperty(ref _orgItems, value))
                    RaisePropertyChanged(nameof(OrgItems));
            }
        }
        /// <summary>
        /// Table list of the main table screen; some commands replace it with a new collection,
        /// which raises the Items property change, while others Clear and Add on the existing
        /// collection.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Table> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }
        /// <summary>
        /// Table list used by the chooser; LoadTableAvailableCommand fills it by mode, while
        /// SearchText, ChooseAreaCommand and the load commands rebuild it from the same source as
        /// Items.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Table> ChoosenItems
        {
            get => _chosenItems;
            set
            {
                if (SetProperty(ref _chosenItems, value))
                    RaisePropertyChanged(nameof(ChoosenItems));
            }
        }
        /// <summary>
        /// Area list; the load commands insert a synthetic "Tất cả" entry at index 0 ahead of the
        /// store's own areas.
        /// </summary>
        public ObservableCollection<JalmeBex_T_TableArea> TableAreaItems
        {
            get => _tableAreaItems;
            set
            {
                if (SetProperty(ref _tableAreaItems, value))
                    RaisePropertyChanged(nameof(TableAreaItems));
            }
        }
        /// <summary>
        /// Table count as a formatted string from UString.ConvertToVNNumber with 0 as the second
        /// argument; recomputed from Items.Count after loads and searches.
        /// </summary>
        public string TotalQuantity
        {
            get => _totalQuantity;
            set
            {
                if (SetProperty(ref _totalQuantity, value))
                    RaisePropertyChanged(nameof(TotalQuantity));
            }
        }
        /// <summary>
        /// Keeps tables whose Name contains the text in any letter case, because both sides go
        /// through ToUpper; for example "b1" matches "B12" and "AB1". Items and ChoosenItems both
        /// get the result taken from OrgItems, so any area or availability filter in effect before
        /// is dropped.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));
                    // Exceptions are swallowed here; when OrgItems is still null before the first
                    // load, or a table has a null Name, the throw happens before any assignment,
                    // so both lists keep their previous contents.
                    try
                    {
                        // An empty or null search resets both lists to OrgItems and returns early.
                        if (_searchText == string.Empty || _searchText == null)
                        {
                            Items = new ObservableCollection<JalmeBex_T_Table>(OrgItems);
                            ChoosenItems = new ObservableCollection<JalmeBex_T_Table>(OrgItems);
                            TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                            return;
                        }
                        Items = new ObservableCollection<JalmeBex_T_Table>(OrgItems.Where(x => (x.Name.ToUpper().Contains(_searchText.ToUpper()))).ToList());
                        // The same filter runs a second time so Items and ChoosenItems are
                        // separate collections holding the same table objects.
                        ChoosenItems = new ObservableCollection<JalmeBex_T_Table>(OrgItems.Where(x => (x.Name.ToUpper().Contains(_searchText.ToUpper()))).ToList());
                        TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }
        /// <summary>
        /// Set true once LoadDataCommand or ReloadDataCommand has fetched tables, and false on a
        /// failed load and by the available-table commands.
        /// </summary>
        public bool? IsLoaded
        {
            get => _isLoaded;
            set
            {
                if (SetProperty(ref _isLoaded, value))
                    RaisePropertyChanged(nameof(IsLoaded));
            }
        }
        /// <summary>
        /// Chọn, reload bàn
        /// </summary>
        #region
        [Obsolete]
        public ICommand Navigate2SaleOrderCommand => new Command(async (e) =>
        {
            // SelectedItem is set first, even when the parameter is not a table, so the popup
            // actions that follow work on the tapped table. A table with IsAvailable false already
            // holds an order and gets the action popup; a table with IsAvailable true or null
            // starts a new sale on it.
            var item = e as JalmeBex_T_Table;
            SelectedItem = item;
            if (item!=null)
            {               
                if (item.IsAvailable == false)
                {
                    // Pushed with animation; ViewOrder, EditOrder, PrintOrder, MoveTable,
                    // GroupTable and DeleteOrder each begin with PopAllAsync, which removes this
                    // popup again.
                    JalmeBex_ActionChooseView popupPage = new JalmeBex_ActionChooseView();
                    popupPage.Animation = new ScaleAnimation
                    {
                        PositionIn = MoveAnimationOptions.Right,
                        PositionOut = MoveAnimationOptions.Left
                    };
                    await PopupNavigation.PushAsync(popupPage, true);
                }
                else
                {
                    // A new table object carrying only Id and Name is handed over, so the
                    // ReturnOrder view model does not hold the listed table object itself.
                    VmJalmeBex_ReturnOrderViewModel.Table = new JalmeBex_T_Table();
                    VmJalmeBex_ReturnOrderViewModel.Table.Id = item.Id;
                    VmJalmeBex_ReturnOrderViewModel.Table.Name = item.Name;
                    // IdProductSubOwner on the order holds the table Id; the move branch of
                    // ChooseTableActionCommand writes it the same way.
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem.IdProductSubOwner = item.Id;
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem.TableName = "Bàn " + item.Name;                    
                    // Administrators and users whose UserGroup is "Quản lý" are sent to tab index
                    // 2, every other user to tab index 1.
                    if (JalmeBexAppUserInfo.CurUser.IsAdmin==true||JalmeBexAppUserInfo.CurUser.UserGroup=="Quản lý")
                    {
                        VmJalmeBex_TransTabbedPageViewModel.GoToTab(2);
                    }
                    else
                    {
                        VmJalmeBex_TransTabbedPageViewModel.GoToTab(1);
                    }
                }
            }
        });
        /// <summary>
        /// Opens the table-area chooser as an animated popup; any failure while pushing it is
        /// ignored.
        /// </summary>
        [Obsolete]
        public ICommand ChooseTableAreaCommand => new Command(async (e) =>
        {
            try
            {
                var choosePage = new JalmeBex_TableAreaChooseView();
                choosePage.Animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left
                };
                await PopupNavigation.PushAsync(choosePage, true);
            }
            catch (Exception ex)
            {

            }
        });
        /// <summary>
        /// Closes all popups, then loads the order for SelectedItem through GetItemAsync with the
        /// table Id and the "OnTable" key. A missing order ends with a toast; a found order becomes
        /// the ReturnOrder view model's SelectedItem and is also passed to the detail page.
        /// </summary>
        [Obsolete]
        public ICommand ViewOrderCommand => new Command(async (e) =>
        {
            await PopupNavigation.PopAllAsync(true);
            var item = await DataStoreReturnOrder.GetItemAsync(SelectedItem.Id, "OnTable");
            if (item == null)
            {
                _toastService.LongAlert("Không tồn tại đơn hàng");
                return;
            }
            VmJalmeBex_ReturnOrderViewModel.SelectedItem = item;
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ReturnOrderDetailView(item));
        });
        /// <summary>
        /// Same lookup as ViewOrderCommand, then prepares the ReturnOrder view model for editing by
        /// clearing IsEditLoaded and setting a fixed heading before the edit page opens.
        /// </summary>
        [Obsolete]
        public ICommand EditOrderCommand => new Command(async (e) =>
        {
            await PopupNavigation.PopAllAsync(true);
            var item = await DataStoreReturnOrder.GetItemAsync(SelectedItem.Id, "OnTable");
            if (item == null)
            {
                _toastService.LongAlert("Không tồn tại đơn hàng");
                return;
            }
            VmJalmeBex_ReturnOrderViewModel.SelectedItem = item;
            // The "Bàn " prefix is added to the TableName the server returned. A missing order
            // is reported above and nothing is opened.
            VmJalmeBex_ReturnOrderViewModel.SelectedItem.TableName="Bàn "+ item.TableName;
            VmJalmeBex_ReturnOrderViewModel.IsEditLoaded = false;
            VmJalmeBex_ReturnOrderViewModel.PageTitle = "Chỉnh sửa đơn hàng bán";
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_SaleOrderEditView());
        });
        /// <summary>
        /// Loads the order for SelectedItem with the same "OnTable" lookup, clears IsEditLoaded on
        /// the ReturnOrder view model and opens the print page.
        /// </summary>
        [Obsolete]
        public ICommand PrintOrderCommand => new Command(async (e) =>
        {
            await PopupNavigation.PopAllAsync(true);
            var item = await DataStoreReturnOrder.GetItemAsync(SelectedItem.Id, "OnTable");
            VmJalmeBex_ReturnOrderViewModel.SelectedItem = item;
            VmJalmeBex_ReturnOrderViewModel.IsEditLoaded = false;
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ReturnOrderPrintView());
        });
        /// <summary>
        /// Opens the table chooser titled "Chuyển bàn"; the same literal selects the move branch of
        /// ChooseTableActionCommand and the move filter in LoadTableAvailableCommand.
        /// </summary>
        [Obsolete]
        public ICommand MoveTableCommand => new Command(async (e) =>
        {
            await PopupNavigation.PopAllAsync(true);
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TableChooseView("Chuyển bàn"));
        });
        /// <summary>
        /// Opens the table chooser titled "Gộp bàn"; the same literal selects the merge branch of
        /// ChooseTableActionCommand and the merge filter in LoadTableAvailableCommand.
        /// </summary>
        [Obsolete]
        public ICommand GroupTableCommand => new Command(async (e) =>
        {
            await PopupNavigation.PopAllAsync(true);
            await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TableChooseView("Gộp bàn"));
        });
        /// <summary>
        /// Asks for confirmation with an action sheet; only the "Đồng ý" button goes on, while a
        /// null result, "Không đồng ý" or the "Đóng" cancel button end the command without any
        /// change.
        /// </summary>
        [Obsolete]
        public ICommand DeleteOrderCommand => new Command(async (e) =>
        {
            await PopupNavigation.PopAllAsync(true);
            // The table is captured before the awaits, so the availability and colour updates
            // below go to the table that was selected when the command started.
            var item = SelectedItem;
            var action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Thông báo", "Đóng", null,"Đồng ý", "Không đồng ý");
            if (action == null) return;
            if (action.Equals("Đồng ý"))
            {
                var order = await DataStoreReturnOrder.GetItemAsync(SelectedItem.Id, "OnTable");
                if (order!=null)
                {
                    if (await VmJalmeBex_ReturnOrderViewModel.DeleteOrder(order))
                    {
                        _toastService.LongAlert("Hủy đơn hàng thành công");
                        // After a successful delete the table is marked free and given "#287868",
                        // the colour the load commands give to available tables.
                        item.IsAvailable = true;
                        item.ChosenColor = "#287868";
                    }
                }
                else
                {
                    _toastService.LongAlert("Không tồn tại đơn hàng");
                }
                
            }
        });
        /// <summary>
        /// Chọn bàn
        /// </summary>
        public ICommand ChooseTableCommand => new Command(async (e) =>
        {
            // Hands the tapped table object itself to the ReturnOrder view model as its Table and
            // returns to the previous page; a parameter that is not a table does nothing.
            var table = e as JalmeBex_T_Table;// Lấy đối tượng item 
            if (table != null)
            {
                VmJalmeBex_ReturnOrderViewModel.Table = table;
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            }
        });
        /// <summary>
        /// Handles a table picked in the chooser according to PageTitle: "Chọn bàn" assigns it to
        /// the order being built, "Chuyển bàn" moves SelectedItem's order onto it, and "Gộp bàn"
        /// merges its order into SelectedItem's order. Each branch resets PageTitle to empty, so
        /// the title must be set again before the next pick.
        /// </summary>
        public ICommand ChooseTableActionCommand => new Command(async (e) =>
        {
            IsBusy = true;
            var tableItem = e as JalmeBex_T_Table;// Lấy đối tượng item 
            if (tableItem != null)
            {
                if (PageTitle=="Chọn bàn")
                {
                    VmJalmeBex_ReturnOrderViewModel.Table = tableItem;
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                    PageTitle = "";
                    IsBusy = false;
                }
                else if (PageTitle=="Chuyển bàn")
                {
                    try
                    {
                        // The chooser page is popped before the server calls, so the move finishes
                        // while the table screen is already showing.
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

                        // Loads the order on the old table; if none exists, the next lines throw
                        // and the catch shows the exception message as a toast.
                        var orderItem = await DataStoreReturnOrder.GetItemAsync(SelectedItem.Id, "OnTable");
                        VmJalmeBex_ReturnOrderViewModel.Table = tableItem;
                        orderItem.IdProductSubOwner = tableItem.Id;
                        // UpdateItemAsync receives the old table Id, the new table Id and the
                        // order, whose IdProductSubOwner already points at the new table.
                        if (await DataStoreReturnOrder.UpdateItemAsync(SelectedItem.Id, tableItem.Id,orderItem))
                        {
                            // Swaps the display state: the old table becomes available with
                            // "#287868", and the new table takes the old table's colour and
                            // becomes unavailable. For example, moving from table 5 shown
                            // "Chocolate" to table 7 leaves 5 at "#287868", 7 at "Chocolate", and
                            // SelectedItem now refers to table 7.
                            var old = SelectedItem.ChosenColor;
                            SelectedItem.ChosenColor = "#287868";
                            SelectedItem.IsAvailable = true;
                            // The new table is looked up in Items, then in OrgItems when the area
                            // filter hides it, and falls back to the chosen table itself.
                            SelectedItem = Items.Where(s => s.Id == tableItem.Id).FirstOrDefault()
                                ?? OrgItems?.Where(s => s.Id == tableItem.Id).FirstOrDefault()
                                ?? tableItem;
                            SelectedItem.ChosenColor = old;
                            SelectedItem.IsAvailable = false;
                        }
                        PageTitle = "";
                        IsBusy = false;
                    }
                    catch (Exception ex)
                    {
                        PageTitle = "";
                        IsBusy = false;
                        _toastService.ShortAlert(ex.Message);
                    }
                }
                else if (PageTitle == "Gộp bàn")
                {
                    try
                    {
                        // orderDes is the order on SelectedItem and receives the lines; orderSrc
                        // is the order on the picked table, whose lines are merged in.
                        var orderDes =await DataStoreReturnOrder.GetItemAsync(SelectedItem.Id,"OnTable");
                        var orderSrc = await DataStoreReturnOrder.GetItemAsync(tableItem.Id, "OnTable");
                        var displayList = new ObservableCollection<JalmeBex_T_ReturnOrderDetailEx>();
                        // Detail lines of both orders are loaded by order Id with the "order" key.
                        var desItems = await DataStoreReturnOrderDetailEx.GetItemsAsync(orderDes.Id, "order");
                        var srcItems = await DataStoreReturnOrderDetailEx.GetItemsAsync(orderSrc.Id, "order");
                        displayList = new ObservableCollection<JalmeBex_T_ReturnOrderDetailEx>(desItems);

                        // Merges by product Code, starting from a copy of the destination lines. A
                        // destination line whose Code matches a source line is removed, gets the
                        // source quantity added and Amount recomputed as Quantity times PriceOut,
                        // then is added back at the end; a source line whose Code is not yet
                        // listed is appended. Example: destination A×2 at 10 and B×1, source A×3
                        // and C×1, give B×1, A×5 with Amount 50, then C×1.
                        foreach (var dt in desItems)
                        {
                            foreach (var item in srcItems)
                            {
                                if (dt.Code==item.Code)
                                {
                                    displayList.Remove(dt);
                                    // dt is changed in place, so the loaded destination line
                                    // objects themselves now carry the summed quantity and amount.
                                    dt.Quantity += item.Quantity;
                                    dt.Amount = dt.Quantity * dt.PriceOut;
                                    displayList.Add(dt);
                                }
                                else
                                {
                                    // The Any check stops a source line from being appended again
                                    // while later destination lines are scanned.
                                    if (!displayList.Where(s => s.Code == item.Code).Any())
                                    {
                                        displayList.Add(item);
                                    }
                                }
                                
                            }
                        }
                        // Source lines are only appended while destination lines are iterated, so
                        // a destination order with no lines leaves the list empty and this check
                        // stops the merge with a toast; the finally blocks still clear IsBusy.
                        if (displayList.Count() < 1)
                        {
                            _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                            return;
                        }
                        // Builds the request from fresh detail lines owned by the destination
                        // order's IdProductOwner, with Tag emptied, Amount recomputed and the
                        // shop, branch and organisation Ids taken from the current store.
                        var model = new JalmeBex_T_ReturnOrderList();
                        try
                        {
                            model.ReturnOrderDetailList = new List<JalmeBex_T_ReturnOrderDetailEx>();
                            foreach (var item in displayList)
                            {
                                var order = new JalmeBex_T_ReturnOrderDetailEx
                                {
                                    IdProductOwner = orderDes.IdProductOwner,
                                    IdProduct = item.IdProduct,
                                    Code = item.Code,
                                    Name = item.Name,
                                    Tag = "",
                                    PriceOut = item.PriceOut,
                                    Quantity = item.Quantity,
                                    Amount = item.PriceOut * item.Quantity,
                                    Notes = item.Notes,
                                    IdShop = JalmeBexAppUserInfo.CurStore.Id,
                                    IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch,
                                    IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg
                                };
                                model.ReturnOrderDetailList.Add(order);
                            }
                            // The destination order goes in as ReturnOrder, and ReturnCode carries
                            // the source order Id and the picked table Id joined by a colon, as
                            // "<source order Id>:<picked table Id>".
                            model.ReturnOrder = orderDes;
                            model.ReturnCode = orderSrc.Id.ToString() + ":" + tableItem.Id.ToString();
                            var response = await DataStoreReturnOrderList.AddItemAsync(model);
                            // Success is recognised only by the literal ReturnCode "Thành công" in
                            // the response; any other value leaves the tables, the ReturnOrder
                            // view model and the page as they are.
                            if (response.ReturnCode=="Thành công")
                            {
                                // The destination table is shown "Chocolate", the colour the
                                // loaders give to order status 2, and the source table gets the
                                // available colour.
                                SelectedItem.ChosenColor = "Chocolate";
                                // The source table is looked up in Items by Code, not by Id. If
                                // the current area filter hides it, OrgItems and then the chosen
                                // table itself are used.
                                var newTable = Items.Where(s => s.Code == tableItem.Code).FirstOrDefault()
                                    ?? OrgItems?.Where(s => s.Code == tableItem.Code).FirstOrDefault()
                                    ?? tableItem;
                                newTable.ChosenColor = "#287868";
                                // Clears the ReturnOrder view model's current order, detail lines
                                // and cart so the next sale starts empty, then returns from the
                                // chooser page.
                                VmJalmeBex_ReturnOrderViewModel.SelectedItem = new JalmeBex_T_ReturnOrder();
                                VmJalmeBex_ReturnOrderViewModel.SelectedItem.TableName = "Chọn bàn";
                                VmJalmeBex_ReturnOrderViewModel.DetailItems = new ObservableCollection<JalmeBex_T_ReturnOrderDetailEx>();
                                VmJalmeBex_ReturnOrderViewModel.CartProducts = new ObservableCollection<JalmeBex_T_Product>();
                                _toastService.ShortAlert("Gộp bàn thành công");
                                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                            }
                            IsBusy = false;
                        }
                        catch 
                        {
                            IsBusy = false;
                        }
                        finally
                        {
                            IsBusy = false;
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
                    // Reached after a failed request or a caught exception as well, but not after
                    // the empty-list return above, which leaves PageTitle as it was.
                    PageTitle = "";
                }
            }
        });
        /// <summary>
        /// Filters tables by the tapped area: "Tất cả" shows all of OrgItems, any other area shows
        /// the tables whose IdTableArea equals the area Id. ChoosenItems gets the same area filter,
        /// limited to tables whose IsAvailable is true.
        /// </summary>
        public ICommand ChooseAreaCommand => new Command(async (e) =>
        {
                var areaItem = e as JalmeBex_T_TableArea;
                SelectedAreaItem= areaItem;
                // All is used only to visit every area; the lambda always returns true so the walk
                // never stops early.
                TableAreaItems.All(c =>
                {
                    if (c.Id == areaItem.Id)
                        areaItem.ChosenColor = "LightGoldenrodYellow";
                    else c.ChosenColor = "White";
                    return true;
                });
            if (areaItem != null)
            {
                // The synthetic "Tất cả" entry inserted by the load commands is recognised here by
                // its Name.
                if (areaItem.Name == "Tất cả")
                {
                    Items = new ObservableCollection<JalmeBex_T_Table>(OrgItems);
                    ChoosenItems = new ObservableCollection<JalmeBex_T_Table>(OrgItems.Where(s => s.IsAvailable == true).ToList());
                }
                else
                {
                    Items = new ObservableCollection<JalmeBex_T_Table>(
                        OrgItems.Where(s => s.IdTableArea != null && s.IdTableArea == areaItem.Id).ToList());
                    ChoosenItems = new ObservableCollection<JalmeBex_T_Table>(OrgItems.Where(s =>(s.IdTableArea != null && s.IdTableArea == areaItem.Id)&& s.IsAvailable == true).ToList());
                }
            }
        });
        /// <summary>
        /// Full load of the table screen, guarded by IsBusy so a second call while one runs returns
        /// at once. It sizes the popups, keeps the current store's tables, colours them by state,
        /// sorts them by Name and copies the result into OrgItems and ChoosenItems before loading
        /// the areas.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                    // Screen size is reported in pixels, so dividing by density gives
                    // device-independent units; for example a 1080×1920 screen at density 3 gives
                    // a popup 270 wide (360 × 0.75) and 320 high (640 × 0.5).
                    var displayInfo = DeviceDisplay.MainDisplayInfo;
                    var density = displayInfo.Density;
                    var heightPercent = 0.5;
                    var widthPercent = 0.75;
                    PopupHeight = displayInfo.Height / density * heightPercent;
                    PopupWidth = displayInfo.Width / density * widthPercent;
                Items.Clear();
                    var items = await DataStore.GetItemsAsync();
                    IsLoaded = true;
                    // IsBusy is cleared as soon as the fetch returns, before the lists are built;
                    // the finally clears it again.
                    IsBusy = false;
                    foreach (var item in items)
                    {
                        // Only tables with a non-null IdShop equal to the current store's Id are
                        // kept, so JalmeBexAppUserInfo.CurStore must be set before this runs.
                        if (item.IdShop != null && item.IdShop== JalmeBexAppUserInfo.CurStore.Id)
                        {
                                item.ChosenCaption = IconFont.CheckboxBlankOutline;
                                // Occupied tables are coloured by IdOrderStatus: 2 gives
                                // "Chocolate", 3 gives "Red", and any other status keeps the
                                // ChosenColor the data store returned. Free tables, with
                                // IsAvailable true or null, get "#287868".
                                if (item.IsAvailable==false)
                                {
                                    if (item.IdOrderStatus==2)
                                    {
                                        item.ChosenColor = "Chocolate";
                                    }
                                    else if (item.IdOrderStatus == 3)
                                    {
                                        item.ChosenColor = "Red";
                                    }
                                }
                                else
                                {
                                    item.ChosenColor = "#287868";
                                }
                                
                                item.IsDisplayExtra = false;
                                Items.Add(item);
                                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                        }
                    }
                    // Name is sorted as a string, so "10" comes before "2".
                    Items = new ObservableCollection<JalmeBex_T_Table>(Items.OrderBy(s=>s.Name).ToList());
                    // OrgItems and ChoosenItems are new collections holding the same table
                    // objects, so a colour change on one table shows in every list.
                    OrgItems = new ObservableCollection<JalmeBex_T_Table>(Items);
                    ChoosenItems = new ObservableCollection<JalmeBex_T_Table>(Items);
                    // Areas are filtered by the current store in the same way as the tables and
                    // start unselected in "White".
                    var areaItems = await DataStoreTableArea.GetItemsAsync();                  
                    TableAreaItems.Clear();
                    foreach (var item in areaItems)
                    {
                        if (item.IdShop != null && item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                        {
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            TableAreaItems.Add(item);
                        }
                    }
                    // Adds the "Tất cả" entry at index 0, already coloured as selected;
                    // ChooseAreaCommand maps it back to the full table list.
                    var itemAll = new JalmeBex_T_TableArea();
                    itemAll.Code = "Tất cả";
                    itemAll.Name = "Tất cả";
                    itemAll.ChosenColor = "LightGoldenrodYellow";
                    TableAreaItems.Insert(0, itemAll);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                    IsLoaded = false;
                    return;
            }
            finally
            {
                IsBusy = false;
            }
        });
        /// <summary>
        /// Reload edit order: click on edit button only
        /// </summary>
        public ICommand LoadDataForEditCommand => new Command(async (e) =>
        {
            // Refreshes only Items with the current store's tables sorted by Name, all coloured
            // "White" whatever their state; OrgItems, ChoosenItems, TotalQuantity and the areas
            // keep their values.
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                IsBusy = false;
                foreach (var item in items)
                {
                    if (item.IdShop != null && item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        Items.Add(item);
                    }
                }
                Items = new ObservableCollection<JalmeBex_T_Table>(Items.OrderBy(s => s.Name).ToList());
            }
            catch (Exception ex)
            {
                IsBusy = false;
                return;
            }
            finally
            {
                IsBusy = false;
            }
        });
        /// <summary>
        /// Works like LoadDataCommand without popup sizing or area loading, and it keeps the chosen
        /// area: after OrgItems and ChoosenItems get the full list, Items is narrowed again to
        /// SelectedAreaItem's tables. JalmeBexAppUserInfo.IsLoadServiceTable is true while the
        /// reload runs and is cleared on every exit.
        /// </summary>
        public ICommand ReloadDataCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            JalmeBexAppUserInfo.IsLoadServiceTable = true;
            try
            {
                Items.Clear();
                var tables = await DataStore.GetItemsAsync();
                IsBusy = false;
                IsLoaded = true;
                foreach (var item in tables)
                {
                    if (item.IdShop != null && item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        if (item.IsAvailable == false)
                        {
                            if (item.IdOrderStatus == 2)
                            {
                                item.ChosenColor = "Chocolate";
                            }
                            else if (item.IdOrderStatus == 3)
                            {
                                item.ChosenColor = "Red";
                            }
                        }
                        else
                        {
                            item.ChosenColor = "#287868";
                        }
                        item.IsDisplayExtra = false;
                        Items.Add(item);
                        TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                    }
                }
                Items = new ObservableCollection<JalmeBex_T_Table>(Items.OrderBy(s => s.Name).ToList());
                ChoosenItems = new ObservableCollection<JalmeBex_T_Table>(Items);
                OrgItems = new ObservableCollection<JalmeBex_T_Table>(Items);
                // The area filter is reapplied only when an area is selected whose Id is not
                // Guid.Empty and whose Code is not "Tất cả"; otherwise Items stays unfiltered.
                if (SelectedAreaItem != null && SelectedAreaItem.Id !=  Guid.Empty)
                {
                    if (SelectedAreaItem.Code != "Tất cả")
                    {
                        Items = new ObservableCollection<JalmeBex_T_Table>(
                                                Items.Where(s => s.IdTableArea != null && s.IdTableArea == SelectedAreaItem.Id).ToList());
                    }
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                IsLoaded = false;
                JalmeBexAppUserInfo.IsLoadServiceTable = false;
                return;
            }
            finally
            {
                IsLoaded = true;
                IsBusy = false;
                JalmeBexAppUserInfo.IsLoadServiceTable = false;
            }
        });
        /// <summary>
        /// Fills ChoosenItems for the chooser according to PageTitle: "Chọn bàn" keeps tables whose
        /// IsAvailable is not false, "Chuyển bàn" the same without SelectedItem, and "Gộp bàn"
        /// tables whose IsAvailable is not true without SelectedItem. Any other title leaves
        /// ChoosenItems empty. The area list is then reloaded as in LoadDataCommand.
        /// </summary>
        public ICommand LoadTableAvailableCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                var tables = await DataStore.GetItemsAsync();
                ChoosenItems.Clear();
                IsLoaded = false;
                IsBusy = false;
                foreach (var t in tables)
                {
                    if (t.IdShop != null && t.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        if (PageTitle == "Chọn bàn")
                        {
                            if (t.IsAvailable!=false)
                            {
                                t.ChosenCaption = IconFont.CheckboxBlankOutline;
                                if (t.IsAvailable==false)
                                {
                                    t.ChosenColor = "Chocolate";
                                }
                                else
                                {
                                    t.ChosenColor = "#287868";
                                }
                                t.IsDisplayExtra = false;
                                ChoosenItems.Add(t);
                                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                            }
                        }
                        else if (PageTitle == "Chuyển bàn")
                        {
                            // A table cannot be moved onto itself, so SelectedItem is left out; a
                            // null IsAvailable counts as free.
                            if (t.IsAvailable != false && t.Id!=SelectedItem.Id)
                            {
                                t.ChosenCaption = IconFont.CheckboxBlankOutline;
                                if (t.IsAvailable == false)
                                {
                                    t.ChosenColor = "Chocolate";
                                }
                                else
                                {
                                    t.ChosenColor = "#287868";
                                }
                                t.IsDisplayExtra = false;
                                ChoosenItems.Add(t);
                                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                            }
                        }
                        else if (PageTitle == "Gộp bàn")
                        {
                            // Merge candidates are the other tables not known to be free, meaning
                            // IsAvailable false or null.
                            if (t.IsAvailable != true && t.Id != SelectedItem.Id)
                            {
                                t.ChosenCaption = IconFont.CheckboxBlankOutline;
                                if (t.IsAvailable == false)
                                {
                                    t.ChosenColor = "Chocolate";
                                }
                                else
                                {
                                    t.ChosenColor = "#287868";
                                }
                                t.IsDisplayExtra = false;
                                ChoosenItems.Add(t);
                                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                            }
                        }
                    }
                }
                // Sorted by Name into a new collection after filling, which raises the
                // ChoosenItems property change.
                ChoosenItems = new ObservableCollection<JalmeBex_T_Table>(ChoosenItems.OrderBy(s => s.Name).ToList());
                var areaItems = await DataStoreTableArea.GetItemsAsync();
                TableAreaItems.Clear();
                foreach (var item in areaItems)
                {
                    if (item.IdShop != null && item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        TableAreaItems.Add(item);
                    }
                }
                var itemAll = new JalmeBex_T_TableArea();
                itemAll.Code = "Tất cả";
                itemAll.Name = "Tất cả";
                itemAll.ChosenColor = "LightGoldenrodYellow";
                TableAreaItems.Insert(0, itemAll);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                IsLoaded = false;
                return;
            }
            finally
            {
                IsLoaded = false;
                IsBusy = false;
            }
        });
            /// <summary>
            /// Repeats LoadTableAvailableCommand step for step, with the same three mode filters,
            /// the same sort and the same area reload.
            /// </summary>
            public ICommand ReLoadTableAvailableCommand => new Command(async (e) =>
            {
                if (IsBusy)
                    return;
                IsBusy = true;
            try
            {
                var tables = await DataStore.GetItemsAsync();
                ChoosenItems.Clear();
                IsLoaded = false;
                IsBusy = false;
                foreach (var t in tables)
                {
                    if (t.IdShop != null && t.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        if (PageTitle == "Chọn bàn")
                        {
                            if (t.IsAvailable != false)
                            {
                                t.ChosenCaption = IconFont.CheckboxBlankOutline;
                                if (t.IsAvailable == false)
                                {
                                    t.ChosenColor = "Chocolate";
                                }
                                else
                                {
                                    t.ChosenColor = "#287868";
                                }
                                t.IsDisplayExtra = false;
                                ChoosenItems.Add(t);
                                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                            }
                        }
                        else if (PageTitle == "Chuyển bàn")
                        {
                            if (t.IsAvailable != false && t.Id != SelectedItem.Id)
                            {
                                t.ChosenCaption = IconFont.CheckboxBlankOutline;
                                if (t.IsAvailable == false)
                                {
                                    t.ChosenColor = "Chocolate";
                                }
                                else
                                {
                                    t.ChosenColor = "#287868";
                                }
                                t.IsDisplayExtra = false;
                                ChoosenItems.Add(t);
                                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                            }
                        }
                        else if (PageTitle == "Gộp bàn")
                        {
                            if (t.IsAvailable!=true && t.Id != SelectedItem.Id)
                            {
                                t.ChosenCaption = IconFont.CheckboxBlankOutline;
                                if (t.IsAvailable == false)
                                {
                                    t.ChosenColor = "Chocolate";
                                }
                                else
                                {
                                    t.ChosenColor = "#287868";
                                }
                                t.IsDisplayExtra = false;
                                ChoosenItems.Add(t);
                                TotalQuantity = UString.ConvertToVNNumber(Items.Count().ToString(), 0);
                            }
                        }                        
                    }
                }
                ChoosenItems = new ObservableCollection<JalmeBex_T_Table>(ChoosenItems.OrderBy(s => s.Name).ToList());
                var areaItems = await DataStoreTableArea.GetItemsAsync();
                TableAreaItems.Clear();
                foreach (var item in areaItems)
                {
                    if (item.IdShop != null && item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        TableAreaItems.Add(item);
                    }
                }
                var itemAll = new JalmeBex_T_TableArea();
                itemAll.Code = "Tất cả";
                itemAll.Name = "Tất cả";
                itemAll.ChosenColor = "LightGoldenrodYellow";
                TableAreaItems.Insert(0, itemAll);
            }
                catch (Exception ex)
                {
                    IsBusy = false;
                    IsLoaded = false;
                    return;
                }
                finally
                {
                    IsLoaded = false;
                    IsBusy = false;
                }
            });
        #endregion

        /// <summary>
        /// Each action
        /// </summary>
        #region
        public ICommand AddCommand => new Command(async (e) =>
        {
            // Sets the heading and a blank Item, then opens the edit page; SaveCommand treats an
            // Item whose Id is Guid.Empty as a new table.
            try
            {
                PageTitle = "Thêm bàn";
                Item = new JalmeBex_T_Table();
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TableEditView());
            }
            catch (Exception ex)
            {

            }
        });
        /// <summary>
        /// Item becomes the selected table object itself, not a copy, so changes made to Item
        /// change the listed table directly, even before saving.
        /// </summary>
        public ICommand EditCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Chỉnh sửa bàn";
                Item = SelectedItem;
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TableEditView());
            }
            catch (Exception ex)
            {

            }
        });
        /// <summary>
        /// Deletes SelectedItem through the data store; Remove on both lists matches by reference,
        /// so the same object must still be held in them.
        /// </summary>
        public ICommand DeleteCommand => new Command(async (e) =>
          {
              try
              {
                  // The table is removed from the screen list only after the server reports the
                  // delete succeeded.
                  if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                  {
                      Items.Remove(SelectedItem);
                      OrgItems.Remove(SelectedItem);
                  }
              }
              catch (Exception ex)
              {

              }
          });
        /// <summary>
        /// New tables get the current store's shop, branch and organisation Ids and count as added
        /// when the returned table has a non-empty Id; they are appended to Items and OrgItems
        /// without resorting. Existing tables go through UpdateItemAsync, and on success the listed
        /// table is reset to the plain display state.
        /// </summary>
        public ICommand SaveCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                if (Item.Id == Guid.Empty)
                {
                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    var result = await DataStore.AddItemAsync(Item);
                    if (result.Id != Guid.Empty)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                        Items.Add(result);
                        OrgItems.Add(result);
                    }
                }
                else
                {
                    if (await DataStore.UpdateItemAsync(Item))
                    {
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                        // Item and SelectedItem are pointed at the table object held in Items,
                        // matched by Id.
                        var table = Items.FirstOrDefault(s => s.Id == Item.Id);
                        Item = table;
                        SelectedItem = table;
                        SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                        SelectedItem.ChosenColor = "White";
                        SelectedItem.IsDisplayExtra = false;
                    }
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                IsBusy = false;
            }
        });
        #endregion

        /// <summary>
        /// Close popup
        /// </summary>
        #region
        [Obsolete]
        public ICommand ClosePopupCommand => new Command(async (e) =>
        {
            // Removes every Rg popup with animation; errors are ignored.
            try
            {
                await PopupNavigation.PopAllAsync(true);
            }
            catch (Exception ex)
            {
            }
        });

        /// <summary>
        /// PopAsync is not awaited, so the command returns before the page has left the stack, and
        /// the try catches only exceptions thrown before the task is returned.
        /// </summary>
        public ICommand CloseCommand => new Command((e) =>
        {
            try
            {
                Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {

            }
        });
        #endregion
    }
}
