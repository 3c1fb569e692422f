/*
 * Renders NativeProgressbar on Android with custom track and progress drawables. It copies the
 * element's MaxValue and ProgressValue to the native bar's Max and Progress when an element is
 * attached and again on every element property change.
 */
using System;
using System.ComponentModel;
using Android.Content;
using TelviVia.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.NativeControls.NativeProgressbar), typeof(TelviVia.Droid.CustomRenderer.NativeProgressbarRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	class NativeProgressbarRenderer : ProgressBarRenderer
	{
		public NativeProgressbarRenderer(Context context) : base(context)
		{

		}

		protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
		{
			base.OnElementChanged(e);

			try
			{
				Control.ScaleY = 1f;
				Control.Background = Resources.GetDrawable(Resource.Drawable.ProgressbarTrack);
				Control.ProgressDrawable = Resources.GetDrawable(Resource.Drawable.ProgressbarDrawble);


				if (Control != null)
				{
					UpdateValues();
				}

			}
			catch (Exception ex) { }
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			UpdateValues();
		}

		/// <summary>
		/// Max is set before Progress because Android clamps Progress to the current Max. For
		/// example, raising the maximum from 100 to 500 with a progress of 300 would otherwise
		/// leave the progress at 100.
		/// </summary>
		void UpdateValues()
		{
			var DataElement = Element as NativeProgressbar;
			Control.Max = DataElement.MaxValue;
			Control.Progress = DataElement.ProgressValue;
		}
	}
}
