// Stand-in for the Microcharts package, written for this project: Chart, LineChart and Entry,
// drawn with SkiaSharp when a platform renders them.
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Microcharts
{
    /// <summary>One value of a chart, with its labels and colour.</summary>
    public class Entry
    {
        public Entry(float value) { Value = value; }
        public float Value { get; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SKColor Color { get; set; } = SKColors.White;
    }

    /// <summary>A chart of entries; a platform view calls Draw when it renders.</summary>
    public abstract class Chart
    {
        public IEnumerable<Entry> Entries { get; set; } = new List<Entry>();
        public SKColor BackgroundColor { get; set; } = SKColors.Transparent;
        public SKColor LabelColor { get; set; } = SKColors.White;
        public float LabelTextSize { get; set; } = 16;
        public float Margin { get; set; } = 20;
        public float? MinValue { get; set; }
        public float? MaxValue { get; set; }

        protected float Min => MinValue ?? System.Math.Min(0, Entries.Any() ? Entries.Min(e => e.Value) : 0);
        protected float Max => MaxValue ?? System.Math.Max(0, Entries.Any() ? Entries.Max(e => e.Value) : 0);

        public void Draw(SKCanvas canvas, int width, int height)
        {
            canvas.Clear(BackgroundColor);
            DrawContent(canvas, width, height);
        }

        public abstract void DrawContent(SKCanvas canvas, int width, int height);

        /// <summary>The points of the entries spread over the width, scaled between Min and Max.</summary>
        protected SKPoint[] Points(int width, int height)
        {
            var list = Entries.ToList();
            float range = Max - Min == 0 ? 1 : Max - Min;
            float step = list.Count > 1 ? (width - 2 * Margin) / (list.Count - 1) : 0;
            return list.Select((e, i) => new SKPoint(Margin + i * step, height - Margin - (e.Value - Min) / range * (height - 2 * Margin))).ToArray();
        }
    }

    /// <summary>A line through the entries, with a dot at each.</summary>
    public class LineChart : Chart
    {
        public float LineSize { get; set; } = 3;
        public float PointSize { get; set; } = 8;

        public override void DrawContent(SKCanvas canvas, int width, int height)
        {
            SKPoint[] points = Points(width, height);
            var entries = Entries.ToList();
            using (var line = new SKPaint { Style = SKPaintStyle.Stroke, StrokeWidth = LineSize, IsAntialias = true, Color = entries.Count > 0 ? entries[0].Color : SKColors.White })
            using (var dot = new SKPaint { Style = SKPaintStyle.Fill, IsAntialias = true })
            using (var text = new SKPaint { Color = LabelColor, TextSize = LabelTextSize, IsAntialias = true })
            {
                for (int i = 1; i < points.Length; i++) canvas.DrawLine(points[i - 1], points[i], line);
                for (int i = 0; i < points.Length; i++)
                {
                    dot.Color = entries[i].Color;
                    canvas.DrawCircle(points[i], PointSize / 2, dot);
                    if (!string.IsNullOrEmpty(entries[i].Label)) canvas.DrawText(entries[i].Label, points[i].X, height - 2, text);
                }
            }
        }
    }
}
