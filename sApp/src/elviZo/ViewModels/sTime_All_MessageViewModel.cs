/*
 * Lists messages from an sTime_T_Message data store. LoadCommand empties Items and refills it with
 * everything the store returns, and IsBusy stops a second load from starting while one is running.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using elviZo.Azures;
using System.Windows.Input;
using elviZo.Models;

namespace elviZo.ViewModels
{
    public class sTime_All_MessageViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved on each read, with a new sTime_MessageDataStore as the fallback when
        /// DependencyService has no registration.
        /// </summary>
        public sTime_IDataStore<sTime_T_Message> DataStore => DependencyService.Get<sTime_IDataStore<sTime_T_Message>>() ?? new sTime_MessageDataStore();

        public sTime_All_MessageViewModel()
        {
            Items = new ObservableCollection<sTime_T_Message>();
        }

        private ObservableCollection<sTime_T_Message> _items;
        public ObservableCollection<sTime_T_Message> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }

        private string _totalMessage = "0";
        public string TotalMessage
        {
            get => _totalMessage;
            set
            {
                if (SetProperty(ref _totalMessage, value))
                    RaisePropertyChanged(nameof(TotalMessage));
            }
        }

        /// <summary>
        /// Items is cleared before the await, so after a failed fetch the list stays empty. IsBusy
        /// is reset both in the catch and in finally.
        /// </summary>
        public ICommand LoadCommand => new Command(async (client) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                Items.Clear();
                var items = await DataStore.GetItemsAsync();

                foreach (var item in items)
                {
                    Items.Add(item);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        });

        /// <summary>
        /// Clears and reloads Items exactly as LoadCommand does. The early return in the catch
        /// still runs finally, so IsBusy is reset after a failure too.
        /// </summary>
        public ICommand DeleteCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                Items.Clear();
                var items = await DataStore.GetItemsAsync();

                foreach (var item in items)
                {
                    Items.Add(item);
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                IsBusy = false;
            }
        });
    }
}
