// Stand-in for UltimateXF: the bar chart data the app builds (entries, data sets with their colours, chart data with its Y range).
using System.Collections.Generic;
using Xamarin.Forms;

namespace UltimateXF.Widget.Charts.Models
{
    public class EntryChart
    {
        public EntryChart(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }
        public float Y { get; }
    }
}

namespace UltimateXF.Widget.Charts.Models.BarChart
{
    public interface IBarDataSet { }

    public class BarDataSet : IBarDataSet
    {
        public BarDataSet(List<EntryChart> entries, string label)
        {
            Entries = entries;
            Label = label;
        }

        public List<EntryChart> Entries { get; }
        public string Label { get; }
        public List<Color> Colors { get; set; }
    }

    public class BarChartData
    {
        public BarChartData(List<IBarDataSet> dataSets) { DataSets = dataSets; }

        public List<IBarDataSet> DataSets { get; }
        public float YMax { get; set; }
        public float YMin { get; set; }
    }
}
