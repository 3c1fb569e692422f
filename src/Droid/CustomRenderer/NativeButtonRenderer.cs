/*
 * Renders NativeButton on Android: once the native button exists, it always gets a monospace
 * typeface, and it gets the touch-aware red drawable as background only when the element's
 * IsApplyBackground flag is set.
 */
using Android.Content;
using Android.Graphics;
using TelviVia.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.NativeControls.NativeButton), typeof(TelviVia.Droid.CustomRenderer.NativeButtonRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	class NativeButtonRenderer : ButtonRenderer
	{
		public NativeButtonRenderer(Context context) : base(context)
		{

		}

		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);
			// Control is null until the base renderer has created the native button.
			if (Control != null)
			{
				if ((Element as NativeButton).IsApplyBackground)
				{
					Control.Background = Resources.GetDrawable(Resource.Drawable.RedDrawableHasTouch);
				}
				Control.Typeface = Typeface.Monospace;
			}
		}
	}
}
