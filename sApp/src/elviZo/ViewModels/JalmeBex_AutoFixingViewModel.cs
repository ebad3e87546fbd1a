/*
 * View model for repair records that loads them from a data store, keeps only those belonging to
 * the current store, and lists them sorted by name. CurItems holds the full loaded list and Items
 * is the list on screen, which SearchText rebuilds from CurItems. Add and Edit prepare Item, Save
 * inserts or updates it depending on whether its Id is Guid.Empty, and Delete removes SelectedItem
 * from the store and from both lists. A scan command fills ScanQR from a camera scan, and an
 * action sheet clears the note or the product fields. LoadDataCommand and SaveCommand share the
 * IsBusy flag, so only one of them runs at a time.
 */
using elviZo.Azures;
using elviZo.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using ZXing.Net.Mobile.Forms;
using Rg.Plugins.Popup.Services;
namespace elviZo.ViewModels
{
    /// <summary>
    /// Property change notification and the IsBusy flag come from ViewModelBase.
    /// </summary>
    public class JalmeBex_AutoFixingViewModel : ViewModelBase
    {
        #region [ Property ]
        private bool _isFirstLoad;
        private string _pageTitle;
        private JalmeBex_T_AutoFixing _item;
        private JalmeBex_T_AutoFixing _selectedItem;
        private string _searchText;
        /// <summary>
        /// Items may hold a filtered subset of CurItems, but it holds the same record objects, not
        /// copies.
        /// </summary>
        private ObservableCollection<JalmeBex_T_AutoFixing> _items;
        /// <summary>
        /// Filled by LoadDataCommand with the sorted records of the current store; SearchText
        /// always filters from this list, never from Items.
        /// </summary>
        private ObservableCollection<JalmeBex_T_AutoFixing> _curItems;
        /// <summary>
        /// Both popup sizes stay null until LoadDataCommand computes them.
        /// </summary>
        private double? _popupwidth;
        private double? _popupheight;

        private string _scanQR;
        private string _productname;
        private string _customername;
        private string _note;
        /// <summary>
        /// Set only by the constructor that takes a caller name.
        /// </summary>
        private string _callFrom = "";

        #endregion

        #region [ Constructors ]
        /// <summary>
        /// Item and SelectedItem start as empty records, so the commands that read them have an
        /// object before any record is chosen.
        /// </summary>
        public JalmeBex_AutoFixingViewModel()
        {

            Item = new JalmeBex_T_AutoFixing();
            SelectedItem = new JalmeBex_T_AutoFixing();

            Items = new ObservableCollection<JalmeBex_T_AutoFixing>();
            CurItems = new ObservableCollection<JalmeBex_T_AutoFixing>();

            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();

            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();

        }

        /// <summary>
        /// The parameter hides the field of the same name, so the value is stored through the
        /// CallFrom property.
        /// </summary>
        public JalmeBex_AutoFixingViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_AutoFixing();
            SelectedItem = new JalmeBex_T_AutoFixing();

            Items = new ObservableCollection<JalmeBex_T_AutoFixing>();
            CurItems = new ObservableCollection<JalmeBex_T_AutoFixing>();

            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();

            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
        }
        #endregion

