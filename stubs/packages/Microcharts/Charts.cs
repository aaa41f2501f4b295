// Stand-in for Microcharts: the chart objects, which hold their entries and settings (Microcharts.Forms.ChartView shows them).
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Microcharts
{
    public enum Orientation { Horizontal, Vertical }

    public class Entry
    {
        public Entry(float value) { Value = value; }

        public float Value { get; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SKColor Color { get; set; } = SKColors.Black;
    }

    /// <summary>
    /// This stub has no drawing code, whereas Microcharts charts render themselves onto an
    /// SKCanvas.
    /// </summary>
    public abstract class Chart
    {
        float? maxValue, minValue;

        public IEnumerable<Entry> Entries { get; set; } = new Entry[0];
        public float Margin { get; set; } = 20;
        public float LabelTextSize { get; set; } = 16;

        // Unless set, the bounds come from the entries (and include zero), as Microcharts computes them.
        public float MaxValue
        {
            get => maxValue ?? Entries.Select(entry => entry.Value).Concat(new[] { 0f }).Max();
            set => maxValue = value;
        }

        public float MinValue
        {
            get => minValue ?? Entries.Select(entry => entry.Value).Concat(new[] { 0f }).Min();
            set => minValue = value;
        }
    }

    public class BarChart : Chart
    {
        public Orientation LabelOrientation { get; set; } = Orientation.Vertical;
        public Orientation ValueLabelOrientation { get; set; } = Orientation.Vertical;
    }

    public class DonutChart : Chart { }
}
