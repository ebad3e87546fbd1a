/*
 * Lists the staff of the current store, lets the user add, edit and delete them, and serves as a
 * staff picker popup for two other view models. LoadDataCommand fetches every staff entry from
 * DataStore, keeps the current store's ones sorted by name, and puts them in both Items and
 * OrgItems. SearchText then rebuilds Items from OrgItems. AddCommand and EditCommand prepare Item
 * and PageTitle before pushing the edit page, and SaveCommand on that page adds or updates Item.
 * ChooseStaffCommand reads CallFrom to decide whether the chosen entry becomes the assignee of the
 * error-fix view model's selected entry or the staff of the user view model's selected user.
 */
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_StaffViewModel))]

namespace elviZo.ViewModels
{
    public class JalmeBex_StaffViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved once in each constructor and used for the short alerts shown after an
        /// assignment.
        /// </summary>
        private readonly IToastService _toastService;
        bool _isFirstLoad;
        string _pageTitle;
        private JalmeBex_T_Staff _item;
        private JalmeBex_T_Staff _selectedItem;
        private string _searchText;
        private ObservableCollection<JalmeBex_T_Staff> _items;
        private ObservableCollection<JalmeBex_T_Staff> _orgitems;
        private JalmeBex_T_ErrorFix _errorcollect;
        private string _callFrom = "";
        private double? _popupwidth;
        private double? _popupheight;
        /// <summary>
        /// DependencyService builds the registered instance through this constructor. The other
        /// view models are resolved here once, so these references stay fixed for the life of this
        /// instance.
        /// </summary>
        public JalmeBex_StaffViewModel()
        {
            Item = new JalmeBex_T_Staff();
            SelectedItem = new JalmeBex_T_Staff();
            ErrorFix = new JalmeBex_T_ErrorFix();
            Items = new ObservableCollection<JalmeBex_T_Staff>();
            OrgItems = new ObservableCollection<JalmeBex_T_Staff>();
            VmJalmeBex_ReceiveViewModel = DependencyService.Get<ViewModels.JalmeBex_ReceiveOrderViewMode>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<ViewModels.JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<sApp.ViewModels.JalmeBex_ErrorFixViewModel>();
            VmJalmeBex_UserViewModel = DependencyService.Get<sApp.ViewModels.JalmeBex_UserViewModel>();
            _toastService = DependencyService.Get<IToastService>();
        }

