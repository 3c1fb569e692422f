/*
 * Renders NativeImage on Android and keeps an image flagged as the current day spinning. A Forms
 * Animation turns Rotation from 0 to 360 degrees over 3000 ms in 16 ms steps. After each turn, the
 * repeat callback RepeatDeal decides whether another turn starts.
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

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.NativeControls.NativeImage), typeof(TelviVia.Droid.CustomRenderer.NativeImageRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	class NativeImageRenderer : ImageRenderer
	{
		public NativeImageRenderer(Context context) : base(context)
		{

		}

		/// <summary>
		/// Kept in a field so RepeatDeal can reach the running animation.
		/// </summary>
		Animation RotateAnimation;
		protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
		{
			base.OnElementChanged(e);
			try
			{
				var DailyImageObj = Element as NativeImage;
				if (DailyImageObj.IsCurrentDay)
				{
					RotateAnimation = new Animation(
						  (d) =>
						  {
							  DailyImageObj.Rotation = d;
						  }, 0, 360, Easing.Linear);
					RotateAnimation.Commit(DailyImageObj, "DailyRewardsLogin", 16, 3000, Easing.Linear,
						null,
						() => RepeatDeal());
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error DailyRewards Animation-OnCollectChips " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Returning true makes Commit start another 0 to 360 turn; returning false ends the cycle.
		/// An exception also returns false after its message is logged.
		/// </summary>
		public bool RepeatDeal()
		{
			try
			{
				// Spinning stops once free chips are taken or the popup is closed; the renderer
				// stays attached, and Forms disposes it when its page goes.
				if (App.objMainUserViewModel.IsFreeChipsTaken || App.objMainUserViewModel.IsFreeChipPopupClosed)
				{
					var callbackData = RotateAnimation.GetCallback();
					return false;
				}
				else
					return true;
			}
			catch (Exception ex) { ModCommon.TraceLog("Error DailyRewards Animation-RepeatDeal " + ex.Message.ToString()); return false; }
		}


		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
