using System;
using System.Collections.Generic;

namespace TelviVia.Models
{
    /// <summary>
    /// One row of the cashier's transaction history (dashboard list and deposit list).
    /// </summary>
    public class TransHistory
    {
        public DateTime TransDate { get; set; }
        public double Amount { get; set; }
        public string TransMode { get; set; }
        public string Source { get; set; }
    }

    /// <summary>
    /// The transaction history the cashier lists.
    /// </summary>
    public class TransHistoryList : List<TransHistory>
    {
    }

    /// <summary>
    /// One saved bank of the player.
    /// </summary>
    public class BankDetail
    {
        public string BankID { get; set; }
        public string MyBankName { get; set; }
        public string BankName { get; set; }
        public string AccountName { get; set; }
        public string AccountNo { get; set; }
        public string IFSC_Code { get; set; }
        public string Branch { get; set; }
        public string City { get; set; }
        public string AccountType { get; set; }
        public string Address { get; set; }
    }

    /// <summary>
    /// The player's saved banks.
    /// </summary>
    public class BankDetailList
    {
        public List<BankDetail> objdetails { get; set; } = new List<BankDetail>();
    }

    /// <summary>
    /// The answer of a withdraw or transfer: its status text and reference.
    /// </summary>
    public class BankTransaction
    {
        public string STATUS { get; set; }
        public string REFERENCE { get; set; }
        public WithdrawConditionsData Criteria { get; set; }
    }

    /// <summary>
    /// The withdraw criteria the confirmation popup shows.
    /// </summary>
    public class WithdrawConditionsData
    {
        public string WithdrawAmount { get; set; }
        public string ActualWithdraw { get; set; }
        public string WagerCharge { get; set; }
        public string AccumWagere { get; set; }
        public string ExpectedVIPPoint { get; set; }
        public string AccumVIP { get; set; }
        public string TDSAmount { get; set; }
        public string TotalWithdrawal { get; set; }
        public string TotalDeposit { get; set; }
    }

    /// <summary>
    /// One pending withdraw request.
    /// </summary>
    public class PendingTransList
    {
        public string RequestId { get; set; }
        public string TransId { get; set; }
        public DateTime WithdrawDate { get; set; }
        public double Amount { get; set; }
        public string Status { get; set; }
    }

    /// <summary>
    /// The player's pending withdraw requests.
    /// </summary>
    public class PlayerPendingTransactions
    {
        public List<PendingTransList> ObjPendingTransactions { get; set; } = new List<PendingTransList>();
    }

    /// <summary>
    /// The request body of "CancelPendingRequest".
    /// </summary>
    public class CancelPendingRequestFilter
    {
        public int SkinId { get; set; }
        public string RequestId { get; set; }
        public string TransactionId { get; set; }
        public string NickName { get; set; }
        public string IPAddress { get; set; }
    }
}
