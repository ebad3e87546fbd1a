/*
 * Shows the signed-in parent's student messages created today. LoadCommand fetches every message
 * from the store, keeps those whose CreatedDateTimeEx contains today's date and whose ParentsPhone
 * equals the parent's UserName, then writes the count to TotalMessage. The assembly attribute
 * gives callers of DependencyService one shared instance, and the inherited IsBusy flag stops a
 * second load while one runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.sTime_Client_StudentMessageViewModel))]

namespace elviZo.ViewModels
{
    public class sTime_Client_StudentMessageViewModel : ViewModelBase
    {

        private ObservableCollection<sTime_T_StudentMessage> _items;

        /// <summary>
        /// Re-resolved on each read; falls back to a new sTime_StudentMessageDataStore when nothing
        /// is registered.
        /// </summary>
        public sTime_IDataStore<sTime_T_StudentMessage> DataStore => DependencyService.Get<sTime_IDataStore<sTime_T_StudentMessage>>() ?? new sTime_StudentMessageDataStore();
        public sTime_Client_StudentMessageViewModel()
        {
            this.Items = new ObservableCollection<sTime_T_StudentMessage>();
        }


        public ObservableCollection<sTime_T_StudentMessage> Items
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
                            // Today is formatted as a two-digit day, two-digit month and
                            // four-digit year joined by hyphens, then matched as a substring, so a
                            // CreatedDateTimeEx that also holds a time still matches, while any
                            // other date layout never does. A null CurClient or CreatedDateTimeEx
                            // throws, leaving the list partly filled and TotalMessage at its old
                            // value.
                            if (item.CreatedDateTimeEx.Contains(DateTime.Now.ToString("dd-MM-yyyy")) && sTimeAppUserInfo.CurClient.UserName == item.ParentsPhone)
                            {
                                this.Items.Add(item);
                            }
                        }
                        this.TotalMessage = this.Items.Count.ToString();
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
        /// Refills Items with every stored message, without LoadCommand's date and parent filters,
        /// and leaves TotalMessage unchanged.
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
