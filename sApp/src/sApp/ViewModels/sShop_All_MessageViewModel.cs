/*
 * Holds a message list and a message count for binding, with two commands that share IsBusy as a
 * re-entry guard. DeleteCommand clears Items and refills it from the message store, while
 * LoadCommand only sets and clears IsBusy. A command started while the other is running returns at
 * once.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using sApp.Models;
using sApp.Azures;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_All_MessageViewModel))]

namespace sApp.ViewModels
{
    public class sShop_All_MessageViewModel : ViewModelBase
    {
        /// <summary>
        /// Looked up from DependencyService on each access, with a new sShop_MessageDataStore as
        /// the fallback.
        /// </summary>
        public sShop_IDataStore<sShop_T_Message> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_Message>>() ?? new sShop_MessageDataStore();
        /// <summary>
        /// Kept as text rather than a number; starts as "0".
        /// </summary>
        string _totalMessage = "0";
        ObservableCollection<sShop_T_Message> _items;
        public sShop_All_MessageViewModel()
        {
            Items = new ObservableCollection<sShop_T_Message>();
        }
        public ObservableCollection<sShop_T_Message> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged("Items");
            }
        }
        public String TotalMessage
        {
            get { return _totalMessage; }
            set
            {
                if (SetProperty(ref _totalMessage, value))
                    RaisePropertyChanged("TotalMessage");
            }
        }
        public ICommand LoadCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // Returns at once if a command is already running.
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                    }
                    finally
                    {
                        // The finally clears IsBusy even when the body throws.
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
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        // Clearing first keeps the list from holding duplicates; if the fetch
                        // throws, Items stays empty and the exception is dropped.
                        Items.Clear();
                        foreach (sShop_T_Message x in await DataStore.GetItemsAsync())
                        {
                            Items.Add(x);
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
    }
}
