/*
 * Lets the player set an avatar, either by tapping one of the default avatars or by taking or
 * picking a photo through the native image cropper. Both paths update the shared view model, which
 * is also the page's binding context. A tapped default avatar saves its Key as the avatar name. A
 * cropped photo's file path goes to UploadPlayerAvatar, which reads the bytes and uploads them on
 * the main thread. On iOS the popup is closed before the cropper opens, while on Android it is
 * closed after the cropper's task completes.
 */
#pragma warning disable 105
using System;
using System.Linq;
using System.Threading.Tasks;
using TelviVia;

using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SetPlayerAvatarPopup : global::Rg.Plugins.Popup.Pages.PopupPage
	{
		public object objEmoji;
		/// <summary>
		/// Holds the avatar name or image bytes that the save and upload calls send.
		/// </summary>
		ProfilePageViewModel vm = new ProfilePageViewModel();
		public bool IsPageOpen = false;

		public SetPlayerAvatarPopup()
		{
			// Set before InitializeComponent so the XAML bindings attach to vm as soon as they are
			// created.
			this.BindingContext = vm;
			InitializeComponent ();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Rebinds the list from a fresh copy each time the popup appears, then jumps to the
			// first item without animation.
			DefaultAvatarList.FlowItemsSource = AnimationCLS.ObjDefaultAvatar.ToList();
			DefaultAvatarList.FlowScrollTo(0, ScrollToPosition.Start, false);
		}

		async void OnCameraIcon(object sender, EventArgs args){
			try
			{
				// Any platform other than iOS and Android does nothing here.
				if (Device.RuntimePlatform == "iOS")
				{
					try
					{
						await ClosePopup();
						using (NativeControls.ImageCropper imgCropper = new NativeControls.ImageCropper())
						{
							// Success is wired before the camera opens, as on Android, so the
							// cropper's result reaches the upload. The popup is already closed by
							// then.
							imgCropper.Success = (imageFile) =>
							{
								ModCommon.TraceLog("SetPlayerAvatarPopup- From OnCameraIcon ");
								UploadPlayerAvatar(imageFile);
							};
							await imgCropper.ShowCamera(this, null);
						}

					}
					catch (Exception ex)
					{
						ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon[INNER] " + ex.Message + ex.StackTrace);
					}
				}
				else if (Device.RuntimePlatform == "Android")
				{
					// This call is async void and is not awaited, so this handler returns at once
					// and the helper logs its own errors.
					OpenCameraAndroid();
				}
				return;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon " + ex.Message + ex.StackTrace);
			}
		}
		async void OnGallaryIcon(object sender, EventArgs args){
			try
			{
				if (Device.RuntimePlatform == "iOS")
				{
					try
					{
						await ClosePopup();
						using (NativeControls.ImageCropper imgCropper = new NativeControls.ImageCropper())
						{
							imgCropper.Success = (imageFile) =>
							{
								ModCommon.TraceLog("SetPlayerAvatarPopup- From OnGallaryIcon ");
								UploadPlayerAvatar(imageFile);
							};
							await imgCropper.ShowGallary(this, null);
						}
						
					}
					catch (Exception ios)
					{
						ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon[INNER] " + ios.Message + ios.StackTrace);
					}
				}
				else if (Device.RuntimePlatform == "Android")
				{
					OpenGalleryAndroid();
				}
				return;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon " + ex.Message + ex.StackTrace);
			}
		}
			
		async void OpenCameraAndroid()
		{
			try
			{
				NativeControls.ImageCropper imgCropper = new NativeControls.ImageCropper()
				{
					Success = (imageFile) =>
					{
						ModCommon.TraceLog("SetPlayerAvatarPopup- From OpenCameraAndroid ");
						UploadPlayerAvatar(imageFile);
					}
				};
				await imgCropper.ShowCamera(this, null);
				// Runs only after the cropper's task completes. If ShowCamera throws, this is
				// skipped and the popup stays open.
				await ClosePopup();
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenCameraAndroid " + ex.Message + ex.StackTrace);
			}
		}
		async void OpenGalleryAndroid()
		{
			try
			{
				NativeControls.ImageCropper imgCropper = new NativeControls.ImageCropper()
				{
					Success = (imageFile) =>
					{
						ModCommon.TraceLog("SetPlayerAvatarPopup- From OpenGalleryAndroid ");
						UploadPlayerAvatar(imageFile);
					}
				};
				await imgCropper.ShowGallary(this, null);
				await ClosePopup();
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenGalleryAndroid " + ex.Message + ex.StackTrace);
			}
		}

		public void UploadPlayerAvatar(string FileImage){
			try
			{
				// The outer try only covers scheduling the work. Failures inside, such as
				// ReadAllBytes on a null or missing path, are caught by the inner try.
				Device.BeginInvokeOnMainThread(async () =>
				{
					try
					{
						vm.ImageArray = System.IO.File.ReadAllBytes(FileImage);
						await vm.UploadProfileImage();
					}catch(Exception ex){
						ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar[INNER] " + ex.Message + ex.StackTrace);
					} 
      			});
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar " + ex.Message + ex.StackTrace);
			}
		}

		async void OnBtnClosePopup(object sender, EventArgs args)
		{
			await ClosePopup();
		}

		async void Handle_DefaultAvatarItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
		{
			try
			{
				// Key is resolved at runtime, so an item without it throws, the error is logged
				// and the popup stays open.
				dynamic tappedItem = e.Item;
				vm.AvatarName = Convert.ToString(tappedItem.Key);
				await vm.SavePlayerAvatar();
				// Closes only after the save has finished.
				await ClosePopup();
			}
			catch(Exception ex){
				ModCommon.TraceLog("Error SetPlayerAvatarPopup-Handle_DefaultAvatarItemTapped " + ex.Message + ex.StackTrace);
			}
		}

		public async Task ClosePopup()
		{
			try
			{
				// Skips PopAsync on an empty stack. Otherwise it removes the top popup, which is
				// not necessarily this one.
				if (PopupNavigation.Instance.PopupStack.Count > 0)
					await PopupNavigation.Instance.PopAsync(true);
			}
			catch(Exception ex){
				ModCommon.TraceLog("Error SetPlayerAvatarPopup-ClosePopup " + ex.Message + ex.StackTrace);
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Reset whenever the page leaves the screen.
			IsPageOpen = false;
		}
		protected override bool OnBackButtonPressed()
		{
			// Returning false leaves the back press unhandled, so the default back behaviour runs.
			return false;
		}
	}
}
