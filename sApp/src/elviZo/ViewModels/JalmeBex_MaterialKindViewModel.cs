/*
 * Keeps the material-kind records of the current store for a list page, a search box, an add/edit
 * page and a picker popup. LoadDataCommand reads the records from DataStore, keeps those whose
 * IdShop equals JalmeBexAppUserInfo.CurStore.Id, sorts them by Name and stores a copy in CurItems,
 * from which SearchText rebuilds the displayed Items. AddCommand and EditCommand set Item and
 * PageTitle before pushing the edit page, and SaveCommand on that page adds or updates through
 * DataStore, pops it and adjusts the lists in memory. ChooseMaterialKindCommand hands the picked
 * record to VmJalmeBex_ProductMaterialViewModel and closes all popups.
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
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_MaterialKindViewModel))]

namespace elviZo.ViewModels
{
    /// <summary>
    /// Item is the record being edited and SelectedItem the one last tapped or picked; Items backs
    /// the visible list while CurItems holds the whole store-filtered list that searches filter.
    /// </summary>
    public class JalmeBex_MaterialKindViewModel : ViewModelBase
    {
        private bool _isFirstLoad;

        private string _pageTitle;

        private JalmeBex_T_MaterialKind _item;

        private JalmeBex_T_MaterialKind _selectedItem;

        private string _searchText;
        private ObservableCollection<JalmeBex_T_MaterialKind> _items;

        private ObservableCollection<JalmeBex_T_MaterialKind> _curItems;

        private double? _popupwidth;

        private double? _popupheight;

        private string _callFrom = "";

        /// <summary>
        /// Records and collections are created up front so bindings and LoadDataCommand never meet
        /// null; the other view models are fetched from DependencyService once, here.
        /// </summary>
        public JalmeBex_MaterialKindViewModel()
        {
            Item = new JalmeBex_T_MaterialKind();
            SelectedItem = new JalmeBex_T_MaterialKind();
            Items = new ObservableCollection<JalmeBex_T_MaterialKind>();
            CurItems = new ObservableCollection<JalmeBex_T_MaterialKind>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
        }

        /// <summary>
        /// Identical to the parameterless constructor except that CallFrom is set first from the
        /// shadowing parameter.
        /// </summary>
        public JalmeBex_MaterialKindViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_MaterialKind();
            SelectedItem = new JalmeBex_T_MaterialKind();
            Items = new ObservableCollection<JalmeBex_T_MaterialKind>();
            CurItems = new ObservableCollection<JalmeBex_T_MaterialKind>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
        }

        /// <summary>
        /// This property resolves the store from DependencyService on every access. It uses a new
        /// JalmeBex_MaterialKindDataStore when no registration exists.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_MaterialKind> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_MaterialKind>>() ?? new JalmeBex_MaterialKindDataStore();

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }

        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }

        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }

        public JalmeBex_ProductMaterialViewModel VmJalmeBex_ProductMaterialViewModel { get; set; }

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
                        // Matches Name against the search text ignoring case, as a substring: "ra"
                        // keeps "Granite" and "Brass", an empty text brings back all of CurItems.
                        // If the text or any Name is null, ToUpper throws and Items stays
                        // unchanged.
                        Items = new ObservableCollection<JalmeBex_T_MaterialKind>(
                            CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper()))
                            .ToList<JalmeBex_T_MaterialKind>());
                    }
                    catch (Exception)
                    {

                    }

                }
            }
        }

        public JalmeBex_T_MaterialKind Item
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

        public JalmeBex_T_MaterialKind SelectedItem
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

        public ObservableCollection<JalmeBex_T_MaterialKind> Items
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

        public ObservableCollection<JalmeBex_T_MaterialKind> CurItems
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
            // A second call while a load is running is ignored, not queued.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                // Popup dimensions are 75% of the screen in device-independent units: a 720x1280
                // pixel screen at density 2 gives width 720/2*0.75 = 270 and height 1280/2*0.75 =
                // 480.
                var ratio = 0.75;
                PopupHeight = mainDisplayInfo.Height / density * ratio;
                PopupWidth = mainDisplayInfo.Width / density * ratio;
                // Empties the current Items, which may be a search result; CurItems is another
                // collection and keeps the previous full list if the fetch then fails.
                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                // Busy is cleared once the fetch returns, before the rebuild; finally clears it
                // again on every path.
                IsBusy = false;
                foreach (var item in items)
                {
                    // Only the current store's records stay, each reset to the blank checkbox,
                    // white colour and hidden extras.
                    if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        item.ChosenCaption = IconFont.CheckboxBlankOutline;
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        Items.Add(item);
                    }
                }
                // The sorted list is a new collection and CurItems a separate copy of it, so
                // filtering Items later leaves the full list intact. Any search text already
                // entered is not reapplied.
                Items = new ObservableCollection<JalmeBex_T_MaterialKind>(Items.OrderBy(s => s.Name).ToList());
                CurItems = new ObservableCollection<JalmeBex_T_MaterialKind>(Items);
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
        public ICommand ChooseMaterialKindCommand => new Command(async (e) =>
        {
            var item = e as JalmeBex_T_MaterialKind;
            SelectedItem = item;

            // CallFrom is not consulted: the pick always goes to the Item of
            // VmJalmeBex_ProductMaterialViewModel, not its SelectedItem, and then every popup on
            // the stack is closed.
            VmJalmeBex_ProductMaterialViewModel.Item.IdMaterialKind = SelectedItem.Id;
            VmJalmeBex_ProductMaterialViewModel.Item.MaterialKindName = SelectedItem.Name;

            await PopupNavigation.PopAllAsync(true);

        });
        public ICommand AddCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Thêm loại nguyên liệu";
                // The new record's empty Guid Id is what routes SaveCommand to the add branch.
                Item = new JalmeBex_T_MaterialKind();
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MaterialKindEditView());

            }
            catch (Exception)
            {

            }
        });

        public ICommand EditCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Chỉnh sửa loại nguyên liệu";
                // No copy is made, so edits on the page alter the same object shown in the list
                // whether or not Save runs.
                Item = SelectedItem;
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_MaterialKindEditView());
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
                // An empty Guid means the record is not in the store yet; it gets the current
                // store's shop, branch and org ids before being added.
                if (Item.Id == new Guid())
                {
                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    var result = await DataStore.AddItemAsync(Item);
                    // A returned empty Id is treated as a failed add, so the edit page stays open
                    // and the lists are untouched.
                    if (result.Id != new Guid())
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        // The new entry is appended without sorting to Items and CurItems, so
                        // search results still show it.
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
                        // The updated record is found in Items by Id and made both Item and
                        // SelectedItem; if a search has filtered it out, the result is null and
                        // the following lines throw into the catch after the page has closed.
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
                // Clears the busy flag after failures too, so saving can be tried again.
                IsBusy = false;
            }
        });

        public ICommand DeleteCommand => new Command(async (e) =>
        {
            try
            {
                // Removal from the view happens only after the store delete succeeds.
                if (!await DataStore.DeleteItemAsync(SelectedItem.Id)) return;
                // Both collections are separate since LoadDataCommand, so each needs its own
                // removal; Remove does nothing where the record is missing.
                Items.Remove(SelectedItem);
                CurItems.Remove(SelectedItem);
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
                // Closes all popups on the stack with animation, not just the one showing this
                // list.
                await PopupNavigation.PopAllAsync(true);
            }
            catch (Exception)
            {

            }
        });

        public ICommand CloseCommand => new Command((e) =>
        {
            try
            {
                // Without await, only exceptions raised before PopAsync returns its task reach
                // this catch.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {

            }
        });
    }
}
