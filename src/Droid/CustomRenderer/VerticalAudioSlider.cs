/*
 * Declares two event handler types; each passes a sender and an Android SeekBar start-tracking or
 * stop-tracking touch event argument.
 */
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Plugin.SimpleAudioPlayer;
using TelviVia.Droid;
using TelviVia.UtilityClasses;
using SeekBar = Android.Widget.SeekBar;

namespace TelviVia.Droid.CustomRenderer
{
    public delegate void VerticalSeekBarStartTrackingTouchEventHandler(object sender, SeekBar.StartTrackingTouchEventArgs args);
    public delegate void VerticalSeekBarStopTrackingTouchEventHandler(object sender, SeekBar.StopTrackingTouchEventArgs args);

}
