/*
 * Styles a RangeSliderControl through a platform effect registered as
 * "EffectsSlider.RangeSliderRenderer". On attach it sets a red active range, a transparent default
 * track, and the thumb2 drawable for both the normal and pressed thumbs, so the thumb looks the
 * same while dragged. OnDetached leaves these settings in place. If the Control is of another
 * type, the cast throws and all styling is skipped.
 */
using System;
using Android.Graphics;
using TelviVia.Droid.CustomRenderer;
using TelviVia.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.RangeSlider.Forms.Droid;
using static Xamarin.RangeSlider.RangeSliderControl;
[assembly: ResolutionGroupName("EffectsSlider")]
[assembly: ExportEffect(typeof(GameSettingRangeSliderRenderer), "RangeSliderRenderer")]
namespace TelviVia.Droid.CustomRenderer
{
    class GameSettingRangeSliderRenderer:PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                var control = (Xamarin.RangeSlider.RangeSliderControl)Control;
                var ActiveColor = Xamarin.Forms.Color.FromHex("#D80000").ToAndroid();
                control.ActiveColor = ActiveColor;
                control.DefaultColor = Xamarin.Forms.Color.Transparent.ToAndroid();
                // Decoded once and shared by both thumb states.
                var img = BitmapFactory.DecodeResource(Forms.Context.Resources, Resource.Drawable.thumb2);
                control.SetCustomThumbImage(img);
                control.SetCustomThumbPressedImage(img);
            }
            catch (Exception ex)
            {

            }
        }

        protected override void OnDetached()
        {
        }
    }
    
}
