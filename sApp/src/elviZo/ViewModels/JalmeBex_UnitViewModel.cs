/*
 * Manages the list of units for the current store. LoadDataCommand fetches every unit from the
 * data store, keeps those whose IdShop matches JalmeBexAppUserInfo.CurStore and sorts them by
 * Name. It keeps two collections: Items for display and CurItems as the full copy that SearchText
 * filters from. AddCommand and EditCommand set PageTitle and Item and push JalmeBex_UnitEditView;
 * SaveCommand then adds or updates Item through the store and patches both collections without
 * reloading. DeleteCommand removes SelectedItem from the store and both lists, and
 * ChooseUnitCommand copies the chosen unit into the product view model's Item and closes all
 * popups.
 */
using Rg.Plugins.Popup.Services;
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_UnitViewModel))]

namespace elviZo.ViewModels
{
    /// <summary>
    /// The assembly attribute above registers this class with DependencyService, so
    /// DependencyService.Get builds it through the parameterless constructor and by default hands
    /// out one shared instance.
    /// </summary>
    public class JalmeBex_UnitViewModel: ViewModelBase
    {
        #region Contructors

        /// <summary>
        /// Creates empty placeholders so bindings and commands do not start on null items or
        /// collections. Each sibling view model is resolved once here and the reference is not
        /// refreshed later.
        /// </summary>
        public JalmeBex_UnitViewModel()
        {
            Item = new JalmeBex_T_Unit();
            SelectedItem = new JalmeBex_T_Unit();
            Items = new ObservableCollection<JalmeBex_T_Unit>();
            CurItems = new ObservableCollection<JalmeBex_T_Unit>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
        }
        /// <summary>
        /// Same setup as the parameterless constructor but records CallFrom first; the
        /// DependencyService registration never goes through this overload.
        /// </summary>
        public JalmeBex_UnitViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_Unit();
            SelectedItem = new JalmeBex_T_Unit();
            Items = new ObservableCollection<JalmeBex_T_Unit>();
            CurItems = new ObservableCollection<JalmeBex_T_Unit>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
        }

