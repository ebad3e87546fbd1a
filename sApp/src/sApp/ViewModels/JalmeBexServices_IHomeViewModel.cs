namespace sApp.ViewModels
{
    /// <summary>
    /// The view model JalmeBexServices_IHomeView creates as its BindingContext and
    /// JalmeBexServices_HomeGroupItemView takes from its parent. No code calls a member of it.
    /// </summary>
    public class JalmeBexServices_IHomeViewModel : ViewModelBase
    {
    }
}
