/*
 * Lobby page: the constructor selects the "All" category images on a fresh view model, binds it,
 * and subscribes to App messages that toggle the menu or open a table from the active list. Each
 * time the page appears it reloads lobby data, hides every overlay and may play a swipe-hint
 * animation once. Opening a table runs OnTapOpenGameTable, then SetOpenTableLimit, then a password
 * popup (or none), then GetProtectedCommand, which hands off to its parameterless overload.
 * IsTapped is cleared on every failed or cancelled path so a later tap can proceed.
 */
using DLToolkit.Forms.Controls;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using TelviVia.Models;
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Lobby;
using TelviVia.Views.IPhone;
using TelviVia.Views.Menu;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        #region "Members"
        private RingTables ObjLobbyTables;
        private GameLobbyViewModel vm;
        /// <summary>
        /// Row being opened, read dynamically for tableid, IsPassword and Password; a missing
        /// member only fails at runtime and is caught in OnTapOpenGameTable.
        /// </summary>
        private dynamic ObjLobbyData;
        public bool isBlindsAscDscClicked = false;
        public bool isBuyInAscDscClicked = false;
        /// <summary>
        /// Cleared on appearing and wherever opening a table is refused, cancelled or throws.
        /// </summary>
        private bool IsTapped;
        private bool disposed;
        /// <summary>
        /// Wraps a zero pointer with ownsHandle false, so releasing it never closes an actual OS
        /// handle.
        /// </summary>
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        #endregion

        #region "Layout Controls"
        private NewGameLobby ContentPageLobby;
        private Grid MainGrid;
        private Image BackgroungBG;
        private Image BtnAllGames;
        private Image BtnTexasGames;
        private Image BtnPLOGames;
        private Image Btn5CardsGames;
        private Image Btn6CardsGames;
        private Image Btn7CardsGames;
        private Image BtnFilterGames;
        private Grid TableColumnHeader;
        private ListView GameTableList;
        private FlowListView GameTableList2;
        private BoxView FrameTest;
        private Image lblGameLobbyNoDataFound;
        private MainLobbyFilters FilterOption;
        private MenuOption MenuOption;
        private IPhoneMenuOption IPhoneMenuOption;
        private ActivityIndicator ActPageLoder;
        private NativeLabel lblGeastureLable;
        private Image IconSwipeDownGesture;
        #endregion

        #region"Constructor"
        public NewGameLobby()
        {
            // Button images and selection flags start in step: only "All" is on, every other
            // category and the filter are off.
            vm = new GameLobbyViewModel();
            vm.ImageAllSource = "GameLobbyBtnAllOn";
            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
            vm.BtnAllSelected = true;
            vm.BtnTexasSelected = false;
            vm.BtnPLOSelected = false;
            vm.BtnHiLoSelected = false;
            vm.Btn5CardsSelected = false;
            vm.BtnFilterSelected = false;
            vm.Btn6CardsSelected = false;

            // Set before InitializeComponent so the XAML bindings created there resolve against vm
            // straight away.
            this.BindingContext = vm;

            InitializeComponent();

            // The view model raises this event whenever it needs the table list rebuilt.
            vm.UpdateGameLobby += () =>
            {
                LoadLobbydata();
            };
            #region"MessageCenter: App - Menu"
            // Application.Current is passed as the subscriber object; the messages come from the
            // App.
            MessagingCenter.Subscribe<App>(Application.Current as App, "SetMenuOptionTabActive", (sender) =>
            {
                Menuoption();
            });
            MessagingCenter.Subscribe<App, dynamic>(Application.Current as App, "ShowTableFromActiveList", (sender, TableInfo) =>
            {
                OpenTableFromActive(TableInfo);
            });
            #endregion
        }
        #endregion

        #region"Common functions and procedures"
        /// <summary>
        /// Show Game lobby menu option
        /// </summary>
        public void Menuoption()
        {
            try
            {
                // Play-money users toggle the IPhone menu flag and everyone else the regular menu
                // flag; both share the background frame flag.
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (vm.IsIPhoneMenuVisible == true)
                    {
                        vm.IsIPhoneMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                    else
                    {
                        vm.IsIPhoneMenuVisible = true;
                        vm.IsBGFrameVisible = true;
                        // Opening a menu hides the filter, so only one overlay stands over the
                        // shared background frame.
                        vm.IsFilterVisible = false;
                    }
                }
                else
                {
                    if (vm.IsMenuVisible == true)
                    {
                        vm.IsMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                    else
                    {
                        vm.IsMenuVisible = true;
                        vm.IsBGFrameVisible = true;
                        vm.IsFilterVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewGameLooby-Menuoption " + ex.Message.ToString());
            }
        }
        #endregion

        #region"UI events"
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                IsTapped = false;
                // Data is reloaded first, then every overlay flag is reset, so returning to the
                // page always shows the plain list with the filter image off.
                LoadLobbydata();

                vm.IsShowNoDataFoundIcon = false;
                vm.IsFilterVisible = false;
                vm.IsBGFrameVisible = false;
                vm.IsMenuVisible = false;
                vm.IsIPhoneMenuVisible = false;
                vm.BtnFilterSelected = false;
                vm.ImageFilterSource = "GameLobbyBtnFilterOff";

                // One-shot hint: the setting is cleared after the animation starts, so later
                // appearances skip it until something sets it again.
                if (SettingsImplementationChanges.IsShowGameLobbyGestures)
                {
                    vm.IsVisibleGestureAnimation = true;
                    // Rate 16 ms, length 1000 ms, and a repeat callback that always returns true,
                    // so it loops until aborted by the same name in StopGestureAnimation.
                    IconSwipeDownGesture.Animate("ROTATESCROLLGESTUREANIMATION", HandScrollGestureShake(), 16, 1000, Easing.Linear, null, () => true);
                    // After 6000 ms, about six one-second loops, the continuation stops the
                    // animation and hides the icon.
                    Task.Delay(6000).ContinueWith(v =>
                    {
                        StopGestureAnimation();
                    });
                    SettingsImplementationChanges.IsShowGameLobbyGestures = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewGameLobby-OnAppearing " + ex.Message.ToString());
            }
        }

        internal Animation HandScrollGestureShake()
        {
            Animation GestureAnimation = new Animation();

            try
            {
                // Timeline over the 1000 ms run: 0–200 ms idle, 200–400 ms down 0→50, 400–700 ms
                // 50→100, 700–800 ms back up to 50, then held until the loop restarts at 0.
                GestureAnimation.WithConcurrent((f) => IconSwipeDownGesture.TranslationY = f, 0, 50, Easing.Linear, 0.2f, 0.4f);
                GestureAnimation.WithConcurrent((f) => IconSwipeDownGesture.TranslationY = f, 50, 100, Easing.Linear, 0.4f, 0.7f);
                GestureAnimation.WithConcurrent((f) => IconSwipeDownGesture.TranslationY = f, 100, 50, Easing.Linear, 0.7f, 0.8f);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandScrollGestureShake " + ex.Message.ToString() + ex.StackTrace);
            }

            return GestureAnimation;
        }

        public void StopGestureAnimation()
        {
            try
            {
                // Any exception from aborting or from the flag update is swallowed.
                IconSwipeDownGesture.AbortAnimation("ROTATESCROLLGESTUREANIMATION");
                vm.IsVisibleGestureAnimation = false;
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region"Event Method"
        public async Task OnTapOpenGameTable()
        {
            try
            {
                // tableid is turned into a string because ActiveGameList is keyed by string table
                // ids.
                if (SetOpenTableLimit(ObjLobbyData.tableid.ToString()))
                {
                    if (ObjLobbyData.IsPassword)
                    {
                        // The popup gets the expected password and reports the check result
                        // through ProtectedTableCommand, which routes back to GetProtectedCommand.
                        PasswordProtectedPanel PPanel = new PasswordProtectedPanel(ObjLobbyData.Password);
                        PPanel.ProtectedTableCommand += GetProtectedCommand;
                        await PopupNavigation.Instance.PushAsync(PPanel, true);
                    }
                    else
                    {
                        // A table without a password is treated as having passed the check.
                        GetProtectedCommand(true);
                    }
                }
                else
                {
                    // At the limit, the tap is released, open popups are closed and the toast
                    // shows MaxTableOpenCount.
                    IsTapped = false;
                    await ModCommon.ClosePopupPage();
                    CustomToast.LongMessage("You can play " + ModCommon.MaxTableOpenCount.ToString() + " tables at a time!!!");
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                await ModCommon.ClosePopupPage();
                ModCommon.TraceLog("Error Lobby-Handle_ItemTapped [INNER]" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Get Password protected table command
        /// </summary>
        /// <param name="IsPasswordOK"></param>
        /// <returns></returns>
        private async Task GetProtectedCommand(bool IsPasswordOK)
        {
            try
            {
                // A false result means the check failed or was cancelled: the tap is released,
                // popups close and nothing opens.
                if (!IsPasswordOK)
                {
                    IsTapped = false;
                    await ModCommon.ClosePopupPage();
                    return;
                }

                // IsBusy is set before the popups close and the parameterless overload takes over
                // opening the table.
                vm.IsBusy = true;
                // The table opens in the game tab (the multi-table host), as from the active list.
                await ModCommon.ClosePopupPage();
                GetProtectedCommand();
            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error Lobby-GetProtectedCommand " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Set Open Table Limit
        /// </summary>
        /// <param name="TableId"></param>
        public bool SetOpenTableLimit(string TableId)
        {
            try
            {
                // A table already in ActiveGameList is always allowed, so reopening it does not
                // count against the limit. With MaxTableOpenCount 3, two open tables still let a
                // new one through; with three open, only those three pass.
                if (ModCommon.ActiveGameList.ContainsKey(TableId))
                {
                    return true;
                }
                else if (ModCommon.ActiveGameList.Count < ModCommon.MaxTableOpenCount)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("GameTable - SetTableLimit {0} {1}", ex.Message, ex.StackTrace));
            }
            // If the check throws, the error is logged and the table is allowed.
            return true;
        }
        #endregion
    }
}
