using System.Collections.Generic;
using TelviVia.UtilityClasses;

namespace TelviVia.Models
{
    /// <summary>
    /// The ring-game lobby's filters: the game-type tab and the filter panel's flags, and the
    /// lists GetRingGameTablesNew is asked with (built from them by the Set*Tab methods and
    /// ApplyFilters).
    /// </summary>
    public static class LobbyFilters
    {
        #region Properties
        public static string GameType = "AT";
        public static string Moneytype = "R";

        // The panel starts as its Clear leaves it: every speed, limit, size, stake and variant
        // chosen, none of the "other" flags.
        public static bool b_SpeedNormal = true, b_SpeedTurbo = true, b_SpeedSuperTurbo = true;
        public static bool b_NoLimit = true, b_PotLimit = true, b_BetLimit = true;
        public static bool b_NinePlayers = true, b_EightPlayers = true, b_SixPlayers = true, b_FourPlayers = true, b_TwoPlayers = true;
        public static bool b_MicroStakes = true, b_LowStakes = true, b_MediumStakes = true, b_HighStakes = true;
        public static bool b_PrivateTbl, b_HideFullTbl, b_HideEmptyTbl, b_BadBeatsTbl, b_AnonymousTbl;
        public static bool b_TexasTbl = true, b_TexasRITTbl = true, b_OmahaTbl = true, b_OmahaRITTbl = true, b_OmahaHiloTbl = true;
        public static bool b_Omaha5CardTbl = true, b_Omaha5CardRITTbl = true, b_Omaha6CardTbl = true, b_Omaha6CardTblRITTbl = true, b_Omaha7CardTbl = true, b_Omaha7CardTblRITTbl = true;

        public static List<string> l_GameSpeed = new List<string>();
        public static List<string> l_LimitType = new List<string>();
        public static List<string> l_PlayersType = new List<string>();
        public static List<string> l_StakesType = new List<string>();
        public static List<string> l_GameType = new List<string> { "AT" };

        static LobbyFilters()
        {
            ApplyFilters();
        }
        #endregion

        #region Tabs
        public static void SetGameType() { SetTab(); }
        public static void SetTexasTab() { SetTab(); }
        public static void SetOmahaTab() { SetTab(); }
        public static void SetOmahaHILOTab() { SetTab(); }
        public static void SetOmaha5CardTab() { SetTab(); }
        public static void SetOmaha6CardTab() { SetTab(); }
        public static void SetOmaha7CardTab() { SetTab(); }

        /// <summary>
        /// The tab's game type is asked for, unless the panel's variants narrow it.
        /// </summary>
        private static void SetTab()
        {
            try
            {
                ApplyFilters();
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error LobbyFilters-SetTab " + ex.Message);
            }
        }
        #endregion

        #region ApplyFilters
        /// <summary>
        /// Builds the request lists from the flags. A group with no flag set filters nothing.
        /// </summary>
        public static void ApplyFilters()
        {
            try
            {
                l_GameSpeed = Pick(new[] { b_SpeedNormal, b_SpeedTurbo, b_SpeedSuperTurbo }, new[] { "Normal", "Turbo", "SuperTurbo" });
                l_LimitType = Pick(new[] { b_NoLimit, b_PotLimit, b_BetLimit }, new[] { "NL", "PL", "FL" });
                l_PlayersType = Pick(new[] { b_NinePlayers, b_EightPlayers, b_SixPlayers, b_FourPlayers, b_TwoPlayers }, new[] { "9", "8", "6", "4", "2" });
                l_StakesType = Pick(new[] { b_MicroStakes, b_LowStakes, b_MediumStakes, b_HighStakes }, new[] { "Micro", "Low", "Medium", "High" });
                // The chosen variants (GameIDs) of the tab's game type; the tab's code when none.
                bool all = GameType == "AT";
                l_GameType = Pick(new[] { b_TexasTbl && (all || GameType == "TX"), b_TexasRITTbl && (all || GameType == "TX"), b_OmahaTbl && (all || GameType == "OH"), b_OmahaRITTbl && (all || GameType == "OH"), b_OmahaHiloTbl && (all || GameType == "HILO"),
                                          b_Omaha5CardTbl && (all || GameType == "5CARD"), b_Omaha5CardRITTbl && (all || GameType == "5CARD"), b_Omaha6CardTbl && (all || GameType == "6CARD"), b_Omaha6CardTblRITTbl && (all || GameType == "6CARD"), b_Omaha7CardTbl && (all || GameType == "7CARD"), b_Omaha7CardTblRITTbl && (all || GameType == "7CARD") },
                                  new[] { "1", "13", "2", "14", "3", "18", "19", "23", "24", "25", "26" });
                if (l_GameType.Count == 0)
                {
                    l_GameType.Add(GameType);
                }
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error LobbyFilters-ApplyFilters " + ex.Message);
            }
        }

        private static List<string> Pick(bool[] flags, string[] values)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < flags.Length; i++)
            {
                if (flags[i])
                {
                    list.Add(values[i]);
                }
            }
            return list;
        }
        #endregion
    }
}
