/*
 * Backs the home page's word list with a search filter. LoadDataCommand reads all meanings from
 * the local store into two collections: OrgEWordMeaningItems keeps the full set, and
 * EWordMeaningItems is what the view shows. Setting SearchWord rebuilds the shown list from the
 * full set. SaveCommand and DeleteCommand change both collections, so later searches match the
 * store.
 */
using System;
using Xamarin.Forms;
using sApp.Models;
using System.Windows.Input;
using sApp.Data;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using System.Linq;

namespace sApp.ViewModels
{
    public class HomePageViewModel : ViewModelBase
    {
        private IStudy_EWord _eworditem;
        private IStudy_EWordMeaning _ewordmeaningitem;
        private ObservableCollection<IStudy_EWord> _eworditems;
        private ObservableCollection<IStudy_EWordMeaning> _ewordmeaningitems;
        private string _searchword;
        private ObservableCollection<IStudy_EWordMeaning> _orgewordmeaningitems;
        /// <summary>
        /// Starts with empty collections, so a search or a save before any load works against an
        /// empty set.
        /// </summary>
        public HomePageViewModel() {
            EWordItem = new IStudy_EWord();
            EWordMeaningItem = new IStudy_EWordMeaning();
            EWordItems = new ObservableCollection<IStudy_EWord>();
            EWordMeaningItems = new ObservableCollection<IStudy_EWordMeaning>();
            OrgEWordMeaningItems = new ObservableCollection<IStudy_EWordMeaning>();
        }
        public string SearchWord
        {
            get => _searchword; set
            {
                if (SetProperty(ref _searchword, value))
                {
                    RaisePropertyChanged("SearchWord");
                    // Filters by case-sensitive, ordinal substring match on EWord. For example,
                    // with apple, Apply and grape loaded, typing "app" shows only apple, and an
                    // empty string shows all three. A null SearchWord with any items loaded makes
                    // String.Contains throw.
                    var new_words = OrgEWordMeaningItems.Where(s => s.EWord.Contains(SearchWord));
                    // A new collection replaces the shown one instead of being edited in place, so
                    // filtering never changes OrgEWordMeaningItems.
                    EWordMeaningItems = new ObservableCollection<IStudy_EWordMeaning>(new_words);
                }
                    ;
            }
        }
        public IStudy_EWord EWordItem
        {
            get => _eworditem; set
            {
                if (SetProperty(ref _eworditem, value))
                {
                    RaisePropertyChanged("EWordItem");
                };
            }
        }
        public IStudy_EWordMeaning EWordMeaningItem
        {
            get => _ewordmeaningitem; set
            {
                if (SetProperty(ref _ewordmeaningitem, value))
                {
                    RaisePropertyChanged("EWordMeaningItem");
                };
            }
        }
        public ObservableCollection<IStudy_EWord> EWordItems
        {
            get => _eworditems; set
            {
                if (SetProperty(ref _eworditems, value))
                {
                    RaisePropertyChanged("EWordItems");
                };
            }
        }
        public ObservableCollection<IStudy_EWordMeaning> OrgEWordMeaningItems
        {
            get => _orgewordmeaningitems; set
            {
                if (SetProperty(ref _orgewordmeaningitems, value))
                {
                    RaisePropertyChanged("OrgEWordMeaningItems");
                };
            }
        }

        public ObservableCollection<IStudy_EWordMeaning> EWordMeaningItems
        {
            get => _ewordmeaningitems; set
            {
                if (SetProperty(ref _ewordmeaningitems, value))
                {
                    RaisePropertyChanged("EWordMeaningItems");
                };
            }
        }
        public ICommand LoadDataCommand
        {
            get => new Command(async e =>
            {
                try
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    var items = await (await EWordMeaningDataLocal.Instance).GetItemsAsync();
                    EWordMeaningItems = new ObservableCollection<IStudy_EWordMeaning>(items);
                    // Both collections are built from the same items, so they share item objects
                    // and a Remove by reference works on each. The shown list stays unfiltered
                    // until SearchWord next changes.
                    OrgEWordMeaningItems = new ObservableCollection<IStudy_EWordMeaning>(items);
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        public ICommand DeleteCommand => new Command(async e =>
        {
            var item = e as IStudy_EWordMeaning;
            // DeleteItemAsync must return above zero for the lists to change; otherwise both keep
            // the item.
            if (await ((await EWordMeaningDataLocal.Instance).DeleteItemAsync(item)) > 0)
            {
                // The item is removed from both the filtered list and OrgEWordMeaningItems.
                EWordMeaningItems.Remove(item);
                OrgEWordMeaningItems.Remove(item);
                item = new IStudy_EWordMeaning();
            }
        });

        public ICommand SpeakCommand => new Command(async e =>
            {
                var item = e as IStudy_EWordMeaning;
                var locales = await TextToSpeech.GetLocalesAsync();
                // Takes the first locale whose Country is "GBR", or null if none is listed; the
                // word spoken is the item's EWord.
                var usa = locales.Where(s => s.Country == "GBR").FirstOrDefault();
                var settings = new SpeechOptions()
                {
                    Volume = 0.75f,
                    Pitch = 1.0f,
                    Locale = usa
                };
                await TextToSpeech.SpeakAsync(item.EWord, settings);
            });
        public ICommand SaveCommand => new Command(async e =>
        {
            // A successful save is added to both the visible list and OrgEWordMeaningItems.
            if (await ((await EWordMeaningDataLocal.Instance).SaveItemAsync(EWordMeaningItem)) > 0)
            {
                // The saved item is appended even if it does not match the current SearchWord.
                EWordMeaningItems.Add(EWordMeaningItem);
                OrgEWordMeaningItems.Add(EWordMeaningItem);
                // A fresh object replaces the form item, so the next save does not add the same
                // reference again.
                EWordMeaningItem = new IStudy_EWordMeaning();
            }
        });

        public ICommand LogoutCommand => new Command(e =>
        {
            try
            {
                // Pops the current page without awaiting the task, so only an exception thrown
                // before PopAsync returns is caught.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
        });

    }
}
