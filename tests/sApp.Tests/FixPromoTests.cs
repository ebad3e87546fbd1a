using System;
using System.Linq;
using System.Net.Http;
using sApp.Favorite;
using sApp.Models;
using sApp.ViewModels;
using sApp.Views;
using Xunit;

namespace sApp.Tests
{
    // The JalmeBex promotion page: saving the product lines of a chosen promotion.
    [Collection("phone")]
    public class FixPromoTests
    {
        [Fact]
        public void SavedLinesGoToTheChosenPromotion()
        {
            using var run = new Run();
            var shop = Guid.NewGuid();
            var promotion = run.Post("Promotion", new { Id = Guid.Empty, Name = "KM1", IdShop = shop });
            run.Start();
            JalmeBexAppUserInfo.CurStore = new JalmeBex_T_Shop { Id = shop };
            try
            {
                run.Push(() => new JalmeBex_PromotionView());
                var vm = run.Vm<JalmeBex_PromotionViewModel>();
                run.Execute(() => vm.LoadDataCommand);
                run.Do("hold KM1");
                run.Phone.OnMainThread(() => { vm.PromotionDetails.Add(new JalmeBex_T_PromotionDetail { IdProduct = Guid.Parse(run.Product("P1")), Quantity = 1 }); return 0; });
                run.Execute(() => vm.ChooseActionCommand);
                run.Do("tap Lưu chương trình");
                Assert.Equal(new[] { (string)promotion["Id"] }, run.Send(HttpMethod.Get, "Promotion").Select(p => (string)p["Id"]));
                Assert.Equal(new[] { (string)promotion["Id"] }, run.Send(HttpMethod.Get, "PromotionDetail").Select(p => (string)p["IdPromotion"]));
            }
            finally
            {
                JalmeBexAppUserInfo.CurStore = null;
            }
        }
    }
}
