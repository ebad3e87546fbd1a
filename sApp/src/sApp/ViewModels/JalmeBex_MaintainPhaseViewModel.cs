/*
 * Backs the list and edit screens for the maintenance phases of one product in the current store.
 * It loads phases from a data store, filters them, and adds, updates and deletes them.
 * LoadDataCommand fills Items with the phases whose shop and product match the current store and
 * SelectedProduct, sorts them, and copies them into CurItems; SearchText then filters CurItems
 * back into Items. AddCommand or EditCommand must run before SaveCommand, because they set Item
 * and PageTitle and open the shared edit view, and SaveCommand inserts or updates depending on
 * whether Item.Id is the empty Guid. The class registers itself with the Xamarin.Forms
 * DependencyService, its constructors look up three other view models the same way, and most
 * commands catch and discard their exceptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_MaintainPhaseViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_MaintainPhaseViewModel : ViewModelBase
    {
        private bool _isFirstLoad;
        private string _pageTitle;
        private Models.JalmeBex_T_MaintainPhase _item;
        private Models.JalmeBex_T_MaintainPhase _selectedItem;
        private string _searchText;
        /// <summary>
        /// The filtered, displayed list that search rebuilds and that add, save and delete change
        /// in place.
        /// </summary>
        private ObservableCollection<Models.JalmeBex_T_MaintainPhase> _items;
        /// <summary>
        /// The unfiltered result of the last load. SearchText filters from this list, so rows added
        /// or deleted must be changed here as well as in Items.
        /// </summary>
        private ObservableCollection<Models.JalmeBex_T_MaintainPhase> _curItems;
        private double? _popupwidth;
        private double? _popupheight;
        private Models.JalmeBex_T_Product _selectedproduct;
        private string _callFrom = "";
        private Models.JalmeBex_T_ProductPartOnKind _selectedproductpartonkind;

        /// <summary>
        /// Starts SelectedProduct as an empty product, so LoadDataCommand and SaveCommand can read
        /// SelectedProduct.Id before a real product is assigned.
        /// </summary>
        public JalmeBex_MaintainPhaseViewModel()
        {
            SelectedProduct = new Models.JalmeBex_T_Product();
            Item = new Models.JalmeBex_T_MaintainPhase();
            SelectedItem = new Models.JalmeBex_T_MaintainPhase();
            Items = new ObservableCollection<Models.JalmeBex_T_MaintainPhase>();
            CurItems = new ObservableCollection<Models.JalmeBex_T_MaintainPhase>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
        }
        /// <summary>
        /// Unlike the parameterless constructor, this one leaves SelectedProduct null until a
        /// caller sets it.
        /// </summary>
        public JalmeBex_MaintainPhaseViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new Models.JalmeBex_T_MaintainPhase();
            SelectedItem = new Models.JalmeBex_T_MaintainPhase();
            Items = new ObservableCollection<Models.JalmeBex_T_MaintainPhase>();
            CurItems = new ObservableCollection<Models.JalmeBex_T_MaintainPhase>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
        }

        /// <summary>
        /// The data store is resolved on every access, and a new JalmeBex_MaintainPhaseDataStore is
        /// created whenever no service is registered.
        /// </summary>
        public Azures.JalmeBex_IDataStore<Models.JalmeBex_T_MaintainPhase> DataStore => DependencyService.Get<Azures.JalmeBex_IDataStore<Models.JalmeBex_T_MaintainPhase>>() ?? new elviZo.Azures.JalmeBex_MaintainPhaseDataStore();

        /// <summary>
        /// Set in both constructors from DependencyService.Get, so these hold whatever instances
        /// the service returns for those types.
        /// </summary>
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }

        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                // Each property here raises RaisePropertyChanged only when SetProperty reports
                // that the value actually changed.
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged(nameof(IsFirstLoad));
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
                    RaisePropertyChanged(nameof(PageTitle));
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
                    RaisePropertyChanged(nameof(CallFrom));
                }
            }
        }

        /// <summary>
        /// PopupWidth and PopupHeight are computed in LoadDataCommand as three quarters of the
        /// screen in device-independent units.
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
        public string SearchText
        {
            get => _searchText;
            set
            {
                // Setting the same text again does nothing, because the filter below runs only on
                // a change.
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));
                    try
                    {
                        // Rebuilds Items from CurItems with a case-insensitive substring match on
                        // Name, done by upper-casing both sides. Typing "pha" keeps "Phase 1"
                        // because "PHASE 1" contains "PHA". An empty string matches every row and
                        // so restores the full list. If the text is null or any Name is null, the
                        // exception is caught and Items stays as it was.
                        Items = new ObservableCollection<Models.JalmeBex_T_MaintainPhase>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }


        public Models.JalmeBex_T_Product SelectedProduct
        {
            get => _selectedproduct;
            set
            {
                if (SetProperty(ref _selectedproduct, value))
                {
                    RaisePropertyChanged(nameof(SelectedProduct));
                }
            }
        }

        public Models.JalmeBex_T_ProductPartOnKind SelectedProductPartOnKind
        {
            get => _selectedproductpartonkind;
            set
            {
                if (SetProperty(ref _selectedproductpartonkind, value))
                {
                    RaisePropertyChanged(nameof(SelectedProductPartOnKind));
                }
            }
        }

        public Models.JalmeBex_T_MaintainPhase Item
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


        public Models.JalmeBex_T_MaintainPhase SelectedItem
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
        public ObservableCollection<Models.JalmeBex_T_MaintainPhase> Items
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
        public ObservableCollection<Models.JalmeBex_T_MaintainPhase> CurItems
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

        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // The IsBusy guard drops a second load that starts while one is still running.
                    if (IsBusy) return;
                    IsBusy = true;

                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                        double realWidth = mainDisplayInfo.Width;
                        double realHeight = mainDisplayInfo.Height;
                        double density = mainDisplayInfo.Density;

                        // Converts physical pixels to device-independent units and takes 75%. For
                        // example, a 1080 x 1920 screen at density 3 gives a width of 360 * 0.75 =
                        // 270 and a height of 640 * 0.75 = 480.
                        PopupHeight = realHeight / density * .75f;
                        PopupWidth = realWidth / density * .75f;

                        // Items is emptied before the fetch, so the list shows nothing while the
                        // store call runs, and also after a failed call.
                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        // IsBusy is cleared right after the fetch, before the filtering loop, so a
                        // new load can start while this one is still adding rows.
                        IsBusy = false;

                        foreach (var item in items)
                        {
                            // Only phases of the current store and of SelectedProduct are kept.
                            // Each kept row gets its display flags reset, and a null
                            // IsLastMaintainTimeInCircle is normalized to false.
                            if (item.IdShop == Favorite.JalmeBexAppUserInfo.CurStore.Id)
                            {
                                if (item.IdProduct == SelectedProduct.Id)
                                {
                                    item.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                                    item.IsLastMaintainTimeInCircle = item.IsLastMaintainTimeInCircle == null ? false : item.IsLastMaintainTimeInCircle;
                                    item.ChosenColor = "White";
                                    item.IsDisplayExtra = false;

                                    Items.Add(item);
                                }
                            }
                        }

                        // The second OrderBy replaces the first as the primary key. Because LINQ
                        // ordering is stable, rows with the same PhaseOrder keep their Name order,
                        // giving a sort by PhaseOrder and then Name.
                        Items = new ObservableCollection<Models.JalmeBex_T_MaintainPhase>(Items.OrderBy(s => s.Name).OrderBy(s => s.PhaseOrder).ToList());
                        // A separate copy, so later search filtering of Items never shrinks the
                        // source list that CurItems holds.
                        CurItems = new ObservableCollection<Models.JalmeBex_T_MaintainPhase>(Items);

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
        public ICommand ChooseMaintainPhaseCommand
        {
            get
            {
                return new Command(async (e) =>
                {

                    // A parameter that is not a maintenance phase makes the as-cast yield null,
                    // and SelectedItem becomes null.
                    var voListView = e as Models.JalmeBex_T_MaintainPhase;

                    SelectedItem = voListView;
                    // Closes every popup on the popup stack, not just the topmost one.
                    await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync();
                });
            }
        }

        public ICommand UpdateMaintainStepCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // Opens the step screen for the current SelectedItem. Any navigation error
                        // is discarded.
                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_MaintainStepView(SelectedItem));
                    }
                    catch (Exception)
                    {
                    }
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
                        PageTitle = "Thêm đợt bảo trì";
                        // A new phase has the empty Guid as its Id, which is what SaveCommand
                        // checks to take the insert path.
                        Item = new Models.JalmeBex_T_MaintainPhase();

                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_MaintainPhaseEditView());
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
                        PageTitle = "Chỉnh sửa đợt bảo trì";
                        // Item and SelectedItem now refer to the same object, so changes made
                        // through Item also show on the selected row before any save.
                        Item = SelectedItem;

                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_MaintainPhaseEditView());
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
                    if (IsBusy) return;
                    IsBusy = true;

                    try
                    {
                        // An Id equal to the empty Guid means the phase has not been stored yet.
                        // The ownership ids are stamped from the current store and SelectedProduct
                        // only on insert.
                        if (Item.Id == new Guid())
                        {
                            Item.IdShop = Favorite.JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = Favorite.JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = Favorite.JalmeBexAppUserInfo.CurStore.IdOrg;
                            Item.IdProduct = SelectedProduct.Id;

                            var result = await DataStore.AddItemAsync(Item);
                            // The store's reply counts as success only if it returns a non-empty
                            // Id. Otherwise the edit page stays open and nothing is added.
                            if (result.Id != new Guid())
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                // The new phase is appended at the end, not in sorted order, and
                                // it is added to CurItems too, so a later search finds it.
                                Items.Add(result);
                                CurItems.Add(result);
                            }
                        }
                        else
                        {
                            if (await DataStore.UpdateItemAsync(Item))
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();

                                // Re-reads the row from Items by Id. If the phase is not in Items,
                                // for example because a search filtered it out, FirstOrDefault
                                // returns null, the next line throws, and the exception is caught
                                // after the page has already been popped.
                                SelectedItem = Item = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                // Resets the same display flags that LoadDataCommand sets, so the
                                // saved row looks unchosen again.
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
                        // Runs on every path, so a failed save does not leave the busy guard stuck
                        // and block later saves.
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
                        // The row leaves the list only when the store delete succeeds.
                        var item = SelectedItem;
                        // SelectedItem is not cleared afterwards and still refers to the removed
                        // phase.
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

        [Obsolete]
        public ICommand ClosePopupCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // Like ChooseMaintainPhaseCommand, this pops all popups at once.
                        await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync();
                    }
                    catch (Exception)
                    {
                    }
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
                        // PopAsync is not awaited, so the catch only sees exceptions thrown before
                        // its first await; later failures go unobserved.
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }
    }
}
