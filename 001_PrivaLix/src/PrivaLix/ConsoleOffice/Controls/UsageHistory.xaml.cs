/*
 * Turns usage-history records into display rows for a list view. Each record becomes a private row
 * object. Its icon is converted from the lower-cased session type name, its duration comes from
 * the static ToReadableString, and its size and status come from extension formatters. The
 * projection is deferred, so rows are built when the list view enumerates its source rather than
 * when DisplayHistory runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using PrivaLix.Base.DataItems;
using PrivaLix.DataItems;

namespace PrivaLix.ConsoleOffice.Controls
{
    public partial class UsageHistory
    {
        private readonly List<System.Windows.Media.ImageSource> _icons;

        public UsageHistory()
        {
            InitializeComponent();
        }

        public void DisplayHistory(IEnumerable<UsageHistoryItem> usageHistory)
        {
            // ItemsSource receives the unevaluated Select query, so the records are read and
            // converted only when the view enumerates it. A null ArchivedItemCount is shown as
            // "N/A"; any other value is shown as its number text.
            listViewUsageHistory.ItemsSource = usageHistory.Select(item => new UsageHistoryRow
                                                                                {
                                                                                    Type = new ImageConverter().ConvertFromString(item.SessionType.ToString()!=null ?item.SessionType.ToString().ToLower():"default") as System.Windows.Media.ImageSource,
                                                                                    StartDate = item.SessionStart.LocalDateTime,
                                                                                    Duration = ToReadableString(item.SessionLength),
                                                                                    ItemsCount = item.UpdatedItemCount,
                                                                                    Size = item.UpdatedDataLength.ToReadableString(),
                                                                                    Status = item.StopReason.ToReadableStatus(),
                                                                                    Archived = item.ArchivedItemCount == null ? "N/A" : item.ArchivedItemCount.ToString()
                                                                                });
        }

        /// <summary>
        /// With days present, the hours part is the hour component after the day prefix. For
        /// example, 1 day 2 h 3 min 4 s gives "1d 2:3:4 h". Under a day, the floored TotalHours is
        /// used instead, so 90 minutes gives "1:30:0 h". No field is zero-padded.
        /// </summary>
        public static string ToReadableString(TimeSpan span)
        {
            return string.Format("{0}{1}",
                                 span.Days > 0 ? string.Format("{0:0}d ", span.Days) : string.Empty,
                                 string.Format("{0}:{1}:{2} h",
                                               span.Days > 0 ? span.Hours : (int) Math.Floor(span.TotalHours), span.Minutes, span.Seconds));
        }

        /// <summary>
        /// Holds one displayed row. Every value except the icon, start date and item count is
        /// already a formatted string.
        /// </summary>
        private class UsageHistoryRow
        {
            public System.Windows.Media.ImageSource Type { get; set; }

            public DateTime StartDate { get; set; }

            public string Duration { get; set; }

            public int ItemsCount { get; set; }

            public string Size { get; set; }

            public string Status { get; set; }

            public string Archived { get; set; }
        }
    }
}
