/*
 * Backs a department list screen for the current store, and it can also be used as a popup picker.
 * The assembly attribute registers the class with Xamarin.Forms DependencyService, so other code
 * can fetch it with DependencyService.Get, which returns a shared instance by default.
 * LoadDataCommand fills CurItems with the store's departments sorted by name and copies them into
 * Items, the list the search narrows. SearchText rebuilds Items from CurItems. Add and Edit set
 * Item and PageTitle, then push the edit page. SaveCommand and DeleteCommand call the data store
 * and then update both collections.
 */
using System.Linq;
using Rg.Plugins.Popup.Services;
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_DepartmentViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Items is the visible list and may be a filtered subset. CurItems holds every loaded
    /// department for the store, so filtering never loses rows.
    /// </summary>
    public class JalmeBex_DepartmentViewModel : ViewModelBase
    {
        #region Properties

        bool _isFirstLoad;

        /// <summary>
        /// Is first load property
        /// <value>The is first load.</value>
        /// </summary>
        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                    RaisePropertyChanged(nameof(IsFirstLoad));
            }
        }

        string _pageTitle;

        /// <summary>
        /// Page title property
        /// <value></value>
        /// </summary>
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }

        /// <summary>
        /// The callFrom property
        /// <value></value>
        /// </summary>
        string _callFrom = "";
        /// <summary>
        /// Set by the string constructor. It starts as an empty string when the parameterless
        /// constructor is used.
        /// </summary>
        public string CallFrom
        {
            get { return _callFrom; }
            set
            {
                if (SetProperty(ref _callFrom, value))
                    RaisePropertyChanged(nameof(CallFrom));
            }
        }

        /// <summary>
        /// Stays null until LoadDataCommand runs, which sets both popup dimensions to 75% of the
        /// screen in device-independent units.
        /// </summary>
        double? _popupwidth;
        /// <summary>
        /// Popup width
        /// <value></value>
        /// </summary>
        public double? PopupWidth
        {
            get { return _popupwidth; }
            set
            {
                if (SetProperty(ref _popupwidth, value))
                    RaisePropertyChanged(nameof(PopupWidth));
            }
        }

        double? _popupheight;
        /// <summary>
        /// Popup height
        /// <value></value>
        /// </summary>
        public double? PopupHeight
        {
            get { return _popupheight; }
            set
            {
                if (SetProperty(ref _popupheight, value))
                    RaisePropertyChanged(nameof(PopupHeight));
            }
        }

        string _searchText;

        /// <summary>
        /// Getter and Setter for SearchText
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Filtering reads CurItems, not Items, so widening or clearing the text brings
                // back rows hidden by an earlier, narrower search. An empty string matches every
                // name.
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));
                    try
                    {
                        // The match is a case-insensitive substring test made by upper-casing both
                        // sides. For CurItems names Kitchen and Bar, the text "ba" becomes "BA"
                        // and matches only "BAR". Any exception here, such as one from a null name
                        // or null text, is swallowed and leaves Items as it was.
                        Items = new System.Collections.ObjectModel.ObservableCollection<JalmeBex_T_Department>(
                        CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (System.Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// The department being added or edited. EditCommand assigns SelectedItem to it, so both
        /// refer to the same object, and changes to Item appear in the list row before any save.
        /// </summary>
        private JalmeBex_T_Department _item;

        /// <summary>
        /// Setting for Item
        /// </summary>
        public JalmeBex_T_Department Item
        {
            get { return _item; }
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged(nameof(Item));
            }
        }

        private JalmeBex_T_Department _selectedItem;

        /// <summary>
        /// Setting for SelectedItem
        /// </summary>
        public JalmeBex_T_Department SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// A new collection replaces this one on each search and each load, so any binding must
        /// follow the property change rather than hold the old instance.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<JalmeBex_T_Department> _items;

        /// <summary>
        /// Setting for items
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<JalmeBex_T_Department> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// The full, name-sorted set for the current store. Save and Delete keep it in step with
        /// Items.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<JalmeBex_T_Department> _curItems;

        /// <summary>
        /// Setting for CurItems
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<JalmeBex_T_Department> CurItems
        {
            get { return _curItems; }
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged(nameof(CurItems));
            }
        }
        #endregion

        /// <summary>
        /// IDataStore Setting
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Department> DataStore => Xamarin.Forms.DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Department>>() ?? new JalmeBex_DepartmentDataStore();


        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel
        {
            get; set;
        }

        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel
        {
            get; set;
        }

        /// <summary>
        /// ChooseDepartmentCommand writes the chosen department's Id and Name into this view
        /// model's Item.
        /// </summary>
        public JalmeBex_StaffViewModel VmJalmeBex_StaffViewModel
        {
            get; set;
        }

        /// <summary>
        /// Every collection and item starts non-null, so LoadDataCommand's Items.Clear and the
        /// bindings have an object to work on before any data arrives.
        /// </summary>
        public JalmeBex_DepartmentViewModel()
        {
            Item = new JalmeBex_T_Department();
            SelectedItem = new JalmeBex_T_Department();
            Items = new System.Collections.ObjectModel.ObservableCollection<JalmeBex_T_Department>();
            CurItems = new System.Collections.ObjectModel.ObservableCollection<JalmeBex_T_Department>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_StaffViewModel = DependencyService.Get<JalmeBex_StaffViewModel>();
        }

        public JalmeBex_DepartmentViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_Department();
            SelectedItem = new JalmeBex_T_Department();
            Items = new System.Collections.ObjectModel.ObservableCollection<JalmeBex_T_Department>();
            CurItems = new System.Collections.ObjectModel.ObservableCollection<JalmeBex_T_Department>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_StaffViewModel = DependencyService.Get<JalmeBex_StaffViewModel>();
        }

        #region ICommand
        /// <summary>
        /// Each read of the property builds a new Command. The IsBusy check stops a second load
        /// from starting while one is still awaiting the store.
        /// </summary>
        public System.Windows.Input.ICommand LoadDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        double percent = 0.75;
                        // The popup size is the screen size divided by density, then scaled by
                        // 0.75. For example, 1080x1920 pixels at density 3 gives 360x640 units, so
                        // the popup is 270 wide and 480 high.
                        this.PopupHeight = (mainDisplayInfo.Height / density) * percent;
                        this.PopupWidth = (mainDisplayInfo.Width / density) * percent;

                        // Clearing before the await empties the list on screen while the fetch is
                        // running.
                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        IsBusy = false;
                        foreach (JalmeBex_T_Department dr in items)
                        {
                            // Only departments whose shop Id equals the current store's Id are
                            // kept. Each one gets its chosen state reset to an empty white
                            // checkbox with the extra panel hidden.
                            if (dr.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                            {
                                dr.ChosenCaption = IconFont.CheckboxBlankOutline;
                                dr.ChosenColor = "White";
                                dr.IsDisplayExtra = false;
                                Items.Add(dr);
                            }
                        }
                        // Sorting by name creates a new Items collection. CurItems then gets its
                        // own collection holding the same department objects, so later searches
                        // that replace Items leave CurItems whole.
                        Items = new System.Collections.ObjectModel.ObservableCollection<JalmeBex_T_Department>(Items.OrderBy(s => s.Name).ToList());
                        CurItems = new System.Collections.ObjectModel.ObservableCollection<JalmeBex_T_Department>(Items);
                    }
                    catch (System.Exception)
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

        [System.Obsolete]
        public System.Windows.Input.ICommand ChooseDepartmentCommand
        {
            // Closing every open popup with animation after the copy returns the user to the page
            // that opened the picker.
            get { return new Command(async (e) =>
            {
                // The command parameter is the tapped department. If it is not an
                // JalmeBex_T_Department, SelectedItem becomes null and the next line throws.
                JalmeBex_T_Department _select = e as JalmeBex_T_Department;
                SelectedItem = _select;
                VmJalmeBex_StaffViewModel.Item.IdDepartment = SelectedItem.Id;
                VmJalmeBex_StaffViewModel.Item.Department = SelectedItem.Name;
                await PopupNavigation.PopAllAsync(true);
            }); }
        }

        /// <summary>
        /// The new, blank Item is what SaveCommand later tests. An empty Id sends it down the add
        /// path.
        /// </summary>
        public System.Windows.Input.ICommand AddCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        PageTitle = "Thêm bộ phận";
                        Item = new JalmeBex_T_Department();
                        
                        // Any failure in pushing the edit page is swallowed with no message.
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_DepartmentEditView());
                    }
                    catch (System.Exception)
                    {
                    }
                });
            }
        }

        public System.Windows.Input.ICommand EditCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        PageTitle = "Chỉnh sửa bộ phận";
                        // Because the department type is a reference type, Item and SelectedItem
                        // now share one object.
                        Item = SelectedItem;
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_DepartmentEditView());
                    }
                    catch (System.Exception)
                    {
                    }
                });
            }
        }

        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        // A new department is stamped with the current store's shop, branch and
                        // organisation Ids before it is sent to the store.
                        if (Item.Id == System.Guid.Empty)
                        {
                            Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                            JalmeBex_T_Department result = await DataStore.AddItemAsync(Item);
                            // The page is closed and the row is added only when the store returns
                            // a real Id. The row goes onto both Items and CurItems, so a later
                            // search still finds it.
                            if (result.Id != System.Guid.Empty)
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                Items.Add(result);
                                CurItems.Add(result);
                            }
                        }
                        else
                        {
                            if (await DataStore.UpdateItemAsync(Item))
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                // After a successful update, the row is looked up again in Items
                                // by Id and becomes both Item and SelectedItem, and its chosen
                                // state is reset. If a search has hidden that row, the lookup
                                // gives null. The next line then throws, which is caught, and the
                                // finally block still clears IsBusy.
                                Item = SelectedItem = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                                SelectedItem.ChosenColor = "White";
                                SelectedItem.IsDisplayExtra = false;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                    finally
                    {
                        // Clearing IsBusy in the finally block lets Save run again after an add or
                        // an update, whether it succeeded or failed.
                        IsBusy = false;
                    }
                    
                });
            }
        }

        public System.Windows.Input.ICommand DeleteCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // The row leaves the screen only when the store delete succeeds.
                        var item = SelectedItem;
                        // The delete targets whatever SelectedItem holds when the command runs.
                        // Removing it from both collections keeps a later search from showing it
                        // again.
                        if (await DataStore.DeleteItemAsync(item.Id))
                        {
                            Items.Remove(item);
                            CurItems.Remove(item);
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                });
            }
        }

        [System.Obsolete]
        public System.Windows.Input.ICommand ClosePopupCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // Pops every popup on the popup stack with animation. Errors are ignored.
                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (System.Exception)
                    {
                    }
                });
            }
        }

        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        // The lambda is synchronous and PopAsync is not awaited, so the catch sees
                        // only exceptions thrown before the returned task starts.
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (System.Exception)
                    {
                    }
                });
            }
        }
        #endregion
    }
}
