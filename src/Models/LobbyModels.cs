/*
 * Plain data holders with public get and set properties and no logic. Two classes carry lists of
 * Table rows and tournament rows, and one carries a reward entry. The filter classes carry the
 * skin, user, chip and table values of a request, and two classes have no members at all.
 */
using System.Collections.Generic;

namespace TelviVia.Models
{
    public class RingTables
    {
        /// <summary>
        /// No constructor creates the list, so it stays null until it is assigned, and a reader has
        /// to allow for null.
        /// </summary>
        public List<Table> RingGameTables { get; set; }
    }

    public class ActiveTablesTab
    {
        /// <summary>
        /// Both lists are null until they are assigned, and either one can be set without the
        /// other.
        /// </summary>
        public List<Table> TableListAll { get; set; }
        public List<MTTListDetails> MTTList { get; set; }
    }

    public class MTTListDetails
    {
        public int TournamentID { get; set; }
        public string TournamentName { get; set; }
        public string TableName { get; set; }
        public string tableid { get; set; }
        public string MoneyType { get; set; }
        public string GameID { get; set; }
        public string Limit { get; set; }
        public string IP { get; set; }
        public string Port { get; set; }
        public string TournamentType { get; set; }
        public string GameType { get; set; }
        public string Maxplayers { get; set; }
        public string CurrentLevel { get; set; }
        public string StartDate { get; set; }
        public string LevelTime { get; set; }
        public string ReBuyChips { get; set; }
        public string AddonChips { get; set; }
    }

    public class RewardDetails
    {
        public string Title { get; set; }
        public string PageLink { get; set; }
        public int Version { get; set; }
    }

    public class AdvertiseBanner
    {
    }

    public class HomeTable
    {
    }

    public class TableFilter
    {
        /// <summary>
        /// The array properties hold several choices at once, while the plain string properties
        /// hold a single value each.
        /// </summary>
        public string[] GameSpeed { get; set; }
        public string PT { get; set; }
        public string HE { get; set; }
        public string HF { get; set; }
        public string[] Limit { get; set; }
        public string MoneyType { get; set; }
        public string[] Players { get; set; }
        /// <summary>
        /// SkinID is an int here, while MTTTableFilter in the tournament models carries its SkinID
        /// as a string.
        /// </summary>
        public int SkinID { get; set; }
        public string[] Stakes { get; set; }
        public string[] GameTableType { get; set; }
        public string PlayerName { get; set; }
        public string Anonym { get; set; }
        public string BB { get; set; }
        public string PlayerID { get; set; }
    }

    public class ActiveTableFilter
    {
        public int SkinID { get; set; }
        public string UserId { get; set; }
    }

    public class CommonFilter
    {
        public int SkinId { get; set; }
    }

    public class PlayNowFilter
    {
        public int SkinId { get; set; }
        public string UserId { get; set; }
        /// <summary>
        /// A double, so a fractional chip amount is kept as it is.
        /// </summary>
        public double PlayerChips { get; set; }
        public string TableId { get; set; }
    }

}
