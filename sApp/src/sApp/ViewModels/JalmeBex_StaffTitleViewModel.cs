/*
 * Backs the staff title screens by loading the titles that belong to the user's current store and
 * letting the user search, add, edit and delete them, or hand a chosen title to the staff view
 * model. LoadDataCommand fills Items from the data store and copies it into CurItems, and
 * SearchText then rebuilds Items from CurItems, so searching finds nothing until a load has run.
 * AddCommand and EditCommand set Item and PageTitle and push the edit view. SaveCommand then picks
 * add or update from Item.Id and pops that view on success. The IsBusy flag stops LoadDataCommand
 * and SaveCommand from starting while either one is already running.
 */
using sApp.Azures;
using sApp.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_StaffTitleViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Holds the list state (Items, CurItems), the record being edited (Item) and the list
    /// selection (SelectedItem). Both constructors start these as empty objects and collections, so
    /// the first bindings do not see null.
    /// </summary>
    public class JalmeBex_StaffTitleViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolves the return order, tabbed page and staff view models through DependencyService
        /// once, at construction. They are held rather than re-resolved, so ChooseStaffTitleCommand
        /// writes into the staff view model instance obtained here.
        /// </summary>
        public JalmeBex_StaffTitleViewModel()
        {
            Item = new JalmeBex_T_StaffTitle();
            SelectedItem = new JalmeBex_T_StaffTitle();
            Items = new ObservableCollection<JalmeBex_T_StaffTitle>();
            CurItems = new ObservableCollection<JalmeBex_T_StaffTitle>();

            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_StaffViewModel = DependencyService.Get<JalmeBex_StaffViewModel>();
        }

        /// <summary>
        /// Does the same setup as the parameterless constructor, with CallFrom recorded first.
        /// </summary>
        public JalmeBex_StaffTitleViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_StaffTitle();
            SelectedItem = new JalmeBex_T_StaffTitle();
            Items = new ObservableCollection<JalmeBex_T_StaffTitle>();
            CurItems = new ObservableCollection<JalmeBex_T_StaffTitle>();

            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_StaffViewModel = DependencyService.Get<JalmeBex_StaffViewModel>();
        }

        /// <summary>
        /// Resolved again on every access. If no store is registered, a new
        /// JalmeBex_StaffTitleDataStore is created each time.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_StaffTitle> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_StaffTitle>>() ?? new JalmeBex_StaffTitleDataStore();

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        public JalmeBex_StaffViewModel VmJalmeBex_StaffViewModel { get; set; }

        private bool _isFirstLoad;
        public bool IsFirstLoad
        {
            get
            {
                return _isFirstLoad;
            }
            set
            {
                // Each setter in this class raises its notification only when SetProperty reports
                // that the value changed, so assigning the same value again does nothing.
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged(nameof(IsFirstLoad));
                }
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }

            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }

        private string _callFrom = "";
        public string CallFrom
        {
            get
            {
                return _callFrom;
            }

            set
            {
                if (SetProperty(ref _callFrom, value))
                {
                    RaisePropertyChanged(nameof(CallFrom));
                }
            }
        }

        /// <summary>
        /// PopupWidth and PopupHeight stay null until LoadDataCommand sizes them from the screen.
        /// </summary>
        private double? _popupwidth;
        public double? PopupWidth
        {
            get
            {
                return _popupwidth;
            }

            set
            {
                if (SetProperty(ref _popupwidth, value))
                {
                    RaisePropertyChanged(nameof(PopupWidth));
                }
            }
        }

        private double? _popupheight;
        public double? PopupHeight
        {
            get
            {
                return _popupheight;
            }

            set
            {
                if (SetProperty(ref _popupheight, value))
                {
                    RaisePropertyChanged(nameof(PopupHeight));
                }
            }
        }

        private string _searchText;
        public string SearchText
        {
            set
            {
                // A new value rebuilds Items from CurItems by a case-insensitive substring match
                // on Name, with both sides upper-cased. For example, "an" keeps "Manager" because
                // "MANAGER" contains "AN", and an empty string keeps every entry. A null search
                // text or an entry with a null Name throws inside the try, the exception is
                // dropped, and Items is left as it was.
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));
                    try
                    {
                        Items = new ObservableCollection<JalmeBex_T_StaffTitle>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            get
            {
                return _searchText;
            }
        }

        #region Data

        private JalmeBex_T_StaffTitle _item;
        /// <summary>
        /// This is the record the edit view works on: a fresh object after AddCommand, or the same
        /// object as SelectedItem after EditCommand.
        /// </summary>
        public JalmeBex_T_StaffTitle Item
        {
            get
            {
                return _item;
            }

            set
            {
                if (SetProperty(ref _item, value))
                {
                    RaisePropertyChanged(nameof(Item));
                }
            }
        }


        private JalmeBex_T_StaffTitle _selectedItem;
        public JalmeBex_T_StaffTitle SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged(nameof(SelectedItem));
                }
            }
        }

        private ObservableCollection<JalmeBex_T_StaffTitle> _items;
        public ObservableCollection<JalmeBex_T_StaffTitle> Items
        {
            get
            {
                return _items;
            }

            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged(nameof(Items));
                }
            }
        }

        private ObservableCollection<JalmeBex_T_StaffTitle> _curItems;
        public ObservableCollection<JalmeBex_T_StaffTitle> CurItems
        {
            get
            {
                return _curItems;
            }

            set
            {
                if (SetProperty(ref _curItems, value))
                {
                    RaisePropertyChanged(nameof(CurItems));
                }
            }
        }
        #endregion

        #region Command Handle
        /// <summary>
        /// Each access builds a new Command. The IsBusy check drops a call that arrives while a
        /// load or save is running.
        /// </summary>
        public ICommand LoadDataCommand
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
                        // Converts the screen's pixel size to device-independent units by dividing
                        // by density, then takes 75 percent. For a 1080 x 1920 pixel screen at
                        // density 3, that gives a popup 270 wide and 480 high.
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var ratio = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / density) * ratio;
                        PopupWidth = (mainDisplayInfo.Width / density) * ratio;


                        // Items is emptied before the fetch. If the fetch or filtering fails,
                        // Items may stay empty or partly filled while CurItems keeps its previous
                        // contents.
                        Items.Clear();
                        var _items = await DataStore.GetItemsAsync();
                        // IsBusy is cleared as soon as the fetch returns, before the filtering and
                        // sorting below, so another load can start from this point on.
                        IsBusy = false;
                        foreach (var item in _items)
                        {
                            // Only titles whose IdShop equals the current store's Id are kept.
                            // Each kept title is reset to the unchecked caption, white colour and
                            // hidden extra section.
                            if (item.IdShop == Favorite.JalmeBexAppUserInfo.CurStore.Id)
                            {
                                item.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;

                                Items.Add(item);
                            }
                        }

                        // Sorting by Name builds a new collection rather than sorting in place.
                        // CurItems is copied from it, so both lists start in the same order.
                        Items = new ObservableCollection<JalmeBex_T_StaffTitle>(Items.OrderBy(s => s.Name).ToList());
                        // CurItems is the unfiltered copy that SearchText filters from. It is a
                        // separate collection, so adding and deleting update it beside Items.
                        CurItems = new ObservableCollection<JalmeBex_T_StaffTitle>(Items);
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

        [Obsolete]
        public ICommand ChooseStaffTitleCommand =>
                    new Command(async (e) =>
                    {
                        // The command parameter is taken as the tapped title and becomes
                        // SelectedItem. Its Id and Name are copied into the Item of the staff view
                        // model resolved in the constructor, and then every open popup is closed.
                        var _item = e as JalmeBex_T_StaffTitle;
                        SelectedItem = _item;

                        VmJalmeBex_StaffViewModel.Item.IdStaffTitle = SelectedItem.Id;
                        VmJalmeBex_StaffViewModel.Item.StaffTitle = SelectedItem.Name;

                        await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync();
                    });

        public ICommand AddCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // Item becomes a new object. If its Id is left at the empty Guid,
                        // SaveCommand takes the add path.
                        PageTitle = "Thêm vị trí";
                        Item = new JalmeBex_T_StaffTitle();
                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_StaffTitleEditView());
                    }
                    catch (Exception)
                    {
                    }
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
                        PageTitle = "Chỉnh sửa vị trí";
                        // Item is the same object as SelectedItem, not a copy, so edits made
                        // through Item also show in SelectedItem and in Items wherever that object
                        // is listed.
                        Item = SelectedItem;
                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_StaffTitleEditView());
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand SaveCommand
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
                        // An empty Guid marks a record not yet stored. Before adding, the record
                        // is stamped with the shop, branch and organisation of the user's current
                        // store; the shop Id is what LoadDataCommand filters on.
                        if (Item.Id == new Guid())
                        {
                            Item.IdShop = Favorite.JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = Favorite.JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = Favorite.JalmeBexAppUserInfo.CurStore.IdOrg;
                            //AddNew
                            var result = await DataStore.AddItemAsync(Item);
                            // The add counts as done only if the returned record has a non-empty
                            // Id. Otherwise the edit view stays open and both lists are unchanged.
                            if (result.Id != new Guid())
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                // The new title goes to the end of Items and CurItems without
                                // re-sorting.
                                Items.Add(result);
                                CurItems.Add(result);
                            }
                        }
                        else
                        {
                            // If the update succeeds, the edit view is popped and Item and
                            // SelectedItem are set to the entry in Items with the same Id. That
                            // entry is reset to the unchecked, white, collapsed state
                            // LoadDataCommand gives each entry. If the update returns false,
                            // nothing changes and the view stays open.
                            if (await DataStore.UpdateItemAsync(Item))
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                Item = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                SelectedItem = Item;
                                SelectedItem.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                                SelectedItem.ChosenColor = "White";
                                SelectedItem.IsDisplayExtra = false;
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                    finally
                    {
                        // IsBusy is cleared in finally, so a failed or rejected save still lets
                        // the next save run.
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
                        // The entry is taken off the screen only after the store reports the
                        // delete succeeded.
                        if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                        {
                            // SelectedItem is removed from both lists because after a search Items
                            // and CurItems are different collections.
                            Items.Remove(SelectedItem);
                            CurItems.Remove(SelectedItem);
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        [Obsolete]
        public ICommand ClosePopupCommand => new Command(async (e) =>
        {
            try
            {
                // Closes every open popup; any exception it throws is dropped.
                await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync();
            }
            catch (Exception)
            {

            }
        });

        public ICommand CloseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        // The current page is popped without awaiting the task. The try therefore
                        // catches only exceptions thrown before PopAsync returns its task.
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        #endregion     
    }
}
