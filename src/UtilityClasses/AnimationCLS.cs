/*
 * Static helpers shared by the lobby and table pages. AnimationInitiliase fills the image-source
 * properties from file names, and they stay null until it runs. PlayGameSoundEffect checks a sound
 * name against the sound settings and plays it at the configured volume. The class also holds the
 * avatar and emoji name maps. It computes one seat-position map for each of three purposes: player
 * panels, chips and dealer buttons. All three come from a single ellipse formula and differ only
 * in scale.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// Image sources shared by the lobby and table pages, made once at start so every row
    /// reuses the same source.
    /// </summary>
    public static class AnimationCLS
    {
        public static bool ifBetBarThumbScrolled = false;

        public static ImageSource GameLobbyBG { get; private set; }
        public static ImageSource HomeLobbyBG { get; private set; }
        public static ImageSource newrowbg { get; private set; }
        public static ImageSource Image_RowBg { get; private set; }
        public static ImageSource Image_User { get; private set; }
        public static ImageSource Image_User1 { get; private set; }
        public static ImageSource Image_SNG { get; private set; }
        public static ImageSource Image_LateReg { get; private set; }
        public static ImageSource Image_Private { get; private set; }
        public static ImageSource Image_Turbo { get; private set; }
        public static ImageSource Image_Fast { get; private set; }
        public static ImageSource Image_Reentry { get; private set; }
        public static ImageSource Image_Bounty { get; private set; }
        public static ImageSource Image_DoubleUp { get; private set; }
        public static ImageSource Image_Cup { get; private set; }
        public static ImageSource Image_Clock { get; private set; }
        public static ImageSource Image_TourneyR { get; private set; }
        public static ImageSource Image_TourneyA { get; private set; }
        public static ImageSource Icon_PopupBackground { get; private set; }
        public static ImageSource Icon_PopupHeader { get; private set; }
        public static ImageSource Icon_PopupPageClose { get; private set; }
        public static ImageSource Icon_PopupFooter { get; private set; }
        public static ImageSource IconCircle_PopupPageClose { get; private set; }

        /// <summary>
        /// Each assignment turns a file name into an ImageSource through the string conversion
        /// Xamarin.Forms provides. Calling this again replaces every source with a new instance.
        /// </summary>
        public static void AnimationInitiliase()
        {
            try
            {
                GameLobbyBG = "GameLobbyBG.png";
                HomeLobbyBG = "HomeLobbyBG.png";
                newrowbg = "newrowbg.png";
                Image_RowBg = "RowBg.png";
                Image_User = "User.png";
                Image_User1 = "User1.png";
                Image_SNG = "SNG.png";
                Image_LateReg = "LateReg.png";
                Image_Private = "Private.png";
                Image_Turbo = "Turbo.png";
                Image_Fast = "Fast.png";
                Image_Reentry = "Reentry.png";
                Image_Bounty = "Bounty.png";
                Image_DoubleUp = "DoubleUp.png";
                Image_Cup = "Cup.png";
                Image_Clock = "Clock.png";
                Image_TourneyR = "TourneyR.png";
                Image_TourneyA = "TourneyA.png";
                Icon_PopupBackground = "PopupBackground.png";
                Icon_PopupHeader = "PopupHeader.png";
                Icon_PopupPageClose = "PopupPageClose.png";
                Icon_PopupFooter = "PopupFooter.png";
                IconCircle_PopupPageClose = "CirclePopupPageClose.png";
            }
            catch (System.Exception ex)
            {
                // A failure is only logged, and any property not yet assigned stays null.
                ModCommon.TraceLog("Error AnimationCLS-AnimationInitiliase " + ex.Message);
            }
        }
    

        /// <summary>
        /// Plays a table sound (a Soundfile name, any case) when the sound settings keep it on, at the set volume.
        /// </summary>
        public static void PlayGameSoundEffect(string SoundName)
        {
            try
            {
                // The name is parsed ignoring case, so "fold" and "Fold" both match. A name
                // outside Soundfile, or a sound its setting turns off, plays nothing.
                if (!System.Enum.TryParse(SoundName, true, out Soundfile sound) || !IsSoundOn(sound))
                {
                    return;
                }
                double volume;
                // Parsed with the invariant culture, so "0.75" reads the same on every device.
                // Unparsable text leaves volume at 0, so the sound is requested at volume 0.
                double.TryParse(SettingsImplementationChanges.MaxVolume, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out volume);
                // The Soundfile name is passed rather than the caller's spelling, and volume 0.75
                // becomes 75. With no ISoundProvider registered, nothing plays.
                DependencyService.Get<TelviVia.Models.ISoundProvider>()?.PlaySoundAsync(sound.ToString(), System.Convert.ToInt32(volume * 100));
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error AnimationCLS-PlayGameSoundEffect " + ex.Message);
            }
        }

        private static bool IsSoundOn(Soundfile sound)
        {
            if (SettingsImplementationChanges.IsMuteAll)
            {
                return true;
            }
            // Each sound follows its own setting, and DealCard and DealCCard share IsCardDeal. Any
            // Soundfile not listed here always plays.
            switch (sound)
            {
                case Soundfile.EndTurn: return SettingsImplementationChanges.IsTurnEnd;
                case Soundfile.Cardshuff: return SettingsImplementationChanges.IsCardShuffle;
                case Soundfile.YourTurn: return SettingsImplementationChanges.IsYourTurn;
                case Soundfile.Pot: return SettingsImplementationChanges.IsChipMove;
                case Soundfile.DealCard: case Soundfile.DealCCard: return SettingsImplementationChanges.IsCardDeal;
                case Soundfile.Check: return SettingsImplementationChanges.IsPlayerCheck;
                case Soundfile.Bet: return SettingsImplementationChanges.IsPlayerBet;
                case Soundfile.Raise: return SettingsImplementationChanges.IsPlayerRaise;
                case Soundfile.Fold: return SettingsImplementationChanges.IsPlayerFold;
                case Soundfile.ALLIN: return SettingsImplementationChanges.IsPlayerAllIn;
                default: return true;
            }
        }

        /// <summary>The default avatars a player can take: name → picture.</summary>
        public static System.Collections.Generic.Dictionary<string, string> ObjDefaultAvatar = new System.Collections.Generic.Dictionary<string, string>
        {
            { "AvatarPurple", "AvatarPurple" }, { "AvatarSeaGreen", "AvatarSeaGreen" }, { "AvatarBlue", "AvatarBlue" }, { "AvatarRed", "AvatarRed" },
            { "AvatarYellow", "AvatarYellow" }, { "AvatarGreen", "AvatarGreen" }, { "AvatarBlack", "AvatarBlack" },
        };
        #region Game table
        /// <summary>
        /// The emoji a player can throw at another (key: the name sent on the EMOJI line; value:
        /// its sprite), and the ones he can show on his own seat.
        /// </summary>
        public static Dictionary<string, string> objEmojiSpriteBtn = System.Linq.Enumerable.ToDictionary(System.Linq.Enumerable.Where((EmojiSoundfile[])System.Enum.GetValues(typeof(EmojiSoundfile)), e => e != EmojiSoundfile.Count), e => e.ToString(), e => "Emoji" + e);
        /// <summary>
        /// A separate copy of the throw map, so own-seat entries can change without touching it.
        /// The throw map holds every EmojiSoundfile except Count, with each sprite named "Emoji"
        /// plus the member's name. This line must stay below it, because static fields initialise
        /// in the order they are written.
        /// </summary>
        public static Dictionary<string, string> objOwnEmojiSpriteBtn = new Dictionary<string, string>(objEmojiSpriteBtn);

        /// <summary>
        /// Seat places round the table for the number of seats: seat 1 at the bottom, the rest
        /// clockwise on an ellipse whose radii are scaled by the given factor.
        /// </summary>
        private static Dictionary<int, TelviVia.Models.PlayerChipCoOrdinates> GetSeatEllipse(int Maxplayers, double Factor)
        {
            var objPositions = new Dictionary<int, TelviVia.Models.PlayerChipCoOrdinates>();
            // A seat count of zero or less spaces the seats as for a table of 10.
            int seats = Maxplayers > 0 ? Maxplayers : 10;
            // Keys 1 to 10 are always filled, whatever the seat count. With 6 seats, seat 7's
            // angle is π/2 + 2π, so seats 7 to 10 land on the places of seats 1 to 4.
            for (int seat = 1; seat <= 10; seat++)
            {
                // Seat 1 sits at π/2, where cos is 0 and sin is 1, so it is straight below the
                // centre. Example with 6 seats: seat 2 sits at 150°, giving X = 150·cos150° ≈
                // -129.9 and Y = 260·sin150° = 130 before scaling, which is left of and above seat
                // 1.
                double angle = Math.PI / 2 + 2 * Math.PI * (seat - 1) / seats;
                // The coordinates are offsets from the ellipse centre. The radii of 150 and 260
                // are multiplied by Factor and by the display scale on each axis, then rounded to
                // one decimal.
                objPositions[seat] = new TelviVia.Models.PlayerChipCoOrdinates
                {
                    X = Math.Round(Math.Cos(angle) * 150 * Factor * App.DisplayScaleX, 1),
                    Y = Math.Round(Math.Sin(angle) * 260 * Factor * App.DisplayScaleY, 1)
                };
            }
            return objPositions;
        }

        /// <summary>
        /// The three maps share seat angles and differ only in the radius factor: 1.0 for panels,
        /// 0.8 for dealer buttons and 0.65 for chips. So each seat's chip and dealer button lie on
        /// the line from the centre out to its panel.
        /// </summary>
        public static Dictionary<int, TelviVia.Models.PlayerChipCoOrdinates> GetPlayerControlCordinateNew(int Maxplayers)
        {
            return GetSeatEllipse(Maxplayers, 1.0);
        }

        public static Dictionary<int, TelviVia.Models.PlayerChipCoOrdinates> GetPlayerChipCoordinateNew(int Maxplayers)
        {
            return GetSeatEllipse(Maxplayers, 0.65);
        }

        public static Dictionary<int, TelviVia.Models.PlayerChipCoOrdinates> GetPlayerDealerCordinateNew(int Maxplayers)
        {
            return GetSeatEllipse(Maxplayers, 0.8);
        }
        #endregion
    }
}
