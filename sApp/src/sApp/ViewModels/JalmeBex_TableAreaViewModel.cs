/*
 * Backs the table-area list and its edit page. Loading fetches every area from the data store,
 * keeps those whose shop matches the current store, resets their selection display and sorts them
 * by name. Add and Edit put a new or the selected area into Item and push the edit view; Save then
 * adds or updates it through the store, pops back and updates Items. Choosing an area in a popup
 * writes its id and name into the table view model's Item. IsBusy stops load and save from
 * re-entering while one is running.
 */
using sApp.Azures;
using sApp.DependencyServices;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_TableAreaViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_TableAreaViewModel : ViewModelBase
    {
        private readonly IToastService _toastService;
        private ObservableCollection<JalmeBex_T_TableArea> _items;
        private string _pageTitle;
        private JalmeBex_T_TableArea _selectedItem;
        /// <summary>
        /// Holds the count of listed areas as formatted text rather than a number.
        /// </summary>
        private string _totalQuantity;
        private ObservableCollection<JalmeBex_T_TableArea> _tableAreaItems;
        private JalmeBex_T_TableArea _item;
        /// <summary>
        /// Popup size in device-independent units, computed from the screen each time data is
        /// loaded.
        /// </summary>
        private double? _popupwidth;
        private double? _popupheight;

        public JalmeBex_ExtraViewModel VmJalmeBex_ExtraViewModel { get; set; }
        public JalmeBex_TableViewModel VmJalmeBex_TableViewModel { get; set; }

        public JalmeBex_TableAreaViewModel()
        {
            SelectedItem = new JalmeBex_T_TableArea();
            Items = new ObservableCollection<JalmeBex_T_TableArea>();
            TableAreaAreaItems = new ObservableCollection<JalmeBex_T_TableArea>();
            // These services and sibling view models are resolved once here and kept for the
            // object's lifetime.
            _toastService = DependencyService.Get<IToastService>();

            VmJalmeBex_ExtraViewModel = DependencyService.Get<JalmeBex_ExtraViewModel>();
            VmJalmeBex_TableViewModel = DependencyService.Get<JalmeBex_TableViewModel>();
        }

        /// <summary>
        /// Resolved again on every access; when nothing is registered, a new
        /// JalmeBex_TableAreaDataStore is created each time rather than reused.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_TableArea> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_TableArea>>() ?? new JalmeBex_TableAreaDataStore();
        /// <summary>
        /// Resolves the same registration with the same fallback as DataStore.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_TableArea> DataStoreTableAreaArea => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_TableArea>>() ?? new JalmeBex_TableAreaDataStore();
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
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

        public JalmeBex_T_TableArea Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged(nameof(Item));
            }
        }

        public JalmeBex_T_TableArea SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public ObservableCollection<JalmeBex_T_TableArea> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }

        public ObservableCollection<JalmeBex_T_TableArea> TableAreaAreaItems
        {
            get => _tableAreaItems;
            set
            {
                if (SetProperty(ref _tableAreaItems, value))
                    RaisePropertyChanged(nameof(TableAreaAreaItems));
            }
        }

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
        /// Each read of this property builds a new Command; the IsBusy check, not the command,
        /// prevents overlapping loads.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async e =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                var displayInfo = DeviceDisplay.MainDisplayInfo;
                var density = displayInfo.Density;
                var heightPercentage = 0.5;
                var widthPercentage = .75;

                // Pixels divided by density give device-independent units: a 1080x2160 screen at
                // density 3 is 360x720, so the popup is 360 high and 270 wide.
                PopupHeight = displayInfo.Height / density * heightPercentage;
                PopupWidth = displayInfo.Width / density * widthPercentage;

                // Cleared before the fetch, so old entries are gone even if the fetch fails.
                Items.Clear();
                var items = await DataStore.GetItemsAsync();

                IsBusy = false;

                foreach (var item in items)
                {
                    // Only areas belonging to the current store are kept, so
                    // JalmeBexAppUserInfo.CurStore must be set before loading.
                    if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        // Resets each kept area to the unchecked, collapsed display state.
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.IsDisplayExtra = false;
                        Items.Add(item);
                        // Recomputed after every added area, so its final value is the number of
                        // matching areas, for example 12 areas gives 12 in the ConvertToVNNumber
                        // format.
                        TotalQuantity = Items.Count.ToString().ConvertToVNNumber();
                    }
                }

                // Replacing the collection with a new sorted one, instead of reordering in place,
                // raises a change notification for Items so bound lists rebind in name order.
                Items = new ObservableCollection<JalmeBex_T_TableArea>(Items.OrderBy(s => s.Name).ToList());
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

        [Obsolete]
        public ICommand ChooseUnitCommand => new Command(async e =>
        {
            // The command parameter is the tapped area; a parameter of any other type becomes null
            // here.
            var item = e as JalmeBex_T_TableArea;
            SelectedItem = item;
            // Copies the chosen area's id and name into the table currently being edited, then
            // closes every open popup.
            VmJalmeBex_TableViewModel.Item.IdTableArea = SelectedItem.Id; 
            VmJalmeBex_TableViewModel.Item.AreaName = SelectedItem.Name;
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
        });

        public ICommand AddCommand => new Command(async e =>
        {
            try
            {
                PageTitle = "Thêm khu vực";
                // A fresh area keeps the default Id, which SaveCommand reads as the signal to add
                // rather than update.
                Item = new JalmeBex_T_TableArea();
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TableAreaEditView());
            }
            catch (Exception)
            {
                // ignored
            }
        });

        public ICommand EditCommand => new Command(async e =>
        {
            try
            {
                PageTitle = "Chỉnh sửa khu vực bàn";
                // Item and SelectedItem become the same object, so changes made on the edit page
                // change the listed entry directly, before any save.
                Item = SelectedItem;
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_TableAreaEditView());
            }
            catch (Exception)
            {
                // ignored
            }
        });

        public ICommand DeleteCommand => new Command(async e =>
        {
            try
            {
                // Removed from the list only when the store delete succeeds.
                var item = SelectedItem;
                // The store reports success as a bool; on false the entry stays in the list.
                if (await DataStore.DeleteItemAsync(item.Id))
                {
                    Items.Remove(item);
                }
            }
            catch
            {
                // ignored
            }
        });

        public ICommand SaveCommand => new Command(async e =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                // A default Id marks an area not yet stored; new areas are stamped with the
                // current store's shop, branch and organisation ids.
                if (Item.Id == default)
                {
                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    var result = await DataStore.AddItemAsync(Item);
                    
                    // The store signals a successful add with a non-default Id on the returned
                    // object. That returned object, not Item, is appended at the end of the list,
                    // outside name order.
                    if (result.Id != default)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        Items.Add(result);
                    }
                }
                else
                {
                    if(await DataStore.UpdateItemAsync(Item))
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        // Finds the listed entry with the saved Id and makes it both Item and
                        // SelectedItem, then resets its check icon, colour and extra panel to the
                        // unselected state.
                        var item = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                        SelectedItem = Item = item;
                        SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                        SelectedItem.ChosenColor = "White";
                        SelectedItem.IsDisplayExtra = false;
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                // Runs on every path, so a failed save does not leave the view model stuck busy.
                IsBusy = false;
            }
        });

        [Obsolete]
        public ICommand ClosePopupCommand => new Command(async e =>
        {
            try
            {
                // Closes all open popups with animation.
                await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
            }
            catch (Exception)
            {
                // ignored
            }
        });

        public ICommand CloseCommand => new Command(e =>
        {
            try
            {
                // The pop is not awaited, so the command finishes before navigation completes and
                // the catch only sees exceptions thrown synchronously.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
                // ignored
            }
        });
    }
}
