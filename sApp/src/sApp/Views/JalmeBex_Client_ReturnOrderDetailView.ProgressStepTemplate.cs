/*
 * Builds the item template for a Syncfusion progress step list on the return order detail page.
 * Each created StepView binds its progress value and status to the item, then gets two formatted
 * texts: title above description, and date above a grey, indented time.
 */
using Corcav.Behaviors;
using sApp.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.ProgressBar;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalmeBex_Client_ReturnOrderDetailView : ContentPage
    {
        private DataTemplate CreateStepViewTemplate()
        {
            // The factory lambda runs once for each view the template creates. Each step therefore
            // gets its own StepView, spans and FormattedString instances.
            return new DataTemplate(() =>
            {
                var stepView = new StepView();
                // Paths are plain strings resolved against each item's binding context. A
                // misspelled or missing property leaves the value unset without an error.
                stepView.SetBinding(StepView.ProgressValueProperty, "ProgressValue");
                stepView.SetBinding(StepView.StatusProperty, "Status");

                var primaryText = new FormattedString();

                var titleSpan = new Span
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    FontAttributes = FontAttributes.Bold
                };
                titleSpan.SetBinding(Span.TextProperty, "Title");
                primaryText.Spans.Add(titleSpan);

                // Two line breaks leave a blank line between the bold title and the description.
                primaryText.Spans.Add(new Span { Text = "\n\n" });

                var descriptionSpan = new Span
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                };
                descriptionSpan.SetBinding(Span.TextProperty, "Description");
                primaryText.Spans.Add(descriptionSpan);

                // The FormattedString is assigned directly rather than bound. Only the spans
                // inside it carry bindings.
                stepView.SetValue(StepView.PrimaryFormattedTextProperty, primaryText);

                var secondaryText = new FormattedString();

                var dateSpan = new Span
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    FontAttributes = FontAttributes.Bold
                };
                dateSpan.SetBinding(Span.TextProperty, "Date");
                secondaryText.Spans.Add(dateSpan);

                secondaryText.Spans.Add(new Span { Text = "\n\n" });
                // The eight spaces after the blank line indent the time beneath the date.
                secondaryText.Spans.Add(new Span { Text = "        " });

                var timeSpan = new Span
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = Color.FromHex("#B6B0B2")
                };
                timeSpan.SetBinding(Span.TextProperty, "Time");
                secondaryText.Spans.Add(timeSpan);

                stepView.SetValue(StepView.SecondaryFormattedTextProperty, secondaryText);

                return stepView;
            });
        }
    }
}
