/*
 * Manages the product fault types of the current store, with flows to add, edit, delete and pick
 * them. LoadDataCommand fetches all faults, keeps those of JalmeBexAppUserInfo.CurStore, sorts
 * them by name and keeps a copy in CurItems. SearchText rebuilds Items from that copy, and
 * SaveCommand and DeleteCommand update both lists so a later search still matches the store.
 * SelectedItem is the shared working record: AddCommand replaces it with a blank one, EditCommand
 * keeps the current one, and SaveCommand picks insert or update from its Id. When CallFrom names
 * one of two forms, ChooseProductErrorCommand copies the selected fault's Id and Name into the
 * matching sibling view model and returns to that form.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;

using elviZo.Models;
using elviZo.Azures;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_ProductErrorViewModel))]

namespace elviZo.ViewModels
{
    public class JalmeBex_ProductErrorViewModel : ViewModelBase
    {
        bool _isFirstLoad;
        string _pageTitle;
        JalmeBex_T_ProductError _item;
        JalmeBex_T_ProductError _selectedItem;
        string _searchText;
        ObservableCollection<JalmeBex_T_ProductError> _items;
        ObservableCollection<JalmeBex_T_ProductError> _curItems;
        /// <summary>
        /// Starts empty so CallFrom comparisons need no null check. A view model built with the
        /// parameterless constructor therefore picks nothing in ChooseProductErrorCommand.
        /// </summary>
        string _callFrom = "";
        /// <summary>
        /// Popup size in device-independent units, left null until LoadDataCommand first computes
        /// it.
        /// </summary>
        double? _popupwidth;
        double? _popupheight;

        public JalmeBex_ProductErrorViewModel()
        {
            SelectedItem = new JalmeBex_T_ProductError();
            Items = new ObservableCollection<JalmeBex_T_ProductError>();
            CurItems = new ObservableCollection<JalmeBex_T_ProductError>();
            // The sibling view models come from DependencyService, so the values that
            // ChooseProductErrorCommand writes land in the instances DependencyService hands out
            // and not in new copies.
            VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<JalmeBex_ErrorCollectViewModel>();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
        }

        /// <summary>
        /// Sets CallFrom, which decides which form receives the chosen fault, and resolves the
        /// sibling view models the chosen fault is written into.
        /// </summary>
        public JalmeBex_ProductErrorViewModel(string _callFrom)
        {
            CallFrom = _callFrom;
            SelectedItem = new JalmeBex_T_ProductError();
            Items = new ObservableCollection<JalmeBex_T_ProductError>();
            CurItems = new ObservableCollection<JalmeBex_T_ProductError>();
            VmJalmeBex_ErrorCollectViewModel = DependencyService.Get<JalmeBex_ErrorCollectViewModel>();
            VmJalmeBex_ErrorFixViewModel = DependencyService.Get<JalmeBex_ErrorFixViewModel>();
            VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
        }

        /// <summary>
        /// Falls back to a new JalmeBex_ProductErrorDataStore when none is registered, on every read.
        /// </summary>
        public JalmeBex_IDataStore<JalmeBex_T_ProductError> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_ProductError>>() ?? new JalmeBex_ProductErrorDataStore();
        public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
        public JalmeBex_ErrorCollectViewModel VmJalmeBex_ErrorCollectViewModel { get; set; }
        public JalmeBex_ErrorFixViewModel VmJalmeBex_ErrorFixViewModel { get; set; }

        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                if (SetProperty(ref _isFirstLoad, value, nameof(IsFirstLoad)))
                {
                    RaisePropertyChanged(nameof(IsFirstLoad));
                }
            }
        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value, nameof(PageTitle)))
                {
                    RaisePropertyChanged(nameof(PageTitle));
                }
            }
        }

        public string CallFrom
        {
            get => _callFrom;
            set
            {
                if (SetProperty(ref _callFrom, value, nameof(CallFrom)))
                {
                    RaisePropertyChanged(nameof(CallFrom));
                }
            }
        }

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
                        // Name and search text are both upper-cased so matching ignores case, so
                        // "màn" matches "Màn hình". The search always starts from CurItems, the
                        // full loaded list, and never from the previous result. An exception, such
                        // as one from a null search text, leaves Items unchanged.
                        Items = new ObservableCollection<JalmeBex_T_ProductError>((from x in CurItems where x.Name.ToUpper().Contains(_searchText.ToUpper()) select x).ToList());
                    }
                    catch(Exception) { }
                }
            }
        }

        public double? PopupWidth
        {
            get => _popupwidth;
            set
            {
                if (SetProperty(ref _popupwidth, value, nameof(PopupWidth)))
                {
                    RaisePropertyChanged(nameof(PopupWidth));
                }
            }
        }

        public double? PopupHeight
        {
            get => _popupheight;
            set
            {
                if (SetProperty(ref _popupheight, value, nameof(PopupHeight)))
                {
                    RaisePropertyChanged(nameof(PopupHeight));
                }
            }
        }

        public JalmeBex_T_ProductError SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value, nameof(SelectedItem)))
                {
                    RaisePropertyChanged(nameof(SelectedItem));
                }
            }
        }

        public ObservableCollection<JalmeBex_T_ProductError> Items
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

        public ObservableCollection<JalmeBex_T_ProductError> CurItems
        {
            get => _curItems;
            set
            {
                if (SetProperty(ref _curItems, value, nameof(CurItems)))
                {
                    RaisePropertyChanged(nameof(CurItems));
                }
            }
        }


        public ICommand LoadDataCommand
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
                        DisplayInfo displayInfo = DeviceDisplay.MainDisplayInfo;
                        double density = displayInfo.Density;
                        double _scale = 0.75;
                        // The popup takes 75% of the screen in device-independent units. A 1080 ×
                        // 1920 pixel screen at density 3 is 360 × 640, which gives PopupWidth 270
                        // and PopupHeight 480.
                        PopupHeight = (displayInfo.Height / density) * _scale;
                        PopupWidth = (displayInfo.Width / density) * _scale;

                        // Clears the current Items collection in place before it is refilled
                        // below.
                        Items.Clear();
                        var lst = await DataStore.GetItemsAsync();
                        // The busy flag is released as soon as the fetch returns, so the filtering
                        // and sorting below run without it.
                        IsBusy = false;
                        foreach (var t in lst)
                        {
                            // Only faults of the current store are kept. Each is reset to the
                            // unchecked icon, a white color and a hidden extra area, so no earlier
                            // pick state carries over.
                            if (t.IdShop == JalmeBexAppUserInfo.CurStore.Id)
                            {
                                t.ChosenCaption = IconFont.CheckboxBlankOutline;
                                t.ChosenColor = "White";
                                t.IsDisplayExtra = false;
                                Items.Add(t);
                            }
                        }

                        // Sorted by name, then copied into CurItems, which holds the same objects
                        // and serves as the base for SearchText.
                        Items = new ObservableCollection<JalmeBex_T_ProductError>((from s in Items orderby s.Name select s).ToList());
                        CurItems = new ObservableCollection<JalmeBex_T_ProductError>(Items);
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
        /// Writes the selected fault into the form named by CallFrom, then pops the page. "Tiếp
        /// nhận" targets the collect view model's SelectedItem, and "Sửa lỗi" targets the fix view
        /// model's SelectedErrorFixItem. Any other CallFrom value does nothing, and the page stays
        /// open.
        /// </summary>
        [Obsolete]
        public ICommand ChooseProductErrorCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        if (CallFrom == "Tiếp nhận")
                        {
                            VmJalmeBex_ErrorCollectViewModel.SelectedItem.IdProductError = SelectedItem.Id;
                            VmJalmeBex_ErrorCollectViewModel.SelectedItem.ProductErrorName = SelectedItem.Name;
                            await Application.Current.MainPage.Navigation.PopAsync();
                        }
                        else if (CallFrom == "Sửa lỗi")
                        {
                            VmJalmeBex_ErrorFixViewModel.SelectedErrorFixItem.IdProductError = SelectedItem.Id;
                            VmJalmeBex_ErrorFixViewModel.SelectedErrorFixItem.ProductErrorName = SelectedItem.Name;
                            await Application.Current.MainPage.Navigation.PopAsync();
                        }
                    }
                    catch { }
                });
            }
        }

        public ICommand AddCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // A fresh SelectedItem is set before the edit page is pushed. SaveCommand
                        // treats an Id of Guid.Empty as an insert.
                        PageTitle = "Thêm tình trạng lỗi";
                        SelectedItem = new JalmeBex_T_ProductError();
                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ProductErrorEditView());
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // SelectedItem is left as it is, so the currently selected fault is the
                        // record that SaveCommand will update.
                        PageTitle = "Chỉnh sửa tình trạng lỗi";
                        await Application.Current.MainPage.Navigation.PushAsync(new Views.JalmeBex_ProductErrorEditView());
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // Deleted from the store first; if the store call fails the item stays
                        // on screen. Then removed from both the screen list and CurItems.
                        var toDelete = SelectedItem;
                        if (!await DataStore.DeleteItemAsync(toDelete.Id)) return;
                        Items.Remove(toDelete);
                        CurItems.Remove(toDelete);
                    }
                    catch (Exception) { }
                });
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    // A second tap while a save is running is ignored, so a double tap cannot send
                    // the same record to the store twice.
                    if (IsBusy) { return; }
                    IsBusy = true;
                    try
                    {
                        // Guid.Empty marks a record that has not been stored yet. It is stamped
                        // with the current store's shop, branch and org ids before the insert.
                        if (SelectedItem.Id == Guid.Empty)
                        {
                            SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
                            SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
                            SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;

                            var result = await DataStore.AddItemAsync(SelectedItem);
                            // The store returns the saved record, and a non-empty Id means the
                            // insert succeeded. Only then does the page close and the returned
                            // record, not SelectedItem, get appended to both lists. If the
                            // returned Id is empty, the edit page stays open and neither list
                            // changes.
                            if (result.Id != Guid.Empty)
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                                // Added to Items and CurItems, so a new search still finds it.
                                Items.Add(result);
                                CurItems.Add(result);
                            }
                        }
                        else if (await DataStore.UpdateItemAsync(SelectedItem))
                        {
                            // This update path runs only when the store reports success. The page
                            // closes, and the object in Items with the same Id becomes
                            // SelectedItem, with its pick-state fields reset to unchecked.
                            await Application.Current.MainPage.Navigation.PopAsync();

                            var itm = (from s in Items where s.Id == SelectedItem.Id select s).FirstOrDefault();
                            SelectedItem = itm;
                            SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
                            SelectedItem.ChosenColor = "White";
                            SelectedItem.IsDisplayExtra = false;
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

        [Obsolete]
        public ICommand ClosePopupCommand
        {
            get
            {
                return new Command(async (e) =>
                {
                    try
                    {
                        // Closes every popup opened through Rg.Plugins.Popup, not just the top
                        // one.
                        await PopupNavigation.PopAllAsync();
                    }
                    catch (Exception) { }
                });
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return new Command((e) =>
                {
                    try
                    {
                        // Pops the current page without awaiting the navigation task.
                        Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception) { }
                });
            }
        }

    }
}
