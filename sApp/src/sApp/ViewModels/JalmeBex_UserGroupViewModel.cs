/*
 * Lists the current store's user groups, filters them by name, and drives adding, editing, saving
 * and deleting them through an edit page. LoadDataCommand fetches every group from DataStore,
 * keeps the ones whose shop matches the current store, and resets their display fields. It sorts
 * them by name into Items and copies them into CurItems. SearchText rebuilds Items from CurItems,
 * so CurItems stays the full list for the store. AddCommand or EditCommand sets Item and opens the
 * edit view, and SaveCommand then adds or updates Item depending on whether its Id is Guid.Empty.
 */
using Rg.Plugins.Popup.Services;
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_UserGroupViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_UserGroupViewModel : ViewModelBase
    {
        bool _isFirstLoad;
        string _pageTitle;
        public string CallFrom { get { return _callFrom; } set { if (SetProperty(ref _callFrom, value)) RaisePropertyChanged("CallFrom"); } }
        public double? PopupWidth { get { return _popupwidth; } set { if (SetProperty(ref _popupwidth, value)) RaisePropertyChanged("PopupWidth"); } }
        public double? PopupHeight { get { return _popupheight; } set { if (SetProperty(ref _popupheight, value)) RaisePropertyChanged("PopupHeight"); } }
        /// <summary>
        /// Item is the group open in the edit view, and SelectedItem is the group picked in the
        /// list; EditCommand makes them the same object.
        /// </summary>
        JalmeBex_T_UserGroup _item, _selectedItem;
        string _searchText, _callFrom = "";
        /// <summary>
        /// _items is the list the view shows and may be filtered; _curItems is the unfiltered list
        /// for the current store and is the source every search reads from.
        /// </summary>
        ObservableCollection<JalmeBex_T_UserGroup> _items, _curItems;
        double? _popupwidth, _popupheight;
        /// <summary>
        /// Every collection and item starts non-null so bindings and the later Clear and Add calls
        /// have an object to work on. Sibling view models are resolved once here and kept for the
        /// life of this instance.
        /// </summary>
        public JalmeBex_UserGroupViewModel()
        {
            Item = new JalmeBex_T_UserGroup();
            SelectedItem = new JalmeBex_T_UserGroup();
            Items = new ObservableCollection<JalmeBex_T_UserGroup>();
            CurItems = new ObservableCollection<JalmeBex_T_UserGroup>();

            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_UserViewModel = DependencyService.Get<JalmeBex_UserViewModel>();
        }
        /// <summary>
        /// Same setup as the parameterless constructor, except that it first records the caller
        /// string, which otherwise stays an empty string.
        /// </summary>
        public JalmeBex_UserGroupViewModel(string _callFrom)
        {
            CallFrom = _callFrom;

            Item = new JalmeBex_T_UserGroup();
            SelectedItem = new JalmeBex_T_UserGroup();
            Items = new ObservableCollection<JalmeBex_T_UserGroup>();
            CurItems = new ObservableCollection<JalmeBex_T_UserGroup>();

            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_UserViewModel = DependencyService.Get<JalmeBex_UserViewModel>();
        }
        /// <summary>
        /// Falls back to a new JalmeBex_UserGroupDataStore when no store is registered; the property
        /// is resolved on every access.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_UserGroup> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_UserGroup>>() ?? new JalmeBex_UserGroupDataStore();

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }
        public JalmeBex_UserViewModel VmJalmeBex_UserViewModel { get; set; }

        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set { if (SetProperty(ref _isFirstLoad, value)) RaisePropertyChanged("IsFirstLoad"); }
        }
        public string PageTitle
        {
            get { return _pageTitle; }
            set { if (SetProperty(ref _pageTitle, value)) RaisePropertyChanged("PageTitle"); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged("SearchText");
                    try
                    {
                        // Matching is a case-insensitive substring test on Name. For example,
                        // names Admin, Sales and Cashier with search "sa" become ADMIN, SALES and
                        // CASHIER against "SA", so only Sales remains. An empty search matches
                        // every group and restores the full list in CurItems order. Items is
                        // replaced rather than edited, so the binding gets a change notification.
                        Items = new ObservableCollection<JalmeBex_T_UserGroup>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception ex) { }
                }
            }
        }

        public JalmeBex_T_UserGroup Item
        {
            get { return _item; }
            set { if (SetProperty(ref _item, value)) RaisePropertyChanged("Item"); }
        }
        public JalmeBex_T_UserGroup SelectedItem
        {
            get { return _selectedItem; }
            set { if (SetProperty(ref _selectedItem, value)) RaisePropertyChanged("SelectedItem"); }
        }
        public ObservableCollection<JalmeBex_T_UserGroup> Items
        {
            get { return _items; }
            set { if (SetProperty(ref _items, value)) RaisePropertyChanged("Items"); }
        }
        public ObservableCollection<JalmeBex_T_UserGroup> CurItems
        {
            get { return _curItems; }
            set { if (SetProperty(ref _curItems, value)) RaisePropertyChanged("CurItems"); }
        }

        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // The busy flag keeps a second tap from starting a parallel load.
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var ratio = 0.75;
                        // Popup size is 75% of the screen in device-independent units. For
                        // example, a 2340-pixel-high screen at density 3 is 780 units tall, giving
                        // a PopupHeight of 585.
                        PopupHeight = (mainDisplayInfo.Height / density) * ratio;
                        PopupWidth = (mainDisplayInfo.Width / density) * ratio;
                        Items.Clear();

                        var items = await DataStore.GetItemsAsync();
                        // The busy flag drops as soon as the fetch returns, before filtering and
                        // sorting run.
                        IsBusy = false;

                        foreach (var items2 in items)
                        {
                            // Groups that belong to other shops are dropped here, so the lists
                            // only ever hold the current store's groups.
                            if (items2.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                            {
                                // Every loaded group starts in the unchosen state: a blank
                                // checkbox icon, a white colour and the extra section hidden.
                                items2.ChosenCaption = IconFont.CheckboxBlankOutline;
                                items2.ChosenColor = "White";
                                items2.IsDisplayExtra = false;
                                Items.Add(items2);
                            }
                        }
                        Items = new ObservableCollection<JalmeBex_T_UserGroup>(Items.OrderBy(s => s.Name).ToList());
                        // CurItems is a separate collection holding the same group objects, so a
                        // later filter on Items never loses entries from CurItems.
                        CurItems = new ObservableCollection<JalmeBex_T_UserGroup>(Items);
                    }
                    catch (Exception ex)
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
        [Obsolete]
        public ICommand ChooseUserGroupCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // The tapped group arrives as the command parameter. Its Id and Name are
                    // copied into the user view model's selected user before all popups close.
                    var result = e as JalmeBex_T_UserGroup;
                    SelectedItem = result;
                    VmJalmeBex_UserViewModel.SelectedItem.IdUserGroup = SelectedItem.Id;
                    VmJalmeBex_UserViewModel.SelectedItem.UserGroup = SelectedItem.Name;
                    await PopupNavigation.PopAllAsync(true);
                });
            }
        }
        public ICommand AddCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        PageTitle = "Thêm nhóm người dùng";
                        // A new group is expected to carry an empty Id, which is what sends
                        // SaveCommand down the add path.
                        Item = new JalmeBex_T_UserGroup();
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_UserGroupEditView());
                    }
                    catch (Exception ex) { }
                });
            }
        }
        public ICommand EditCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        PageTitle = "Chỉnh sửa nhóm người dùng";
                        // Item and SelectedItem now refer to the same object, so changes made in
                        // the edit view show on the listed group as they are typed.
                        Item = SelectedItem;
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_UserGroupEditView());
                    }
                    catch (Exception ex) { }
                });
            }
        }
        public ICommand SaveCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // The same busy guard as loading, so a double tap cannot save twice.
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        if (Item.Id == Guid.Empty)
                        {
                            // A new group is stamped with the current store's shop, branch and
                            // organisation ids. The shop id is what lets LoadDataCommand keep it
                            // on the next load.
                            Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                            var result = await DataStore.AddItemAsync(Item);
                            // A non-empty Id on the returned group counts as success; the edit
                            // page closes before the lists are updated.
                            if (result.Id != Guid.Empty)
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                // The new group goes to the end of Items and CurItems unsorted,
                                // so it stays when the search text changes.
                                Items.Add(result);
                                CurItems.Add(result);
                            }
                        }
                        else
                        {
                            // The update path leaves the page only when the store reports true,
                            // and otherwise stays on the edit view.
                            if (await DataStore.UpdateItemAsync(Item) == true)
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                // The group is looked up in Items by Id, so the displayed object
                                // becomes both Item and SelectedItem and is reset to the unchosen
                                // look.
                                var result = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                Item = SelectedItem = result;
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
            }
        }
        public ICommand DeleteCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // The group leaves the list only when the store delete succeeds.
                        var item = SelectedItem;
                        // The group is deleted by Id in the store, but removed from both lists by
                        // object.
                        if (await DataStore.DeleteItemAsync(item.Id))
                        {
                            Items.Remove(item);
                            CurItems.Remove(item);
                        }
                    }
                    catch (Exception ex) { }
                });
            }
        }
        [Obsolete]
        public ICommand ClosePopupCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // Closes every open popup with animation, not only the top one.
                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception ex) { }
                });
            }
        }
        public ICommand CloseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        // The pop is started and not awaited, so the command returns at once and
                        // leaves the current page whenever the navigation finishes.
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex) { }
                });
            }
        }
    }
}
