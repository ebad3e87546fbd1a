/*
 * Backs the parent account screens: showing and editing the signed-in parent record, and linking
 * student cards to that parent. The string Command works as a mode ("Add", "Edit", "REGISTER
 * STUDENT", "ADD TAG") shared with the pages pushed from here, and LoadCommand and SaveCommand
 * branch on it. Item holds the record being shown or edited, taken from
 * sTimeAppUserInfo.CurClient. StudentItems holds the students whose parent phone matches the
 * parent's UserName and is refetched after every link or unlink. The assembly attribute registers
 * the class, so DependencyService hands the same instance to other callers such as the startup
 * view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using elviZo.Azures;
using elviZo.Models;
using elviZo.Views;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
[assembly: Xamarin.Forms.Dependency(typeof(elviZo.ViewModels.sTime_Client_AccountViewModel))]

namespace elviZo.ViewModels
{
    public class sTime_Client_AccountViewModel : ViewModelBase
    {

        /// <summary>
        /// Both properties resolve the same interface, so when an implementation is registered they
        /// return the same store; only the fallbacks differ. DataStore handles the account record
        /// and DataStore2 handles student lookups and links.
        /// </summary>
        public sTime_IDataStore<sTime_T_Student> DataStore => DependencyService.Get<sTime_IDataStore<sTime_T_Student>>() ?? new sTime_Client_UserDataStore();
        public sTime_IDataStore<sTime_T_Student> DataStore2 => DependencyService.Get<sTime_IDataStore<sTime_T_Student>>() ?? new sTime_StudentDataStore();

        /// <summary>
        /// Starts as an empty record so bindings to Item's fields have something to read before
        /// LoadCommand runs.
        /// </summary>
        private sTime_T_Student _item = new sTime_T_Student();

        private string _customerName;

        private string _command;

        private string _pageTitle;

        private string _requiredTextColor;
        private ObservableCollection<sTime_T_Student> _items;

        private string _parentsName;

        private ObservableCollection<sTime_T_Student> _studentItems;

        public string PageTitle
        {
            get => this._pageTitle;
            set
            {
                if (SetProperty(ref this._pageTitle, value))
                    RaisePropertyChanged("PageTitle");
            }
        }
        public string Command
        {
            get => this._command;
            set
            {
                if (SetProperty(ref this._command, value))
                    RaisePropertyChanged("Command");
            }
        }

        public sTime_T_Student Item
        {
            get => this._item;
            set
            {
                if (SetProperty(ref this._item, value))
                    RaisePropertyChanged("Item");
            }
        }
        public ObservableCollection<sTime_T_Student> Items
        {
            get => this._items;
            set
            {
                if (SetProperty(ref this._items, value))
                    RaisePropertyChanged("Items");
            }
        }

        public ObservableCollection<sTime_T_Student> StudentItems
        {
            get => this._studentItems;
            set
            {
                if (SetProperty(ref this._studentItems, value))
                    RaisePropertyChanged("StudentItems");
            }
        }
        public string ParrentsName
        {
            get => this._parentsName;
            set
            {
                if (SetProperty(ref this._parentsName, value))
                    RaisePropertyChanged("ParrentsName");
            }
        }

        public string RequiredTextColor
        {
            get => this._requiredTextColor;
            set
            {
                if (SetProperty(ref this._requiredTextColor, value))
                    RaisePropertyChanged("RequiredTextColor");
            }
        }

        public sTime_Client_AccountViewModel()
        {
            this.Items = new ObservableCollection<sTime_T_Student>();
            this.StudentItems = new ObservableCollection<sTime_T_Student>();
        }
        /// <summary>
        /// Skipped in "Add" mode so that a registration form being filled in is not replaced by the
        /// signed-in parent's record.
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new Command(async e =>
                {
                    if (this.Command == "Add")
                        return;
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        this.Item = sTimeAppUserInfo.CurClient;
                    }
                    catch (Exception)
                    {
                        this.Item = new sTime_T_Student();
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
        /// <summary>
        /// Fetches the parent's students by passing an empty Guid and the parent's UserName to the
        /// student store. A missing CurClient or a store error ends in the catch, which resets Item
        /// rather than the list, leaving StudentItems empty or partly filled.
        /// </summary>
        public ICommand LoadStudentCommand
        {
            get
            {
                return new Command(async e =>
                {
                    if (this.Command == "Add")
                        return;
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    try
                    {
                        this.StudentItems.Clear();
                        var items = await DataStore2.GetItemsAsync(default(Guid), sTimeAppUserInfo.CurClient.UserName);
                        foreach (var item in items)
                        {
                            this.StudentItems.Add(item);
                        }
                    }
                    catch (Exception)
                    {
                        this.Item = new sTime_T_Student();
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        /// <summary>
        /// Mode and title are set before the push so the register page, bound to this shared
        /// instance, opens in edit mode. The push is not awaited.
        /// </summary>
        public ICommand EditAccountCommand
        {
            get
            {
                return new Command(e =>
                {
                    this.Command = "Edit";
                    this.PageTitle = "CHỈNH SỬA TÀI KHOẢN";
                    App.Current.MainPage.Navigation.PushAsync(new sTime_RegisterUserView());
                });
            }
        }

        /// <summary>
        /// Saves Item according to Command: "Add" creates the record, "Edit" updates it, and other
        /// modes only toggle IsBusy. In both save modes the device id from SecureStorage is copied
        /// onto the record first, and if that read throws, the old IdDevice is kept. The page is
        /// popped only on success, meaning a non-null result from AddItemAsync or true from
        /// UpdateItemAsync; otherwise the user stays on the page with no message. Only an exception
        /// shows the error alert.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new Command(async e =>
                {

                    if (IsBusy)
                        return;

                    IsBusy = true;
                    try
                    {
                        this.Item.UserName = this.Item.UserName;

                        if (this.Command == "Add")
                        {
                            try
                            {
                                this.Item.IdDevice = await SecureStorage.GetAsync("DeviceId");
                            }
                            catch
                            {
                            }
                            var tmp = await DataStore.AddItemAsync(this.Item);
                            if (tmp != null)
                            {
                                // A fresh record clears the form for the next registration before
                                // the page is left.
                                this.Item = new sTime_T_Student();
                                await App.Current.MainPage.Navigation.PopAsync();
                            }
                        }
                        else if (this.Command == "Edit")
                        {
                            try
                            {
                                this.Item.IdDevice = await SecureStorage.GetAsync("DeviceId");
                            }
                            catch
                            {
                            }
                            if (await DataStore.UpdateItemAsync(this.Item))
                            {
                                await App.Current.MainPage.Navigation.PopAsync();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        await App.Current.MainPage.DisplayAlert("Lỗi", "Lưu tài khoản không thành công.", "Đồng ý");

                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
        /// <summary>
        /// Switches to the student-card mode and opens the card management page without awaiting
        /// the push.
        /// </summary>
        public ICommand RegisterStudentCommand
        {
            get
            {
                return new Command(e =>
                {
                    this.Command = "REGISTER STUDENT";
                    this.PageTitle = "QUẢN LÝ THẺ SINH VIÊN";
                    App.Current.MainPage.Navigation.PushAsync(new sTime_Client_RegisterStudentView());
                });
            }
        }

        /// <summary>
        /// Links a student card to this parent. The numeric prompt returns null on Cancel;
        /// otherwise the entered code is looked up, given the parent's UserName as ParentsPhone and
        /// the parent's device id, and saved. The list is then refetched so the new card shows. A
        /// code that yields a null student throws at the ParentsPhone assignment and is swallowed
        /// by the outer catch with no message.
        /// </summary>
        public ICommand AddTagCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        this.Command = "ADD TAG";
                        this.PageTitle = "QUẢN LÝ THẺ SINH VIÊN";
                        var pro = await App.Current.MainPage.DisplayPromptAsync("Thêm thẻ", "Mã thẻ học sinh?", "Đồng ý", "Hủy", null, -1, Keyboard.Numeric);
                        if (pro != null)
                        {
                            var studentItem = await DataStore2.GetItemAsync(pro);
                            studentItem.ParentsPhone = sTimeAppUserInfo.CurClient.UserName;
                            studentItem.IdDevice = sTimeAppUserInfo.CurClient.IdDevice;
                            await DataStore2.UpdateItemAsync(studentItem);
                            try
                            {
                                this.StudentItems.Clear();
                                var items = await DataStore2.GetItemsAsync(default(Guid), sTimeAppUserInfo.CurClient.UserName);
                                foreach (var item in items)
                                {
                                    this.StudentItems.Add(item);
                                }
                            }
                            catch (Exception)
                            {
                                // A failed refetch replaces Item with an empty record and leaves
                                // StudentItems partly filled.
                                this.Item = new sTime_T_Student();
                            }
                            finally
                            {
                                IsBusy = false;
                            }

                        }
                    }
                    catch
                    {

                    }
                });
            }
        }

        /// <summary>
        /// Unlinks the card passed as the command parameter by blanking ParentsPhone and IdDevice,
        /// so a fetch by the parent's UserName no longer returns it; the list is then refetched. A
        /// parameter that is not a sTime_T_Student returns early, and the finally block still
        /// clears IsBusy.
        /// </summary>
        public ICommand DeleteTagCommand
        {
            get
            {
                return new Command(async e =>
                {
                    try
                    {
                        var item = (e as sTime_T_Student);
                        if (item == null)
                            return;
                        item.ParentsPhone = "";
                        item.IdDevice = "";
                        await DataStore2.UpdateItemAsync(item);
                        this.StudentItems.Clear();
                        var items = await DataStore2.GetItemsAsync(default(Guid), sTimeAppUserInfo.CurClient.UserName);
                        foreach (var item2 in items)
                        {
                            this.StudentItems.Add(item2);
                        }
                    }
                    catch (Exception)
                    {
                        this.Item = new sTime_T_Student();
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                });
            }
        }

        /// <summary>
        /// Pops the current page without awaiting it, so the catch only sees exceptions thrown
        /// before PopAsync returns its task.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new Command(e =>
                {
                    try
                    {
                        App.Current.MainPage.Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }
        /// <summary>
        /// Marks the static session as logged out, clears Item, then pushes the startup screen on
        /// top of the current navigation stack. The role, user and IsAutoLogin entries in
        /// SecureStorage are left as they are.
        /// </summary>
        public ICommand LogoutCommand
        {
            get
            {
                return new Command(e =>
                {
                    try
                    {
                        sTimeAppUserInfo.LoginState = "Đã đăng xuất";
                        this.Item = new sTime_T_Student();
                        App.Current.MainPage.Navigation.PushAsync(new sTime_All_StartupScreenView());
                    }
                    catch (Exception ex)
                    {
                    }
                });
            }
        }
    }
}
