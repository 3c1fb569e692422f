// Stand-in for the MR.Gestures package, written for this project.
using System;

namespace MR.Gestures
{
    /// <summary>A Xamarin.Forms RelativeLayout that reports a rotate gesture.</summary>
    public class RelativeLayout : Xamarin.Forms.RelativeLayout
    {
        public event EventHandler<RotateEventArgs> Rotated;

        /// <summary>Host hook: a rotate gesture on the layout has ended.</summary>
        public void RaiseRotated(RotateEventArgs e = null)
        {
            Rotated?.Invoke(this, e ?? new RotateEventArgs());
        }
    }

    public class RotateEventArgs : EventArgs
    {
    }
}
