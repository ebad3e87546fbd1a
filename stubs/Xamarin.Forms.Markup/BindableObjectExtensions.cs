// Stand-in for Xamarin.Forms.Markup.BindableObjectExtensions (C# Markup of Xamarin.Forms 4.x): Bind sets a binding of
// the given path (default ".", the source itself) and source on a property, and returns the object, so it can be called
// inside an initializer.
namespace Xamarin.Forms.Markup
{
    public static class BindableObjectExtensions
    {
        public static TBindable Bind<TBindable>(this TBindable bindable, BindableProperty targetProperty, string path = ".", object source = null) where TBindable : BindableObject
        {
            bindable.SetBinding(targetProperty, new Binding(path, source: source));
            return bindable;
        }
    }
}
