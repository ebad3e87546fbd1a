/*
 * Drives a promotion screen: it loads the current store's promotions into a sorted, searchable
 * list, adds, edits and deletes single promotions through a data store, and saves a chosen
 * promotion together with its detail lines as one list record. Items is what the view shows, while
 * OrgItems keeps the full loaded set that SearchText filters from. AddCommand or EditCommand must
 * fill Item before SaveCommand runs, because SaveCommand picks add or update from whether Item.Id
 * is empty. SelectedItem is the shared target of edit, delete and the save action in
 * ChooseActionCommand, and the quantity and removal commands keep AddCartQuantity in step with
 * PromotionDetails.
 */
using Rg.Plugins.Popup.Services;
using sApp.Azures;
using sApp.DependencyServices;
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
using ZXing.Net.Mobile.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_PromotionViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_PromotionViewModel : ViewModelBase
    {
        #region Binding Variables

        // Page Binding
        readonly IToastService _toastService;
        readonly IBlueToothService _blueToothService;

        // Default Variables
        bool _isFirstLoad;
        string _pageTitle;
        JalmeBex_T_Promotion _item;
        JalmeBex_T_Promotion _selectedItem;
        string _searchText;
        ObservableCollection<JalmeBex_T_Promotion> _items;
        ObservableCollection<JalmeBex_T_Promotion> _orgitems;
        /// <summary>
        /// Every read calls DependencyService.Get, and when that yields null a new
        /// JalmeBex_PromotionDataStore is built, so callers get a store whether or not one was
        /// registered.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Promotion> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Promotion>>() ?? new JalmeBex_PromotionDataStore();
        /// <summary>
        /// Resolved the same way as DataStore, but for whole promotion-list records, and used only
        /// by the save action in ChooseActionCommand.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_PromotionList> DataStorePromotionList => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_PromotionList>>() ?? new JalmeBex_PromotionListDataStore();

        /// <summary>
        /// Nullable popup sizes stay null until LoadDataCommand first measures the display.
        /// </summary>
        double? _popupwidth;
        double? _popupheight;

        // Custom Variables
        string _addCartQuantity;
        /// <summary>
        /// Detail lines of the promotion being built; AddCartQuantity is recomputed from their
        /// Quantity values after each step or removal.
        /// </summary>
        ObservableCollection<JalmeBex_T_PromotionDetail> _promotiondetails;
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }

        /// <summary>
        /// Starts as an empty string rather than null, so the parameterless constructor leaves
        /// CallFrom empty.
        /// </summary>
        string _callFrom = "";
        #endregion
        #region Command Binding Variables
        #endregion

        #region Constructor
        /// <summary>
        /// Starts with empty Item, SelectedItem and lists so bindings and the commands never meet a
        /// null collection, and resolves the related view models and the toast service through
        /// DependencyService.
        /// </summary>
        public JalmeBex_PromotionViewModel()
        {
            this.Item = new JalmeBex_T_Promotion();
            this.SelectedItem = new JalmeBex_T_Promotion();
            this.Items = new ObservableCollection<JalmeBex_T_Promotion>();
            this.OrgItems = new ObservableCollection<JalmeBex_T_Promotion>();

            // Custom codes
            this.PromotionDetails = new ObservableCollection<JalmeBex_T_PromotionDetail>();
            this.VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            this.VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            this.VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            _toastService = DependencyService.Get<IToastService>();
        }
        /// <summary>
        /// Same setup as the parameterless constructor, except that CallFrom is first set through
        /// its property, so the change notice fires for it.
        /// </summary>
        public JalmeBex_PromotionViewModel(string _callFrom)
        {
            this.CallFrom = _callFrom;
            this.Item = new JalmeBex_T_Promotion();
            this.SelectedItem = new JalmeBex_T_Promotion();
            this.Items = new ObservableCollection<JalmeBex_T_Promotion>();
            this.OrgItems = new ObservableCollection<JalmeBex_T_Promotion>();

            // Custom codes
            this.PromotionDetails = new ObservableCollection<JalmeBex_T_PromotionDetail>();
            this.VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            this.VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            this.VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            _toastService = DependencyService.Get<IToastService>();
        }
        #endregion
        #region Binding Fields and Events
        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set
            {
                // The change notice is raised only when SetProperty reports that the value
                // changed; every property below follows this same pattern.
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged(() => IsFirstLoad);
                }
            }
        }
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
        public double? PopupWidth
        {
            get { return _popupwidth; }
            set
            {
                if (SetProperty(ref _popupwidth, value))
                {
                    RaisePropertyChanged(() => PopupWidth);
                }
            }
        }
        public double? PopupHeight
        {
            get { return _popupheight; }
            set
            {
                if (SetProperty(ref _popupheight, value))
                {
                    RaisePropertyChanged(() => PopupHeight);
                }
            }
        }
        /// <summary>
        /// Binding Search
        /// </summary>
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
                        // Each new text rebuilds Items from OrgItems, matching Name
                        // case-insensitively anywhere in the string; for example, "sale" keeps
                        // "Summer SALE". If a Name or the text is null, the exception is swallowed
                        // and Items stays as it was.
                        this.Items = new ObservableCollection<JalmeBex_T_Promotion>(OrgItems.Where(x => (x.Name).ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }
        public JalmeBex_T_Promotion Item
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
        public JalmeBex_T_Promotion SelectedItem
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
        public ObservableCollection<JalmeBex_T_Promotion> Items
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
        public ObservableCollection<JalmeBex_T_Promotion> OrgItems
        {
            get { return _orgitems; }
            set
            {
                if (SetProperty(ref _orgitems, value))
                {
                    RaisePropertyChanged(() => OrgItems);
                }
            }
        }

        public ObservableCollection<JalmeBex_T_PromotionDetail> PromotionDetails
        {
            get { return _promotiondetails; }
            set
            {
                if (SetProperty(ref _promotiondetails, value))
                {
                    RaisePropertyChanged(() => PromotionDetails);
                }
            }
        }
        public string AddCartQuantity
        {
            get { return _addCartQuantity; }
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                {
                    RaisePropertyChanged(() => AddCartQuantity);
                }
            }
        }
        #endregion

        #region Binding Command
        public ICommand LoadDataCommand
        {
            get
            {
                // The IsBusy check drops a second load that starts while one is still running.
                return new Command(async (e) =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    try
                    {
                        var metrics = DeviceDisplay.MainDisplayInfo;
                        var density = metrics.Density;
                        double setPopup = 0.75;
                        // Sizes the popup to 75% of the screen in device-independent units; for
                        // example, a height of 1920 pixels at density 3 gives 640, so PopupHeight
                        // becomes 480.
                        PopupHeight = ((metrics.Height / density) * setPopup);
                        PopupWidth = ((metrics.Width / density) * setPopup);

                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        // IsBusy is cleared as soon as the fetch returns, before the list is
                        // filtered, and the finally block clears it again.
                        IsBusy = false;
                        foreach (var item in items)
                        {
                            // Only promotions of the current store are kept, each reset to an
                            // unchecked, white, collapsed look.
                            if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                            {
                                item.ChosenCaption = IconFont.CheckboxBlankOutline;
                                item.ChosenColor = "White";
                                item.IsDisplayExtra = false;
                                Items.Add(item);
                            }
                        }

                        // Items is replaced by a copy sorted by Name, and OrgItems is taken from
                        // that sorted copy so that later searches keep the same order.
                        this.Items = new ObservableCollection<JalmeBex_T_Promotion>(Items.OrderBy(s => s.Name).ToList());
                        OrgItems = new ObservableCollection<JalmeBex_T_Promotion>(Items);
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
            }
        }
        [Obsolete]
        public ICommand ChoosePromotionCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // A parameter that is not a promotion sets SelectedItem to null; all open
                    // popups are then closed with animation.
                    JalmeBex_T_Promotion _item = e as JalmeBex_T_Promotion;
                    this.SelectedItem = _item;

                    // Pop all
                    await PopupNavigation.PopAllAsync(true);
                });
            }
        }
        public ICommand AddProductCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // Opens the product picker as a new page on the main navigation stack, passing
                    // "Tạo khuyến mãi" as its argument.
                    await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductChooseView("Tạo khuyến mãi"));
                });
            }
        }

        public ICommand DecreaseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    // The parameter may be a product or a return-order detail, so both casts are
                    // tried in turn; the one that does not match yields null and throws, and its
                    // empty catch lets the other block run.
                    try
                    {
                        JalmeBex_T_Product _curProduct = e as JalmeBex_T_Product;
                        // A quantity never steps below 1; for example, 2 becomes "1" in
                        // QuantityEx, while 1 is left unchanged.
                        if (_curProduct.Quantity >= 2)
                        {
                            _curProduct.QuantityEx = (_curProduct.Quantity - 1).ToString().ConvertToVNNumber();
                        }

                        // The total is taken from PromotionDetails, not from the item that was
                        // just stepped.
                        AddCartQuantity = PromotionDetails.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                    }
                    catch { }

                    try
                    {
                        JalmeBex_T_ReturnOrderDetailEx _curProduct = e as JalmeBex_T_ReturnOrderDetailEx;
                        if (_curProduct.Quantity >= 2)
                        {
                            _curProduct.QuantityEx = (_curProduct.Quantity - 1).ToString().ConvertToVNNumber();
                        }

                        AddCartQuantity = PromotionDetails.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                    }
                    catch { }
                });
            }
        }
        public ICommand IncreaseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        JalmeBex_T_Product _curProduct = e as JalmeBex_T_Product;
                        // No upper bound is checked; 5 becomes "6" in QuantityEx.
                        _curProduct.QuantityEx = (_curProduct.Quantity + 1).ToString().ConvertToVNNumber();
                        AddCartQuantity = PromotionDetails.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                    }
                    catch { }

                    try
                    {
                        JalmeBex_T_ReturnOrderDetailEx _curProduct = e as JalmeBex_T_ReturnOrderDetailEx;
                        _curProduct.QuantityEx = (_curProduct.Quantity + 1).ToString().ConvertToVNNumber();
                        // This branch passes 1 to ConvertToVNNumber, unlike the other total
                        // calculations in this class.
                        AddCartQuantity = PromotionDetails.Sum(x => x.Quantity).ToString().ConvertToVNNumber(1);
                    }
                    catch { }
                });
            }
        }
        public ICommand DeleteItemCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        var item = e as JalmeBex_T_PromotionDetail;
                        // A parameter that is not a promotion detail casts to null, and Remove
                        // then finds nothing; the total is recomputed either way.
                        this.PromotionDetails.Remove(item);

                        AddCartQuantity = PromotionDetails.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                    }
                    catch { }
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
                        this.PageTitle = "Thêm đơn vị";
                        // A fresh promotion has an empty Id, which steers SaveCommand to the add
                        // branch.
                        this.Item = new JalmeBex_T_Promotion();
                    }
                    catch (Exception ex)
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
                        this.PageTitle = "Chỉnh sửa đơn vị";
                        // Item and SelectedItem now point at the same object, so edits made in the
                        // form show on the listed entry before it is saved.
                        this.Item = this.SelectedItem;

                    }
                    catch (Exception ex)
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
                    // Guarded by IsBusy like LoadDataCommand, so a double tap cannot save twice.
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    try
                    {
                        // An empty Id marks a new promotion, which is stamped with the current
                        // store's shop, branch and organisation before it is added.
                        if (Item.Id == default(Guid))
                        {
                            Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                            var result = await DataStore.AddItemAsync(Item);
                            // Success is judged by the returned entity having an Id; only then is
                            // the page popped and the result appended to both lists, at the end
                            // and not in name order.
                            if (result.Id != default(Guid))
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                Items.Add(result);
                                OrgItems.Add(result);
                            }

                        }
                        else
                        {
                            var result = await DataStore.UpdateItemAsync(Item);
                            // After an update, the promotion is looked up again in Items by Id and
                            // its display fields are reset. If it is not found, SelectedItem
                            // becomes null, the next line throws, and the empty catch ends the
                            // save with IsBusy cleared in finally.
                            if (result == true)
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                this.Item = this.SelectedItem = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                                this.SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                                this.SelectedItem.ChosenColor = "White";
                                this.SelectedItem.IsDisplayExtra = false;
                            }
                        }

                    }
                    catch (Exception ex)
                    {

                    }
                    finally
                    {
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
                        // The promotion leaves both local lists before the delete request is sent,
                        // so it stays off screen even if that request throws.
                        Items.Remove(this.SelectedItem);
                        OrgItems.Remove(this.SelectedItem);
                        var resp = await DataStore.DeleteItemAsync(SelectedItem.Id);
                    }
                    catch (Exception ex)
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
                        // Closes every open popup with animation, and any failure is ignored.
                        await PopupNavigation.PopAllAsync(true);
                    }
                    catch (Exception ex)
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
                        // PopAsync is not awaited, so the catch sees only exceptions thrown before
                        // its task is returned.
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand ChooseActionCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // Offers save, clear and refresh. A null result leaves at once, and the cancel
                    // text "Đóng" matches no branch, so it also does nothing.
                    string action = await App.Current.MainPage.DisplayActionSheet("Xử lý chương trình", "Đóng", null, "Lưu chương trình", "Xóa danh sách", "Làm mới");

                    if (action == null)
                    {
                        // Close
                        return;
                    }

                    if (action.Equals("Lưu chương trình"))
                    {
                        JalmeBex_T_PromotionList promotionlist = new JalmeBex_T_PromotionList();
                        try
                        {
                            promotionlist.PromotionDetails = new List<JalmeBex_T_PromotionDetail>();
                            // Every current detail line is stamped with the current store's ids
                            // and gathered into the list record.
                            foreach (var item in PromotionDetails)
                            {
                                var promotiondetail = item;
                                // Each detail is stamped with the current store's ids. Its other
                                // fields are kept as chosen.
                                promotiondetail.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                                promotiondetail.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                                promotiondetail.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                                promotionlist.PromotionDetails.Add(promotiondetail);
                            }

                            DateTime datetimenow = DateTime.Now;
                            // The header of the record is SelectedItem itself, so the creation
                            // time and store ids written next are set on that object.
                            promotionlist.Promotion = SelectedItem;
                            promotionlist.Promotion.CreationDate = datetimenow;
                            // The text form is day-month-year with 24-hour time.
                            promotionlist.Promotion.CreationDateEx = datetimenow.ToString("dd-MM-yyyy HH:mm:ss");

                            promotionlist.Promotion.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            promotionlist.Promotion.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            promotionlist.Promotion.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                            var result = await DataStorePromotionList.AddItemAsync(promotionlist);
                            // Selection and detail lines are reset only when ReturnCode is exactly
                            // "Thành công"; any other code leaves everything in place and shows no
                            // message.
                            if (result.ReturnCode == "Thành công")
                            {
                                SelectedItem = new JalmeBex_T_Promotion();
                                PromotionDetails = new ObservableCollection<JalmeBex_T_PromotionDetail>();
                                _toastService.ShortAlert("Lưu chương trình thành công");
                            }
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            // A failure during save shows the exception message as a short toast.
                            _toastService.ShortAlert(ex.Message);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                    else if (action.Equals("Xóa danh sách"))
                    {
                        // Clears the detail lines in place and keeps the same collection, while
                        // SelectedItem stays chosen.
                        PromotionDetails.Clear();
                    }
                    else if (action.Equals("Làm mới"))
                    {
                        // Refresh also drops the chosen promotion, leaving an empty promotion with
                        // an empty Id.
                        SelectedItem = new JalmeBex_T_Promotion();
                        PromotionDetails.Clear();
                    }
                });
            }
        }
        #endregion
    }
}
