// Stand-in for the Xam.Plugin.Geolocator package, written for this project.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public enum ActivityType
    {
        AutomotiveNavigation
    }

    public class ListenerSettings
    {
        public ActivityType ActivityType { get; set; }
        public bool AllowBackgroundUpdates { get; set; }
        public bool DeferLocationUpdates { get; set; }
        public double? DeferralDistanceMeters { get; set; }
        public TimeSpan? DeferralTime { get; set; }
        public bool ListenForSignificantChanges { get; set; }
        public bool PauseLocationUpdatesAutomatically { get; set; }
    }

    /// <summary>
    /// The plugin's Position also carries altitude, accuracy, speed, heading and a timestamp; here
    /// only latitude and longitude exist.
    /// </summary>
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; }
    }

    public interface IGeolocator
    {
        bool IsListening { get; }

        event EventHandler<PositionEventArgs> PositionChanged;

        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new SilentGeolocator();
    }

    /// <summary>
    /// A desktop has no position source unless TELVIVIA_LOCATION names one ("lat,lon", invariant
    /// numbers): then it listens and reports that position once listening has started; without
    /// one, location is off and it does not listen.
    /// </summary>
    internal sealed class SilentGeolocator : IGeolocator
    {
        public bool IsListening { get; private set; }

        public event EventHandler<PositionEventArgs> PositionChanged;

        /// <summary>
        /// Unlike the plugin, all four arguments are ignored, and PositionChanged fires once, 200
        /// ms after a successful start, not on each new fix.
        /// </summary>
        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null)
        {
            string[] at = (Environment.GetEnvironmentVariable("TELVIVIA_LOCATION") ?? "").Split(',');
            double lat = 0, lon = 0;
            IsListening = at.Length == 2 && double.TryParse(at[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                && double.TryParse(at[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lon);
            if (IsListening)
                Task.Delay(200).ContinueWith(_ => PositionChanged?.Invoke(this, new PositionEventArgs(new Position { Latitude = lat, Longitude = lon })));
            return Task.FromResult(IsListening);
        }
    }
}
