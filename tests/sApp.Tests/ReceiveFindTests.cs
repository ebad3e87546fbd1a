using System;
using System.Net.Http;
using elviZo.Models;
using elviZo.ViewModels;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using Xunit;

namespace sApp.Tests
{
    // Editing a saved receive order: the edit sheet's options, and what the save keeps of the order.
    [Collection("phone")]
    public class ReceiveFindTests
    {
        // The sLaundry client's order list: an edited order keeps its number and dates.
        [Fact]
        public void EditSaveKeepsTheOrdersNumberAndDate()
        {
            using var run = new Run();
            var order = run.Order("Receive", "N1", Run.Yesterday, run.Id, ("P1", 5));
            run.Start().SignIn();
            run.Do("tap Mở rộng", "tap Quản lý đơn hàng", "tap Quản lý đơn giao hàng bẩn", "hold N1");
            var vm = run.Vm<sStore_Client_ReceiveOrderViewModel>();
            sStoreAppUserInfo.CurUser = new sStore_T_User();
            try
            {
                run.Execute(() => vm.EditCommand);
                run.Execute(() => vm.LoadEditDataCommand);
                run.Execute(() => vm.ChooseEditActionCommand);
                run.Do("tap Ghi nhận đơn hàng");
                Assert.Contains("TOAST: Ghi nhận đơn hàng thành công", run.Phone.Notes);
            }
            finally
            {
                sStoreAppUserInfo.CurUser = null;
            }
            var saved = run.Send(HttpMethod.Get, "ReceiveOrder/" + order["Id"]);
            Assert.Equal(("N1", Run.Yesterday.ToString("dd-MM-yyyy HH:mm:ss")), ((string)saved["OrderNo"], (string)saved["OrderDateEx"]));
        }

        // The JalmeBex purchase-order edit page offers print and pay, which saves the edit under the order's own number.
        [Fact]
        public void EditSheetOffersPrintAndPay()
        {
            using var run = new Run();
            var order = run.Order("Receive", "N1", Run.Yesterday, Guid.NewGuid(), ("P1", 5));
            run.Start();
            JalmeBexAppUserInfo.CurUser = new JalmeBex_T_User();
            JalmeBexAppUserInfo.CurStore = new JalmeBex_T_Shop { Id = Guid.NewGuid() };
            var vm = run.Vm<JalmeBex_ReceiveOrderViewMode>();
            run.Phone.OnMainThread(() => vm.SelectedItem = order.ToObject<JalmeBex_T_ReceiveOrder>());
            run.Execute(() => vm.EditCommand);
            run.Execute(() => vm.LoadEditDataCommand);
            run.Execute(() => vm.ChooseEditActionCommand);
            run.Do("tap In phiếu và thanh toán");
            Assert.Equal("Chỉnh sửa đơn hàng mua", run.Phone.OnMainThread(() => vm.PageTitle));
            var saved = run.Send(HttpMethod.Get, "ReceiveOrder/" + order["Id"]);
            Assert.Equal(("N1", Run.Yesterday.ToString("dd-MM-yyyy HH:mm:ss")), ((string)saved["OrderNo"], (string)saved["OrderDateEx"]));
        }
    }
}
