/*
 * Builds a Syncfusion StepView whose progress, status and two blocks of formatted text are all
 * bound by property name. The returned view shows nothing until it gets a BindingContext that
 * exposes ProgressValue, Status, Title, Description, Date and Time. Each call creates a fresh view
 * with its own spans.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using sApp.Models;
using sApp.ViewModels;
using System.ComponentModel;
using System.Net.Http;
using SQLite;

namespace sApp.Views
{
    public partial class JalmeBex_SaleOrderDetailView : ContentPage
    {
        /// <summary>
        /// Bindings use string paths, so renaming a property on the bound object leaves that field
        /// blank at runtime instead of failing to compile.
        /// </summary>
        Syncfusion.XForms.ProgressBar.StepView LoadDataTemplate()
        {
            var stepView = new Syncfusion.XForms.ProgressBar.StepView { StyleId = "stepView" };
            stepView.SetBinding(Syncfusion.XForms.ProgressBar.StepView.ProgressValueProperty, "ProgressValue");
            stepView.SetBinding(Syncfusion.XForms.ProgressBar.StepView.StatusProperty, "Status");

            var titleSpan = new Span
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Span)),
                FontAttributes = FontAttributes.Bold
            };
            titleSpan.SetBinding(Span.TextProperty, "Title");

            var descriptionSpan = new Span
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span))
            };
            descriptionSpan.SetBinding(Span.TextProperty, "Description");

            var primaryText = new FormattedString();
            primaryText.Spans.Add(titleSpan);
            // The literal double newline puts a blank line between the bold micro-size title and
            // the small description.
            primaryText.Spans.Add(new Span { Text = "\n\n" });
            primaryText.Spans.Add(descriptionSpan);
            stepView.PrimaryFormattedText = primaryText;

            var dateSpan = new Span
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span)),
                FontAttributes = FontAttributes.Bold
            };
            dateSpan.SetBinding(Span.TextProperty, "Date");

            var timeSpan = new Span
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Span)),
                TextColor = Color.FromHex("#B6B0B2")
            };
            timeSpan.SetBinding(Span.TextProperty, "Time");

            var secondaryText = new FormattedString();
            secondaryText.Spans.Add(dateSpan);
            secondaryText.Spans.Add(new Span { Text = "\n\n" });
            // Eight spaces indent the grey time under the bold date; because the spacing is
            // literal text, its width depends on the font.
            secondaryText.Spans.Add(new Span { Text = "        " });
            secondaryText.Spans.Add(timeSpan);
            stepView.SecondaryFormattedText = secondaryText;

            return stepView;
        }
    }
}
