/*
 * Shows the customer kinds that belong to the current store and lets the user search, pick, add,
 * edit and delete them. LoadDataCommand fetches every kind from the data store, keeps those of the
 * current shop, and sorts them by name into Items. It then copies them into CurItems, the
 * unfiltered list that SearchText filters back into Items. AddCommand and EditCommand set
 * PageTitle and Item before pushing the edit page. SaveCommand adds or updates Item, then pops
 * that page and patches both lists. ChooseCustomerKindCommand copies the picked kind into the
 * customer view model's SelectedItem and closes every popup.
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
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_CustomerKindViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_CustomerKindViewModel : ViewModelBase
    {


        #region Khởi tạo

        /// <summary>
        /// Starts Item, SelectedItem and both lists as empty objects so that bindings and the
        /// Items.Clear in LoadDataCommand never meet null. The related view models are taken from
        /// DependencyService, which gives null for a type that has no registration.
        /// </summary>
        public JalmeBex_CustomerKindViewModel()
        {
            Item = new JalmeBex_T_CustomerKind();
            SelectedItem = new JalmeBex_T_CustomerKind();
            Items = new ObservableCollection<JalmeBex_T_CustomerKind>();
            CurItems = new ObservableCollection<JalmeBex_T_CustomerKind>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_CustomerViewModel = DependencyService.Get<JalmeBex_CustomerViewModel>();
        }

        /// <summary>
        /// Same setup as the parameterless constructor, but also records the caller tag passed in
        /// as CallFrom.
        /// </summary>
        public JalmeBex_CustomerKindViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_CustomerKind();
            SelectedItem = new JalmeBex_T_CustomerKind();
            Items = new ObservableCollection<JalmeBex_T_CustomerKind>();
            CurItems = new ObservableCollection<JalmeBex_T_CustomerKind>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_CustomerViewModel = DependencyService.Get<JalmeBex_CustomerViewModel>();
        }

        #endregion

        #region Khai báo

        /// <summary>
        /// Resolved on every access. If no store is registered, a new JalmeBex_CustomerKindDataStore
        /// is built each time.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_CustomerKind> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_CustomerKind>>() ?? new JalmeBex_CustomerKindDataStore();
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        /// <summary>
        /// ChooseCustomerKindCommand writes the chosen kind's Id and Name into this view model's
        /// SelectedItem.
        /// </summary>
        public JalmeBex_CustomerViewModel VmJalmeBex_CustomerViewModel { get; set; }
        #endregion
        #region Property

        private bool _isFirstLoad;
        /// <summary>
        /// Each property below raises change notification for its own name only when SetProperty
        /// returns true for the new value.
        /// </summary>
        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged(nameof(IsFirstLoad));
                }
            }
        }
        private string _pageTitle;
        public string PageTitle
        {
            get => _pageTitle;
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
            get => _callFrom;
            set
            {
                if (SetProperty(ref _callFrom, value))
                {
                    RaisePropertyChanged(nameof(CallFrom));
                }
            }
        }

        private double? _popupwidth;
        /// <summary>
        /// PopupWidth and PopupHeight are set by LoadDataCommand to three quarters of the screen
        /// size in device-independent units.
        /// </summary>
        public double? PopupWidth
        {
            get => _popupwidth;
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
            get => _popupheight;
            set
            {
                if (SetProperty(ref _popupheight, value))
                {
                    RaisePropertyChanged(nameof(PopupHeight));
                }
            }
        }

        private string _searchText;
        /// <summary>
        /// Rebuilds Items from CurItems, keeping kinds whose upper-cased Name contains the
        /// upper-cased text. For example, "ab" keeps "Cabin" because "CABIN" contains "AB". An
        /// empty string is contained in every name, so clearing the text restores the full list. A
        /// null text or null Name throws; the exception is swallowed and Items is left as it was.
        /// </summary>
        public string SearchText { get => _searchText; set { if (SetProperty(ref _searchText, value)) { RaisePropertyChanged(nameof(SearchText)); try { Items = new ObservableCollection<JalmeBex_T_CustomerKind>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList()); } catch (Exception) { } } } }

        private JalmeBex_T_CustomerKind _item;
        /// <summary>
        /// Item is the record that SaveCommand writes. AddCommand gives it a fresh object, while
        /// EditCommand points it at the same object as SelectedItem, so edits reach the listed item
        /// directly.
        /// </summary>
        public JalmeBex_T_CustomerKind Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                {
                    RaisePropertyChanged(nameof(Item));
                }
            }
        }

        private JalmeBex_T_CustomerKind _selectedItem;
        public JalmeBex_T_CustomerKind SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged(nameof(SelectedItem));
                }
            }
        }

        private ObservableCollection<JalmeBex_T_CustomerKind> _items;
        /// <summary>
        /// Items is the list on screen and may be a filtered subset.
        /// </summary>
        public ObservableCollection<JalmeBex_T_CustomerKind> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged(nameof(Items));
                }
            }
        }
        private ObservableCollection<JalmeBex_T_CustomerKind> _curItems;
        /// <summary>
        /// CurItems holds every loaded kind of the current shop and is the source for SearchText
        /// filtering; it shares its item objects with Items.
        /// </summary>
        public ObservableCollection<JalmeBex_T_CustomerKind> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value))
                {
                    RaisePropertyChanged(nameof(CurItems));
                }
            }
        }

        #region Load dữ liệu
        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // The IsBusy guard drops a second load started while one is still running.
                    if (IsBusy)
                        return;

                    IsBusy = true;
                    try
                    {
                        // The raw pixel size is divided by density to get device-independent
                        // units, then scaled by 0.75. For example, 1080 pixels at density 3 gives
                        // 360 units, and 360 × 0.75 = 270 for PopupWidth.
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var pwidth = 3.0 / 4.0;
                        PopupHeight = (mainDisplayInfo.Height / density) * pwidth;
                        PopupWidth = (mainDisplayInfo.Width / density) * pwidth;

                        // Items is cleared before the fetch, so if the fetch throws, Items stays
                        // empty while CurItems keeps the previous list.
                        Items.Clear();
                        IEnumerable<JalmeBex_T_CustomerKind> products = await DataStore.GetItemsAsync();
                        IsBusy = false;
                        foreach (var s in products)
                        {
                            // Only kinds of the current shop are kept. Each kept kind has its
                            // chosen state reset to an unchecked box on white with the extra
                            // section hidden.
                            if (s.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                            {
                                s.ChosenCaption = IconFont.CheckboxBlankOutline;
                                s.ChosenColor = "White";
                                s.IsDisplayExtra = false;
                                Items.Add(s);
                            }
                        }
                        // Sorting builds a new collection that replaces Items. CurItems is then
                        // built from the same objects, so a change to one kind shows in both
                        // lists.
                        Items = new ObservableCollection<JalmeBex_T_CustomerKind>(Items.OrderBy(s => s.Name).ToList());
                        CurItems = new ObservableCollection<JalmeBex_T_CustomerKind>(Items);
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
        #endregion

        #region Chọn đơn vị
        [Obsolete]
        public ICommand ChooseCustomerKindCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // The command parameter is expected to be a JalmeBex_T_CustomerKind. The as
                    // cast yields null for anything else, and this command has no try block.
                    var p = e as JalmeBex_T_CustomerKind;
                    SelectedItem = p;
                    VmJalmeBex_CustomerViewModel.SelectedItem.IdCustomerKind = SelectedItem.Id;
                    VmJalmeBex_CustomerViewModel.SelectedItem.CustomerKindName = SelectedItem.Name;
                    // PopAllAsync closes every popup on the stack, not only the topmost one.
                    await PopupNavigation.PopAllAsync();
                });

            }
        }
        #endregion
        #region Thêm mới
        public ICommand AddCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // A new kind has a default Id, and that is what sends SaveCommand down its
                        // add path.
                        PageTitle = "Thêm đơn vị";
                        Item = new JalmeBex_T_CustomerKind();
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerKindEditView());
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
        #endregion
        #region Chỉnh sửa
        public ICommand EditCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        PageTitle = "Chỉnh sửa đơn vị";
                        // Item keeps SelectedItem's non-default Id, so SaveCommand takes its
                        // update path.
                        Item = SelectedItem;
                        await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerKindEditView());
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
        #endregion
        #region Lưu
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
                        // A default Id means the kind is not stored yet. The shop, branch and
                        // organization are stamped from the current store, so the IdShop filter in
                        // LoadDataCommand will include the kind on later loads.
                        if (Item.Id == default)
                        {
                            Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                            JalmeBex_T_CustomerKind result = await DataStore.AddItemAsync(Item);
                            // The edit page is closed only when the store hands back an assigned
                            // Id. The new kind goes to both Items and CurItems, and is not
                            // re-sorted.
                            if (result.Id != default)
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                Items.Add(result);
                                CurItems.Add(result);
                            }
                        }
                        else
                        {
                            // After a successful update and pop, the kind with the same Id is
                            // looked up in Items, the visible list, not CurItems. That entry
                            // becomes both Item and SelectedItem with its chosen state reset.
                            if (await DataStore.UpdateItemAsync(Item))
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                var item = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                Item = item;
                                SelectedItem = item;
                                SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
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
                        // IsBusy is cleared whether the save succeeded, reported failure or threw.
                        IsBusy = false;
                    }
                });
            }
        }
        #endregion
        #region Xóa
        public ICommand DeleteCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // The record leaves Items and CurItems only when the store delete
                        // succeeds, so a failed delete leaves the kind on screen.
                        var item = SelectedItem;
                        // Unlike LoadDataCommand and SaveCommand, this command has no IsBusy
                        // guard.
                        if (await DataStore.DeleteItemAsync(item.Id))
                        {
                            Items.Remove(item);
                            CurItems.Remove(item);
                        }
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
        #endregion
        #region Đóng Popup
        [Obsolete]
        public ICommand ClosePopupCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // Any error while closing the popups is ignored.
                        await PopupNavigation.PopAllAsync();
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
        #endregion
        #region Close
        public ICommand CloseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        // PopAsync is not awaited, so the try block only catches exceptions thrown
                        // before the returned task starts running asynchronously.
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }
        #endregion
        #endregion
    }
}
