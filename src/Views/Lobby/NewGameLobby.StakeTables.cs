/*
 * Sets the localized captions for the game-mode labels when the page is built, and wires gestures
 * that either broadcast a pull-down message or ask the messaging center for the user's balance.
 * Tapping a table button or the jackpot control pushes a new page onto the navigation stack. The
 * balance handler writes into USER, so USER must be assigned before that panel is clicked.
 */
using Lottie.Forms;
using MR.Gestures;
using Newtonsoft.Json;
using Plugin.Badge.Abstractions;
using Plugin.CurrentActivity;
using Plugin.Media.Abstractions;
using Plugin.Multilingual;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Plugin.ShareFile;
using Plugin.Toast;
using RedPoker.Data;
using RedPoker.Data.ENUM;
using RedPoker.Data.Table.Game;
using RedPoker.Data.Table.Lobby;
using RedPoker.Data.Table.Response;
using RedPoker.Data.Table.User;
using RedPoker.DataAccess.SQLite;
using TelviVia.Services;
using TelviVia.Services.AudioStream;
using TelviVia.Services.MessagingCenter;
using TelviVia.Views.Group;
using TelviVia.Views.MenuOption;
using TelviVia.Views.Table;
using Rg.Plugins.Popup.Extensions;
using RoundedBoxView.Forms.Plugin.Abstractions;
using SkiaSharp.Views.Forms;
using System;
using System.Runtime.CompilerServices;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewGameLobby : ContentPage, IDisposable
	{
        private readonly BackgroundMusic backgroundMusic = new BackgroundMusic();
		#region FIELD Manager
		private readonly LobbyManager manager = new LobbyManager();
		private readonly PopupLoadingView LOADING = Loading.Instance;
		#endregion

		#region FIELD DATA
		private LogoutUser USER;
		private SystemSetting SYSTEM;
		private NewLobby LOBBY;
		private AlbunPhoto ALBUM;
		private UserPlayingInfo INFO;
		private bool isTable = false;
		private int selectedTable;
		#endregion

		public NewGameLobby()
        {
            InitializeComponent();

            // This runs after InitializeComponent because the labels exist only once the XAML is
            // loaded; calling it again re-reads every caption from the current culture's
            // resources.
            UpdateText();
        }

        public void UpdateText()
        {
            SitOrGoText.Text = CrossMultilingual.Current.StringResourceManager.GetString("SitAndGo");
            LiveTableText.Text = CrossMultilingual.Current.StringResourceManager.GetString("Table1");
            JackPotText.Text = CrossMultilingual.Current.StringResourceManager.GetString("Jackpot");
            TournamentText.Text = CrossMultilingual.Current.StringResourceManager.GetString("Tournament");
        }

        public void RunBackgroundMusic(bool state)
        {
        }

        #region METHOD INIT

        private void InitListener()
        {
			// Get ContentView element order to lobby
			gestureViewGroup.Gestures.SwipeDown.Command = new Command(() =>
			{
				// The page itself is the sender and no data is attached, so subscribers decide
				// what a swipe-down means.
				MessagingCenter.Send(this, Keyword.Message_PullDownFromLobby);
            });

            BalancePanel.Gestures.Click.Command = new Command(async () =>
            {
                // Show wait indicator
                BalancePanel.IsEnabled = false;
                var result = await MessagingCenter.Instance.Request<int>(this, Keyword.Message_GetUserBalance);

                if (result.Success)
                {
                    // The new balance is stored on USER as well as shown, so USER must not be null
                    // at this point.
                    USER.BALANCE = result.Value;
                    BalanceDisplay.Text = $"{USER.BALANCE}";
                }
                else
                {
                    CrossToastPopUp.Current.ShowCustomToast(result.Message, Color.Black, Color.White);
                }
                // The panel is enabled again whether the request succeeded or a toast was shown.
                BalancePanel.IsEnabled = true;
            });
		}

        #endregion

        private async void Table_Selected(object sender, EventArgs e)
        {
            // The tapped button's text is used twice: it is passed as the first argument and
            // placed in the title. For example, a button reading "500" gives a title of the Table1
            // caption followed by "(500)". The cast requires the sender to be a Button.
            var tablepage = new SelectTablePage(((Button)sender).Text, $"{CrossMultilingual.Current.StringResourceManager.GetString("Table1")} ({((Button)sender).Text})", $"{CrossMultilingual.Current.StringResourceManager.GetString("HighRoller")}");
            await Navigation.PushAsync(tablepage);
        }
        private async void onJackpotActivate(object sender, EventArgs e)
        {
            // Each tap creates and pushes a fresh JackpotPage.
            await Navigation.PushAsync(new JackpotPage());
        }
    }
}
