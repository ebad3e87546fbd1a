/*
 * Runs the client's sales-order screens, with two flows. The new-order flow builds on CartProducts
 * and Customer. The edit flow builds on DetailItems and CustomerForEdit for an existing
 * SelectedItem. List commands read orders from the receive-order store and keep only those owned
 * by the current client. Detail loads go through DataStoreReceiveOrderDetailEx, and saves send an
 * order header plus detail lines to the receive-order-list store. PageTitle also works as mode
 * state: the print actions set it, and PrintAndSaveOrder reads it to decide which cart to reset
 * before printing over Bluetooth. IsEditLoaded lets each detail load run once, until
 * ViewDetailCommand, EditCommand or a print action clears it.
 */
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
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_Client_ReceiveOrderViewModel))]

namespace sApp.ViewModels
{
    public class sStore_Client_ReceiveOrderViewModel : ViewModelBase
    {

        #region THUOCTINH
        /// <summary>
        /// Each read of these three store properties calls DependencyService.Get again. When no
        /// implementation is registered, it builds a fresh store, so no store object is kept
        /// between reads.
        /// </summary>
        public sStore_IDataStore<sStore_T_User> DataStore => DependencyService.Get<sStore_IDataStore<sStore_T_User>>() ?? new sApp.Azures.sStore_T_UserDataStore();
        public sStore_IDataStore<sStore_T_ReceiveOrder> DataStoreReceiveOrder => DependencyService.Get<sStore_IDataStore<sStore_T_ReceiveOrder>>() ?? new sStore_ReceiveOrderDataStore();
        public sStore_IDataStore<sStore_T_ReceiveOrderList> DataStoreReceiveOrderList => DependencyService.Get<sStore_IDataStore<sStore_T_ReceiveOrderList>>() ?? new sStore_ReceiveOrderListDataStore();
        /// <summary>
        /// A concrete store created once per view model, not resolved as a service. Its
        /// GetItemsAsync takes an order id, two formatted time strings and a mode string.
        /// </summary>
        public sStore_ReceiveOrderDetailExDataStore DataStoreReceiveOrderDetailEx = new sStore_ReceiveOrderDetailExDataStore();

        /// <summary>
        /// Both services are resolved once in the constructor from DependencyService.
        /// </summary>
        private readonly IToastService _toastService;
        private readonly IBlueToothService _blueToothService;

        private ObservableCollection<sStore_T_ReceiveOrder> _items;

