// Stand-in for the Syncfusion chart control (Syncfusion.SfChart.XForms): its properties only, as
// StockCal's code and XAML set them. It draws nothing and holds no licence logic; the host reads each
// series' points from ItemsSource through XBindingPath and YBindingPath.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// Every chart setting is a plain auto-property, so setting ItemsSource or any other value
    /// raises no PropertyChanged, unlike Syncfusion's bindable properties.
    /// </summary>
    [ContentProperty(nameof(Series))]
    public class SfChart : View
    {
        public ChartAxis PrimaryAxis { get; set; }
        public ChartAxis SecondaryAxis { get; set; }
        public ChartColorModel ColorModel { get; set; }
        public ObservableCollection<ChartBehavior> ChartBehaviors { get; } = new ObservableCollection<ChartBehavior>();
        public ChartSeriesCollection Series { get; } = new ChartSeriesCollection();
    }

    public class ChartSeriesCollection : ObservableCollection<ChartSeries> { }

    public abstract class ChartSeries : BindableObject
    {
        public IEnumerable ItemsSource { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
        public string Label { get; set; }
        public Color Color { get; set; }
        public double Opacity { get; set; } = 1;
        public bool EnableDataPointSelection { get; set; }
        public ChartColorModel ColorModel { get; set; }
        public ChartDataMarker DataMarker { get; set; }
    }

    public class LineSeries : ChartSeries { }
    public class SplineSeries : ChartSeries { }
    public class SplineAreaSeries : ChartSeries { }
    public class ColumnSeries : ChartSeries { }
    public class BarSeries : ChartSeries { }

    public abstract class ChartAxis : BindableObject
    {
        public ChartAxisTitle Title { get; set; }
    }

    public class CategoryAxis : ChartAxis
    {
        public double LabelRotationAngle { get; set; }
    }

    public class NumericalAxis : ChartAxis
    {
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
    }

    public class ChartAxisTitle : BindableObject
    {
        public string Text { get; set; }
    }

    public abstract class ChartBehavior : BindableObject { }

    public class ChartZoomPanBehavior : ChartBehavior
    {
        public bool EnableSelectionZooming { get; set; }
    }

    /// <summary>
    /// Keeps two palette values; Syncfusion's enum has more, such as Natural and Pineapple.
    /// </summary>
    public enum ChartColorPalette { Metro, Custom }

    public class ChartColorModel : BindableObject
    {
        public ChartColorPalette Palette { get; set; }
        public List<ChartGradientColor> CustomGradientColors { get; } = new List<ChartGradientColor>();
    }

    [ContentProperty(nameof(GradientStops))]
    public class ChartGradientColor
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public List<ChartGradientStop> GradientStops { get; } = new List<ChartGradientStop>();
    }

    public class ChartGradientStop
    {
        public Color Color { get; set; }
        public double Offset { get; set; }
    }

    /// <summary>
    /// Keeps two positions; Syncfusion also has Inner and Center.
    /// </summary>
    public enum DataMarkerLabelPosition { Auto, Outer }

    public class ChartDataMarker : BindableObject
    {
        public bool ShowLabel { get; set; }
        public DataMarkerLabelStyle LabelStyle { get; set; }
    }

    public class DataMarkerLabelStyle : BindableObject
    {
        public Color BackgroundColor { get; set; }
        public DataMarkerLabelPosition LabelPosition { get; set; }
    }
}

namespace Syncfusion.Licensing
{
    /// <summary>The namespace StockCal's files name; the stand-in has no licence logic.</summary>
    public static class SyncfusionLicenseProvider { }
}
