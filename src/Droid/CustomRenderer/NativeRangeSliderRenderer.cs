/*
 * Exports a platform effect registered under the name NativeRangeSliderRenderer that styles a
 * RangeSlider control. The active range is red, the inactive track is transparent, and the same
 * round bitmap is used for the thumb in both its normal and pressed states.
 */
using System;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportEffect(typeof(TelviVia.Droid.CustomRenderer.NativeRangeSliderRenderer), "NativeRangeSliderRenderer")]
namespace TelviVia.Droid.CustomRenderer
{
	class NativeRangeSliderRenderer : PlatformEffect
	{
		protected override void OnAttached()
		{
			try
			{
				// The cast requires the effect to be attached to a RangeSliderControl. Otherwise
				// it throws, and the catch leaves the control unstyled.
				var control = (Xamarin.RangeSlider.RangeSliderControl)this.Control;
				var color = Xamarin.Forms.Color.FromHex("#FA0000").ToAndroid();
				control.ActiveColor = color;
				control.DefaultColor = Xamarin.Forms.Color.Transparent.ToAndroid();
				Bitmap thumb_drawable = BitmapFactory.DecodeResource(Xamarin.Forms.Forms.Context.Resources, Resource.Drawable.roundCircle);
				control.SetCustomThumbImage(thumb_drawable);
				control.SetCustomThumbPressedImage(thumb_drawable);
			}
			catch (Exception ex) { }
		}

		/// <summary>
		/// Detaching does not undo the styling.
		/// </summary>
		protected override void OnDetached()
		{
		}
	}
}
