/*
 * Builds the chat-settings popup from its XAML, binds each named element to a field, and handles
 * picks made on the color and font-size slides. Each LoadColorSlide handler copies its dynamic
 * command parameter into one vm property, and the first three then hide the slide that produced
 * the pick. Every handler catches any exception and writes it through ModCommon.TraceLog, so none
 * escapes from the async void method. __InitComponentRuntime has to run before any handler,
 * because the handlers read fields that it assigns.
 */
using System;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using RoundedBoxView.Forms.Plugin.Abstractions;
using TouchEffect.Effect;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TelviVia.Views.Profile {
	public partial class ChatSettingPopup : global::Rg.Plugins.Popup.Pages.PopupPage {
		/// <summary>
		/// The markup must load first so that the named elements exist in this page's name scope.
		/// Each FindByName call below depends on that order; it looks up its element by the exact
		/// name string and casts it to the type given.
		/// </summary>
		private void __InitComponentRuntime() {
#pragma warning disable CA1422
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ChatSettingPopup));
#pragma warning restore CA1422
			lblchatheader = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblchatheader");
			ImgClosePopup = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgClosePopup");
			lblDealerchat = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblDealerchat");
			DealerChatPicker = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(this, "DealerChatPicker");
			lblPlayerchat = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblPlayerchat");
			PlayerChatPicker = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(this, "PlayerChatPicker");
			lblWinText = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblWinText");
			WinningTextPicker = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(this, "WinningTextPicker");
			lblfontsize = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblfontsize");
			FontSizePicker = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(this, "FontSizePicker");
			Uncheck = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "Uncheck");
			Check = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "Check");
			lblDisableEmo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblDisableEmo");
			// The four slides are distinct view types from TelviVia.Views.Menu. The handlers below
			// reach three of them through these fields.
			ColorPickerSlide1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.Views.Menu.DealerColorPicker>(this, "ColorPickerSlide1");
			ColorPickerSlide2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.Views.Menu.PlayerColorPicker>(this, "ColorPickerSlide2");
			ColorPickerSlide3 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.Views.Menu.WinningTextColorPicker>(this, "ColorPickerSlide3");
			FontSizeSLide = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.Views.Menu.FontSizeSlide>(this, "FontSizeSLide");
			ImgFooterBG = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgFooterBG");
			LblBack = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.Views.ActionButton.SubmitImage>(this, "LblBack");
			lblSaveButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.Views.ActionButton.SubmitImage>(this, "lblSaveButton");
		}
		/// <summary>
		/// The slide is hidden only after the assignment succeeds. If the assignment throws, the
		/// slide stays visible and the error is logged.
		/// </summary>
		private async void LoadColorSlide1(dynamic objCommandParameter) {
			try {
				// The parameter is dynamic, so this assignment is bound at run time. A value that
				// cannot convert to the property's type throws here, and the catch below handles
				// it.
				vm.SelectedDealerColor = objCommandParameter;

				ColorPickerSlide1.IsVisible = false;
			} catch(global::System.Exception c) {
				// The message carries the class and handler name, so a trace entry shows which of
				// the four handlers failed.
				ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide1 " + c.Message.ToString());
			}
		}
		/// <summary>
		/// Follows the same pattern as LoadColorSlide1, for SelectedPlayerColor and the second
		/// slide.
		/// </summary>
		private async void LoadColorSlide2(dynamic objCommandParameter) {
			try {
				vm.SelectedPlayerColor = objCommandParameter;

				ColorPickerSlide2.IsVisible = false;

			} catch(global::System.Exception c) {
				ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide2 " + c.Message.ToString());
			}
		}
		/// <summary>
		/// Follows the same pattern, for SelectedWinningTextColor and the third slide.
		/// </summary>
		private async void LoadColorSlide3(dynamic objCommandParameter) {
			try {
				vm.SelectedWinningTextColor = objCommandParameter;

				ColorPickerSlide3.IsVisible = false;
			} catch(global::System.Exception c) {
				ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide3 " + c.Message.ToString());
			}
		}
		/// <summary>
		/// Only assigns SelectedFontColor. Unlike the other three handlers, it changes no slide's
		/// visibility.
		/// </summary>
		private async void LoadColorSlide4(dynamic objCommandParameter) {
			try {
				vm.SelectedFontColor = objCommandParameter;
			} catch(global::System.Exception c) {
				ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide4 " + c.Message.ToString());
			}
		}
	}
}
