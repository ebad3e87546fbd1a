/*
 * Builds a horizontal bar in its constructor. Every control in it is bound to this view's own
 * bindable properties with the view itself as the binding source, so the host page sets those
 * properties and the controls follow them whatever BindingContext the view inherits. The check box
 * binds two ways, so a tap flows out through OptionIsChecked. The buttons come from a loop, and
 * the loop's name strings pick each button's Command, visibility and image property by building a
 * binding path.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace sApp.Views
{
    // The command bar JalmeBex_ErrorCollectEditView embeds: an option check box and one button per command.
    public class JalmeBex_FooterView : ContentView
    {
        /// <summary>
        /// EnableFooter, VisibleIcon1 and VisibleIcon4 default to true, so the bar starts enabled
        /// with buttons 1 and 4 shown. IconButtonColor starts as Color.Default, which leaves the
        /// platform's own button text colour.
        /// </summary>
        public static readonly BindableProperty EnableFooterProperty = BindableProperty.Create(nameof(EnableFooter), typeof(bool), typeof(JalmeBex_FooterView), true);
        public static readonly BindableProperty IconButtonColorProperty = BindableProperty.Create(nameof(IconButtonColor), typeof(Color), typeof(JalmeBex_FooterView), Color.Default);
        public static readonly BindableProperty OptionLabelProperty = BindableProperty.Create(nameof(OptionLabel), typeof(string), typeof(JalmeBex_FooterView));
        /// <summary>
        /// TwoWay by default, so a host that binds OptionIsChecked to a view model property gets
        /// check box changes written back without naming a mode.
        /// </summary>
        public static readonly BindableProperty OptionIsCheckedProperty = BindableProperty.Create(nameof(OptionIsChecked), typeof(bool), typeof(JalmeBex_FooterView), false, BindingMode.TwoWay);
        /// <summary>
        /// There is no Command2. The six command properties must match the names in the
        /// constructor's loop, because each button finds its command by the path "Command" plus the
        /// name, and a name without a matching property gives a binding that finds nothing.
        /// </summary>
        public static readonly BindableProperty Command0Property = BindableProperty.Create(nameof(Command0), typeof(ICommand), typeof(JalmeBex_FooterView));
        public static readonly BindableProperty Command1Property = BindableProperty.Create(nameof(Command1), typeof(ICommand), typeof(JalmeBex_FooterView));
        public static readonly BindableProperty Command3Property = BindableProperty.Create(nameof(Command3), typeof(ICommand), typeof(JalmeBex_FooterView));
        public static readonly BindableProperty Command4Property = BindableProperty.Create(nameof(Command4), typeof(ICommand), typeof(JalmeBex_FooterView));
        public static readonly BindableProperty Command5Property = BindableProperty.Create(nameof(Command5), typeof(ICommand), typeof(JalmeBex_FooterView));
        public static readonly BindableProperty Command6Property = BindableProperty.Create(nameof(Command6), typeof(ICommand), typeof(JalmeBex_FooterView));
        public static readonly BindableProperty VisibleIcon1Property = BindableProperty.Create(nameof(VisibleIcon1), typeof(bool), typeof(JalmeBex_FooterView), true);
        public static readonly BindableProperty VisibleIcon4Property = BindableProperty.Create(nameof(VisibleIcon4), typeof(bool), typeof(JalmeBex_FooterView), true);
        public static readonly BindableProperty IconImageSource6Property = BindableProperty.Create(nameof(IconImageSource6), typeof(ImageSource), typeof(JalmeBex_FooterView));

        public bool EnableFooter { get => (bool)GetValue(EnableFooterProperty); set => SetValue(EnableFooterProperty, value); }
        public Color IconButtonColor { get => (Color)GetValue(IconButtonColorProperty); set => SetValue(IconButtonColorProperty, value); }
        public string OptionLabel { get => (string)GetValue(OptionLabelProperty); set => SetValue(OptionLabelProperty, value); }
        public bool OptionIsChecked { get => (bool)GetValue(OptionIsCheckedProperty); set => SetValue(OptionIsCheckedProperty, value); }
        public ICommand Command0 { get => (ICommand)GetValue(Command0Property); set => SetValue(Command0Property, value); }
        public ICommand Command1 { get => (ICommand)GetValue(Command1Property); set => SetValue(Command1Property, value); }
        public ICommand Command3 { get => (ICommand)GetValue(Command3Property); set => SetValue(Command3Property, value); }
        public ICommand Command4 { get => (ICommand)GetValue(Command4Property); set => SetValue(Command4Property, value); }
        public ICommand Command5 { get => (ICommand)GetValue(Command5Property); set => SetValue(Command5Property, value); }
        public ICommand Command6 { get => (ICommand)GetValue(Command6Property); set => SetValue(Command6Property, value); }
        public bool VisibleIcon1 { get => (bool)GetValue(VisibleIcon1Property); set => SetValue(VisibleIcon1Property, value); }
        public bool VisibleIcon4 { get => (bool)GetValue(VisibleIcon4Property); set => SetValue(VisibleIcon4Property, value); }
        public ImageSource IconImageSource6 { get => (ImageSource)GetValue(IconImageSource6Property); set => SetValue(IconImageSource6Property, value); }

        public JalmeBex_FooterView()
        {
            var bar = new StackLayout { Orientation = StackOrientation.Horizontal };
            // Bound on the inner bar rather than on this view, so EnableFooter drives the layout's
            // IsEnabled while the view's own IsEnabled stays as the host sets it.
            bar.SetBinding(IsEnabledProperty, new Binding(nameof(EnableFooter), source: this));
            var option = new CheckBox();
            // TwoWay here as well: a tap sets OptionIsChecked, and that property's own TwoWay
            // default passes the change on to the host's binding.
            option.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(OptionIsChecked), BindingMode.TwoWay, source: this));
            var optionLabel = new Label { VerticalOptions = LayoutOptions.Center };
            optionLabel.SetBinding(Label.TextProperty, new Binding(nameof(OptionLabel), source: this));
            bar.Children.Add(option);
            bar.Children.Add(optionLabel);
            // Each name yields one button captioned with that name. For example, "3" gives a
            // button showing 3 whose Command binds to Command3.
            foreach (var n in new[] { "0", "1", "3", "4", "5", "6" })
            {
                // With EndAndExpand on every button, the spare width of the bar is shared among
                // the buttons, and each sits at the end of its share, after the check box and its
                // label.
                var button = new Button { Text = n, HorizontalOptions = LayoutOptions.EndAndExpand };
                button.SetBinding(Button.CommandProperty, new Binding("Command" + n, source: this));
                button.SetBinding(Button.TextColorProperty, new Binding(nameof(IconButtonColor), source: this));
                // Only buttons 1 and 4 get a visibility binding; the other buttons stay visible
                // whatever the host sets.
                if (n == "1" || n == "4")
                {
                    button.SetBinding(IsVisibleProperty, new Binding("VisibleIcon" + n, source: this));
                }
                // Only button 6 can show an image; while IconImageSource6 is null it shows just
                // its text.
                if (n == "6")
                {
                    button.SetBinding(Button.ImageSourceProperty, new Binding(nameof(IconImageSource6), source: this));
                }
                bar.Children.Add(button);
            }
            // The constructor is the only place the bar is built, so the set of buttons is fixed
            // once the view exists.
            Content = bar;
        }
    }
}
