/*
 * Hosts the Xamarin.Forms app on Android. OnCreate initialises the plugins, logging hooks and
 * window flags, derives the screen scale factors that App uses for layout, then loads App. When
 * App publishes "OnNewVersionFound" with an APK Uri, the activity copies it into a
 * PackageInstaller session and commits it. The installer reports back to this same activity
 * through OnNewIntent. OnActivityResult routes results from sign-in, image pickers and cropping to
 * helper classes by request code, and DispatchTouchEvent works with the CurrentFocus override to
 * hide the focused view while a touch is being dispatched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Firebase.Messaging;
using Java.Lang;
using Microcharts;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup;
using Plugin.Badge.Droid;
using ScanbotSDK.Xamarin.Forms.Android;
using Uri = Android.Net.Uri;
using Plugin.Permissions;
using Android;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Database;
using Android.Media;
using Android.Provider;
using Android.Support.V7.App;
using Android.Util;
using Android.Graphics;
using Android.Gms.Ads;
using Android.Gms.Common;
using Java.IO;
using Message = Android.OS.Message;
using Java.Interop;
using RoundedBoxView.Forms.Plugin.Droid;
using TelviVia.UtilityClasses;
using Firebase;
using Plugin.CurrentActivity;
using Plugin.SimpleAudioPlayer.Abstractions;

namespace TelviVia.Droid
{
    /// <summary>
    /// SingleTop launch mode means an intent aimed at a running top instance arrives in OnNewIntent
    /// instead of creating a new activity, which the installer status intent depends on. The listed
    /// configuration changes are handled without recreating the activity, so OnCreate and its
    /// one-time setup do not rerun on rotation or resize.
    /// </summary>
    [Activity(Label = "52RedPoker", Icon = "@drawable/icon", Theme = "@style/MyTheme",MultiProcess = true, AllowTaskReparenting = true, AlwaysRetainTaskState = true, HardwareAccelerated = true, LaunchMode = Android.Content.PM.LaunchMode.SingleTop, MainLauncher = false, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.SmallestScreenSize, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        
        /// <summary>
        /// True only while DispatchTouchEvent is inside the base dispatch; CurrentFocus reads it to
        /// decide whether to report a focused view.
        /// </summary>
        bool _lieAboutCurrentFocus;
        protected override void OnCreate(Bundle bundle)
        {
            // Forms flags and the tab and tool bar layouts must be set before base.OnCreate and
            // Forms.Init read them.
            Xamarin.Forms.Forms.SetFlags("CollectionView_Experimental", "Shell_Experimental", "Visual_Experimental", "UseLegacyRenderers");
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);
            try
            {
                // Every plugin is initialised before LoadApplication so the App pages can use it.
                // An exception here is logged, and the rest of startup still runs.
                Rg.Plugins.Popup.Popup.Init(this, bundle);
                Xamarin.Essentials.Platform.Init(this, bundle);
                UtilityClasses.ImageCropPlatform.Init();
                RoundedBoxViewRenderer.Init();
                Xamarin.Forms.Forms.Init(this, bundle);

                MR.Gestures.Android.Settings.LicenseKey = "YOUR-MR-GESTURES-LICENSE-KEY";
                FirebaseApp.InitializeApp(this);
                CrossCurrentActivity.Current.Init(this, bundle);
                Lottie.Forms.Droid.AnimationViewRenderer.Init();
                
            }
            catch (System.Exception ex)
            {
               
                ModCommon.TraceLog($"MainActivity OnCreate 1 - Message = {ex.Message} , STACKSTARCE = {ex.StackTrace}");
            }
            try
            {
                // Registers an SmsReceiver for incoming-SMS broadcasts for as long as this
                // activity lives.
                var smsreceiver = new UtilityClasses.SmsReceiver();
                var intentFilter = new IntentFilter("android.provider.Telephony.SMS_RECEIVED");
                RegisterReceiver(smsreceiver, intentFilter);

                // A VM policy built with no detections replaces any earlier policy, so the
                // VM-level StrictMode checks stop applying to the process.
                StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());
            }
            catch (System.Exception ex)
            {
              
                ModCommon.TraceLog($"MainActivity OnCreate 2 - Message = {ex.Message} , STACKSTARCE = {ex.StackTrace}");
            }
            // Both handlers only log, so unhandled and unobserved exceptions reach the trace log
            // before the process acts on them.
            AppDomain.CurrentDomain.UnhandledException += HandleUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
            try
            {
               
                // Reflection overwrites the static Typeface.MONOSPACE field with the bundled
                // Roboto font, so views asking for the monospace family draw it. For a static
                // field the object passed to Set is ignored. Any failure is logged and the system
                // font stays.
                Java.Lang.Class clzz = Java.Lang.Class.FromType(typeof(Android.Graphics.Typeface));
                Android.Graphics.Typeface montserratTypeface = Android.Graphics.Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "Fonts/Roboto-Regular_1.ttf");

                Java.Lang.Reflect.Field f = clzz.GetDeclaredField("MONOSPACE");
                f.Accessible = true;
                f.Set(this, montserratTypeface);
               
            }
            catch (System.Exception ex)
            {
               
                ModCommon.TraceLog($"MainActivity OnCreate 3 - Message = {ex.Message} , STACKSTARCE = {ex.StackTrace}");
            }


            // Hides the status bar and stops the screen from dimming or locking while this
            // activity is shown.
            Window.AddFlags(WindowManagerFlags.Fullscreen);
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            App.DisplayScreenWidth = Resources.DisplayMetrics.WidthPixels;
            App.DisplayScreenHeight = Resources.DisplayMetrics.HeightPixels;
            App.DSF = Resources.DisplayMetrics.Density;
           
            // Real metrics include the system bars and DisplayMetrics does not, so their height
            // difference is the bar height. For example, real 2040 minus usable 1920 gives
            // BarHeight 120.
            DisplayMetrics realMetrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetRealMetrics(realMetrics);
           
            App.BarHeight = realMetrics.HeightPixels - App.DisplayScreenHeight;

            // Picks scale factors relative to a 720x1280 design size, by screen size and density.
            // For example, 720x1184 matches this first branch and gets 1.4 by 1.25, while 720x1280
            // falls to the next branch and gets 1.5 by 1.6 when density is below 2, otherwise 1.35
            // by 1.4.
            if (App.DisplayScreenWidth <= 720 && App.DisplayScreenHeight <= 1200)
            {
                App.DisplayScaleX = 1.4f;
                App.DisplayScaleY = 1.25f;

            }
            else if (App.DisplayScreenWidth <= 720 && App.DisplayScreenHeight >= 1200)
            {
                if (App.DSF < 2)
                {
                    App.DisplayScaleX = 1.5f;
                    App.DisplayScaleY = 1.6f;

                }
                else
                {
                    App.DisplayScaleX = 1.35f;
                    App.DisplayScaleY = 1.4f;


                }
            }
            else if (App.DisplayScreenHeight > 1920 && App.DisplayScreenHeight < 2150)
            {
              
                if (App.DSF < 3)
                {
                    App.DisplayScaleX = (float)System.Math.Round(App.DisplayScreenWidth / 720, 2);
                    App.DisplayScaleY = (float)System.Math.Round(App.DisplayScreenHeight / 1280, 2);

                }
                else
                {
                    // At density 3 or more, half the bar height is removed from the width and the
                    // whole bar height from the height before scaling.
                    double barHeight = App.BarHeight / 2;
                    App.DisplayScaleX = ((float)App.DisplayScreenWidth - (float)barHeight) / 720;
                    App.DisplayScaleY = ((float)App.DisplayScreenHeight - (float)App.BarHeight) / 1280;
                }

            }
            else if (App.DisplayScreenHeight >= 2150)
            {
                
                // For tall screens at density below 3, width scales directly and height loses the
                // bar. For example, 1080x2200 with BarHeight 120 gives 1080/720 = 1.5 and
                // (2200-120)/1280 = 1.625.
                if (App.DSF < 3)
                {
                    App.DisplayScaleX = ((float)App.DisplayScreenWidth) / 720;
                    App.DisplayScaleY = ((float)App.DisplayScreenHeight - (float)App.BarHeight) / 1280;


                }
                else if (App.DisplayScreenWidth < 1080)
                {
                    App.DisplayScaleX = 1.4f;
                    App.DisplayScaleY = 1.5f;
                }
                else if ((App.DisplayScreenWidth >= 1080) && (App.DisplayScreenWidth < 1440))
                {
                    App.DisplayScaleX = 1.4f;
                    App.DisplayScaleY = 1.5f;
                }
                else if ((App.DisplayScreenWidth >= 1440) && (App.DisplayScreenWidth < 2160))
                {
                    App.DisplayScaleX = 1.6f;
                    App.DisplayScaleY = 1.7f;
                }
                else if ((App.DisplayScreenWidth >= 2160))
                {
                    App.DisplayScaleX = 1.75f;
                    App.DisplayScaleY = 1.85f;
                }
                else if ((App.DSF >= 3) && (App.BarHeight != 0))
                {
                    App.DisplayScaleX = ((float)App.DisplayScreenWidth - (float)App.BarHeight) / 720;
                    App.DisplayScaleY = ((float)App.DisplayScreenHeight - ((float)App.BarHeight) - ((float)App.BarHeight)) / 1280;


                }
            }
            else
            {
                // Covers the remaining sizes, such as wider screens up to 1920 high. A BarHeight
                // of zero is replaced by 120 so the subtractions below still apply. Here X is
                // derived from the height over 1280 and Y from the width over 720.
                if (App.BarHeight == 0)
                    App.BarHeight = 120;

                if (App.DSF < 2.6f)
                {
                    App.DisplayScaleX = ((float)App.DisplayScreenHeight + (float)App.BarHeight) / 1280;
                    App.DisplayScaleY = ((float)App.DisplayScreenWidth) / 720;


                }
                else if (App.DSF <= 2.75)
                {
                    App.DisplayScaleX = ((float)App.DisplayScreenHeight) / 1280;
                    App.DisplayScaleY = ((float)App.DisplayScreenWidth) / 720;


                }
                else
                {
                    // Example at density 3, 1080x1920 with BarHeight 120: X = (1920-120)/1280 =
                    // 1.40625 and Y = (1080-120)/720 ≈ 1.333.
                    App.DisplayScaleX = ((float)App.DisplayScreenHeight - (float)App.BarHeight) / 1280;
                    App.DisplayScaleY = ((float)App.DisplayScreenWidth - (float)App.BarHeight) / 720;

                }
            }
            IsPlayServicesAvailable();
            SendRegistrationToServer();
            TelviVia.UtilityClasses.ModCommon.GetMyIPAddress();

            LoadApplication(new App());

            // Subscribed after LoadApplication because App.Current is the App instance just
            // loaded. Each published Uri starts a package install.
            MessagingCenter.Subscribe<App, Android.Net.Uri>(App.Current, "OnNewVersionFound", (sender, objResponse) =>
            {

                InstallPackageAndroidQAndAbove(objResponse);
            });
            try
            {
                this.Window.SetStatusBarColor(Android.Graphics.Color.Black);
                this.Window.SetNavigationBarColor(Android.Graphics.Color.Black);
            }
            catch (System.Exception ex)
            {
             
                ModCommon.TraceLog($"MainActivity OnCreate 4 - Message = {ex.Message} , STACKSTARCE = {ex.StackTrace}");
            }

            try
            {
                // Runtime permissions exist from API 23. Request code 1 here reaches
                // OnRequestPermissionsResult, not OnActivityResult.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
                {
                    if ((ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadExternalStorage) != Android.Content.PM.Permission.Granted) && (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted))
                    {
                        string[] PERMISSIONS = {
                        Android.Manifest.Permission.ReadExternalStorage,
                        Android.Manifest.Permission.WriteExternalStorage
                        };
                        ActivityCompat.RequestPermissions(this, PERMISSIONS, 1);
                    }

                    if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.P)
                    {

                        // From API 28, lets the window draw into the display cutout area along the
                        // short edges.
                        Window.Attributes.LayoutInDisplayCutoutMode = LayoutInDisplayCutoutMode.ShortEdges;
                    }


                }




            }
            catch (System.Exception ex)
            {

                ModCommon.TraceLog($"MainActivity OnCreate 5 - Message = {ex.Message} , STACKSTARCE = {ex.StackTrace}");
            }


            // The static flag makes only the first OnCreate in the process start the collector
            // loop, so recreated activities do not start extra loops.
            if (!ModCommon.IsGarbageCollectorCall)
            {
                ModCommon.IsGarbageCollectorCall = true;
                CallMemoryCollector();
            }
        }

        /// <summary>
        /// Creates a full-install session, streams the APK into it, and commits it. The committed
        /// result comes back as an intent with action "INSALL" that targets this activity, and
        /// OnNewIntent handles it.
        /// </summary>
        public void InstallPackageAndroidQAndAbove(Android.Net.Uri filePath)
        {
            PackageInstaller packageInstaller = PackageManager.PackageInstaller;
            PackageInstaller.SessionParams sessionParams = new PackageInstaller.SessionParams(PackageInstallMode.FullInstall);
            int sessionId = packageInstaller.CreateSession(sessionParams);

            PackageInstaller.Session session = packageInstaller.OpenSession(sessionId);
            AddApkToInstallSession(filePath, session);

            // Create an install status receiver.
            Intent intent = new Intent(this, this.Class);
            intent.SetAction("INSALL");
            // The PendingIntent's IntentSender is the status receiver passed to Commit, so the
            // installer's status extras arrive on that intent.
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, intent, 0);
            IntentSender statusReceiver = pendingIntent.IntentSender;

            // Commit the session (this actually installs it.)
            session.Commit(statusReceiver);
        }

        /// <summary>
        /// Copies the content at apkUri into the session entry named "package"; a length of -1
        /// tells the session the size is not known in advance. A null input stream throws after the
        /// finally block closes the session stream.
        /// </summary>
        private void AddApkToInstallSession(Android.Net.Uri apkUri, PackageInstaller.Session session)
        {
            Stream packageInSession = session.OpenWrite("package", 0, -1);
            Stream inputstrem = ApplicationContext.ContentResolver.OpenInputStream(apkUri);

            try
            {
                if (inputstrem != null)
                {
                    // Copy the apk content to the install session
                    inputstrem.CopyTo(packageInSession);
                }
                else
                {
                    throw new System.Exception("Inputstream is null");
                }





            }
            finally
            {

                // Both streams are closed even when the copy throws, so the session write is
                // finished before Commit runs in the caller.
                packageInSession.Close();
                inputstrem?.Close();

            }
            // Forces two collections around the finalizer wait, so objects freed by finalizers
            // after the copy are reclaimed too.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            Bundle extras = intent.Extras;
            // Only installer status intents, marked by the "INSALL" action set in
            // InstallPackageAndroidQAndAbove, are handled here; other intents only reach the base
            // method.
            if (intent.Action == "INSALL")
            {
                int status = extras.GetInt(PackageInstaller.ExtraStatus);
                string message = extras.GetString(PackageInstaller.ExtraStatusMessage);

                switch (status)
                {
                    // PendingUserAction carries a confirmation intent in ExtraIntent, which is
                    // launched so the user can approve the install.
                    case (int)PackageInstallStatus.PendingUserAction:
                        // The app isn't privileged, so the user has to confirm the install.
                        Intent confirmIntent = (Intent)extras.Get(Intent.ExtraIntent);
                        StartActivity(confirmIntent);
                        break;
                    case (int)PackageInstallStatus.Success:
                        Toast.MakeText(this, "Install succeeded!", ToastLength.Long).Show();
                        break;
                    // On any failure status, the code shows a toast with the status and message,
                    // then opens this app's system details settings screen.
                    case (int)PackageInstallStatus.Failure:
                    case (int)PackageInstallStatus.FailureAborted:
                    case (int)PackageInstallStatus.FailureBlocked:
                    case (int)PackageInstallStatus.FailureConflict:
                    case (int)PackageInstallStatus.FailureIncompatible:
                    case (int)PackageInstallStatus.FailureInvalid:
                    case (int)PackageInstallStatus.FailureStorage:
                        Toast.MakeText(this, "Install failed! " + status + ", " + message,
                                       ToastLength.Long).Show();

                        var intent1 = new Intent(
              Android.Provider.Settings.ActionApplicationDetailsSettings,
              Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName));

                        StartActivity(intent1);
                        break;
                    default:
                        Toast.MakeText(this, "Unrecognized status received from installer: " +
                                                 status, ToastLength.Long).Show();
                        break;
                }
            }
        }

        /// <summary>
        /// Below method for clearing heap memory.
        /// </summary>
        private async Task CallMemoryCollector()
        {
            try
            {
                await Task.Delay(30000);
                GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, false, true);
                CallMemoryCollector();
            }
            catch (System.Exception ex)
            {

            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {

            // Forwards the result to Plugin.Permissions so its pending requests complete. The
            // location flag is set whenever coarse location is the first permission reported,
            // whether or not it was granted.
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (permissions.Length > 0 && permissions[0] == "android.permission.ACCESS_COARSE_LOCATION")
            {
                ModCommon.isCheckedLocationPermission = true;
            }
        }


        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                // Request codes route results: 1 is a Google sign-in result, 3 an ID card image, 4
                // and 5 two KYC document images, and 203 an image crop. Any exception while
                // handling is swallowed.
                if (requestCode == 1)
                {
                    Android.Gms.Auth.Api.SignIn.GoogleSignInResult objLogin = Android.Gms.Auth.Api.Auth.GoogleSignInApi.GetSignInResultFromIntent(data);
                    UtilityClasses.GoogleManager.Instance.OnAuthCompleted(objLogin);
                }
                else if (requestCode == 3)
                {
                System.Diagnostics.Debug.WriteLine($"MainActivity 'OnActivityResult' Step 1 -------------------------------------- ID CARD IMAGE PATH  ---");
                if ((Result)resultCode == Result.Ok && data.Data != null)
                {                   
                Uri uri = data.Data;
    
                System.Diagnostics.Debug.WriteLine($"MainActivity 'OnActivityResult' Step 2 -------------------------------------- ID CARD IMAGE PATH ---");
                    // The image orientation is read from the media store first and passed to the
                    // background task, which processes the picked image.
                    int orientation = getOrientation(uri);
                    new UtilityClasses.BitmapWorkerTask(ApplicationContext.ContentResolver, uri).Execute(orientation);
                }
                }
                else if (requestCode == 4)
                {
                  
                    if ((Result)resultCode == Result.Ok && data.Data != null)
                    {
                        Uri uri = data.Data;
                        int orientation = getOrientation(uri);
                        new UtilityClasses.KYCDocumentUploadTask(ApplicationContext.ContentResolver, uri).Execute(orientation);
                    }
                }
                else if (requestCode == 5)
                {
                  
                    if ((Result)resultCode == Result.Ok && data.Data != null)
                    {
                        Uri uri = data.Data;
                        int orientation = getOrientation(uri);
                        new UtilityClasses.KYCDocument2UploadTask(ApplicationContext.ContentResolver, uri).Execute(orientation);
                    }
                }
                else if (requestCode == 203)
                {
                  
                    UtilityClasses.ImageCropPlatform.OnActivityResult(requestCode, resultCode, data);
                  
                }
            }
            catch (System.Exception ex)
            {
            }

        }
        /// <summary>
        /// Queries the media store orientation column for the Uri. It returns -1 unless exactly one
        /// row comes back, and otherwise returns that row's value.
        /// </summary>
        public int getOrientation(Android.Net.Uri photoUri)
        {
            ICursor cursor = ApplicationContext.ContentResolver.Query(photoUri, new string[] { MediaStore.Images.ImageColumns.Orientation }, null, null, null);

            if (cursor.Count != 1)
            {
                return -1;
            }

            cursor.MoveToFirst();
            return cursor.GetInt(0);
        }

        /// <summary>
        /// Returns true only when Google Play services report Success; any other code or exception
        /// gives false.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            try
            {
                int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
                if (resultCode != ConnectionResult.Success)
                {
                    if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    {
                        
                        
                        GoogleApiAvailability.Instance.GetErrorString(resultCode);
                    }
                    return false;
                }
                else
                {
                   
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                return false;
            }
        }

        void SendRegistrationToServer()
        {
            try
            {
                // Subscribes this device to a Firebase Cloud Messaging topic so topic pushes reach
                // it; any failure is ignored.
                FirebaseMessaging.Instance.SubscribeToTopic("RedPokerNotifications");
            }
            catch (System.Exception ex)
            {
            }
        }
        private static void HandleUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            try
            {

                // The original exception becomes the inner exception of a labelled wrapper, so the
                // log keeps both. Errors from logging are swallowed so the handler itself never
                // throws.
                ModCommon.TraceLog(new System.Exception("CurrentDomainOnUnhandledException", unhandledExceptionEventArgs.ExceptionObject as System.Exception).ToString());


            }
            catch (System.Exception ex) { }

        }

        static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            try
            {
                // Same pattern for faulted tasks whose exceptions nobody observed.
                ModCommon.TraceLog(new System.Exception("TaskSchedulerOnUnobservedTaskException", unobservedTaskExceptionEventArgs.Exception).ToString());


            }
            catch (System.Exception ex) { }
        }

       

        protected override void OnDestroy()
        {
            base.OnDestroy();

            try
            {
                Finish();

            }
            catch (System.Exception ex)
            {

            }

        }
        public override void OnBackPressed()
        {
            // The popup plugin handles Back first, and base.OnBackPressed runs only when it passes
            // the press on.
            Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed);
        }
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            try
            {
                // CurrentFocus returns null for the whole base dispatch, so code reading it during
                // touch handling sees no focused view. An exception is caught and reported as an
                // unhandled touch by returning false.
                _lieAboutCurrentFocus = true;
                var res = base.DispatchTouchEvent(ev);
                _lieAboutCurrentFocus = false;
                return res;
            }
            catch (System.Exception ex)
            {
                return false;
            }

        }

        /// <summary>
        /// While _lieAboutCurrentFocus is true this reports null; otherwise it returns the real
        /// focused view.
        /// </summary>
        public override Android.Views.View CurrentFocus
        {
            get
            {
                if (_lieAboutCurrentFocus == true)
                {
                    return null;
                }
                else
                {
                    return base.CurrentFocus;
                }
            }
        }

    }
}
