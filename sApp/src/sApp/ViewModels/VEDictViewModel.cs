/*
 * Gives a dictionary of VWord meanings the same load flow as EVDictViewModel. LoadCloudDataCommand
 * fetches the cloud list from VWordMeaningDataServer once and the local list from
 * VWordMeaningDataLocal once, guided by two loaded flags. Unlike that view model, SaveCommand here
 * stores the single VWordMeaningItem edited in the form, not the cloud list. DeleteCommand removes
 * an entry from the local store and the shown list, and SpeakCommand reads a VWord aloud.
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
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.VEDictViewModel))]

namespace sApp.ViewModels
{
    public class VEDictViewModel : ViewModelBase
    {
        /// <summary>
        /// The fields keep their eword names but back the VWord properties below.
        /// </summary>
        private IStudy_VWord _eworditem;
        private IStudy_VWordMeaning _ewordmeaningitem;
        private ObservableCollection<IStudy_VWord> _eworditems;
        private ObservableCollection<IStudy_VWordMeaning> _ewordmeaningitems;
        private ObservableCollection<IStudy_VWordMeaning> _ewordmeaningclouditems;
        private bool _isclouddataloaded;
        private bool _isdataloaded;
        /// <summary>
        /// Server source used by LoadCloudDataCommand; it has no access modifier, so it is private.
        /// </summary>
        VWordMeaningDataServer dbVWordMeaning = new VWordMeaningDataServer();
        /// <summary>
        /// Fills each property with an empty object or collection, so the form and list bindings,
        /// and SaveCommand's Add, work before any load.
        /// </summary>
        public VEDictViewModel()
        {
            VWordItem = new IStudy_VWord();
            VWordMeaningItem = new IStudy_VWordMeaning();
            VWordItems = new ObservableCollection<IStudy_VWord>();
            VWordMeaningItems = new ObservableCollection<IStudy_VWordMeaning>();
            VWordMeaningCloudItems = new ObservableCollection<IStudy_VWordMeaning>();
        }
        /// <summary>
        /// Nothing in this class sets it back to false, so after one successful fetch this instance
        /// does not fetch the cloud list again.
        /// </summary>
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
        public IStudy_VWord VWordItem
        {
            get => _eworditem; set
            {
                if (SetProperty(ref _eworditem, value))
                {
                    RaisePropertyChanged("VWordItem");
                };
            }
        }
        public IStudy_VWordMeaning VWordMeaningItem
        {
            get => _ewordmeaningitem; set
            {
                if (SetProperty(ref _ewordmeaningitem, value))
                {
                    RaisePropertyChanged("VWordMeaningItem");
                };
            }
        }
        public ObservableCollection<IStudy_VWord> VWordItems
        {
            get => _eworditems; set
            {
                if (SetProperty(ref _eworditems, value))
                {
                    RaisePropertyChanged("VWordItems");
                };
            }
        }
        public ObservableCollection<IStudy_VWordMeaning> VWordMeaningItems
        {
            get => _ewordmeaningitems; set
            {
                if (SetProperty(ref _ewordmeaningitems, value))
                {
                    RaisePropertyChanged("VWordMeaningItems");
                };
            }
        }
        public ObservableCollection<IStudy_VWordMeaning> VWordMeaningCloudItems
        {
            get => _ewordmeaningclouditems; set
            {
                if (SetProperty(ref _ewordmeaningclouditems, value))
                {
                    RaisePropertyChanged("VWordMeaningCloudItems");
                };
            }
        }
        public ICommand LoadCloudDataCommand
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
                    // The flag is set only after the items are assigned, so a failed fetch leaves
                    // it false and the next run fetches again. The arguments are passed to the
                    // server as given.
                    if (!IsCloudDataLoaded)
                    {
                        var items = await dbVWordMeaning.GetItemsAsync("abc", 3000, "all");
                        VWordMeaningCloudItems = new ObservableCollection<IStudy_VWordMeaning>(items);
                        IsCloudDataLoaded = true;
                    }
                    // Shares the try with the cloud step, so an exception there skips this local
                    // read as well.
                    if (!IsDataLoaded)
                    {
                        var items = await (await VWordMeaningDataLocal.Instance).GetItemsAsync();
                        VWordMeaningItems = new ObservableCollection<IStudy_VWordMeaning>(items);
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
        /// <summary>
        /// Rereads the local store on each run, regardless of IsDataLoaded, and replaces
        /// VWordMeaningItems with a new collection.
        /// </summary>
        public ICommand LoadLocalDataCommand => new Command(async e =>
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                var items = await (await VWordMeaningDataLocal.Instance).GetItemsAsync();
                VWordMeaningItems = new ObservableCollection<IStudy_VWordMeaning>(items);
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
        public ICommand DeleteCommand => new Command(async e =>
        {
            var item = e as IStudy_VWordMeaning;
            // The list loses the item only if DeleteItemAsync returns above zero; a null parameter
            // from the as cast is passed on as it is.
            if (await ((await VWordMeaningDataLocal.Instance).DeleteItemAsync(item)) > 0)
            {
                VWordMeaningItems.Remove(item);
                item = new IStudy_VWordMeaning();
            }
        });
        public ICommand SpeakCommand => new Command(async e =>
            {
                var item = e as IStudy_VWordMeaning;
                var locales = await TextToSpeech.GetLocalesAsync();
                // Takes the first locale whose Country is "VNM", or null if none is listed.
                var usa = locales.Where(s => s.Country == "VNM").FirstOrDefault();
                var settings = new SpeechOptions()
                {
                    Volume = 0.75f,
                    Pitch = 1.0f,
                    Locale = usa
                };
                await TextToSpeech.SpeakAsync(item.VWord, settings);
            });
        public ICommand SaveCommand => new Command(async e =>
        {
            // Saves the form's current item. On a result above zero, the item is appended to the
            // shown list and the form gets a fresh item, so repeated saves add separate objects.
            if (await ((await VWordMeaningDataLocal.Instance).SaveItemAsync(VWordMeaningItem)) > 0)
            {
                VWordMeaningItems.Add(VWordMeaningItem);
                VWordMeaningItem = new IStudy_VWordMeaning();
            }
        });
        public ICommand LogoutCommand => new Command(e =>
        {
            try
            {
                // Pops the current page without awaiting, so the empty catch drops only exceptions
                // thrown before PopAsync returns.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex)
            { }
        });
    }
}
