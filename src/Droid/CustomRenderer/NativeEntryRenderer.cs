/*
 * Renders NativeEntry on Android. Each new native text field first gets default styling: no
 * suggestions, a grey-bordered background, vertically centred text and a monospace typeface. Each
 * of the element's flags is then checked in turn and may override the input type, the background
 * or the padding. Every check is a separate if, so the flags combine rather than exclude each
 * other.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using TelviVia.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Support.V4.Content;
using Android.Text;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.NativeControls.NativeEntry), typeof(TelviVia.Droid.CustomRenderer.NativeEntryRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	class NativeEntryRenderer : EntryRenderer
	{
		public NativeEntryRenderer(Context context) : base(context)
		{
			AutoPackage = false;
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);

			if (Control != null)
			{

				Control.InputType = InputTypes.TextFlagNoSuggestions;
				Control.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.whiteToLightGreybordered);
				Control.Gravity = GravityFlags.CenterVertical;
				Control.Typeface = Typeface.Monospace;


				var element = Element as NativeEntry;

				// The input-type flags run in sequence with no else, so when several are true the
				// last assignment wins. For example, IsAllLetersCap together with IsOnlyNumbers
				// leaves a numeric keyboard, and IsCustomtPassword turns that into password text.
				if (element.IsAllLetersCap)
				{
					Control.InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters;
				}

				if (element.IsOnlyNumbers)
				{
					Control.InputType = InputTypes.ClassNumber;
				}


				if (element.IsCustomtPassword)
				{
					Control.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
				}

				if (element.IsTxtSearchMember)
				{
					Control.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.yellowBorderedEntry);
					Control.SetPadding(80, 10, 25, 10);
				}

				if (element.IsOnlyDecimal)
				{
					Control.InputType = InputTypes.ClassPhone;
				}

				// The background flags follow the same last-wins order, and each one replaces both
				// the background and the padding. For example, IsHideBG and IsShowBG both true end
				// with the rounded blue drawable and padding 20, 10, 25, 10. SetPadding values are
				// raw pixels.
				if (element.IsHideBG)
				{
					Control.SetPadding(20, 0, 25, 0);
					Control.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
				}

				if (element.IsShowBG)
				{
					Control.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.roundedBlueEntry);
					Control.SetPadding(20, 10, 25, 10);
				}

				if (element.IsLoginUserNameBG)
				{
					Control.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.loginUsername);
					Control.SetPadding(50, 0, 0, 0);
				}

				if (element.IsBorderless)
				{
					Control.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.MessageId);
					Control.SetPadding(50, 0, 0, 0);
				}

				if (element.IsLoginPassBG)
				{
					Control.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.customPass);
					Control.SetPadding(150, 0, 0, 0);
				}
				if (element.IsPlaneTextBG)
				{
					Control.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.PlaneTextBg);
					Control.SetPadding(50, 0, 0, 0);
				}

				if (element.IsShowBGC)
				{
					Control.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.roundedBlueWhite);
					Control.SetPadding(20, 10, 25, 10);
				}

				if (element.IsPlayerEntry)
				{
					Control.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.searchIconPlayer);
					Control.SetPadding(50, 0, 0, 0);
				}
			}
		}
	}
}
