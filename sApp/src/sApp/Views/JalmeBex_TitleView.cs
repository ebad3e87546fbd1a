/*
 * Builds a one-row header made of a title label and two icon labels, each bound to this view's own
 * properties so the host page sets the title text and which icons show. The icons are labels
 * holding IconFont glyphs; nothing here attaches a tap handler to them.
 */
using sApp.Favorite;
using Xamarin.Forms;

namespace sApp.Views
{
    // The page header JalmeBex_ErrorCollectEditView embeds: its title and the notify/person icons.
    public class JalmeBex_TitleView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(JalmeBex_TitleView));
        public static readonly BindableProperty StyleButtonProperty = BindableProperty.Create(nameof(StyleButton), typeof(string), typeof(JalmeBex_TitleView));
        /// <summary>
        /// Both icons start visible; a host hides either one by setting its flag to false.
        /// </summary>
        public static readonly BindableProperty VisibleNotifyButtonProperty = BindableProperty.Create(nameof(VisibleNotifyButton), typeof(bool), typeof(JalmeBex_TitleView), true);
        public static readonly BindableProperty VisiblePersonButtonProperty = BindableProperty.Create(nameof(VisiblePersonButton), typeof(bool), typeof(JalmeBex_TitleView), true);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string StyleButton { get => (string)GetValue(StyleButtonProperty); set => SetValue(StyleButtonProperty, value); }
        public bool VisibleNotifyButton { get => (bool)GetValue(VisibleNotifyButtonProperty); set => SetValue(VisibleNotifyButtonProperty, value); }
        public bool VisiblePersonButton { get => (bool)GetValue(VisiblePersonButtonProperty); set => SetValue(VisiblePersonButtonProperty, value); }

        public JalmeBex_TitleView()
        {
            // StartAndExpand makes the title take the spare width, which pushes the two icons to
            // the end of the row.
            var title = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Center };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            var notify = new Label { Text = IconFont.Bell, VerticalOptions = LayoutOptions.Center };
            notify.SetBinding(IsVisibleProperty, new Binding(nameof(VisibleNotifyButton), source: this));
            var person = new Label { Text = IconFont.Account, VerticalOptions = LayoutOptions.Center };
            person.SetBinding(IsVisibleProperty, new Binding(nameof(VisiblePersonButton), source: this));
            // Padding(10, 5) puts 10 on each side and 5 above and below the row.
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 5), Children = { title, notify, person } };
        }
    }
}
