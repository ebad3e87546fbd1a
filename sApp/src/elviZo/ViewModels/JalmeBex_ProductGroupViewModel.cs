/*
 * Keeps the product groups of the current store for a list page, a search box and an add/edit
 * page. LoadDataCommand fetches all groups from DataStore, keeps the current store's groups,
 * resets their selection display fields and sorts them by name into Items. It then copies them
 * into CurItems, which serves as the full list that SearchText filters back into Items. AddCommand
 * and EditCommand prepare Item, and SaveCommand adds or updates it depending on whether it already
 * has an Id. DeleteCommand removes SelectedItem, and ChooseProductGroupCommand writes the chosen
 * group into the product view model's Item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using elviZo.Azures;
using elviZo.Models;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_ProductGroupViewModel))]

namespace elviZo.ViewModels
{
    public class JalmeBex_ProductGroupViewModel : ViewModelBase
    {
        /// <summary>
        /// These three view models are resolved from DependencyService in both constructors rather
        /// than passed in.
        /// </summary>
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }
        private bool _isFirstLoad;
        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged(() => IsFirstLoad);
                }

            }
        }
        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged(() => PageTitle);
                }

            }
        }
        /// <summary>
        /// Starts as an empty string and is set only by the string constructor.
        /// </summary>
        private string _callFrom = string.Empty;
        public string CallFrom
        {
            get { return _callFrom; }
            set
            {
                if (SetProperty(ref _callFrom, value))
                {
                    RaisePropertyChanged(() => CallFrom);
                }

            }
        }

        /// <summary>
        /// Width and height of the popup in device-independent units, computed in LoadDataCommand
        /// from the main display.
        /// </summary>
        private double? _popupwidth;
        public double? PopupWidth { get { return _popupwidth; } set { if (SetProperty(ref _popupwidth, value)) { RaisePropertyChanged(() => PopupWidth); } } }

        private double? _popupheight;
        public double? PopupHeight { get { return _popupheight; } set { if (SetProperty(ref _popupheight, value)) { RaisePropertyChanged(() => PopupHeight); } } }



        string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(() => SearchText);
                    try
                    {
                        // Filters the full CurItems list, not the current Items, by a
                        // case-insensitive substring match on Name. For example, "ba" matches
                        // "BANH". An empty text matches every group. If Name or the text is null,
                        // the exception is swallowed and Items stays as it was.
                        Items = new ObservableCollection<JalmeBex_T_ProductGroup>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception ex)
                    {
                    }
                }

            }
        }



        private JalmeBex_T_ProductGroup _item;
        public JalmeBex_T_ProductGroup Item
        {
            get { return _item; }
            set
            {
                if (SetProperty(ref _item, value))
                {
                    RaisePropertyChanged(() => Item);
                }

            }
        }

        private JalmeBex_T_ProductGroup _selectedItem;
        public JalmeBex_T_ProductGroup SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged(() => SelectedItem);
                }

            }
        }
        /// <summary>
        /// The list shown to the user: the sorted groups after a load, or the subset that matches
        /// SearchText.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ProductGroup> _items;
        public ObservableCollection<JalmeBex_T_ProductGroup> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                {

                    RaisePropertyChanged(() => Items);
                }

            }
        }

        /// <summary>
        /// The full sorted list from the last load plus groups added since; the search filter
        /// always starts from it.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ProductGroup> _curItems;
        public ObservableCollection<JalmeBex_T_ProductGroup> CurItems
        {
            get { return _curItems; }
            set
            {
                if (SetProperty(ref _curItems, value))
                {

                    RaisePropertyChanged(() => CurItems);
                }

            }
        }
        public JalmeBex_ProductGroupViewModel()
        {
            Item = new JalmeBex_T_ProductGroup();
            SelectedItem = new JalmeBex_T_ProductGroup();
            Items = new ObservableCollection<JalmeBex_T_ProductGroup>();
            CurItems = new ObservableCollection<JalmeBex_T_ProductGroup>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();

        }
        /// <summary>
        /// Same setup as the parameterless constructor, with CallFrom set first.
        /// </summary>
        public JalmeBex_ProductGroupViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_ProductGroup();
            SelectedItem = new JalmeBex_T_ProductGroup();
            Items = new ObservableCollection<JalmeBex_T_ProductGroup>();
            CurItems = new ObservableCollection<JalmeBex_T_ProductGroup>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();

        }
        /// <summary>
        /// Resolved again on every access; when no store is registered, each access creates a new
        /// JalmeBex_ProductGroupDataStore.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ProductGroup> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductGroup>>() ?? new JalmeBex_ProductGroupDataStore();
        /// <summary>
        /// A new Command is built on each property read; the IsBusy check makes a second run return
        /// while one is in progress.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var heightPercent = 0.5;//50%
                var widthPercent = 0.75;//75%
                // Pixels are divided by density to get device-independent units; e.g. 1080x2160
                // pixels at density 3 gives 360x720, so the popup is 270 wide and 360 high.
                PopupHeight = (mainDisplayInfo.Height / density) * heightPercent;
                PopupWidth = (mainDisplayInfo.Width / density) * widthPercent;
                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                // IsBusy is cleared as soon as the fetch returns, before the list is filtered and
                // sorted.
                IsBusy = false;
                foreach (var _item in items)
                {
                    // Groups of other shops are skipped, so JalmeBexAppUserInfo.CurStore must be
                    // set before loading.
                    if (_item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                        continue;

                    // Every loaded group starts unchecked, with a white mark and its extra section
                    // hidden.
                    _item.ChosenCaption = IconFont.CheckboxBlankOutline;
                    _item.ChosenColor = "White";
                    _item.IsDisplayExtra = false;

                    Items.Add(_item);
                }
                // Items is replaced by a new name-sorted collection, and CurItems gets its own
                // collection holding the same group objects. A later search then replaces Items
                // without changing CurItems.
                Items = new ObservableCollection<JalmeBex_T_ProductGroup>(Items.OrderBy(s => s.Name).ToList());
                CurItems = new ObservableCollection<JalmeBex_T_ProductGroup>(Items);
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
        [Obsolete]
        public ICommand ChooseProductGroupCommand => new Command(async (e) =>
        {
            SelectedItem = e as JalmeBex_T_ProductGroup;
            // Copies the chosen group's Id and Name into the product being edited, then closes
            // every open popup with animation.
            VmJalmeBex_ProductViewModel.Item.IdProductGroup = SelectedItem.Id;
            VmJalmeBex_ProductViewModel.Item.ProductGroupName = SelectedItem.Name;
            await PopupNavigation.PopAllAsync(true);
        });

        public ICommand AddCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Thêm nhóm hàng";
                // A fresh group has the default Guid as its Id, which sends SaveCommand down the
                // add path.
                Item = new JalmeBex_T_ProductGroup();
            }
            catch (Exception ex)
            {
            }
        });
        public ICommand EditCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Chỉnh sửa nhóm hàng";
                // Item and SelectedItem become the same object, so form edits change the list
                // entry directly, even before saving.
                Item = SelectedItem;
            }
            catch (Exception ex)
            {
            }
        });

        public ICommand SaveCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                // The default Guid marks a group that the store has not saved yet.
                if (Item.Id == default(Guid))
                {
                    // A new group is stamped with the current store's shop, branch and
                    // organisation ids before it is sent.
                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    JalmeBex_T_ProductGroup result = await DataStore.AddItemAsync(Item);
                    // The page is closed only when the store returns a group with an assigned Id.
                    // The new group is added to Items and CurItems, so it stays when the search
                    // text changes.
                    if (result.Id != default(Guid))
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
                        // The lookup runs on Items, which may be filtered by SearchText. If no
                        // entry has this Id, SelectedItem becomes null, and the next line throws
                        // into the empty catch block after the page has already been popped.
                        var s_select = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                        Item = SelectedItem = s_select;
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
                // Runs on every path, including early exits and caught exceptions, so the next
                // Save or Load is not blocked.
                IsBusy = false;
            }
        });
        /// <summary>
        /// Acts on SelectedItem rather than on the command parameter, so the row must be selected
        /// first.
        /// </summary>
        public ICommand DeleteCommand => new Command(async (e) =>
        {
            try
            {
                // The group leaves Items and CurItems only after the store delete succeeds.
                if (!await DataStore.DeleteItemAsync(SelectedItem.Id)) return;
                // Removal is by reference, and it works on both lists because CurItems was built
                // from the same objects as Items.
                Items.Remove(SelectedItem);
                CurItems.Remove(SelectedItem);
            }
            catch (Exception ex)
            {

            }
        });
        [Obsolete]
        public ICommand ClosePopupCommand => new Command(async (e) =>
        {
            try
            {
                await PopupNavigation.PopAllAsync(true);
            }
            catch (Exception ex)
            {
            }
        });
        public ICommand CloseCommand => new Command((e) =>
        {
            try
            {
                // PopAsync is started without being awaited, so the command returns before the
                // page has closed.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
        });
    }
}