        #region [ Models, Services, Properties ]
        /// <summary>
        /// The store is resolved on every access. When no implementation is registered, a new
        /// JalmeBex_AutoFixingDataStore is created each time.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_AutoFixing> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_AutoFixing>>() ?? new JalmeBex_AutoFixingDataStore();

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }

        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }

        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }


        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                // RaisePropertyChanged runs only when SetProperty reports that the value changed;
                // the other properties follow the same pattern.
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged("IsFirstLoad");
                }
            }
        }
        
        public string ScanQR
        {
            get => _scanQR;
            set
            {
                if (SetProperty(ref _scanQR, value))
                {
                    RaisePropertyChanged("ScanQR");
                }
            }
        }
        public string ProductName
        {
            get => _productname;
            set
            {
                if (SetProperty(ref _productname, value))
                {
                    RaisePropertyChanged("ProductName");
                }
            }
        }
        public string CustomerName
        {
            get => _customername;
            set
            {
                if (SetProperty(ref _customername, value))
                {
                    RaisePropertyChanged("CustomerName");
                }
            }
        }
        public string Note
        {
            get => _note;
            set
            {
                if (SetProperty(ref _note, value))
                {
                    RaisePropertyChanged("Note");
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

        /// <summary>
        /// Each change filters CurItems by Name, ignoring case by upper-casing both sides, so "ab"
        /// matches "Cab". A null search text or a record with a null Name throws inside the try,
        /// and Items keeps its previous contents.
        /// </summary>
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
                        Items = new ObservableCollection<JalmeBex_T_AutoFixing>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception) { }
                }
            }
        }
        /// <summary>
        /// The record that SaveCommand inserts or updates.
        /// </summary>
        public JalmeBex_T_AutoFixing Item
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
        /// <summary>
        /// The record chosen in the list; EditCommand and DeleteCommand act on it.
        /// </summary>
        public JalmeBex_T_AutoFixing SelectedItem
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
        public ObservableCollection<JalmeBex_T_AutoFixing> Items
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
        public ObservableCollection<JalmeBex_T_AutoFixing> CurItems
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

        #endregion

        #region [ ICommand Action ]

        /// <summary>
        /// Scan Product.
        /// </summary>
        public ICommand ScanProductCommand => new Command(async (e) =>
        {
            // The result handler is attached after the scanner page has been pushed.
            try
            {
                // Open the scanner page
                var scanner = new ZXingScannerPage();
                scanner.Title = "Chọn sản phẩm sửa chữa";
                await Application.Current.MainPage.Navigation.PushAsync(scanner);
                bool scanned = false;
                scanner.OnScanResult += (result) => // on result of scan
                {
                    // Stops the camera on the first result, but results already raised can still
                    // arrive.
                    scanner.IsScanning = false;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Only the first result sets the fields and pops the page, so the page is
                        // popped once.
                        if (scanned) return;
                        scanned = true;

                        ScanQR = result.Text; // sets the scanned text
                        // The product and customer names are fixed texts, whatever code was
                        // scanned.
                        ProductName = "Sản phẩm A";
                        CustomerName = "Công ty Mẫu";
                        await App.Current.MainPage.Navigation.PopAsync();  // close the scanner page and go back
                    });
                };
            }
            catch (Exception) { }
        });

        /// <summary>
        /// Thao tác trên đơn sửa chữa
        /// </summary>
        public ICommand ChooseActionCommand => new Command(async (e) =>
        {
            // Thao tác tiếp theo
            var action = await Application.Current.MainPage.DisplayActionSheet("Xử lý công việc"
                                            , "Đóng", null
                                            , "Lưu công việc", "Làm lại", "Xóa công việc"
                                            );

            // A null result ends the command. The close button's text matches none of the options,
            // so choosing it changes nothing.
            if (action == null) return;
            if (action.Equals("Lưu công việc"))
            {

            }
            else if (action.Equals("Làm lại"))
            {
                // The second option clears only Note. The third option also clears the product and
                // customer names, but ScanQR is left as it is.
                Note = "";
            }
            else if (action.Equals("Xóa công việc"))
            {
                ProductName = "";
                CustomerName = "";
                Note = "";
            }
        });

        /// <summary>
        /// Load dữ liệu.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            // Returns at once while another load or save is running.
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                Xamarin.Essentials.DisplayInfo display = DeviceDisplay.MainDisplayInfo;
                var density = display.Density;

                // The popup is three quarters of the screen in device-independent units. For
                // example, 1080 by 2340 pixels at density 3 gives 360 by 780, so the popup is 270
                // wide and 585 high.
                double popupScale = 3 / 4d;

                PopupHeight = (display.Height / density) * popupScale;
                PopupWidth = (display.Width / density) * popupScale;


                // Items is cleared in place before the fetch, so the list is empty while the fetch
                // runs.
                Items.Clear();

                var items = await DataStore.GetItemsAsync();
                // IsBusy is cleared as soon as the fetch returns, before the list is filled; the
                // catch and finally blocks clear it again.
                IsBusy = false;

                foreach (JalmeBex_T_AutoFixing item in items)
                {
                    // Only records whose IdShop equals the current store's Id are kept. Each
                    // record's selection state is reset to an unchecked icon, white and not
                    // expanded.
                    if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id) continue;

                    item.ChosenCaption = IconFont.CheckboxBlankOutline;
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;

                    Items.Add(item);
                }

                // Sorting.
                Items = new ObservableCollection<JalmeBex_T_AutoFixing>(Items.OrderBy(s => s.Name).ToList());
                // CurItems is a new collection that holds the same sorted record objects as Items.
                CurItems = new ObservableCollection<JalmeBex_T_AutoFixing>(Items);

            }
            catch (Exception ex)
            {
                IsBusy = false;
                await App.Current.MainPage.DisplayAlert("Lỗi", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }

        });

        [Obsolete]
        public ICommand ChooseAutoFixingCommand => new Command(async (e) =>
        {
            // With "as", a parameter that is not a record leaves SelectedItem null.
            JalmeBex_T_AutoFixing item = e as JalmeBex_T_AutoFixing;
            SelectedItem = item;
            // Closes every open popup after the choice.
            await PopupNavigation.PopAllAsync();
        });

        /// <summary>
        /// Thêm đơn vị
        /// </summary>
        public ICommand AddCommand => new Command(async (e)  =>
        {
            try
            {
                PageTitle = "Thêm đơn vị";
                // This new record has an empty Id, so SaveCommand adds it instead of updating it.
                Item = new JalmeBex_T_AutoFixing();
            }
            catch (Exception) { }
        });

        /// <summary>
        /// Sửa đơn vị
        /// </summary>
        public ICommand EditCommand => new Command(async (e)=>
        {
            try
            {
                PageTitle = "Chỉnh sửa đơn vị";
                // Item now refers to the listed record itself, not to a copy, so edits bound to
                // Item change that record before it is saved.
                Item = SelectedItem;
            }
            catch (Exception) { }
        });

        /// <summary>
        /// Lưu đơn vị
        /// </summary>
        public ICommand SaveCommand => new Command(async (e) =>
        {
            // Shares the IsBusy guard with LoadDataCommand, so a save cannot start during a load
            // and cannot start twice.
            if (IsBusy) return;

            IsBusy = true;

            try
            {
                // An Id of Guid.Empty means the record is new; any other Id is sent as an update.
                if (Item.Id == Guid.Empty)
                {
                    // Thêm mới đơn vị

                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                    // The record is stamped with the current store, branch and organization before
                    // it is added, and the store filter in LoadDataCommand depends on that stamp.
                    JalmeBex_T_AutoFixing result = await DataStore.AddItemAsync(Item);

                    // The page is closed and the record listed only when the store returned an
                    // assigned Id. The new record is appended to the end of Items and of
                    // CurItems.
                    if(result.Id != Guid.Empty)
                    {
                        await App.Current.MainPage.Navigation.PopAsync();
                        Items.Add(result);
                        CurItems.Add(result);
                    }
                }
                else
                {
                    // Cập nhật đơn vị
                    bool _result = await DataStore.UpdateItemAsync(Item);

                    // On success the page closes. The record with the same Id is then found in
                    // Items and set as both Item and SelectedItem, and its selection state is
                    // reset to unchecked, white and not expanded.
                    if (_result)
                    {
                        await App.Current.MainPage.Navigation.PopAsync();

                        Item = SelectedItem = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                        SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                        SelectedItem.ChosenColor = "White";
                        SelectedItem.IsDisplayExtra = false;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from either branch shows the same generic error alert. The finally
                // block then clears IsBusy.
                await App.Current.MainPage.DisplayAlert("Lỗi", "Không lưu được dữ liệu.", "OK");
            }
            finally
            {
                IsBusy = false;
            }
        });

        /// <summary>
        /// Xóa đơn vị
        /// </summary>
        public ICommand DeleteCommand => new Command(async (e) =>
        {
            try
            {
                // The record is removed from the lists only after the store reports the delete
                // succeeded.
                var toDelete = SelectedItem;
                if (await DataStore.DeleteItemAsync(toDelete.Id))
                {
                    Items.Remove(toDelete);
                    CurItems.Remove(toDelete);
                }
            }
            catch (Exception) { }
        });

        /// <summary>
        /// Closes every popup on the popup stack.
        /// </summary>
        [Obsolete]
        public ICommand ClosePopupCommand => new Command(async (e) =>
        {
            try
            {
                await PopupNavigation.PopAllAsync();
            }
            catch (Exception) { }
        });

        public ICommand CloseCommand => new Command((e) =>
        {
            try
            {
                // PopAsync is not awaited, so the command returns before the page has closed.
                App.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception) { }
        });
        #endregion
    }
}
