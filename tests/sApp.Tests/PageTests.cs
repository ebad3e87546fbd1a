using System.Linq;
using sApp.ViewModels;
using sApp.Views;
using Xamarin.Forms;
using Xunit;

namespace sApp.Tests
{
    // Pages the start doesn't reach, pushed on the phone, and the lists behind them.
    [Collection("phone")]
    public class PageTests
    {
        static void Push(Run run, Page page)
        {
            run.Phone.OnMainThread(() => Application.Current.MainPage.Navigation.PushAsync(page));
            run.Phone.Settle();
        }

        [Fact]
        public void ReportSystemCardOpensItsPage()
        {
            using var run = new Run().Start();
            Push(run, run.Phone.OnMainThread(() => new sShop_ReportSystemView()));
            run.Do("tap Báo cáo kinh doanh");
            Assert.IsType<sShop_CategorySystemView>(run.Page);
        }

        [Fact]
        public void ReturnOrderEditPageFollowsTheViewModelsBusyFlag()
        {
            using var run = new Run().Start();
            var page = run.Phone.OnMainThread(() => new sStore_ReturnOrderEditView());
            Push(run, page);
            var vm = run.Vm<sStore_ReturnOrderViewModel>();
            Assert.False(run.Phone.OnMainThread(() => vm.IsBusy));
            Assert.False(run.Phone.OnMainThread(() => page.IsBusy));
            Assert.True(run.Phone.OnMainThread(() => vm.IsBusy = true) && run.Phone.OnMainThread(() => page.IsBusy));
        }
    }
}
