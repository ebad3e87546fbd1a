using System;
using sApp.Favorite;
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
            using var run = new Run();
            run.Post("User", new { Id = Guid.Empty, Name = "nha1", Phone = "0911111111", Password = "456" });
            run.Start();
            sHomeAppUserInfo.CurUser = null;
            run.Phone.OnMainThread(() => Application.Current.MainPage.Navigation.PushAsync(new sHome_LoginView()));
            run.Do("type Số điện thoại 0911111111", "type Mật khẩu 654", "tap Đăng nhập");
            Assert.IsType<sHome_LoginView>(run.Page);
            Assert.Null(sHomeAppUserInfo.CurUser);

            run.Do("type Mật khẩu 456", "tap Đăng nhập");
            Assert.IsType<sHome_MainView>(run.Page);
            Assert.Equal("nha1", sHomeAppUserInfo.CurUser.Name);
        }
    }
}
