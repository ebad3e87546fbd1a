using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;
using elviZo.ViewModels;
using sApp.Favorite;
using sApp.Models;
using sApp.Mvvm;
using sApp.ViewModels;
using sApp.Views;
using Xunit;

namespace sApp.Tests
{
    // The JalmeBex tag screens: scanning a tag's code, installing it, starting its maintenance.
    [Collection("phone")]
    public class TagTests
    {
        const string Code = "MAYLOCXXXXXXXX000123";

        // A scanned code is the kind code (six characters) and the serial (fourteen): a new tag takes its kind and the
        // kind's default parts from it, and installing a stored tag whose code starts with its kind code is saved,
        // replacing that tag's part and material rows only.
        [Fact]
        public void AScannedCodeGivesTheTagItsKind()
        {
            using var run = new Run();
            var shop = Guid.NewGuid();
            var tag = run.Post("Tag", new { Id = Guid.Empty, Tag = Code, ProductKindCode = "MAYLOC", IsOutput = false });
            run.Post("ProductPartOnTag", new { Id = Guid.Empty, Tag = Code, IdShop = shop, ProductPartCode = "LOI1" });
            run.Post("ProductPartOnTag", new { Id = Guid.Empty, Tag = "KHACXXXXXXXXXX000999", IdShop = shop, ProductPartCode = "LOI1" });
            run.Post("ProductMaterialOnTag", new { Id = Guid.Empty, Tag = Code, IdShop = shop });
            run.Post("ProductMaterialOnTag", new { Id = Guid.Empty, Tag = "KHACXXXXXXXXXX000999", IdShop = shop });
            run.Start();
            var kind = Guid.NewGuid();
            run.Phone.OnMainThread(() =>
            {
                JalmeBexAppUserInfo.CurUser = new JalmeBex_T_User();
                JalmeBexAppUserInfo.CurStore = new JalmeBex_T_Shop { Id = shop };
                JalmeBexAppUserInfo.ProductKind["MAYLOC"] = new JalmeBex_T_ProductKind { Id = kind, Code = "MAYLOC", Name = "Máy lọc" };
                JalmeBexAppUserInfo.ProductPartOnKindItems = new ObservableCollection<JalmeBex_T_ProductPartOnKind> { new JalmeBex_T_ProductPartOnKind { ProductKindCode = "MAYLOC", ProductPartCode = "LOI1" } };
                return 0;
            });
            var setup = run.Phone.OnMainThread(() => new JalmeBex_ProductSetupViewModel());
            var asign = run.Phone.OnMainThread(() => new JalmeBex_TagAsignViewModel());
            var stock = run.Phone.OnMainThread(() => new JalmeBex_ProductStockViewModel());
            (string, Guid?, string, int) Scan(Func<ICommand> command, Func<JalmeBex_T_Tag> item, Func<int> parts)
            {
                run.Execute(command);
                run.Do("scan MAYLOCXXXXXXXX000456");
                return run.Phone.OnMainThread(() => (item().ProductKindCode, item().IdProductKind, item().ProductKindName, parts()));
            }
            var expected = ("MAYLOC", (Guid?)kind, "Máy lọc", 1);
            Assert.Equal(expected, Scan(() => setup.ScanQR2TagAsignCommand, () => setup.SelectedItem, () => setup.ProductPartOnKindItems.Count));
            Assert.Equal(expected, Scan(() => asign.ScanQR2TagAsignCommand, () => asign.SelectedItem, () => asign.ProductPartOnKindItems.Count));
            Assert.Equal(expected, Scan(() => stock.ScanQR2TagAsignCommand, () => stock.SelectedItem, () => stock.ProductPartOnKindItems.Count));

            var check = run.Phone.OnMainThread(() => new JalmeBex_TagCheckViewModel());
            run.Execute(() => check.ScanQR4TagCheckingCommand);
            run.Do("scan " + Code);
            run.Execute(() => check.SaveInstallCommand);
            Assert.True((bool)run.Send(HttpMethod.Get, "Tag/" + tag["Id"])["IsOutput"]);
            foreach (var rows in new[] { "ProductPartOnTag", "ProductMaterialOnTag" })
            {
                Assert.Equal(new[] { "KHACXXXXXXXXXX000999", Code }, run.Send(HttpMethod.Get, rows).Select(r => (string)r["Tag"]).OrderBy(t => t));
            }
        }

        // A tag with no phase yet, scanned or typed, starts in the phase of order 1 that names a product or part, not in
        // a later phase that names a part; its first due date counts from its assignment.
        [Fact]
        public void ATagWithNoPhaseStartsInTheFirstPhase()
        {
            using var run = new Run();
            run.Post("MaintainPhase", new { Id = Guid.Empty, Name = "Đợt 2", PhaseOrder = 2, NextMaintainDays = 60, IdProductPart = Guid.NewGuid(), IsLastMaintainTimeInCircle = true });
            run.Post("MaintainPhase", new { Id = Guid.Empty, Name = "Đợt 1", PhaseOrder = 1, NextMaintainDays = 30, IdProduct = Guid.NewGuid(), IsLastMaintainTimeInCircle = false });
            run.Post("Tag", new { Id = Guid.Empty, Tag = Code, TagAsignDate = Run.Today });
            run.Start();
            ScannedAndTypedTagIsIn(run, ("Đợt 1", Run.Today.AddDays(30)));
        }

