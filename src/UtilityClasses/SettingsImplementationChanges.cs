using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// The app's stored settings, one property a key, kept by Plugin.Settings between starts.
    /// </summary>
    public static class SettingsImplementationChanges
    {
        private static ISettings AppSettings
        {
            get { return CrossSettings.Current; }
        }

        #region Server addresses
        public static string BaseURL
        {
            get { return AppSettings.GetValueOrDefault(nameof(BaseURL), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(BaseURL), value); }
        }

        public static string ServerIP
        {
            get { return AppSettings.GetValueOrDefault(nameof(ServerIP), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(ServerIP), value); }
        }

        public static string ServerPort
        {
            get { return AppSettings.GetValueOrDefault(nameof(ServerPort), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(ServerPort), value); }
        }
        #endregion

        #region Login
        public static bool IsRememberMe
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsRememberMe), false); }
            set { AppSettings.AddOrUpdateValue(nameof(IsRememberMe), value); }
        }

        /// <summary>
        /// Encrypted "email|password" of the remembered player.
        /// </summary>
        public static string App_Id
        {
            get { return AppSettings.GetValueOrDefault(nameof(App_Id), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(App_Id), value); }
        }

        public static string Lang
        {
            get { return AppSettings.GetValueOrDefault(nameof(Lang), "en"); }
            set { AppSettings.AddOrUpdateValue(nameof(Lang), value); }
        }
        #endregion

        #region Lobby
        /// <summary>
        /// True until the ring-game lobby has shown its gesture hint once.
        /// </summary>
        public static bool IsShowGameLobbyGestures
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsShowGameLobbyGestures), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsShowGameLobbyGestures), value); }
        }

        /// <summary>
        /// Version of the rewards page the player last opened from the gift.
        /// </summary>
        public static int GiftVersionCode
        {
            get { return AppSettings.GetValueOrDefault(nameof(GiftVersionCode), 0); }
            set { AppSettings.AddOrUpdateValue(nameof(GiftVersionCode), value); }
        }
        #endregion

        #region Game table
        public static string BACKCARDNAME
        {
            get { return AppSettings.GetValueOrDefault(nameof(BACKCARDNAME), "backcard1"); }
            set { AppSettings.AddOrUpdateValue(nameof(BACKCARDNAME), value); }
        }

        public static bool IsDisablePopup
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsDisablePopup), false); }
            set { AppSettings.AddOrUpdateValue(nameof(IsDisablePopup), value); }
        }
        #endregion
    }
}
