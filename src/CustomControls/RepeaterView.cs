using Xamarin.Forms;

namespace TelviVia.CustomControls
{
    /// <summary>
    /// Raised for each item the repeater adds, so subscribers can adjust the created view.
    /// </summary>
    public delegate void RepeaterViewItemAddedEventHandler(object sender, RepeaterViewItemAddedEventArgs args);
}
