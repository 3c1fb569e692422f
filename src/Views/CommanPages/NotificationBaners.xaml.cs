/*
 * Shows app notifications in a popup by loading a server page into a WebView. The constructor
 * binds a view model, builds the XAML, then starts the load without waiting for it. The close
 * button pops the popup, and leaving the page raises PopupClose for any subscriber.
 */
using System;
using System.Threading.Tasks;
using TelviVia.ViewModels;
using TelviVia.ViewModels.CommanPages;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CommanPages {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class NotificationBaners : Rg.Plugins.Popup.Pages.PopupPage
	{
		public event PopupCloseEvent PopupClose;
		readonly CommonPagesViewModel vm = new CommonPagesViewModel();
		public NotificationBaners ()
		{			
			// Set before InitializeComponent so the XAML bindings resolve against vm as they are
			// created.
			BindingContext = vm;
			InitializeComponent();
			GetNotificationList();
		}
		/// <summary>
		/// async void, so the constructor continues before the load finishes; failures are
		/// swallowed inside.
		/// </summary>
		public async void GetNotificationList() {
			try
            {
				UrlWebViewSource liveSource = new UrlWebViewSource();
				liveSource.Url = TelviVia.UtilityClasses.ModCommon.BaseURL + "/app/AppNotification.asp";
				// A blank page in the same dark colour is shown first, and the live URL replaces
				// it after one second.
				WV_AppNotifications.Source = new HtmlWebViewSource { Html = "<html><body bgcolor=\"#232122\"></body></html>" };
				await Task.Delay(1000);
				WV_AppNotifications.Source = liveSource;
			}
			catch (Exception ex)
            {
			}
		}
		void OnOK(VisualElement sender, TouchCompletedEventArgs args)
		{
		}
		void OnBtnClosePopup(object sender,EventArgs args)
		{
			try
			{
				// The count check means PopAsync is never called on an empty popup stack.
				if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
					PopupNavigation.Instance.PopAsync(true);
				}				
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Returning false leaves the back press unhandled by this page.
		/// </summary>
		protected override bool OnBackButtonPressed() { return false; }
		
		protected override void OnDisappearing()
		{
            try
            {
				base.OnDisappearing();
				// Raised on every disappearance; the null check allows no subscriber.
				PopupClose?.Invoke();
			}
			catch (Exception ex)
            {
				UtilityClasses.ModCommon.TraceLog("Error NotificationBaners OnDisappearing " + ex.Message);
            }
		}
	}
}
