/*
 * Handles sign-in: the entered Name and Password go to the login store, and a match becomes the
 * current user before the main view is pushed. The class also carries the same IoT-board list,
 * load, update and power commands as the board view model. Its two store properties are resolved
 * through DependencyService on each access. Loading derives IsOn from the stored "ON"/"OFF"
 * string, and writes set the string back from IsOn; the assembly attribute registers the class
 * with DependencyService.
 */
using sApp.Azures;
using sApp.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using sApp.Views;
using sApp.Favorite;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sHome_LoginViewModel))]

namespace sApp.ViewModels
{
    public class sHome_LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Board store: the registered implementation if there is one, else a fresh
        /// sHome_T_IOTBoardDataStore on each access.
        /// </summary>
        public sHome_IDataStore<sHome_T_IOTBoard> DataStore => DependencyService.Get<sHome_IDataStore<sHome_T_IOTBoard>>() ?? new sHome_T_IOTBoardDataStore();
        /// <summary>
        /// The login store is looked up the same way, falling back to a new sHome_LoginDataStore.
        /// </summary>
        public sHome_IDataStoreForLogin<sHome_T_User> LoginDataStore => DependencyService.Get<sHome_IDataStoreForLogin<sHome_T_User>>() ?? new sHome_LoginDataStore();
        private ObservableCollection<sHome_T_IOTBoard> _items;
        private sHome_T_IOTBoard _selectedItem;

        private string _name;
        /// <summary>
        /// Bound credentials; their setters rely on SetProperty alone and do not call
        /// RaisePropertyChanged themselves.
        /// </summary>
        public string Name { get { return _name; } set { SetProperty(ref _name, value); } }
        private string _password;
        public string Password { get { return _password; } set { SetProperty(ref _password, value); } }

        private string _pageTitle;
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                // The explicit RaisePropertyChanged runs only when SetProperty reports a change;
                // setting an unchanged title raises nothing here.
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged("PageTitle");
                }
            }
        }

        public sHome_T_IOTBoard SelectedItem
        {
            get
            {
                return this._selectedItem;
            }
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged("SelectedItem");
                }
            }
        }

        public ObservableCollection<sHome_T_IOTBoard> Items
        {
            get
            {
                return this._items;
            }
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged("Items");
                }
            }
        }
        public sHome_LoginViewModel()
        {
            // Items begins empty; LoadDataCommand later clears and refills this same instance.
            Items = new ObservableCollection<sHome_T_IOTBoard>();
        }

        /// <summary>
        /// Opens the main view only when the store finds a user for the entered name and password;
        /// a failed lookup leaves the page as it is.
        /// </summary>
        public ICommand LoginCommand => new Command(async (e) =>
        {
            try
            {
                // Name and Password are passed exactly as bound and stay null until the bound
                // fields are set.
                var user = await LoginDataStore.GetItemAsync(Name, Password);
                if (user != null)
                {
                    // The user is stored in sHomeAppUserInfo.CurUser before navigation, so it is
                    // already set when sHome_MainView is constructed.
                    sHomeAppUserInfo.CurUser = user;
                    await Application.Current.MainPage.Navigation.PushAsync(new sHome_MainView());
                }
            }
            catch (Exception e1)
            {
            }

        });


        /// <summary>
        /// There is no IsBusy check or catch here, so each call runs a full fetch and refill, and a
        /// store exception leaves Items as it was.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            IEnumerable<sHome_T_IOTBoard> _items = await DataStore.GetItemsAsync();
            Items.Clear();
            foreach (var amt in _items)
            {
                // Exact match on "ON"; any other stored value, including null, leaves the board
                // off.
                if (amt.BoardEntityValue == "ON")
                {
                    amt.IsOn = true;
                }
                else
                {
                    amt.IsOn = false;
                }
                Items.Add(amt);
            }

        });


        /// <summary>
        /// Sends every board to the store one at a time after setting BoardEntityValue from IsOn,
        /// so boards that were not toggled are written too.
        /// </summary>
        public ICommand UpdateCommand => new Command(async (e) =>
        {
            foreach (var amt in Items)
            {
                if (amt.IsOn == true)
                {
                    amt.BoardEntityValue = "ON";
                }
                else
                {
                    amt.BoardEntityValue = "OFF";
                }
                await DataStore.UpdateItemAsync(amt);
            }
        });
        /// <summary>
        /// Does nothing without a SelectedItem; the new state is set locally before the write is awaited.
        /// </summary>
        public ICommand PowerOnCommand => new Command(async (e) =>
        {
            var amt = SelectedItem;
            if (amt == null)
            {
                return;
            }
            // IsOn and "ON" are set together, so a later LoadDataCommand maps the stored value
            // back to the same IsOn.
            amt.IsOn = true;
            amt.BoardEntityValue = "ON";
            await DataStore.UpdateItemAsync(amt);
        });
        public ICommand PowerOffCommand => new Command(async (e) =>
        {
            var amt = SelectedItem;
            if (amt == null)
            {
                return;
            }
            // The "OFF" written here loads back as IsOn = false, as would any string other than
            // "ON".
            amt.IsOn = false;
            amt.BoardEntityValue = "OFF";
            await DataStore.UpdateItemAsync(amt);
        });


        public ICommand EditContactorCommand => new Command(async (e) =>
        {
        });
        public ICommand CloseCommand => new Command(e =>
        {
            try
            {
                // Pops the current page; exceptions thrown while starting the call are swallowed,
                // and the returned task is not awaited.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception e1)
            {
            }

        });

    }


}
