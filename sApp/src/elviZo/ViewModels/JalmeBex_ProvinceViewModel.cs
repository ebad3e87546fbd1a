/*
 * Backs a province list page, its edit page and a province picker popup. LoadDataCommand reads
 * every province from the data store, keeps the current store's rows sorted by name in Items, and
 * copies them into CurItems. SearchText later filters CurItems back into Items, so CurItems must
 * hold the full list before any search. AddCommand and EditCommand set Item and PageTitle and push
 * the edit view, and SaveCommand then adds or updates through the store and pops back.
 * ChooseProvinceCommand writes the picked row into the customer view model's selected item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using elviZo.Models;
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Services;
using elviZo.Views;
using elviZo.Azures;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_ProvinceViewModel))]

namespace elviZo.ViewModels
{
    /// <summary>
    /// The assembly attribute above registers this type with DependencyService, so other code can
    /// resolve it by type through DependencyService.Get.
    /// </summary>
    public class JalmeBex_ProvinceViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolves the return-order, tabbed-page and customer view models once, at construction.
        /// Later commands use these references, ChooseProvinceCommand among them.
        /// </summary>
        public JalmeBex_ProvinceViewModel()
        {
            Item = new JalmeBex_T_Province();
            SelectedItem = new JalmeBex_T_Province();
            Items = new ObservableCollection<JalmeBex_T_Province>();
            CurItems = new ObservableCollection<JalmeBex_T_Province>();

            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_CustomerViewModel = DependencyService.Get<JalmeBex_CustomerViewModel>();
        }

        /// <summary>
        /// Same setup as the parameterless constructor, but it first stores the caller tag. Nothing
        /// in this class reads CallFrom after that.
        /// </summary>
        public JalmeBex_ProvinceViewModel(string _callFrom)
        {
            CallFrom = _callFrom;

            Item = new JalmeBex_T_Province();
            SelectedItem = new JalmeBex_T_Province();
            Items = new ObservableCollection<JalmeBex_T_Province>();
            CurItems = new ObservableCollection<JalmeBex_T_Province>();

            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_CustomerViewModel = DependencyService.Get<JalmeBex_CustomerViewModel>();
        }

        /// <summary>
        /// Resolved on each access. It falls back to a new JalmeBex_ProvinceDataStore when no store is
        /// registered.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Province> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Province>>() ?? new
            JalmeBex_ProvinceDataStore();

        #region Properties
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }

        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }

        public JalmeBex_CustomerViewModel VmJalmeBex_CustomerViewModel { get; set; }

        private bool _isFirstLoad = false;
        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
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
            get { return _pageTitle; }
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
            get { return _callFrom; }
            set
            {
                if (SetProperty(ref _callFrom, value))
                {
                    RaisePropertyChanged(nameof(CallFrom));
                }
            }
        }

        /// <summary>
        /// Set by LoadDataCommand to three quarters of the screen size in device-independent units.
        /// A popup view can bind to it.
        /// </summary>
        private double? _popupwidth;
        public double? PopupWidth
        {
            get { return _popupwidth; }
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
            get { return _popupheight; }
            set
            {
                if (SetProperty(ref _popupheight, value))
                {
                    RaisePropertyChanged(nameof(PopupHeight));
                }
            }

        }
        /// <summary>
        /// Each change rebuilds Items from CurItems, so filtering never loses rows that an earlier
        /// search hid.
        /// </summary>
        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));
                    try
                    {
                        // Matching ignores case because both sides are upper-cased. For example,
                        // "ng" matches "Long An", and an empty string matches every row. If a name
                        // or the search text is null, the query throws, the catch swallows it and
                        // Items keeps its previous contents.
                        this.Items = new ObservableCollection<JalmeBex_T_Province>
        ((from x in this.CurItems where x.Name.ToUpper().Contains(_searchText.ToUpper()) select x).ToList());

                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        private JalmeBex_T_Province _item;
        public JalmeBex_T_Province Item
        {
            get { return _item; }
            set
            {
                if (SetProperty(ref _item, value))
                {
                    RaisePropertyChanged(nameof(Item));
                }
            }
        }

        private JalmeBex_T_Province _selectedItem;
        public JalmeBex_T_Province SelectedItem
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

        private ObservableCollection<JalmeBex_T_Province> _items;
        public ObservableCollection<JalmeBex_T_Province> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged(nameof(Items));
                }
            }
        }

        /// <summary>
        /// The unfiltered source for SearchText. It holds the same row objects as Items, not copies
        /// of them.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Province> _curItems;
        public ObservableCollection<JalmeBex_T_Province> CurItems
        {
            get { return _curItems; }
            set
            {
                if (SetProperty(ref _curItems, value))
                {
                    RaisePropertyChanged(nameof(CurItems));
                }
            }
        }

        #endregion

        #region Command 
        /// <summary>
        /// The property is expression-bodied, so each read creates a new Command. The IsBusy check
        /// drops a second run while one is still in progress.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                // Worked example: a 1080-pixel-wide screen at density 2.75 is about 392.7 units
                // wide, so PopupWidth is about 294.5.
                var popupArea = 0.75;
                PopupHeight = mainDisplayInfo.Height / density * popupArea;
                PopupWidth = mainDisplayInfo.Width / density * popupArea;
                // Cleared before the await so that stale rows do not stay visible while the store
                // loads.
                Items.Clear();
                var dbList = await DataStore.GetItemsAsync();
                // Busy is cleared as soon as the fetch returns, before the filtering loop runs.
                IsBusy = false;

                foreach (var item in dbList)
                {
                    // Rows from other shops are skipped by comparing IdShop with the current
                    // store's Id.
                    if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                    // Resets each row's selection look to an empty checkbox on white.
                    item.ChosenCaption = IconFont.CheckboxBlankOutline;
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;
                    Items.Add(item);
                }

                // Assigning a new sorted collection goes through the Items setter, which raises
                // the change notice for bindings.
                Items = new ObservableCollection<JalmeBex_T_Province>(Items.OrderBy(s => s.Name).ToList());
                // A separate collection is taken as the snapshot, so later changes to Items
                // through SearchText or Clear leave it intact.
                CurItems = new ObservableCollection<JalmeBex_T_Province>(Items);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                // Shows the exception message in an alert. The finally block clears IsBusy again
                // in either case.
                await App.Current.MainPage.DisplayAlert("Lỗi", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }
        );

        /// <summary>
        /// Casts the tapped parameter to a province and copies its Id and Name into the customer
        /// view model's SelectedItem. It then closes every popup on the popup stack.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProvinceCommand => new Command(async (e) =>
        {

            SelectedItem = e as JalmeBex_T_Province;
            VmJalmeBex_CustomerViewModel.SelectedItem.IdProvince = SelectedItem.Id;
            VmJalmeBex_CustomerViewModel.SelectedItem.ProvinceName = SelectedItem.Name;
            await PopupNavigation.Instance.PopAllAsync();
        }
        );

        /// <summary>
        /// A fresh Item has an empty Guid Id, which makes SaveCommand take its add branch.
        /// </summary>
        public ICommand AddCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Thêm đơn vị";
                Item = new JalmeBex_T_Province();
                await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProvinceEditView());
            }
            catch (Exception)
            {

            }
        }
        );

        /// <summary>
        /// Item becomes the very object in SelectedItem, so changes made on the edit page alter the
        /// list row in place.
        /// </summary>
        public ICommand EditCommand => new Command(async e =>
        {
            try
            {
                PageTitle = "Chỉnh sửa đơn vị";
                Item = SelectedItem;
                await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProvinceEditView());
            }
            catch (Exception)
            {

            }
        }
        );

        public ICommand SaveCommand => new Command(async e =>
        {
            if (IsBusy) return;
            IsBusy = true;

            try
            {

                // An empty Guid marks an item that has never been saved.
                if (Item.Id == new Guid())
                {
                    // Stamps the current store's shop, branch and organisation IDs. The shop ID is
                    // what lets the new row pass LoadDataCommand's filter on later loads.
                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    var result = await DataStore.AddItemAsync(Item);
                    // A returned item with a non-empty Id counts as a successful add. It is
                    // appended to the end of Items and CurItems without re-sorting.
                    if (result.Id != new Guid())
                    {
                        // The edit page is popped before the row is added to the lists.
                        await App.Current.MainPage.Navigation.PopAsync();
                        Items.Add(result);
                        CurItems.Add(result);
                    }
                }
                else if (await DataStore.UpdateItemAsync(Item))
                {
                    await App.Current.MainPage.Navigation.PopAsync();
                    // Looks up the updated row in Items by Id. After an edit it is normally the
                    // same object as Item.
                    var item = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                    // SelectedItem and Item are both pointed at the row found in Items.
                    SelectedItem = Item = item;
                    // Resets the row's selection look, as LoadDataCommand does for every row.
                    SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                    SelectedItem.ChosenColor = "White";
                    SelectedItem.IsDisplayExtra = false;
                }
            }
            catch (Exception)
            {
                // Any exception during the save, including one from the store call, ends here with
                // a generic alert.
                await App.Current.MainPage.DisplayAlert("Lỗi", "Không lưu được dữ liệu.", "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }
        );

        public ICommand DeleteCommand => new Command(async e =>
        {
            try
            {
                // The row leaves Items and CurItems only when the store delete succeeds.
                if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                {
                    // The row is removed from both collections, since Items may be a filtered
                    // subset of CurItems.
                    CurItems.Remove(SelectedItem);
                    Items.Remove(SelectedItem);
                }
            }
            catch (Exception)
            {
            }
        }
        );

        /// <summary>
        /// Pops every page on the popup stack, not just the topmost one, and swallows any failure.
        /// </summary>
        [Obsolete]
        public ICommand ClosePopupCommand => new Command(async e =>
        {
            try
            {
                await PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception)
            {

            }
        }
        );

        public ICommand CloseCommand => new Command(e =>
        {
            try
            {
                // The returned task is not awaited, so the surrounding try only catches exceptions
                // thrown synchronously by the call.
                App.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {

            }
        }
        );
        #endregion 
    }
}
