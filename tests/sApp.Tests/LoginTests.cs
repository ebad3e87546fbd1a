/*
 * These tests sign in and out through the phone. Rows are posted to the backend before Run.Start.
 * Typed and tapped commands then go through Run.Do, which fails the test on any crash screen. Each
 * test ends by checking the top page or the whole navigation stack, and the app's static current
 * user.
 */
using System;
using System.Linq;
using sApp.Favorite;
using sApp.ViewModels;
using sApp.Views;
using Xamarin.Forms;
using Xunit;

namespace sApp.Tests
{
    // Signing in and out of the other apps' pages.
    [Collection("phone")]
    public class LoginTests
    {
        // The sHome sign-in page opens the main view only for a stored user with the right password.
        [Fact]
        public void HomeSignInOpensTheMainViewOnlyWithTheRightPassword()
        {
            // The sign-in page can only find this user because it is stored in the backend, next
            // to the customer that Run's constructor always stores.
            using var run = new Run();
            run.Post("User", new { Id = Guid.Empty, Name = "nha1", Phone = "0911111111", Password = "456" });
            run.Start();
            // Run.Dispose does not reset sHomeAppUserInfo.CurUser, so a user left by an earlier
            // test is cleared here. Otherwise the Assert.Null below would test that leftover user
            // rather than the failed sign-in.
            sHomeAppUserInfo.CurUser = null;
            run.Push(() => new sHome_LoginView());
            // The password typed here, 654, differs from the stored 456, so the sign-in page must
            // stay on top with no user set.
            run.Do("type Số điện thoại 0911111111", "type Mật khẩu 654", "tap Đăng nhập");
            Assert.IsType<sHome_LoginView>(run.Page);
            Assert.Null(sHomeAppUserInfo.CurUser);

            // Only the password is typed again; the phone field still holds 0911111111 from the
            // first attempt.
            run.Do("type Mật khẩu 456", "tap Đăng nhập");
            Assert.IsType<sHome_MainView>(run.Page);
            Assert.Equal("nha1", sHomeAppUserInfo.CurUser.Name);
        }

        // Logging out of the sShop staff or customer pages goes back to the sign-in page under them, with no
        // signed-in page left to go back to and no current user.
        [Fact]
        public void ShopLogoutReturnsToTheSignInPageAndDropsTheUser()
        {
            using var run = new Run();
            run.Post("Shop", new { Id = Guid.Empty, Code = "CH1", Name = "Cửa hàng 1" });
            run.Post("User", new { Id = Guid.Empty, Name = "quanly", Phone = "0922222222", Password = "789", UserGroup = "Quản trị hệ thống" });
            // The customer account is tied to the customer Run's constructor stored, through
            // IdCustomer = run.Id.
            run.Post("User", new { Id = Guid.Empty, Name = "khach", Phone = "0933333333", Password = "321", UserGroup = "Khách hàng", IdCustomer = run.Id, Customer = "Khách 1" });
            run.Start();
            run.Execute(() => new sShop_All_StartupViewModel().GotoShopCommand);
            run.Do("show", "select Cửa hàng 0", "type Số điện thoại 0922222222", "type Mật khẩu 789", "tap Đăng nhập");
            Assert.IsType<sShop_MainView>(run.Page);
            Assert.Equal("quanly", sShopAppUserInfo.CurUser.Name);

            run.Do("tap Mở rộng", "tap Đăng xuất");
            // The stack is read through Phone.OnMainThread, like every other access to the app's
            // pages. After logout only the staff sign-in page, sShop_LoginView, is left above the
            // sStore client sign-in page.
            Assert.Equal(new[] { typeof(sStore_Client_LoginView), typeof(sShop_LoginView) }, run.Phone.OnMainThread(() => Application.Current.MainPage.Navigation.NavigationStack.Select(p => p.GetType()).ToList()));
            Assert.Null(sShopAppUserInfo.CurUser);

            run.Execute(() => new sShop_All_StartupViewModel().GotoClientCommand);
            run.Do("show", "type Số điện thoại 0933333333", "type Mật khẩu 321", "tap Đăng nhập");
            Assert.IsType<sShop_Client_MainView>(run.Page);
            Assert.Equal("khach", sShopAppUserInfo.CurUser.Name);

            run.Do("tap Tài khoản", "tap Đăng xuất");
            // Logging out of the client page removes only the signed-in page. The client sign-in
            // page stays pushed above the staff one from the first half.
            Assert.Equal(new[] { typeof(sStore_Client_LoginView), typeof(sShop_LoginView), typeof(sShop_Client_LoginView) }, run.Phone.OnMainThread(() => Application.Current.MainPage.Navigation.NavigationStack.Select(p => p.GetType()).ToList()));
            Assert.Null(sShopAppUserInfo.CurUser);
        }
    }
}
