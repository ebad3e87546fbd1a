/*
 * Lists, adds, edits, deletes and searches print samples for the current store, and can attach a
 * photo to one by uploading it to Azure blob storage. LoadDataCommand fills CurItems with the
 * store's samples sorted by content, and SearchText filters CurItems into Items, the collection a
 * list view binds to. SelectedItem is shared state: AddCommand or EditCommand prepare it, the edit
 * page works on it, and SaveCommand inserts it when its Id is empty or updates it otherwise. The
 * uploaded photo's URL goes into SelectedItem.PrintImage, so SaveCommand must run afterwards to
 * store it. IsBusy keeps loading, saving and uploading from overlapping.
 */
using elviZo.Azures;
using elviZo.Views;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using elviZo.Models;
using Xamarin.Essentials;
using IO = System.IO;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.JalmeBex_SamplePrintViewModel))]

namespace elviZo.ViewModels {
  public class JalmeBex_SamplePrintViewModel:ViewModelBase {
    #region Khai báo biến và property
    /// <summary>
    /// Resolved again on every access, so when no store is registered each access builds a new
    /// JalmeBex_SamplePrintDataStore.
    /// </summary>
    public JalmeBex_IDataStore<JalmeBex_T_SamplePrint> DataStore => DependencyService.Get<JalmeBex_IDataStore<JalmeBex_T_SamplePrint>>() ?? new JalmeBex_SamplePrintDataStore();
    public JalmeBex_TransTabbedPageViewModel VmJalmeBex_TransTabbedPageViewModel { get; set; }
    public JalmeBex_ReturnOrderViewModel VmJalmeBex_ReturnViewModel { get; set; }
    public JalmeBex_ProductViewModel VmJalmeBex_ProductViewModel { get; set; }

    public bool IsFirstLoad {
      get => _isFirstLoad;
      set {
        // RaisePropertyChanged runs only when SetProperty reports that the value changed.
        if(SetProperty(ref _isFirstLoad , value, "IsFirstLoad")) {
          RaisePropertyChanged("IsFirstLoad");
        }
      }
    }


    public string PageTitle {
      get => _pageTitle;
      set {
        if(SetProperty(ref _pageTitle , value)) {
          RaisePropertyChanged("PageTitle");
        }
      }
    }
    
    private bool _isFirstLoad;
    private string _pageTitle;
    /// <summary>
    /// Starts empty and is set only by the constructor that takes a caller name.
    /// </summary>
    private string _callFrom = "";
    public string CallFrom {
      get => _callFrom;
      set {
        if(SetProperty(ref _callFrom , value, "CallFrom")) {
          RaisePropertyChanged("CallFrom");
        }
      }
    }

    private JalmeBex_T_SamplePrint _item;
    private JalmeBex_T_SamplePrint _selectedItem;
    private string _searchText;
    private ObservableCollection<JalmeBex_T_SamplePrint> _items;
    /// <summary>
    /// Holds every sample of the current store in sorted order; Items is the subset matching
    /// SearchText.
    /// </summary>
    private ObservableCollection<JalmeBex_T_SamplePrint> _curItems;
    private double? _popupwidth;
    private double? _popupheight;
    private MediaFile _mediaFile = null;
    public double? PopupWidth {
      get => _popupwidth;
      set {
        if(SetProperty(ref _popupwidth , value, "PopupWidth")) {
          RaisePropertyChanged("PopupWidth");
        }
      }
    }


    public double? PopupHeight {
      get => _popupheight;
      set {
        if(SetProperty(ref _popupheight , value, "PopupHeight")) {
          RaisePropertyChanged("PopupHeight");
        }
      }
    }

