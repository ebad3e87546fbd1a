/*
 * Holds a list of product kinds for the current store and lets the user search, add, edit, delete
 * and pick one. LoadDataCommand fills CurItems with the store's kinds sorted by name and copies it
 * into Items. Setting SearchText rebuilds Items as a filtered subset of CurItems, so a load must
 * come before any search. AddCommand and EditCommand set Item and push the edit view, and
 * SaveCommand writes Item through DataStore. ChooseProductKindCommand copies the picked kind into
 * one of several other view models, chosen by CallFrom, and then closes all popups.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Syncfusion.SfDataGrid.XForms;
using sApp.Models;
using System.Collections.ObjectModel;
using System.Linq;
using sApp.Azures;
using sApp.Favorite;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_ProductKindViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Registered through the assembly Dependency attribute, so other view models can obtain it
    /// with DependencyService.Get.
    /// </summary>
    public class JalmeBex_ProductKindViewModel: ViewModelBase
    {
        private bool _isFirstLoad;
        private string _pageTitle;
        private JalmeBex_T_ProductKind _item;
        private JalmeBex_T_ProductKind _selectedItem;
        private string _searchText;
        /// <summary>
        /// The list shown to the user; a search replaces it with a new filtered collection.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ProductKind> _items;
        /// <summary>
        /// The full list for the current store, as loaded and sorted; searches filter from it and
        /// never shrink it.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ProductKind> _curItems;
        /// <summary>
        /// Starts empty, which matches none of the branches in ChooseProductKindCommand, so a pick
        /// then only closes the popups.
        /// </summary>
        private string _callFrom = "";
        /// <summary>
        /// Stays null until LoadDataCommand computes a size from the device display.
        /// </summary>
        private double? _popupwidth;
        private double? _popupheight;
        /// <summary>
        /// Resolved again on every access; when no store is registered, each access builds a new
        /// JalmeBex_ProductKindDataStore.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ProductKind> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductKind>>() ?? new JalmeBex_ProductKindDataStore();
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }
        public JalmeBex_ProductMaterialViewModel VmJalmeBex_ProductMaterialViewModel { get; set; }
        public JalmeBex_ProductModelViewModel VmJalmeBex_ProductModelViewModel { get; set; }
        public JalmeBex_ProductPartViewModel VmJalmeBex_ProductPartViewModel { get; set; }
        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }
        public JalmeBex_ErrorCollectViewModel VmJalmeBex_ErrorCollectViewModel { get; set; }

        /// <summary>
        /// Collects the other view models from DependencyService so ChooseProductKindCommand can
        /// write the chosen kind into whichever one CallFrom names.
        /// </summary>
        public JalmeBex_ProductKindViewModel()
        {
            Item = new JalmeBex_T_ProductKind();
            SelectedItem = new JalmeBex_T_ProductKind();
            Items = new ObservableCollection<JalmeBex_T_ProductKind>();
            CurItems = new ObservableCollection<JalmeBex_T_ProductKind>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
            VmJalmeBex_ProductModelViewModel = DependencyService.Get<JalmeBex_ProductModelViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<JalmeBex_ErrorCollectViewModel>();
        }
        /// <summary>
        /// This constructor sets CallFrom first so the choose command knows which screen to fill.
        /// Unlike the parameterless constructor, it does not fetch the labelling view model, so the
        /// label branch depends on VmJalmeBex_TagAsignViewModel being set from outside.
        /// </summary>
        public JalmeBex_ProductKindViewModel(String _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_ProductKind();
            SelectedItem = new JalmeBex_T_ProductKind();
            Items = new ObservableCollection<JalmeBex_T_ProductKind>();
            CurItems = new ObservableCollection<JalmeBex_T_ProductKind>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductMaterialViewModel = DependencyService.Get<JalmeBex_ProductMaterialViewModel>();
            VmJalmeBex_ProductModelViewModel = DependencyService.Get<JalmeBex_ProductModelViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_ProductPartViewModel = DependencyService.Get<JalmeBex_ProductPartViewModel>();
            VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<JalmeBex_ErrorCollectViewModel>();

        }

        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set { if (SetProperty(ref _isFirstLoad, value)) { RaisePropertyChanged("IsFirstLoad"); } }
        }
        public string PageTitle
        {
            get => _pageTitle;
            set { if (SetProperty(ref _pageTitle, value)) { RaisePropertyChanged("PageTitle"); } }
        }

        public string CallFrom
        {
            get => _callFrom;
            set { if (SetProperty(ref _callFrom, value)) { RaisePropertyChanged("CallFrom"); } }
        }

        /// <summary>
        /// Each setter here raises its change notification only when SetProperty returns true.
        /// </summary>
        public double? PopupWidth
        {
            get => _popupwidth;
            set { if (SetProperty(ref _popupwidth, value)) { RaisePropertyChanged("PopupWidth"); } }
        }
        public double? PopupHeight
        {
            get => _popupheight;
            set { if (SetProperty(ref _popupheight, value)) { RaisePropertyChanged("PopupHeight"); } }
        }

        /// <summary>
        /// Any exception during filtering, such as a null search text, is swallowed and leaves
        /// Items as it was.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            // Matching ignores case by upper-casing both sides; an empty search text matches every
            // name, so clearing the box shows all of CurItems again.
            set { if (SetProperty(ref _searchText, value)) { RaisePropertyChanged("SearchText"); try { Items = new ObservableCollection<JalmeBex_T_ProductKind>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList()); } catch (Exception) { } } }
        }
        public JalmeBex_T_ProductKind Item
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
        public JalmeBex_T_ProductKind SelectedItem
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

        /// <summary>
        /// Replaced as a whole by loads and searches, so anything holding the old collection stops
        /// seeing updates.
        /// </summary>
        public ObservableCollection<JalmeBex_T_ProductKind> Items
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

        public ObservableCollection<JalmeBex_T_ProductKind> CurItems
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

        /// <summary>
        /// Each read of this property returns a new Command instance.
        /// </summary>
        public System.Windows.Input.ICommand LoadDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // A load already in progress makes later taps return at once.
                    if (IsBusy) return;

                    IsBusy = true;

                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var zoom = 0.75;
                        // The popup is 75 percent of the screen in device-independent units; for
                        // example 1080 by 2340 pixels at density 3 gives a width of 360 × 0.75 =
                        // 270 and a height of 780 × 0.75 = 585.
                        PopupHeight = mainDisplayInfo.Height / density * zoom;
                        PopupWidth = mainDisplayInfo.Width / density * zoom;

                        // Clears the current Items collection before the fetch, so a failed fetch
                        // leaves the list empty while CurItems still holds the previous set.
                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        // Busy is cleared as soon as the fetch returns, before the list is filled.
                        IsBusy = false;

                        // Only kinds whose IdShop equals the current store's Id are kept.
                        foreach(var item in items)
                            if(item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                            {
                                // Resets the per-row display state, so every loaded row starts
                                // unchecked, white and collapsed.
                                item.ChosenCaption = IconFont.CheckboxBlankOutline;
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                Items.Add(item);                                    
                            }

                        // Sorting produces a new collection, which is assigned to Items.
                        Items = new ObservableCollection<JalmeBex_T_ProductKind>(Items.OrderBy(s => s.Name).ToList());
                        // CurItems gets its own copy of the sorted list, so later searches that
                        // replace Items do not change it.
                        CurItems = new ObservableCollection<JalmeBex_T_ProductKind>(Items);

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


        /// <summary>
        /// The command parameter is the tapped kind, and CallFrom selects the single target that
        /// receives it.
        /// </summary>
        [Obsolete]
        public System.Windows.Input.ICommand ChooseProductKindCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    var selectedItem = e as JalmeBex_T_ProductKind;
                    SelectedItem = selectedItem;
                    try
                    {
                        // CallFrom must equal one of these strings exactly; any other value skips
                        // every branch and goes straight to closing the popups.
                        if (CallFrom == "Sản phẩm")
                        {
                            // When the product's current model belongs to a different kind, the
                            // model and the item's model id and name are cleared, so a model from
                            // another kind is not kept with the new kind.
                            if (VmJalmeBex_ProductViewModel.ProductModel.IdProductKind != SelectedItem.Id) { VmJalmeBex_ProductViewModel.ProductModel = new JalmeBex_T_ProductModel(); VmJalmeBex_ProductViewModel.Item.IdProductModel = new Guid(); VmJalmeBex_ProductViewModel.Item.ProductModelName = ""; }
                            VmJalmeBex_ProductViewModel.ProductKind = selectedItem;
                            VmJalmeBex_ProductViewModel.Item.IdProductKind = selectedItem.Id;
                            VmJalmeBex_ProductViewModel.Item.ProductKindName = selectedItem.Name;
                        }
                        else if (CallFrom == "Dòng sản phẩm")
                        {
                            VmJalmeBex_ProductModelViewModel.Item.IdProductKind = selectedItem.Id;
                            VmJalmeBex_ProductModelViewModel.Item.ProductKindName = selectedItem.Name;
                        }

                        else if (CallFrom == "Linh kiện")
                        {
                            VmJalmeBex_ProductPartViewModel.Item.IdProductKind = selectedItem.Id;
                            VmJalmeBex_ProductPartViewModel.Item.ProductKindName = selectedItem.Name;
                        }
                        else if (CallFrom == "Nguyên liệu")
                        {
                            VmJalmeBex_ProductMaterialViewModel.Item.IdProductKind = selectedItem.Id;
                            VmJalmeBex_ProductMaterialViewModel.Item.ProductKindName = selectedItem.Name;
                        }
                        else if (CallFrom == "Gán nhãn mới")
                        {
                            // The labelling target is filled only if VmJalmeBex_TagAsignViewModel
                            // is set, which the parameterless constructor does.
                            VmJalmeBex_TagAsignViewModel.SelectedItem.IdProductKind = SelectedItem.Id;
                            VmJalmeBex_TagAsignViewModel.SelectedItem.ProductKindName = SelectedItem.Name;
                            VmJalmeBex_TagAsignViewModel.SelectedProductKind = SelectedItem;
                            // Keeps only the entries of JalmeBexAppUserInfo.ProductPartOnKindItems
                            // whose IdProductKind matches the chosen kind.
                            VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind>(JalmeBexAppUserInfo.ProductPartOnKindItems.Where(s => s.IdProductKind == SelectedItem.Id));
                            // The height grows with the number of parts; for example 3 parts give
                            // 3 × 139 + 9 = 426.
                            VmJalmeBex_TagAsignViewModel.ProductPartRowHeight = VmJalmeBex_TagAsignViewModel.ProductPartOnKindItems.Count * 139 + 9;

                        }
                        else if (CallFrom == "Tiếp nhận")
                        {
                            VmJalmeBex_ErrorCollectViewModel.SelectedItem.IdProductKind = SelectedItem.Id;
                            VmJalmeBex_ErrorCollectViewModel.SelectedItem.ProductKindName = SelectedItem.Name;
                            VmJalmeBex_ErrorCollectViewModel.SelectedProductKind = SelectedItem;

                        }
                        // Runs only after the branch has finished, so an exception in a branch
                        // leaves the popups open.
                        await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
                    }
                    catch
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Starts from a fresh Item, so SaveCommand takes its add path for it.
        /// </summary>
        public System.Windows.Input.ICommand AddCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
   
                        PageTitle = "Thêm chủng loại";
                        Item = new JalmeBex_T_ProductKind();
                        await Application.Current.MainPage.Navigation.PushAsync(new elviZo.Views.JalmeBex_ProductKindEditView());
                    }
                    catch (Exception)
                    { }
                });
            }
        }

        /// <summary>
        /// Item becomes the same object as SelectedItem, not a copy, so changes made to Item also
        /// show on that entry in the lists.
        /// </summary>
        public System.Windows.Input.ICommand EditCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {

                        PageTitle = "Chỉnh sửa chủng loại";
                        Item = SelectedItem;
                        await Application.Current.MainPage.Navigation.PushAsync(new elviZo.Views.JalmeBex_ProductKindEditView());
                    }
                    catch (Exception)
                    {
                    }

                });
            }
        }

        /// <summary>
        /// The IsBusy guard stops a second tap from saving the same Item twice while the first save
        /// is still running.
        /// </summary>
        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsBusy) return;

                    IsBusy = true;
                    try
                    {
                        // An Id equal to new Guid() takes the add path, which stamps the shop,
                        // branch and organisation ids from the current store; any other Id is
                        // updated in place.
                        if (Item.Id == new Guid())
                        {
                            Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                            var result = await DataStore.AddItemAsync(Item);

                            // The edit page is closed and the lists updated only when the returned
                            // Id differs from new Guid(); otherwise the page stays open.
                            if (result.Id != new Guid())
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                // The new category is appended to the end of Items and CurItems
                                // without re-sorting, so it appears last and stays after the next
                                // search.
                                Items.Add(result);
                                CurItems.Add(result);
                            }

                        }
                        else
                        {
                            // When UpdateItemAsync returns false, the page stays open and the
                            // lists are not touched.
                            if (await DataStore.UpdateItemAsync(Item))
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                // Looks the saved kind up by Id in the displayed Items, so both
                                // Item and SelectedItem point to the list entry.
                                SelectedItem = Item = Items.FirstOrDefault(s => s.Id == Item.Id);
                                // Puts the row's display state back to unchecked, white and
                                // collapsed.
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
                        IsBusy = false;
                    }

                });
            }
        }

        /// <summary>
        /// Deletes whatever SelectedItem holds when the command runs; the parameter is ignored.
        /// </summary>
        public System.Windows.Input.ICommand DeleteCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // The item leaves Items and CurItems only when the store delete succeeds.
                        var item = SelectedItem;
                        if (await DataStore.DeleteItemAsync(item.Id))
                        {
                            Items.Remove(item);
                            CurItems.Remove(item);
                        }
                    }
                    catch (Exception) { }
                });
            }
        }
   
        /// <summary>
        /// Closes every open popup with animation and swallows any error.
        /// </summary>
        [Obsolete]
        public System.Windows.Input.ICommand ClosePopupCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception)
                    { }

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
                        // PopAsync is not awaited, so the try block catches only exceptions thrown
                        // before the returned task starts.
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception)
                    { }
                });
            }
        }
    }
}
