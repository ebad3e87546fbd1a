/*
 * Holds a list of school messages for a page. LoadCommand clears Items and refills it with every
 * record the message data store returns. The assembly attribute registers the class with
 * DependencyService, so DependencyService.Get hands out one shared instance. The inherited IsBusy
 * flag stops a second load from starting while one is running. TotalMessage starts at "0" and
 * nothing in this class changes it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.sTime_All_SchoolMessageViewModel))]

namespace elviZo.ViewModels
{
    public class sTime_All_SchoolMessageViewModel : ViewModelBase
    {

        private ObservableCollection<sTime_T_SchoolMessage> _items;

        /// <summary>
        /// Resolved on each read: a registered store if DependencyService has one, otherwise a
        /// fresh sTime_All_SchoolMessageDataStore for each access.
        /// </summary>
        public sTime_IDataStore<sTime_T_SchoolMessage> DataStore => DependencyService.Get<sTime_IDataStore<sTime_T_SchoolMessage>>() ?? new sTime_All_SchoolMessageDataStore();
        public sTime_All_SchoolMessageViewModel()
        {
            this.Items = new ObservableCollection<sTime_T_SchoolMessage>();
        }


        public ObservableCollection<sTime_T_SchoolMessage> Items
        {
            get { return this._items; }
            set
            {
                if (SetProperty(ref this._items, value))
                    RaisePropertyChanged("Items");
            }
        }

        private string _totalMessage = "0";
        public string TotalMessage
        {
            get => this._totalMessage;
            set
            {
                if (SetProperty(ref this._totalMessage, value))
                    RaisePropertyChanged("TotalMessage");
            }
        }
        /// <summary>
        /// Each read of the property builds a new Command, and separate Command objects share
        /// nothing but IsBusy, so the IsBusy check is what stops overlapping runs. Items is cleared
        /// before the await, so the view shows an empty list until data arrives. An error leaves
        /// whatever was added so far.
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new Command(async e =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        this.Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        foreach (var item in items)
                        {
                            this.Items.Add(item);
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
            }
        }
        /// <summary>
        /// Runs the same clear-and-refetch as LoadCommand, swallows errors and resets IsBusy in
        /// finally.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new Command(async e =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        this.Items.Clear();
                        var items = await DataStore.GetItemsAsync();
                        foreach (var item in items)
                        {
                            this.Items.Add(item);
                        }
                    }
                    catch (Exception)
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
