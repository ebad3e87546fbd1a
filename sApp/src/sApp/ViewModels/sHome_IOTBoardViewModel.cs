/*
 * Lists IoT boards from the data store and lets the user switch them on or off. A board's stored
 * BoardEntityValue string and its bool IsOn are kept in step: loading derives IsOn from the
 * string, and each write path sets the string from IsOn before calling UpdateItemAsync.
 * SelectedItem drives the single-board power commands, while UpdateCommand writes the whole list.
 * The assembly attribute registers the class with DependencyService.
 */
using sApp.Azures;
using sApp.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sHome_IOTBoardViewModel))]

namespace sApp.ViewModels
{
    public class sHome_IOTBoardViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved on every access: a registered store if DependencyService has one, otherwise a
        /// new sHome_T_IOTBoardDataStore each time.
        /// </summary>
        public sHome_IDataStore<sHome_T_IOTBoard> DataStore => DependencyService.Get<sHome_IDataStore<sHome_T_IOTBoard>>() ?? new sHome_T_IOTBoardDataStore();
        private ObservableCollection<sHome_T_IOTBoard> _items;
        private sHome_T_IOTBoard _selectedItem;

        public sHome_T_IOTBoard SelectedItem
        {
            get
            {
                return  this._selectedItem;
            }
            set
            {
                // The explicit PropertyChanged for SelectedItem is raised only when SetProperty
                // reports that the value changed.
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
        public sHome_IOTBoardViewModel()
        {
            // Items starts empty and is afterwards only cleared and refilled in this class, so a
            // bound list follows changes through the collection's own notifications.
            Items = new ObservableCollection<sHome_T_IOTBoard>();
        }
        /// <summary>
        /// Each read of the property builds a new Command.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            try
            {
                // A load already in progress makes a second call return at once; the finally block
                // clears IsBusy even when the fetch throws, and the catch swallows the error.
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;

                IEnumerable<sHome_T_IOTBoard> _items = await DataStore.GetItemsAsync();
                // Clearing happens after the fetch, so the old list stays in place while the store
                // is queried.
                Items.Clear();
                foreach (var amt in _items)
                {
                    // Only the exact string "ON" maps to true; "OFF", "on" or null all give IsOn =
                    // false.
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

                IsBusy = false;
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
        /// Writes every board in turn, awaiting each update before the next, after copying IsOn
        /// back into BoardEntityValue: IsOn true gives "ON", false gives "OFF". An exception from a
        /// write stops the loop with later boards unwritten.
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
        /// SelectedItem should be set before this runs; with no selection it does nothing.
        /// </summary>
        public ICommand PowerOnCommand => new Command(async (e) =>
        {
            var amt = SelectedItem;
            if (amt == null)
            {
                return;
            }
            // IsOn and BoardEntityValue change together, so the stored "ON" reads back as IsOn =
            // true on the next load.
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
            // Same pattern as power-on with "OFF", which loading maps back to IsOn = false.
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
                // Closes the page by popping the navigation stack; the pop is not awaited, and
                // only an exception thrown before it returns is caught.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception e1)
            {
            }

        });

    }


}
