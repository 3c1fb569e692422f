/*
 * Renders ClubListFrame on Android by choosing a single frame background drawable from the
 * element's flags when an element is attached.
 */
using Android.Content;
using Android.Support.V4.Content;
using TelviVia.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.NativeControls.ClubListFrame), typeof(TelviVia.Droid.CustomRenderer.NativeClubListFrame))]
namespace TelviVia.Droid.CustomRenderer
{
	class NativeClubListFrame : FrameRenderer
	{
		public NativeClubListFrame(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
		{
			base.OnElementChanged(e);
			// Flags are checked in a fixed order and the first true one wins. For example, BgPlain
			// and BgOutgoing both true give ClubChatPlain. When no flag is set, the background
			// falls back to ClubChatPlainBg.
			var elemnet = Element as TelviVia.NativeControls.ClubListFrame;
			if(elemnet.BgPlain)
			{
				Background = ContextCompat.GetDrawable(Context, Resource.Drawable.ClubChatPlain);
			}
			else if (elemnet.BgTournyPlain)
			{
				Background = ContextCompat.GetDrawable(Context, Resource.Drawable.TournyChatPlain);
			}
			else if (elemnet.BgIncoming)
			{
				Background = ContextCompat.GetDrawable(Context, Resource.Drawable.chatIncomingBg);
			}
			else if (elemnet.BgOutgoing)
			{
				Background = ContextCompat.GetDrawable(Context, Resource.Drawable.chatOutgoingBg);
			}
			else
			{
				Background =ContextCompat.GetDrawable(Context, Resource.Drawable.ClubChatPlainBg);
			}

				
		}
	}
}