        public ObservableCollection<sStore_T_ReceiveOrder> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }
        private string _pageTitle;
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }

        private ObservableCollection<sStore_T_Product> _products;

        /// <summary>
        /// CartProducts is backed by _productCart, declared further down, not by _products;
        /// Products has its own field.
        /// </summary>
        public ObservableCollection<sStore_T_Product> CartProducts
        {
            get => _productCart;
            set
            {
                if (SetProperty(ref _productCart, value))
                    RaisePropertyChanged(nameof(CartProducts));
            }
        }

        public ObservableCollection<sStore_T_Product> Products
        {
            get => _products;
            set
            {
                if (SetProperty(ref _products, value))
                    RaisePropertyChanged(nameof(Products));
            }
        }

        private ObservableCollection<sStore_T_Product> _productCart;

        private string _editCartQuantity;
        private sStore_T_ReceiveOrder _selectedItem;
        private string _addCartQuantity;
        private string _totalAmount;
        private sStore_T_Product _selectedProduct;
        private sStore_T_Customer _customer;
        private ObservableCollection<sStore_T_ReceiveOrder> _curItems;
        private ObservableCollection<sStore_T_ReceiveOrderDetailEx> _detailItems;
        private sStore_T_ReceiveOrderDetailEx _selectedDetailItem;
        private sStore_T_Customer _customerForEdit;
        private sStore_Table _table;
        private sStore_Table _tableForEdit;
        private string _orderNo;

        /// <summary>
        /// Table and TableForEdit are only stored and notified here; no command in this class reads
        /// them.
        /// </summary>
        public sStore_Table Table
        {
            get => _table;
            set
            {
                if (SetProperty(ref _table, value))
                    RaisePropertyChanged(nameof(Table));
            }

        }

        public sStore_Table TableForEdit
        {
            get => _tableForEdit;
            set
            {
                if (SetProperty(ref _tableForEdit, value))
                    RaisePropertyChanged(nameof(TableForEdit));
            }

        }

        /// <summary>
        /// The key that LoadOrderCommand passes to GetItemAsync to fetch a single order into
        /// SelectedItem.
        /// </summary>
        public string OrderNo
        {
            get => _orderNo;
            set
            {
                if (SetProperty(ref _orderNo, value))
                    RaisePropertyChanged(nameof(OrderNo));
            }

        }

        /// <summary>
        /// Owner of a new order. After a successful save it is replaced by a placeholder whose Name
        /// is exactly the text the save checks reject, so a customer must be chosen again.
        /// </summary>
        public sStore_T_Customer Customer
        {
            get => _customer;
            set
            {
                if (SetProperty(ref _customer, value))
                    RaisePropertyChanged(nameof(Customer));
            }

        }

        /// <summary>
        /// Owner used by the edit flow. LoadEditDataCommand fills it from SelectedItem, and the
        /// edit save and print actions read its Id as the order owner.
        /// </summary>
        public sStore_T_Customer CustomerForEdit
        {
            get => _customerForEdit;
            set
            {
                if (SetProperty(ref _customerForEdit, value))
                    RaisePropertyChanged(nameof(CustomerForEdit));
            }

        }

        public sStore_T_Product SelectedProduct
        {
            get => _selectedProduct;
            set
            {
                if (SetProperty(ref _selectedProduct, value))
                    RaisePropertyChanged(nameof(SelectedProduct));
            }
        }

        /// <summary>
        /// Text total of Quantity over CartProducts. Increase, Decrease and Delete recompute it,
        /// and a successful new-order save or payment sets it back to "0".
        /// </summary>
        public string AddCartQuantity
        {
            get => _addCartQuantity;
            set
            {
                if (SetProperty(ref _addCartQuantity, value))
                    RaisePropertyChanged(nameof(AddCartQuantity));
            }
        }

        /// <summary>
        /// Text total of Quantity over DetailItems, kept the same way as AddCartQuantity but for
        /// the edit flow.
        /// </summary>
        public string EditCartQuantity
        {
            get => _editCartQuantity;
            set
            {
                if (SetProperty(ref _editCartQuantity, value))
                    RaisePropertyChanged(nameof(EditCartQuantity));
            }
        }


        public sStore_T_ReceiveOrder SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public ObservableCollection<sStore_T_ReceiveOrderDetailEx> DetailItems
        {
            get => _detailItems;
            set
            {
                if (SetProperty(ref _detailItems, value))
                    RaisePropertyChanged(nameof(DetailItems));
            }
        }

        public ObservableCollection<sStore_T_ReceiveOrder> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged(nameof(CurItems));
            }
        }

        /// <summary>
        /// Nullable, but every check compares with true, so null behaves as "not loaded" just like
        /// false.
        /// </summary>
        private bool? _isEditLoaded = false;
        private ObservableCollection<ReceiveShipmentDetail> _shipmentInfoCollection;

        public bool? IsEditLoaded
        {
            get => _isEditLoaded;
            set
            {
                if (SetProperty(ref _isEditLoaded, value))
                    RaisePropertyChanged(nameof(IsEditLoaded));
            }
        }

        /// <summary>
        /// Set only by LoadEditDataCommand, as the sum of PriceIn times Quantity over DetailItems.
        /// </summary>
        public string TotalAmount
        {
            get => _totalAmount;
            set
            {
                if (SetProperty(ref _totalAmount, value))
                    RaisePropertyChanged(nameof(TotalAmount));
            }
        }

        public sStore_T_ReceiveOrderDetailEx SelectedDetailItem
        {
            get => _selectedDetailItem;
            set
            {
                if (SetProperty(ref _selectedDetailItem, value))
                    RaisePropertyChanged(nameof(SelectedDetailItem));
            }
        }

        public ObservableCollection<ReceiveShipmentDetail> ShipmentInfoCollection
        {
            get => _shipmentInfoCollection;
            set
            {
                if (SetProperty(ref _shipmentInfoCollection, value))
                    RaisePropertyChanged(nameof(ShipmentInfoCollection));
            }
        }
        #endregion

        #region METHOD

        /// <summary>
        /// Gives SelectedItem and SelectedProduct empty objects so commands that dereference them
        /// do not hit null before a selection is made. It also creates the collections that later
        /// commands Clear, Add to and Sum over.
        /// </summary>
        public sStore_Client_ReceiveOrderViewModel()
        {
            SelectedItem = new sStore_T_ReceiveOrder();
            SelectedProduct = new sStore_T_Product();

            Items = new ObservableCollection<sStore_T_ReceiveOrder>();

            DetailItems = new ObservableCollection<sStore_T_ReceiveOrderDetailEx>();

            CartProducts = new ObservableCollection<sStore_T_Product>();


            _toastService = DependencyService.Get<IToastService>();
            _blueToothService = DependencyService.Get<IBlueToothService>();
        }


        /// <summary>
        /// Each read of a command property builds a new Command. This one only sets the new-order
        /// title, which AddProductCommand and PrintAndSaveOrder compare against.
        /// </summary>
        public ICommand InitOrderCommand =>
            new Command(async e =>
            {
                if (IsBusy) return;

                IsBusy = true;

                try
                {
                    PageTitle = "Đặt đơn bán hàng";
                }
                catch (Exception ex)
                {
                }
                finally
                {
                    IsBusy = false;
                }
            });



        public ICommand LoadDataCommand =>
            new Command(async e =>
            {
                if (IsBusy) return;

                IsBusy = true;

                // SelectedItem is reset to an empty order before the fetch, so a selection from an
                // earlier visit does not survive a reload.
                SelectedItem = new sStore_T_ReceiveOrder() { };
                try
                {
                    var items = await DataStoreReceiveOrder.GetItemsAsync();
                    Items = new ObservableCollection<sStore_T_ReceiveOrder>();
                    foreach (var item in items)
                    {
                        // Keeps only orders whose owner id equals the current client's id; every
                        // other fetched order is dropped.
                        if (sStoreAppUserInfo.CurClient.Id == item.IdProductOwner)
                        {
                            Items.Add(item);
                        }
                    }
                    // Replaces Items with a copy sorted by OrderDate, newest first, so bindings
                    // see the sorted list. If the fetch or filter throws, the catch is silent and
                    // Items keeps whatever was added so far.
                    Items = new ObservableCollection<sStore_T_ReceiveOrder>(Items.OrderByDescending(s => s.OrderDate));
                }

                catch (Exception)
                {

                }
                finally
                {
                    IsBusy = false;
                }

            });


        public ICommand LoadPrintDataCommand =>
            new Command(async e =>
            {
                // Skips the reload once details are loaded. ViewDetailCommand, EditCommand or the
                // print actions must reset IsEditLoaded before this runs again.
                if (IsEditLoaded == true) return;

                if (IsBusy) return;

                IsBusy = true;


                try
                {
                    // Passes the selected order's id, the current time formatted twice as
                    // day-month-year with a 24-hour clock, and the mode string "group" to the
                    // detail store.
                    var items = await DataStoreReceiveOrderDetailEx.GetItemsAsync(SelectedItem.Id, DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"), DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"), "group");
                    // Cleared in place rather than replaced, so the collection instance bound by
                    // the view stays the same.
                    DetailItems.Clear();
                    foreach (var item in items)
                    {
                        // Copies only the display fields (Code, Name, Quantity, Unit). IdProduct
                        // and PriceIn stay unset here, unlike in LoadEditDataCommand.
                        sStore_T_ReceiveOrderDetailEx dt = new sStore_T_ReceiveOrderDetailEx();
                        dt.ChosenColor = "White";
                        dt.IsDisplayExtra = false;
                        dt.Code = item.Code;
                        dt.Name = item.Name;
                        dt.Quantity = item.Quantity;
                        dt.Unit = item.Unit;
                        DetailItems.Add(dt);
                    }
                    IsEditLoaded = true;
                }

                catch (Exception)
                {
                    IsEditLoaded = false;
                }
                finally
                {
                    // The finally block sets IsEditLoaded to true even after the catch set it to
                    // false, so a failed load is not retried until something resets the flag.
                    IsEditLoaded = true;
                    IsBusy = false;
                }

            });


        /// <summary>
        /// Same load as the print data plus product id and price; it also switches the title to
        /// edit mode and fills the edit customer and totals.
        /// </summary>
        public ICommand LoadEditDataCommand =>
            new Command(async e =>
            {
                if (IsEditLoaded == true) return;

                if (IsBusy) return;

                IsBusy = true;
                // Sets the edit title that AddProductCommand checks to open the product chooser in
                // edit mode.
                PageTitle = "Chỉnh sửa đơn hàng";

                try
                {
                    var items = await DataStoreReceiveOrderDetailEx.GetItemsAsync(SelectedItem.Id, DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"), DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss"), "group");
                    DetailItems.Clear();
                    foreach (var item in items)
                    {
                        sStore_T_ReceiveOrderDetailEx dt = new sStore_T_ReceiveOrderDetailEx();
                        dt.ChosenColor = "White";
                        dt.IsDisplayExtra = false;
                        dt.Code = item.Code;
                        dt.Name = item.Name;
                        dt.Quantity = item.Quantity;
                        dt.Unit = item.Unit;
                        dt.IdProduct = item.IdProduct;
                        dt.PriceIn = item.PriceIn;
                        DetailItems.Add(dt);
                    }
                    // SelectedItem.IdProductOwner must have a value. Otherwise this throws, the
                    // catch swallows it, and the totals below are not refreshed.
                    if (CustomerForEdit == null)
                        CustomerForEdit = new sStore_T_Customer();
                    CustomerForEdit.Id = SelectedItem.IdProductOwner.Value;
                    CustomerForEdit.Name = SelectedItem.CustomerName;
                    CustomerForEdit.Phone = SelectedItem.CustomerPhone;
                    // Example: lines of 2 at 15000 and 1 at 5000 give 2×15000 + 1×5000 = 35000
                    // before ConvertToVNNumber formats it; EditCartQuantity would be 3.
                    TotalAmount = DetailItems.Sum(x => x.PriceIn * x.Quantity).ToString().ConvertToVNNumber();
                    EditCartQuantity = DetailItems.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
                    IsEditLoaded = true;
                }

                catch (Exception)
                {
                    IsEditLoaded = false;
                }
                finally
                {
                    IsEditLoaded = true;
                    IsBusy = false;
                }

            });

        public ICommand AddCustomerCommand =>
           new Command(async e =>
           {
               try
               {
                   // Navigation errors are swallowed, so a failed push shows nothing to the user.
                   await Application.Current.MainPage.Navigation.PushAsync(new sStore_CustomerView("Chọn khách hàng"));
               }
               catch (Exception) { }
           });

        public ICommand AddProductCommand =>
           new Command(async e =>
           {
               // Matches only the title set by LoadEditDataCommand. Any other PageTitle, including
               // the one set by the edit print action, opens the chooser in new-order mode.
               if (PageTitle == "Chỉnh sửa đơn hàng")
               {
                   await Application.Current.MainPage.Navigation.PushAsync(new sStore_ProductChooseView("Chỉnh sửa đơn bán hàng"));
               }
               else
               {
                   await Application.Current.MainPage.Navigation.PushAsync(new sStore_ProductChooseView("Đặt đơn bán hàng"));
               }
           });


        /// <summary>
        /// The parameter is either a cart product or a detail line. Each try block casts with as;
        /// for the other type the cast gives null, the dereference throws and the catch swallows
        /// it, so only the matching collection and total change.
        /// </summary>
        public ICommand DecreaseCommand =>
           new Command(e =>
           {
               try
               {
                   var productCart = e as sStore_T_Product;
                   // Quantity never drops below 1 here: 3 becomes 2, and 1 stays 1. Removing a
                   // line needs DeleteItemCommand.
                   if (productCart.Quantity >= 2)
                   {
                       productCart.Quantity -= 1;
                   }
                   var totalCount = CartProducts.Sum(x => x.Quantity);

                   AddCartQuantity = totalCount.ToString().ConvertToVNNumber();
               }
               catch
               {

               }

               try
               {
                   var detailCart = e as sStore_T_ReceiveOrderDetailEx;
                   if (detailCart.Quantity >= 2)
                   {
                       detailCart.Quantity -= 1;
                   }
                   var totalCount = DetailItems.Sum(x => x.Quantity);

                   EditCartQuantity = totalCount.ToString().ConvertToVNNumber();
               }
               catch
               {

               }

           });

        /// <summary>
        /// Uses the same dual cast as DecreaseCommand. Quantity has no upper bound, and the total
        /// is recomputed over the whole collection after each step.
        /// </summary>
        public ICommand IncreaseCommand =>
            new Command(e =>
            {
                try
                {
                    var productCart = e as sStore_T_Product;
                    productCart.Quantity += 1;
                    var totalCount = CartProducts.Sum(x => x.Quantity);
                    AddCartQuantity = totalCount.ToString().ConvertToVNNumber();
                }
                catch
                {

                }
                try
                {
                    var detailCart = e as sStore_T_ReceiveOrderDetailEx;
                    detailCart.Quantity += 1;
                    var totalCount = DetailItems.Sum(x => x.Quantity);
                    EditCartQuantity = totalCount.ToString().ConvertToVNNumber();
                }
                catch
                {

                }

            });

        /// <summary>
        /// Removing a null of the other type finds nothing and returns false, so both totals are
        /// recomputed but only the collection holding the item changes.
        /// </summary>
        public ICommand DeleteItemCommand =>
           new Command(async e =>
           {
               try
               {
                   var productCart = e as sStore_T_Product;
                   CartProducts.Remove(productCart);
                   AddCartQuantity = CartProducts.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
               }
               catch
               {

               }
               try
               {
                   var detailCart = e as sStore_T_ReceiveOrderDetailEx;
                   DetailItems.Remove(detailCart);
                   EditCartQuantity = DetailItems.Sum(x => x.Quantity).ToString().ConvertToVNNumber();
               }
               catch
               {

               }
           });



        public ICommand ChooseActionCommand =>
            new Command(async e =>
            {
                // Pressing the cancel button returns its own text, which matches none of the three
                // branches below, so nothing happens.
                var SelectedAction = await Application.Current.MainPage.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, new string[] { "Ghi nhận đơn hàng", "In phiếu và thanh toán", "Xóa danh sách" });

                if (SelectedAction == null)
                    return;

                if (SelectedAction.Equals("Ghi nhận đơn hàng"))
                {
                    Guid currentId = new Guid();

                    // The placeholder name checked here is the same text written into Customer
                    // after a successful save, so an unchosen customer is rejected.
                    if(Customer == null || Customer.Name == "Tên khách hàng")
                    {
                        _toastService.ShortAlert("Hãy chọn khách hàng. Hãy thử lại");
                        return;
                    }

                    // An empty cart is rejected here before anything is built.
                    if (CartProducts.Count() < 1)
                    {
                        _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                        return;
                    }

                    sStore_T_ReceiveOrderList receiveList = new sStore_T_ReceiveOrderList();

                    try
                    {
                        receiveList.ReceiveOrderDetailList = new List<sStore_T_ReceiveOrderDetailEx> { };


                        // The chained assignment copies Customer.Id into currentId on each pass.
                        // The cart was checked to be non-empty, so after the loop currentId holds
                        // the customer id used as the header's owner.
                        foreach (var pr in CartProducts)
                        {
                            // Amount is computed per line, for example 3 × 12000 = 36000.
                            var detail = new sStore_T_ReceiveOrderDetailEx
                            {
                                IdProductOwner = currentId = Customer.Id,
                                IdProduct = pr.Id,
                                Tag = "",
                                PriceIn = pr.PriceIn,
                                Quantity = pr.Quantity,
                                Amount = pr.PriceIn * pr.Quantity,

                            };
                            receiveList.ReceiveOrderDetailList.Add(detail);
                        }

                        var currentDateTime = DateTime.Now;

                        // OrderNo is a literal S followed by year-to-second digits of the current
                        // time, so two orders saved in the same second get the same number.
                        receiveList.ReceiveOrder = new sStore_T_ReceiveOrder
                        {
                            Id = new Guid(),
                            OrderNo = currentDateTime.ToString("SyyyyMMddHHmmss"),
                            IsExpanded = false,
                            IsFinished = false,
                            CreationDate = currentDateTime,
                            CreationDateEx = currentDateTime.ToString("dd-MM-yyyy HH:mm:ss"),
                            OrderDate = currentDateTime,
                            OrderDateEx = currentDateTime.ToString("dd-MM-yyyy HH:mm:ss"),

                            IdReturnPerson = sStoreAppUserInfo.CurUser.IdPerson,
                            IdProductOwner = currentId
                        };



                        // Only the exact success text counts as saved. Any other ReturnCode leaves
                        // the cart and customer in place and shows no message.
                        var result = await DataStoreReceiveOrderList.AddItemAsync(receiveList);
                        if (result.ReturnCode == "Thành công")
                        {
                            CartProducts = new ObservableCollection<sStore_T_Product>();
                            IsBusy = false;



                            // Resets the customer to the placeholder that the validation above
                            // rejects.
                            Customer = new sStore_T_Customer();
                            Customer.Name = "Tên khách hàng";
                            Customer.Phone = "Số diện thoại";

                            AddCartQuantity = "0";
                            _toastService.ShortAlert("Ghi nhận đơn hàng thành công");
                        }

                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        _toastService.ShortAlert(ex.Message);
                    }
                    finally
                    {
                        IsBusy = false;
                    }


                }

                // Saves the same way as the branch above but leaves the cart in place;
                // PrintAndSaveOrder clears it after payment.
                if (SelectedAction.Equals("In phiếu và thanh toán"))
                {
                    Guid currentId = new Guid();

                    if (Customer == null || Customer.Name == "Tên khách hàng" )
                    {
                        _toastService.ShortAlert("Hãy chọn khách hàng. Hãy thử lại");
                        return;
                    }

                    if (CartProducts.Count() < 1)
                    {
                        _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                        return;
                    }

                    sStore_T_ReceiveOrderList receiveList = new sStore_T_ReceiveOrderList();

                    try
                    {
                        receiveList.ReceiveOrderDetailList = new List<sStore_T_ReceiveOrderDetailEx> { };


                        foreach (var pr in CartProducts)
                        {
                            var detail = new sStore_T_ReceiveOrderDetailEx
                            {
                                IdProductOwner = currentId = Customer.Id,
                                IdProduct = pr.Id,
                                Tag = "",
                                PriceIn = pr.PriceIn,
                                Quantity = pr.Quantity,
                                Amount = pr.PriceIn * pr.Quantity,

                            };
                            receiveList.ReceiveOrderDetailList.Add(detail);
                        }

                        var currentDateTime = DateTime.Now;

                        receiveList.ReceiveOrder = new sStore_T_ReceiveOrder
                        {
                            Id = new Guid(),
                            OrderNo = currentDateTime.ToString("SyyyyMMddHHmmss"),
                            IsExpanded = false,
                            IsFinished = false,
                            CreationDate = currentDateTime,
                            CreationDateEx = currentDateTime.ToString("dd-MM-yyyy HH:mm:ss"),
                            OrderDate = currentDateTime,
                            OrderDateEx = currentDateTime.ToString("dd-MM-yyyy HH:mm:ss"),

                            IdReturnPerson = sStoreAppUserInfo.CurUser.IdPerson,
                            IdProductOwner = currentId
                        };



                        var result = await DataStoreReceiveOrderList.AddItemAsync(receiveList);
                        if (result.ReturnCode == "Thành công")
                        {
                            // Clearing IsEditLoaded lets the print load run again for the order
                            // returned by the store. The new-order title tells PrintAndSaveOrder
                            // which cart to reset.
                            IsEditLoaded = false;
                            SelectedItem = result.ReceiveOrder;
                            PageTitle = "Đặt đơn bán hàng";
                        }

                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        _toastService.ShortAlert(ex.Message);
                    }
                    finally
                    {
                        IsBusy = false;
                    }


                }
                // Empties the cart in place.
                if (SelectedAction.Equals("Xóa danh sách"))
                {
                    CartProducts.Clear();
                }
            });

        /// <summary>
        /// Edit flow. Saves DetailItems against the existing SelectedItem.Id, with CustomerForEdit
        /// as owner.
        /// </summary>
        public ICommand ChooseEditActionCommand =>
            new Command(async e =>
            {
                var SelectedAction = await Application.Current.MainPage.DisplayActionSheet("Xử lý đơn hàng", "Đóng", null, new string[] { "Ghi nhận đơn hàng", "In phiếu và thanh toán", "Xóa danh sách" });

                if (SelectedAction == null)
                    return;

                // The action strings differ, so at most one of the three branches runs. This one
                // also zeroes the edit total.
                if (SelectedAction.Equals("Xóa danh sách"))
                {
                    DetailItems.Clear();
                    EditCartQuantity = "0";
                }

                if (SelectedAction.Equals("Ghi nhận đơn hàng"))
                {
                    // The edit flow repeats the new-order checks against CustomerForEdit and
                    // DetailItems.
                    Guid currentId = new Guid();

                    if (CustomerForEdit == null || CustomerForEdit.Name == "Tên khách hàng")
                    {
                        _toastService.ShortAlert("Hãy chọn khách hàng. Hãy thử lại");
                        return;
                    }

                    if (DetailItems.Count() < 1)
                    {
                        _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                        return;
                    }

                    sStore_T_ReceiveOrderList receiveList = new sStore_T_ReceiveOrderList();

                    try
                    {
                        receiveList.ReceiveOrderDetailList = new List<sStore_T_ReceiveOrderDetailEx> { };


                        // Unlike the new-order flow, Code and Name are copied onto each line as
                        // well, taken from the loaded detail rather than a product.
                        foreach (var pr in DetailItems)
                        {


                            var detail = new sStore_T_ReceiveOrderDetailEx
                            {
                                IdProductOwner = currentId = CustomerForEdit.Id,
                                IdProduct = pr.IdProduct,
                                Code = pr.Code,
                                Name = pr.Name,
                                Tag = "",
                                PriceIn = pr.PriceIn,
                                Quantity = pr.Quantity,
                                Amount = pr.PriceIn * pr.Quantity,

                            };
                            receiveList.ReceiveOrderDetailList.Add(detail);
                        }

                        // Reusing SelectedItem.Id targets the existing order. OrderNo and the
                        // creation and order dates are kept from that order.
                        receiveList.ReceiveOrder = new sStore_T_ReceiveOrder
                        {
                            Id = SelectedItem.Id,
                            OrderNo = SelectedItem.OrderNo,
                            IsExpanded = false,
                            IsFinished = false,
                            CreationDate = SelectedItem.CreationDate,
                            CreationDateEx = SelectedItem.CreationDateEx,
                            OrderDate = SelectedItem.OrderDate,
                            OrderDateEx = SelectedItem.OrderDateEx,

                            IdReturnPerson = sStoreAppUserInfo.CurUser.IdPerson,
                            IdProductOwner = currentId
                        };



                        var result = await DataStoreReceiveOrderList.AddItemAsync(receiveList);
                        if (result.ReturnCode == "Thành công")
                        {
                            // After a successful edit save, the edit cart, customer and total are
                            // reset, and the page is popped below.
                            DetailItems = new ObservableCollection<sStore_T_ReceiveOrderDetailEx>();



                            CustomerForEdit = new sStore_T_Customer();
                            CustomerForEdit.Name = "Tên khách hàng";
                            CustomerForEdit.Phone = "Số diện thoại";

                            EditCartQuantity = "0";
                            _toastService.ShortAlert("Ghi nhận đơn hàng thành công");
                            await Application.Current.MainPage.Navigation.PopAsync();
                        }

                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        _toastService.ShortAlert(ex.Message);
                    }
                    finally
                    {
                        IsBusy = false;
                    }


                }

                if (SelectedAction.Equals("In phiếu và thanh toán"))
                {
                    Guid currentId = new Guid();

                    if (CustomerForEdit == null || CustomerForEdit.Name == "Tên khách hàng")
                    {
                        _toastService.ShortAlert("Hãy chọn khách hàng. Hãy thử lại");
                        return;
                    }

                    if (DetailItems.Count() < 1)
                    {
                        _toastService.ShortAlert("Danh sách hàng trống. Hãy thử lại");
                        return;
                    }

                    sStore_T_ReceiveOrderList receiveList = new sStore_T_ReceiveOrderList();

                    try
                    {
                        receiveList.ReceiveOrderDetailList = new List<sStore_T_ReceiveOrderDetailEx> { };


                        foreach (var pr in DetailItems)
                        {
                            var detail = new sStore_T_ReceiveOrderDetailEx
                            {
                                IdProductOwner = currentId = CustomerForEdit.Id,
                                IdProduct = pr.IdProduct,
                                Code = pr.Code,
                                Name = pr.Name,
                                Tag = "",
                                PriceIn = pr.PriceIn,
                                Quantity = pr.Quantity,
                                Amount = pr.PriceIn * pr.Quantity,

                            };
                            receiveList.ReceiveOrderDetailList.Add(detail);
                        }

                        receiveList.ReceiveOrder = new sStore_T_ReceiveOrder
                        {
                            Id = SelectedItem.Id,
                            OrderNo = SelectedItem.OrderNo,
                            IsExpanded = false,
                            IsFinished = false,
                            CreationDate = SelectedItem.CreationDate,
                            CreationDateEx = SelectedItem.CreationDateEx,
                            OrderDate = SelectedItem.OrderDate,
                            OrderDateEx = SelectedItem.OrderDateEx,

                            IdReturnPerson = sStoreAppUserInfo.CurUser.IdPerson,
                            IdProductOwner = currentId
                        };



                        var result = await DataStoreReceiveOrderList.AddItemAsync(receiveList);
                        if (result.ReturnCode == "Thành công")
                        {
                            // Sets the edit print title that PrintAndSaveOrder checks to reset the
                            // edit cart. This differs from the title LoadEditDataCommand sets.
                            IsEditLoaded = false;
                            SelectedItem = result.ReceiveOrder;
                            PageTitle = "Chỉnh sửa đơn bán hàng";
                        }

                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        _toastService.ShortAlert(ex.Message);
                    }
                    finally
                    {
                        IsBusy = false;
                    }


                }
            });




        public ICommand ViewDetailCommand =>
            new Command(async e =>
            {
                // Resets the flag so the detail page's load command fetches lines for the order
                // passed in.
                IsEditLoaded = false;
                await Application.Current.MainPage.Navigation.PushAsync(new sStore_Client_ReceiveOrDetailView(SelectedItem));
            });

        /// <summary>
        /// Declared async void, so callers cannot await it and exceptions do not reach them. The
        /// byte array is sent to the printer unchanged.
        /// </summary>
        public async void PrintAndSaveOrder(byte[] data)
        {
            try
            {
                // The flag is set on the shared object before the update, so it stays true locally
                // even if the store reports failure.
                SelectedItem.IsFinished = true;
                var result = await DataStoreReceiveOrder.UpdateItemAsync(SelectedItem);
                if(result == true)
                {
                    try
                    {
                        Items.Remove(SelectedItem);
                        // Chooses which cart to reset by PageTitle. If the title matches neither
                        // branch, the order is still finished and removed, but nothing is reset or
                        // printed.
                        if (PageTitle == "Đặt đơn bán hàng")
                        {
                            CartProducts = new ObservableCollection<sStore_T_Product>();
                            IsBusy = false;



                            Customer = new sStore_T_Customer();
                            Customer.Name = "Tên khách hàng";
                            Customer.Phone = "Số diện thoại";

                            AddCartQuantity = "0";
                            try
                            {
                                // Print failure is reported separately because the order is
                                // already marked finished by then.
                                await _blueToothService.PrintData( "P80C" , data);
                                _toastService.LongAlert("Thanh toán đơn hàng thành công");
                            }
                            catch(Exception ex)
                            {
                                _toastService.ShortAlert("Đã thanh toán nhưng không in được phiếu");
                            }
                        }
                        if (PageTitle == "Chỉnh sửa đơn bán hàng")
                        {
                            DetailItems = new ObservableCollection<sStore_T_ReceiveOrderDetailEx>();
                            IsBusy = false;



                            CustomerForEdit = new sStore_T_Customer();
                            CustomerForEdit.Name = "Tên khách hàng";
                            CustomerForEdit.Phone = "Số diện thoại";

                            EditCartQuantity = "0";
                            
                            try
                            {
                                await _blueToothService.PrintData("P80C", data);
                                _toastService.LongAlert("Thanh toán đơn hàng thành công");
                            }
                            catch (Exception ex)
                            {
                                _toastService.ShortAlert("Đã thanh toán nhưng không in được phiếu");
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        _toastService.ShortAlert(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                _toastService.ShortAlert(ex.Message);
            }
            // The page is popped on every path, including a false update result or an exception.
            await Application.Current.MainPage.Navigation.PopAsync();
        }



        /// <summary>
        /// Only clears IsEditLoaded, so the next LoadEditDataCommand fetches fresh lines.
        /// </summary>
        public ICommand EditCommand =>
            new Command(async e =>
            {
                IsEditLoaded = false;
            });

        public ICommand DeleteCommand =>
            new Command(async e =>
            {
                try
                {
                    // Cancelling uses the same IsFinished update as payment. The order leaves
                    // Items only when the store returns true.
                    SelectedItem.IsFinished = true;
                    var result = await DataStoreReceiveOrder.UpdateItemAsync(SelectedItem);
                    if (result == true)
                    {
                        Items.Remove(SelectedItem);
                        _toastService.ShortAlert("Đã hủy đơn hàng");
                    }
                }
                catch (Exception ex)
                {
                    _toastService.ShortAlert(ex.Message);
                }
            });

        public ICommand LoadOrderCommand =>
            new Command(async e =>
            {
                if (IsBusy) return;

                IsBusy = true;

                try
                {
                    // Items is cleared before the fetch, so the list stays empty if GetItemAsync
                    // throws and the alert is shown.
                    Items.Clear();
                    SelectedItem = await DataStoreReceiveOrder.GetItemAsync(OrderNo);
                    
                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("Thông báo lỗi", ex.Message, "Đóng");
                }
                finally
                {
                    IsBusy = false;
                }

            });

        public ICommand ConfirmShippingCommand =>
            new Command(async e =>
            {
                try
                {
                    SelectedItem.IsFinished = true;
                    // The update result is not checked. The page pops and the toast shows unless
                    // the call throws, and exceptions are swallowed silently.
                    await DataStoreReceiveOrder.UpdateItemAsync(SelectedItem);
                    await Application.Current.MainPage.Navigation.PopAsync();
                    _toastService.ShortAlert("Đã giao hàng");
                }
                catch (Exception)
                {

                }
            });

        public ICommand CloseCommand =>
            new Command(async e =>
            {
                try
                {
                    // Pops the current page; navigation errors are ignored.
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
                catch (Exception) { }
            });

        #endregion
    }
}
