/*
 * Keeps a list of product types that can be searched, loaded from a data store, and lets the user
 * add, edit, delete or pick one for the product view model from a popup. LoadDataCommand fills
 * Items sorted by name and copies it into CurItems, the full list that SearchText filters back
 * into Items. AddCommand and EditCommand set Item and push the edit page, whose SaveCommand writes
 * Item through the store and pops back. DeleteCommand removes SelectedItem once the user confirms.
 * The assembly Dependency attribute registers the class, so callers of DependencyService.Get share
 * one global instance and its state.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using sApp.Azures;
using sApp.Models;
using sApp.Data;
using Xamarin.Essentials;
using sApp.Favorite;
using Syncfusion.SfDataGrid.XForms.Renderers;
using Rg.Plugins.Popup.Services;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_ProductTypeViewModel))]
namespace sApp.ViewModels
{
    /// <summary>
    /// Every command below is an expression-bodied property, so each read builds a new Command
    /// object around the same shared fields.
    /// </summary>
    public class JalmeBex_ProductTypeViewModel : ViewModelBase
    {
        private string _callFrom = "";
        /// <summary>
        /// DependencyService uses this parameterless constructor, so CallFrom keeps its
        /// empty-string default. The related view models are resolved here once and cached for
        /// later commands.
        /// </summary>
        public JalmeBex_ProductTypeViewModel()
        {
            Item = new JalmeBex_T_ProductType();
            SelectedItem = new JalmeBex_T_ProductType();
            Items = new ObservableCollection<JalmeBex_T_ProductType>();
            CurItems = new ObservableCollection<JalmeBex_T_ProductType>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
        }

        /// <summary>
        /// Matches the parameterless constructor except that it sets CallFrom first.
        /// </summary>
        public JalmeBex_ProductTypeViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            Item = new JalmeBex_T_ProductType();
            SelectedItem = new JalmeBex_T_ProductType();
            Items = new ObservableCollection<JalmeBex_T_ProductType>();
            CurItems = new ObservableCollection<JalmeBex_T_ProductType>();
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
        }

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel
        {
            get; set;
        }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel
        {
            get; set;
        }
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel
        {
            get; set;
        }

        /// <summary>
        /// The store is looked up on every access. If nothing is registered, or the registered
        /// object is not a JalmeBex_ProductTypeDataStore, the `as` gives null and a fresh store is
        /// built for that call only.
        /// </summary>
        public JalmeBex_ProductTypeDataStore DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductType>>() as JalmeBex_ProductTypeDataStore ?? new JalmeBex_ProductTypeDataStore();
        private bool _isFirstLoad;
        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                    RaisePropertyChanged(nameof(IsFirstLoad));
            }
        }
        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }
        public string CallFrom
        {
            get { return _callFrom; }
            set
            {
                if (SetProperty(ref _callFrom, value))
                    RaisePropertyChanged(nameof(CallFrom));
            }
        }

        private double? _popupwidth;
        public double? PopupWidth
        {
            get { return _popupwidth; }
            set
            {
                if (SetProperty(ref _popupwidth, value))
                    RaisePropertyChanged(nameof(PopupWidth));
            }
        }

        private double? _popupheight;
        public double? PopupHeight
        {
            get { return _popupheight; }
            set
            {
                if (SetProperty(ref _popupheight, value))
                    RaisePropertyChanged(nameof(PopupHeight));
            }
        }

        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (SetProperty(ref _searchText, value))
                {
                    RaisePropertyChanged(nameof(SearchText));
                    // The filter always runs over CurItems and never over the current Items, so
                    // narrowing and then widening the text brings back earlier matches. Both sides
                    // are upper-cased, so "ab" matches "Cabin". Any exception, such as one from a
                    // null Name, is swallowed and Items stays as it was.
                    try
                    {
                        Items = new ObservableCollection<JalmeBex_T_ProductType>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch (Exception ex) { }
                }
            }
        }

        private JalmeBex_T_ProductType _item;
        public JalmeBex_T_ProductType Item
        {
            get { return _item; }
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged(nameof(Item));
            }
        }

        private JalmeBex_T_ProductType _selectedItem;
        public JalmeBex_T_ProductType SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }
        private ObservableCollection<JalmeBex_T_ProductType> _items;
        public ObservableCollection<JalmeBex_T_ProductType> Items
        {
            get { return _items; }
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }
        private ObservableCollection<JalmeBex_T_ProductType> _curItems;
        public ObservableCollection<JalmeBex_T_ProductType> CurItems
        {
            get { return _curItems; }
            set
            {
                if (SetProperty(ref _curItems, value))
                    RaisePropertyChanged(nameof(CurItems));
            }
        }

        public ICommand LoadDataCommand => new Command(async (e)
        => {
            // IsBusy stops a second load from starting while one is still running.
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                var density = mainDisplayInfo.Density;
                var h_percent = 0.75;
                // Popup size is 75% of the screen in device-independent units. Example: 1920 by
                // 1080 pixels at density 2.625 gives 731.43 by 411.43 units, so a height of about
                // 548.6 and a width of about 308.6.
                PopupHeight = (mainDisplayInfo.Height / density) * h_percent;
                PopupWidth = (mainDisplayInfo.Width / density) * h_percent;
                Items.Clear();
                var items = await DataStore.GetItemsAsync();
                IsBusy = false;
                foreach (var item in items)
                {
                    // Each loaded row is reset to an unchecked, white, collapsed state, whatever
                    // it showed before.
                    item.ChosenCaption = IconFont.CheckboxBlankOutline;
                    item.ChosenColor = "White";
                    item.IsDisplayExtra = false;
                    Items.Add(item);
                }
                // Replacing Items with a new sorted collection raises a change for the Items
                // property. CurItems then gets its own copy of that order, so later searches
                // return rows sorted by name.
                Items = new ObservableCollection<JalmeBex_T_ProductType>(Items.OrderBy(s => s.Name).ToList());
                CurItems = new ObservableCollection<JalmeBex_T_ProductType>(Items);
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

        /// <summary>
        /// Copies the chosen type's Id and Name into the product view model's Item, then closes
        /// every open popup.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProductTypeCommand => new Command(async (e) =>
        {
            // The tapped row is passed in as the command parameter. If it is not an
            // JalmeBex_T_ProductType, SelectedItem becomes null and the next line throws. No handler
            // catches that error.
            SelectedItem = e as JalmeBex_T_ProductType;
            VmJalmeBex_ProductViewModel.Item.IdProductType = SelectedItem.Id;
            VmJalmeBex_ProductViewModel.Item.ProductTypeName = SelectedItem.Name;
            await PopupNavigation.PopAllAsync();
        });

        /// <summary>
        /// Starts a blank Item, whose Id of 0 later makes SaveCommand insert it rather than update
        /// it.
        /// </summary>
        public ICommand AddCommand => new Command<object>(async (e) =>
        {
            try
            {
                PageTitle = "Thêm chủng loại";
                Item = new JalmeBex_T_ProductType();
                await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ProductTypeEditView());
            }
            catch (Exception ex) { }
        });

        public ICommand EditCommand => new Command<object>(async (e) =>
        {
            try
            {
                PageTitle = "Chỉnh sửa chủng loại";
                // Item points to the same object as SelectedItem, so edits made on the page show
                // in the list row at once, even before saving.
                Item = SelectedItem;
                await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ProductTypeEditView());
            }
            catch (Exception ex) { }
        });

        public ICommand SaveCommand => new Command<object>(async (e) =>
        {
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                // Id 0 marks an item that is not stored yet. A new item takes its shop, branch and
                // organisation ids from the current store before it is added.
                if (Item.Id == 0)
                {
                    Item.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
                    var add = await DataStore.AddItemAsync(Item);
                    // A non-zero Id on the returned object is taken as a successful insert. Only
                    // then does the page close.
                    if (add.Id != 0)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        // The new row is appended to Items and CurItems, so it is not in sorted
                        // order but does show in search results.
                        Items.Add(add);
                        CurItems.Add(add);
                    }
                }
                else
                {
                    // On a failed update the edit page stays open and the list is left unchanged.
                    var update = await DataStore.UpdateItemAsync(Item);
                    if (update)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                        // The row is found again in Items by Id, so Item and SelectedItem point to
                        // the list's own object. Its display flags are then reset the same way
                        // LoadDataCommand resets them.
                        Item = SelectedItem = Items.FirstOrDefault(s => s.Id == Item.Id);

                        SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                        SelectedItem.ChosenColor = "White";
                        SelectedItem.IsDisplayExtra = false;
                    }
                }
            }
            catch (Exception ex) { }
            finally
            {
                IsBusy = false;
            }
        });

        public ICommand DeleteCommand => new Command(async (e) =>
            {
                try
                {
                    // ShowAlertAsync returns true only for the confirm button. Cancelling leaves
                    // both lists and the store untouched.
                    var yesOrNo = await UniversalDataService.ShowAlertAsync("Xác nhận", "Bạn có chắc chắn muốn xoá chủng loại / chi nhánh đang chọn?", "Đúng", "Hủy");
                    if (!yesOrNo) return;
                    // SelectedItem is removed from Items and CurItems only after the store
                    // confirms the delete.
                    var delete = await DataStore.DeleteItemAsync(SelectedItem.Id);
                    if (delete)
                    {
                        Items.Remove(SelectedItem);
                        CurItems.Remove(SelectedItem);
                    }
                }
                catch (Exception ex) { }
            });

        /// <summary>
        /// Closes every popup on the popup stack, not just the top one. Errors are swallowed.
        /// </summary>
        [Obsolete]
        public ICommand ClosePopupCommand => new Command<object>(async (e) =>
        {
            try
            {
                await PopupNavigation.PopAllAsync();
            }
            catch (Exception ex) { }
        });

        public ICommand CloseCommand => new Command<object>((e) =>
        {
            try
            {
                // Pops the current page off the main page's navigation stack without awaiting it,
                // so the command returns before the pop has finished.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception ex) { }
        });
    }
}
