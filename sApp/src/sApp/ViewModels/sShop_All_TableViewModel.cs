/*
 * Drives the table list screen of a shop. It loads tables and table areas from data stores,
 * colours each table by its status id, and handles adding, editing, saving and deleting tables and
 * moving an order from one table to another. The mode is held in two strings, Command and
 * PageTitle, and LoadCommand and ProccessTableCommand branch on exact matches of them.
 * SelectedItem carries the table tapped in Navigate2SaleOrderCommand into the later edit, delete
 * and move steps. Results are written into the sale order, sale order list and tabbed page view
 * models obtained from DependencyService, and the assembly attribute registers this class there as
 * well.
 */
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_All_TableViewModel))]

namespace sApp.ViewModels
{
    public class sShop_All_TableViewModel : ViewModelBase
    {
        #region Page Component
        public sShop_Shop_SaleOrderViewModel VmsShop_SaleOrderViewModel { get; set; }
        public sShop_Shop_SaleOrderListViewModel VmsShop_Shop_SaleOrderListViewModel { get; set; }
        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }
        /// <summary>
        /// Each read of this property and of the four below asks DependencyService for a registered
        /// store. When none is registered it builds a fresh default store, so nothing is cached
        /// between calls.
        /// </summary>
        public sShop_IDataStore<sShop_T_Table> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_Table>>() ?? new sShop_TableDataStore();
        public sShop_IDataStore<sShop_T_TableArea> DataStoreTableArea => DependencyService.Get<sShop_IDataStore<sShop_T_TableArea>>() ?? new sShop_TableAreaDataStore();
        public sShop_IDataStore<sShop_T_TableStatus> DataStoreTableStatus => DependencyService.Get<sShop_IDataStore<sShop_T_TableStatus>>() ?? new sShop_TableStatusDataStore();
        public sShop_IDataStoreForSaleOrder<sShop_V_SaleOrder> DataStoreSaleOrder => DependencyService.Get<sShop_IDataStoreForSaleOrder<sShop_V_SaleOrder>>() ?? new sShop_SaleOrderDataStore();
        public sShop_IDataStore<sShop_T_SaleOrderDetail> DataStoreSaleOrderDetail => DependencyService.Get<sShop_IDataStore<sShop_T_SaleOrderDetail>>() ?? new sShop_SaleOrderDetailDataStore();
        private bool _isFirstLoad;
        /// <summary>
        /// This is the default title. The page title doubles as a mode key, so its text must match
        /// exactly the literals that LoadCommand and ProccessTableCommand compare against.
        /// </summary>
        private string _pageTitle = "BÀN PHỤC VỤ";
        /// <summary>
        /// A mode key. "NORMAL" lists every table, and "Add" or "Update" tells SaveCommand which
        /// store call to make. LoadCommand sets "MOVE", "SPLIT" or "ARCHIVE" while it filters and
        /// sets it back to "NORMAL" when done.
        /// </summary>
        private string _command = "NORMAL";
        private sShop_V_SaleOrder _saleOrder;
        private sShop_T_Table _item;
        private sShop_T_Table _selectedItem;
        private sShop_T_TableArea _selectedTableAreaItem;
        private ObservableCollection<sShop_T_Table> _items;
        private ObservableCollection<sShop_T_TableArea> _productGroupItems;
        private string _totalQuantity;
        #endregion
        public sShop_All_TableViewModel()
        {
            // These placeholders keep Item, SelectedItem and the selected area non-null until the
            // user picks one, so reads such as SelectedItem.Id in LoadCommand work before any tap.
            Item = new sShop_T_Table();
            SelectedItem = new sShop_T_Table();

            SelectedTableAreaItem = new sShop_T_TableArea();

            Items = new ObservableCollection<sShop_T_Table>();
            TableAreaItems = new ObservableCollection<sShop_T_TableArea>();

            // DependencyService.Get returns the instances registered by each view model's assembly
            // attribute, so the writes made in Navigate2SaleOrderCommand and ProccessTableCommand
            // reach objects shared with every other holder of them.
            VmsShop_SaleOrderViewModel = DependencyService.Get<sShop_Shop_SaleOrderViewModel>();
            VmsShop_Shop_SaleOrderListViewModel = DependencyService.Get<sShop_Shop_SaleOrderListViewModel>();
            VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
        }
        #region Properties       
        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set => SetProperty(ref _isFirstLoad, value);
        }
        public string PageTitle
        {
            get => _pageTitle;
            set => SetProperty(ref _pageTitle, value);
        }
        public string Command
        {
            get => _command;
            set => SetProperty(ref _command, value);
        }
        public sShop_V_SaleOrder SaleOrder
        {
            get => _saleOrder;
            set => SetProperty(ref _saleOrder, value);
        }
        public sShop_T_Table Item
        {
            get => _item;
            set => SetProperty(ref _item, value);
        }
        public sShop_T_Table SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }
        public sShop_T_TableArea SelectedTableAreaItem
        {
            get => _selectedTableAreaItem;
            set => SetProperty(ref _selectedTableAreaItem, value);
        }
        public string TotalQuantity
        {
            get => _totalQuantity;
            set => SetProperty(ref _totalQuantity, value);
        }
        public ObservableCollection<sShop_T_Table> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        public ObservableCollection<sShop_T_TableArea> TableAreaItems
        {
            get => _productGroupItems;
            set => SetProperty(ref _productGroupItems, value);
        }
        #endregion
        #region Commands
        /// <summary>
        /// Each read of this property builds a new Command. The IsBusy guard drops a second load
        /// while one is running, and finally clears the flag even when a store call throws.
        /// Exceptions are swallowed, and whatever was already added stays listed.
        /// </summary>
        public ICommand LoadCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                foreach (var item in items)
                {
                    // In NORMAL mode every table is listed. Otherwise PageTitle picks a filter:
                    // move and split list only tables with status 1 or no status, and merge lists
                    // only status 3 tables other than SelectedItem. If Command isn't NORMAL and
                    // PageTitle matches none of the three titles, no table is listed.
                    if (Command.Equals("NORMAL"))
                    {
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        // Status 1 or null gives the hex colour, 2 gives Chocolate and 3 gives
                        // Red. Any other value leaves ChosenColor as the store returned it.
                        if (item.IdTableStatus == 1 || item.IdTableStatus == null)
                            item.ChosenColor = "#287868";
                        else if (item.IdTableStatus == 2)
                            item.ChosenColor = "Chocolate";
                        else if (item.IdTableStatus == 3)
                            item.ChosenColor = "Red";
                        item.IsDisplayExtra = false;

                        Items.Add(item);
                        // This is recomputed after each add, so it ends as the count of listed
                        // tables; for example, 12 listed tables give "12" passed through
                        // ConvertToVNNumber. If no table is listed, it keeps its previous value.
                        TotalQuantity = Items.Count.ToString().ConvertToVNNumber(0);
                    }
                    else if (PageTitle.Equals("CHỌN BÀN CHUYỂN"))
                    {
                        Command = "MOVE";
                        if (item.IdTableStatus == 1 || item.IdTableStatus == null)
                        {
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            if (item.IdTableStatus == 1 || item.IdTableStatus == null)
                                item.ChosenColor = "#287868";
                            else if (item.IdTableStatus == 2)
                                item.ChosenColor = "Chocolate";
                            else if (item.IdTableStatus == 3)
                                item.ChosenColor = "Red";

                            item.IsDisplayExtra = false;
                            Items.Add(item);
                            TotalQuantity = Items.Count.ToString().ConvertToVNNumber(0);
                        }
                    }
                    else if (PageTitle.Equals("CHỌN BÀN TÁCH"))
                    {
                        Command = "SPLIT";
                        if (item.IdTableStatus == 1 || item.IdTableStatus == null)
                        {
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            if (item.IdTableStatus == 1 || item.IdTableStatus == null)
                                item.ChosenColor = "#287868";
                            else if (item.IdTableStatus == 2)
                                item.ChosenColor = "Chocolate";
                            else if (item.IdTableStatus == 3)
                                item.ChosenColor = "Red";

                            item.IsDisplayExtra = false;
                            Items.Add(item);
                            TotalQuantity = Items.Count.ToString().ConvertToVNNumber(0);
                        }
                    }
                    else if (PageTitle.Equals("CHỌN BÀN GỘP"))
                    {
                        Command = "ARCHIVE";
                        // Excluding SelectedItem keeps the source table out of its own list of
                        // merge targets.
                        if (item.IdTableStatus == 3 && item.Id != SelectedItem.Id)
                        {
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            if (item.IdTableStatus == 1 || item.IdTableStatus == null)
                                item.ChosenColor = "#287868";
                            else if (item.IdTableStatus == 2)
                                item.ChosenColor = "Chocolate";
                            else if (item.IdTableStatus == 3)
                                item.ChosenColor = "Red";

                            item.IsDisplayExtra = false;
                            Items.Add(item);
                            TotalQuantity = Items.Count.ToString().ConvertToVNNumber(0);
                        }
                    }
                }

                // Replacing the collection rather than sorting in place raises a property change,
                // so bound views pick up the name-ordered list. Command then goes back to NORMAL,
                // so the next load lists every table unless the mode is set again.
                Items = new ObservableCollection<sShop_T_Table>(Items.OrderBy(s => s.Name).ToList());
                Command = "NORMAL";

                // Areas are reloaded on every load, and each one starts unchecked and white.
                TableAreaItems.Clear();
                var tableAreaItems = await DataStoreTableArea.GetItemsAsync();
                foreach (var item in tableAreaItems)
                {
                    item.ChosenCaption = IconFont.CheckboxBlankOutline;
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;
                    TableAreaItems.Add(item);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        });
        /// <summary>
        /// Starts a blank table and area and sets Command to "Add", so SaveCommand creates rather
        /// than updates. The edit page is pushed onto the navigation stack of the current MainPage.
        /// </summary>
        public ICommand AddCommand => new Command(async (e) =>
        {
            try
            {
                Command = "Add";
                PageTitle = "THÊM BÀN MỚI";

                Item = new sShop_T_Table();
                SelectedTableAreaItem = new sShop_T_TableArea();
                await Application.Current.MainPage.Navigation.PushAsync(new sShop_All_TableEditView());
            }
            catch (Exception)
            {
            }
        });
        public ICommand UpdateCommand => new Command(async (e) =>
        {
            try
            {
                Command = "Update";
                PageTitle = "CHỈNH SỬA BÀN";

                // Item and SelectedItem now refer to the same table object, so the edit page works
                // on the listed entry itself.
                Item = SelectedItem;
                // Gives null when no loaded area matches the table's area id, and SaveCommand then
                // fails on SelectedTableAreaItem.Id and shows the error to the user.
                SelectedTableAreaItem = TableAreaItems.Where(x => x.Id == Item.IdTableArea).FirstOrDefault();
                await Application.Current.MainPage.Navigation.PushAsync(new sShop_All_TableEditView());
            }
            catch (Exception)
            {
            }
        });
        /// <summary>
        /// Stamps the current shop, branch and organisation ids and the chosen area id onto Item,
        /// then adds or updates according to Command. Any other Command value leads to no store
        /// call. Errors reach the user as an alert.
        /// </summary>
        public ICommand SaveCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                Item.IdShop = sShopAppUserInfo.CurShop.Id;
                Item.IdBranch = sShopAppUserInfo.CurShop.IdBranch;
                Item.IdOrg = sShopAppUserInfo.CurShop.IdOrg;

                Item.IdTableArea = SelectedTableAreaItem.Id;
                if (Command == "Add")
                {
                    // The store returns the created table or null. On null the list is unchanged
                    // and the page stays open. A new table is appended at the end, unsorted, until
                    // the next load.
                    sShop_T_Table returnItem = await DataStore.AddItemAsync(Item);
                    if (returnItem != null)
                    {
                        returnItem.TableArea = SelectedTableAreaItem.Name;
                        Items.Add(returnItem);
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                else if (Command == "Update")
                {
                    if (await DataStore.UpdateItemAsync(Item))
                    {
                        // After the pop, Item is pointed back at the listed table with the same Id
                        // and its area name is refreshed. If no listed table has that Id, the null
                        // reference ends in the catch and the alert.
                        await Application.Current.MainPage.Navigation.PopAsync();
                        var updateItem = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                        Item = updateItem;
                        Item.TableArea = SelectedTableAreaItem.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Có lỗi \"" + ex.Message + "\". Hãy thử lại", "Đóng");
            }
            finally
            {
                IsBusy = false;
            }
        });
        public ICommand DeleteCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                // The table leaves the list only when the store reports success. Failures are
                // swallowed.
                if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                    Items.Remove(SelectedItem);
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        });
        /// <summary>
        /// The parameter is the tapped table. It is kept as SelectedItem so that the later update,
        /// delete, move and merge steps act on it.
        /// </summary>
        public ICommand Navigate2SaleOrderCommand => new Command(async (e) =>
        {
            var currItem = e as sShop_T_Table;
            SelectedItem = currItem;

            if (currItem.IsAvailable == false)
            {
                // Only users whose group equals this exact string get the action sheet. For other
                // users action stays empty, which contains none of the option texts, so nothing
                // happens.
                string action = string.Empty;
                if (sShopAppUserInfo.CurUser.UserGroup.Equals("Nhân viên đặt món"))
                {
                    action = await Application.Current.MainPage.DisplayActionSheet("Xử lý bàn", "Đóng", null, "Chuyển bàn", "Gộp bàn", "Tách bàn", "Xem cung ứng", "Thanh toán");
                }

                // Actions run only in NORMAL mode. Each title passed to sShop_Shop_MoveTableView
                // matches a PageTitle literal that LoadCommand and ProccessTableCommand branch on.
                if (Command.Equals("NORMAL") && action != null)
                {
                    if (action.Contains("Chuyển bàn"))
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_MoveTableView("CHỌN BÀN CHUYỂN", "MOVE"));
                    else if (action.Contains("Gộp bàn"))
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_MoveTableView("CHỌN BÀN GỘP", "SPLIT"));
                    else if (action.Contains("Tách bàn"))
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_MoveTableView("CHỌN BÀN TÁCH", "ARCHIVE"));
                    else if (action.Contains("Xem cung ứng"))
                        await Application.Current.MainPage.DisplayAlert("Thông báo", "Xem cung ứng", "Đóng");
                    else if (action.Contains("Thanh toán"))
                    {
                        // Fetches the table's sale order by table id with a fixed second argument
                        // and opens the print view with it.
                        SaleOrder = await DataStoreSaleOrder.GetItemAsync(currItem.Id, 68);
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_Shop_SaleOrderPrintView(SaleOrder));
                    }
                }
            }
            else
            {
                // Choosing the table copies its id and name into the sale order view model. It
                // then switches the tabbed page to tab index 2 by sending the SetActiveTab
                // message.
                var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý bàn", "Đóng", null, "Chọn bàn");
                if (action != null && action.Contains("Chọn bàn"))
                {
                    VmsShop_SaleOrderViewModel.ChooseTable = currItem.Name;
                    VmsShop_SaleOrderViewModel.Table.Id = currItem.Id;
                    VmsShop_SaleOrderViewModel.Table.Name = currItem.Name;
                    VmsShop_TransTabbedPageViewModel.TabIndex = 2;
                    VmsShop_TransTabbedPageViewModel.GoToTab();
                }
            }
        });
        /// <summary>
        /// The parameter is the target table, while SelectedItem is still the source table set in
        /// Navigate2SaleOrderCommand. The source table's order is taken from the sale order list
        /// view model, so a source with no listed order ends in the error alert.
        /// </summary>
        public ICommand ProccessTableCommand => new Command(async (e) =>
        {
            try
            {
                var currItem = e as sShop_T_Table;

                var saleOrderCurItem = VmsShop_Shop_SaleOrderListViewModel.Items.Where(x => x.IdTable == SelectedItem.Id)?.FirstOrDefault();
                if (PageTitle.Equals("CHỌN BÀN CHUYỂN"))
                {
                    var saleOrderTargetItem = await DataStoreSaleOrder.MoveServiceTableAsync(saleOrderCurItem.Id, SelectedItem.Id, currItem.Id, "");
                    // The move counts as done only when the returned order sits on the target
                    // table. The local list entry is then moved to the target table, so the list
                    // agrees with the server without a reload.
                    if (saleOrderTargetItem.IdTable == currItem.Id)
                    {
                        var moveSaleOrderItem = VmsShop_Shop_SaleOrderListViewModel.Items.Where(x => x.IdTable == SelectedItem.Id)?.FirstOrDefault();
                        moveSaleOrderItem.IdTable = currItem.Id;

                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else
                        await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Chuyển bàn không thành công", "Đóng");
                }
                else if (PageTitle.Equals("CHỌN BÀN GỘP"))
                {
                    var tmpSaleOrder = await DataStoreSaleOrder.MoveServiceTableAsync(saleOrderCurItem.Id, SelectedItem.Id, currItem.Id, "");
                }
            }
            catch (Exception ex)
            {
                // Every failure in moving or merging is shown to the user with the exception
                // message, as saving does, unlike the other commands, which hide it.
                await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Có lỗi \"" + ex.Message + "\". Hãy thử lại", "Đóng");
            }
        });
        public ICommand CloseCommand => new Command(async (e) =>
        {
            try
            {
                // Resetting both mode keys before the pop returns the table page to plain listing
                // for the next load and tap.
                PageTitle = "BÀN PHỤC VỤ";
                Command = "NORMAL";
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        });
        #endregion
    }
}
