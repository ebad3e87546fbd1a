/*
 * Backs a list of product owners with search, add, edit and delete, and a picker that hands the
 * chosen owner to another view model. The assembly attribute registers the class with
 * DependencyService so that other code can fetch it. LoadDataCommand keeps the owners that belong
 * to the current store and fills both CurItems, the full list, and Items, the shown list.
 * SearchText filters CurItems back into Items. AddCommand and EditCommand set Item and push the
 * edit page, whose SaveCommand writes Item to DataStore.
 */
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

using Xamarin.Essentials;
using System;
using System.Collections.Generic;
using System.Windows;
using Rg.Plugins.Popup.Services;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_ProductOwnerViewModel))]

namespace elviZo.ViewModels
{
    public class JalmeBex_ProductOwnerViewModel : ViewModelBase
    {
        private bool _isFirstLoad;
        /// <summary>
        /// DataStore is fetched again on every access, and a new JalmeBex_ProductOwnerDataStore is
        /// built each time none is registered.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ProductOwner> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductOwner>>() ?? new JalmeBex_ProductOwnerDataStore();

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        /// <summary>
        /// Receives the chosen owner's Id and name in its SelectedItem when CallFrom equals the
        /// first caller value checked in ChooseProductOwnerCommand.
        /// </summary>
        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }

