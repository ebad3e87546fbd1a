/*
 * These tests push JalmeBex pages on the phone. A "show" command renders the screen as text, and
 * the tests assert on that text or on the view model from Run.Vm. Rows are filled in directly on
 * the main thread with Products(). DoubleTap sends the gesture to the row's GesturesContentView
 * itself, because no command can produce it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Host;
using sApp.Models;
using sApp.ViewModels;
using sApp.Views;
using XLabs.Forms.Controls;
using Xunit;

namespace sApp.Tests
{
    // JalmeBex pages pushed on the phone: what their lists show and what touching their rows does.
    [Collection("phone")]
    public class ViewTests
    {
        [Fact]
        public void DashboardShowsTheBestSellersInTheirOwnSection()
        {
            // P1 is stored but never ordered. P2 is returned three times by Run's customer, so
            // only P2 should show among the best sellers.
            using var run = new Run();
            run.Post("Product", new { Id = Guid.Empty, Code = "P1", Name = "Hàng P1", PriceOut = 9000, PriceOutOld = 10000 });
            run.Post("Product", new { Id = Guid.Empty, Code = "P2", Name = "Hàng P2", PriceOut = 5000, PriceOutOld = 6000 });
            run.Order("Return", "X1", Run.Today, run.Id, ("P2", 3));
            run.Start().Push(() => new JalmeBex_Client_DashboardView());
            run.Do("show");
            // The section is expanded on the page's binding context itself. The second "show" then
            // renders it.
            run.Phone.OnMainThread(() => ((ViewModelBase)run.Page.BindingContext).IsBExpanded = true);
            var screen = run.Do("show");
            // The expected text includes the screen dump's indentation and the price 5000 written
            // as "5.000", so changing the nesting of the row breaks this match.
            Assert.Contains("Label \"Hàng P2\"\n                        Label \"Giá bán: 5.000\"\n", screen);
            Assert.DoesNotContain("Hàng P1", screen);
        }

        [Fact]
        public void LongPressAndDoubleTapKeepTheCartTotalWithTheTickedRows()
        {
            using var run = new Run().Start();
            run.Push(() => new JalmeBex_Client_ProductChooseView());
            run.Do("show");
            var vm = run.Vm<elviZo.ViewModels.JalmeBex_Client_ProductViewModel>();
            run.Phone.OnMainThread(() => vm.Items = Products());
            // Holding two rows ticks both, giving a cart quantity of "2".
            run.Do("hold Hàng A", "hold Hàng B");
            Assert.Equal("2", vm.AddCartQuantity);
            // A double tap on C leaves it the only ticked row, and A and B unticked with no quantity.
            DoubleTap(run, "Hàng C");
            Assert.Equal("0", vm.AddCartQuantity);
            // Items[0] is "Hàng A", ticked before the double tap on C.
            Assert.Equal("0", vm.Items[0].QuantityEx);
            run.Do("hold Hàng A");
            Assert.Equal("1", vm.AddCartQuantity);
        }

        [Fact]
        public void DoubleTapOnTheChooseOnePageBlanksTheOtherRowsTicks()
        {
            using var run = new Run().Start();
            run.Push(() => new elviZo.Views.JalmeBex_ProductChooseOneView("Mẫu in"));
            run.Do("show");
            var vm = run.Vm<elviZo.ViewModels.JalmeBex_ProductViewModel>();
            run.Phone.OnMainThread(() => vm.Items = Products());
            run.Do("hold Hàng A");
            DoubleTap(run, "Hàng C");
            // Row A, held before the double tap on C, must show the blank checkbox caption again.
            Assert.Equal(sApp.Favorite.IconFont.CheckboxBlankOutline, vm.Items[0].ChosenCaption);
        }

        [Fact]
        public void StockMoveRowShowsItsActionsWhileItsDisplayFlagIsSet()
        {
            using var run = new Run().Start();
            run.Push(() => new JalmeBex_ProductStockMoveView("Chuyển kho sản phẩm"));
            run.Do("show");
            var vm = run.Vm<JalmeBex_TagAsignViewModel>();
            run.Phone.OnMainThread(() => vm.StoreMoveItems = new ObservableCollection<JalmeBex_T_Tag> { new JalmeBex_T_Tag { Tag = "T1", IsDisplayExtra = true }, new JalmeBex_T_Tag { Tag = "T2", IsDisplayExtra = false } });
            var screen = run.Do("show");
            // Splitting on the label gives one more piece than the label's count, so exactly one
            // piece after the first means exactly one row shows its actions.
            Assert.Single(screen.Split("Label \"Cập nhật\"").Skip(1));
            // The action label must fall between T1 and T2 on screen, so it belongs to T1, whose
            // IsDisplayExtra is true.
            Assert.InRange(screen.IndexOf("Cập nhật"), screen.IndexOf("\"T1\""), screen.IndexOf("\"T2\""));
        }

        /// <summary>
        /// Each call gives a new collection of three products, A, B and C, with fresh ids and names
        /// "Hàng A", "Hàng B" and "Hàng C".
        /// </summary>
        static ObservableCollection<JalmeBex_T_Product> Products() =>
            new ObservableCollection<JalmeBex_T_Product>(new[] { "A", "B", "C" }.Select(c => new JalmeBex_T_Product { Id = Guid.NewGuid(), Code = c, Name = "Hàng " + c }));

        // The host has no double tap command: the gesture is reported by the row holding the text.
        static void DoubleTap(Run run, string text) => run.Phone.OnMainThread(() =>
        {
            // The predicate accepts any node, so the first node with that text is used. The loop
            // then climbs its parents to the enclosing GesturesContentView.
            var node = new ScreenText(run.Phone).Find(text, n => true);
            while (!(node.Element is GesturesContentView))
            {
                node = node.Parent;
            }
            // ReportGesture's result is returned only because OnMainThread needs a value.
            return ((GesturesContentView)node.Element).ReportGesture(GestureType.DoubleTap, node.Element);
        });
    }
}
