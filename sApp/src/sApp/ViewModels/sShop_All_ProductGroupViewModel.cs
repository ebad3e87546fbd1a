/*
 * Keeps the current shop's list of product groups and drives adding, editing, deleting and
 * reloading them through a sShop_IDataStore<sShop_T_ProductGroup>. AddCommand or UpdateCommand
 * first sets Command, PageTitle and Item and then pushes the edit page, and SaveCommand later
 * branches on that Command string, so one of them has to run before Save. The assembly attribute
 * registers the class with DependencyService, which can then resolve a shared instance. Each
 * command that touches the store checks and sets IsBusy from ViewModelBase, so a second run is
 * refused while one is in progress.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Plugin.Media.Abstractions;
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_All_ProductGroupViewModel))]

namespace sApp.ViewModels
{
    public class sShop_All_ProductGroupViewModel : ViewModelBase
    {
        #region Singleton
        /// <summary>
        /// Resolved again on every read: DependencyService.Get is asked for a registered store, and
        /// when it returns null a new sShop_ProductGroupDataStore is created, so two reads may give
        /// different objects when nothing is registered.
        /// </summary>
        public sShop_IDataStore<sShop_T_ProductGroup> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_ProductGroup>>() ?? new sShop_ProductGroupDataStore();
        #endregion

        #region Variable declaration
        /// <summary>
        /// Set to true only by FirstLoadCommand after a successful fetch and never cleared in this
        /// class, so it marks that the first load has completed.
        /// </summary>
        private bool _isFirstLoad;
        private string _pageTitle;
        /// <summary>
        /// Holds "Add" or "Update", written by AddCommand or UpdateCommand and read by SaveCommand;
        /// any other value, including the initial null, makes SaveCommand only stamp the shop ids
        /// and store nothing.
        /// </summary>
        private string _command;
        /// <summary>
        /// The object the edit page works on: a fresh instance for Add, the current SelectedItem
        /// for Update.
        /// </summary>
        private sShop_T_ProductGroup _item;
        private sShop_T_ProductGroup _selectedItem;
        private ObservableCollection<sShop_T_ProductGroup> _items;
        #endregion

        /// <summary>
        /// All three start as non-null objects so bound views and the commands that call
        /// Items.Clear or read SelectedItem.Id find something before any load has run.
        /// </summary>
        public sShop_All_ProductGroupViewModel()
        {
            Item = new sShop_T_ProductGroup();
            SelectedItem = new sShop_T_ProductGroup();
            Items = new ObservableCollection<sShop_T_ProductGroup>();
        }

        #region  Binding properties and fields

        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                // The change notification is raised only when SetProperty reports that the value
                // changed; the same pattern repeats in every property below.
                if (SetProperty(ref _isFirstLoad, value))
                    RaisePropertyChanged(nameof(IsFirstLoad));
            }
        }

        
        public string PageTitle {
            get => _pageTitle;
            set
            {
                if (SetProperty(ref _pageTitle, value))
                    RaisePropertyChanged(nameof(PageTitle));
            }
        }

        public string Command
        {
            get => _command;
            set
            {
                if (SetProperty(ref _command, value))
                    RaisePropertyChanged(nameof(Command));
            }
        }

        public sShop_T_ProductGroup Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged(nameof(Item));
            }
        }

        public sShop_T_ProductGroup SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        public ObservableCollection<sShop_T_ProductGroup> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }
        #endregion

        #region Selection/grid commands

        /// <summary>
        /// Each read of this property builds a new Command. It clears Items, fetches all groups,
        /// resets each one's selection display (blank checkbox icon, white colour, extra details
        /// hidden), adds it, and then sets IsFirstLoad. Exceptions are caught and not reported, and
        /// finally always releases IsBusy.
        /// </summary>
        public ICommand FirstLoadCommand => new Command(async (e) => {

            // A second invocation while any store command is running returns at once and does
            // nothing.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // Items is cleared before the fetch is awaited, so the list shows empty while
                // loading and stays empty if the fetch throws.
                Items.Clear();
                var items = await DataStore.GetItemsAsync();

                foreach (var am in items)
                {
                    am.ChosenCaption = IconFont.CheckboxBlankOutline;
                    am.ChosenColor = "White";
                    am.IsDisplayExtra = false;
                    Items.Add(am);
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


        /// <summary>
        /// Performs the same reload as FirstLoadCommand but leaves IsFirstLoad untouched.
        /// </summary>
        public ICommand LoadCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                Items.Clear();
                var items = await DataStore.GetItemsAsync();

                foreach (var am in items)
                {
                    am.ChosenCaption = IconFont.CheckboxBlankOutline;
                    am.ChosenColor = "White";
                    am.IsDisplayExtra = false;
                    Items.Add(am);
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


        /// <summary>
        /// There is no IsBusy check here because the command only prepares state and navigates.
        /// Command is set before the push so a later SaveCommand takes the add branch, and Item is
        /// replaced with an empty group.
        /// </summary>
        public ICommand AddCommand => new Command(async (e) =>
        {
            try
            {
                Command = "Add";
                PageTitle = "THÊM SẢN PHẨM MỚI";
                Item = new sShop_T_ProductGroup();
                await App.Current.MainPage.Navigation.PushAsync(new sShop_All_ProductGroupEditView());
            }
            catch (Exception ex)
            {
            }
        });

        public ICommand UpdateCommand => new Command(async (e) =>
        {
            try
            {
                Command = "Update";
                PageTitle = "CHỈNH SỬA SẢN PHẨM";
                // Item becomes the selected entry, so SaveCommand sends that entry to
                // UpdateItemAsync.
                Item = SelectedItem;
                await App.Current.MainPage.Navigation.PushAsync(new sShop_All_ProductGroupEditView());
            }
            catch (Exception ex)
            {
            }
        });


        /// <summary>
        /// Stamps Item with Id, IdBranch and IdOrg from sShopAppUserInfo.CurShop, then adds or
        /// updates through the store depending on Command. The edit page is popped only on success:
        /// a null result from AddItemAsync or false from UpdateItemAsync leaves the user on the
        /// page.
        /// </summary>
        public ICommand SaveCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                Item.IdShop = sShopAppUserInfo.CurShop.Id;
                Item.IdBranch = sShopAppUserInfo.CurShop.IdBranch;
                Item.IdOrg = sShopAppUserInfo.CurShop.IdOrg;
                if (Command == "Add")
                {
                    var result = await DataStore.AddItemAsync(Item);
                    if (result != null)
                    {
                        // The object returned by the store is appended to Items rather than Item,
                        // so the list holds whatever the store gave back.
                        Items.Add(result);
                        await App.Current.MainPage.Navigation.PopAsync();
                    }
                }
                else if (Command == "Update")
                {
                    if (await DataStore.UpdateItemAsync(Item))
                    {
                        await App.Current.MainPage.Navigation.PopAsync();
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

        /// <summary>
        /// Deletes by SelectedItem.Id and removes the entry from Items only when the store reports
        /// success, so a failed delete leaves the list unchanged.
        /// </summary>
        public ICommand DeleteCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                if (await DataStore.DeleteItemAsync(SelectedItem.Id))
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

        /// <summary>
        /// Pops the current page without saving, and Item keeps whatever was entered on it.
        /// </summary>
        public ICommand CloseCommand => new Command(async (e) =>
        {
            try
            {
                await App.Current.MainPage.Navigation.PopAsync();

            }
            catch (Exception ex)
            {

            }
        });

        #endregion
    }
}
