/*
 * Holds the IoT-board list and commands that also appear in the board and login view models. It
 * adds a PageTitle that sHome_ExtraViewModel sets on the shared instance DependencyService
 * returns. Loading turns each board's stored "ON"/"OFF" string into IsOn, and UpdateCommand and
 * the power commands write the string back from IsOn and save through the store. SelectedItem is
 * the board the power commands act on.
 */
using sApp.Azures;
using sApp.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sHome_UserViewModel))]

namespace sApp.ViewModels
{
    public class sHome_UserViewModel : ViewModelBase
    {
        /// <summary>
        /// Looked up on each access; with no registered store, a new sHome_T_IOTBoardDataStore is
        /// made every time.
        /// </summary>
        public sHome_IDataStore<sHome_T_IOTBoard> DataStore => DependencyService.Get<sHome_IDataStore<sHome_T_IOTBoard>>() ?? new sHome_T_IOTBoardDataStore();
        private ObservableCollection<sHome_T_IOTBoard> _items;
        private sHome_T_IOTBoard _selectedItem;

        private string _pageTitle;
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                // RaisePropertyChanged follows only a reported change, so setting the same title
                // twice raises nothing here.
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
        public sHome_UserViewModel()
        {
            // Items is created once here and afterwards only cleared and refilled.
            Items = new ObservableCollection<sHome_T_IOTBoard>();
        }


        public ICommand LoadDataCommand => new Command(async (e) =>
        {

            // There is no IsBusy check or catch; an exception from the store leaves Items
            // untouched, since the clear comes after the fetch.
            IEnumerable<sHome_T_IOTBoard> _items = await DataStore.GetItemsAsync();
            Items.Clear();
            foreach (var amt in _items)
            {
                // Only "ON" sets IsOn; "OFF", "On" and null all set it false.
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
        /// Writes every board, not just changed ones, awaiting each update in list order.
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
        /// Does nothing without a SelectedItem; the local state changes before the store write is
        /// awaited.
        /// </summary>
        public ICommand PowerOnCommand => new Command(async (e) =>
        {
            var amt = SelectedItem;
            if (amt == null)
            {
                return;
            }
            // Setting both fields keeps the item consistent with how LoadDataCommand reads "ON"
            // back.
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
            // The "OFF" string maps back to IsOn = false on the next load.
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
                // The pop is started without being awaited; only exceptions thrown while starting
                // it are caught.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception e1)
            {
            }

        });

    }


}