    public string SearchText {
      get => _searchText;
      set {
        if(SetProperty(ref _searchText , value)) {
          RaisePropertyChanged("SearchText");
          try {
        // The match ignores case by upper-casing both sides, so "abc" finds "XABCY", and an empty
        // text keeps every row. A null text or a null PrintContent throws, and the catch then
        // leaves Items as it was.
        Items = new ObservableCollection<JalmeBex_T_SamplePrint>(CurItems.Where(x=>x.PrintContent.ToUpper().Contains(_searchText.ToUpper())).ToList());
          }
          catch(Exception ex) {
      }
    }
      }
    }

    public JalmeBex_T_SamplePrint SelectedItem {
      get => _selectedItem;
      set {
        if(SetProperty(ref _selectedItem , value, "SelectedItem")) {
          RaisePropertyChanged("SelectedItem");
        }
      }
    }

    public ObservableCollection<JalmeBex_T_SamplePrint> Items {
      get => _items;
      set {
        if(SetProperty(ref _items , value)) {
          RaisePropertyChanged("Items");
        }
      }
    }

    public ObservableCollection<JalmeBex_T_SamplePrint> CurItems {
      get => _curItems;
      set {
        if(SetProperty(ref _curItems , value)) {
          RaisePropertyChanged("CurItems");
        }
      }
    }

    #endregion

    #region Command
    /// <summary>
    /// A new Command is built each time this property is read; the IsBusy check drops a second load
    /// while one is running.
    /// </summary>
    public ICommand LoadDataCommand => new Command(async (e) => {
      if(IsBusy) {
        return;
      }
      IsBusy = true;
      try {
          var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
          var yourDensity = mainDisplayInfo.Density;
          var yourRatio = 0.75f;
          // The popup takes 75% of the screen in device-independent units: a 1080x1920 pixel
          // screen at density 3 gives a width of 360 * 0.75 = 270 and a height of 640 * 0.75 =
          // 480.
          PopupHeight = (mainDisplayInfo.Height / yourDensity) * yourRatio;
          PopupWidth = (mainDisplayInfo.Width / yourDensity) * yourRatio;

        Items.Clear();
        IEnumerable<JalmeBex_T_SamplePrint> items = await DataStore.GetItemsAsync();
        IsBusy = false;
        foreach(JalmeBex_T_SamplePrint item in items) {
          // Only samples of the current store are kept, and each is reset to the unchosen look: an
          // empty checkbox, a white colour and no extra details.
          if(item.IdShop == JalmeBexAppUserInfo.CurStore.Id) {
            item.ChosenCaption = IconFont.CheckboxBlankOutline;
            item.ChosenColor = "White";
            item.IsDisplayExtra = false;
            Items.Add(item);
          }
          }

        // Both collections are rebuilt from the same objects, so a change to one sample shows in
        // Items and CurItems alike.
        Items = new ObservableCollection<JalmeBex_T_SamplePrint>(Items.OrderBy(s => s.PrintContent).ToList());
        CurItems = new ObservableCollection<JalmeBex_T_SamplePrint>(Items);
      }
      catch(Exception ex) {
        IsBusy = false;
      }
      finally {
        IsBusy = false;
      }
    });

    [Obsolete]
    public ICommand ChooseProductCommand => new Command(async (e) => {
      try {
        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_ProductChooseOneView("Mẫu in", Guid.Empty, Guid.Empty));
      }
      catch(Exception ex) {
      }
    }
    );

