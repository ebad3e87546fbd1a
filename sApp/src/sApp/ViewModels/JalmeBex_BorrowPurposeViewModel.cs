/*
 * A view model for the list of borrow purposes: it loads them, searches them by name, and adds,
 * edits and deletes them through a data store. It also lets the user pick one purpose for the
 * tag-assign screen. LoadDataCommand fills two collections from the store with the same row
 * objects. CurItems keeps the full list for the current shop, and Items is what the search narrows
 * down. Add and Edit put the record to work on into Item before they push the edit page.
 * SaveCommand reads Item's Id to decide between insert and update, and keeps both collections in
 * step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using sApp.Views;
using Syncfusion.SfDataGrid.XForms;
using Rg.Plugins.Popup.Services;
using sApp.Models;
using sApp.Azures;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.JalmeBex_BorrowPurposeViewModel))]

namespace sApp.ViewModels
{
    /// <summary>
    /// Every command property here is expression-bodied, so each read of it builds a new Command
    /// instance.
    /// </summary>
    public class JalmeBex_BorrowPurposeViewModel : ViewModelBase
    {

        #region Constructor
        /// <summary>
        /// The assembly-level Dependency attribute registers this class, and the parameterless
        /// constructor leaves CallFrom at its empty default.
        /// </summary>
        public JalmeBex_BorrowPurposeViewModel()
        {
            Item = new JalmeBex_T_BorrowPurpose();
            Product = new JalmeBex_T_Product();
            SelectedItem = new JalmeBex_T_BorrowPurpose();
            Items = new ObservableCollection<JalmeBex_T_BorrowPurpose>();
            CurItems = new ObservableCollection<JalmeBex_T_BorrowPurpose>();

            // DependencyService.Get hands back the shared global instance for each type. Writes
            // made through these properties, such as in ChooseBorrowPurposeCommand, reach the same
            // object that other callers of Get receive.
            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();

        }
        /// <summary>
        /// CallFrom is read only by the switch in ChooseBorrowPurposeCommand, which picks what a
        /// selection does.
        /// </summary>
        public JalmeBex_BorrowPurposeViewModel(string _callFrom)
        {
            CallFrom = _callFrom;

            Item = new JalmeBex_T_BorrowPurpose();
            Product = new JalmeBex_T_Product();
            SelectedItem = new JalmeBex_T_BorrowPurpose();
            Items = new ObservableCollection<JalmeBex_T_BorrowPurpose>();
            CurItems = new ObservableCollection<JalmeBex_T_BorrowPurpose>();

            VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
            VmJalmeBex_ProductViewModel = DependencyService.Get<JalmeBex_ProductViewModel>();
            VmJalmeBex_TagAsignViewModel = DependencyService.Get<JalmeBex_TagAsignViewModel>();
            VmJalmeBex_ProductStockViewModel = DependencyService.Get<JalmeBex_ProductStockViewModel>();

        }
        #endregion



        #region Khai báo

        /// <summary>
        /// Resolved on every access: a registered store is preferred, otherwise a new
        /// JalmeBex_BorrowPurposeDataStore is created each time, so no state should be kept in it
        /// between calls.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_BorrowPurpose> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_BorrowPurpose>>() ?? new JalmeBex_BorrowPurposeDataStore();

        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
        public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }
        public JalmeBex_TagAsignViewModel VmJalmeBex_TagAsignViewModel { get; set; }
        public JalmeBex_ProductStockViewModel VmJalmeBex_ProductStockViewModel { get; set; }
        public bool IsFirstLoad
        {
            get { return this._isFirstLoad; }
            set
            {
                if (this.SetProperty(ref this._isFirstLoad, value))
                {
                    this.RaisePropertyChanged(nameof(this.IsFirstLoad));
                }
            }
        }

        public string PageTitle
        {
            get { return this._pageTitle; }
            set
            {
                if (this.SetProperty(ref this._pageTitle, value))
                {
                    this.RaisePropertyChanged(nameof(this.PageTitle));
                }
            }
        }

        public string CallFrom
        {
            get { return this._callFrom; }
            set
            {
                if (this.SetProperty(ref this._callFrom, value))
                {
                    this.RaisePropertyChanged(nameof(this.CallFrom));
                }
            }
        }

        public Guid IdProductKind
        {
            get { return this._idproductkind; }
            set
            {
                if (this.SetProperty(ref this._idproductkind, value))
                {
                    this.RaisePropertyChanged(nameof(this.IdProductKind));
                }
            }
        }
        public JalmeBex_T_Product Product
        {
            get { return this._product; }
            set
            {
                if (this.SetProperty(ref this._product, value))
                {
                    this.RaisePropertyChanged(nameof(this.Product));
                }
            }
        }

        /// <summary>
        /// Set by LoadDataCommand to three quarters of the screen size in device-independent units.
        /// </summary>
        public double? PopupWidth
        {
            get { return _popupwidth; }
            set
            {
                if (this.SetProperty(ref _popupwidth, value))
                {
                    this.RaisePropertyChanged(nameof(this.PopupWidth));
                }
            }
        }

        public double? PopupHeight
        {
            get { return _popupheight; }
            set
            {
                if (this.SetProperty(ref _popupheight, value))
                {
                    this.RaisePropertyChanged(nameof(this.PopupHeight));
                }
            }
        }

        /// <summary>
        /// Each change rebuilds Items from the full CurItems list. The match is case-insensitive
        /// because both sides are upper-cased: "ab" matches "Lab test". An empty string matches
        /// every row, because Contains("") is true. If an exception is thrown, for example by a
        /// null Name or a null search text, the empty catch leaves Items as it was.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (this.SetProperty(ref _searchText, value))
                {
                    this.RaisePropertyChanged(nameof(this.SearchText));
                    try
                    {
                        Items = new ObservableCollection<JalmeBex_T_BorrowPurpose>(CurItems.Where(x => x.Name.ToUpper().Contains(_searchText.ToUpper())).ToList());
                    }
                    catch
                    {

                    }
                }
            }
        }
        /// <summary>
        /// Item is the record being added or edited. SaveCommand reads its Id to choose between
        /// insert and update.
        /// </summary>
        public JalmeBex_T_BorrowPurpose Item
        {
            get => _item;
            set
            {
                if (this.SetProperty(ref _item, value))
                {
                    this.RaisePropertyChanged(nameof(this.Item));
                }
            }
        }
        /// <summary>
        /// Read by EditCommand, DeleteCommand and ChooseBorrowPurposeCommand as the row they act
        /// on.
        /// </summary>
        public JalmeBex_T_BorrowPurpose SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (this.SetProperty(ref _selectedItem, value))
                {
                    this.RaisePropertyChanged(nameof(this.SelectedItem));
                }
            }
        }
        /// <summary>
        /// The displayed list, which the search may narrow. Setters replace the whole collection
        /// rather than only its contents.
        /// </summary>
        public ObservableCollection<JalmeBex_T_BorrowPurpose> Items
        {
            get => _items;
            set
            {
                if (this.SetProperty(ref _items, value))
                {
                    this.RaisePropertyChanged(nameof(this.Items));
                }
            }
        }
        /// <summary>
        /// The unfiltered list that SearchText filters from. It must be updated alongside Items so
        /// that added or deleted rows survive the next search.
        /// </summary>
        public ObservableCollection<JalmeBex_T_BorrowPurpose> CurItems
        {
            get => _curItems;
            set
            {
                if (this.SetProperty(ref _curItems, value))
                {
                    this.RaisePropertyChanged(nameof(this.CurItems));
                }
            }
        }




        private bool _isFirstLoad;
        private string _pageTitle;
        private string _searchText;
        private JalmeBex_T_BorrowPurpose _item;
        private JalmeBex_T_BorrowPurpose _selectedItem;
        private ObservableCollection<JalmeBex_T_BorrowPurpose> _items;
        private ObservableCollection<JalmeBex_T_BorrowPurpose> _curItems;
        private double? _popupwidth;
        private double? _popupheight;
        private JalmeBex_T_Product _product;
        private Guid _idproductkind;
        /// <summary>
        /// Starting at "" rather than null means the switch in ChooseBorrowPurposeCommand sees an
        /// empty string when the parameterless constructor was used.
        /// </summary>
        private string _callFrom = "";
        #endregion

        #region Command
        /// <summary>
        /// The IsBusy check makes a second trigger return at once while a load is running.
        /// </summary>
        public ICommand LoadDataCommand => new Command(async (e) =>
        {
            if (IsBusy) return;
            IsBusy = true;
            try
            {

                // Example: a 1080×2400 pixel screen with density 3 gives 800 × 0.75 = 600 for
                // PopupHeight and 360 × 0.75 = 270 for PopupWidth.
                DisplayInfo _displayInfo = DeviceDisplay.MainDisplayInfo;
                var density = _displayInfo.Density;
                var scaleFactor = 0.75;
                PopupHeight = _displayInfo.Height / density * scaleFactor;
                PopupWidth = _displayInfo.Width / density * scaleFactor;


                Items.Clear();
                // The store returns every borrow purpose, and the loop keeps only those whose
                // IdShop equals the current store's Id.
                var l = await DataStore.GetItemsAsync();
                IsBusy = false;
                foreach (var i in l)
                {

                    if (i.IdShop != Favorite.JalmeBexAppUserInfo.CurStore.Id)
                    {
                        continue;
                    }
                    // Each loaded row is reset to the unchecked icon, white colour and hidden
                    // extra area. A reload therefore clears any earlier visual selection.
                    i.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
                    i.ChosenColor = "White";
                    i.IsDisplayExtra = false;
                    Items.Add(i);

                }
                // Sorting by Name builds a new collection, so the Items setter raises its change.
                // CurItems then copies the sorted list, and both collections hold the same row
                // objects.
                Items = new ObservableCollection<JalmeBex_T_BorrowPurpose>(Items.OrderBy(s => s.Name).ToList());
                CurItems = new ObservableCollection<JalmeBex_T_BorrowPurpose>(Items);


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
        public ICommand ChooseBorrowPurposeCommand => new Command(async (e) =>
        {

            // The command parameter must be an JalmeBex_T_BorrowPurpose. Anything else becomes null
            // here, and the case branch then throws when it reads SelectedItem.Id.
            SelectedItem = e as JalmeBex_T_BorrowPurpose;
            // Only the one listed CallFrom value does anything. With any other value the command
            // just sets SelectedItem and leaves the popup open.
            switch (CallFrom)
            {

                case "Cho mượn sản phẩm":
                    // The chosen purpose's Id and Name are copied onto the tag-assign view model's
                    // current record. Then every popup is closed.
                    VmJalmeBex_TagAsignViewModel.SelectedItem.IdBorrowPurpose = SelectedItem.Id;
                    VmJalmeBex_TagAsignViewModel.SelectedItem.BorrowPurposeName = SelectedItem.Name;
                    await PopupNavigation.PopAllAsync();
                    break;

            }

        });

        public ICommand AddCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Thêm mục đích mượn";
                // A new record has an empty Guid Id, which is what makes SaveCommand take the
                // insert path.
                Item = new JalmeBex_T_BorrowPurpose();
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_BorrowPurposeEditView());
            }
            catch (Exception)
            {

            }
        });

        public ICommand EditCommand => new Command(async (e) =>
        {
            try
            {
                PageTitle = "Chỉnh sửa mục đích mượn";
                // Item and SelectedItem now refer to the same object, so any change made through
                // Item also shows on that row in the list before saving.
                Item = SelectedItem;
                await Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_BorrowPurposeEditView());
            }
            catch (Exception)
            {

            }
        });

        public ICommand SaveCommand => new Command(async (e) =>
        {
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                // new Guid() is Guid.Empty, so an empty Id means the record has never been stored.
                if (Item.Id == new Guid())
                {
                    // A new record takes its shop, branch and organisation Ids from the user's
                    // current store. LoadDataCommand later filters on that shop Id.
                    Item.IdShop = Favorite.JalmeBexAppUserInfo.CurStore.Id;
                    Item.IdBranch = Favorite.JalmeBexAppUserInfo.CurStore.IdBranch;
                    Item.IdOrg = Favorite.JalmeBexAppUserInfo.CurStore.IdOrg;
                    var result = await DataStore.AddItemAsync(Item);
                    // Only a result with a non-empty Id counts as a successful insert. The new row
                    // goes into both Items and CurItems, so it stays in the list on the next search.
                    if (result.Id != new Guid())
                    {
                        // The edit page is popped before the result is added to the lists.
                        await Application.Current.MainPage.Navigation.PopAsync();

                        Items.Add(result);
                        CurItems.Add(result);
                    }
                }
                else
                {
                    var isSuccessful = await DataStore.UpdateItemAsync(Item);
                    if (isSuccessful)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();

                        // The saved row is looked up again by Id in Items and its selection
                        // visuals are reset. If the search has filtered it out of Items,
                        // FirstOrDefault yields null and the next line throws into the empty
                        // catch, after the store update has already succeeded.
                        Item = SelectedItem = Items.Where(s => s.Id == Item.Id).FirstOrDefault();
                        SelectedItem.ChosenCaption = Favorite.IconFont.CheckboxBlankOutline;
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
                // The finally clears IsBusy on every path, including the early exits where the
                // store reports failure.
                IsBusy = false;
            }
        });

        public ICommand DeleteCommand => new Command(async (e) =>
        {
            try
            {

                // The row leaves the list only when the store delete succeeds.
                var item = SelectedItem;
                // A null SelectedItem throws here and is swallowed by the catch. Remove works by
                // reference, which finds the row in both collections because they share the same
                // objects.
                if (await DataStore.DeleteItemAsync(item.Id))
                {
                    Items.Remove(item);
                    CurItems.Remove(item);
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
                // PopAllAsync closes every popup on the popup stack, not just the top one.
                await PopupNavigation.PopAllAsync();
            }
            catch
            {

            }
        });

        public ICommand CloseCommand => new Command((e) =>
        {
            try
            {
                // PopAsync is started but not awaited, so the catch only sees exceptions thrown
                // before the call returns its task.
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception)
            {

            }
        });

        #endregion
    }

}
