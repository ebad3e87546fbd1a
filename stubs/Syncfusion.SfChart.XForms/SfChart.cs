// Stand-in for Syncfusion.SfChart.XForms (assembly Syncfusion.SfChart.XForms): SfChart holds its series,
// axes, legend and behaviors, and passes its binding context to them. A series keeps its
// ItemsSource and binding paths (XBindingPath, YBindingPath) as set.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// Only Right and Bottom exist here; Syncfusion's LegendPlacement also offers Top and Left.
    /// </summary>
    public enum LegendPlacement
    {
        Right,
        Bottom
    }

    public enum ChartLegendOverflowMode
    {
        Scroll,
        Wrap
    }

    public enum ChartOrientation
    {
        Vertical,
        Horizontal
    }

    public enum ChartAutoScrollingMode
    {
        Start
    }

    public enum ChartColorPalette
    {
        Pineapple,
        Natural
    }

    public enum ZoomMode
    {
        X
    }

    internal static class Bp
    {
        public static BindableProperty Create<TOwner>(string name, Type type, object defaultValue = null, BindingMode mode = BindingMode.OneWay)
        {
            return BindableProperty.Create(name, type, typeof(TOwner), defaultValue ?? (type.IsValueType ? Activator.CreateInstance(type) : null), mode);
        }
    }

    /// <summary>
    /// Nothing is measured or drawn: the chart and everything under it only keep their settings and
    /// pass the binding context on, where Syncfusion's SfChart renders the series from their
    /// ItemsSource.
    /// </summary>
    public class SfChart : View
    {
        public static readonly BindableProperty LegendProperty = Bp.Create<SfChart>(nameof(Legend), typeof(ChartLegend));
        public static readonly BindableProperty PrimaryAxisProperty = Bp.Create<SfChart>(nameof(PrimaryAxis), typeof(ChartAxis));
        public static readonly BindableProperty SecondaryAxisProperty = Bp.Create<SfChart>(nameof(SecondaryAxis), typeof(ChartAxis));

        public SfChart()
        {
            Series.CollectionChanged += (s, e) => PassBindingContext();
            ChartBehaviors.CollectionChanged += (s, e) => PassBindingContext();
        }

        public ChartLegend Legend { get => (ChartLegend)GetValue(LegendProperty); set => SetValue(LegendProperty, value); }
        public ChartAxis PrimaryAxis { get => (ChartAxis)GetValue(PrimaryAxisProperty); set => SetValue(PrimaryAxisProperty, value); }
        public ChartAxis SecondaryAxis { get => (ChartAxis)GetValue(SecondaryAxisProperty); set => SetValue(SecondaryAxisProperty, value); }
        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();
        public ObservableCollection<ChartBehavior> ChartBehaviors { get; } = new ObservableCollection<ChartBehavior>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            PassBindingContext();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(Legend) || propertyName == nameof(PrimaryAxis) || propertyName == nameof(SecondaryAxis))
                PassBindingContext();
        }

        private void PassBindingContext()
        {
            foreach (BindableObject child in new BindableObject[] { Legend, PrimaryAxis, SecondaryAxis }.Concat(Series).Concat(ChartBehaviors))
                if (child != null)
                    SetInheritedBindingContext(child, BindingContext);
        }
    }

    public class ChartLegend : BindableObject
    {
        public static readonly BindableProperty OrientationProperty = Bp.Create<ChartLegend>(nameof(Orientation), typeof(ChartOrientation));
        public static readonly BindableProperty DockPositionProperty = Bp.Create<ChartLegend>(nameof(DockPosition), typeof(LegendPlacement));
        public static readonly BindableProperty OverflowModeProperty = Bp.Create<ChartLegend>(nameof(OverflowMode), typeof(ChartLegendOverflowMode));
        public static readonly BindableProperty MarginProperty = Bp.Create<ChartLegend>(nameof(Margin), typeof(Thickness));
        public static readonly BindableProperty StrokeColorProperty = Bp.Create<ChartLegend>(nameof(StrokeColor), typeof(Color), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = Bp.Create<ChartLegend>(nameof(CornerRadius), typeof(double));
        public static readonly BindableProperty StrokeWidthProperty = Bp.Create<ChartLegend>(nameof(StrokeWidth), typeof(double));
        public static readonly BindableProperty BackgroundColorProperty = Bp.Create<ChartLegend>(nameof(BackgroundColor), typeof(Color), Color.Default);
        /// <summary>
        /// Kept only; no legend items are created from this template.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty = Bp.Create<ChartLegend>(nameof(ItemTemplate), typeof(DataTemplate));
        public static readonly BindableProperty MaxWidthProperty = Bp.Create<ChartLegend>(nameof(MaxWidth), typeof(double), double.PositiveInfinity);
        public static readonly BindableProperty ItemMarginProperty = Bp.Create<ChartLegend>(nameof(ItemMargin), typeof(Thickness));
        public static readonly BindableProperty StrokeDashArrayProperty = Bp.Create<ChartLegend>(nameof(StrokeDashArray), typeof(double[]));

        public ChartOrientation Orientation { get => (ChartOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public LegendPlacement DockPosition { get => (LegendPlacement)GetValue(DockPositionProperty); set => SetValue(DockPositionProperty, value); }
        public ChartLegendOverflowMode OverflowMode { get => (ChartLegendOverflowMode)GetValue(OverflowModeProperty); set => SetValue(OverflowModeProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public Color StrokeColor { get => (Color)GetValue(StrokeColorProperty); set => SetValue(StrokeColorProperty, value); }
        public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public double StrokeWidth { get => (double)GetValue(StrokeWidthProperty); set => SetValue(StrokeWidthProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public double MaxWidth { get => (double)GetValue(MaxWidthProperty); set => SetValue(MaxWidthProperty, value); }
        public Thickness ItemMargin { get => (Thickness)GetValue(ItemMarginProperty); set => SetValue(ItemMarginProperty, value); }
        public double[] StrokeDashArray { get => (double[])GetValue(StrokeDashArrayProperty); set => SetValue(StrokeDashArrayProperty, value); }
    }

    public class ChartAxisTitle : BindableObject
    {
        public static readonly BindableProperty TextProperty = Bp.Create<ChartAxisTitle>(nameof(Text), typeof(string));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    }

    /// <summary>
    /// Nothing here raises these arguments; in Syncfusion's chart an axis's LabelCreated event
    /// passes them so a handler can change LabelContent.
    /// </summary>
    public class ChartAxisLabelEventArgs : EventArgs
    {
        public string LabelContent { get; set; }
    }

    public abstract class ChartAxis : BindableObject
    {
        public static readonly BindableProperty TitleProperty = Bp.Create<ChartAxis>(nameof(Title), typeof(ChartAxisTitle));

        public ChartAxisTitle Title { get => (ChartAxisTitle)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
    }

    /// <summary>
    /// The auto-scrolling settings are kept only; every category stays in range, where Syncfusion's
    /// axis first shows just AutoScrollingDelta of them.
    /// </summary>
    public class CategoryAxis : ChartAxis
    {
        public static readonly BindableProperty AutoScrollingModeProperty = Bp.Create<CategoryAxis>(nameof(AutoScrollingMode), typeof(ChartAutoScrollingMode));
        public static readonly BindableProperty AutoScrollingDeltaProperty = Bp.Create<CategoryAxis>(nameof(AutoScrollingDelta), typeof(double), double.NaN);

        public ChartAutoScrollingMode AutoScrollingMode { get => (ChartAutoScrollingMode)GetValue(AutoScrollingModeProperty); set => SetValue(AutoScrollingModeProperty, value); }
        public double AutoScrollingDelta { get => (double)GetValue(AutoScrollingDeltaProperty); set => SetValue(AutoScrollingDeltaProperty, value); }
    }

    /// <summary>
    /// Lacks Syncfusion's Minimum, Maximum and Interval; it carries only the inherited Title.
    /// </summary>
    public class NumericalAxis : ChartAxis
    {
    }

    public abstract class ChartSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = Bp.Create<ChartSeries>(nameof(ItemsSource), typeof(object));
        public static readonly BindableProperty XBindingPathProperty = Bp.Create<ChartSeries>(nameof(XBindingPath), typeof(string));
        public static readonly BindableProperty YBindingPathProperty = Bp.Create<ChartSeries>(nameof(YBindingPath), typeof(string));
        public static readonly BindableProperty LabelProperty = Bp.Create<ChartSeries>(nameof(Label), typeof(string));
        public static readonly BindableProperty EnableTooltipProperty = Bp.Create<ChartSeries>(nameof(EnableTooltip), typeof(bool));
        public static readonly BindableProperty DataMarkerProperty = Bp.Create<ChartSeries>(nameof(DataMarker), typeof(ChartDataMarker));

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string XBindingPath { get => (string)GetValue(XBindingPathProperty); set => SetValue(XBindingPathProperty, value); }
        public string YBindingPath { get => (string)GetValue(YBindingPathProperty); set => SetValue(YBindingPathProperty, value); }
        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public bool EnableTooltip { get => (bool)GetValue(EnableTooltipProperty); set => SetValue(EnableTooltipProperty, value); }
        public ChartDataMarker DataMarker { get => (ChartDataMarker)GetValue(DataMarkerProperty); set => SetValue(DataMarkerProperty, value); }
    }

    public class ColumnSeries : ChartSeries
    {
        public static readonly BindableProperty IsTransposedProperty = Bp.Create<ColumnSeries>(nameof(IsTransposed), typeof(bool));

        public bool IsTransposed { get => (bool)GetValue(IsTransposedProperty); set => SetValue(IsTransposedProperty, value); }
    }

    public class PieSeries : ChartSeries
    {
        public static readonly BindableProperty ExplodeOnTouchProperty = Bp.Create<PieSeries>(nameof(ExplodeOnTouch), typeof(bool));
        /// <summary>
        /// TwoWay so a binding can read the exploded slice back, but nothing here changes it, as
        /// touching a slice with ExplodeOnTouch would in Syncfusion's chart.
        /// </summary>
        public static readonly BindableProperty ExplodeIndexProperty = Bp.Create<PieSeries>(nameof(ExplodeIndex), typeof(int), -1, BindingMode.TwoWay);
        public static readonly BindableProperty ColorModelProperty = Bp.Create<PieSeries>(nameof(ColorModel), typeof(ChartColorModel));

        public bool ExplodeOnTouch { get => (bool)GetValue(ExplodeOnTouchProperty); set => SetValue(ExplodeOnTouchProperty, value); }
        public int ExplodeIndex { get => (int)GetValue(ExplodeIndexProperty); set => SetValue(ExplodeIndexProperty, value); }
        public ChartColorModel ColorModel { get => (ChartColorModel)GetValue(ColorModelProperty); set => SetValue(ColorModelProperty, value); }
    }

    public class ChartDataMarker : BindableObject
    {
        public static readonly BindableProperty LabelStyleProperty = Bp.Create<ChartDataMarker>(nameof(LabelStyle), typeof(DataMarkerLabelStyle));

        public DataMarkerLabelStyle LabelStyle { get => (DataMarkerLabelStyle)GetValue(LabelStyleProperty); set => SetValue(LabelStyleProperty, value); }
    }

    public class DataMarkerLabelStyle : BindableObject
    {
        public static readonly BindableProperty BackgroundColorProperty = Bp.Create<DataMarkerLabelStyle>(nameof(BackgroundColor), typeof(Color), Color.Default);
        public static readonly BindableProperty TextColorProperty = Bp.Create<DataMarkerLabelStyle>(nameof(TextColor), typeof(Color), Color.Default);

        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    }

    public class ChartColorModel : BindableObject
    {
        public static readonly BindableProperty PaletteProperty = Bp.Create<ChartColorModel>(nameof(Palette), typeof(ChartColorPalette));

        public ChartColorPalette Palette { get => (ChartColorPalette)GetValue(PaletteProperty); set => SetValue(PaletteProperty, value); }
    }

    public abstract class ChartBehavior : BindableObject
    {
    }

    /// <summary>
    /// Holds its settings only; no gesture zooms or pans the chart here, unlike Syncfusion's
    /// behavior.
    /// </summary>
    public class ChartZoomPanBehavior : ChartBehavior
    {
        public static readonly BindableProperty EnableSelectionZoomingProperty = Bp.Create<ChartZoomPanBehavior>(nameof(EnableSelectionZooming), typeof(bool));
        public static readonly BindableProperty ZoomModeProperty = Bp.Create<ChartZoomPanBehavior>(nameof(ZoomMode), typeof(ZoomMode));

        public bool EnableSelectionZooming { get => (bool)GetValue(EnableSelectionZoomingProperty); set => SetValue(EnableSelectionZoomingProperty, value); }
        public ZoomMode ZoomMode { get => (ZoomMode)GetValue(ZoomModeProperty); set => SetValue(ZoomModeProperty, value); }
    }
}
