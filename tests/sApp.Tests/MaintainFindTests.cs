using System;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using sApp.Views;
using Xunit;

namespace sApp.Tests
{
    [Collection("phone")]
    public class MaintainFindTests
    {
        // A tag the reader reads on the stock input page, then one read on the stock move page, each sizes the product list
        // by the list it joined, not by the stock-count list (find 62).
        [Fact]
        public void ATagReadOnAStockPageSizesItsList()
        {
            using var run = new Run();
            run.Post("Tag", new { Id = Guid.Empty, Tag = "000000123" });
            run.Post("Tag", new { Id = Guid.Empty, Tag = "000000456" });
            run.Start();
            run.Phone.OnMainThread(() => JalmeBexAppUserInfo.CurUser = new JalmeBex_T_User());
            run.Execute(() => run.Vm<JalmeBex_ExtraViewModel>().LoadDataCommand);
            var vm = run.Vm<JalmeBex_TagAsignViewModel>();
            (int, double?) Read(string tag, Func<int> listed)
            {
                Environment.SetEnvironmentVariable("SAPP_RFID_TAGS", "E2801160600002" + tag);
                run.Phone.OnMainThread(() => { vm.HHTriggerEvent(true); vm.HHTriggerEvent(false); return 0; });
                Environment.SetEnvironmentVariable("SAPP_RFID_TAGS", null);
                run.Phone.Settle();
                return run.Phone.OnMainThread(() => (listed(), vm.ProductRowHeight));
            }
            run.Push(() => new JalmeBex_ProductStockInputView());
            Assert.Equal((1, (double?)68), Read("000000123", () => vm.InputItems.Count));
            run.Push(() => new JalmeBex_ProductStockMoveView());
            Assert.Equal((1, (double?)68), Read("000000456", () => vm.StoreMoveItems.Count));
        }
    }
}