        #endregion
        /// <summary>
        /// Resolved on every access, so each call may get a different store; a new
        /// JalmeBex_UnitDataStore is created when none is registered.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Unit> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Unit>>() ?? new JalmeBex_UnitDataStore();

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }

        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }

        /// <summary>
        /// ChooseUnitCommand writes the chosen unit's Id and Name into this view model's Item, so
        /// it and its Item must be set before that command runs.
        /// </summary>
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }

        #region Properties
        private bool _isFirstLoad;
        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            // PropertyChanged is raised here only when SetProperty reports that the value changed;
            // every property below follows the same pattern.
            set { if (SetProperty(ref _isFirstLoad, value)) { RaisePropertyChanged(nameof(IsFirstLoad)); } }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set { if (SetProperty(ref _pageTitle, value)) { RaisePropertyChanged(nameof(PageTitle)); } }
        }

        private string _callFrom = "";
        public string CallFrom
        {
            get { return _callFrom; }
            set { if (SetProperty(ref _callFrom, value)) { RaisePropertyChanged(nameof(CallFrom)); } }
        }

        private double? _popupwidth;
        /// <summary>
        /// Set by LoadDataCommand from the screen width in device-independent units; null until the
        /// first load.
        /// </summary>
        public double? PopupWidth
        {
            get { return _popupwidth; }
            set { if (SetProperty(ref _popupwidth, value)) { RaisePropertyChanged(nameof(PopupWidth)); } }
        }

        private double? _popupheight;
        /// <summary>
        /// Set by LoadDataCommand from the screen height in device-independent units; null until
        /// the first load.
        /// </summary>
        public double? PopupHeight
        {
            get { return _popupheight; }
            set { if (SetProperty(ref _popupheight, value)) { RaisePropertyChanged(nameof(PopupHeight)); } }
        }


        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Each change rebuilds Items from CurItems, keeping names that contain the text
                // ignoring case. For example, "kg" keeps "Kg" and "1 KG" but not "gram", and an
                // empty text keeps every unit. Any exception, such as from a null Name, is
                // swallowed and Items keeps its previous contents.
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));
                    try
                    {
                        // A new collection is assigned instead of editing Items in place, so
                        // CurItems, the full list, is never shrunk by a search.
                        Items = new ObservableCollection<JalmeBex_T_Unit>(
                            CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper()))
                            .ToList());
                    }
                    catch (Exception) { }
                }
            }
        }

        private JalmeBex_T_Unit _item;
        public JalmeBex_T_Unit Item
        {
            get { return _item; }
            set { if (SetProperty(ref _item, value)) { RaisePropertyChanged(nameof(Item)); } }
        }
        private JalmeBex_T_Unit _selectedItem;
        public JalmeBex_T_Unit SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged(nameof(SelectedItem));
                }
            }
        }

        private ObservableCollection<JalmeBex_T_Unit> _items;
        /// <summary>
        /// The list shown to the user; search and load replace it wholesale, while SaveCommand
        /// appends to it in place.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Unit> Items
        {
            get { return _items; }
            set { if (SetProperty(ref _items, value)) { RaisePropertyChanged(nameof(Items)); } }
        }
        private ObservableCollection<JalmeBex_T_Unit> _curItems;
        /// <summary>
        /// Unfiltered copy of the loaded units that SearchText filters from; it holds the same unit
        /// instances as Items, so a change to a unit shows through both.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Unit> CurItems
        {
            get { return _curItems; }
            set { if (SetProperty(ref _curItems, value)) { RaisePropertyChanged(nameof(CurItems)); } }
        }
        #endregion

        #region Command
        /// <summary>
        /// Each read of this property builds a new Command; the IsBusy check keeps a second load
        /// from starting while one is running.
        /// </summary>
        public ICommand LoadDataCommand =>
            new Command(async (e) =>
            {
                if (IsBusy)
                    return;
                IsBusy = true;

                try
                {
                    var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                    var density = mainDisplayInfo.Density;
                    var fScale = 0.50;
                    var fScale1 = 0.75;
                    // Pixels divided by density give device-independent units. For example, 1080
                    // by 1920 pixels at density 3 is 360 by 640, giving a popup 270 wide (0.75)
                    // and 320 high (0.50).
                    var height = mainDisplayInfo.Height / density * fScale;
                    var width = mainDisplayInfo.Width / density * fScale1;
                    PopupHeight = height;
                    PopupWidth = width;
                    // Cleared before the fetch, so the list shows empty while the store call is
                    // awaited.
                    Items.Clear();
                    var itemsCollection = await DataStore.GetItemsAsync();
                    // IsBusy is released as soon as the fetch returns; the finally block clears it
                    // again on every path.
                    IsBusy = false;
                    foreach (var itemcol in itemsCollection)
                    {
                        // Only units of the current store are kept, each reset to the unchosen
                        // check mark and white colour with IsDisplayExtra cleared.
                        if (itemcol.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                        {
                            itemcol.ChosenCaption = IconFont.CheckboxBlankOutline;
                            itemcol.ChosenColor = "White";
                            itemcol.IsDisplayExtra = false;
                            Items.Add(itemcol);
                        }
                    }

                    // Sorting replaces Items with a new collection. CurItems then becomes a
                    // separate collection over the same sorted units, so later searches start from
                    // the whole store list.
                    Items = new ObservableCollection<JalmeBex_T_Unit>(
                        Items.OrderBy(s => s.Name).ToList());
                    CurItems = new ObservableCollection<JalmeBex_T_Unit>(Items);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });

        [Obsolete]
        public ICommand ChooseUnitCommand =>
            new Command(async (e) =>
            {
                // A parameter that is not an JalmeBex_T_Unit makes SelectedItem null and the next
                // line throws.
                SelectedItem = e as JalmeBex_T_Unit;
                VmJalmeBex_ProductViewModel.Item.IdUnit = SelectedItem.Id;
                VmJalmeBex_ProductViewModel.Item.UnitName = SelectedItem.Name;
                // PopAllAsync closes every open popup, not only the one that showed the unit list.
                await PopupNavigation.PopAllAsync();
            });

        public ICommand AddCommand => new Command(async (e) => {
            try
            {
                // Item becomes a fresh unit with an empty Id before the edit page is pushed, and
                // SaveCommand treats that empty Id as an add.
                PageTitle = "Thêm đơn vị";
                Item = new JalmeBex_T_Unit();
                await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_UnitEditView());
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
        });

        public ICommand EditCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Chỉnh sửa đơn vị";
                // Item is the same instance as SelectedItem, not a copy, so any change made to
                // Item also changes the list entry whether or not the save later succeeds.
                Item = SelectedItem;
                await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_UnitEditView());
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
        });

        public ICommand SaveCommand => new Command(async (e) =>
        {
            // Drops a repeated tap while a save is running; the finally block always releases
            // IsBusy.
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                // An empty Id marks a unit not yet stored; it is stamped with the current store's
                // shop, branch and organisation ids before the add.
                if (Item.Id == Guid.Empty)
                {
                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    var result = await DataStore.AddItemAsync(Item);
                    // The page is closed and the unit listed only when the store returns a
                    // non-empty Id. The new unit goes to the end of Items and CurItems and is not
                    // sorted.
                    if (result.Id != Guid.Empty)
                    {
                        await App.Current.MainPage.Navigation.PopAsync();
                        Items.Add(result);
                        CurItems.Add(result);
                    }
                }
                else
                {
                    // On a successful update the edit page closes first. The list entry with the
                    // same Id is then looked up, so Item and SelectedItem both point at it, and
                    // its look is reset as LoadDataCommand sets it.
                    if (await DataStore.UpdateItemAsync(Item))
                    {
                        await App.Current.MainPage.Navigation.PopAsync();
                        // If no entry with that Id is in Items, for example when a search hides
                        // it, FirstOrDefault gives null and the next line throws into the catch
                        // after the page has already closed.
                        Item = SelectedItem = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                        SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                        SelectedItem.ChosenColor = "White";
                        SelectedItem.IsDisplayExtra = false;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        });

        public ICommand DeleteCommand => new Command(async (e) =>
        {
            try
            {
                // The unit leaves the list and the search copy only when the store delete
                // succeeds.
                var unit = SelectedItem;
                if (await DataStore.DeleteItemAsync(unit.Id))
                {
                    // Removing from CurItems as well keeps a later search from bringing the
                    // deleted unit back.
                    Items.Remove(unit);
                    CurItems.Remove(unit);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
        });

        [Obsolete]
        public ICommand ClosePopupCommand =>
            new Command(async (e) =>
            {
                try
                {
                    // Closes every open popup; a failure is only written to the debug output.
                    await PopupNavigation.PopAllAsync();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            });

        public ICommand CloseCommand =>
            new Command((e) =>
            {
                try
                {
                    // The lambda is not async, so the pop is started without being awaited before
                    // the command returns.
                    App.Current.MainPage.Navigation.PopAsync();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            });
        #endregion
    }
}
