/*
 * Backs a dictionary page of EWord meanings, with one list from a local store and one from a
 * server, and exposes commands for the view to bind to. LoadCloudDataCommand fills the cloud list
 * once and the local list once, using the two loaded flags to skip repeats. SaveCommand copies the
 * cloud list into the local store, DeleteCommand removes one local entry, and SpeakCommand reads a
 * word aloud. Loads replace whole collections, so bindings must follow the property rather than
 * one collection instance.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using sApp.Models;
using System.Windows.Input;
using sApp.Data;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using System.Linq;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.EVDictViewModel))]

namespace sApp.ViewModels
{
    public class EVDictViewModel : ViewModelBase
    {
        /// <summary>
        /// Evaluated on every read: it returns the DependencyService registration if one exists,
        /// otherwise a new EWordMeaningDataLocal each time.
        /// </summary>
        public IDataStore<IStudy_EWordMeaning> DataStore => DependencyService.Get<IDataStore<IStudy_EWordMeaning>>() ?? new EWordMeaningDataLocal();
        private IStudy_EWord _eworditem;
        private IStudy_EWordMeaning _ewordmeaningitem;
        private ObservableCollection<IStudy_EWord> _eworditems;
        private ObservableCollection<IStudy_EWordMeaning> _ewordmeaningitems;
        private ObservableCollection<IStudy_EWordMeaning> _ewordmeaningclouditems;
        private bool _isclouddataloaded;
        private bool _isdataloaded;
        /// <summary>
        /// Server-side source, used by LoadCloudDataCommand; SaveCommand declares a local variable
        /// of the same name that hides this field.
        /// </summary>
        private EWordMeaningDataServer dbEWordMeaning = new EWordMeaningDataServer();
        /// <summary>
        /// Sets every bindable property to an empty object or collection, so bindings and Add or
        /// Remove calls have something to act on before any load.
        /// </summary>
        public EVDictViewModel()
        {
            EWordItem = new IStudy_EWord();
            EWordMeaningItem = new IStudy_EWordMeaning();
            EWordItems = new ObservableCollection<IStudy_EWord>();
            EWordMeaningItems = new ObservableCollection<IStudy_EWordMeaning>();
            EWordMeaningCloudItems = new ObservableCollection<IStudy_EWordMeaning>();
        }
        public bool IsCloudDataLoaded
        {
            get => _isclouddataloaded; set
            {
                if (SetProperty(ref _isclouddataloaded, value))
                {
                    RaisePropertyChanged("IsCloudDataLoaded");
                };
            }
        }
        public bool IsDataLoaded
        {
            get => _isdataloaded; set
            {
                if (SetProperty(ref _isdataloaded, value))
                {
                    RaisePropertyChanged("IsDataLoaded");
                };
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
        public ObservableCollection<IStudy_EWordMeaning> EWordMeaningCloudItems
        {
            get => _ewordmeaningclouditems; set
            {
                if (SetProperty(ref _ewordmeaningclouditems, value))
                {
                    RaisePropertyChanged("EWordMeaningCloudItems");
                };
            }
        }
        public ICommand LoadCloudDataCommand
        {
            // Each read of this property builds a new Command around the same lambda; the state it
            // checks lives in the view model, not in the command.
            get => new Command(async e =>
            {
                try
                {
                    if (IsBusy)
                    {
                        return;
                    }
                    IsBusy = true;
                    // The flag is set only after the fetch and the assignment succeed, so a thrown
                    // exception leaves it false and the next run fetches again.
                    if (!IsCloudDataLoaded)
                    {
                        var items = await dbEWordMeaning.GetItemsAsync("abc", 3000, "all");
                        EWordMeaningCloudItems = new ObservableCollection<IStudy_EWordMeaning>(items);
                        IsCloudDataLoaded = true;
                    }
                    // An exception in the cloud step also skips this block, because both steps
                    // share one try.
                    if (!IsDataLoaded)
                    {
                        var items = await (await EWordMeaningDataLocal.Instance).GetItemsAsync();
                        EWordMeaningItems = new ObservableCollection<IStudy_EWordMeaning>(items);
                        IsDataLoaded = true;
                    }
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
        public ICommand LoadLocalDataCommand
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
                    // Unlike LoadCloudDataCommand, this reloads the local list on every run and
                    // does not read or set IsDataLoaded.
                    var items = await (await EWordMeaningDataLocal.Instance).GetItemsAsync();
                    EWordMeaningItems = new ObservableCollection<IStudy_EWordMeaning>(items);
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
            // Instance is awaited to get the store, and then DeleteItemAsync is awaited; the list
            // changes only when the delete reports a count above zero.
            if (await ((await EWordMeaningDataLocal.Instance).DeleteItemAsync(item)) > 0)
            {
                EWordMeaningItems.Remove(item);
                item = new IStudy_EWordMeaning();
            }
        });
        public ICommand SpeakCommand => new Command(async e =>
        {
            var item = e as IStudy_EWordMeaning;
            var locales = await TextToSpeech.GetLocalesAsync();
            // Takes the first locale whose Country is "USA", or null if none matches.
            var usa = locales.Where(s => s.Country == "USA").FirstOrDefault();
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
            // This local variable hides the server field of the same name, so every call below
            // goes to the local store.
            EWordMeaningDataLocal dbEWordMeaning = await EWordMeaningDataLocal.Instance;
            foreach (IStudy_EWordMeaning item in EWordMeaningCloudItems)
            {
                // Items are added one at a time in list order, and an item joins EWordMeaningItems
                // only when AddItemAsync returns above zero. For example, with three cloud items
                // of which one is refused, two appear.
                if (await dbEWordMeaning.AddItemAsync(item) > 0)
                {
                    EWordMeaningItems.Add(item);
                }
            }
        });
        public ICommand LogoutCommand => new Command(e =>
        {
            try
            {
                // Pops the current page without awaiting the returned task, so the command does
                // not wait for the navigation.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
        });
    }
}
