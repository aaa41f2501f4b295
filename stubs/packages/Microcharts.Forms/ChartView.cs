// Stand-in for Microcharts.Forms: ChartView, the view that shows a Microcharts chart.
using Xamarin.Forms;

namespace Microcharts.Forms
{
    /// <summary>
    /// This stub draws nothing, unlike Microcharts.Forms, which paints Chart.
    /// </summary>
    public class ChartView : View
    {
        public static readonly BindableProperty ChartProperty = BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView), null);

        public Chart Chart
        {
            get => (Chart)GetValue(ChartProperty);
            set => SetValue(ChartProperty, value);
        }
    }
}
