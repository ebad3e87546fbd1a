/*
 * Builds a step view in code, binding its progress, status and two formatted text blocks by
 * property name to its binding context. The title and description go on the primary side, and the
 * date and time on the secondary side. LoadShipmentStepTemplate returns a new view on each call.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.ProgressBar;

namespace sApp.Views 
{
    public partial class JalmeBex_ReturnOrderDetailView : ContentPage
    {
		private static StepView CreateStepView()
		{
			var stepView = new StepView { StyleId = "stepView" };
			// These bindings name properties only as strings, so renaming Title, Date or the
			// others on the bound object gives no compile error.
			stepView.SetBinding(StepView.ProgressValueProperty, "ProgressValue");
			stepView.SetBinding(StepView.StatusProperty, "Status");

			var titleSpan = new Span
			{
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				FontAttributes = FontAttributes.Bold
			};
			titleSpan.SetBinding(Span.TextProperty, "Title");

			var descriptionSpan = new Span
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
			};
			descriptionSpan.SetBinding(Span.TextProperty, "Description");

			var primaryText = new FormattedString();
			primaryText.Spans.Add(titleSpan);
			// The two line breaks leave a blank line between title and description.
			primaryText.Spans.Add(new Span { Text = "\n\n" });
			primaryText.Spans.Add(descriptionSpan);
			stepView.PrimaryFormattedText = primaryText;

			var dateSpan = new Span
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				FontAttributes = FontAttributes.Bold
			};
			dateSpan.SetBinding(Span.TextProperty, "Date");

			var timeSpan = new Span
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				TextColor = Color.FromHex("#B6B0B2")
			};
			timeSpan.SetBinding(Span.TextProperty, "Time");

			var secondaryText = new FormattedString();
			secondaryText.Spans.Add(dateSpan);
			secondaryText.Spans.Add(new Span { Text = "\n\n" });
			// These spaces indent the time under the date.
			secondaryText.Spans.Add(new Span { Text = "        " });
			secondaryText.Spans.Add(timeSpan);
			stepView.SecondaryFormattedText = secondaryText;

			return stepView;
		}

		private object LoadShipmentStepTemplate()
		{
			return CreateStepView();
		}
    }
}
