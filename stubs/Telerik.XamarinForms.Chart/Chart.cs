// Stand-in for the Telerik.XamarinForms.Chart library (RadCartesianChart and its series, axes and behaviors), which no registry here serves; it draws nothing and keeps what it is given.
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Chart
{
    public class RadCartesianChart : View
    {
        public ObservableCollection<CartesianSeries> Series { get; } = new ObservableCollection<CartesianSeries>();
        public CartesianAxis HorizontalAxis { get; set; }
        public CartesianAxis VerticalAxis { get; set; }
    }

    public abstract class CartesianSeries
    {
        public IEnumerable ItemsSource { get; set; }
        public string DisplayName { get; set; }
        public PropertyNameDataPointBinding ValueBinding { get; set; }
        public PropertyNameDataPointBinding CategoryBinding { get; set; }
    }

    public class LineSeries : CartesianSeries
    {
        public Color Stroke { get; set; }
    }

    /// <summary>
    /// Only the property name is kept; no value is read from the items, unlike Telerik's binding,
    /// which reads the named property of each data item.
    /// </summary>
    public class PropertyNameDataPointBinding
    {
        public PropertyNameDataPointBinding(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }

    public abstract class CartesianAxis
    {
        public string LabelFormat { get; set; }
    }

    public class NumericalAxis : CartesianAxis
    {
        public bool ShowLabels { get; set; } = true;
        public double MajorTickThickness { get; set; } = 1;
    }

    public enum TimeInterval { Minutes, Hours, Days }

    public enum AxisPlotMode { OnTicks, BetweenTicks }

    public class DateTimeContinuousAxis : CartesianAxis
    {
        public double GapLength { get; set; }
        public AxisPlotMode PlotMode { get; set; }
        public TimeInterval MajorStepUnit { get; set; }
        public double MajorStep { get; set; }
    }

    public enum TooltipTriggerMode { Tap }

    public class ChartTooltipBehavior : Behavior<RadCartesianChart>
    {
        public TooltipTriggerMode TriggerMode { get; set; }
    }

    public enum ChartPanZoomMode { None, Horizontal }

    /// <summary>
    /// Both modes and HandleDoubleTap are only stored; no pan or zoom gesture is handled, unlike
    /// Telerik's behavior.
    /// </summary>
    public class ChartPanAndZoomBehavior : Behavior<RadCartesianChart>
    {
        public ChartPanZoomMode ZoomMode { get; set; }
        public ChartPanZoomMode PanMode { get; set; }
        public bool HandleDoubleTap { get; set; }
    }
}
