/*
 * Renders NativePicker on Android with a grey arrow at the end of the field, a grey-bordered
 * background, centred text and a text size of 10. The style is applied when an element is attached
 * and applied again after every property change handled by the base renderer.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using TelviVia.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.NativeControls.NativePicker), typeof(TelviVia.Droid.CustomRenderer.NativePickerRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	class NativePickerRenderer : PickerRenderer
	{
		public NativePickerRenderer(Context context) : base(context)
		{

		}

		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			base.OnElementChanged(e);

			SetControlStyle();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			SetControlStyle();
		}

		void SetControlStyle()
		{
			if (Control != null)
			{
				Drawable img = Resources.GetDrawable(Resource.Drawable.arrowGrey);
				img.SetBounds(5, 5, 5, 5);
				// Relative placement puts the arrow on the end side: the right in left-to-right
				// layouts and the left in right-to-left ones.
				Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, img, null);

				Control.Background = Resources.GetDrawable(Resource.Drawable.whiteToLightGreybordered);

				Control.Gravity = GravityFlags.Center;
				// TextSize on an Android TextView is in scaled pixels (sp), so it follows the
				// user's font scale.
				Control.TextSize = 10;
			}
		}
	}
}
