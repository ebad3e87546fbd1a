/*
 * Builds, in code, the header template for a grouped list. Each header is a two-column grid whose
 * height follows the Height of stkGroupHeight, with the group's Key on the left and its Count plus
 * a fixed unit word on the right. Styles and the background color are looked up by key, first in
 * the page's resources and then in the application's, and a missing entry leaves that default look
 * in place.
 */
using Corcav.Behaviors;
using sApp.ViewModels;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using IServiceProvider = System.IServiceProvider;
using Xamarin.Forms.Xaml.Internals;
namespace sApp.Views{
    public partial class JalmeBex_TaskAsignView: ContentPage{
        private DataTemplate CreateGroupHeaderTemplate(){
            // The factory runs each time a header is created, so every header gets its own
            // controls.
            return new DataTemplate(() => {
                var grid = new Grid();
                // The pattern test leaves the default background when the key is missing or holds
                // something other than a Color.
                if (GetStaticResource("LightGrayColor") is Color backgroundColor){
                    grid.BackgroundColor = backgroundColor;
                }
                // An explicit source makes the height follow stkGroupHeight rather than the
                // header's own BindingContext.
                grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: stkGroupHeight));
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Two equal star columns split the width in half, and keyStack has no column set,
                // so it stays in column 0.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var keyStack = new StackLayout{
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                var keyLabel = new Label{
                    Style = GetStaticResource("MediumLabelStyle") as Style,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // "Key" and "Count" resolve against each header's BindingContext.
                keyLabel.SetBinding(Label.TextProperty, "Key");
                keyStack.Children.Add(keyLabel);
                grid.Children.Add(keyStack);

                var countStack = new StackLayout{
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(countStack, 1);
                var countLabel = new Label{
                    Style = GetStaticResource("MediumIGrayLabelStyle") as Style
                };
                countLabel.SetBinding(Label.TextProperty, "Count");
                countStack.Children.Add(countLabel);
                var unitLabel = new Label{
                    Text = "công việc",
                    Style = GetStaticResource("MediumIGrayLabelStyle") as Style
                };
                countStack.Children.Add(unitLabel);
                grid.Children.Add(countStack);

                return grid;
            });
        }

        /// <summary>
        /// Page resources win over application resources for the same key, and null comes back when
        /// neither holds it.
        /// </summary>
        private object GetStaticResource(string key){
            if (Resources != null && Resources.TryGetValue(key, out var value)){
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)){
                return value;
            }
            return null;
        }
    }
}
