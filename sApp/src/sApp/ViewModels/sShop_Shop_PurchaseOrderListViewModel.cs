/*
 * Backs a purchase-order list screen. The loaders fetch orders from the data store, drop finished
 * ones, format each total and fill Items newest first. Add and Update set the Command string and
 * page title, point Item at SelectedItem and push an add or edit page. Save must run after one of
 * them, because it reads Command to decide whether to add or update Item through the store before
 * popping the page. IsBusy is shared by loading, saving and deleting, so any of these called while
 * another is running returns at once. RequestPaymentCommand builds a message from SelectedItem and
 * posts it as JSON over HTTP.
 */
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm;
using sApp.Mvvm.Commands;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_Shop_PurchaseOrderListViewModel))]

namespace sApp.ViewModels
{
    public class sShop_Shop_PurchaseOrderListViewModel : ViewModelBase
    {
        #region Khai báo data các biến Business.

        bool _isFirstLoad;
        public bool IsFirstLoad { get { return _isFirstLoad; } set { if (SetProperty(ref _isFirstLoad, value)) { RaisePropertyChanged(nameof(IsFirstLoad)); } } }

        string _pageTitle;
        public string PageTitle { get { return _pageTitle; } set { if (SetProperty(ref _pageTitle, value)) { RaisePropertyChanged(nameof(PageTitle)); } } }

        string _command;
        public string Command { get { return _command; } set { if (SetProperty(ref _command, value)) { RaisePropertyChanged(nameof(Command)); } } }

        string _tagQuantity;
        public string TagQuantity { get { return _tagQuantity; } set { if (SetProperty(ref _tagQuantity, value)) { RaisePropertyChanged(nameof(TagQuantity)); } } }
        string _tagCount;
        public string TagCount { get { return _tagCount; } set { if (SetProperty(ref _tagCount, value)) { RaisePropertyChanged(nameof(TagCount)); } } }

        sShop_V_PurchaseOrder _item;
        public sShop_V_PurchaseOrder Item { get { return _item; } set { if (SetProperty(ref _item, value)) { RaisePropertyChanged(nameof(Item)); } } }

        sShop_V_PurchaseOrder _selectedItem;
        public sShop_V_PurchaseOrder SelectedItem { get { return _selectedItem; } set { if (SetProperty(ref _selectedItem, value)) { RaisePropertyChanged(nameof(SelectedItem)); } } }

        ObservableCollection<sShop_V_PurchaseOrder> _items;
        public ObservableCollection<sShop_V_PurchaseOrder> Items { get { return _items; } set { if (SetProperty(ref _items, value)) { RaisePropertyChanged(nameof(Items)); } } }

        #endregion Khai báo data các biến Business.

        #region Manager IDataStore<sShop_V_PurchaseOrder>

        /// <summary>
        /// Expression-bodied, so it is evaluated on every read: it uses the registered store, or
        /// builds a new concrete store each time if none is registered.
        /// </summary>
        public sApp.Azures.sShop_IDataStore<sApp.Models.sShop_V_PurchaseOrder> DataStore => DependencyService.Get<sApp.Azures.sShop_IDataStore<sShop_V_PurchaseOrder>>() ?? new elviZo.Azures.sShop_PurchaseOrderDataStore();

        #endregion Manager IDataStore<sShop_V_PurchaseOrder>

        #region Manager Command

        public DelegateCommand FirstLoadCommand { get; }
        public DelegateCommand LoadCommand { get; }
        public DelegateCommand AddCommand { get; }
        public DelegateCommand UpdateCommand { get; }
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand DeleteCommand { get; }

        #endregion Manager Command

        #region Showdata

        public sShop_Shop_PurchaseOrderListViewModel()
        {
            // DelegateCommand calls the second delegate to decide whether the command can execute.
            FirstLoadCommand = new DelegateCommand(FirstLoad, CanFirstLoad);
            LoadCommand = new DelegateCommand(Load, CanLoad);
            AddCommand = new DelegateCommand(Add, CanUpdate);
            UpdateCommand = new DelegateCommand(Update, CanUpdate);
            SaveCommand = new DelegateCommand(Save, CanSave);
            DeleteCommand = new DelegateCommand(Delete, CanDelete);
            // All three start non-null, so bindings and the Items.Clear call in the loaders have
            // an object to work on before any data arrives.
            Item = new sShop_V_PurchaseOrder();
            SelectedItem = new sShop_V_PurchaseOrder();
            Items = new ObservableCollection<sShop_V_PurchaseOrder>();
        }

        private bool CanFirstLoad()
        {
            // FirstLoadCommand stays enabled only while IsFirstLoad is false.
            return !IsFirstLoad;
        }
        private bool CanLoad()
        {
            return true;
        }
        private bool CanAdd()
        {
            return true;
        }
        private bool CanUpdate()
        {
            return true;
        }

        private bool CanSave()
        {
            return true;
        }

        private bool CanDelete()
        {
            return true;
        }

