/*
 * Keeps the manufacturer records of the current store and backs a list page, a search box, an
 * add/edit page and a picker popup. LoadDataCommand fetches the records from DataStore, keeps
 * those whose IdShop equals JalmeBexAppUserInfo.CurStore.Id, sorts them by Name and copies them
 * into CurItems, which is the full list that SearchText filters into Items. AddCommand or
 * EditCommand sets Item and PageTitle and pushes the edit page, whose SaveCommand adds or updates
 * through DataStore, pops that page and patches the lists in memory. In the popup,
 * ChooseManufactureCommand writes the picked record into another view model chosen by CallFrom and
 * closes every popup. The assembly attribute registers the class with DependencyService, and both
 * constructors resolve the other view models from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using Rg.Plugins;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Essentials;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_ManufactureViewModel))]

namespace elviZo.ViewModels
{
    /// <summary>
    /// Item is the record open on the edit page and SelectedItem the one last tapped or picked;
    /// Items is what the list shows and CurItems the unfiltered store list that each search starts
    /// from.
    /// </summary>
    public class JalmeBex_ManufactureViewModel : ViewModelBase
    {
        private bool _isFirstLoad;

        private string _pageTitle;

        private JalmeBex_T_Manufacture _item;

        private JalmeBex_T_Manufacture _selectedItem;

        private string _searchText;
        private ObservableCollection<JalmeBex_T_Manufacture> _items;

        private ObservableCollection<JalmeBex_T_Manufacture> _curItems;

        private double? _popupwidth;

        private double? _popupheight;

        /// <summary>
        /// Starts empty, so with the parameterless constructor ChooseManufactureCommand matches
        /// none of its cases and only sets SelectedItem.
        /// </summary>
        private string _callFrom = "";

        /// <summary>
        /// Every record and collection starts non-null, so bindings and the Items.Clear() in
        /// LoadDataCommand work before any data arrives. The peer view models are resolved once
        /// here, not on each use.
        /// </summary>
        public JalmeBex_ManufactureViewModel()
        {
            Item = new JalmeBex_T_Manufacture();
            SelectedItem = new JalmeBex_T_Manufacture();
            Items = new ObservableCollection<JalmeBex_T_Manufacture>();
            CurItems = new ObservableCollection<JalmeBex_T_Manufacture>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();

            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();

            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();

            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
            VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<JalmeBex_ErrorCollectViewModel>();
        }

        /// <summary>
        /// The parameter shadows the field of the same name, so CallFrom receives the argument
        /// through the property setter; the rest matches the parameterless constructor.
        /// </summary>
        public JalmeBex_ManufactureViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_Manufacture();
            SelectedItem = new JalmeBex_T_Manufacture();
            Items = new ObservableCollection<JalmeBex_T_Manufacture>();
            CurItems = new ObservableCollection<JalmeBex_T_Manufacture>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();

            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
            VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<JalmeBex_ErrorCollectViewModel>();
        }

        /// <summary>
        /// This property is read on every access, so each load, save or delete asks
        /// DependencyService again. It falls back to a new JalmeBex_ManufactureDataStore when nothing
        /// is registered.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Manufacture> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Manufacture>>() ?? new JalmeBex_ManufactureDataStore();

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }

        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }

        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }

        public JalmeBex_ProductStockViewModel VmJalmeBex_ProductStockViewModel { get; set; }
        public JalmeBex_ErrorCollectViewModel VmJalmeBex_ErrorCollectViewModel { get; set; }

        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged("IsFirstLoad");
                }
            }
        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged("PageTitle");
                }
            }
        }

        public string CallFrom
        {
            get => _callFrom;
            set
            {
                if (SetProperty(ref _callFrom, value))
                {
                    RaisePropertyChanged("CallFrom");
                }
            }
        }

        public double? PopupWidth
        {
            get => _popupwidth;
            set
            {
                if (SetProperty(ref _popupwidth, value))
                {
                    RaisePropertyChanged("PopupWidth");
                }
            }
        }

        public double? PopupHeight
        {
            get => _popupheight;
            set
            {
                if (SetProperty(ref _popupheight, value))
                {
                    RaisePropertyChanged("PopupHeight");
                }
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged("SearchText");
                    try
                    {
                        // Case-insensitive substring match on Name, rebuilding Items from
                        // CurItems: "al" keeps "Alpha" and "Metal", and "" keeps every record. A
                        // null search text or a null Name throws, and the empty catch leaves Items
                        // as it was.
                        Items = new ObservableCollection<JalmeBex_T_Manufacture>(
                            CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper()))
                            .ToList<JalmeBex_T_Manufacture>());
                    }
                    catch (Exception)
                    {

                    }

                }
            }
        }

        public JalmeBex_T_Manufacture Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                {
                    RaisePropertyChanged("Item");
                }
            }
        }

        public JalmeBex_T_Manufacture SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged("SelectedItem");
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Manufacture> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged("Items");
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Manufacture> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value))
                {
                    RaisePropertyChanged("CurItems");
                }
            }
        }

        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            // A call made while IsBusy is set returns at once, so overlapping loads are dropped
            // rather than queued.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                // Popup size is three quarters of the screen in device-independent units: a
                // 1080x2160 pixel screen at density 3 gives width 1080/3*0.75 = 270 and height
                // 2160/3*0.75 = 540.
                var ratio = 0.75;
                PopupHeight = mainDisplayInfo.Height / density * ratio;
                PopupWidth = mainDisplayInfo.Width / density * ratio;
                // Clears whatever collection Items holds now, possibly a search result; CurItems
                // is a separate collection and survives, so a failed fetch leaves the list empty
                // and the full list unchanged.
                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                // IsBusy is released as soon as the fetch returns, before the list is rebuilt; the
                // finally clears it again on every path.
                IsBusy = false;
                foreach (var item in items)
                {
                    // Records of other shops are skipped, and each kept record gets the blank
                    // checkbox icon, white colour and hidden extras, so no earlier choice state
                    // carries over.
                    if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        Items.Add(item);
                    }
                }
                // Sorting builds a new collection, and CurItems gets its own copy, so later
                // filtering of Items never shrinks the full list. A search text entered before
                // loading is not applied again here.
                Items = new ObservableCollection<JalmeBex_T_Manufacture>(Items.OrderBy(s => s.Name).ToList());
                CurItems = new ObservableCollection<JalmeBex_T_Manufacture>(Items);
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
        public ICommand ChooseManufactureCommand => new Command(async (e) =>
        {
            var item = e as JalmeBex_T_Manufacture;
            SelectedItem = item;

            // The first two caller strings write both Id and Name into the target SelectedItem,
            // the third writes only ManufactureName. Any other CallFrom leaves the popup open.
            if (CallFrom == "Gán nhãn mới")
            {
                VmJalmeBex_TagAsignViewModel.SelectedItem.IdManufacture = SelectedItem.Id;
                VmJalmeBex_TagAsignViewModel.SelectedItem.ManufactureName = SelectedItem.Name;
                // Closes every popup on the stack, not only this one, with animation.
                await PopupNavigation.PopAllAsync(true);
            }
            else if (CallFrom == "Chỉnh sửa nhãn")
            {
                VmJalmeBex_ProductStockViewModel.SelectedItem.IdManufacture = SelectedItem.Id;
                VmJalmeBex_ProductStockViewModel.SelectedItem.ManufactureName = SelectedItem.Name;
                await PopupNavigation.PopAllAsync(true);
            }
            else if (CallFrom == "Tiếp nhận")
            {
                VmJalmeBex_ErrorCollectViewModel.SelectedItem.ManufactureName = SelectedItem.Name;
                await PopupNavigation.PopAllAsync(true);
            }

        });
        public ICommand AddCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Thêm nhà sản xuất";
                // A fresh record has the empty Guid as Id, which is what makes SaveCommand add
                // rather than update it.
                Item = new JalmeBex_T_Manufacture();
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ManufactureEditView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand EditCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Chỉnh sửa nhà sản xuất";
                // Item is the same object as SelectedItem, not a copy, so property changes made on
                // the edit page are changes to the listed record even if the save is never run.
                Item = SelectedItem;
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ManufactureEditView());
            }
            catch (Exception)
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
                // The empty Guid marks a record not yet stored; it is stamped with the current
                // store's shop, branch and org ids before AddItemAsync.
                if (Item.Id == new Guid())
                {
                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    var result = await DataStore.AddItemAsync(Item);
                    // A returned record whose Id is still the empty Guid counts as a failed add:
                    // the edit page stays open and neither list changes.
                    if (result.Id != new Guid())
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        // The new entry is added at the end of Items and of CurItems without
                        // re-sorting, so the next search still finds it.
                        Items.Add(result);
                        CurItems.Add(result);
                    }
                }
                else
                {
                    var result = await DataStore.UpdateItemAsync(Item);
                    if (result)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        // The listed record is looked up by Id and becomes both Item and
                        // SelectedItem. If a search has left it out of Items, item is null and the
                        // next lines throw into the catch, after the page has already been popped.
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
                // Runs after a failed add or update too, so the user can retry the save.
                IsBusy = false;
            }
        });

        public ICommand DeleteCommand => new Command(async (e) =>
        {
            try
            {
                // The entry is deleted from the store first, and only on success removed from the
                // view and from CurItems.
                var deleted = await DataStore.DeleteItemAsync(SelectedItem.Id);
                if (deleted)
                {
                    // Items and CurItems are separate collections since LoadDataCommand, so both
                    // need the removal; Remove returns false and changes nothing where the record
                    // is absent.
                    Items.Remove(SelectedItem);
                    CurItems.Remove(SelectedItem);
                }
            }
            catch (Exception)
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
            catch (Exception)
            {

            }
        });

        /// <summary>
        /// PopAsync is not awaited, so the catch sees only exceptions thrown before the task is
        /// returned, not a later failure of the navigation.
        /// </summary>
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
