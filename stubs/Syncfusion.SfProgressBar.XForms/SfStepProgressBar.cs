// Stand-in for Syncfusion.XForms.ProgressBar (assembly Syncfusion.SfProgressBar.XForms): SfStepProgressBar is
// a layout that stacks its steps (StepView, usually made by BindableLayout from its ItemsSource) one under
// the other, TitleSpace apart; a StepView holds its status, progress and two formatted texts, which bind
// against the step's context.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.ProgressBar
{
    public enum StepStatus
    {
        NotStarted,
        InProgress,
        Completed
    }

    public enum StepTitleAlignment
    {
        Start
    }

    /// <summary>
    /// Has only Vertical here, where Syncfusion's StepOrientation also has Horizontal; the layout
    /// below stacks steps vertically whatever Orientation is set to.
    /// </summary>
    public enum StepOrientation
    {
        Vertical
    }

    public class SfStepProgressBar : Layout<View>
    {
        public static readonly BindableProperty TitleAlignmentProperty = BindableProperty.Create(nameof(TitleAlignment), typeof(StepTitleAlignment), typeof(SfStepProgressBar), StepTitleAlignment.Start);
        public static readonly BindableProperty TitleSpaceProperty = BindableProperty.Create(nameof(TitleSpace), typeof(double), typeof(SfStepProgressBar), 0d);
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StepOrientation), typeof(SfStepProgressBar), StepOrientation.Vertical);

        public StepTitleAlignment TitleAlignment { get => (StepTitleAlignment)GetValue(TitleAlignmentProperty); set => SetValue(TitleAlignmentProperty, value); }
        public double TitleSpace { get => (double)GetValue(TitleSpaceProperty); set => SetValue(TitleSpaceProperty, value); }
        public StepOrientation Orientation { get => (StepOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            double width = 0, height = 0;
            foreach (View child in Children)
            {
                if (!child.IsVisible)
                    continue;
                Size size = child.Measure(widthConstraint, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request;
                width = Math.Max(width, size.Width);
                height += size.Height + TitleSpace;
            }
            return new SizeRequest(new Size(width, height));
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            foreach (View child in Children)
            {
                if (!child.IsVisible)
                    continue;
                double childHeight = child.Measure(width, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request.Height;
                LayoutChildIntoBoundingRegion(child, new Rectangle(x, y, width, childHeight));
                y += childHeight + TitleSpace;
            }
        }
    }

    /// <summary>
    /// Draws nothing: Status, ProgressValue and the two texts are only held for bindings, where
    /// Syncfusion's StepView shows a step marker, its progress line and its titles.
    /// </summary>
    public class StepView : View
    {
        public static readonly BindableProperty ProgressValueProperty = BindableProperty.Create(nameof(ProgressValue), typeof(double), typeof(StepView), 0d);
        public static readonly BindableProperty StatusProperty = BindableProperty.Create(nameof(Status), typeof(StepStatus), typeof(StepView), StepStatus.NotStarted);
        public static readonly BindableProperty PrimaryFormattedTextProperty = BindableProperty.Create(nameof(PrimaryFormattedText), typeof(FormattedString), typeof(StepView), null, propertyChanged: Adopt);
        public static readonly BindableProperty SecondaryFormattedTextProperty = BindableProperty.Create(nameof(SecondaryFormattedText), typeof(FormattedString), typeof(StepView), null, propertyChanged: Adopt);

        public double ProgressValue { get => (double)GetValue(ProgressValueProperty); set => SetValue(ProgressValueProperty, value); }
        public StepStatus Status { get => (StepStatus)GetValue(StatusProperty); set => SetValue(StatusProperty, value); }
        public FormattedString PrimaryFormattedText { get => (FormattedString)GetValue(PrimaryFormattedTextProperty); set => SetValue(PrimaryFormattedTextProperty, value); }
        public FormattedString SecondaryFormattedText { get => (FormattedString)GetValue(SecondaryFormattedTextProperty); set => SetValue(SecondaryFormattedTextProperty, value); }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (PrimaryFormattedText != null)
                SetInheritedBindingContext(PrimaryFormattedText, BindingContext);
            if (SecondaryFormattedText != null)
                SetInheritedBindingContext(SecondaryFormattedText, BindingContext);
        }

        // The texts' spans bind against the step's context and find resources through it.
        private static void Adopt(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue is FormattedString oldText)
                oldText.Parent = null;
            if (newValue is FormattedString newText)
                newText.Parent = (StepView)bindable;
        }
    }
}
