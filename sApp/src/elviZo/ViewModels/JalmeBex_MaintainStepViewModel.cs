/*
 * Manages the maintenance steps of one maintenance phase in the current store: loading, searching,
 * adding, editing, saving and deleting them. LoadDataCommand reads every step from DataStore,
 * keeps those matching the current store and MaintainPhase, sorts them into Items, and copies them
 * into CurItems. CurItems is the unfiltered list, and SearchText filters it back into Items.
 * AddCommand or EditCommand chooses the Item to edit, and SaveCommand then adds or updates it.
 * MaintainPhase must be set before loading or adding a step; otherwise the null reference is
 * caught and the command does nothing visible.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using elviZo.Models;
using elviZo.Azures;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_MaintainStepViewModel))]

namespace elviZo.ViewModels
{
    /// <summary>
    /// Registered through the assembly Dependency attribute, so DependencyService can resolve it as
    /// a shared instance.
    /// </summary>
    public class JalmeBex_MaintainStepViewModel : ViewModelBase
    {
        /// <summary>
        /// Both constructors start with empty step objects and empty collections. LoadDataCommand
        /// calls Items.Clear() without a null check, so Items must never be null here. Each
        /// constructor also fetches the global instances of three other view models.
        /// </summary>
        public JalmeBex_MaintainStepViewModel()
        {
            Item = new JalmeBex_T_MaintainStep();
            SelectedItem = new JalmeBex_T_MaintainStep();
            Items = new ObservableCollection<JalmeBex_T_MaintainStep>();
            CurItems = new ObservableCollection<JalmeBex_T_MaintainStep>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>(DependencyFetchTarget.GlobalInstance);
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>(DependencyFetchTarget.GlobalInstance);
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>(DependencyFetchTarget.GlobalInstance);
        }

        bool _isFirstLoad;
        string _pageTitle;
        JalmeBex_T_MaintainStep _item, _selectedItem;
        string _searchText;
        string _callFrom = "";
        ObservableCollection<JalmeBex_T_MaintainStep> _items, _curItems;
        double? _popupwidth;
        double? _popupheight;

        JalmeBex_T_Product _product;
        JalmeBex_T_MaintainPhase _maintainphase;

        /// <summary>
        /// The parameter shadows the field of the same name, so CallFrom receives the argument
        /// rather than the field's empty default.
        /// </summary>
        public JalmeBex_MaintainStepViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_MaintainStep();
            SelectedItem = new JalmeBex_T_MaintainStep();
            Items = new ObservableCollection<JalmeBex_T_MaintainStep>();
            CurItems = new ObservableCollection<JalmeBex_T_MaintainStep>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>(DependencyFetchTarget.GlobalInstance);
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>(DependencyFetchTarget.GlobalInstance);
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>(DependencyFetchTarget.GlobalInstance);
        }

        /// <summary>
        /// When no data store is registered, each access creates a new JalmeBex_MaintainStepDataStore,
        /// so calls do not share one store instance.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_MaintainStep> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_MaintainStep>>() ?? new JalmeBex_MaintainStepDataStore();
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }
        /// <summary>
        /// Each property below writes its field through SetProperty and raises a change
        /// notification for its own name only when SetProperty reports a change.
        /// </summary>
        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                    RaisePropertyChanged(nameof(IsFirstLoad));
            }
        }
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }
        public string CallFrom
        {
            get { return _callFrom; }
            set
            {
                if (SetProperty(ref _callFrom, value))
                    RaisePropertyChanged(nameof(CallFrom));
            }
        }
        /// <summary>
        /// LoadDataCommand sets PopupWidth and PopupHeight to three quarters of the screen in
        /// device-independent units.
        /// </summary>
        public double? PopupWidth
        {
            get { return _popupwidth; }
            set
            {
                if (SetProperty(ref _popupwidth, value))
                    RaisePropertyChanged(nameof(PopupWidth));
            }
        }
        public double? PopupHeight
        {
            get { return _popupheight; }
            set
            {
                if (SetProperty(ref _popupheight, value))
                    RaisePropertyChanged(nameof(PopupHeight));
            }
        }       
        /// <summary>
        /// Filtering happens only when the value actually changes.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));
                    try
                    {
                        // Matches Name against the search text case-insensitively by upper-casing
                        // both. For example, "van" matches "Kiểm tra Van". A new collection is
                        // assigned so the Items setter notifies the view, while CurItems keeps the
                        // full list. A null search text or a null Name throws, and the catch
                        // leaves Items as it was.
                        Items = new ObservableCollection<JalmeBex_T_MaintainStep>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        public JalmeBex_T_Product Product
        {
            get { return _product; }
            set
            {
                if (SetProperty(ref _product, value))
                    RaisePropertyChanged(nameof(Product));
            }
        }
        public JalmeBex_T_MaintainPhase MaintainPhase
        {
            get { return _maintainphase; }
            set
            {
                if (SetProperty(ref _maintainphase, value))
                    RaisePropertyChanged(nameof(MaintainPhase));
            }
        }
        public JalmeBex_T_MaintainStep Item
        {
            get { return _item; }
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged(nameof(Item));
            }
        }
        public JalmeBex_T_MaintainStep SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }
        public ObservableCollection<JalmeBex_T_MaintainStep> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }
        /// <summary>
        /// Holds the same step instances as Items before filtering, so an item removed or added
        /// here is the same object that appears in Items.
        /// </summary>
        public ObservableCollection<JalmeBex_T_MaintainStep> CurItems
        {
            get { return _curItems; }
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged(nameof(CurItems));
            }
        }

        public ICommand LoadDataCommand
        {
            get
            {
                // Each read of a command property returns a new Command instance. The IsBusy check
                // drops a load request while a load or save is running.
                return new Command(async (e) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        var varpercent = 0.75;
                        // Dividing by Density turns pixels into device-independent units. For
                        // example, a 1080 by 2340 pixel screen at density 3 gives a height of 2340
                        // / 3 × 0.75 = 585 and a width of 1080 / 3 × 0.75 = 270.
                        PopupHeight = (mainDisplayInfo.Height / density) * varpercent;
                        PopupWidth = (mainDisplayInfo.Width / density) * varpercent;
                        PageTitle = MaintainPhase.Name;
                        Item = new JalmeBex_T_MaintainStep();
                        // Clears whatever Items currently holds, which may be a search-filtered
                        // collection.
                        Items.Clear();
                        IEnumerable<JalmeBex_T_MaintainStep> items = await DataStore.GetItemsAsync();
                        IsBusy = false;
                        foreach (var item in items)
                        {
                            // Skips steps that belong to another store or another phase.
                            if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;
                            if (item.IdMaintainPhase != MaintainPhase.Id) continue;
                            // Resets each kept step to the unchosen look: a blank checkbox icon, a
                            // white colour, and the extra details hidden.
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            Items.Add(item);
                        }
                        // LINQ OrderBy is stable, so the second sort orders by StepOrder and keeps
                        // name order among equal StepOrder values. For example, (B,1), (A,2),
                        // (A,1) becomes (A,1), (B,1), (A,2).
                        Items = new ObservableCollection<JalmeBex_T_MaintainStep>(Items.OrderBy(s => s.Name).OrderBy(s => s.StepOrder).ToList());
                        // CurItems becomes a separate collection over the same sorted instances.
                        CurItems = new ObservableCollection<JalmeBex_T_MaintainStep>(Items);
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                    }
                    finally { IsBusy = false; }
                });
            }
        }

        [Obsolete]
        public ICommand ChooseMaintainStepCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // The as cast makes SelectedItem null when the command parameter is not a
                    // step. All popups are then closed with animation.
                    JalmeBex_T_MaintainStep item = e as JalmeBex_T_MaintainStep;
                    SelectedItem = item;
                    await PopupNavigation.PopAllAsync(true);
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
                        // Gives a fresh Item to fill in. SaveCommand adds Item when its Id is
                        // Guid.Empty and updates it otherwise.
                        PageTitle = "Thêm bước bảo trì";
                        Item = new JalmeBex_T_MaintainStep();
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
                        PageTitle = "Chỉnh sửa bước bảo trì";
                        // Item and SelectedItem become the same object, so edits bound to Item
                        // show in the listed step even before saving.
                        Item = SelectedItem;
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
                    bool saved = false;
                    try
                    {
                        // An empty Id marks a step that the store has not stored yet.
                        if (Item.Id == Guid.Empty)
                        {
                            // A new step takes its shop, branch and organisation ids from the
                            // current store and its phase id from MaintainPhase.
                            Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                            Item.IdMaintainPhase = MaintainPhase.Id;
                            // The add counts as saved only when the returned step carries a
                            // non-empty Id.
                            JalmeBex_T_MaintainStep item = await DataStore.AddItemAsync(Item);
                            if (item.Id != Guid.Empty)
                            {
                                saved = true;
                                SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                                SelectedItem.ChosenColor = "White";
                                SelectedItem.IsDisplayExtra = false;
                                // The new step is appended to the end of both lists without
                                // re-sorting and regardless of the current search text.
                                Items.Add(item);
                                CurItems.Add(item);
                            }
                        }
                        else
                        {
                            // Updating needs only the store's boolean result; the list entry is
                            // then found again by Id.
                            bool kq = await DataStore.UpdateItemAsync(Item);
                            if (kq)
                            {
                                saved = true;
                                // After a successful update, Item and SelectedItem are pointed at
                                // the matching instance already in Items, so the bound list and
                                // the selection share one object. If no match is found, both
                                // become null, and the next line throws into the catch, which
                                // shows no alert because the step is already saved.
                                JalmeBex_T_MaintainStep t = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                SelectedItem = Item = t;
                                SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                                SelectedItem.ChosenColor = "White";
                                SelectedItem.IsDisplayExtra = false;
                            }
                        }
                        
                    }
                    catch (Exception)
                    {
                        // The alert appears only when the add or update did not complete. A
                        // failure after a successful save stays silent.
                        if (!saved)
                            await Application.Current.MainPage.DisplayAlert("Lỗi", "Không lưu được bước bảo trì", "OK");
                    }
                    finally { IsBusy = false; }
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
                        // The step is removed from the lists only after the store delete
                        // succeeds.
                        if (!await DataStore.DeleteItemAsync(SelectedItem.Id)) return;
                        // Removal is by object reference. This works in both lists because a
                        // search builds Items from the same instances that CurItems holds. A null
                        // SelectedItem throws before the store call, and the catch leaves both
                        // lists unchanged.
                        Items.Remove(SelectedItem);
                        CurItems.Remove(SelectedItem);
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
                        // Closes every open popup with animation; any error is ignored.
                        await PopupNavigation.PopAllAsync(true);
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
                        // The task returned by PopAsync is not awaited, so the try covers only
                        // exceptions thrown before that task is returned.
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
