/*
 * Backs a message list for the signed-in person. LoadDataCommand pulls every message from the data
 * store, keeps those addressed to JalmeBexAppUserInfo.CurUser, marks unread ones bold, sorts them
 * newest first and keeps a copy in OrgItems. SearchText rebuilds Items from OrgItems, so each
 * search starts from the full loaded list rather than from the previous result. ReadMessageCommand
 * marks a tapped message read, both in memory and in the store, and both commands refresh
 * MessageCount with the number of unread messages. The two commands share the IsBusy flag, so
 * either one is ignored while the other is still running.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;

using elviZo.Models;
using elviZo.Azures;
using Syncfusion.SfListView.XForms;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_MessageViewModel))]

namespace elviZo.ViewModels
{
    public class JalmeBex_MessageViewModel : ViewModelBase
    {
        ObservableCollection<JalmeBex_T_Message> _items;
        ObservableCollection<JalmeBex_T_Message> _orgitems;
        string _searchText;
        string _messagecount;

        public JalmeBex_MessageViewModel()
        {
            Items = new ObservableCollection<JalmeBex_T_Message>();
            OrgItems = new ObservableCollection<JalmeBex_T_Message>();
        }

        /// <summary>
        /// Uses the registered data store when there is one, otherwise a new JalmeBex_MessageDataStore
        /// on every read of this property.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_Message> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_Message>>() ?? new JalmeBex_MessageDataStore();

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value, nameof(SearchText)))
                {
                    RaisePropertyChanged(nameof(SearchText));

                    try
                    {
                        // Both sides are upper-cased so matching ignores case, and a message is
                        // kept if its text contains the search text anywhere. Any exception, such
                        // as one from a null search text, leaves Items as it was.
                        Items = new ObservableCollection<JalmeBex_T_Message>((from s in OrgItems where s.MessageContent.ToUpper().Contains(_searchText.ToUpper()) select s).ToList());
                    }
                    catch(Exception) { }
                }
            }
        }

        public string MessageCount
        {
            get => _messagecount;
            set
            {
                if (SetProperty(ref _messagecount, value, nameof(MessageCount)))
                {
                    RaisePropertyChanged(nameof(MessageCount));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Message> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value, nameof(Items)))
                {
                    RaisePropertyChanged(nameof(Items));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_Message> OrgItems
        {
            get => _orgitems;
            set
            {
                if (SetProperty(ref _orgitems, value, nameof(OrgItems)))
                {
                    RaisePropertyChanged(nameof(OrgItems));
                }
            }
        }

        public ICommand LoadDataCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // A second tap while a load or a read is still running returns at once instead
                    // of starting a parallel fetch.
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    try
                    {
                        var lst = await DataStore.GetItemsAsync();

                        // Items is replaced rather than cleared, then filled with only the current
                        // user's messages.
                        Items = new ObservableCollection<JalmeBex_T_Message>();
                        foreach (var t in lst)
                        {
                            if (t.IdPerson == JalmeBexAppUserInfo.CurUser.IdPerson)
                            {
                                // Unread messages are shown bold and read ones in normal weight.
                                t.MessageFont = t.IsRead.Value ? FontAttributes.None : FontAttributes.Bold;
                                // For a timestamp string written as "dd/MM/yyyy HH:mm", the first
                                // ten characters are the date part alone.
                                t.GroupDateEx = UString.Left(t.MessageTime, 10);
                                Items.Add(t);
                            }
                        }
                        // MessageTime is parsed with the vi-VN culture, which reads the day before
                        // the month, so the sort follows the actual time, newest first, and not
                        // string order.
                        Items = new ObservableCollection<JalmeBex_T_Message>(from s in Items orderby DateTime.Parse(s.MessageTime, new CultureInfo("vi-VN")) descending select s);
                        // OrgItems is a separate collection holding the same message objects and
                        // is the base list that SearchText filters.
                        OrgItems = new ObservableCollection<JalmeBex_T_Message>(Items);
                        // Only messages whose IsRead is exactly false are counted, so a message
                        // with no read flag is left out.
                        MessageCount = Items.Where(s => s.IsRead == false).Count().ToString();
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

        public ICommand ReadMessageCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    IsBusy = true;
                    try
                    {
                        // The command parameter is the tapped message, and only an unread one is
                        // changed and written back.
                        JalmeBex_T_Message t = e as JalmeBex_T_Message;
                        if(t.IsRead.Value==false)
                        {
                            MessageCount = Items.Where(s => s.IsRead == false).Count().ToString();
                            t.IsRead = true;
                            t.MessageFont = FontAttributes.None;
                            await DataStore.UpdateItemAsync(t);
                        }
                        // The count is taken again after the flag flip. With three unread
                        // messages, opening one leaves MessageCount at "2", as long as the tapped
                        // message is one of the objects in Items.
                        MessageCount = Items.Where(s => s.IsRead == false).Count().ToString();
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

        public ICommand CloseCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try 
                    {
                        // Pops the current page off the main navigation stack, and any error is
                        // ignored.
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception) { }
                });
            }
        }
    }
}
