/*
 * Renders the main tab page on Android by flipping the tabbed layout vertically before each layout
 * pass, hiding the tab strip and turning off swiping on the page pager. OnLayout calls
 * InvertLayoutThroughScale first and the base layout second, so the scale values are already set
 * when the children are positioned.
 */
using System;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelviVia.Views.Lobby.MainTabPage), typeof(TelviVia.Droid.CustomRenderer.MainPageTabPageRenderer))]
namespace TelviVia.Droid.CustomRenderer
{
	class MainPageTabPageRenderer : TabbedPageRenderer
	{
		public MainPageTabPageRenderer(Context context) : base(context)
		{
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			try
			{
				InvertLayoutThroughScale();
				base.OnLayout(changed, l, t, r, b);
			}
			catch (Exception ex)
			{
				string strErrorMessage = ex.Message;

			}
		}

		/// <summary>
		/// A ScaleY of -1 on the container mirrors the whole page vertically. Setting -1 again on
		/// the tab strip and the pager flips each of them back, so their content reads upright
		/// while their positions stay mirrored top to bottom.
		/// </summary>
		private void InvertLayoutThroughScale()
		{
			try
			{
				ViewGroup viewGroup = ViewGroup;
				viewGroup.ScaleY = -1f;

				TabLayout tabLayout = null;
				ViewPager viewPager = null;

				for (int i = 0; i < ChildCount; i++)
				{
					var child = GetChildAt(i);
					if (child is TabLayout)
					{
						tabLayout = (TabLayout)child;
					}
					else if (child is ViewPager)
					{
						viewPager = (ViewPager)child;
					}
				}

				tabLayout.ScaleY = viewPager.ScaleY = -1f;

				tabLayout.Visibility = ViewStates.Gone;

				if (viewPager != null)
				{
					// Get reference to the EnableGesture property
					var method = viewPager.GetType().GetProperty("EnableGesture");
					method.SetValue(viewPager, false, null);
				}
			}
			catch (Exception ex)
			{
				UtilityClasses.ModCommon.TraceLog("Error MainPageTabPageRenderer-InvertLayoutThroughScale " + ex.Message.ToString());
			}
		}
	}
}
