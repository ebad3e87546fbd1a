using System;
using System.Collections.ObjectModel;
using System.Linq;
using Host;
using sApp.Models;
using sApp.Views;
using XLabs.Forms.Controls;
using Xunit;

namespace sApp.Tests
{
    // Product choice pages: a double tap on a row after others were ticked by long press.
    [Collection("phone")]
    public class ChooseTests
    {
        [Fact]
        public void DoubleTapUnticksTheOtherRowsAndRecountsTheCart()
        {
            using var run = new Run().Start();
            run.Push(() => new JalmeBex_Client_ProductChooseView());
            run.Do("show");
            var vm = run.Vm<elviZo.ViewModels.JalmeBex_Client_ProductViewModel>();
            run.Phone.OnMainThread(() => vm.Items = Products());
            run.Do("hold Hàng A", "hold Hàng B");
            DoubleTap(run, "Hàng C");
            Assert.Equal("0", vm.AddCartQuantity);
            Assert.Equal("0", vm.Items[0].QuantityEx);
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
            Assert.Equal(sApp.Favorite.IconFont.CheckboxBlankOutline, vm.Items[0].ChosenCaption);
        }

        static ObservableCollection<JalmeBex_T_Product> Products() =>
            new ObservableCollection<JalmeBex_T_Product>(new[] { "A", "B", "C" }.Select(c => new JalmeBex_T_Product { Id = Guid.NewGuid(), Code = c, Name = "Hàng " + c }));

        // The host has no double tap command: the gesture is reported by the row holding the text.
        static void DoubleTap(Run run, string text) => run.Phone.OnMainThread(() =>
        {
            var node = new ScreenText(run.Phone).Find(text, n => true);
            while (!(node.Element is GesturesContentView))
            {
                node = node.Parent;
            }
            return ((GesturesContentView)node.Element).ReportGesture(GestureType.DoubleTap, node.Element);
        });
    }
}