        // A tag whose phase is not flagged last but has no phase of the next order, scanned or typed, stays in its
        // phase with its due date, as a tag whose phase is not listed does; the scan does not crash the app.
        [Fact]
        public void ATagWhosePhaseHasNoSuccessorStaysInIt()
        {
            using var run = new Run();
            var phase = run.Post("MaintainPhase", new { Id = Guid.Empty, Name = "Đợt 1", PhaseOrder = 1, NextMaintainDays = 30, IsLastMaintainTimeInCircle = false });
            run.Post("Tag", new { Id = Guid.Empty, Tag = Code, IdLastMaintainPhase = phase["Id"], LastMaintainPhaseName = "Đợt 1", LastMaintainDate = Run.Today });
            run.Start();
            ScannedAndTypedTagIsIn(run, ("Đợt 1", Run.Today));
        }

        // The maintenance screen's scan and its typed lookup each leave the tag in the expected phase with its due date.
        static void ScannedAndTypedTagIsIn(Run run, (string, DateTime?) expected)
        {
            var scan = run.Phone.OnMainThread(() => new JalmeBex_MaintainViewModel());
            run.Execute(() => scan.ScanQR4MaintainCommand);
            run.Do("scan " + Code);
            Assert.Equal(expected, run.Phone.OnMainThread(() => (scan.SelectedTagItem.LastMaintainPhaseName, scan.SelectedTagItem.LastMaintainDate)));

            var search = run.Phone.OnMainThread(() => new JalmeBex_MaintainViewModel());
            run.Phone.OnMainThread(() => search.SelectedTagItem.Tag = Code);
            run.Execute(() => search.SearchQR4MaintainCommand);
            Assert.Equal(expected, run.Phone.OnMainThread(() => (search.SelectedTagItem.LastMaintainPhaseName, search.SelectedTagItem.LastMaintainDate)));
        }

        // Tags read for a stock input, the list cleared, then one of them read again: the receive order holds that tag
        // once, on both tag-check view models, not the tags of the list before the clear nor none.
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
            var check = run.Phone.OnMainThread(() => new JalmeBex_TagCheckViewModel { PageTitle = "Nhập kho sản phẩm" });
            var client = run.Phone.OnMainThread(() => new JalmeBex_Client_TagCheckViewModel { PageTitle = "Nhập kho sản phẩm" });
            foreach (var (vm, clear, save) in new (ViewModelBase, Func<ICommand>, Func<ICommand>)[] {
                (check, () => check.ClearTagForInputCommand, () => check.SaveStockInputCommand),
                (client, () => client.ClearTagForInputCommand, () => client.SaveStockInputCommand) })
            {
                // Fresh tags each time: the tags already read are kept in a static.
                var (a, b) = (Guid.NewGuid().ToString("N")[..9], Guid.NewGuid().ToString("N")[..9]);
                run.Post("Tag", new { Id = Guid.Empty, Tag = a });
                run.Post("Tag", new { Id = Guid.Empty, Tag = b });
                run.Phone.OnMainThread(() => { vm.UpdateIn(); return 0; });
                Read(run, vm, a + "," + b);
                run.Execute(clear);
                Read(run, vm, a);
                run.Execute(save);
                vm.UpdateOut();
                var order = run.Send(HttpMethod.Get, "ReceiveOrder").Last();
                Assert.Equal(new[] { a }, run.Send(HttpMethod.Get, "ReceiveOrderDetailEx").Where(l => (string)l["IdReceiveOrder"] == (string)order["Id"]).Select(l => (string)l["Tag"]));
            }
        }

        // A tag read on the stock input page, then one read on the stock move page, each sizes the product list by the
        // list it joined, not by the stock-count list.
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
            run.Push(() => new JalmeBex_ProductStockInputView());
            Read(run, vm, "E2801160600002000000123");
            Assert.Equal((1, (double?)68), run.Phone.OnMainThread(() => (vm.InputItems.Count, vm.ProductRowHeight)));
            run.Push(() => new JalmeBex_ProductStockMoveView());
            Read(run, vm, "E2801160600002000000456");
            Assert.Equal((1, (double?)68), run.Phone.OnMainThread(() => (vm.StoreMoveItems.Count, vm.ProductRowHeight)));
        }

        // The handheld reader's trigger pressed and released while it reads the given tags.
        static void Read(Run run, ViewModelBase vm, string tags)
        {
            Environment.SetEnvironmentVariable("SAPP_RFID_TAGS", tags);
            run.Phone.OnMainThread(() => { vm.HHTriggerEvent(true); vm.HHTriggerEvent(false); return 0; });
            Environment.SetEnvironmentVariable("SAPP_RFID_TAGS", null);
            run.Phone.Settle();
        }
    }
}
