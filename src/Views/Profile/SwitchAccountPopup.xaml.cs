/*
 * Confirmation popup for switching user or logging out, chosen by the string passed to the
 * constructor. OnAppearing sets the prompt text from that string. Yes disables its button, tries
 * logout, message unsubscription and socket close in that order, then closes the app through a
 * platform service. No and the close control only pop the top popup.
 */
using System;
using TelviVia.Models;

namespace TelviVia.Views.Profile
{	
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class SwitchAccountPopup : global::Rg.Plugins.Popup.Pages.PopupPage
	{
		string message;
		public bool IsPageOpen;

		public SwitchAccountPopup(object TempObj)
		{
			// The dynamic cast converts at run time, so a non-string argument throws here before
			// the view is built.
			message = (dynamic)TempObj;
			InitializeComponent ();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Any other message leaves the label text unchanged.
			if(message == "SETTINGS")
			{
                AlertMessage.Text = "Do you really want to switch user?";
            }
			else if(message == "LOGOUT")
			{
				AlertMessage.Text = "Do you really want to Logout?";
            }

		}

		private async void OnBtnYes(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
			try
			{
				// Disabling Yes first keeps repeated taps from starting a second logout while the
				// await is pending.
				DisableButton(true);
                try
                {
					await App.objMainUserViewModel.SendLogout();
                    UtilityClasses.ModCommon.UnsubscribeMessage();
					App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex)
                {
					UtilityClasses.ModCommon.TraceLog(string.Format("ERROR SwitchAccountPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }

				// Closing is queued on the main thread and runs even if logout failed, since
				// errors above are only logged.
				Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
				{
					ICloseApplication service = Xamarin.Forms.DependencyService.Get<ICloseApplication>();
					if (service != null)
					{
						service.closeApplication();
					}
				});
					
				DisableButton(false);
			}
			catch (Exception ex)
			{

			}
		}

		private void OnBtnNo(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
			try
			{
				// Popping only when the stack has a popup avoids popping an empty stack; the pop
				// is not awaited.
				if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
				{
					Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
				}
			}
			catch (Exception ex)
			{

			}
		}

		void OnBtnClosePopup(object sender, EventArgs args)
		{
			try
			{
				if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
				{
					Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
				}
			}
			catch (Exception ex)
			{

			}
		}
		public void DisableButton(Boolean IsDisable)
		{
			if (IsDisable == true)
			{
				ImgYes.IsEnabled = false;
			}
			else
				ImgYes.IsEnabled = true;

		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Clearing Content releases the page's views once hidden, so it shows nothing if
			// opened again.
			Content = null;
			IsPageOpen = false;
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning false leaves back-button handling to the default behaviour.
			return false;
		}
	}
}
