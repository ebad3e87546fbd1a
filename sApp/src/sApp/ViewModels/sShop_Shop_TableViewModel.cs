/*
 * Backs a list of shop tables. It loads tables from a data store, marks each one as free or
 * occupied, filters them by name, and adds, edits or deletes them through commands. The instance
 * is registered with DependencyService, and it gets the shared tabbed page and sale order view
 * models the same way, so picking a free table writes it into the sale order view model and
 * switches tabs. Items is the list that is shown, and CurItems holds the loaded set that search
 * filters against. Add or Update sets Command and Item first, and Save reads Command to choose
 * between creating and updating.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm.Commands;
using sApp.Views;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_Shop_TableViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// The assembly attribute registers this class, so DependencyService.Get gives every caller
    /// this one shared instance rather than a new one each time.
    /// </summary>
    public class sShop_Shop_TableViewModel : ViewModelBase
    {
        public sShop_Shop_TableViewModel() 
        {
            FirstLoadCommand = new DelegateCommand(FirstLoad, CanFirstLoad);
            LoadCommand = new DelegateCommand(Load, CanLoad);
            AddCommand = new DelegateCommand(Add, CanAdd);
            UpdateCommand = new DelegateCommand(Update, CanUpdate);
            SaveCommand = new DelegateCommand(Save, CanSave);
            DeleteCommand = new DelegateCommand(Delete, CanDelete);

            // Both collaborators are fetched once here and kept, and the navigate command writes
            // straight into these shared instances.
            VmsShop_TransTabbedPageViewModel = DependencyService.Get<sShop_All_TransTabbedPageViewModel>();
            VmsShop_SaleOrderViewModel = DependencyService.Get<sShop_Shop_SaleOrderViewModel>();

            // Starting with empty objects instead of null lets bindings and the Items.Clear call
            // in the loads run before any data has arrived.
            Item = new sShop_T_Table();
            SelectedItem = new sShop_T_Table();
            Items = new ObservableCollection<sShop_T_Table>();
        }

        public sShop_All_TransTabbedPageViewModel VmsShop_TransTabbedPageViewModel { get; set; }
        public sShop_Shop_SaleOrderViewModel VmsShop_SaleOrderViewModel { get; set; }
        /// <summary>
        /// The getter builds a new Command on every read. A table whose nullable IsAvailable is
        /// null is not equal to false, so it passes this check and is treated as free; only an
        /// explicit false shows the alert and stops.
        /// </summary>
        public System.Windows.Input.ICommand Navigate2SaleOrderCommand => new Xamarin.Forms.Command<object>(async (e) =>
        {
            var t = e as sShop_T_Table;

            var status = t.IsAvailable;
            if (status == false)
            {
                await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", $"Bàn đang phụ vu, hãy chọn bàn khác", "Đóng");
                return;
            }
            VmsShop_SaleOrderViewModel.ChooseTable = t.Name;
            // Id and Name are copied onto the existing Table object rather than replacing it, so
            // anything already holding VmsShop_SaleOrderViewModel.Table sees the new values; the
            // tab switch comes after the copy.
            VmsShop_SaleOrderViewModel.Table.Id = t.Id;
            VmsShop_SaleOrderViewModel.Table.Name = t.Name;
            VmsShop_TransTabbedPageViewModel.TabIndex = 1;
            VmsShop_TransTabbedPageViewModel.GoToTab();
        });
        #region Models
        private bool _isFirstLoad;
        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                    RaisePropertyChanged(() => IsFirstLoad);
            }
        }
        #endregion

        #region DataStore
        /// <summary>
        /// Resolved on every read: a registered store is returned if there is one, otherwise a new
        /// sShop_TableDataStore is built on each access, so separate operations may run on
        /// different instances.
        /// </summary>
        public Azures.sShop_IDataStore<sShop_T_Table> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_Table>>() ?? new sShop_TableDataStore();
        #endregion

        #region Properties
        private string _pageTitle;
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(() => PageTitle);
            }
        }
        private string _command;
        /// <summary>
        /// Holds "Add" or "Update" as set by those commands; Save compares against these exact
        /// strings, and any other value, including the initial null, makes Save do nothing.
        /// </summary>
        public string Command
        {
            get => _command;
            set
            {
                if (SetProperty(ref _command, value))
                    RaisePropertyChanged(() => Command);
            }
        }
        /// <summary>
        /// The filter always runs against CurItems, the full list, never against Items, so
        /// narrowing the text and then widening it brings tables back.
        /// </summary>
        string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(() => SearchText);
                    // Until a load has filled CurItems, or when the text is null, this throws; the
                    // empty catch then leaves Items as it was.
                    try
                    {
                        // Matching ignores case because both sides are upper-cased: with tables
                        // "Table 1", "Table 10" and "Table 2", typing "le 1" keeps the first two.
                        // An empty string matches every name, which restores the full list in
                        // CurItems order.
                        Items = new ObservableCollection<sShop_T_Table>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        private sShop_T_Table _item;
        public sShop_T_Table Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged(() => Item);
            }
        }

        private sShop_T_Table _selectedItem;
        public sShop_T_Table SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(() => SelectedItem);
            }
        }

        private ObservableCollection<sShop_T_Table> _items;
        public ObservableCollection<sShop_T_Table> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(() => Items);
            }
        }
        
        private ObservableCollection<sShop_T_Table> _curTtems;
        /// <summary>
        /// Holds the same table objects as Items, not copies; Items can be a filtered subset of it.
        /// </summary>
        public ObservableCollection<sShop_T_Table> CurItems
        {
            get => _curTtems;
            set
            {
                if (SetProperty(ref _curTtems, value))
                    RaisePropertyChanged(() => CurItems);
            }
        }

        public DelegateCommand FirstLoadCommand { get; }
        public DelegateCommand LoadCommand { get; }
        public DelegateCommand AddCommand { get; }
        public DelegateCommand UpdateCommand { get; }
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand DeleteCommand { get; }
        #endregion

        #region Functions
        /// <summary>
        /// Returns false once a successful FirstLoad or Load has set IsFirstLoad.
        /// </summary>
        bool CanFirstLoad()
        {
            return !IsFirstLoad;
        }

        bool CanLoad()
        {
            return true;
        }

        bool CanAdd()
        {
            return true;
        }

        bool CanUpdate()
        {
            return true;
        }

        bool CanSave()
        {
            return true;
        }

        bool CanDelete()
        {
            return true;
        }

        async void FirstLoad()
        {
            // The IsBusy check makes a call return at once while another load, save or delete is
            // running, and the finally block always clears it again.
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                // Items is cleared before the await, so the list is empty while the store is being
                // queried.
                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                foreach (var item in items)
                {
                    // The blank caption and white colour are defaults that both branches below
                    // overwrite; IsDisplayExtra is reset to false for every table.
                    item.ChosenCaption = "";
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;
                    // IsAvailable is nullable, and a null value makes .Value throw. The catch
                    // swallows it and the load stops with only the earlier tables in Items,
                    // CurItems unchanged and IsFirstLoad still false.
                    if (item.IsAvailable.Value)
                    {
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.Status = "Bàn còn trống";
                    }
                    else
                    {
                        item.ChosenCaption = IconFont.CheckboxMarkedOutline;
                        item.ChosenColor = "Yellow";
                        item.Status = "Đang phục vụ";
                    }
                    Items.Add(item);
                }

                // Unlike Load, this path does not sort the list; it copies it into CurItems so
                // search has a source.
                CurItems = new ObservableCollection<sShop_T_Table>(Items);
                IsFirstLoad = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches and tags tables the same way as FirstLoad, but it runs whatever the value of
        /// IsFirstLoad and sorts the result by name.
        /// </summary>
        async void Load()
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
                    item.ChosenCaption = "";
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;
                    if (item.IsAvailable.Value)
                    {
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.Status = "Bàn còn trống";
                    }
                    else
                    {
                        item.ChosenCaption = IconFont.CheckboxMarkedOutline;
                        item.ChosenColor = "Yellow";
                        item.Status = "Đang phục vụ";
                    }
                    Items.Add(item);
                }
                // OrderBy compares names as strings, so "Table 10" sorts before "Table 2".
                // Assigning a new collection instead of sorting in place raises the Items change
                // for bindings.
                Items = new ObservableCollection<sShop_T_Table>(Items.OrderBy(x => x.Name));
                // CurItems is built from the sorted list, so clearing the search brings the tables
                // back in name order.
                CurItems = new ObservableCollection<sShop_T_Table>(Items);

                IsFirstLoad = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Only prepares state for Save: Command becomes "Add" and Item becomes a blank table to be
        /// filled in.
        /// </summary>
        async void Add()
        {
            try
            {

                Command = "Add";
                PageTitle = "Thêm nhà cung cấp mới";
                Item = new sShop_T_Table();
            }
            catch (Exception)
            {
            }

        }

        async void Update()
        {
            try
            {
                Command = "Update";
                PageTitle = "CHỈNH SỬA NHÀ CUNG CẤP";
                // Item now refers to the selected table itself, so changes made through Item alter
                // the row in the list even before Save runs.
                Item = SelectedItem;
            }
            catch (Exception)
            {
            }
        }

        async void Save()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                // On "Add" the store returns the saved table; only a non-null result is appended
                // to both lists and closes the page, and a null result leaves the page open.
                if (Command == "Add")
                {
                    var data = await DataStore.AddItemAsync(Item);
                    if (data != null)
                    {
                        Items.Add(data);
                        CurItems.Add(data);
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                else if (Command == "Update")
                {
                    var ret = await DataStore.UpdateItemAsync(Item);
                    // Only a true result pops the page. The lists are not touched, because Item
                    // already refers to the row in Items when Update set it.
                    if (ret == true)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        var items = Items.Where((sShop_T_Table s) => s.Id == Item.Id).FirstOrDefault();
                        var stable = Item;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        async void Delete()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                // The row is removed from Items and CurItems only when the store reports success. The
                // removal goes by reference, so SelectedItem has to be the instance held in Items.
                var deletedItem = await DataStore.DeleteItemAsync(SelectedItem.Id);
                if (deletedItem == true)
                {
                    Items.Remove(SelectedItem);
                    CurItems.Remove(SelectedItem);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
