using System;
using elviZo.Models;
using elviZo.ViewModels;
using sApp.ViewModels;
using Xunit;

namespace sApp.Tests
{
    // JalmeBex lists, edit loads and saves that fail (here: no current store, or an order without owner) tell the user.
    [Collection("phone")]
    public class ErrorFindTests
    {
        // Find 57, and the same load in the vendor and repair-job lists: a stored row and no current store.
        [Fact]
        public void AFailedListLoadIsTold()
        {
            using var run = new Run().Start();
            foreach (var controller in new[] { "Province", "Vendor", "AutoFixing" })
            {
                run.Post(controller, new { Id = Guid.Empty, Name = "Một" });
            }
            var province = run.Phone.OnMainThread(() => new JalmeBex_ProvinceViewModel());
            run.Execute(() => province.LoadDataCommand);
            Assert.Contains("ALERT \"Lỗi\"", run.Do("show"));
            run.Do("tap OK");
            var vendors = run.Phone.OnMainThread(() => new JalmeBex_VendorViewModel());
            run.Execute(() => vendors.LoadDataCommand);
            Assert.Contains("ALERT \"Lỗi\"", run.Do("show"));
            run.Do("tap OK");
            var jobs = run.Phone.OnMainThread(() => new JalmeBex_AutoFixingViewModel());
            run.Execute(() => jobs.LoadDataCommand);
            Assert.Contains("ALERT \"Lỗi\"", run.Do("show"));
        }

        // Find 59: the edit load of an order that has no owner.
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

        // Finds 60 and 64: a new vendor or repair job saved with no current store.
        [Fact]
        public void AFailedVendorOrRepairJobSaveIsTold()
        {
            using var run = new Run().Start();
            var vendor = run.Phone.OnMainThread(() => new JalmeBex_VendorViewModel());
            run.Execute(() => vendor.SaveCommand);
            Assert.Contains("ALERT \"Lỗi\" \"Không lưu được dữ liệu.\"", run.Do("show"));
            run.Do("tap OK");
            var job = run.Phone.OnMainThread(() => new JalmeBex_AutoFixingViewModel());
            run.Execute(() => job.SaveCommand);
            Assert.Contains("ALERT \"Lỗi\" \"Không lưu được dữ liệu.\"", run.Do("show"));
        }
    }
}
