/*
 * Hides the tab strip of the game page's tabbed view and mirrors the vertical order of the tab bar
 * and pager. Before every layout pass, the whole view group is flipped with ScaleY = -1, and its
 * TabLayout and ViewPager children are flipped back so their contents draw upright. The tab layout
 * is then set to Gone. Errors in either step are caught and their message discarded, so layout
 * still proceeds.
 */
using TelviVia.Droid.CustomRenderer;
using System;
using Android.Content;
using Android.Graphics;

using Android.Support.Design.Widget;
using Android.Support.V4.View;
using TelviVia.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
[assembly: ExportRenderer(typeof(TelviVia.GamePageTab), typeof(GamePageTabPageRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
    class GamePageTabPageRenderer : TabbedPageRenderer
    {
        public GamePageTabPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            try
            {
                // Runs before base.OnLayout so the scale and visibility are already set when the
                // children are positioned.
                InvertLayoutThroughScale();
                base.OnLayout(changed, l, t, r, b);
            }
            catch (Exception ex)
            {
                String x = ex.Message;
            }
        }
        void InvertLayoutThroughScale()
        {
            try
            {
                //Invert ViewGroup
                ViewGroup.ScaleY = -1;

                TabLayout tabLayout = null;
                ViewPager viewPager = null;
                //Gets the views and looks for tabs and pagers to rescale when the ViewGroup is inverted
                for (int i = 0; i < ChildCount; i++)
                {
                    var child = GetChildAt(i);
                    if (child is TabLayout)
                        tabLayout = (TabLayout)child;
                    else if (child is ViewPager)
                        viewPager = (ViewPager)child;
                }
                //Rescale and hide the tab
                tabLayout.ScaleY = viewPager.ScaleY = -1;
                tabLayout.Visibility = Android.Views.ViewStates.Gone;
            }
            catch (Exception ex)
            {
                string x = ex.Message;
            }
        }
    }


}
