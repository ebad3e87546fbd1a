// Stand-in for Syncfusion.XForms.BadgeView.SfBadgeView (assembly Syncfusion.SfBadgeView.XForms): a content
// view that shows its Content with a badge text (e.g. a count) over it.
using Xamarin.Forms;

namespace Syncfusion.XForms.BadgeView
{
    public class SfBadgeView : ContentView
    {
        public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(SfBadgeView), null);

        public string BadgeText { get => (string)GetValue(BadgeTextProperty); set => SetValue(BadgeTextProperty, value); }

        /// <summary>The content under another name, as one page's XAML sets it (SfBadgeView.ContentView).</summary>
        public View ContentView { get => Content; set => Content = value; }
    }
}
