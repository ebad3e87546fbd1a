using System;
using System.Linq;
using elviZo.ViewModels;
using sApp.Favorite;
using sApp.Models;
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
        [Fact]
        public void ReportSystemCardOpensItsPage()
        {
            using var run = new Run().Start();
            run.Push(() => new sShop_ReportSystemView());
            run.Do("tap Báo cáo kinh doanh");
            Assert.IsType<sShop_CategorySystemView>(run.Page);
        }

        [Fact]
        public void ReturnOrderEditPageFollowsTheViewModelsBusyFlag()
        {
            using var run = new Run().Start();
            var page = run.Phone.OnMainThread(() => new sStore_ReturnOrderEditView());
            run.Push(() => page);
            var vm = run.Vm<sStore_ReturnOrderViewModel>();
            Assert.False(run.Phone.OnMainThread(() => vm.IsBusy));
            Assert.False(run.Phone.OnMainThread(() => page.IsBusy));
            Assert.True(run.Phone.OnMainThread(() => vm.IsBusy = true) && run.Phone.OnMainThread(() => page.IsBusy));
        }

        // A product or staff member added while a search is shown stays in the list the search reads.
        [Fact]
        public void AddedRowIsFoundByTheNextSearch()
        {
            using var run = new Run().Start();
            JalmeBexAppUserInfo.CurStore = new JalmeBex_T_Shop { Id = Guid.NewGuid(), IdBranch = Guid.NewGuid(), IdOrg = Guid.NewGuid() };
            try
            {
                var product = run.Phone.OnMainThread(() => new JalmeBex_ProductViewModel { SearchText = "Hàng" });
                run.Push(() => new ContentPage());
                run.Phone.OnMainThread(() => product.Item = new JalmeBex_T_Product { Name = "Hàng mới" });
                run.Execute(() => product.SaveCommand);
                run.Phone.OnMainThread(() => product.SearchText = "mới");
                Assert.Equal(new[] { "Hàng mới" }, run.Phone.OnMainThread(() => product.Items.Select(p => p.Name).ToArray()));

                var staff = run.Phone.OnMainThread(() => new JalmeBex_StaffViewModel());
                run.Execute(() => staff.LoadDataCommand);
                void AddStaff(string name)
                {
                    run.Push(() => new ContentPage());
                    run.Phone.OnMainThread(() => staff.Item = new JalmeBex_T_Staff { Name = name });
                    run.Execute(() => staff.SaveCommand);
                }
                AddStaff("Bình");
                run.Phone.OnMainThread(() => staff.SearchText = "An");
                AddStaff("Anh");
                run.Phone.OnMainThread(() => staff.SearchText = "");
                Assert.Equal(new[] { "Bình", "Anh" }, run.Phone.OnMainThread(() => staff.Items.Select(p => p.Name).ToArray()));
            }
            finally
            {
                JalmeBexAppUserInfo.CurStore = null;
            }
        }
    }
}
