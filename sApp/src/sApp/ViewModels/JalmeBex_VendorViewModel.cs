/*
 * Backs a vendor list and its add/edit page. LoadDataCommand fetches vendors from the data store,
 * keeps those of the current store sorted by name, and copies them into CurItems, which SearchText
 * filters into Items. AddCommand and EditCommand set Item and PageTitle and push the edit view,
 * and SaveCommand then adds or updates Item through DataStore and pops back. ChooseVendorCommand
 * hands SelectedItem to the shared receive-order view model and returns to the previous page. The
 * assembly attribute registers the class with DependencyService, so code that resolves it through
 * DependencyService.Get gets one shared instance.
 */
using Newtonsoft.Json;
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
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_VendorViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_VendorViewModel : ViewModelBase
    {
        private bool _isFirstLoad;
        private string _pageTitle;
        private JalmeBex_T_Vendor _item;
        private JalmeBex_T_Vendor _selectedItem;
        /// <summary>
        /// Starts as an empty string rather than null; only the second constructor sets it.
        /// </summary>
        private string _callFrom = "";
        private string _searchText;
        /// <summary>
        /// The list the view shows; SearchText replaces it with a filtered copy of CurItems.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Vendor> _items;
        /// <summary>
        /// The full store-filtered, name-sorted list from the last load plus later additions; every
        /// search filters from it, so adds and deletes have to change it as well as Items.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Vendor> _curItems;
        /// <summary>
        /// DependencyService builds the shared instance through this constructor, which leaves
        /// CallFrom empty. The two related view models are fetched once here, so this instance
        /// keeps the ones returned at construction.
        /// </summary>
        public JalmeBex_VendorViewModel()
        {
            Item = new JalmeBex_T_Vendor();
            SelectedItem = new JalmeBex_T_Vendor();
            Items = new ObservableCollection<JalmeBex_T_Vendor>();
            CurItems = new ObservableCollection<JalmeBex_T_Vendor>();
            VmJalmeBex_ReceiveViewModel = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
        }
        /// <summary>
        /// Same setup as the parameterless constructor, plus CallFrom.
        /// </summary>
        public JalmeBex_VendorViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_Vendor();
            SelectedItem = new JalmeBex_T_Vendor();
            Items = new ObservableCollection<JalmeBex_T_Vendor>();
            CurItems = new ObservableCollection<JalmeBex_T_Vendor>();
            VmJalmeBex_ReceiveViewModel = DependencyService.Get<JalmeBex_ReceiveOrderViewMode>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
        }
        /// <summary>
        /// Resolved on every access: the registered store if there is one, otherwise a new
        /// JalmeBex_VendorDataStore each time.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Vendor> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Vendor>>() ?? new JalmeBex_VendorDataStore();
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReceiveOrderViewMode VmJalmeBex_ReceiveViewModel { get; set; }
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
                        // Matching is a case-insensitive substring test: with SearchText "abc", a
                        // vendor named "ABC Supplies" matches because both sides are upper-cased.
                        // Any exception, such as from a null Name or a null SearchText, is
                        // swallowed and Items keeps its previous contents.
                        Items = new ObservableCollection<JalmeBex_T_Vendor>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception) { }
                }
            }
        }
        public JalmeBex_T_Vendor Item
        {
            get { return _item; }
            set { if (SetProperty(ref _item, value)) RaisePropertyChanged("Item"); }
        }
        public JalmeBex_T_Vendor SelectedItem
        {
            get { return _selectedItem; }
            set { if (SetProperty(ref _selectedItem, value)) RaisePropertyChanged("SelectedItem"); }
        }
        public ObservableCollection<JalmeBex_T_Vendor> Items
        {
            get { return _items; }
            set { if (SetProperty(ref _items, value)) RaisePropertyChanged("Items"); }
        }
        public ObservableCollection<JalmeBex_T_Vendor> CurItems
        {
            get { return _curItems; }
            set { if (SetProperty(ref _curItems, value)) RaisePropertyChanged("CurItems"); }
        }
        public ICommand LoadDataCommand
        {
            get
            {
                // Each get returns a new Command, so the IsBusy check, not the command object, is
                // what keeps two loads from overlapping.
                return new Command(async (e) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    try
                    {
                        // Items is emptied before the fetch, so the list is blank while the store
                        // call runs and stays blank if the call throws.
                        Items.Clear();
                        var data = await DataStore.GetItemsAsync();
                        // The busy flag is released as soon as the fetch returns, before the list
                        // is rebuilt.
                        IsBusy = false;
                        foreach (JalmeBex_T_Vendor p in data)
                        {
                            // Only vendors whose IdShop matches the current store's Id are kept.
                            if (p.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                                continue;
                            // Every loaded vendor starts unchecked, white, with its extra section
                            // hidden.
                            p.ChosenCaption = IconFont.CheckboxBlankOutline;
                            p.ChosenColor = "White";
                            p.IsDisplayExtra = false;
                            Items.Add(p);
                        }
                        // Sorting builds a new collection, so the view learns of it through the
                        // Items property change rather than collection events. CurItems then gets
                        // its own copy of the sorted list for later searches.
                        Items = new ObservableCollection<JalmeBex_T_Vendor>(Items.OrderBy(s => s.Name).ToList());
                        CurItems = new ObservableCollection<JalmeBex_T_Vendor>(Items);
                    }
                    catch (Exception ex) { IsBusy = false; await App.Current.MainPage.DisplayAlert("Lỗi", ex.Message, "OK"); }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
        public ICommand ChooseVendorCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // The receive-order view model's PageTitle decides the target: when it equals
                    // this exact title the choice goes to Vendor, for any other title to
                    // VendorForEdit.
                    if (VmJalmeBex_ReceiveViewModel.PageTitle == "Đặt đơn hàng mua")
                    {
                        VmJalmeBex_ReceiveViewModel.Vendor = SelectedItem;
                    }
                    else
                    {
                        VmJalmeBex_ReceiveViewModel.VendorForEdit = SelectedItem;
                    }
                    // Returns to the page that opened the vendor list.
                    await App.Current.MainPage.Navigation.PopAsync();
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
                        PageTitle = "Thêm nhà cung cấp";
                        // A fresh vendor; SaveCommand takes the add path for it as long as its Id
                        // is Guid.Empty.
                        Item = new JalmeBex_T_Vendor();
                        await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_VendorEditView());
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
                        PageTitle = "Chỉnh sửa nhà cung cấp";
                        // Item becomes the same object as SelectedItem, so changes made to Item's
                        // properties show in that list entry even before saving.
                        Item = SelectedItem;
                        await App.Current.MainPage.Navigation.PushAsync(new JalmeBex_VendorEditView());
                    }
                    catch (Exception) { }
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
                        // Removed from the lists only after the store reports the delete
                        // succeeded. It leaves CurItems too, so a later search does not show it
                        // again.
                        if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                        {
                            Items.Remove(SelectedItem);
                            CurItems.Remove(SelectedItem);
                        }
                    }
                    catch (Exception){ }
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
                    try
                    {
                        // Guid.Empty marks a vendor never saved; its shop, branch and organisation
                        // Ids are stamped from the current store before the add.
                        if (Item.Id == Guid.Empty)
                        {
                            Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                            var result = await DataStore.AddItemAsync(Item);
                            // The add counts as successful only when the returned vendor has a
                            // non-empty Id. The page is popped first, and the new vendor is
                            // appended at the end of both lists rather than in name order.
                            if (result.Id != Guid.Empty)
                            {
                                await App.Current.MainPage.Navigation.PopAsync();
                                // Items and CurItems both get the new vendor, so a later search
                                // keeps it.
                                Items.Add(result);
                                CurItems.Add(result);
                            }
                        }
                        else
                        {
                            // Any other Id means an existing vendor; the page closes only when the
                            // store reports true.
                            var rs = await DataStore.UpdateItemAsync(Item);
                            if (rs == true)
                            {
                                await App.Current.MainPage.Navigation.PopAsync();
                                // The saved vendor is looked up again in Items by Id, becomes both
                                // Item and SelectedItem, and has its display fields reset to
                                // unchecked with extras hidden.
                                Item = SelectedItem = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                                SelectedItem.ChosenColor = "White";
                                SelectedItem.IsDisplayExtra = false;
                            }
                        }
                    }
                    catch (Exception) { await App.Current.MainPage.DisplayAlert("Lỗi", "Không lưu được dữ liệu.", "OK"); }
                    finally
                    {
                        // Runs on success and failure alike, so a failed save still frees the
                        // command for another try.
                        IsBusy = false;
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
