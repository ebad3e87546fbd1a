/*
 * Keeps a list of users loaded from a data store. All three DelegateCommands are built with Add as
 * their action and with can-execute checks that return true, so AddCommand, UpdateCommand and
 * DeleteCommand each clear Items and refill it from DataStore.GetItemsAsync. CloseCommand pops the
 * current page.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using sApp.Azures;
using sApp.Models;
using sApp.Mvvm;
using sApp.Mvvm.Commands;
using Xamarin.Forms;

namespace sApp.ViewModels
{
    public class sShop_All_UserViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved on every read; when no store is registered, a new sShop_T_UserDataStore is
        /// built each time.
        /// </summary>
        public sShop_IDataStore<sShop_T_User> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_User>>() ?? new sShop_T_UserDataStore();
        private ObservableCollection<sShop_T_User> _items;
        public sShop_All_UserViewModel()
        {
            Items = new ObservableCollection<sShop_T_User>();
            // Add is the action for all three commands; the second argument supplies the
            // can-execute check.
            AddCommand = new DelegateCommand(Add, CanAdd);
            UpdateCommand = new DelegateCommand(Add, CanUpdate);
            DeleteCommand = new DelegateCommand(Add, CanDelete);
        }
        public ObservableCollection<sShop_T_User> Items
        {
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged("Items");
                }
            }
            get
            {
                return _items;
            }
        }
        /// <summary>
        /// Get-only and assigned once in the constructor, so bindings always see the same command
        /// instance.
        /// </summary>
        public DelegateCommand AddCommand
        {
            get;
        }
        private bool CanAdd()
        {
            return true;
        }

        public DelegateCommand UpdateCommand
        {
            get;
        }
        private bool CanUpdate()
        {
            return true;
        }

        public DelegateCommand DeleteCommand
        {
            get;
        }        
        private bool CanDelete()
        {
            return true;
        }
        /// <summary>
        /// Being async void, it cannot be awaited by callers, who never see its exceptions. IsBusy
        /// turns a repeated tap into a no-op while a reload runs.
        /// </summary>
        private async void Add()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                // Items is cleared before the query, so if the store throws, the list stays empty
                // and the error goes no further than the catch.
                Items.Clear();
                var lst = await DataStore.GetItemsAsync();
                foreach (var item in lst)
                {
                    Items.Add(item);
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
        private async void Update()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                Items.Clear();
                var lst = await DataStore.GetItemsAsync();
                foreach (var item in lst)
                {
                    Items.Add(item);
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
        private async void Delete()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                Items.Clear();
                var lst = await DataStore.GetItemsAsync();
                foreach (var item in lst)
                {
                    Items.Add(item);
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
        public ICommand CloseCommand
        {
            get
            {
                // PopAsync is not awaited, so the catch only sees exceptions thrown before
                // PopAsync hands back its task, not failures during navigation.
                var cmd = new Command((e) =>
                {
                    try
                    {
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    {
                    }
                });
                return cmd;
            }
        }
    }
}
