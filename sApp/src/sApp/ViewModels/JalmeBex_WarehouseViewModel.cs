/*
 * Backs a warehouse list, its add/edit page and a chooser popup. LoadDataCommand sizes the popup
 * to three quarters of the screen, fetches warehouses from the data store, keeps those of the
 * current store sorted by name, and copies them into CurItems, which SearchText filters into
 * Items. AddCommand and EditCommand set Item and PageTitle and push the edit view, SaveCommand
 * adds or updates Item and pops back, and DeleteCommand removes SelectedItem.
 * ChooseWarehouseCommand writes the chosen warehouse into the shared tag-assign or product-stock
 * view model according to CallFrom and closes the popups. The assembly attribute registers the
 * class with DependencyService, so code resolving it through DependencyService.Get shares one
 * instance.
 */
using Newtonsoft.Json;
using Plugin.Media;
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
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_WarehouseViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_WarehouseViewModel : ViewModelBase
    {
        private bool _isFirstLoad;
        private string _pageTitle;
        private JalmeBex_T_Warehouse _item;
        private JalmeBex_T_Warehouse _selectedItem;
        /// <summary>
        /// Starts as an empty string, which matches neither value ChooseWarehouseCommand checks, so
        /// an instance built with the parameterless constructor only sets SelectedItem when a
        /// warehouse is chosen.
        /// </summary>
        private string _callFrom = "";
        /// <summary>
        /// Popup sizes stay null until LoadDataCommand computes them from the display.
        /// </summary>
        private double? _popupwidth;
        private double? _popupheight;
        /// <summary>
        /// The list the view shows; SearchText replaces it with a filtered copy of CurItems.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Warehouse> _items;
        /// <summary>
        /// The full store-filtered, name-sorted list from the last load plus later additions;
        /// searches filter from it, so adds and deletes change it as well as Items.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Warehouse> _curItems;
        private string _searchText;
        /// <summary>
        /// Four related view models are fetched from DependencyService once, at construction;
        /// ChooseWarehouseCommand writes into the tag-assign and product-stock ones.
        /// </summary>
        public JalmeBex_WarehouseViewModel()
        {
            Item = new JalmeBex_T_Warehouse();
            SelectedItem = new JalmeBex_T_Warehouse();
            Items = new ObservableCollection<JalmeBex_T_Warehouse>();
            CurItems = new ObservableCollection<JalmeBex_T_Warehouse>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
        }
        /// <summary>
        /// Same setup as the parameterless constructor, plus CallFrom.
        /// </summary>
        public JalmeBex_WarehouseViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_Warehouse();
            SelectedItem = new JalmeBex_T_Warehouse();
            Items = new ObservableCollection<JalmeBex_T_Warehouse>();
            CurItems = new ObservableCollection<JalmeBex_T_Warehouse>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
        }
        /// <summary>
        /// Resolved on every access: the registered store if there is one, otherwise a new
        /// JalmeBex_WarehouseDataStore each time.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Warehouse> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Warehouse>>() ?? new JalmeBex_WarehouseDataStore();
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }
        public JalmeBex_ProductStockViewModel VmJalmeBex_ProductStockViewModel { get; set; }
        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            // PropertyChanged is raised here only when SetProperty returns true; every property
            // below follows the same pattern.
            set { if (SetProperty(ref _isFirstLoad, value)) RaisePropertyChanged("IsFirstLoad"); }
        }
        public string PageTitle
        {
            get { return _pageTitle; }
            set { if (SetProperty(ref _pageTitle, value)) RaisePropertyChanged("PageTitle"); }
        }
        public string CallFrom
        {
            get { return _callFrom; }
            set { if (SetProperty(ref _callFrom, value)) RaisePropertyChanged("CallFrom"); }
        }
        public double? PopupWidth
        {
            get { return _popupwidth; }
            set { if (SetProperty(ref _popupwidth, value)) RaisePropertyChanged("PopupWidth"); }
        }
        public double? PopupHeight
        {
            get { return _popupheight; }
            set { if (SetProperty(ref _popupheight, value)) RaisePropertyChanged("PopupHeight"); }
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
                        // Case-insensitive substring match: SearchText "main" keeps a warehouse
                        // named "MAIN STORE" because both sides are upper-cased. Any exception,
                        // such as from a null Name or null SearchText, is swallowed and Items
                        // keeps its previous contents.
                        Items = new ObservableCollection<JalmeBex_T_Warehouse>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception) { }
                }
            }
        }
        public JalmeBex_T_Warehouse Item
        {
            get { return _item; }
            set { if (SetProperty(ref _item, value)) RaisePropertyChanged("Item"); }
        }
        public JalmeBex_T_Warehouse SelectedItem
        {
            get { return _selectedItem; }
            set { if (SetProperty(ref _selectedItem, value)) RaisePropertyChanged("SelectedItem"); }
        }
        public ObservableCollection<JalmeBex_T_Warehouse> Items
        {
            get { return _items; }
            set { if (SetProperty(ref _items, value)) RaisePropertyChanged("Items"); }
        }
        public ObservableCollection<JalmeBex_T_Warehouse> CurItems
        {
            get { return _curItems; }
            set { if (SetProperty(ref _curItems, value)) RaisePropertyChanged("CurItems"); }
        }
        public ICommand LoadDataCommand
        {
            get
            {
                // Each get returns a new Command, so the IsBusy check is what keeps two loads from
                // overlapping.
                return new Command(async (e) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    // Any failure here, including one from the display query, is swallowed without
                    // an alert.
                    try
                    {
                        // Display pixels divided by density give device-independent units, of
                        // which 75% is used. For a 1080 x 2400 pixel display at density 3,
                        // PopupWidth = 1080 / 3 * 0.75 = 270 and PopupHeight = 2400 / 3 * 0.75 =
                        // 600.
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        double percents = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / density) * percents;
                        PopupWidth = (mainDisplayInfo.Width / density) * percents;
                        // Items is emptied before the fetch, so it stays blank if the store call
                        // throws.
                        Items.Clear();
                        var data = await DataStore.GetItemsAsync();
                        // The busy flag is released as soon as the fetch returns, before the list
                        // is rebuilt.
                        IsBusy = false;
                        foreach (JalmeBex_T_Warehouse p in data)
                        {
                            // Only warehouses whose IdShop matches the current store's Id are
                            // kept.
                            if (p.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;
                            // Every loaded warehouse starts unchecked, white, with its extra
                            // section hidden.
                            p.ChosenCaption = IconFont.CheckboxBlankOutline;
                            p.ChosenColor = "White";
                            p.IsDisplayExtra = false;
                            Items.Add(p);
                        }
                        // Sorting builds a new collection, so the view learns of it through the
                        // Items property change; CurItems gets its own copy for later searches.
                        Items = new ObservableCollection<JalmeBex_T_Warehouse>(Items.OrderBy(s => s.Name).ToList());
                        CurItems = new ObservableCollection<JalmeBex_T_Warehouse>(Items);
                    }
                    catch (Exception) { IsBusy = false; }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
        [Obsolete]
        public ICommand ChooseWarehouseCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // The warehouse comes from the command parameter rather than the current
                    // SelectedItem; the as cast gives null for any other parameter type.
                    var item = e as JalmeBex_T_Warehouse;
                    SelectedItem = item;
                    // CallFrom picks which shared view model's SelectedItem receives the warehouse
                    // Id and Name; for any other value only SelectedItem here changes and the
                    // popups stay open.
                    if (CallFrom == "Gán nhãn mới")
                    {
                        VmJalmeBex_TagAsignViewModel.SelectedItem.IdWarehouse = SelectedItem.Id;
                        VmJalmeBex_TagAsignViewModel.SelectedItem.WarehouseName = SelectedItem.Name;
                        // PopAllAsync closes every page on the popup stack, not just the chooser.
                        await PopupNavigation.PopAllAsync();
                    }
                    else if (CallFrom == "Chỉnh sửa nhãn")
                    {
                        VmJalmeBex_ProductStockViewModel.SelectedItem.IdWarehouse = SelectedItem.Id;
                        VmJalmeBex_ProductStockViewModel.SelectedItem.WarehouseName = SelectedItem.Name;
                        await PopupNavigation.PopAllAsync();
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
                        PageTitle = "Thêm kho";
                        // A fresh warehouse; SaveCommand takes the add path for it as long as its
                        // Id is Guid.Empty.
                        Item = new JalmeBex_T_Warehouse();
                        await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_WarehouseEditView());
                    }
                    catch (Exception) { }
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
                        PageTitle = "Chỉnh sửa kho";
                        // Item becomes the same object as SelectedItem, so changes made to Item's
                        // properties show in that list entry even before saving.
                        Item = SelectedItem;
                        await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_WarehouseEditView());
                    }
                    catch (Exception) { }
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
                    {
                        return;
                    }
                    IsBusy = true;
                    // Save failures are swallowed without an alert; the edit page stays open
                    // because each pop only follows a successful store call.
                    try
                    {
                        // Guid.Empty marks a warehouse never saved; its shop, branch and
                        // organisation Ids are stamped from the current store before the add.
                        if (Item.Id == Guid.Empty)
                        {
                            Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                            var result = await DataStore.AddItemAsync(Item);
                            // The add counts as successful only when the returned warehouse has a
                            // non-empty Id. The page is popped first, and the new warehouse goes
                            // to the end of both lists rather than into name order.
                            if (result.Id != Guid.Empty)
                            {
                                await App.Current.MainPage.Navigation.PopAsync();
                                // Items and CurItems both get the new location, so a later
                                // search keeps it.
                                Items.Add(result);
                                CurItems.Add(result);
                            }
                        }
                        else
                        {
                            // Any other Id means an existing warehouse; the page closes only when
                            // the store reports true.
                            var rs = await DataStore.UpdateItemAsync(Item);
                            if (rs == true)
                            {
                                await App.Current.MainPage.Navigation.PopAsync();
                                // The saved warehouse is looked up again in Items by Id, becomes
                                // both Item and SelectedItem, and has its display fields reset to
                                // unchecked with extras hidden.
                                Item = SelectedItem = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                                SelectedItem.ChosenColor = "White";
                                SelectedItem.IsDisplayExtra = false;
                            }
                        }
                    }
                    catch (Exception) { }
                    finally
                    {
                        // Runs on success and failure alike, so the command is free again
                        // afterwards.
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
                        // Removed from the visible list and CurItems only when the store delete
                        // succeeds.
                        var item = SelectedItem;
                        // SelectedItem is read into a local first, so both removals use the same
                        // object even if SelectedItem changes while the delete is awaited.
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
        [Obsolete]
        public ICommand ClosePopupCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // Closes every open popup, whichever one raised the command.
                        await PopupNavigation.PopAllAsync();
                    }
                    catch (Exception) { }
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
                        // PopAsync is started without awaiting, so the command returns before the
                        // navigation finishes.
                        App.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception) { }
                });
            }
        }
    }
}
