/*
 * Reports the colour under the user's finger on a CustomImage. On every touch-down, move or lift
 * over the native image view, the touch handler takes a bitmap of what is drawn. getHexValue reads
 * the pixel at the touch point, and the resulting "#RRGGBB" string goes to the element's
 * OnPressed. Touches beyond the bitmap's right or bottom edge report the element's current
 * HEXValue instead.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using TelviVia.Droid.CustomRenderer;
using TelviVia.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: ExportRenderer(typeof(CustomImage), typeof(CustomImageRenderer))]
namespace TelviVia.Droid.CustomRenderer
{

    class CustomImageRenderer : ImageRenderer
    {
        public CustomImageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);
            CustomImage customImage = e.NewElement as CustomImage;
            // The handler is attached each time OnElementChanged runs, and it uses the customImage
            // captured from that call.
            this.Control.Touch += (sender, args) =>
            {
                // GetPixel From ImageView
                try
                {
                    ImageView iv = (ImageView)sender;
                    
                    // Tries the renderer's own drawing cache first and falls back to the
                    // ImageView's cache when that is null.
                    this.BuildDrawingCache(true);
                    Android.Graphics.Bitmap bitmap = GetDrawingCache(true);
                    if (bitmap == null)
                    {
                        bitmap = iv.GetDrawingCache(true);
                        if(bitmap == null)
                        {
                            bitmap = ((Android.Graphics.Drawables.BitmapDrawable)sender).Bitmap;
                        }
                    }
                    // Down, Move and Up are all reported the same way, so the colour updates
                    // continuously while dragging and once more on release.
                    if (args.Event.Action == MotionEventActions.Down)
                    {
                        customImage.OnPressed(getHexValue((int)args.Event.GetX(), (int)args.Event.GetY(), bitmap, customImage));
                    }
                    else if (args.Event.Action == MotionEventActions.Move)
                    {
                        customImage.OnPressed(getHexValue((int)args.Event.GetX(), (int)args.Event.GetY(), bitmap, customImage));
                    }
                    else if (args.Event.Action == MotionEventActions.Up)
                    {
                        customImage.OnPressed( getHexValue((int)args.Event.GetX(), (int)args.Event.GetY(), bitmap, customImage));
                    }

                }
                catch(Exception exp)
                {

                }


            };
        }

        /// <summary>
        /// Touch coordinates are used directly as bitmap pixel indices, so they match only when the
        /// bitmap is drawn at the view's size. For example, a pixel with red 255, green 128 and
        /// blue 0 gives "#FF8000", and alpha is dropped.
        /// </summary>
        public string getHexValue(int rX, int rY, Android.Graphics.Bitmap bitmap, CustomImage customImage)
        {
            string hexValue = "";
            if (rX < bitmap.Width && rY < bitmap.Height)
            {
                Android.Graphics.Color PixelColor = new Android.Graphics.Color(bitmap.GetPixel(rX, rY));
                hexValue = $"#{PixelColor.R:X2}{PixelColor.G:X2}{PixelColor.B:X2}";
            }
            else
            {
                // Reports the element's current HEXValue again, so a touch past the right or
                // bottom edge does not change the reported colour.
                hexValue = customImage.HEXValue;
            }

            return hexValue;
        }
    }
}
