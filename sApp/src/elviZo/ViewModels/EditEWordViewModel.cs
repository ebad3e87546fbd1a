/*
 * A view model for editing word-meaning records held in a local store. LoadDataCommand replaces
 * the bound list with every record the store returns. SaveCommand writes the record being edited
 * and, on success, appends it to the list and starts a new blank record. DeleteCommand removes a
 * record from the store and then from the list. AddCommand discards the current edit, and
 * LogoutCommand leaves the page.
 */
using sApp.Data;
using elviZo.Models;
using elviZo.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.EditEWordViewModel))]

namespace elviZo.ViewModels
{
    public class EditEWordViewModel : ViewModelBase
    {
        IStudy_EWord _eworditem;
        IStudy_EWordMeaning _ewordmeaningitem;

        ObservableCollection<IStudy_EWord> _eworditems;
        ObservableCollection<IStudy_EWordMeaning> _ewordmeaningitems;
        public EditEWordViewModel()
        {
            EWordItem = new IStudy_EWord();
            EWordMeaningItem = new IStudy_EWordMeaning();

            EWordItems = new ObservableCollection<IStudy_EWord>();
            EWordMeaningItems = new ObservableCollection<IStudy_EWordMeaning>();
        }

        public IStudy_EWord EWordItem
        {
            get
            {
                return _eworditem;
            }
            set
            {
                // The name is raised explicitly only when SetProperty reports that the value
                // changed.
                if (SetProperty(ref _eworditem, value)) { RaisePropertyChanged("EWordItem"); }
            }
        }

        public IStudy_EWordMeaning EWordMeaningItem
        {
            get
            {
                return _ewordmeaningitem;
            }
            set
            {
                if (SetProperty(ref _ewordmeaningitem, value)) { RaisePropertyChanged("EWordMeaningItem"); }
            }
        }

        public ObservableCollection<IStudy_EWord> EWordItems
        {
            get
            {
                return _eworditems;
            }
            set
            {
                if (SetProperty(ref _eworditems, value)) { RaisePropertyChanged("EWordItems"); }
            }
        }

        public ObservableCollection<IStudy_EWordMeaning> EWordMeaningItems
        {
            get
            {
                return _ewordmeaningitems;
            }
            set
            {
                if (SetProperty(ref _ewordmeaningitems, value)) { RaisePropertyChanged("EWordMeaningItems"); }
            }
        }

        /// <summary>
        /// This is an expression-bodied property, so each read builds a new Command; the IsBusy
        /// flag is what keeps loads from overlapping.
        /// </summary>
        public ICommand LoadDataCommand => new Command<object>(async e =>
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                // Two awaits are needed: the first gets the store from Instance, and the second
                // gets its items.
                var eWordMeanings = await (await EWordMeaningDataLocal.Instance).GetItemsAsync();
                // The whole collection is replaced, so bindings see one EWordMeaningItems change
                // rather than one event per added item.
                EWordMeaningItems = new ObservableCollection<IStudy_EWordMeaning>(eWordMeanings);
            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
            finally
            {
                // Runs on success and on error, so a failed load leaves IsBusy cleared and the
                // error is dropped.
                IsBusy = false;
            }
        });


        public ICommand DeleteCommand => new Command<object>(async e =>
        {
            // The `as` cast yields null when the command parameter is not an IStudy_EWordMeaning.
            var itm = e as IStudy_EWordMeaning;

            var rs = await (await EWordMeaningDataLocal.Instance).DeleteItemAsync(itm);
            // The list is changed only when the store reports a positive result.
            if(rs > 0)
            {
                EWordMeaningItems.Remove(itm);
            }
        });

        public ICommand AddCommand => new Command<object>(async e =>
        {
            EWordMeaningItem = new IStudy_EWordMeaning();
        });

        public ICommand SaveCommand => new Command<object>(async e =>
        {
            var rs = await (await EWordMeaningDataLocal.Instance).SaveItemAsync(EWordMeaningItem);

            if(rs > 0)
            {
                // The saved instance goes into the list and a new blank item replaces it, so later
                // edits in the form do not change the listed entry.
                EWordMeaningItems.Add(EWordMeaningItem);
                EWordMeaningItem = new IStudy_EWordMeaning();
            }
        });

        public ICommand LogoutCommand => new Command<object>(e =>
        {
            try
            {
                // The pop is started but not awaited, so the try catches only exceptions thrown
                // before PopAsync returns.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
        });
    }
}
