using System;
using System.Windows.Input;
using elviZo.Models;
using elviZo.ViewModels;
using sApp.ViewModels;
using Xunit;

namespace sApp.Tests
{
    // JalmeBex screens whose save or load fails (here: no current store, or an order without owner) tell the user, not
    // drop the error.
    [Collection("phone")]
    public class ErrorShownTests
    {
        // A province, vendor or repair job saved, or their list loaded with a stored row: the save tells that it failed,
        // and the load does not show the list empty as if there were no rows.
        [Fact]
        public void AFailedSaveOrListLoadIsTold()
        {
            using var run = new Run().Start();
            foreach (var controller in new[] { "Province", "Vendor", "AutoFixing" })
            {
                run.Post(controller, new { Id = Guid.Empty, Name = "Một" });
            }
            var province = run.Phone.OnMainThread(() => new JalmeBex_ProvinceViewModel());
            var vendor = run.Phone.OnMainThread(() => new JalmeBex_VendorViewModel());
            var job = run.Phone.OnMainThread(() => new JalmeBex_AutoFixingViewModel());
            foreach (var (save, load) in new (Func<ICommand>, Func<ICommand>)[] {
                (() => province.SaveCommand, () => province.LoadDataCommand),
                (() => vendor.SaveCommand, () => vendor.LoadDataCommand),
                (() => job.SaveCommand, () => job.LoadDataCommand) })
            {
                run.Execute(save);
                Assert.Contains("ALERT \"Lỗi\" \"Không lưu được dữ liệu.\"", run.Do("show"));
                run.Do("tap OK");
                run.Execute(load);
                Assert.Contains("ALERT \"Lỗi\"", run.Do("show"));
                run.Do("tap OK");
            }
        }

        [Fact]
        public void AFailedDuePartsLoadIsTold()
        {
            using var run = new Run().Start();
            var vm = run.Phone.OnMainThread(() => new JalmeBex_RptNextCareOnProductPartViewModel());
            run.Execute(() => vm.LoadMaintainDataCommand);
            Assert.Single(run.Phone.Notes, n => n.StartsWith("TOAST: "));
        }

        // The edit load of an order that has no owner lists its lines and tells the error.
        [Fact]
        public void AnOrderWithoutOwnerIsToldOnEditLoad()
        {
            using var run = new Run().Start();
            var order = run.Order("Receive", "S1", Run.Today, null, ("P1", 2));
            var vm = run.Phone.OnMainThread(() => new JalmeBex_Client_ReceiveOrderViewModel { SelectedItem = new JalmeBex_T_ReceiveOrder { Id = (Guid)order["Id"] } });
            run.Execute(() => vm.LoadEditDataCommand);
            Assert.Single(vm.DetailItems);
            Assert.Single(run.Phone.Notes, n => n.StartsWith("TOAST: "));
        }
    }
}
