/*
 * Drives the customer list and the customer edit page, and hands a chosen customer back to the
 * order screen. LoadDataCommand fills Items from the customer data store and copies them into
 * CurItems. SelectedItem is the one record that choosing, editing, saving and deleting all act on.
 * AddCustomerCommand and EditCustomerCommand set PageTitle before pushing the edit page, and
 * SaveCustomerCommand later reads that title to decide between adding and updating. A chosen
 * customer is written into the sStore_ReturnOrderViewModel obtained from DependencyService.
 */
using sApp.Models;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using sApp.Azures;

[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sStore_CustomerViewModel))]

namespace sApp.ViewModels
{
    public class sStore_CustomerViewModel : ViewModelBase
    {
        /// <summary>
        /// Set once in the constructor from DependencyService. ChooseCustomerCommand reads its
        /// PageTitle and writes the chosen customer into it.
        /// </summary>
        public sStore_ReturnOrderViewModel VmsStore_ReturnOrderViewModel { get; set; }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                // Raises a notification only when SetProperty reports that the value changed.
                // Every property here follows the same pattern.
                if (SetProperty(ref _pageTitle, value))
                {
                    this.RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }

        public sStore_T_Customer SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    this.RaisePropertyChanged(nameof(SelectedItem));
                }
            }
        }

        public ObservableCollection<sStore_T_Customer> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                {
                    this.RaisePropertyChanged(nameof(Items));
                }
            }
        }

        public ObservableCollection<sStore_T_Customer> CurItems
        {
            get { return _curItems; }
            set
            {
                if (SetProperty(ref _curItems, value))
                {
                    this.RaisePropertyChanged(nameof(CurItems));
                }
            }
        }

        string _pageTitle;
        sStore_T_Customer _selectedItem;
        ObservableCollection<sStore_T_Customer> _items;
        ObservableCollection<sStore_T_Customer> _curItems;

        /// <summary>
        /// Resolved on each access. A store registered with DependencyService is used if there is
        /// one; otherwise a new sStore_T_CustomerDataStore is created on every read.
        /// </summary>
        public sStore_IDataStore<sStore_T_Customer> DataStore => DependencyService.Get<sStore_IDataStore<sStore_T_Customer>>() ?? new sStore_T_CustomerDataStore();


        public sStore_CustomerViewModel()
        {
            // Starts with an empty customer and empty collections so bindings do not see null
            // before the first load.
            SelectedItem = new sStore_T_Customer();
            Items = new ObservableCollection<sStore_T_Customer>();
            CurItems = new ObservableCollection<sStore_T_Customer>();

            VmsStore_ReturnOrderViewModel = DependencyService.Get<sStore_ReturnOrderViewModel>();
        }

        #region Commands

        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(async e =>
                {
                    // IsBusy stops overlapping loads: a second tap during a load returns at once.
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;

                    try
                    {
                        // Items is cleared before the fetch. If GetItemsAsync then throws, the
                        // list stays empty while CurItems keeps its previous contents.
                        Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        foreach (var item in items)
                        {
                            // Each loaded customer starts unmarked, with an empty caption, a white
                            // colour and its extra details hidden.
                            item.ChosenCaption = "";
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            Items.Add(item);
                        }
                        // CurItems is a new collection holding the same customer objects, so
                        // adding to or removing from one collection does not change the other.
                        CurItems = new ObservableCollection<sStore_T_Customer>(Items);
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        // Runs on both success and failure, so a failed load does not block later
                        // loads.
                        IsBusy = false;
                    }
                });
            }
        }

        public ICommand ChooseCustomerCommand
        {
            get
            {
                return new Command(async e =>
                {
                    // The order page's title selects the target: that exact title sets Customer,
                    // and any other title sets CustomerForEdit. The list page is popped
                    // afterwards.
                    if (VmsStore_ReturnOrderViewModel.PageTitle == "Đặt đơn bán hàng")
                    {
                        VmsStore_ReturnOrderViewModel.Customer = SelectedItem;
                    } else
                    {
                        VmsStore_ReturnOrderViewModel.CustomerForEdit = SelectedItem;
                    }
                    await Application.Current.MainPage.Navigation.PopAsync();
                });
            }
        }

        public ICommand AddCustomerCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        this.PageTitle = "Thêm khách hàng";
                        // A fresh customer replaces the selection so the edit page starts blank
                        // and the later save adds a new record.
                        this.SelectedItem = new sStore_T_Customer();
                        await Application.Current.MainPage.Navigation.PushAsync(new sStore_CustomerEditView());
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand EditCustomerCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // SelectedItem is left as it is, so the edit page gets the same object
                        // that sits in Items.
                        this.PageTitle = "Chỉnh sửa khách hàng";
                        await Application.Current.MainPage.Navigation.PushAsync(new sStore_CustomerEditView());
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand DeleteCustomerCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // Items changes before the store call. If DeleteItemAsync throws, the
                        // customer stays missing from Items until the next load. CurItems is not
                        // updated here.
                        Items.Remove(SelectedItem);
                        await DataStore.DeleteItemAsync(SelectedItem.Id);
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        public ICommand SaveCustomerCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        // Any title other than "Thêm khách hàng" updates. The page pops only after
                        // the store confirms the save.
                        bool saved;
                        if (this.PageTitle == "Thêm khách hàng")
                            saved = await DataStore.AddItemAsync(SelectedItem) != null;
                        else
                            saved = await DataStore.UpdateItemAsync(SelectedItem);
                        // AddItemAsync counts as saved when it returns non-null, and
                        // UpdateItemAsync when it returns true. This exception, or any exception
                        // from the store, ends in the alert below and leaves the edit page open.
                        if (!saved)
                            throw new Exception("Không lưu được dữ liệu.");

                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    {
                        await Application.Current.MainPage.DisplayAlert("Lỗi", ex.Message, "OK");
                    }
                });
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return new Command(e =>
                {
                    try
                    {
                        // Not awaited, so only exceptions thrown before PopAsync returns its task
                        // are caught.
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
        }

        #endregion
    }
}
