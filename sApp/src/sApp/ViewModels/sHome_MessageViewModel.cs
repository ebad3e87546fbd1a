/*
 * Shows messages. On construction it restores one saved message from secure storage into the list,
 * and LoadDataCommand replaces the list with all messages from the store. Both commands are
 * DelegateCommands whose can-execute checks always return true. IsBusy keeps a second run from
 * starting while one is in progress. The assembly attribute registers the view model with
 * DependencyService.
 */
using sApp.Azures;
using sApp.Models;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using sApp.Views;
using System.Threading.Tasks;
using sApp.Favorite;
using Xamarin.Essentials;
using sApp.Mvvm.Commands;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sHome_MessageViewModel))]

namespace sApp.ViewModels
{
    public class sHome_MessageViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved on each access: the registered message store, or a new sHome_MessageDataStore.
        /// </summary>
        public sHome_IDataStore<sHome_T_Message> DataStore => DependencyService.Get<sHome_IDataStore<sHome_T_Message>>() ?? new sHome_MessageDataStore();
        private ObservableCollection<sHome_T_Message> _items;
        public ObservableCollection<sHome_T_Message> Items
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
        public DelegateCommand LoadDataCommand { get; }

        public DelegateCommand DeleteCommand { get; }

        sHome_MessageView page;

        public sHome_MessageViewModel()
        {
            LoadDataCommand = new DelegateCommand(LoadData, CanLoadData);
            DeleteCommand = new DelegateCommand(Delete, CanDelete);

            Items = new ObservableCollection<sHome_T_Message>();

            // SecureStorage.GetAsync runs on a thread-pool task, and the constructor blocks on
            // Result until the value is read.
            var datatask = Task.Run(() => { return SecureStorage.GetAsync("CurMessage"); });
            var data = datatask.Result;

            // With no value under "CurMessage" the list stays empty. A value is read as JSON, kept
            // in AppUserInfo.CurMessage and shown as the only item.
            if (data != null)
            {
                AppUserInfo.CurMessage = JsonConvert.DeserializeObject<sHome_T_Message>(data);
                Items.Add(AppUserInfo.CurMessage);
            }

        }
        private bool CanLoadData()
        {
            return true;
        }
        private bool CanDelete()
        {
            return true;
        }
        private async void LoadData()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                // The list is cleared before the fetch, so a failed fetch, whose exception is
                // swallowed, leaves it empty.
                Items.Clear();
                var _items = (await DataStore.GetItemsAsync());
                foreach (var item in _items)
                {
                    Items.Add(item);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Reset in finally so that a failed load does not block later ones.
                IsBusy = false;
            }
        }

        private async void Delete()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                Items.Clear();
                var _items = (await DataStore.GetItemsAsync());
                foreach (var item in _items)
                {
                    Items.Add(item);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }


}