        /// <summary>
        /// Same setup as the parameterless constructor, with CallFrom set first; unlike that
        /// constructor, it leaves ErrorFix unset.
        /// </summary>
        public JalmeBex_StaffViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_Staff();
            SelectedItem = new JalmeBex_T_Staff();
            Items = new ObservableCollection<JalmeBex_T_Staff>();
            OrgItems = new ObservableCollection<JalmeBex_T_Staff>();
            VmJalmeBex_ReceiveViewModel = DependencyService.Get<ViewModels.JalmeBex_ReceiveOrderViewMode>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<ViewModels.JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<sApp.ViewModels.JalmeBex_ErrorFixViewModel>();
            VmJalmeBex_UserViewModel = DependencyService.Get<JalmeBex_UserViewModel>();
            _toastService = DependencyService.Get<IToastService>();
        }

        /// <summary>
        /// Resolved again on every access; when no store is registered, a new JalmeBex_StaffDataStore
        /// is created each time.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Staff> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Staff>>() ?? new JalmeBex_StaffDataStore();
        /// <summary>
        /// Like DataStore, this is resolved again on every access, with a new
        /// JalmeBex_ErrorFixDataStore as the fallback.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ErrorFix> DataStoreErrorFix => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ErrorFix>>() ?? new JalmeBex_ErrorFixDataStore();
        /// <summary>
        /// These four references are filled in the constructors and read by ChooseStaffCommand,
        /// which writes into their selected entries.
        /// </summary>
        public ViewModels.JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public ViewModels.JalmeBex_ReceiveOrderViewMode VmJalmeBex_ReceiveViewModel { get; set; }
        public sApp.ViewModels.JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }
        public JalmeBex_UserViewModel VmJalmeBex_UserViewModel { get; set; }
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
        /// <summary>
        /// Selects the branch in ChooseStaffCommand. The default empty string matches neither
        /// compared value, so choosing a staff entry then only sets SelectedItem.
        /// </summary>
        public string CallFrom
        {
            get => _callFrom;
            set
            {
                if (SetProperty(ref _callFrom, value)) { RaisePropertyChanged(nameof(CallFrom)); }
            }
        }
        /// <summary>
        /// Set by LoadDataCommand in device-independent units; PopupHeight is computed the same
        /// way.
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

        /// <summary>
        /// Filtering is a case-insensitive substring match on Name, done by upper-casing both
        /// sides. For example, "an" matches "Lan" and "ANH". An empty string matches every entry,
        /// because Contains("") is true. Items is replaced by a new collection, so after any search
        /// it is no longer the same object as OrgItems. Any exception, such as a null text or a
        /// null Name, is caught here and leaves Items as it was.
        /// </summary>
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
                        Items = new ObservableCollection<JalmeBex_T_Staff>(OrgItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }
        public JalmeBex_T_Staff Item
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
        public JalmeBex_T_Staff SelectedItem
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
        public JalmeBex_T_ErrorFix ErrorFix
        {
            get => _errorcollect;
            set
            {
                if (SetProperty(ref _errorcollect, value))
                {
                    RaisePropertyChanged(nameof(Item));
                }
            }
        }
        /// <summary>
        /// The list the view shows. Searching and loading replace it with a new collection;
        /// SaveCommand and DeleteCommand change it in place.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Staff> Items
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
        /// <summary>
        /// The unfiltered source that SearchText filters from. It is only refreshed by
        /// LoadDataCommand and by the add branch of SaveCommand.
        /// </summary>
        public ObservableCollection<JalmeBex_T_Staff> OrgItems
        {
            get => _orgitems;
            set
            {
                if (SetProperty(ref _orgitems, value))
                {
                    RaisePropertyChanged(nameof(OrgItems));
                }
            }
        }
        /// <summary>
        /// Each access builds a new Command. The IsBusy check drops a call that arrives while a
        /// load is still running, and finally always clears IsBusy.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
                {
                    if (IsBusy) { return; }
                    IsBusy = true;
                    try
                    {
                        var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                        var density = mainDisplayInfo.Density;
                        // The popup takes 75% of each screen side. For example, a 1080 x 2340
                        // pixel screen at density 3 is 360 x 780 units, which gives a 270 x 585
                        // popup.
                        var height = 0.75;
                        PopupHeight = (mainDisplayInfo.Height / density) * height;
                        PopupWidth = (mainDisplayInfo.Width / density) * height;
                        // A fresh collection is made first so the loop below adds to an empty
                        // list, not to the previous load or a search result.
                        Items = new ObservableCollection<JalmeBex_T_Staff>();
                        var tmpstaffItems = await DataStore.GetItemsAsync();
                        foreach (var item in tmpstaffItems)
                        {
                            // Only staff of the store held in JalmeBexAppUserInfo.CurStore are kept,
                            // and entries without a shop are dropped. Every entry is reset to the
                            // unchecked look before it is shown.
                            if (item.IdShop != null && item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                            {
                                item.ChosenCaption = IconFont.CheckboxBlankOutline;
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                Items.Add(item);
                            }
                        }
                        // After a load, both properties point to the same sorted collection.
                        // SaveCommand relies on this when it checks OrgItems != Items.
                        OrgItems = Items = new ObservableCollection<JalmeBex_T_Staff>(Items.OrderBy(s => s.Name));
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                );

        [Obsolete]
        public ICommand ChooseStaffCommand => new Command(async (e) =>
                {
                    try
                    {
                        // A parameter that is not a staff entry gives null here. The first branch
                        // then throws on SelectedItem.Name, and the catch shows the failure toast.
                        SelectedItem = e as JalmeBex_T_Staff;
                        if (CallFrom == "Giao việc")
                        {
                            var tmpMess = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Công việc được giao cho " + SelectedItem.Name + "?", "Đóng", null, "Đồng ý");
                            // Only the accept button's text goes on. Any other result, null or the
                            // cancel text, leaves the error entry untouched.
                            if (tmpMess == null) { return; }
                            else
                            {

                                if (tmpMess == "Đồng ý")
                                {
                                    // tmpOldItem is the same object as the selected error entry,
                                    // so the assignments below change it directly. The five values
                                    // are copied first so they can be written back if the server
                                    // update fails.
                                    JalmeBex_T_ErrorFix tmpOldItem = VmJalmeBex_ErrorFixViewModel.SelectedItem;
                                    var oldAsignPerson = tmpOldItem.IdAsignPerson;
                                    var oldFixPerson = tmpOldItem.IdFixPerson;
                                    var oldAsignDate = tmpOldItem.AsignDate;
                                    var oldAsignDateEx = tmpOldItem.AsignDateEx;
                                    var oldFixStatus = tmpOldItem.IdFixStatus;
                                    VmJalmeBex_ErrorFixViewModel.SelectedItem.IdAsignPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                                    VmJalmeBex_ErrorFixViewModel.SelectedItem.IdFixPerson = SelectedItem.Id;
                                    VmJalmeBex_ErrorFixViewModel.SelectedItem.AsignDate = DateTime.Now;
                                    // Formatted from the date just set, e.g. 05-03-2024 14:07:09
                                    // style day-month-year with a 24-hour clock.
                                    VmJalmeBex_ErrorFixViewModel.SelectedItem.AsignDateEx = VmJalmeBex_ErrorFixViewModel.SelectedItem.AsignDate?.ToString("dd-MM-yyyy HH:mm:ss");

                                    VmJalmeBex_ErrorFixViewModel.SelectedItem.IdFixStatus = 0;

                                    bool result = await DataStoreErrorFix.UpdateItemAsync(VmJalmeBex_ErrorFixViewModel.SelectedItem);
                                    if (result)
                                    {
                                        // The local lists are only moved when the server update
                                        // succeeds. The popup closes either way; after a failed
                                        // update the edited fields are put back on the object.
                                        VmJalmeBex_ErrorFixViewModel.ErrorWait2AsignItems.Remove(tmpOldItem);
                                        VmJalmeBex_ErrorFixViewModel.ErrorWait2ConfirmItems.Add(VmJalmeBex_ErrorFixViewModel.SelectedItem);
                                        _toastService.ShortAlert("Giao việc thành công");
                                    }
                                    else
                                    {
                                        tmpOldItem.IdAsignPerson = oldAsignPerson;
                                        tmpOldItem.IdFixPerson = oldFixPerson;
                                        tmpOldItem.AsignDate = oldAsignDate;
                                        tmpOldItem.AsignDateEx = oldAsignDateEx;
                                        tmpOldItem.IdFixStatus = oldFixStatus;
                                        _toastService.ShortAlert("Giao việc không thành công");
                                    }

                                    // Closes every open popup, including the staff picker itself.
                                    await PopupNavigation.PopAllAsync();
                                }
                            }
                        }
                        else if (CallFrom == "Người dùng")
                        {
                            // Only the in-memory user is changed here; nothing is sent to a store
                            // from this branch.
                            VmJalmeBex_UserViewModel.SelectedItem.IdPerson = SelectedItem.Id;
                            VmJalmeBex_UserViewModel.SelectedItem.Staff = SelectedItem.Name;
                            await PopupNavigation.PopAllAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Shown for an exception from either branch, including the user branch.
                        _toastService.ShortAlert("Giao việc không thành công");
                    }
                }
                ,
                (c) => true
                );
        /// <summary>
        /// A new Item has an empty Guid Id, which SaveCommand takes as the sign of a new entry.
        /// </summary>
        public ICommand AddCommand => new Command(async (e) =>
                {
                    try
                    {
                        PageTitle = "Thêm nhân viên";
                        Item = new JalmeBex_T_Staff();
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_StaffEditView());
                    }
                    catch (Exception ex)
                    {

                    }
                }
                );
        /// <summary>
        /// Item becomes the same object as SelectedItem, so edits on the edit page change the list
        /// entry right away, even before saving.
        /// </summary>
        public ICommand EditCommand => new Command(async (e) =>
                {
                    try
                    {
                        PageTitle = "Chỉnh sửa nhân viên";
                        Item = SelectedItem;
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_StaffEditView());
                    }
                    catch (Exception ex)
                    {

                    }
                }
                );

        /// <summary>
        /// Acts on SelectedItem, not on the command parameter. After a search, Items is a separate
        /// collection from OrgItems, so the entry is only removed from the shown list.
        /// </summary>
        public ICommand DeleteCommand => new Command(async (e) =>
                {
                    try
                    {
                        // The row is removed from the view only when the server delete succeeds.
                        if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                            Items.Remove(SelectedItem);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                );
        /// <summary>
        /// An empty Guid Id means add, and any other Id means update. In both branches the edit
        /// page is popped only after the store reports success.
        /// </summary>
        public ICommand SaveCommand => new Command(async (e) =>
            {
                if (IsBusy) { return; }
                IsBusy = true;
                try
                {
                    if (Item.Id == new Guid())
                    {
                        // New entries are tied to the shop, branch and org of
                        // JalmeBexAppUserInfo.CurStore, so the filter in LoadDataCommand will keep
                        // them on the next load.
                        Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                        Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                        Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                        var result = await DataStore.AddItemAsync(Item);
                        // The store's returned entry is taken as created only when it carries a
                        // non-empty Id; otherwise the page stays open.
                        if (result.Id != new Guid())
                        {

                            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

                            Items.Add(result);
                            // Items is a filtered copy after a search; OrgItems needs the entry too.
                            if (OrgItems != Items) OrgItems.Add(result);
                        }
                    }
                    else
                    {
                        var result = await DataStore.UpdateItemAsync(Item);

                        if (result)
                        {
                            await Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();

                            // Looks up the shown entry by Id. If it is not in Items (for example,
                            // because a search filtered it out), null is assigned, and the next
                            // line throws into the catch.
                            var updatedItem = Items.Where(s => s.Id == Item.Id).FirstOrDefault();

                            Item = updatedItem;
                            SelectedItem = updatedItem;

                            // Resets the entry to the unchecked look that LoadDataCommand gives
                            // every entry.
                            SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                            SelectedItem.ChosenColor = "White";
                            SelectedItem.IsDisplayExtra = false;

                        }
                    }

                    // finally still runs after this return, so IsBusy is cleared on every path.
                    return;
                }
                catch (Exception ex)
                {

                }
                finally
                {
                    IsBusy = false;
                }
            }
            );
        /// <summary>
        /// Opens the department picker as a popup that scales in from the right and out to the
        /// left.
        /// </summary>
        [Obsolete]
        public ICommand ChooseDepartmentCommand => new Command(async (e) =>
        {
            try
            {
                sApp.Views.JalmeBex_DepartmentChooseView popupPage = new sApp.Views.JalmeBex_DepartmentChooseView();
                Rg.Plugins.Popup.Animations.ScaleAnimation sa = new Rg.Plugins.Popup.Animations.ScaleAnimation();
                sa.PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right;
                sa.PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left;
                popupPage.Animation = sa;
                await PopupNavigation.PushAsync(popupPage);
            }
            catch (Exception ex)
            {

            }
        }
        );

        /// <summary>
        /// Opens the staff title picker with the same animation as the department picker.
        /// </summary>
        [Obsolete]
        public ICommand ChooseStaffTitleCommand => new Command(async (e) =>
        {
            try
            {
                JalmeBex_StaffTitleChooseView popupPage = new JalmeBex_StaffTitleChooseView();
                Rg.Plugins.Popup.Animations.ScaleAnimation sa = new Rg.Plugins.Popup.Animations.ScaleAnimation();
                sa.PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Right;
                sa.PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Left;
                popupPage.Animation = sa;
                await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(popupPage);
            }
            catch (Exception ex)
            {

            }
        }
        );
        /// <summary>
        /// Closes every open popup, not just the top one.
        /// </summary>
        [Obsolete]
        public ICommand ClosePopupCommand => new Command(async (e) =>
                {
                    try
                    {
                        await PopupNavigation.PopAllAsync();
                    }
                    catch (Exception ex)
                    {

                    }
                }
                );

        /// <summary>
        /// Pops the current page from the main page's navigation stack, such as leaving the edit
        /// page without saving.
        /// </summary>
        public ICommand CloseCommand => new Command(e =>
        {
            try
            {
                Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {

            }
        }
        );
    }
}
