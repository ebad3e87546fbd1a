using System;
using sApp.ViewModels;
using sApp.Views;
using Xamarin.Forms;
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
            using var run = new Run();
            run.Post("Product", new { Id = Guid.Empty, Code = "P1", Name = "Hàng P1", PriceOut = 9000, PriceOutOld = 10000 });
            run.Post("Product", new { Id = Guid.Empty, Code = "P2", Name = "Hàng P2", PriceOut = 5000, PriceOutOld = 6000 });
            run.Order("Return", "X1", Run.Today, run.Id, ("P2", 3));
            run.Start().Phone.OnMainThread(() => Application.Current.MainPage.Navigation.PushAsync(new JalmeBex_Client_DashboardView()));
            run.Do("show");
            run.Phone.OnMainThread(() => ((ViewModelBase)run.Page.BindingContext).IsBExpanded = true);
            var screen = run.Do("show");
            Assert.Contains("Label \"Hàng P2\"\n                        Label \"Giá bán: 5.000\"\n", screen);
            Assert.DoesNotContain("Hàng P1", screen);
        }
    }
}
