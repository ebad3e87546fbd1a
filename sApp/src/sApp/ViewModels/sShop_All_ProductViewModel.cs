/*
 * Manages the shop's products together with the product groups and units each product must
 * reference, and uploads product images to Azure Blob Storage. LoadCommand fills Items,
 * ProductGroupItems and UnitItems, while FirstLoadCommand fills products only; UpdateCommand
 * matches the selected product's IdProductGroup and IdUnit against the two lookup lists, so it
 * depends on LoadCommand having run. AddCommand or UpdateCommand sets Command, PageTitle and Item
 * before pushing the edit page. TakeAndUploadPictureCommand writes the blob address into
 * Item.ImageURI, and SaveCommand copies the selections and shop ids into Item and branches on
 * Command. IsBusy keeps the store and upload operations from overlapping.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Plugin.Media;
using Plugin.Media.Abstractions;
using sApp.Azures;
using sApp.Favorite;
using sApp.Models;
using sApp.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Dependency(typeof(sApp.ViewModels.sShop_All_ProductViewModel))]

namespace sApp.ViewModels
{
    public class sShop_All_ProductViewModel : ViewModelBase
    {
        #region Singleton
        /// <summary>
        /// Each of the three stores is resolved on every read, either as an implementation
        /// registered with DependencyService or as a new default store when none is registered.
        /// </summary>
        public sShop_IDataStore<sShop_T_Product> DataStore => DependencyService.Get<sShop_IDataStore<sShop_T_Product>>() ?? new sShop_ProductDataStore();
        public sShop_IDataStore<sShop_T_Unit> DataStoreUnit => DependencyService.Get<sShop_IDataStore<sShop_T_Unit>>() ?? new sShop_UnitDataStore();
        public sShop_IDataStore<sShop_T_ProductGroup> DataStoreProductGroup => DependencyService.Get<sShop_IDataStore<sShop_T_ProductGroup>>() ?? new sShop_ProductGroupDataStore();
        #endregion

        #region Variable declaration
        /// <summary>
        /// Set to true only by FirstLoadCommand and never cleared in this class.
        /// </summary>
        private bool _isFirstLoad;
        private string _pageTitle;
        /// <summary>
        /// Holds "Add" or "Update" for SaveCommand to branch on; any other value, including the
        /// initial null, means nothing is stored.
        /// </summary>
        private string _command;
        /// <summary>
        /// The product edited on the page; UploadImage writes ImageURI into whichever object this
        /// refers to when the upload finishes.
        /// </summary>
        private sShop_T_Product _item;
        private sShop_T_Product _selectedItem;
        private ObservableCollection<sShop_T_Product> _items;
        private ObservableCollection<sShop_T_ProductGroup> _productGroupItems;
        private ObservableCollection<sShop_T_Unit> _unitItems;
        /// <summary>
        /// Together with _selectedUnitItem, this is the choice SaveCommand requires to be non-null
        /// and whose Id it copies into Item; UpdateCommand sets it to null when no matching group
        /// is found.
        /// </summary>
        private sShop_T_ProductGroup _selectedProductGroupItem;
        private sShop_T_Unit _selectedUnitItem;
        /// <summary>
        /// Holds the last photo taken or picked; as a field, it keeps its value across command
        /// runs.
        /// </summary>
        private MediaFile _mediaFile;
        #endregion

        /// <summary>
        /// The selections start as blank objects rather than null, so SaveCommand's null check only
        /// stops a save once something sets them to null, as UpdateCommand does when no match is
        /// found.
        /// </summary>
        public sShop_All_ProductViewModel()
        {
            Item = new sShop_T_Product();
            SelectedItem = new sShop_T_Product();
            SelectedProductGroupItem = new sShop_T_ProductGroup();
            SelectedUnitItem = new sShop_T_Unit();
            Items = new ObservableCollection<sShop_T_Product>();
            ProductGroupItems = new ObservableCollection<sShop_T_ProductGroup>();
            UnitItems = new ObservableCollection<sShop_T_Unit>();
        }

        #region  Binding properties and fields

        public bool IsFirstLoad
        {
            get => _isFirstLoad;
            set
            {
                // The change notification is raised only when SetProperty reports that the value
                // changed; every property below follows the same pattern.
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

        public sShop_T_Product Item
        {
            get => _item;
            set
            {
                if (SetProperty(ref _item, value))
                    RaisePropertyChanged(nameof(Item));
            }
        }

        public sShop_T_Product SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value))
                    RaisePropertyChanged(nameof(SelectedItem));
            }
        }
        public sShop_T_ProductGroup SelectedProductGroupItem
        {
            get => _selectedProductGroupItem;
            set
            {
                if (SetProperty(ref _selectedProductGroupItem, value))
                    RaisePropertyChanged(nameof(SelectedProductGroupItem));
            }
        }
        public sShop_T_Unit SelectedUnitItem
        {
            get => _selectedUnitItem;
            set
            {
                if (SetProperty(ref _selectedUnitItem, value))
                    RaisePropertyChanged(nameof(SelectedUnitItem));
            }
        }


        public ObservableCollection<sShop_T_Product> Items
        {
            get => _items;
            set
            {
                if (SetProperty(ref _items, value))
                    RaisePropertyChanged(nameof(Items));
            }
        }
        public ObservableCollection<sShop_T_ProductGroup> ProductGroupItems
        {
            get => _productGroupItems;
            set
            {
                if (SetProperty(ref _productGroupItems, value))
                    RaisePropertyChanged(nameof(ProductGroupItems));
            }
        }
        public ObservableCollection<sShop_T_Unit> UnitItems
        {
            get => _unitItems;
            set
            {
                if (SetProperty(ref _unitItems, value))
                    RaisePropertyChanged(nameof(UnitItems));
            }
        }
        #endregion

        #region Selection/grid commands

        /// <summary>
        /// Reloads products only and leaves groups and units as they were. Each product gets
        /// PriceInEx and PriceOutEx display strings from UString.ConvertToVNNumber applied to
        /// PriceIn and PriceOut as strings with 0 as the second argument, has Quantity reset to 0
        /// and its selection display reset, and then IsFirstLoad is set.
        /// </summary>
        public ICommand FirstLoadCommand => new Command(async (e) =>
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
                    am.PriceInEx = UString.ConvertToVNNumber(am.PriceIn.ToString(), 0);
                    am.PriceOutEx = UString.ConvertToVNNumber(am.PriceOut.ToString(), 0);
                    am.Quantity = 0;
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
        /// Runs a full reload as three sequential awaits: products, then groups, then units. An
        /// exception in any step skips the rest, so a list that was already cleared can stay empty.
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
                    // A product with a null or empty ImageURI gets a fixed placeholder image
                    // address, so each product loaded here has an image source.
                    if(string.IsNullOrEmpty(am.ImageURI))
                    {
                        am.ImageURI= "https://vignette.wikia.nocookie.net/tu-chan-lieu-thien-quan/images/1/12/No-image-news.png/revision/latest?cb=20191022055835&path-prefix=vi";
                    }
                    am.PriceInEx = UString.ConvertToVNNumber(am.PriceIn.ToString(), 0);
                    am.PriceOutEx = UString.ConvertToVNNumber(am.PriceOut.ToString(), 0);
                    am.Quantity = 0;
                    am.ChosenCaption = IconFont.CheckboxBlankOutline;
                    am.ChosenColor = "White";
                    am.IsDisplayExtra = false;
                    Items.Add(am);
                }

                ProductGroupItems.Clear();
                var productGroupItems = await DataStoreProductGroup.GetItemsAsync();

                foreach (var am in productGroupItems)
                {
                    am.ChosenCaption = IconFont.CheckboxBlankOutline;
                    am.ChosenColor = "White";
                    am.IsDisplayExtra = false;
                    ProductGroupItems.Add(am);
                }

                UnitItems.Clear();
                var unitItems = await DataStoreUnit.GetItemsAsync();

                foreach (var am in unitItems)
                {
                    am.ChosenCaption = IconFont.CheckboxBlankOutline;
                    am.ChosenColor = "White";
                    am.IsDisplayExtra = false;
                    UnitItems.Add(am);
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


        public string URL { get; set; }
        /// <summary>
        /// Uploads the stream as a new block blob in the container named sshopblob, created if
        /// missing, using the connection string held in JalmeBexAppUserInfo.StorageKey. The blob
        /// name is a fresh GUID plus .png whatever the source format, which keeps each name unique.
        /// On success Item.ImageURI is set to the blob's absolute URI. Returns 0 on success and
        /// also when IsBusy is already set, and -6 if any step throws.
        /// </summary>
        async Task<long> UploadImage(Stream stream)
        {
            try
            {
                if (IsBusy)
                    return 0;

                IsBusy = true;

                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
                CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();
                CloudBlobContainer container = blobClient.GetContainerReference("sshopblob");
                await container.CreateIfNotExistsAsync();

                var guid = Guid.NewGuid().ToString();

                CloudBlockBlob blockBlob = container.GetBlockBlobReference(guid + ".png");
                await blockBlob.UploadFromStreamAsync(stream);

                Item.ImageURI = blockBlob.Uri.AbsoluteUri;

            }
            catch
            {
                IsBusy = false;
                return -6;
            }
            finally
            {
                IsBusy = false;
            }

            return 0;
        }
        
        /// <summary>
        /// A camera that can take photos is required even for the pick-from-device choice; without
        /// one, an alert is shown and nothing else happens. The action sheet result picks
        /// TakePhotoAsync or PickPhotoAsync, and any other result, such as the cancel button,
        /// leaves _mediaFile as it was.
        /// </summary>
        public ICommand TakeAndUploadPictureCommand => new Command(async (e) =>
        {

            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await App.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
                return;
            }

            string data = await Application.Current.MainPage.DisplayActionSheet("Chọn ảnh đại diện", "Đóng", null, new String[] { "Chọn từ thiết bị", "Chụp ảnh mới" });
            if (data.Equals("Chụp ảnh mới"))
            {
                _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "Pictures",
                    Name = "myImage.jpg"
                });
            }
            else if (data.Equals("Chọn từ thiết bị"))
            {
                _mediaFile = await CrossMedia.Current.PickPhotoAsync();
            }

            // A null file, as from a cancelled capture or pick with no earlier file, shows an
            // error alert and skips the upload.
            if (_mediaFile == null)
            {
                await App.Current.MainPage.DisplayAlert("Thông báo lỗi", $"Có lỗi ", "đóng");
                return;
            }

            // The result of the upload reaches the edit page only through Item.ImageURI.
            await UploadImage(_mediaFile.GetStream());
        });

        /// <summary>
        /// Item is replaced with an empty product, while the group and unit selections keep
        /// whatever they held before.
        /// </summary>
        public ICommand AddCommand => new Command(async (e) =>
        {
            try
            {
                Command = "Add";
                PageTitle = "THÊM SẢN PHẨM MỚI";
                Item = new sShop_T_Product();
                await App.Current.MainPage.Navigation.PushAsync(new sShop_ProductEditView());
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
                // Relies on ProductGroupItems and UnitItems having been filled by LoadCommand.
                // After only FirstLoadCommand both lists are empty, so both lookups below give
                // null and SaveCommand will refuse to save.
                Item = SelectedItem;
                // The matching group and unit are looked up by id; if none matches, the result is
                // null and SaveCommand asks the user to pick one.
                SelectedProductGroupItem =(from x in ProductGroupItems where x.Id == Item.IdProductGroup select x).FirstOrDefault();
                SelectedUnitItem = (from x in UnitItems where x.Id == Item.IdUnit select x).FirstOrDefault();
                await App.Current.MainPage.Navigation.PushAsync(new sShop_ProductEditView());
            }
            catch (Exception ex)
            {
            }
        });


        /// <summary>
        /// Both selections must be non-null; otherwise an alert is shown, and the early return
        /// still passes through finally, which clears IsBusy. Item then gets the shop ids from
        /// sShopAppUserInfo.CurShop and the Ids of the selected group and unit before the add or
        /// update call.
        /// </summary>
        public ICommand SaveCommand => new Command(async (e) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                if (SelectedProductGroupItem == null || SelectedUnitItem == null)
                {
                    await App.Current.MainPage.DisplayAlert("Thông báo lỗi", "Vui lòng chọn nhóm sản phẩm và đơn vị tính", "Đóng");
                    return;
                }
                Item.IdShop = sShopAppUserInfo.CurShop.Id;
                Item.IdBranch = sShopAppUserInfo.CurShop.IdBranch;
                Item.IdOrg = sShopAppUserInfo.CurShop.IdOrg;
                Item.IdProductGroup = SelectedProductGroupItem.Id;
                Item.IdUnit = SelectedUnitItem.Id;
                if (Command == "Add")
                {
                    var result = await DataStore.AddItemAsync(Item);
                    if (result != null)
                    {
                        // The returned product takes its Unit and ProductGroup display names from
                        // the current selections before it joins Items.
                        result.Unit = SelectedUnitItem.Name;
                        result.ProductGroup = _selectedProductGroupItem.Name;
                        Items.Add(result);
                        await App.Current.MainPage.Navigation.PopAsync();
                    }
                }
                else if (Command == "Update")
                {
                    if (await DataStore.UpdateItemAsync(Item))
                    {
                        await App.Current.MainPage.Navigation.PopAsync();
                        // After a successful update and pop, Item is pointed at the Items entry
                        // with the same Id, and that entry's display names are refreshed from the
                        // selections so the list shows the chosen group and unit names.
                        var _item = Items.Where((sShop_T_Product arg) => arg.Id == Item.Id).FirstOrDefault();
                        Item = _item;
                        Item.Unit = SelectedUnitItem.Name;
                        Item.ProductGroup = _selectedProductGroupItem.Name;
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
        /// success.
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
        /// Pops the edit page without saving, leaving Item and the selections as they were.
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
