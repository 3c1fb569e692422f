/*
 * Nested records for a hand history: a wrapper holds a list of per-step entries, each with a game
 * status, action values and amount, a date kept as text, and per-player records of position,
 * current credit, action type and amount.
 */
using System.Collections.Generic;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    public class HandHistoryDetails
    {
        public HandLevelDetails ObjGamestatus { get; set; }
    }

    /// <summary>
    /// Deriving from List lets it be indexed and enumerated directly, with no members of its own.
    /// </summary>
    public class HandLevelDetails : List<HandHDetails>
    { }

    public class HandHDetails
    {
        public string GameStatus { get; set; }
        public string ActionValues { get; set; }
        public double ActionAmount { get; set; }
        public string TransDate { get; set; }
        public List<HandPlayerDetails> GHH { get; set; }
    }

    public class HandPlayerDetails
    {
        public string Userid { get; set; }
        public string Nickname { get; set; }
        public string PlayerPosition { get; set; }
        public double PlayerCurrentCredit { get; set; }
        public string ActionType { get; set; }
        public double ActionAmount { get; set; }
    }
}
