/*
 * Lists, filters, picks and edits the customers of the current store, and hands a chosen or newly
 * added customer back to whichever screen asked for one. Load commands fill Items from the data
 * store and copy them into OrgItems, and the SearchText setter rebuilds Items from OrgItems. The
 * CallFrom string records which screen opened the list, and ChooseCustomerCommand and
 * SaveCustomerCommand use it to decide which other view model's SelectedItem gets the customer's
 * fields. PageTitle is set by AddCommand and EditCommand before pushing the edit page, and
 * SaveCustomerCommand reads it to choose between adding and updating. The assembly attribute
 * registers the class with DependencyService, so callers of DependencyService.Get share one
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

using sApp.Azures;
using sApp.DependencyServices;
using System.Collections.ObjectModel;
using sApp.Models;

using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using sApp.Views;
using sApp.Favorite;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_CustomerViewModel))]

namespace sApp.ViewModels
{
    public class JalmeBex_CustomerViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved once in the constructor and used only by SaveCustomerCommand, for the
        /// duplicate-customer and save-failure alerts.
        /// </summary>
        IToastService _toastService;
        /// <summary>
        /// These six view models are resolved once in the constructor, and their SelectedItem
        /// objects are the targets that ChooseCustomerCommand and SaveCustomerCommand fill with
        /// customer data. Because they come from DependencyService.Get, they are the same global
        /// instances that the calling screens would get.
        /// </summary>
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnOrderViewModel { get; set; }
        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }
        public JalmeBex_ProductSetupViewModel VmJalmeBex_ProductSetupViewModel { get; set; }
        public JalmeBex_SamplePrintViewModel VmJalmeBex_SamplePrintViewModel { get; set; }
        public JalmeBex_ErrorCollectViewModel VmJalmeBex_ErrorCollectViewModel { get; set; }
        public JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }
        public JalmeBex_CustomerViewModel()
        {
            // SelectedItem starts as an empty customer, and both lists start as empty collections,
            // so commands and bindings that touch them before any load find objects rather than
            // null.
            SelectedItem = new JalmeBex_T_Customer();
            Items = new ObservableCollection<JalmeBex_T_Customer>();
            OrgItems = new ObservableCollection<JalmeBex_T_Customer>();

            VmJalmeBex_ReturnOrderViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductSetupViewModel = DependencyService.Get<JalmeBex_ProductSetupViewModel>();
            VmJalmeBex_SamplePrintViewModel= DependencyService.Get<JalmeBex_SamplePrintViewModel>();
            VmJalmeBex_ErrorCollectViewModel= DependencyService.Get<JalmeBex_ErrorCollectViewModel>();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();

            _toastService = DependencyService.Get<IToastService>();
        }

        /// <summary>
        /// If no data store is registered, a new JalmeBex_T_CustomerDataStore is created on every
        /// access.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Customer> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Customer>>() ?? new JalmeBex_T_CustomerDataStore();

        string _pageTitle;
        public string PageTitle { get => _pageTitle; set { if (SetProperty(ref _pageTitle, value)) { RaisePropertyChanged(nameof(PageTitle)); } } }

        /// <summary>
        /// Holds the exact caption of the screen that opened this list. Only the literal strings
        /// compared in ChooseCustomerCommand and SaveCustomerCommand have any effect, and any other
        /// value makes selection simply close the page.
        /// </summary>
        string _callfrom;
        public string CallFrom
        {
            get => _callfrom;
            set
            {
                if (SetProperty(ref _callfrom, value))
                {
                    RaisePropertyChanged(nameof(CallFrom));
                }
            }
        }

        string _searchText;
        /// <summary>
        /// Setting this rebuilds Items from OrgItems, so filtering always starts from the full
        /// loaded list and never narrows an earlier result further.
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
                        // A colon splits the text into a province part and a name part. "HN:an"
                        // keeps customers whose ProvinceName contains "HN" and whose Name contains
                        // "AN", comparing in upper case so case is ignored. "a:b:c" uses only "a"
                        // and "b". Text without a colon matches on Name alone, and empty text
                        // matches every customer, because Contains("") is true.
                        string[] arr = _searchText.Split(':');
                        if (arr.Length >= 2)
                        {
                            Items = new ObservableCollection<JalmeBex_T_Customer>(OrgItems.Where(s => s.ProvinceName.ToUpper().Contains(arr[0].ToUpper()) && s.Name.ToUpper().Contains(arr[1].ToUpper())).ToList());
                        }
                        else
                        {
                            Items = new ObservableCollection<JalmeBex_T_Customer>(OrgItems.Where(s => s.Name.ToUpper().Contains(arr[0].ToUpper())).ToList());
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
        }

        JalmeBex_T_Customer _selectedItem;
        public JalmeBex_T_Customer SelectedItem { get => _selectedItem; set { if (SetProperty(ref _selectedItem, value)) { RaisePropertyChanged(nameof(SelectedItem)); } } }

        /// <summary>
        /// The list the page shows. Search replaces it with a new collection rather than changing
        /// it in place.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Customer> _items;
        public ObservableCollection<JalmeBex_T_Customer> Items { get => _items; set { if (SetProperty(ref _items, value)) { RaisePropertyChanged(nameof(Items)); } } }

        /// <summary>
        /// The unfiltered copy built after each load, which search reads from and DeleteCommand
        /// removes from as well.
        /// </summary>
        private ObservableCollection<JalmeBex_T_Customer> _orgitems;
        public ObservableCollection<JalmeBex_T_Customer> OrgItems { get => _orgitems; set { if (SetProperty(ref _orgitems, value)) { RaisePropertyChanged(nameof(OrgItems)); } } }

        /// <summary>
        /// The property builds a new Command on every read. The IsBusy guard stops a second load
        /// from starting while one is still running.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            if (IsBusy)
            { return; }

            IsBusy = true;

            try
            {
                // Clears whichever collection Items holds now, which may be an earlier search
                // result.
                Items.Clear();
                var listCustomer = await DataStore.GetItemsAsync();
                foreach (var item in listCustomer)
                {
                    // Only customers of the current store are kept. Each kept customer has its
                    // ChosenCaption, ChosenColor and IsDisplayExtra reset to the plain look before
                    // it is shown.
                    if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                    {
                        item.ChosenCaption = "";
                        item.ChosenColor = "White";
                        item.IsDisplayExtra = false;
                        Items.Add(item);
                    }
                }
                // OrgItems gets its own collection holding the same customer objects. Later
                // searches replace Items without touching OrgItems.
                OrgItems = new ObservableCollection<JalmeBex_T_Customer>(Items);
            }
            catch (Exception ex)
            { IsBusy = false; }
            finally
            {
                IsBusy = false;
            }
        });

        /// <summary>
        /// Loads and filters exactly as LoadDataCommand does, with the same store check and the
        /// same reset of each customer's display fields.
        /// </summary>
        public ICommand LoadData4ChooseCustomerCommand => new Command(async (e) =>
        {
            if (IsBusy)
            { return; }

            IsBusy = true;

            try
            {
                Items.Clear();
                var listCustomer = await DataStore.GetItemsAsync();
                foreach (var item in listCustomer)
                { if (item.IdShop == JalmeBexAppUserInfo.CurStore.Id) { item.ChosenCaption = ""; item.ChosenColor = "White"; item.IsDisplayExtra = false; Items.Add(item); } }
                OrgItems = new ObservableCollection<JalmeBex_T_Customer>(Items);
            }
            catch (Exception ex)
            { IsBusy = false; }
            finally
            {
                IsBusy = false;
            }
        });

        /// <summary>
        /// Shows the province chooser as a popup that scales in from the right. Errors are
        /// swallowed.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProvinceCommand => new Command(async (e) =>
        {
            try
            {
                var popup = new JalmeBex_ProvinceChooseView();
                popup.Animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Center
                };
                await PopupNavigation.PushAsync(popup, true);
            }
            catch (Exception ex)
            {
            }
        });

        [Obsolete]
        public ICommand ChooseCustomerKindCommand => new Command(async (e) =>
        {
            try
            {
                var popup = new JalmeBex_CustomerKindChooseView();
                popup.Animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Center
                };
                await PopupNavigation.PushAsync(popup, true);
            }
            catch (Exception ex)
            {
            }
        });

        /// <summary>
        /// Runs when a customer is picked from the list. It copies that customer into the view
        /// model named by CallFrom and then pops the page. When CallFrom matches none of the
        /// branches, it only pops.
        /// </summary>
        public ICommand ChooseCustomerCommand => new Command(async (e) =>
        {
            try
            {
                if (IsBusy)
                { return; }

                IsBusy = true;
                // "Cho mượn sản phẩm" and "Đặt đơn hàng bán" both write the customer's Id, Name
                // and Address onto the tag-assign record.
                if (CallFrom == "Cho mượn sản phẩm")
                {
                    VmJalmeBex_TagAsignViewModel.SelectedItem.IdCustomer = SelectedItem.Id;
                    VmJalmeBex_TagAsignViewModel.SelectedItem.CustomerName = SelectedItem.Name;
                    VmJalmeBex_TagAsignViewModel.SelectedItem.CustomerAddress = SelectedItem.Address;
                }
                else if (CallFrom == "Lắp đặt sản phẩm")
                {
                    VmJalmeBex_ProductSetupViewModel.SelectedItem.IdCustomer = SelectedItem.Id;
                    VmJalmeBex_ProductSetupViewModel.SelectedItem.CustomerName = SelectedItem.Name;
                    VmJalmeBex_ProductSetupViewModel.SelectedItem.CustomerAddress = SelectedItem.Address;

                }
                else if (CallFrom == "Tiếp nhận")
                {

                    // The error-collect record is replaced only when a different customer is
                    // chosen. In that case it starts fresh with the current user as collector, and
                    // picking the same customer again keeps the record already in progress.
                    if (VmJalmeBex_ErrorCollectViewModel.SelectedItem.IdCustomer != SelectedItem.Id)
                    {
                        VmJalmeBex_ErrorCollectViewModel.SelectedItem = new JalmeBex_T_ErrorFix();
                        VmJalmeBex_ErrorCollectViewModel.SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                        VmJalmeBex_ErrorCollectViewModel.SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                        VmJalmeBex_ErrorCollectViewModel.SelectedItem.IdCustomer = SelectedItem.Id;
                        VmJalmeBex_ErrorCollectViewModel.SelectedItem.CustomerName = SelectedItem.Name;
                        VmJalmeBex_ErrorCollectViewModel.SelectedItem.CustomerAddress = SelectedItem.Address;
                    }

                }
                else if (CallFrom == "Đặt đơn hàng bán")
                {
                    // This branch fills both the tag-assign record and the return-order record. It
                    // also stores the whole customer object in the return-order view model's
                    // Customer.
                    VmJalmeBex_TagAsignViewModel.SelectedItem.IdCustomer = SelectedItem.Id;
                    VmJalmeBex_TagAsignViewModel.SelectedItem.CustomerName = SelectedItem.Name;
                    VmJalmeBex_TagAsignViewModel.SelectedItem.CustomerAddress = SelectedItem.Address;

                    VmJalmeBex_ReturnOrderViewModel.SelectedItem.IdProductOwner = SelectedItem.Id;
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem.CustomerCode = SelectedItem.Code;
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem.CustomerName = SelectedItem.Name;
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem.CustomerAddress = SelectedItem.Address;
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem.CustomerPhone = SelectedItem.Phone;
                    VmJalmeBex_ReturnOrderViewModel.Customer = SelectedItem;
                }
                else if (CallFrom == "Mẫu in")
                {
                    VmJalmeBex_SamplePrintViewModel.SelectedItem.IdCustomer = SelectedItem.Id;
                    VmJalmeBex_SamplePrintViewModel.SelectedItem.CustomerCode = SelectedItem.Code;
                    VmJalmeBex_SamplePrintViewModel.SelectedItem.CustomerName = SelectedItem.Name;
                }
                else if (CallFrom == "Đặt hàng")
                {


                    // The same return-order fields as in the branch above, without touching the
                    // tag-assign record.
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem.IdProductOwner = SelectedItem.Id;
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem.CustomerCode = SelectedItem.Code;
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem.CustomerName = SelectedItem.Name;
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem.CustomerAddress = SelectedItem.Address;
                    VmJalmeBex_ReturnOrderViewModel.SelectedItem.CustomerPhone = SelectedItem.Phone;
                    VmJalmeBex_ReturnOrderViewModel.Customer = SelectedItem;
                }
                else if (CallFrom == "Sửa đơn hàng")
                {
                    // "Sửa đơn hàng" only hands over the customer object and sets no order fields.
                    VmJalmeBex_ReturnOrderViewModel.CustomerForEdit = SelectedItem;
                }
                // The pop happens after the copy, so the earlier page already holds the customer
                // when it shows again. An exception here or in a branch skips the pop, and the
                // finally block clears IsBusy either way.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch
            {
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        });

        /// <summary>
        /// Sets the page title to "Cập nhật giá" and pushes the product price page.
        /// </summary>
        [Obsolete]
        public ICommand UpdatePriceCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Cập nhật giá";
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductPriceView());
            }
            catch (Exception ex)
            {
            }
        });

        /// <summary>
        /// Opens the same province popup as ChooseProvinceCommand.
        /// </summary>
        [Obsolete]
        public ICommand ApplyPromotionCommand => new Command(async (e) =>
        {
            try
            {
                var popup = new JalmeBex_ProvinceChooseView();
                popup.Animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Center
                };
                await PopupNavigation.PushAsync(popup, true);
            }
            catch (Exception ex)
            {
            };
        });

        /// <summary>
        /// Starts a new customer. PageTitle "Thêm khách hàng" is the signal that makes
        /// SaveCustomerCommand add rather than update, so it must be set before the edit page is
        /// used.
        /// </summary>
        public ICommand AddCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Thêm khách hàng";
                SelectedItem = new JalmeBex_T_Customer();
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerEditView());
            }
            catch (Exception ex)
            {
            };
        });

        /// <summary>
        /// Edits the current SelectedItem in place. Any PageTitle other than "Thêm khách hàng"
        /// makes SaveCustomerCommand call UpdateItemAsync.
        /// </summary>
        public ICommand EditCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Chỉnh sửa khách hàng";
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerEditView());
            }
            catch (Exception ex)
            {
            };
        });

        public ICommand DeleteCommand => new Command(async (e) =>
        {
            try
            {
                // The customer leaves the lists only when the store delete succeeds.
                var item = SelectedItem;
                // With no SelectedItem, reading item.Id throws, and the empty catch leaves both
                // lists unchanged.
                if (await DataStore.DeleteItemAsync(item.Id))
                {
                    // The same object is removed from both lists, so a later search does not bring
                    // it back.
                    Items.Remove(item);
                    OrgItems.Remove(item);
                }
            }
            catch (Exception ex)
            {
            };
        });

        /// <summary>
        /// Chooses add or update from PageTitle. An exception from the store or from navigation
        /// shows a toast with its message and leaves the page open.
        /// </summary>
        public ICommand SaveCustomerCommand => new Command(async (e) =>
        {
            try
            {
                if (this.PageTitle == "Thêm khách hàng")
                {
                    // A new customer is stamped with the current store's Id, IdBranch and IdOrg
                    // before saving. This is what lets the load commands' IdShop check find it
                    // later.
                    SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    var added = await DataStore.AddItemAsync(SelectedItem);
                    if (added != null)
                    {
                        // A returned Id equal to Guid.Empty, which is what new Guid() gives, is
                        // treated as "already exists". In that case the toast is shown and the
                        // command returns, leaving the edit page open.
                        if (added.Id == new Guid())
                        { _toastService.ShortAlert("Khách hàng đã tồn tại"); return; }
                        else
                        {
                            // When the add was started from "Tiếp nhận", the error-collect record
                            // is refilled the same way ChooseCustomerCommand does it, and the page
                            // is popped.
                            if (CallFrom == "Tiếp nhận")
                            {
                                try
                                {
                                    if (VmJalmeBex_ErrorCollectViewModel.SelectedItem.IdCustomer != SelectedItem.Id)
                                    {
                                        VmJalmeBex_ErrorCollectViewModel.SelectedItem = new JalmeBex_T_ErrorFix();
                                        VmJalmeBex_ErrorCollectViewModel.SelectedItem.IdCollectPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                                        VmJalmeBex_ErrorCollectViewModel.SelectedItem.CollectPersonName = JalmeBexAppUserInfo.CurUser.Staff;
                                        VmJalmeBex_ErrorCollectViewModel.SelectedItem.IdCustomer = SelectedItem.Id;
                                        VmJalmeBex_ErrorCollectViewModel.SelectedItem.CustomerName = SelectedItem.Name;
                                        VmJalmeBex_ErrorCollectViewModel.SelectedItem.CustomerAddress = SelectedItem.Address;
                                    }
                                    await Application.Current.MainPage.Navigation.PopAsync();
                                }
                                catch
                                {

                                }
                            }
                            if (CallFrom == "Lắp đặt sản phẩm")
                            {
                                try
                                {

                                    // For "Lắp đặt sản phẩm" the record is rebuilt as a new
                                    // JalmeBex_T_Tag with the current user as setup person, but
                                    // only when its customer differs from the saved one.
                                    if (VmJalmeBex_ProductSetupViewModel.SelectedItem.IdCustomer != SelectedItem.Id)
                                    {
                                        VmJalmeBex_ProductSetupViewModel.SelectedItem = new JalmeBex_T_Tag();
                                        VmJalmeBex_ProductSetupViewModel.SelectedItem.IdProductSetupPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
                                        VmJalmeBex_ProductSetupViewModel.SelectedItem.ProductSetupPersonName = JalmeBexAppUserInfo.CurUser.Staff;

                                        VmJalmeBex_ProductSetupViewModel.SelectedItem.IdCustomer = SelectedItem.Id;
                                        VmJalmeBex_ProductSetupViewModel.SelectedItem.CustomerName = SelectedItem.Name;
                                        VmJalmeBex_ProductSetupViewModel.SelectedItem.CustomerAddress = SelectedItem.Address;
                                    }
                                    await Application.Current.MainPage.Navigation.PopAsync();
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                }
                else
                {
                    // Any title other than "Thêm khách hàng" updates the existing record. The
                    // result of the update is not checked.
                    await DataStore.UpdateItemAsync(SelectedItem);
                }
                // This pop is reached after a successful update and after an add that returned
                // null or a non-empty Id. It is not reached after the duplicate return or after an
                // exception.
                await Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                _toastService.ShortAlert("Lưu khách hàng không thành công: " + ex.Message);

            }
        });

        /// <summary>
        /// The pop is started without awaiting it, so the try only covers errors thrown before
        /// PopAsync returns its task.
        /// </summary>
        public ICommand CloseCommand => new Command((e) =>
        {

            try
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            };
        });
    }
}