        /// <summary>
        /// Differs from Load only in its filter: it tests the Status text, while Load tests the
        /// IsFinished flag.
        /// </summary>
        private async void FirstLoad()
        {
            // A second call while a load, save or delete is running returns without doing
            // anything.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // Clearing first keeps repeated loads from adding the same orders twice.
                Items.Clear();
                var _items = await DataStore.GetItemsAsync();

                foreach (var m in _items)
                {
                    // Orders whose Status contains this text are skipped. Each kept order gets
                    // IsDisplayExtra set to false and a formatted TotalAmountEx string.
                    if (m.Status.Contains("Hoàn thành") == false)
                    {
                        m.IsDisplayExtra = false;
                        m.TotalAmountEx = m.TotalAmount.ToString().ConvertToVNNumber();
                        Items.Add(m);

                    }
                }

                // Assigning a new collection, instead of sorting in place, raises a change on
                // Items so bound views pick up the sorted list. DateTime.Parse uses the current
                // culture. If it throws, the catch leaves the filtered but unsorted list in place.
                Items = new ObservableCollection<sShop_V_PurchaseOrder>(Items.OrderByDescending(x => DateTime.Parse(x.OrderDateEx)));
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Runs even after an exception, so a failed load does not block later loads, saves
                // or deletes.
                IsBusy = false;
            }
        }

        private async void Load()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                Items.Clear();
                var _items = await DataStore.GetItemsAsync();

                foreach (var m in _items)
                {
                    // Keeps only orders whose IsFinished value is false.
                    if (m.IsFinished.Value == false)
                    {
                        m.IsDisplayExtra = false;
                        m.TotalAmountEx = m.TotalAmount.ToString().ConvertToVNNumber();
                        Items.Add(m);

                    }
                }

                Items = new ObservableCollection<sShop_V_PurchaseOrder>(Items.OrderByDescending(x => DateTime.Parse(x.OrderDateEx)));
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void Add()
        {
            try
            {
                Command = "Add";
                PageTitle = "Thêm đơn hàng";

                Item = SelectedItem;

                // The add page gets no argument. Save later reads the order from Item, together
                // with Command.
                await Application.Current.MainPage.Navigation.PushAsync(new sShop_PurchaseOrderAddView());
            }
            catch (Exception ex)
            {
            }
        }

        private async void Update()
        {
            try
            {
                Command = "Update";
                PageTitle = "Chỉnh sửa đơn hàng";

                Item = SelectedItem;

                // The edit page receives Item, which Save later sends to UpdateItemAsync.
                await Application.Current.MainPage.Navigation.PushAsync(new sShop_PurchaseOrderEditView(Item));
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Branches on the Command set by Add or Update. Any other value, including null before
        /// either has run, does nothing.
        /// </summary>
        private async void Save()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                if (Command == "Add")
                {
                    sShop_V_PurchaseOrder _item = await DataStore.AddItemAsync(Item);

                    // A null result from the store leaves Items unchanged and the page open.
                    if (_item != null)
                    {
                        Items.Add(_item);

                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
                else if (Command == "Update")
                {
                    bool _bool = await DataStore.UpdateItemAsync(Item);

                    // On success the edit page is popped. Items is not reloaded here.
                    if (_bool == true)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();

                        var _item = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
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
        }

        #endregion Showdata

        #region Subscriptions

        private async void AzureMakeOrderMessageReceived(AzureMakeOrderMessage newMessage)
        {
        }

        private System.IDisposable _messageSubscription;

        #endregion

        #region Send Message
        private System.Net.Http.HttpClient _httpClient;
        public void Send(AzureMakeOrderMessage message)
        {
            // A new HttpClient is created on each call and kept in the field.
            _httpClient = new System.Net.Http.HttpClient();

            var json = Newtonsoft.Json.JsonConvert.SerializeObject(message);

            // The serialized message is sent as StringContent. The call is not awaited, so Send
            // returns before any response arrives.
            _httpClient.PostAsync("https://notify-hub.example/api/SendMessage", new System.Net.Http.StringContent(json));
        }

        /// <summary>
        /// The getter builds a new Command on every read. SelectedItem is read when the command
        /// executes, and IdVendor.Value needs a vendor id to be present.
        /// </summary>
        public System.Windows.Input.ICommand RequestPaymentCommand => new Command(e =>
        {
            AzureMakeOrderMessage message = new AzureMakeOrderMessage
            {
                IdOrder = SelectedItem.Id,
                IdCustomer = SelectedItem.IdVendor.Value,
                PartnerName = SelectedItem.Vendor,
                TagArray = "",
                Action = "RequestPayment",
                Timestamp = DateTimeOffset.Now
            };

            Send(message);
        });
        #endregion
        Guid _id;
        async void Delete()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                // Deletes by SelectedItem.Id. The object is removed from Items only when the store
                // reports success.
                bool _result = await DataStore.DeleteItemAsync(SelectedItem.Id);

                if (_result == true)
                {
                    Items.Remove(SelectedItem);
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
