/*
 * A view model that keeps a list of table areas from a data store and runs the add, edit, save and
 * delete flow for them. The load commands clear Items and refill it from DataStore, resetting each
 * entry's selection display fields. AddCommand and UpdateCommand set Command, PageTitle and Item,
 * then push the edit view; SaveCommand later reads Command to decide whether Item is added or
 * updated. Load, save and delete return at once while IsBusy is set, and every command swallows
 * its exceptions.
 */
using Newtonsoft.Json;
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_All_TableAreaViewModel))]

namespace sApp.ViewModels
{
  public class sShop_All_TableAreaViewModel : ViewModelBase
  {
    bool _isFirstLoad;
    public bool IsFirstLoad
    {
      get => _isFirstLoad;
      set { if (SetProperty(ref _isFirstLoad, value)) { RaisePropertyChanged("IsFirstLoad"); } }
    }
    string _pageTitle;
    public string PageTitle
    {
      get => _pageTitle;
      set { if (SetProperty(ref _pageTitle, value)) { RaisePropertyChanged("PageTitle"); } }
    }
    #region Variable
    /// <summary>
    /// Mode string set to "Add" or "Update" by the navigation commands and read by SaveCommand; any
    /// other value makes a save only stamp the ids.
    /// </summary>
    string _command;
    public string Command
    {
      get => _command;
      set { if (SetProperty(ref _command, value)) { RaisePropertyChanged("Command"); } }
    }
    sShop_T_TableArea _item;
    public sShop_T_TableArea Item
    {
      get => _item;
      set { if (SetProperty(ref _item, value)) { RaisePropertyChanged("Item"); } }
    }
    sShop_T_TableArea _selectedItem;
    public sShop_T_TableArea SelectedItem
    {
      get => _selectedItem;
      set { if (SetProperty(ref _selectedItem, value)) { RaisePropertyChanged("SelectedItem"); } }
    }
    ObservableCollection<sShop_T_TableArea> _items;
    public ObservableCollection<sShop_T_TableArea> Items
    {
      get => _items;
      set { if (SetProperty(ref _items, value)) { RaisePropertyChanged("Items"); } }
    }
    #endregion
    #region Datastore
    /// <summary>
    /// Resolved through DependencyService on every access; when the lookup yields null, a new
    /// sShop_TableAreaDataStore is created for that access.
    /// </summary>
    public sShop_IDataStore<sShop_T_TableArea> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_TableArea>>() ?? new sShop_TableAreaDataStore();
    #endregion
    #region Constructor
    public sShop_All_TableAreaViewModel()
    {
      Item = new sShop_T_TableArea();
      SelectedItem = new sShop_T_TableArea();
      Items = new ObservableCollection<sShop_T_TableArea> { };
    }
    #endregion
    #region Commands
    #region FirstLoadCommand
    /// <summary>
    /// Same fill as LoadCommand, but it also sets IsFirstLoad to true, and only after every item
    /// has been added; if the store throws, IsFirstLoad keeps its old value.
    /// </summary>
    public ICommand FirstLoadCommand => new Command(async (e) =>
    {
      if (IsBusy) return;
      IsBusy = true;
      try
      {
        // Cleared before the await, so the list shows empty while fetching and stays empty or
        // partly filled if the fetch or the loop throws.
        Items.Clear();
        var items = await DataStore.GetItemsAsync();
        foreach (sShop_T_TableArea m in items)
        {
          // Each row starts unchecked, white and with its extra section hidden, whatever the store
          // returned.
          m.ChosenCaption = IconFont.CheckboxBlankOutline;
          m.ChosenColor = "White";
          m.IsDisplayExtra = false;
          Items.Add(m);
        }
        IsFirstLoad = true;
      }
      catch (Exception) { }
      finally { IsBusy = false; }
    });
    #endregion
    #region LoadCommand
    public ICommand LoadCommand => new Command(async (e) =>
    {
      if (IsBusy) return;
      IsBusy = true;
      try
      {
        Items.Clear();
        var items = await DataStore.GetItemsAsync();
        foreach (sShop_T_TableArea m in items)
        {
          m.ChosenCaption = IconFont.CheckboxBlankOutline;
          m.ChosenColor = "White";
          m.IsDisplayExtra = false;
          Items.Add(m);
        }
      }
      catch (Exception) { }
      finally { IsBusy = false; }
    });
    #endregion
    #region AddCommand
    public ICommand AddCommand => new Command(async (e) =>
    {
      try
      {
        Command = "Add";
        PageTitle = "THÊM SẢN KHU VỰC BÀN MỚI";
        Item = new sShop_T_TableArea { };
        await Application.Current.MainPage.Navigation.PushAsync(new sShop_All_TableAreaEditView());
      }
      catch { }
    });
    #endregion
    #region UpdateCommand
    public ICommand UpdateCommand => new Command(async (e) =>
    {
      try
      {
        Command = "Update";
        PageTitle = "CHỈNH SỬA KHU VỰC BÀN";
        // The edit page works on SelectedItem, which the constructor sets to an empty instance, so
        // Update without a selection edits that blank entry.
        Item = SelectedItem;
        await Application.Current.MainPage.Navigation.PushAsync(new sShop_All_TableAreaEditView());
      }
      catch { }
    });
    #endregion
    #region SaveCommand
    public ICommand SaveCommand => new Command(async (e) =>
    {
      if (IsBusy) return;
      IsBusy = true;
      try
      {
        // Shop, branch and organisation ids come from the current shop before either path, so they
        // overwrite any values Item already had.
        Item.IdShop = sShopAppUserInfo.CurShop.Id;
        Item.IdBranch = sShopAppUserInfo.CurShop.IdBranch;
        Item.IdOrg = sShopAppUserInfo.CurShop.IdOrg;

        if (Command == "Add")
        {
          var check = await DataStore.AddItemAsync(Item);
          // The store hands back the saved entity or null; only a non-null result is appended to
          // Items and closes the edit page, so a failed add leaves the page open.
          if (check != null)
          {
            Items.Add(check);
            await Application.Current.MainPage.Navigation.PopAsync();
          }
        }
        else if (Command == "Update")
        {
          var check = await DataStore.UpdateItemAsync(Item);
          // An update never touches Items; the edit page closes only when the store reports true.
          if (check == true)
          {
            await Application.Current.MainPage.Navigation.PopAsync();
          }
        }
      }
      catch (Exception) { }
      finally { IsBusy = false; }
    });
    #endregion
    #region DeleteCommand
    public ICommand DeleteCommand => new Command(async (e) =>
    {
      if (IsBusy) return;
      IsBusy = true;
      try
      {
        var notDeleted = await DataStore.DeleteItemAsync(SelectedItem.Id);
        // A true result removes SelectedItem from Items; any other result leaves the list
        // unchanged.
        if (notDeleted == true)
        {
          Items.Remove(SelectedItem);
        }
      }
      catch (Exception) { }
      finally { IsBusy = false; }
    });
    #endregion
    #region CloseCommand
    /// <summary>
    /// Leaves the edit page without calling the store.
    /// </summary>
    public ICommand CloseCommand => new Command(async (e) =>
    {
      try { await Application.Current.MainPage.Navigation.PopAsync(); }
      catch { }
    });
    #endregion
    #endregion
  }
}
