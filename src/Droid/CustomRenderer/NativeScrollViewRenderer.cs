/*
 * Renders NativeScrollView on Android with both scroll bars turned off. This happens each time a
 * property of the attached element changes, not once at attach.
 */
using System;
using System.ComponentModel;
using Android.Content;
using TelviVia.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.NativeControls.NativeScrollView), typeof(TelviVia.Droid.CustomRenderer.NativeScrollViewRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	public class NativeScrollViewRenderer : ScrollViewRenderer
	{
		public NativeScrollViewRenderer(Context context) : base(context)
		{

		}

		protected override void OnElementChanged(VisualElementChangedEventArgs e)
		{
			base.OnElementChanged(e);
			// Only a first attach subscribes: when an old element exists or no element is set, the
			// method returns before the handler is wired.
			if (e.OldElement != null || this.Element == null)
				return;

			if (e.OldElement != null)
				e.OldElement.PropertyChanged -= OnElementPropetyChanged;

			e.NewElement.PropertyChanged += OnElementPropetyChanged;
		}

		/// <summary>
		/// Runs on every property change of the element and resets both scroll bar flags each time.
		/// </summary>
		void OnElementPropetyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				HorizontalScrollBarEnabled = false;
				VerticalScrollBarEnabled = false;
			}
			catch (Exception ex)
			{
			}
		}
	}
}