        /// <summary>
        /// Receives the chosen owner's Id and name in its SelectedItem when CallFrom equals the
        /// second caller value checked in ChooseProductOwnerCommand.
        /// </summary>
        public JalmeBex_ProductStockViewModel VmJalmeBex_ProductStockViewModel { get; set; }

        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                // RaisePropertyChanged runs only when SetProperty reports a change, and every
                // property in this class follows the same pattern.
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged("IsFirstLoad");
                }
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged("PageTitle");
                }
            }
        }

        /// <summary>
        /// Starts as an empty string, so ChooseProductOwnerCommand matches neither caller value
        /// until a caller sets it.
        /// </summary>
        private string _callFrom = "";
        public string CallFrom
        {
            get => _callFrom;
            set
            {
                if (SetProperty(ref _callFrom, value))
                {
                    RaisePropertyChanged("CallFrom");
                }
            }
        }

        /// <summary>
        /// Set by LoadDataCommand to three quarters of the screen width in device-independent
        /// units, and null until the first load.
        /// </summary>
        private double? _popupwidth;
        public double? PopupWidth
        {
            get => _popupwidth;
            set
            {
                if (SetProperty(ref _popupwidth, value))
                {
                    RaisePropertyChanged("PopupWidth");
                }
            }
        }

        private double? _popupheight;
        public double? PopupHeight
        {
            get => _popupheight;
            set
            {
                if (SetProperty(ref _popupheight, value))
                {
                    RaisePropertyChanged("PopupHeight");
                }
            }
        }



        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged("SearchText");
                    // Filtering always reads CurItems, so narrowing and then widening the search
                    // still brings back every loaded owner. For example, "an" keeps both "Lan" and
                    // "ANH", and an empty string keeps all of them.
                    try
                    {
                        // Any exception, such as from a null search text or an owner with a null
                        // Name, is swallowed and leaves Items as it was.
                        Items = new ObservableCollection<JalmeBex_T_ProductOwner>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        private JalmeBex_T_ProductOwner _item;
        public JalmeBex_T_ProductOwner Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                {
                    RaisePropertyChanged("Item");
                }
            }
        }

        private JalmeBex_T_ProductOwner _selectedItem;
        public JalmeBex_T_ProductOwner SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// The collection that is shown. It is replaced by search and by load, so code that holds
        /// it must read it again after either one.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ProductOwner> _items;
        public ObservableCollection<JalmeBex_T_ProductOwner> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged("Items");
                }
            }
        }

        /// <summary>
        /// The unfiltered owners of the current store. Add and delete update it alongside Items so
        /// that search stays in step.
        /// </summary>
        private ObservableCollection<JalmeBex_T_ProductOwner> _curItems;
        public ObservableCollection<JalmeBex_T_ProductOwner> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value))
                {
                    RaisePropertyChanged("CurItems");
                }
            }
        }

        /// <summary>
        /// The getter builds a new Command on each read. The IsBusy check stops a second load from
        /// starting while a fetch is pending.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {

                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                double percent = 0.75;

                // Pixels divided by density give device-independent units. For example, a 1080 by
                // 1920 pixel screen at density 3 is 360 by 640, so the popup is 270 wide and 480
                // high.
                PopupHeight = (mainDisplayInfo.Height / density) * percent;
                PopupWidth = (mainDisplayInfo.Width / density) * percent;

                // Clearing happens before the fetch, so a failed fetch leaves the list empty.
                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                IsBusy = false;
                foreach (var item in items)
                {
                    // Owners of other shops are skipped, so only the current store's owners reach
                    // the list.
                    if (item.IdShop != JalmeBexAppUserInfo.CurStore.Id)
                        continue;
                    // Each owner is reset to the unchosen look, an empty checkbox on white, with
                    // its extra panel hidden.
                    item.ChosenCaption = IconFont.CheckboxBlankOutline;
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;
                    Items.Add(item);
                }

                // The sorted list is a new collection, which notifies bindings once instead of
                // once for each Add.
                Items = new ObservableCollection<JalmeBex_T_ProductOwner>(Items.OrderBy(s => s.Name).ToList());
                // The copy is a separate collection of the same owners, so later filtering of
                // Items leaves CurItems intact.
                CurItems = new ObservableCollection<JalmeBex_T_ProductOwner>(Items);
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


        [Obsolete]
        public ICommand ChooseProductOwnerCommand => new Command(async (e) =>
        {
            // A parameter that is not an owner becomes null here.
            var selProductOwner = e as JalmeBex_T_ProductOwner;
            SelectedItem = selProductOwner;
            // CallFrom picks which view model's selected row gets the owner. Any other value only
            // updates SelectedItem and leaves the popup open.
            if (CallFrom == "Gán nhãn mới")
            {
                VmJalmeBex_TagAsignViewModel.SelectedItem.IdProductOwner = SelectedItem.Id;
                VmJalmeBex_TagAsignViewModel.SelectedItem.ProductOwnerName = SelectedItem.Name;
                // Closes every open popup with animation once the owner has been copied.
                await PopupNavigation.PopAllAsync(true);
            }
            else if (CallFrom == "Chỉnh sửa nhãn")
            {
                VmJalmeBex_ProductStockViewModel.SelectedItem.IdProductOwner = SelectedItem.Id;
                VmJalmeBex_ProductStockViewModel.SelectedItem.ProductOwnerName = SelectedItem.Name;
                await PopupNavigation.PopAllAsync(true);
            }
        });

        public ICommand AddCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Thêm người sở hữu";
                // A blank owner marks an add, because SaveCommand takes the add branch when Item's
                // Id is Guid.Empty.
                Item = new JalmeBex_T_ProductOwner();
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductOwnerEditView());

            }
            catch (Exception)
            {
            }
        });
        public ICommand EditCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Chỉnh sửa người sở hữu";
                // Item is the same object as the list entry, so edits made on the edit page show
                // in the list before saving.
                Item = SelectedItem;
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductOwnerEditView());

            }
            catch (Exception)
            {
            }
        });

        public ICommand SaveCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // An empty Id means the owner is not yet stored, so the add branch runs. Any other
                // Id goes to update.
                if (Item.Id == Guid.Empty)
                {
                    // The new owner is stamped with the current store's shop, branch and org, so
                    // the shop filter in LoadDataCommand keeps it on later loads.
                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    var result = await DataStore.AddItemAsync(Item);
                    // The new owner is appended to Items and CurItems only when the store returns a
                    // real Id, so it shows at the end of the list rather than in name order.
                    if (result.Id != Guid.Empty)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        Items.Add(result);
                        CurItems.Add(result);
                    }
                }
                else
                {
                    var result = await DataStore.UpdateItemAsync(Item);
                    // On a false result the edit page stays open and the lists are left unchanged.
                    if (result)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        // The owner is looked up again in Items by Id and the selection look is
                        // reset, so the returned row shows as unchosen.
                        Item = SelectedItem = Items.FirstOrDefault(s => s.Id == Item.Id);
                        SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                        SelectedItem.ChosenColor = "White";
                        SelectedItem.IsDisplayExtra = false;
                    }
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                // IsBusy is cleared on every path, including after a swallowed exception, so
                // saving can be tried again.
                IsBusy = false;
            }
        });

        public ICommand DeleteCommand => new Command(async (e) =>
        {
            try
            {
                // The owner leaves Items and CurItems only when the store delete succeeds, so a
                // later search does not bring it back.
                if (await DataStore.DeleteItemAsync(SelectedItem.Id))
                {
                    // Removal is by reference, so SelectedItem must be the same object that the
                    // lists hold.
                    CurItems.Remove(SelectedItem);
                    Items.Remove(SelectedItem);
                }
            }
            catch (Exception)
            {
            }
        });
        [Obsolete]
        public ICommand ClosePopupCommand => new Command(async (e) =>
        {
            try
            {
                // Unlike CloseCommand, this closes popups rather than the pushed page.
                await PopupNavigation.PopAllAsync(true);
            }
            catch (Exception)
            {
            }
        });
        public ICommand CloseCommand => new Command((e) =>
        {
            try
            {
                // The pop is not awaited, so the command returns before the page has closed, and
                // the try covers only exceptions thrown at once.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        });

        public JalmeBex_ProductOwnerViewModel()
        {
            // Both lists start empty rather than null, so a search or load that runs before any
            // data arrives finds collections to work on.
            Item = new JalmeBex_T_ProductOwner();
            SelectedItem = new JalmeBex_T_ProductOwner();

            Items = new ObservableCollection<JalmeBex_T_ProductOwner>();
            CurItems = new ObservableCollection<JalmeBex_T_ProductOwner>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            // The four view models are fetched once here, so ChooseProductOwnerCommand writes into
            // the instances that were registered at construction.
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
        }
        public JalmeBex_ProductOwnerViewModel(string _callFrom)
        {
            // Sets the caller before the rest of the setup, which otherwise matches the
            // parameterless constructor.
            CallFrom = _callFrom;
            Item = new JalmeBex_T_ProductOwner();
            SelectedItem = new JalmeBex_T_ProductOwner();

            Items = new ObservableCollection<JalmeBex_T_ProductOwner>();
            CurItems = new ObservableCollection<JalmeBex_T_ProductOwner>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();
        }


    }
}
