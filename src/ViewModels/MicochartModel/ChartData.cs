using System;
using System.Collections.Generic;
using System.Linq;
using Microcharts;
using SkiaSharp;
using TelviVia.UtilityClasses;

namespace TelviVia.ViewModels.MicochartModel
{
    /// <summary>
    /// Builds the career report's chart from the player's winnings by day.
    /// </summary>
    public static class ChartData
    {
        /// <summary>
        /// One line chart of the day's winnings: for "D" and "L" one point per day from StartDay
        /// to EndDay, for "M" one point per day of the list.
        /// </summary>
        public static Chart[] GetGraphData(List<CareerGraphData> GraphDataList, string ReportType, DateTime StartDay, DateTime EndDay)
        {
            try
            {
                List<CareerGraphData> list = GraphDataList ?? new List<CareerGraphData>();
                List<DateTime> days;
                if (ReportType == "M")
                {
                    days = list.Select(x => x.Date.Date).Distinct().OrderBy(x => x).ToList();
                }
                else
                {
                    days = new List<DateTime>();
                    for (DateTime d = StartDay.Date; d <= EndDay.Date; d = d.AddDays(1))
                    {
                        days.Add(d);
                    }
                }
                var entries = days.Select(d =>
                {
                    float value = (float)list.Where(x => x.Date.Date == d).Sum(x => x.Balance);
                    return new Microcharts.Entry(value)
                    {
                        Label = d.ToString(ReportType == "M" ? "dd" : "dd/MM"),
                        ValueLabel = value.ToString("0.00"),
                        Color = value < 0 ? SKColor.Parse("#A71D22") : SKColor.Parse("#2ECC71")
                    };
                }).ToList();
                return new Chart[] { new LineChart { Entries = entries, LabelTextSize = 20 } };
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChartData-GetGraphData " + ex.Message);
                return null;
            }
        }
    }
}
