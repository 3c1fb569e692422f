// Stand-in for the TouchView package (namespace TouchEffect), written for this project.
using Xamarin.Forms;

namespace TouchEffect
{
    /// <summary>
    /// A view that reacts to touch. The app's own button (SubmitImage) builds on it and declares
    /// its own Completed event; this base adds nothing to ContentView.
    /// </summary>
    public class TouchView : ContentView
    {
    }
}

namespace TouchEffect.EventArgs
{
    public class TouchCompletedEventArgs : System.EventArgs
    {
    }

    public class TouchStateChangedEventArgs : System.EventArgs
    {
    }

    public class TouchStatusChangedEventArgs : System.EventArgs
    {
    }
}
