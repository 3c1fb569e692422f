/*
 * Renders NativeProfileImage by clipping its drawn child to a circle centred in the view. On first
 * attach below API level 18 it switches to software layering, where hardware-accelerated canvases
 * do not support ClipPath.
 */
using System;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Content;
using TelviVia.NativeControls;
using Android.Views;
using Android.Graphics;
using Android.Support.V4.View;
using TelviVia.UtilityClasses;
using Android.OS;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.NativeControls.NativeProfileImage), typeof(TelviVia.Droid.CustomRenderer.NativeProfileImageRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	class NativeProfileImageRenderer : ImageRenderer
	{
		public NativeProfileImageRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
		{
			base.OnElementChanged(e);

			if (e.OldElement == null)
			{
				if ((int)Build.VERSION.SdkInt < 18)
					SetLayerType(LayerType.Software, null);
			}
		}

		protected override bool DrawChild(Canvas canvas, Android.Views.View child, long drawingTime)
		{
			try
			{
				// The radius is a third of the shorter side plus 10 pixels. For a 90 by 120 view,
				// 90 / 3 = 30, plus 10 gives 40, so the image corners outside the circle are cut
				// away. Below 60 pixels on the shorter side, the circle is wider than the view.
				var radius = Math.Min(Width, Height) / 3;
				var strokeWidth = 10;
				radius += strokeWidth;

				// Create a path that defines a circle.
				Path circlePath = new Path();
				circlePath.AddCircle(Width / 2, Height / 2, radius, Path.Direction.Ccw);
				canvas.Save();
				canvas.ClipPath(circlePath);
				var result = base.DrawChild(canvas, child, drawingTime);
				canvas.Restore();
				return result;
			}
			catch (Exception exp) { }
			return base.DrawChild(canvas, child, drawingTime);
		}
	}
}
