// Stand-in for the Microcharts.Forms package, written for this project: ChartView, holding a Chart.
using Xamarin.Forms;

namespace Microcharts.Forms
{
    /// <summary>Shows a Chart; the platform's renderer draws it with Chart.Draw.</summary>
    public class ChartView : View
    {
        public static readonly BindableProperty ChartProperty = BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView), null);

        public Chart Chart { get { return (Chart)GetValue(ChartProperty); } set { SetValue(ChartProperty, value); } }
    }
}
