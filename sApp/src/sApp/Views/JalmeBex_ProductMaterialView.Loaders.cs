// The three list templates JalmeBex_ProductMaterialView names, built by the loaders and the kind template its other pieces hold.
using Xamarin.Forms;

namespace sApp.Views
{
    public partial class JalmeBex_ProductMaterialView : ContentPage
    {
        private object CreateDataTemplateListView_HubSalesView()
        {
            return new MaterialCardTemplate { root = this }.LoadDataTemplate();
        }

        private object CreateDataTemplateListView_CategoryOfAssetView()
        {
            return CreateProductKindItemTemplate().CreateContent();
        }

        private object CreateDataTemplateListView_ProductMaterialOnCategoryOfAssetView()
        {
            return new MaterialOnKindCardTemplate { root = this }.LoadDataTemplate();
        }
    }
}
