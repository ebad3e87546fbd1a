/*
 * Manages the list of user functions for the current store. LoadDataCommand fetches every entry,
 * keeps those whose IdShop matches JalmeBexAppUserInfo.CurStore, sorts them by Name into Items and
 * copies them to CurItems, which SearchText filters from. AddCommand and EditCommand only set
 * PageTitle and Item and push no page, yet SaveCommand still pops the current page after a
 * successful add or update. DeleteCommand removes SelectedItem from the store and both lists.
 * ChooseUserFunctionCommand copies the chosen entry's Id and Name into the user view model's
 * SelectedItem and closes all popups.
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
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_UserFunctionViewModel))]

namespace elviZo.ViewModels
{
    /// <summary>
    /// The assembly attribute above registers this class with DependencyService, so
    /// DependencyService.Get builds it through the parameterless constructor and by default returns
    /// one shared instance.
    /// </summary>
    public class JalmeBex_UserFunctionViewModel : ViewModelBase
    {
        #region Contructors

        /// <summary>
        /// Creates empty placeholders so bindings and commands do not start on null items or
        /// collections. The four sibling view models are resolved once here and not refreshed
        /// later.
        /// </summary>
        public JalmeBex_UserFunctionViewModel()
        {
            Item = new JalmeBex_T_UserFunction();
            SelectedItem = new JalmeBex_T_UserFunction();
            Items = new ObservableCollection<JalmeBex_T_UserFunction>();
            CurItems = new ObservableCollection<JalmeBex_T_UserFunction>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_UserViewModel = DependencyService.Get<JalmeBex_UserViewModel>();
        }
        /// <summary>
        /// Same setup as the parameterless constructor but records CallFrom first; the
        /// DependencyService registration never uses this overload.
        /// </summary>
        public JalmeBex_UserFunctionViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_UserFunction();
            SelectedItem = new JalmeBex_T_UserFunction();
            Items = new ObservableCollection<JalmeBex_T_UserFunction>();
            CurItems = new ObservableCollection<JalmeBex_T_UserFunction>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_UserViewModel = DependencyService.Get<JalmeBex_UserViewModel>();
        }

        #endregion
        /// <summary>
        /// Resolved on every access; a new JalmeBex_UserFunctionDataStore is created when none is
        /// registered.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_UserFunction> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_UserFunction>>() ?? new JalmeBex_UserFunctionDataStore();

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }

        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }

        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }

        /// <summary>
        /// ChooseUserFunctionCommand writes the chosen entry's Id and Name into this view model's
        /// SelectedItem, which therefore must not be null when that command runs.
        /// </summary>
        public JalmeBex_UserViewModel VmJalmeBex_UserViewModel { get; set; }

        #region Properties
        private bool _isFirstLoad;
        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            // PropertyChanged is raised here only when SetProperty reports a change; every
            // property below uses the same pattern.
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
                // ignoring case. For example, "admin" keeps "Admin" and "SYSADMIN", and an empty
                // text keeps every entry. Any exception, such as from a null Name, is swallowed
                // and Items keeps its previous contents.
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));
                    try
                    {
                        // A new collection is assigned rather than filtering Items in place, so
                        // CurItems always keeps the full loaded list.
                        Items = new ObservableCollection<JalmeBex_T_UserFunction>(
                            CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper()))
                            .ToList());
                    }
                    catch (Exception) { }
                }
            }
        }

        private JalmeBex_T_UserFunction _item;
        public JalmeBex_T_UserFunction Item
        {
            get { return _item; }
            set { if (SetProperty(ref _item, value)) { RaisePropertyChanged(nameof(Item)); } }
        }
        private JalmeBex_T_UserFunction _selectedItem;
        public JalmeBex_T_UserFunction SelectedItem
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

        private ObservableCollection<JalmeBex_T_UserFunction> _items;
        /// <summary>
        /// The list shown to the user; search and load replace it wholesale, while SaveCommand
        /// appends to it in place.
        /// </summary>
        public ObservableCollection<JalmeBex_T_UserFunction> Items
        {
            get { return _items; }
            set { if (SetProperty(ref _items, value)) { RaisePropertyChanged(nameof(Items)); } }
        }

        private ObservableCollection<JalmeBex_T_UserFunction> _curItems;
        /// <summary>
        /// Unfiltered copy of the loaded entries that searches filter from; it shares its entry
        /// instances with Items, so a change to an entry shows in both.
        /// </summary>
        public ObservableCollection<JalmeBex_T_UserFunction> CurItems
        {
            get { return _curItems; }
            set { if (SetProperty(ref _curItems, value)) { RaisePropertyChanged(nameof(CurItems)); } }
        }
        #endregion

        #region Command
        /// <summary>
        /// Each read builds a new Command; the IsBusy check stops a second load from starting while
        /// one is running.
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
                    var fScale = 0.75;
                    // Both dimensions use 0.75 here. For example, 1080 by 1920 pixels at density 3
                    // is 360 by 640 units, giving a popup 270 wide and 480 high.
                    var height = mainDisplayInfo.Height / density * fScale;
                    var width = mainDisplayInfo.Width / density * fScale;
                    PopupHeight = height;
                    PopupWidth = width;
                    // Cleared before the fetch, so the list shows empty while the store call is
                    // awaited.
                    Items.Clear();
                    var itemsCollection = await DataStore.GetItemsAsync();

                    // IsBusy is released once the fetch returns; the finally block clears it again
                    // on every path.
                    IsBusy = false;
                    foreach (var itemcol in itemsCollection)
                    {
                        // Only entries of the current store are kept, each reset to the unchosen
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
                    // separate collection over the same sorted entries, the base for later
                    // searches.
                    Items = new ObservableCollection<JalmeBex_T_UserFunction>(
                        Items.OrderBy(s => s.Name).ToList());
                    CurItems = new ObservableCollection<JalmeBex_T_UserFunction>(Items);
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
        public ICommand ChooseUserFunctionCommand =>
            new Command(async (e) =>
            {
                // A parameter that is not an JalmeBex_T_UserFunction leaves SelectedItem null and the
                // next line throws.
                SelectedItem = e as JalmeBex_T_UserFunction;
                VmJalmeBex_UserViewModel.SelectedItem.IdUserFunction = SelectedItem.Id;
                VmJalmeBex_UserViewModel.SelectedItem.UserFunction = SelectedItem.Name;
                // Closes every open popup, not only the list popup.
                await PopupNavigation.PopAllAsync();
            });

        public ICommand AddCommand => new Command(async (e) => {
            try
            {
                // No page is pushed here; Item becomes a fresh entry with an empty Id, which
                // SaveCommand treats as an add.
                PageTitle = "Thêm chức năng";
                Item = new JalmeBex_T_UserFunction();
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
                PageTitle = "Chỉnh sửa chức năng";
                // Item is the same instance as SelectedItem, so changes made to Item also change
                // the list entry whether or not a save follows.
                Item = SelectedItem;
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
                // An empty Id marks an entry not yet stored; it is stamped with the current
                // store's shop, branch and organisation ids before the add.
                if (Item.Id == Guid.Empty)
                {
                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    var result = await DataStore.AddItemAsync(Item);
                    // The role is listed only when the store returns a non-empty Id; it is
                    // appended unsorted to Items and CurItems.
                    if (result.Id != Guid.Empty)
                    {
                        // Because AddCommand pushed no page, this pop closes whatever page is on
                        // top of the navigation stack.
                        await App.Current.MainPage.Navigation.PopAsync();
                        Items.Add(result);
                        CurItems.Add(result);
                    }
                }
                else
                {
                    // On a successful update the top page is popped, then the list entry with the
                    // same Id is looked up so Item and SelectedItem both point at it, and its look
                    // is reset as LoadDataCommand sets it.
                    if (await DataStore.UpdateItemAsync(Item))
                    {
                        await App.Current.MainPage.Navigation.PopAsync();
                        // If a search hides the entry from Items, FirstOrDefault gives null and
                        // the next line throws into the catch after the page has already closed.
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
                // Removed from Items and CurItems only when the store delete succeeds.
                if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                {
                    // SelectedItem is read afresh on each line after the awaited delete. Removing
                    // from CurItems too keeps a later search from bringing the entry back.
                    CurItems.Remove(SelectedItem);
                    Items.Remove(SelectedItem);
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
