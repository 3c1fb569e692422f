// Stand-in for the Xam.Plugin.Geolocator package, written for this project.
using System;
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

    /// <summary>A desktop has no position source: it listens and never reports a position.</summary>
    internal sealed class SilentGeolocator : IGeolocator
    {
        public bool IsListening { get; private set; }

        public event EventHandler<PositionEventArgs> PositionChanged
        {
            add { }
            remove { }
        }

        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null)
        {
            IsListening = true;
            return Task.FromResult(true);
        }
    }
}