    [Obsolete]
    public ICommand ChooseCustomerCommand => new Command(async (e) => {
      try {
        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_CustomerChooseView("Mẫu in"));
      }
      catch(Exception ex) {
      }
    }
    );

    /// <summary>
    /// The blank sample has an empty Id, which makes SaveCommand insert it instead of updating it.
    /// </summary>
    public ICommand AddCommand => new Command(async (e) => {
      try {
        PageTitle = "Thêm mẫu in";
        SelectedItem = new JalmeBex_T_SamplePrint();
        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_SamplePrintEditView());
      }
      catch(Exception ex) {
      }
    }
    );

    /// <summary>
    /// SelectedItem is left as it is, so the edit page works on whichever sample is selected now.
    /// </summary>
    public ICommand EditCommand => new Command(async (e) => {
      try {
        PageTitle = "Chỉnh sửa mẫu in";
        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_SamplePrintEditView());
      }
      catch(Exception ex) {
      }
    }
    );

    public ICommand SaveCommand => new Command(async (e) => {
      if(IsBusy) {
        return;
      }
      IsBusy = true;
      try {
        // An empty Id means the sample is not stored yet. Before insertion it gets the current
        // store, branch, organisation and user, plus the current time and a day-month-year text of
        // that time.
        if(SelectedItem.Id == new Guid()) {
          SelectedItem.IdShop = JalmeBexAppUserInfo.CurStore.Id;
          SelectedItem.IdBranch = JalmeBexAppUserInfo.CurStore.IdBranch;
          SelectedItem.IdOrg = JalmeBexAppUserInfo.CurStore.IdOrg;
          SelectedItem.IdPrintPerson = JalmeBexAppUserInfo.CurUser.IdPerson;
          SelectedItem.IdEvaluatePerson = JalmeBexAppUserInfo.CurUser.IdPerson;
          SelectedItem.PrintDate = DateTime.Now;
          SelectedItem.PrintDateEx = SelectedItem.PrintDate?.ToString("dd-MM-yyyy");
          var ret = await DataStore.AddItemAsync(SelectedItem);
          // A returned sample with a non-empty Id counts as success. That object, not
          // SelectedItem, is appended to the end of both lists, outside the sorted order, and only
          // after the edit page is popped.
          if(ret.Id != new Guid()) {
            await Application.Current.MainPage.Navigation.PopAsync();
            Items.Add(ret);
            CurItems.Add(ret);
          }
        }
        else {
          var result = await DataStore.UpdateItemAsync(SelectedItem);
          // When the update fails, the edit page stays open and nothing is shown to the user.
          if(result == true) {
            await Application.Current.MainPage.Navigation.PopAsync();
            SelectedItem.ChosenCaption = IconFont.CheckboxBlankOutline;
            SelectedItem.ChosenColor = "White";
            SelectedItem.IsDisplayExtra = false;
          }
        }
      }
      catch(Exception ex) {

      }
      finally {
        // Runs on success, on failure and after a swallowed exception alike, so IsBusy never stays
        // set.
        IsBusy = false;
      }
    }
    );

    /// <summary>
    /// Unlike loading and saving, this command does not check IsBusy.
    /// </summary>
    public ICommand DeleteCommand => new Command(async (e) => {
      try {
        // The row leaves the list and CurItems only when the store delete succeeds.
        if(await DataStore.DeleteItemAsync(SelectedItem.Id)) {
          CurItems.Remove(SelectedItem);
          Items.Remove(SelectedItem);
        }
      }
      catch(Exception ex) {
      }
    }
    );

    public ICommand TakeAndUploadSamplePrintPictureCommand => new Command(async (e) => {

      await CrossMedia.Current.Initialize();

      // The check runs before the user chooses a source, so picking from the device is refused too
      // when there is no camera.
      if(!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported) {
        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không có camera", "Đóng");
        return;
      }
      // The sheet returns the text of the pressed button, or null when it is dismissed without a
      // choice.
      string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Chọn ảnh đại diện", "Đóng", null, "Chọn từ thiết bị", "Chụp ảnh mới");
      if(action == null)
        return;
      if(action.Equals("Chụp ảnh mới")) {
        // MaxWidthHeight scales the photo so that its longer side is at most 600 pixels.
        _mediaFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions {
          PhotoSize = PhotoSize.MaxWidthHeight,
          Directory = "Pictures",
          Name = "myImage.jpg",
          MaxWidthHeight = 600
        });
      }
      else if(action.Equals("Chọn từ thiết bị")) {
        _mediaFile = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions {PhotoSize = PhotoSize.MaxWidthHeight, MaxWidthHeight = 600});
      }
      else if(action.Equals("Đóng")) {
        return;
      }
      // The picker or the camera gives null when the user backs out, and nothing is uploaded then.
      if(_mediaFile == null)
        return;
      if(await UploadImage(_mediaFile.GetStream()) != 0)
        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Thông báo lỗi", "Không lưu được ảnh", "Đóng");
    }
   );

    [Obsolete]

    public ICommand ClosePopupCommand => new Command(async (e) => {
      try {
        await PopupNavigation.PopAllAsync();
      }
      catch(Exception ex) {
      }
    }
    );

    /// <summary>
    /// PopAsync is not awaited, so the try catches only errors thrown before the returned task
    /// starts running.
    /// </summary>
    public ICommand CloseCommand => new Command((e) => {
      try {
        Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
      }
      catch(Exception ex) {
      }
    }
    );

    #endregion

    #region Khởi tạo
    /// <summary>
    /// Both constructors create SelectedItem and the two empty collections before anything can use
    /// them; LoadDataCommand clears Items, and SaveCommand and DeleteCommand change both
    /// collections and read SelectedItem. The Dependency attribute builds the view model through
    /// this parameterless constructor.
    /// </summary>
    public JalmeBex_SamplePrintViewModel() {
      SelectedItem = new JalmeBex_T_SamplePrint(); Items = new ObservableCollection<JalmeBex_T_SamplePrint>();
      CurItems = new ObservableCollection<JalmeBex_T_SamplePrint>();
      VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
      VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
    }

    /// <summary>
    /// Does the same as the parameterless constructor and also records the caller's name in
    /// CallFrom.
    /// </summary>
    public JalmeBex_SamplePrintViewModel(string _callFrom ) {
      CallFrom = _callFrom; SelectedItem = new JalmeBex_T_SamplePrint(); Items = new ObservableCollection<JalmeBex_T_SamplePrint>();
      CurItems = new ObservableCollection<JalmeBex_T_SamplePrint>();
      VmJalmeBex_ReturnViewModel = DependencyService.Get<JalmeBex_ReturnOrderViewModel>();
      VmJalmeBex_TransTabbedPageViewModel = DependencyService.Get<JalmeBex_TransTabbedPageViewModel>();
    }
    #endregion

    #region Hàm
    /// <summary>
    /// Returns 0 when the upload succeeds or is skipped because IsBusy is set, and -6 on any
    /// failure, which the caller reports to the user. On success the blob address is written
    /// to SelectedItem.PrintImage, and it is saved only when SaveCommand runs.
    /// </summary>
    private async Task<long> UploadImage(IO.Stream stream) {
      try {
        if(IsBusy) {
          return 0;
        }
        IsBusy = true;
        // Parse the connection string and return a reference to the storage account.
        CloudStorageAccount cloudStorageAccount = CloudStorageAccount.Parse(JalmeBexAppUserInfo.StorageKey);
        // Create the blob client object.
        CloudBlobClient cloudBlobClient = cloudStorageAccount.CreateCloudBlobClient();
        // Get a reference to the container
        CloudBlobContainer container = cloudBlobClient.GetContainerReference(JalmeBexAppUserInfo.StorageContainer);

        // Create the container if it doesn't exist.
        await container.CreateIfNotExistsAsync();

        // A fresh GUID name per upload means two uploads never write to the same blob; the name
        // always ends in ".png", whatever the source image was.
        Guid newGuid = Guid.NewGuid();
        string blobName = newGuid.ToString();
        CloudBlockBlob blockBlob = container.GetBlockBlobReference(blobName + ".png");
        await blockBlob.UploadFromStreamAsync(stream);
        // The full blob URL is kept on the sample in memory only.
        SelectedItem.PrintImage = blockBlob.Uri.AbsoluteUri;
      }
      catch {
        IsBusy = false;
        // The finally block still runs after this return and clears IsBusy again.
        return -6;
      }
      finally {
        IsBusy = false;
      }
      return 0;
    }
    #endregion
  }
}
