/*
 * Renders CustomSlider as a native VerticalSeekBar that uses app drawables for the track, thumb
 * and progress. OnElementChanged creates the bar once and styles it. OnLayout then recentres the
 * thumb vertically after each layout pass, because the bar's final height is only known at that
 * point.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Widget;
using TelviVia.Droid.CustomRenderer;
using TelviVia.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XamrGood = Android.Support.V4.Content.Res.ResourcesCompat;
[assembly: ExportRenderer(typeof(CustomSlider), typeof(CustomSliderRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
    public class CustomSliderRenderer : ViewRenderer<CustomSlider, VerticalSeekBar>
    {

        CustomSlider view;
        VerticalSeekBar UIVerticalSlider;
        protected override void OnElementChanged(ElementChangedEventArgs<CustomSlider> e)
        {
            base.OnElementChanged(e);

            // Returns early when the renderer is reused for another element or is being detached,
            // so the native bar is built and styled only for the first element.
            if (e.OldElement != null || e.NewElement == null)
            {
                return;
            }

            if (Control == null)
            {
                UIVerticalSlider = new VerticalSeekBar(Context);
                UIVerticalSlider.SetMinimumHeight(50);
                UIVerticalSlider.SetMinimumWidth(50);
                SetNativeControl(UIVerticalSlider);
            }

            if (e.NewElement != null)
            {

                // The progress drawable is tiled and resolved against the current context theme,
                // while the background and thumb use the overload that takes no theme.
                Control.SetBackground(Resources.GetDrawable(Resource.Drawable.background));
                Control.SetThumb(Resources.GetDrawable(Resource.Drawable.thumb2));
                Control.SetProgressDrawableTiled(Resources.GetDrawable(Resource.Drawable.custom_progress, Context.Theme));
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            // Thumb repositioning runs only on API level 16 and above; on older versions the bar's
            // default thumb placement stays.
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 16 /* Android.OS.BuildVersionCodes.JellyBean */)
            {
                if (Control == null)
                    return;
                VerticalSeekBar slider = Control;
                var thumb = slider.Thumb;
                // Example: a 200-pixel-tall bar with a 40-pixel thumb gives shift 80, so the thumb
                // spans 80 to 120 and sits centred. The left edge is kept and the width is reset
                // to the intrinsic width.
                var shift = (slider.Height / 2) - (thumb.IntrinsicHeight / 2);
                thumb.SetBounds(thumb.Bounds.Left, shift, thumb.Bounds.Left + thumb.IntrinsicWidth, shift + thumb.IntrinsicHeight);
            }
        }
    }
}
