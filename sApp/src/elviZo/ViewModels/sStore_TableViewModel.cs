/*
 * Fills a table list screen. LoadDataCommand fetches every sStore_Table, gives each a
 * blank-checkbox caption, a colour taken from its status and a hidden extra panel, and sorts them
 * by Name. It then reloads the sStore_TableArea items the same way with a fixed white colour.
 * IsBusy blocks a second load from starting while one is running. The assembly attribute makes the
 * class resolvable through DependencyService.Get.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using elviZo.Azures;
using elviZo.Models;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.sStore_TableViewModel))]

namespace elviZo.ViewModels
{
    public class sStore_TableViewModel : ViewModelBase
    {
        private readonly IToastService _toastService;
        public sStore_ExtraViewModel VmsStore_ExtraViewModel { get; set; }

        /// <summary>
        /// Creates SelectedItem and both collections up front, so bindings never see null and
        /// LoadDataCommand can call Clear on them directly.
        /// </summary>
        public sStore_TableViewModel()
        {
            SelectedItem = new sStore_Table();
            Items = new ObservableCollection<sStore_Table>();
            TableAreaItems = new ObservableCollection<sStore_TableArea>();
            _toastService = DependencyService.Get<IToastService>();

            VmsStore_ExtraViewModel = DependencyService.Get<sStore_ExtraViewModel>();
        }

        /// <summary>
        /// Resolved again on every read: the registered store if DependencyService has one,
        /// otherwise a new sStore_T_TableDataStore each time.
        /// </summary>
        public sStore_IDataStore<sStore_Table> DataStore => DependencyService.Get<sStore_IDataStore<sStore_Table>>() ?? new sStore_T_TableDataStore();
        public sStore_IDataStore<sStore_TableArea> DataStoreTableArea => DependencyService.Get<sStore_IDataStore<sStore_TableArea>>() ?? new sStore_T_TableAreaDataStore();

        private string _pageTitle;
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }

        private sStore_Table _selectedItem;
        public sStore_Table SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        private ObservableCollection<sStore_Table> _items;
        public ObservableCollection<sStore_Table> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }

        private string _totalQuantity;
        public string TotalQuantity
        {
            get => _totalQuantity;
            set
            {
                if (SetProperty(ref _totalQuantity, value))
                    RaisePropertyChanged(nameof(TotalQuantity));
            }
        }

        private ObservableCollection<sStore_TableArea> _tableAreaItems;

        public ObservableCollection<sStore_TableArea> TableAreaItems
        {
            get => _tableAreaItems;
            set
            {
                if (SetProperty(ref _tableAreaItems, value))
                    RaisePropertyChanged(nameof(TableAreaItems));
            }
        }

        /// <summary>
        /// The IsBusy guard turns the command into a no-op while a load is running. Items is
        /// emptied before the await, so the list shows empty during the fetch and stays empty if
        /// the fetch throws.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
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
                    item.ChosenCaption = IconFont.CheckboxBlankOutline;
                    // Status 1 and a null status both map to "#287868", 2 to "Chocolate" and 3 to
                    // "Red". Any other status keeps whatever ChosenColor the store delivered.
                    if (item.IdTableStatus == 1 || item.IdTableStatus == null)
                        item.ChosenColor = "#287868";
                    else if (item.IdTableStatus == 2)
                        item.ChosenColor = "Chocolate";
                    else if (item.IdTableStatus == 3)
                        item.ChosenColor = "Red";

                    item.IsDisplayExtra = false;

                    Items.Add(item);
                    // Recomputed after every add, so it ends as the final count. For example, five
                    // tables leave TotalQuantity as UString.ConvertToVNNumber("5", 0).
                    TotalQuantity = UString.ConvertToVNNumber((Items.Count).ToString(), 0);
                }

                // Replaces the collection rather than sorting in place. The setter notifies
                // bindings of the new Name-ordered instance; anything still holding the old
                // collection keeps the unsorted one.
                Items = new ObservableCollection<sStore_Table>(Items.OrderBy(s => s.Name).ToList());

                // TABLEAREA
                var tableareas = await DataStoreTableArea.GetItemsAsync();
                // Cleared only after the area fetch returns. If that fetch throws, the previous
                // areas remain while Items has already been refreshed.
                TableAreaItems.Clear();
                foreach (var item in tableareas)
                {
                    item.ChosenCaption = IconFont.CheckboxBlankOutline;
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;
                    TableAreaItems.Add(item);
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

        public ICommand CloseCommand => new Command((e) =>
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
