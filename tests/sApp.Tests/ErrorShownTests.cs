using elviZo.ViewModels;
using sApp.ViewModels;
using Xunit;

namespace sApp.Tests
{
    // JalmeBex screens whose save or load fails (here: no current store) tell the user, not drop the error.
    [Collection("phone")]
    public class ErrorShownTests
    {
        [Fact]
        public void AFailedProvinceSaveIsTold()
        {
            using var run = new Run().Start();
            var vm = run.Phone.OnMainThread(() => new JalmeBex_ProvinceViewModel());
            run.Execute(() => vm.SaveCommand);
            Assert.Contains("ALERT \"Lỗi\" \"Không lưu được dữ liệu.\"", run.Do("show"));
        }

        [Fact]
        public void AFailedDuePartsLoadIsTold()
        {
            using var run = new Run().Start();
            var vm = run.Phone.OnMainThread(() => new JalmeBex_RptNextCareOnProductPartViewModel());
            run.Execute(() => vm.LoadMaintainDataCommand);
            Assert.Single(run.Phone.Notes, n => n.StartsWith("TOAST: "));
        }
    }
}
