/*
 * Renders NativeEditor on Android with monospace text and fixed padding. It uses a transparent
 * background when IsShowBGChat is set and an outlined drawable otherwise. The styling is applied
 * once, when an element is attached.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using TelviVia.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.NativeControls.NativeEditor), typeof(TelviVia.Droid.CustomRenderer.NativeEditorRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	class NativeEditorRenderer : EditorRenderer
	{
		public NativeEditorRenderer(Context context) : base(context)
		{

		}

		protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
		{
			base.OnElementChanged(e);

			// When the editor already has focus, the caret is moved to the end of its current
			// text, for example to index 5 for "Hello".
			if (Control.IsFocused)
			{
				this.Control.SetSelection(this.Control.Text.Length);
			}

			if (Control != null)
			{
				UpdateValues();
			}
		}

		/// <summary>
		/// Both branches apply the same padding in raw pixels (left 20, top 10, right 25, bottom
		/// 10) and the same typeface; only the background differs. An exception ends the method
		/// without being rethrown.
		/// </summary>
		void UpdateValues()
		{
			try
			{
				if ((Element as NativeEditor).IsShowBGChat)
				{
					Control.SetPadding(20, 10, 25, 10);
					Control.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
					Control.Typeface = Typeface.Monospace;
				}
				else
				{
					Control.SetPadding(20, 10, 25, 10);
					Control.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.whiteoutlineForEditor);
					Control.Typeface = Typeface.Monospace;
				}
			}
			catch (Exception ex) { }
		}
	}
}
