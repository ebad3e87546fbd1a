/*
 * These tests reach pages and view models that the app's start never opens. Each test pushes a
 * page or builds a view model on the main thread and runs commands through Run.Execute, which lets
 * the phone settle. It then checks the top page, the view model, or rows read back from the
 * backend with Run.Send. Run.Vm gives the instance registered in DependencyService, so commands
 * and assertions use the same object.
 */
using System;
using System.Linq;
using System.Net.Http;
using elviZo.Models;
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
        /// <summary>
        /// Tapping the "Báo cáo kinh doanh" card must leave sShop_CategorySystemView on top of the
        /// stack.
        /// </summary>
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
            // The page is built on the main thread before it is pushed, so the test keeps a
            // reference to compare its IsBusy with the view model's.
            var page = run.Phone.OnMainThread(() => new sStore_ReturnOrderEditView());
            run.Push(() => page);
            var vm = run.Vm<sStore_ReturnOrderViewModel>();
            Assert.False(run.Phone.OnMainThread(() => vm.IsBusy));
            Assert.False(run.Phone.OnMainThread(() => page.IsBusy));
            // The && evaluates the page only after the assignment returns true, so this checks
            // that setting vm.IsBusy is reflected on the page.
            Assert.True(run.Phone.OnMainThread(() => vm.IsBusy = true) && run.Phone.OnMainThread(() => page.IsBusy));
        }

        // A product or staff member added while a search is shown stays in the list the search reads.
        [Fact]
        public void AddedRowIsFoundByTheNextSearch()
        {
            using var run = new Run().Start();
            // CurStore is a static the view models read; Run.Dispose clears it after the test.
            JalmeBexAppUserInfo.CurStore = new JalmeBex_T_Shop { Id = Guid.NewGuid(), IdBranch = Guid.NewGuid(), IdOrg = Guid.NewGuid() };
            var product = run.Phone.OnMainThread(() => new JalmeBex_ProductViewModel());
            run.Execute(() => product.LoadDataCommand);
            void AddProduct(string name)
            {
                run.Push(() => new ContentPage());
                run.Phone.OnMainThread(() => product.Item = new JalmeBex_T_Product { Name = name });
                run.Execute(() => product.SaveCommand);
            }
            AddProduct("Hàng cũ");
            // The filter "Hàng" is set between the two saves, so the second product is added while
            // a search is shown.
            run.Phone.OnMainThread(() => product.SearchText = "Hàng");
            AddProduct("Hàng mới");
            run.Phone.OnMainThread(() => product.SearchText = "mới");
            // "mới" matches only the second name; switching back to "Hàng" must give both names in
            // the order they were saved.
            Assert.Equal(new[] { "Hàng mới" }, run.Phone.OnMainThread(() => product.Items.Select(p => p.Name).ToArray()));
            run.Phone.OnMainThread(() => product.SearchText = "Hàng");
            Assert.Equal(new[] { "Hàng cũ", "Hàng mới" }, run.Phone.OnMainThread(() => product.Items.Select(p => p.Name).ToArray()));

            var staff = run.Phone.OnMainThread(() => new JalmeBex_StaffViewModel());
            run.Execute(() => staff.LoadDataCommand);
            void AddStaff(string name)
            {
                run.Push(() => new ContentPage());
                run.Phone.OnMainThread(() => staff.Item = new JalmeBex_T_Staff { Name = name });
                run.Execute(() => staff.SaveCommand);
            }
            AddStaff("Bình");
            // "Anh" is saved while the list is filtered by "An". Clearing the search must then
            // show both staff names in save order.
            run.Phone.OnMainThread(() => staff.SearchText = "An");
            AddStaff("Anh");
            run.Phone.OnMainThread(() => staff.SearchText = "");
            Assert.Equal(new[] { "Bình", "Anh" }, run.Phone.OnMainThread(() => staff.Items.Select(p => p.Name).ToArray()));
        }

        [Fact]
        public void SavedLinesGoToTheChosenPromotion()
        {
            using var run = new Run();
            var shop = Guid.NewGuid();
            // The promotion's IdShop matches the CurStore set below, which is how the page's load
            // finds it.
            var promotion = run.Post("Promotion", new { Id = Guid.Empty, Name = "KM1", IdShop = shop });
            run.Start();
            JalmeBexAppUserInfo.CurStore = new JalmeBex_T_Shop { Id = shop };
            run.Push(() => new JalmeBex_PromotionView());
            var vm = run.Vm<JalmeBex_PromotionViewModel>();
            run.Execute(() => vm.LoadDataCommand);
            run.Do("hold KM1");
            // Run.Product stores P1 the first time it is named. The lambda returns 0 only because
            // OnMainThread takes a function with a result.
            run.Phone.OnMainThread(() => { vm.PromotionDetails.Add(new JalmeBex_T_PromotionDetail { IdProduct = Guid.Parse(run.Product("P1")), Quantity = 1 }); return 0; });
            run.Execute(() => vm.ChooseActionCommand);
            run.Do("tap Lưu chương trình");
            // After saving there must still be exactly one promotion, the chosen one. Every stored
            // detail line must point at it.
            Assert.Equal(new[] { (string)promotion["Id"] }, run.Send(HttpMethod.Get, "Promotion").Select(p => (string)p["Id"]));
            Assert.Equal(new[] { (string)promotion["Id"] }, run.Send(HttpMethod.Get, "PromotionDetail").Select(p => (string)p["IdPromotion"]));
        }

        // The purchase-order edit sheet offers print and pay, which saves the edit under the order's own number and date.
        [Fact]
        public void EditedPurchaseOrderIsPrintedAndPaid()
        {
            using var run = new Run();
            // The purchase order is numbered N1, dated yesterday at 08:00, and has one line of 5 ×
            // P1 for a fresh owner id.
            var order = run.Order("Receive", "N1", Run.Yesterday, Guid.NewGuid(), ("P1", 5));
            run.Start();
            JalmeBexAppUserInfo.CurUser = new JalmeBex_T_User();
            JalmeBexAppUserInfo.CurStore = new JalmeBex_T_Shop { Id = Guid.NewGuid() };
            var vm = run.Vm<JalmeBex_ReceiveOrderViewMode>();
            // The posted order's JSON becomes the selected item through ToObject, as if it had
            // been picked from the list.
            run.Phone.OnMainThread(() => vm.SelectedItem = order.ToObject<JalmeBex_T_ReceiveOrder>());
            run.Execute(() => vm.EditCommand);
            run.Execute(() => vm.LoadEditDataCommand);
            run.Execute(() => vm.ChooseEditActionCommand);
            run.Do("tap In phiếu và thanh toán");
            Assert.Equal("Chỉnh sửa đơn hàng mua", run.Phone.OnMainThread(() => vm.PageTitle));
            var saved = run.Send(HttpMethod.Get, "ReceiveOrder/" + order["Id"]);
            // Run.Order stored OrderDateEx as "dd-MM-yyyy HH:mm:ss". After the edit it must read
            // back the same, ending in " 08:00:00" because Run.Yesterday is a day before today at
            // 08:00.
            Assert.Equal(("N1", Run.Yesterday.ToString("dd-MM-yyyy HH:mm:ss")), ((string)saved["OrderNo"], (string)saved["OrderDateEx"]));
        }
    }
}
