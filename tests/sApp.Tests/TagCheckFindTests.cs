using System;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;
using elviZo.ViewModels;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm;
using sApp.ViewModels;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace sApp.Tests
{
    // The tag-check screens: reading tags for a stock input and scanning a tag's code.
    [Collection("phone")]
    public class TagCheckFindTests
    {
        // Tags read in input mode, the list cleared, then one of them read again: the receive order holds that tag once,
        // on both tag-check view models, not the tags of the list before the clear nor none.
        [Fact]
        public void AStockInputPostsTheTagsReadSinceTheClear()
        {
            using var run = new Run();
            run.Start();
            run.Phone.OnMainThread(() =>
            {
                JalmeBexAppUserInfo.CurUser = new JalmeBex_T_User();
                JalmeBexAppUserInfo.CurStore = new JalmeBex_T_Shop { Id = Guid.NewGuid() };
                return BindableBase.rfidModel ??= new sApp.Model.RfidModel();
            });
            void Input(ViewModelBase vm, Func<ICommand> clear, Func<ICommand> save)
            {
                // Fresh tags each time: the read sets are statics.
                var (a, b) = (Guid.NewGuid().ToString("N")[..9], Guid.NewGuid().ToString("N")[..9]);
                run.Post("Tag", new { Id = Guid.Empty, Tag = a });
                run.Post("Tag", new { Id = Guid.Empty, Tag = b });
                void Read(string tags)
                {
                    Environment.SetEnvironmentVariable("SAPP_RFID_TAGS", tags);
                    run.Phone.OnMainThread(() => { vm.HHTriggerEvent(true); vm.HHTriggerEvent(false); return 0; });
                    run.Phone.Settle();
                }
                try
                {
                    run.Phone.OnMainThread(() => { vm.UpdateIn(); return 0; });
                    Read(a + "," + b);
                    run.Execute(clear);
                    Read(a);
                    run.Execute(save);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("SAPP_RFID_TAGS", null);
                    vm.UpdateOut();
                }
                var order = run.Send(HttpMethod.Get, "ReceiveOrder").Last();
                Assert.Equal(new[] { a }, run.Send(HttpMethod.Get, "ReceiveOrderDetailEx").Where(l => (string)l["IdReceiveOrder"] == (string)order["Id"]).Select(l => (string)l["Tag"]));
            }
            var check = run.Phone.OnMainThread(() => new JalmeBex_TagCheckViewModel { PageTitle = "Nhập kho sản phẩm" });
            Input(check, () => check.ClearTagForInputCommand, () => check.SaveStockInputCommand);
            var client = run.Phone.OnMainThread(() => new JalmeBex_Client_TagCheckViewModel { PageTitle = "Nhập kho sản phẩm" });
            Input(client, () => client.ClearTagForInputCommand, () => client.SaveStockInputCommand);
        }

        // The scanner reports the same code twice before its page closes: one page is popped, the calling page stays.
        [Fact]
        public void ARepeatedScanClosesOnlyTheScanner()
        {
            using var run = new Run();
            const string code = "MAYLOCXXXXXXXX000123";
            run.Post("Tag", new { Id = Guid.Empty, Tag = code });
            run.Start();
            run.Phone.OnMainThread(() => JalmeBexAppUserInfo.CurStore = new JalmeBex_T_Shop { Id = Guid.NewGuid() });
            var caller = new ContentPage();
            run.Push(() => caller);
            var check = run.Phone.OnMainThread(() => new JalmeBex_TagCheckViewModel());
            run.Execute(() => check.ScanQR4TagCheckingCommand);
            run.Phone.OnMainThread(() => { var scanner = (ZXingScannerPage)run.Page; scanner.Scan(code); scanner.Scan(code); return 0; });
            run.Phone.Settle();
            Assert.Same(caller, run.Page);
            Assert.Equal(code, run.Phone.OnMainThread(() => check.SelectedItem.Tag));
        }
    }
}
