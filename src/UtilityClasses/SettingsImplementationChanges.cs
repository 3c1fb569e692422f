/*
 * Keeps the app's settings on the device through the Plugin.Settings store that
 * CrossSettings.Current returns. Each property reads and writes one key in that store, and the key
 * is the property's own name taken with nameof. Renaming a property therefore changes its key, and
 * values saved under the old name are no longer read. A getter returns its listed default when the
 * key was never written, and a setter writes through at once. ObjPlayerNote is the only value held
 * in memory: it is built from PlayerNoteData on its first read and kept for the rest of the run.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// The app's stored settings, one property a key, kept by Plugin.Settings between starts.
    /// </summary>
    public static class SettingsImplementationChanges
    {
        /// <summary>
        /// CrossSettings.Current is looked up on every read and write rather than held in a field,
        /// so each access goes through whatever store the plugin returns at that moment.
        /// </summary>
        private static ISettings AppSettings
        {
            get { return CrossSettings.Current; }
        }

        #region Server addresses
        /// <summary>
        /// With no stored value the getter returns an empty string. Callers get no address until
        /// something has written this key.
        /// </summary>
        public static string BaseURL
        {
            get { return AppSettings.GetValueOrDefault(nameof(BaseURL), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(BaseURL), value); }
        }

        /// <summary>
        /// The address and the port are stored as separate strings. Nothing here joins them or
        /// checks their format.
        /// </summary>
        public static string ServerIP
        {
            get { return AppSettings.GetValueOrDefault(nameof(ServerIP), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(ServerIP), value); }
        }

        /// <summary>
        /// The port is kept as text, not as a number. Any string is accepted and stored unchanged.
        /// </summary>
        public static string ServerPort
        {
            get { return AppSettings.GetValueOrDefault(nameof(ServerPort), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(ServerPort), value); }
        }
        #endregion

        #region Login
        /// <summary>
        /// Defaults to false, so a fresh install has no remembered login until this is set.
        /// </summary>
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
            // Stored and returned exactly as given. Nothing in this class encrypts or decrypts it.
            get { return AppSettings.GetValueOrDefault(nameof(App_Id), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(App_Id), value); }
        }

        public static string Lang
        {
            // Defaults to "en" when no language was ever chosen.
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
            // The default is true, so a fresh install shows the hint. Once false is written, the
            // stored false wins on every later start.
            get { return AppSettings.GetValueOrDefault(nameof(IsShowGameLobbyGestures), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsShowGameLobbyGestures), value); }
        }

        /// <summary>
        /// Version of the rewards page the player last opened from the gift.
        /// </summary>
        public static int GiftVersionCode
        {
            // Reads 0 until a version has been written. Any value the caller stores replaces the
            // old one, whether it is higher or lower.
            get { return AppSettings.GetValueOrDefault(nameof(GiftVersionCode), 0); }
            set { AppSettings.AddOrUpdateValue(nameof(GiftVersionCode), value); }
        }
        #endregion

        #region Game table
        public static string BACKCARDNAME
        {
            // The default is the literal name "backcard1". Any string can be stored here, and this
            // class does not check it against the available images.
            get { return AppSettings.GetValueOrDefault(nameof(BACKCARDNAME), "backcard1"); }
            set { AppSettings.AddOrUpdateValue(nameof(BACKCARDNAME), value); }
        }

        public static bool IsDisablePopup
        {
            // Defaults to false.
            get { return AppSettings.GetValueOrDefault(nameof(IsDisablePopup), false); }
            set { AppSettings.AddOrUpdateValue(nameof(IsDisablePopup), value); }
        }

        /// <summary>
        /// True until the game table has shown its gesture hints once.
        /// </summary>
        public static bool IsShowGameTableGestures
        {
            // Works the same way as IsShowGameLobbyGestures but under its own key, so each hint is
            // dismissed separately.
            get { return AppSettings.GetValueOrDefault(nameof(IsShowGameTableGestures), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsShowGameTableGestures), value); }
        }

        /// <summary>
        /// True when a tap on the table's sponsor logo opens the sponsor's page.
        /// </summary>
        public static bool IsEnableSponsor
        {
            // The default is true, so taps act until this is set to false.
            get { return AppSettings.GetValueOrDefault(nameof(IsEnableSponsor), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsEnableSponsor), value); }
        }

        /// <summary>
        /// The buy-in when a seat is taken: "SITMINILIMIT" or "SITMAXLIMIT" sit at once with the
        /// table's minimum or maximum, anything else asks with the credit form.
        /// </summary>
        public static string DefaultCreditSit
        {
            // An empty default matches neither "SITMINILIMIT" nor "SITMAXLIMIT". A fresh install
            // therefore takes the "anything else" path and asks with the credit form. The
            // comparison in the summary is exact, so a value in different letter case also counts
            // as "anything else".
            get { return AppSettings.GetValueOrDefault(nameof(DefaultCreditSit), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(DefaultCreditSit), value); }
        }
        #endregion

        #region Table popups (settings popup, player notes)
        /// <summary>
        /// The table-popup flags use the same read-and-write pattern on one line each. AUTOMUCK,
        /// IsAutopPostBlind and IsVibrationOnturn default to true, and the rest default to false.
        /// The property names are written exactly as they stand because each name is also its
        /// stored key.
        /// </summary>
        public static bool IsStraddle { get { return AppSettings.GetValueOrDefault(nameof(IsStraddle), false); } set { AppSettings.AddOrUpdateValue(nameof(IsStraddle), value); } }
        public static bool AUTOMUCK { get { return AppSettings.GetValueOrDefault(nameof(AUTOMUCK), true); } set { AppSettings.AddOrUpdateValue(nameof(AUTOMUCK), value); } }
        public static bool IsAutopPostBlind { get { return AppSettings.GetValueOrDefault(nameof(IsAutopPostBlind), true); } set { AppSettings.AddOrUpdateValue(nameof(IsAutopPostBlind), value); } }
        public static bool IsAutoReloadCredit { get { return AppSettings.GetValueOrDefault(nameof(IsAutoReloadCredit), false); } set { AppSettings.AddOrUpdateValue(nameof(IsAutoReloadCredit), value); } }
        public static bool IsVibrationOnturn { get { return AppSettings.GetValueOrDefault(nameof(IsVibrationOnturn), true); } set { AppSettings.AddOrUpdateValue(nameof(IsVibrationOnturn), value); } }
        public static bool IsFoldToAnyBet { get { return AppSettings.GetValueOrDefault(nameof(IsFoldToAnyBet), false); } set { AppSettings.AddOrUpdateValue(nameof(IsFoldToAnyBet), value); } }
        public static bool IsRunItTwice { get { return AppSettings.GetValueOrDefault(nameof(IsRunItTwice), false); } set { AppSettings.AddOrUpdateValue(nameof(IsRunItTwice), value); } }
        public static bool IsMuteGameSound { get { return AppSettings.GetValueOrDefault(nameof(IsMuteGameSound), false); } set { AppSettings.AddOrUpdateValue(nameof(IsMuteGameSound), value); } }
        public static bool IsMuteEmojiSound { get { return AppSettings.GetValueOrDefault(nameof(IsMuteEmojiSound), false); } set { AppSettings.AddOrUpdateValue(nameof(IsMuteEmojiSound), value); } }
        public static bool IsHideHandStrength { get { return AppSettings.GetValueOrDefault(nameof(IsHideHandStrength), false); } set { AppSettings.AddOrUpdateValue(nameof(IsHideHandStrength), value); } }

        /// <summary>
        /// The notes on other players as JSON (player id → PlayerNoteDetails), kept between starts.
        /// </summary>
        public static string PlayerNoteData
        {
            // Empty until notes are first saved. It holds the serialized form of ObjPlayerNote,
            // but the two stay in step only when a caller writes this key.
            get { return AppSettings.GetValueOrDefault(nameof(PlayerNoteData), string.Empty); }
            set { AppSettings.AddOrUpdateValue(nameof(PlayerNoteData), value); }
        }

        /// <summary>
        /// A static cache that every caller shares. It is null only until the first read of
        /// ObjPlayerNote.
        /// </summary>
        static System.Collections.Generic.Dictionary<int, Models.PlayerNoteDetails> _ObjPlayerNote;
        /// <summary>
        /// The notes on other players by player id, read once from PlayerNoteData.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, Models.PlayerNoteDetails> ObjPlayerNote
        {
            get
            {
                // Three cases end in a usable dictionary. An empty PlayerNoteData skips parsing
                // and gets a new empty dictionary from ??. A stored JSON literal null also
                // deserializes to null and gets the same fallback. A stored object such as
                // {"12":{...}} yields one entry under int key 12. Malformed JSON throws out of
                // this getter and leaves the field null, so the next read tries again.
                if (_ObjPlayerNote == null)
                    _ObjPlayerNote = (string.IsNullOrEmpty(PlayerNoteData) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<int, Models.PlayerNoteDetails>>(PlayerNoteData))
                        ?? new System.Collections.Generic.Dictionary<int, Models.PlayerNoteDetails>();
                // Every call returns the same instance. Writing PlayerNoteData after the first
                // read does not rebuild it, and edits to the dictionary are not saved until
                // PlayerNoteData is written.
                return _ObjPlayerNote;
            }
        }
        #endregion

        #region Profile settings (sound, theme, chat, game)
        public static string TABLENAME
        {
            // The default is the literal name "GameTable4", returned until another table name is
            // stored.
            get { return AppSettings.GetValueOrDefault(nameof(TABLENAME), "GameTable4"); }
            set { AppSettings.AddOrUpdateValue(nameof(TABLENAME), value); }
        }
        public static string CARDDECK
        {
            // The default is the literal name "facecards1". As with BACKCARDNAME, any string is
            // accepted.
            get { return AppSettings.GetValueOrDefault(nameof(CARDDECK), "facecards1"); }
            set { AppSettings.AddOrUpdateValue(nameof(CARDDECK), value); }
        }
        public static string DColor
        {
            // Colours are stored as text in hex form. DColor defaults to "#00ffff" and the other
            // three to "#FFFFFF", so the defaults differ in letter case as well as in value.
            get { return AppSettings.GetValueOrDefault(nameof(DColor), "#00ffff"); }
            set { AppSettings.AddOrUpdateValue(nameof(DColor), value); }
        }
        public static string PColor
        {
            get { return AppSettings.GetValueOrDefault(nameof(PColor), "#FFFFFF"); }
            set { AppSettings.AddOrUpdateValue(nameof(PColor), value); }
        }
        public static string WColor
        {
            get { return AppSettings.GetValueOrDefault(nameof(WColor), "#FFFFFF"); }
            set { AppSettings.AddOrUpdateValue(nameof(WColor), value); }
        }
        public static string FColor
        {
            get { return AppSettings.GetValueOrDefault(nameof(FColor), "#FFFFFF"); }
            set { AppSettings.AddOrUpdateValue(nameof(FColor), value); }
        }
        public static string ChatFontSizeText
        {
            // ChatFontSizeText and ChatFontSize are separate keys with defaults "Small" and "12".
            // Nothing here keeps the label and the number in step when only one is written.
            get { return AppSettings.GetValueOrDefault(nameof(ChatFontSizeText), "Small"); }
            set { AppSettings.AddOrUpdateValue(nameof(ChatFontSizeText), value); }
        }
        public static string ChatFontSize
        {
            // A size held as text. Parsing it to a number is left to the reader.
            get { return AppSettings.GetValueOrDefault(nameof(ChatFontSize), "12"); }
            set { AppSettings.AddOrUpdateValue(nameof(ChatFontSize), value); }
        }
        public static string MaxVolume
        {
            // Volume is stored as the string "1" by default rather than as a number.
            get { return AppSettings.GetValueOrDefault(nameof(MaxVolume), "1"); }
            set { AppSettings.AddOrUpdateValue(nameof(MaxVolume), value); }
        }
        public static string ShowLangPopup
        {
            // Defaults to an empty string, and any text may be stored.
            get { return AppSettings.GetValueOrDefault(nameof(ShowLangPopup), ""); }
            set { AppSettings.AddOrUpdateValue(nameof(ShowLangPopup), value); }
        }
        public static bool DisableEmoticons
        {
            // Defaults to false.
            get { return AppSettings.GetValueOrDefault(nameof(DisableEmoticons), false); }
            set { AppSettings.AddOrUpdateValue(nameof(DisableEmoticons), value); }
        }
        public static bool IsMuteAll
        {
            // Defaults to true. The mute flags in the table-popup region, IsMuteGameSound and
            // IsMuteEmojiSound, default to false.
            get { return AppSettings.GetValueOrDefault(nameof(IsMuteAll), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsMuteAll), value); }
        }
        public static bool IsTurnEnd
        {
            // From here to IsChipMove, every sound flag defaults to true and has its own key, so
            // each can be switched independently of IsMuteAll.
            get { return AppSettings.GetValueOrDefault(nameof(IsTurnEnd), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsTurnEnd), value); }
        }
        public static bool IsCardShuffle
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsCardShuffle), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsCardShuffle), value); }
        }
        public static bool IsYourTurn
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsYourTurn), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsYourTurn), value); }
        }
        public static bool IsPlayerFold
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsPlayerFold), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsPlayerFold), value); }
        }
        public static bool IsPlayerBet
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsPlayerBet), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsPlayerBet), value); }
        }
        public static bool IsPlayerCheck
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsPlayerCheck), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsPlayerCheck), value); }
        }
        public static bool IsPlayerAllIn
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsPlayerAllIn), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsPlayerAllIn), value); }
        }
        public static bool IsPlayerRaise
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsPlayerRaise), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsPlayerRaise), value); }
        }
        public static bool IsCardDeal
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsCardDeal), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsCardDeal), value); }
        }
        public static bool IsChipMove
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsChipMove), true); }
            set { AppSettings.AddOrUpdateValue(nameof(IsChipMove), value); }
        }
        #endregion

        #region Game settings (the bet bar's preset buttons)
        public static string PreFlopBtn1
        {
            // The preset button labels are stored as display text. PreFlopBtn2 to PreFlopBtn4 all
            // default to "Big Blind", so three buttons start with the same label.
            get { return AppSettings.GetValueOrDefault(nameof(PreFlopBtn1), "Min"); }
            set { AppSettings.AddOrUpdateValue(nameof(PreFlopBtn1), value); }
        }
        public static string PreFlopBtn2
        {
            get { return AppSettings.GetValueOrDefault(nameof(PreFlopBtn2), "Big Blind"); }
            set { AppSettings.AddOrUpdateValue(nameof(PreFlopBtn2), value); }
        }
        public static string PreFlopBtn3
        {
            get { return AppSettings.GetValueOrDefault(nameof(PreFlopBtn3), "Big Blind"); }
            set { AppSettings.AddOrUpdateValue(nameof(PreFlopBtn3), value); }
        }
        public static string PreFlopBtn4
        {
            get { return AppSettings.GetValueOrDefault(nameof(PreFlopBtn4), "Big Blind"); }
            set { AppSettings.AddOrUpdateValue(nameof(PreFlopBtn4), value); }
        }
        public static string PostFlopBtn1
        {
            // The post-flop labels default to "Min", "1/2 Pot", "2/3 Pot" and "3/4 Pot". They are
            // separate keys from the pre-flop ones.
            get { return AppSettings.GetValueOrDefault(nameof(PostFlopBtn1), "Min"); }
            set { AppSettings.AddOrUpdateValue(nameof(PostFlopBtn1), value); }
        }
        public static string PostFlopBtn2
        {
            get { return AppSettings.GetValueOrDefault(nameof(PostFlopBtn2), "1/2 Pot"); }
            set { AppSettings.AddOrUpdateValue(nameof(PostFlopBtn2), value); }
        }
        public static string PostFlopBtn3
        {
            get { return AppSettings.GetValueOrDefault(nameof(PostFlopBtn3), "2/3 Pot"); }
            set { AppSettings.AddOrUpdateValue(nameof(PostFlopBtn3), value); }
        }
        public static string PostFlopBtn4
        {
            get { return AppSettings.GetValueOrDefault(nameof(PostFlopBtn4), "3/4 Pot"); }
            set { AppSettings.AddOrUpdateValue(nameof(PostFlopBtn4), value); }
        }
        public static string PreRange1
        {
            // The range values are strings, not numbers. "2.5" uses a dot as its decimal
            // separator, so parsing it under a culture that uses a comma gives a different result.
            get { return AppSettings.GetValueOrDefault(nameof(PreRange1), "2"); }
            set { AppSettings.AddOrUpdateValue(nameof(PreRange1), value); }
        }
        public static string PreRange2
        {
            get { return AppSettings.GetValueOrDefault(nameof(PreRange2), "2.5"); }
            set { AppSettings.AddOrUpdateValue(nameof(PreRange2), value); }
        }
        public static string PreRange3
        {
            get { return AppSettings.GetValueOrDefault(nameof(PreRange3), "3"); }
            set { AppSettings.AddOrUpdateValue(nameof(PreRange3), value); }
        }
        public static string PreRange4
        {
            get { return AppSettings.GetValueOrDefault(nameof(PreRange4), "4"); }
            set { AppSettings.AddOrUpdateValue(nameof(PreRange4), value); }
        }
        public static string PostRange1
        {
            // PostRange1 to PostRange4 default to "50", "50", "75" and "100". Nothing in this
            // class ties a range value to a button label.
            get { return AppSettings.GetValueOrDefault(nameof(PostRange1), "50"); }
            set { AppSettings.AddOrUpdateValue(nameof(PostRange1), value); }
        }
        public static string PostRange2
        {
            get { return AppSettings.GetValueOrDefault(nameof(PostRange2), "50"); }
            set { AppSettings.AddOrUpdateValue(nameof(PostRange2), value); }
        }
        public static string PostRange3
        {
            get { return AppSettings.GetValueOrDefault(nameof(PostRange3), "75"); }
            set { AppSettings.AddOrUpdateValue(nameof(PostRange3), value); }
        }
        public static string PostRange4
        {
            get { return AppSettings.GetValueOrDefault(nameof(PostRange4), "100"); }
            set { AppSettings.AddOrUpdateValue(nameof(PostRange4), value); }
        }
        #endregion
    }
}
