/*
 * Side-menu view whose tap handlers open a page or popup and then raise OnMenuClicked with false.
 * The dashboard, deposit, withdraw and KYC items share one page type, CashierHomePage, and differ
 * only in the mode string passed to it. Profile, cashier and career pages go onto the modal stack,
 * and only when that page is not already on top. Feedback, settings, account and logout open Rg
 * popups, and the visualizer item sends a MessagingCenter message. Most work is queued onto the UI
 * thread, and failures are written to ModCommon.TraceLog.
 */
using System;
using System.Linq;
using Plugin.Share;
using Plugin.Share.Abstractions;
using TelviVia.UtilityClasses;
using TelviVia.Views.CommanPages;
using TelviVia.Views.Profile;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Menu
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuOption : ContentView
	{
        /// <summary>
        /// Subscribers learn from this event that a menu item was handled; every handler raises it
        /// with false after its own navigation step.
        /// </summary>
        public event GlobalMenunDelegate OnMenuClicked;
        public MenuOption()
		{
			InitializeComponent ();
		}

        private void OnDashboardClick(object sender, EventArgs args)
        {
            try
            {
                // The outer try covers only queuing this lambda, which runs later on the UI thread
                // outside it, so errors inside the lambda are not logged here.
                Device.BeginInvokeOnMainThread(() =>
               {
                   // The check looks only at the type of the top page, not at its mode. Tapping
                   // Deposit while a CashierHomePage opened as "DASHBOARD" is on top pushes
                   // nothing, and the menu is still reported as handled.
                   if (Navigation.ModalStack.Count == 0 ||
                   Navigation.ModalStack.Last().GetType() != typeof(Views.Cashier.CashierHomePage))
                   {
                       // The push is not awaited, so the event below fires while the page may
                       // still be animating in.
                       Navigation.PushModalAsync(new Cashier.CashierHomePage("DASHBOARD"));
                   }

                   OnMenuClicked.Invoke(false);
               });

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MenuOption OnDashboardClick" + ex.Message.ToString());
            }
        }

        private void OnDepositeClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // This inner try catches failures inside the queued lambda itself, which the
                    // outer try cannot reach.
                    try
                    {
                        if (Navigation.ModalStack.Count == 0 ||
                               Navigation.ModalStack.Last().GetType() != typeof(Views.Cashier.CashierHomePage))
                        {
                            Navigation.PushModalAsync(new Cashier.CashierHomePage("DEPOSIT"));
                        }
                        OnMenuClicked.Invoke(false);
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error OnDepositeClick_Tapped " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnDepositeClick_Tapped " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// The method is async void but never awaits; it only queues work and returns.
        /// </summary>
        public async void OnInviteClickClick(object sender, EventArgs args)
        {
            try
            {
                // Where the share plugin reports no support, the method returns before the profile
                // page is opened or the menu event is raised.
                if (!CrossShare.IsSupported) return;
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (Navigation.ModalStack.Count == 0 ||
                            Navigation.ModalStack.Last().GetType() != typeof(ProfilePage))
                    {
                        // This flag is set on the app-wide view model before the profile page is
                        // built, and it stays set after the page closes.
                        App.objMainUserViewModel.isBackBtnVisible = true;
                        Navigation.PushModalAsync(new ProfilePage());
                    }
                    OnMenuClicked.Invoke(false);
                });
             }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnInviteClickClick " + ex.Message.ToString());
            }
        }
        private void OnWithdrawClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
               {
                   // Same top-of-stack rule as the other cashier items, here with the "WITHDRAW"
                   // mode.
                   if (Navigation.ModalStack.Count == 0 ||
                           Navigation.ModalStack.Last().GetType() != typeof(Views.Cashier.CashierHomePage))
                   {
                       Navigation.PushModalAsync(new Cashier.CashierHomePage("WITHDRAW"));
                   }
                   OnMenuClicked.Invoke(false);
               });               
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnDepositeClick_Tapped " + ex.Message.ToString());
            }
        }
        private void OnFeedBackClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    SendFeedback popup = new SendFeedback();
                    // The popup push is not awaited here, unlike in the settings handler, so the
                    // menu event is raised at once.
                    PopupNavigation.Instance.PushAsync(popup);
                    OnMenuClicked.Invoke(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error OnFeedBackClick_Tapped " + ex.Message.ToString());
                }
            });
        }
        private void OnSettingsClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {                    
                    // Because the push is awaited, the menu event fires only after the popup is
                    // shown. If the push throws, the event is skipped and the error is logged.
                    await PopupNavigation.Instance.PushAsync(new SettingPopup());
                    OnMenuClicked.Invoke(false);

                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error OnSettingsClick_Tapped " + ex.Message.ToString());
                }
            });
        }

        private void OnKYCDocumentClick(object sender, EventArgs args)
        {
            // Routed through the public PerformAction so that other callers can trigger the same
            // KYC behaviour.
            PerformAction("KYCDocument");
        }
        private void OnMyAccountClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // The "MyAccount" key selects what ProfileWebView shows. The lambda is async
                    // but awaits nothing, so the push runs unawaited.
                    ProfileWebView popup = new ProfileWebView("MyAccount");
                    PopupNavigation.Instance.PushAsync(popup);
                    OnMenuClicked.Invoke(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error OnMyAccountClick " + ex.Message.ToString());
                }
            });
        }
        private void OnLogoutClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await PopupNavigation.Instance.PushAsync(new SwitchAccountPopup("LOGOUT"));
                    OnMenuClicked.Invoke(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error OnLogoutClick " + ex.Message.ToString());
                }
            });
        }
        private void OnVisualizerClick(object sender, EventArgs args)
        {
            // Receivers must subscribe with sender type App and a string[] argument to get this
            // message. It is sent on the caller's thread, with no try around it.
            MessagingCenter.Send((TelviVia.App)Application.Current, "OPENVISUALIZERFILTER", new string[]
                                                  { "0"});
            OnMenuClicked.Invoke(false);
        }

        private void OnCareerClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Career sits in a navigation page: a report row puts the hand history in its place.
                    if (Navigation.ModalStack.Count == 0 ||
                            !(Navigation.ModalStack.Last() is NavigationPage nav && nav.CurrentPage is Views.Career.Career))
                    {
                        // The top-of-stack check must unwrap this NavigationPage. If Career has
                        // pushed another page inside it, CurrentPage is that page, and a new
                        // Career stack is pushed on top.
                        Navigation.PushModalAsync(new NavigationPage(new Views.Career.Career()));
                    }
                    OnMenuClicked.Invoke(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error OnCareerClick " + ex.Message.ToString());
                }
            });
        }

        /// <summary>
        /// Only "KYCDocument" opens a page, passing the name on as the cashier mode. Any other name
        /// just raises the menu event.
        /// </summary>
        public void PerformAction(string ActionName)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (ActionName == "KYCDocument")
                    {
                        if (Navigation.ModalStack.Count == 0 ||
                                    Navigation.ModalStack.Last().GetType() != typeof(Views.Cashier.CashierHomePage))
                        {
                            Navigation.PushModalAsync(new Cashier.CashierHomePage(ActionName));
                        }
                    }
                    
                    OnMenuClicked.Invoke(false);
                }
                catch (Exception ex)
                {
                    // The action name is logged so that a failure can be traced to the caller's
                    // request.
                    ModCommon.TraceLog("Error PerformAction Action= " + ActionName + ex.Message.ToString());
                }
            });
        }
    }
}
