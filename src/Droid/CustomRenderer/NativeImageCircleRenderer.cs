/*
 * Draws NativeImageCircle as a round image. The image is first clipped to the largest circle that
 * fits the view. A red outline ring and a dark filled disc are then drawn, and the child's drawing
 * cache is drawn again inside the circle on top of them. On first attach below API level 18 the
 * view switches to software layering, because hardware-accelerated canvases there do not support
 * ClipPath.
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

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.NativeControls.NativeImageCircle), typeof(TelviVia.Droid.CustomRenderer.NativeImageCircleRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	class NativeImageCircleRenderer : ImageRenderer
	{
		public NativeImageCircleRenderer(Context context) : base(context)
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
				// Integer division: a 101 by 80 view gives a radius of 40, centred at (50, 40).
				// Because strokeWidth is 0, the radius is unchanged.
				var radius = Math.Min(Width, Height) / 2;
				var strokeWidth = 0;
				radius += strokeWidth;

				// Create a path that defines a circle.
				Path circlePath = new Path();
				circlePath.AddCircle(Width / 2, Height / 2, radius, Path.Direction.Ccw);
				canvas.Save();
				canvas.ClipPath(circlePath);
				// This base drawing result is what the method returns. The drawing that follows
				// only paints over the canvas.
				var result = base.DrawChild(canvas, child, drawingTime);
				canvas.Restore();

				// Create a path that defines a circle.
				circlePath = new Path();
				circlePath.AddCircle(Width / 2, Height / 2, radius, Path.Direction.Ccw);

				Paint paint = new Paint();
				paint.AntiAlias = true;
				paint.StrokeWidth = 5;
				paint.SetStyle(Paint.Style.Stroke);
				paint.Color = Android.Graphics.Color.ParseColor("#D6432E");
				canvas.DrawPath(circlePath, paint);

				Paint paint1 = new Paint();
				paint1.AntiAlias = true;
				paint1.StrokeWidth = 5;
				paint1.SetStyle(Paint.Style.Fill);
				paint1.Color = Android.Graphics.Color.ParseColor("#2D2D2D");
				// The disc is drawn after the ring with the same radius and covers the inner half
				// of the 5-pixel stroke, so about 2.5 pixels of red stay visible outside it.
				canvas.DrawCircle(Width / 2, Height / 2, radius, paint1);
				canvas.Save();
				canvas.ClipPath(circlePath);
				canvas.DrawBitmap(child.GetDrawingCache(true), 0, 0, new Paint());
				canvas.Restore();

				paint.Dispose();
				paint1.Dispose();
				circlePath.Dispose();
				return result;
			}
			catch (Exception exp) { }
			// Reached only if the drawing above throws; the child is then drawn through the base
			// renderer.
			return base.DrawChild(canvas, child, drawingTime);
		}
	}
}
