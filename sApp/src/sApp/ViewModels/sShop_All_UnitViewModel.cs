/*
 * Backs the list and edit screens for shop units. It loads units from a data store into Items,
 * switches into an "Add" or "Update" mode that the edit page then saves, and removes the selected
 * unit on delete. The Command string is shared state: AddCommand and UpdateCommand set it together
 * with Item before pushing sShop_All_UnitEditView, and SaveCommand reads it to choose between
 * adding and updating. The assembly attribute registers the class with DependencyService, whose
 * Get returns one global instance by default, so callers that resolve it that way share the same
 * Items, Item and mode.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm.Commands;
using sApp.Views;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_All_UnitViewModel))]

namespace sApp.ViewModels
{
    public class sShop_All_UnitViewModel : ViewModelBase
    {
        /// <summary>
        /// Re-evaluated on every read. It takes the registered store if there is one; otherwise it
        /// builds a new sShop_UnitDataStore each time, so the fallback store keeps no state between
        /// calls.
        /// </summary>
        public sShop_IDataStore<sShop_T_Unit> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_Unit>>() ?? new sShop_UnitDataStore();
        private bool _isFirstLoad;
        private string _pageTitle;
        private string _command;
        private sShop_T_Unit _item;
        private sShop_T_Unit _selectedItem;
        private ObservableCollection<sShop_T_Unit> _items;
        /// <summary>
        /// Starts with empty, non-null Item, SelectedItem and Items, so bindings and the commands
        /// can dereference them before any load.
        /// </summary>
        public sShop_All_UnitViewModel()
        {
            Item = new sShop_T_Unit();
            SelectedItem = new sShop_T_Unit();
            Items = new ObservableCollection<sShop_T_Unit>();
        }
        /// <summary>
        /// Set to true only by FirstLoadCommand after a load completes; nothing in this class sets
        /// it back.
        /// </summary>
        public bool IsFirstLoad
        {
            set
            {
                if (SetProperty(ref _isFirstLoad, value))
                {
                    RaisePropertyChanged("IsFirstLoad");
                }
            }
            get
            {
                return _isFirstLoad;
            }
        }
        public string PageTitle
        {
            set
            {
                if (SetProperty(ref _pageTitle, value))
                {
                    RaisePropertyChanged("PageTitle");
                }
            }
            get
            {
                return _pageTitle;
            }
        }
        public string Command
        {
            set
            {
                if (SetProperty(ref _command, value))
                {
                    RaisePropertyChanged("Command");
                }
            }
            get
            {
                return _command;
            }
        }
        public sShop_T_Unit Item
        {
            set
            {
                if (SetProperty(ref _item, value))
                {
                    RaisePropertyChanged("Item");
                }
            }
            get
            {
                return _item;
            }
        }
        public sShop_T_Unit SelectedItem
        {
            set
            {
                if (SetProperty(ref _selectedItem, value))
                {
                    RaisePropertyChanged("SelectedItem");
                }
            }
            get
            {
                return _selectedItem;
            }
        }
        public ObservableCollection<sShop_T_Unit> Items
        {
            set
            {
                if (SetProperty(ref _items, value))
                {
                    RaisePropertyChanged("Items");
                }
            }
            get
            {
                return _items;
            }
        }
        /// <summary>
        /// Each read of this property builds a new Command, and so does every command property in
        /// this class. It reloads the list and, unlike LoadCommand, marks IsFirstLoad true once the
        /// whole list has been copied.
        /// </summary>
        public ICommand FirstLoadCommand
        {
            get
            {
                var cmd = new Command(async (e) =>
                {
                    // IsBusy stops overlapping runs: a second tap while a load, save or delete is
                    // in progress is dropped, not queued.
                    if (IsBusy)
                        return;
                    IsBusy = true;

                    try
                    {
                        // Clearing before the await leaves the list empty while the store is
                        // queried. If GetItemsAsync throws, the list stays empty and IsFirstLoad
                        // keeps its old value.
                        Items.Clear();
                        var lst = await DataStore.GetItemsAsync();
                        foreach (var item in lst)
                        {
                            // Every loaded unit is reset to the unchosen state before it is shown:
                            // blank checkbox icon, white colour and extra details hidden.
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            Items.Add(item);
                        }
                        IsFirstLoad = true;
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
                return cmd;
            }
        }
        /// <summary>
        /// Same reload as FirstLoadCommand but leaves IsFirstLoad untouched, so it refreshes the
        /// list without signalling a first load.
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                var cmd = new Command(async (e) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;

                    try
                    {
                        Items.Clear();
                        var lst = await DataStore.GetItemsAsync();
                        foreach (var item in lst)
                        {
                            item.ChosenCaption = IconFont.CheckboxBlankOutline;
                            item.ChosenColor = "White";
                            item.IsDisplayExtra = false;
                            Items.Add(item);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
                return cmd;
            }
        }
        public ICommand AddCommand
        {
            get
            {
                var cmd = new Command(async (e) =>
                {
                    try
                    {
                        // "Add" is the mode string SaveCommand compares against, and a fresh Item
                        // gives the edit page blank fields.
                        Command = "Add";
                        PageTitle = "THÊM SẢN PHẨM MỚI";
                        Item = new sShop_T_Unit();
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_All_UnitEditView());
                    }
                    catch (Exception ex)
                    {
                    }
                });
                return cmd;
            }
        }
        public ICommand UpdateCommand
        {
            get
            {
                var cmd = new Command(async (e) =>
                {
                    try
                    {
                        Command = "Update";
                        PageTitle = "CHỈNH SỬA SẢN PHẨM";
                        // Item becomes the very object selected in the list, not a copy, so
                        // changes to Item's fields also show in that list entry.
                        Item = SelectedItem;
                        await Application.Current.MainPage.Navigation.PushAsync(new sShop_All_UnitEditView());
                    }
                    catch (Exception ex)
                    {
                    }
                });
                return cmd;
            }
        }
        public ICommand SaveCommand
        {
            get
            {
                var cmd = new Command(async (e) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;

                    try
                    {
                        // Stamps the unit with the current shop, branch and organisation ids
                        // before either store call. If CurShop is null, the exception is caught
                        // and nothing is saved.
                        Item.IdShop = sShopAppUserInfo.CurShop.Id;
                        Item.IdBranch = sShopAppUserInfo.CurShop.IdBranch;
                        Item.IdOrg = sShopAppUserInfo.CurShop.IdOrg;
                        // When Command is neither "Add" nor "Update", nothing is sent to the
                        // store, though the ids above are already written to Item.
                        if (Command == "Add")
                        {
                            var ret = await DataStore.AddItemAsync(Item);
                            // The object returned by the store, not Item, is appended to Items. A
                            // null result keeps the edit page open.
                            if (ret != null)
                            {
                                Items.Add(ret);
                                await Application.Current.MainPage.Navigation.PopAsync();
                            }
                        }
                        else
                        if (Command == "Update")
                        {
                            var ret = await DataStore.UpdateItemAsync(Item);
                            // Only a true result closes the page. In Update mode the list needs no
                            // change because Item is the selected list entry itself.
                            if (ret == true)
                            {
                                await Application.Current.MainPage.Navigation.PopAsync();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
                return cmd;
            }
        }
        public ICommand DeleteCommand
        {
            get
            {
                var cmd = new Command(async (e) =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;

                    try
                    {
                        // SelectedItem is removed from Items only when the store reports true, so
                        // a failed or throwing delete leaves the list as it was.
                        var ret = await DataStore.DeleteItemAsync(SelectedItem.Id);
                        if (ret == true)
                        {
                            Items.Remove(SelectedItem);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
                return cmd;
            }
        }
        public ICommand CloseCommand
        {
            get
            {
                var cmd = new Command(async (e) =>
                {
                    try
                    {
                        // Pops the current page without saving; Item keeps any changes already
                        // made to it.
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    {
                    }
                });
                return cmd;
            }
        }
    }
}
