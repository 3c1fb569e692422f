/*
 * Shows the table settings popup over a game table. The constructor copies the saved preferences
 * from the shared settings into public fields, and OnAppearing puts those fields and some shared
 * values onto the checkboxes. Checkbox changes then update either the fields or the shared
 * settings directly. Confirming writes most fields back, raises OnButtonClickEvent so the caller
 * can read them, sends the theme-change message and closes the popup.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTables;
using TelviVia.Views.GameTables.SubViews;
using TelviVia.Views.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.GameTables
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GameTableSettingPopup : PopupPage, IDisposable
	{
		public bool IsStraddle;
		public bool IsAutoReloadCredit;
		public bool IsFoldToAnyBet;
		public bool IsRunItTwice;
		public bool IsPageOpen;
		private bool disposed;

		public event ButtonClickDelegate OnButtonClickEvent;

		/// <summary>
		/// Becomes the BindingContext in the constructor.
		/// </summary>
		private GameTablePopupViewModel vm = new GameTablePopupViewModel();
		/// <summary>
		/// One theme page is kept per settings popup, so its IsPageOpen flag persists between taps.
		/// </summary>
		private ThemeSettingPopupPage ObjThemeSettingPopupPage = new ThemeSettingPopupPage();

		public bool AUTOMUCK = true;
		public bool IsAutopPostBlind = true;
		public bool IsVibrationOnturn = true;

		private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

		public GameTableSettingPopup(bool IsRITTable, bool IsTourney)
		{
			try
			{
				// The context is set before InitializeComponent so the XAML bindings resolve
				// against vm as soon as they are created.
				BindingContext = vm;
				InitializeComponent();
				IsStraddle = SettingsImplementationChanges.IsStraddle;
				AUTOMUCK = SettingsImplementationChanges.AUTOMUCK;
				IsAutopPostBlind = SettingsImplementationChanges.IsAutopPostBlind;
				IsAutoReloadCredit = SettingsImplementationChanges.IsAutoReloadCredit;
				IsVibrationOnturn = SettingsImplementationChanges.IsVibrationOnturn;
				IsFoldToAnyBet = SettingsImplementationChanges.IsFoldToAnyBet;
				IsRunItTwice = SettingsImplementationChanges.IsRunItTwice;
				// In a tournament, blind posting is forced off and the blind and reload boxes are
				// disabled and drawn with a translucent text colour; this leaves Confirm skipping
				// the saved blind value.
				if (IsTourney)
				{
					IsAutopPostBlind = false;
					chkAutoPostBlind.IsEnabled = false;
					chkAutoReload.IsEnabled = false;
					chkAutoPostBlind.CheckTextColor = "#88f5f5f5";
					chkAutoReload.CheckTextColor = "#88f5f5f5";
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error GameTableSettingPopup " + ex.Message.ToString());
			}
		}

		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
				// The boxes are refilled on each appearance: the first three and vibration come
				// from the fields, and the rest come straight from the shared settings.
				chkAutoMuck.IsChecked = AUTOMUCK;
				chkAutoPostBlind.IsChecked = IsAutopPostBlind;
				chkAutoReload.IsChecked = IsAutoReloadCredit;
				chkEmoji.IsChecked = SettingsImplementationChanges.DisableEmoticons;
				chkVibrationOn.IsChecked = IsVibrationOnturn;
				chkMuteGame.IsChecked = SettingsImplementationChanges.IsMuteGameSound;
				chkMuteEmoji.IsChecked = SettingsImplementationChanges.IsMuteEmojiSound;
				chkHS.IsChecked = SettingsImplementationChanges.IsHideHandStrength;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnAppearing " + ex.Message.ToString());
			}
		}

		public void OnThemeSettingClick(object sender, EventArgs args)
		{
			try
			{
				// The flag is set before the push, so repeated taps cannot stack a second theme
				// page while the flag stays true.
				if (!ObjThemeSettingPopupPage.IsPageOpen)
				{
					ObjThemeSettingPopupPage.IsPageOpen = true;
					PopupNavigation.Instance.PushAsync(ObjThemeSettingPopupPage, true);
				}
			}
			catch (Exception)
			{
			}
		}

		private void OnBtnClosePopup(object sender, EventArgs args)
		{
			try
			{
				// Pops only when some popup is on the stack, and only the topmost one is removed.
				if (PopupNavigation.Instance.PopupStack.Count > 0)
				{
					PopupNavigation.Instance.PopAsync(true);
				}
			}
			catch (Exception)
			{
			}
		}

		private void Handle_TouchCompleted(VisualElement sender, global::TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
			try
			{
				// The choices are saved where the next popup reads them (a tournament's forced blind
				// posting is no choice). The caller reads the fields through this event before the
				// theme-change message is sent and the popup closes.
				SettingsImplementationChanges.IsStraddle = IsStraddle;
				SettingsImplementationChanges.AUTOMUCK = AUTOMUCK;
				if (chkAutoPostBlind.IsEnabled)
					SettingsImplementationChanges.IsAutopPostBlind = IsAutopPostBlind;
				SettingsImplementationChanges.IsAutoReloadCredit = IsAutoReloadCredit;
				// Subscribers get an empty string and zero; they are expected to read the public
				// fields instead.
				OnButtonClickEvent?.Invoke("", 0d);
				MessagingCenter.Send<App>((App)Application.Current, "ChangeTableTheme");
				// Closes the topmost popup, after the message has been sent.
				if (PopupNavigation.Instance.PopupStack.Count > 0)
				{
					PopupNavigation.Instance.PopAsync(true);
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error Handle_TouchCompleted " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// The popup keeps its own preferences (auto muck, blind posting, reload, vibration) in its
		/// fields for the caller to read; Confirm saves all but vibration. Emoji, sound muting and
		/// hand strength are written straight to the shared settings as they change. Unknown IDs are ignored.
		/// </summary>
		private void CSTCheckBox_OnCheckedChanged(string arg1, bool arg2)
		{
			switch (arg1)
			{
				case "Straddle":
					IsStraddle = arg2;
					break;
				case "AutoMuck":
					AUTOMUCK = arg2;
					break;
				case "AutoPostBlind":
					IsAutopPostBlind = arg2;
					break;
				case "AutoReload":
					IsAutoReloadCredit = arg2;
					break;
				case "Emoji":
					SettingsImplementationChanges.DisableEmoticons = arg2;
					break;
				case "VibrationOn":
					IsVibrationOnturn = arg2;
					break;
				case "FoldToAnyBet":
					IsFoldToAnyBet = arg2;
					break;
				case "MuteGame":
					SettingsImplementationChanges.IsMuteGameSound = arg2;
					break;
				case "RunItTwice":
					IsRunItTwice = arg2;
					break;
				case "MuteEmoji":
					SettingsImplementationChanges.IsMuteEmojiSound = arg2;
					break;
				case "HandStrength":
					SettingsImplementationChanges.IsHideHandStrength = arg2;
					break;
			}
		}

		/// <summary>
		/// Closes the popup when it is on the popup stack (the table closing its popups).
		/// </summary>
		public void Close()
		{
			try
			{
				// RemovePageAsync takes this page out wherever it sits in the stack, unlike
				// PopAsync, which removes only the top.
				if (System.Linq.Enumerable.Contains(PopupNavigation.Instance.PopupStack, this))
				{
					PopupNavigation.Instance.RemovePageAsync(this);
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error GameTableSettingPopup-Close " + ex.Message);
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning false leaves the back press unhandled, so the default back handling
			// applies.
			return false;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Clears the open flag whenever the popup leaves the screen, whatever closed it.
			IsPageOpen = false;
		}

		~GameTableSettingPopup()
		{
			Dispose();
		}

		public void Dispose()
		{
			Dispose(true);
			// Once disposal has run, the finalizer is no longer needed.
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The disposed flag makes every call after the first a no-op.
			if (disposed)
			{
				return;
			}
			// The handle is disposed only on the explicit path, where disposing is true.
			if (disposing)
			{
				handle.Dispose();
			}
			disposed = true;
		}
	}
}
