/*
 * Renders NativeLabel on Android with a monospace typeface once the native text view exists. Any
 * exception, including one from the base renderer, is logged with its message and stack trace and
 * is not rethrown.
 */
using System;
using Android.Content;
using Android.Graphics;
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.NativeControls.NativeLabel), typeof(TelviVia.Droid.CustomRenderer.NativeLabelRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	class NativeLabelRenderer : LabelRenderer
	{
		public NativeLabelRenderer(Context context) : base(context)
		{

		}

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			try
			{
				base.OnElementChanged(e);

				if (Control != null)
				{
					Control.Typeface = Typeface.Monospace;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog(string.Format("NativeLabelRenderer OnElementChanged - Message = {0} , STACKSTARCE = {1}", ex.Message, ex.StackTrace));
			}
		}
	}
}
