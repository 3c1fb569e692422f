// Stand-in server for the app's cashier web API calls, written for this project. Every answer is
// computed from the account's state: balances, transactions, deposits (recorded unpaid), withdraw
// criteria and requests, pending requests and their cancel, banks, KYC status and upload, transfers
// between accounts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class CashierApi
    {
        public class Trans { public string Email; public DateTime Date; public decimal Amount; public string Mode; public string Source; }
        public class Deposit { public string Email; public string ReferenceId; public decimal Amount; public string Gateway; public string BankID; public string Status = "Unpaid"; }
        public class Pending { public string Email; public int RequestId; public string TransId; public DateTime Date; public decimal Amount; public string Status = "Pending"; }
        public class Kyc { public string Status = "NS"; public string Pan = ""; public string Aadhaar = ""; public string FirstName = ""; public string LastName = ""; }

        /// <summary>The cashier's part of the server state (one per ServerState).</summary>
        public class Book
        {
            public List<Trans> Transactions = new List<Trans>();
            public List<Deposit> Deposits = new List<Deposit>();
            public List<Pending> PendingRequests = new List<Pending>();
            public Dictionary<string, Kyc> KycByEmail = new Dictionary<string, Kyc>(StringComparer.OrdinalIgnoreCase);
            public int NextId = 5001;
            public JArray Banks = new JArray();
            public JObject SavedBanks = new JObject();
            public decimal WagerCharge = 10;
            public decimal TdsPercent = 30;
        }

        static readonly ConditionalWeakTable<ServerState, Book> Books = new ConditionalWeakTable<ServerState, Book>();

        static Book BookOf(ServerState state) => Books.GetValue(state, s =>
        {
            var b = new Book();
            JObject seed = s.Data.Cashier;
            if (seed != null)
            {
                b.Banks = (JArray)seed["Banks"] ?? new JArray();
                b.SavedBanks = (JObject)seed["SavedBanks"] ?? new JObject();
                if (seed["WagerCharge"] != null) b.WagerCharge = (decimal)seed["WagerCharge"];
                if (seed["TdsPercent"] != null) b.TdsPercent = (decimal)seed["TdsPercent"];
            }
            return b;
        });

        /// <summary>The answer of a cashier function, or null when the function is not the cashier's. Call with state.Sync held.</summary>
        public static string Call(ServerState state, string function, JObject r)
        {
            Book b = BookOf(state);
            switch (function)
            {
                case "GetCashierDashboard": return Dashboard(state, b, r);
                case "GetTransactionHistory": return History(state, b, r);
                case "GetReferenceId": return Ok(new JObject { ["ReferenceId"] = "TV" + (b.NextId++).ToString(CultureInfo.InvariantCulture) });
                case "GetBankList": return Ok(new JObject { ["Banks"] = b.Banks });
                case "DepositRequest": return DepositRequest(state, b, r);
                case "GetPlayerBankDetails": return SavedBanks(state, b, r);
                case "GetPlayerWithdrawAccountDetails": return WithdrawAccount(state, b, r);
                case "CheckWithdrawCriteria": return CheckWithdraw(state, b, r);
                case "WithdrawRequest": return WithdrawRequest(state, b, r);
                case "GetPendingWithdrawRequest": return PendingList(state, b, r);
                case "CancelPendingRequest": return CancelPending(state, b, r);
                case "PlayerToPlayerTransfer": return Transfer(state, b, r);
                case "GetKYCStatus": return KycStatus(state, b, r);
                case "SaveKycDocument": return SaveKyc(state, b, r);
                default: return null;
            }
        }

        // ---------------------------------------------------------------- functions

        static string Dashboard(ServerState state, Book b, JObject r)
        {
            Account a = state.FindAccount(Str(r, "UserEmail"));
            if (a == null) return Failed("Unknown player");
            decimal cash = a.IsPlayMoney ? a.PlayChips : a.RealChips;
            decimal pending = b.PendingRequests.Where(p => Same(p.Email, a.Email) && p.Status == "Pending").Sum(p => p.Amount);
            return Ok(new JObject
            {
                ["Cash"] = cash,
                ["VIPPoints"] = a.VIPChips,
                ["HandsPlayed"] = b.Transactions.Count(t => Same(t.Email, a.Email)),
                ["Agent"] = "",
                ["Credits"] = cash + pending,
                ["AvailCredit"] = cash,
                ["TotalCredit"] = cash + pending + a.TourneyChips,
                ["CreditATable"] = a.TourneyChips,
            });
        }

        static string History(ServerState state, Book b, JObject r)
        {
            Account a = state.FindAccount(Str(r, "UserEmail"));
            if (a == null) return Failed("Unknown player");
            var rows = new JArray(b.Transactions.Where(t => Same(t.Email, a.Email)).OrderByDescending(t => t.Date).Select(t => new JObject
            {
                ["TransDate"] = t.Date, ["Amount"] = t.Amount, ["TransMode"] = t.Mode, ["Source"] = t.Source,
            }));
            return Ok(new JObject { ["History"] = rows });
        }

        static string DepositRequest(ServerState state, Book b, JObject r)
        {
            Account a = state.FindAccount(Str(r, "UserEmail"));
            if (a == null) return Failed("Unknown player");
            if (!decimal.TryParse(Str(r, "Amount"), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount) || amount <= 0) return Failed("Please enter a valid amount");
            string reference = Str(r, "ReferenceId");
            if (string.IsNullOrWhiteSpace(reference) || b.Deposits.Any(d => d.ReferenceId == reference)) reference = "TV" + (b.NextId++).ToString(CultureInfo.InvariantCulture);
            var dep = new Deposit { Email = a.Email, ReferenceId = reference, Amount = amount, Gateway = Str(r, "Gateway") ?? "", BankID = Str(r, "BankID") ?? "" };
            b.Deposits.Add(dep);
            return Ok(new JObject { ["ReferenceId"] = reference, ["PaymentStatus"] = dep.Status, ["PaymentURL"] = "pay/" + dep.Gateway.ToLowerInvariant() + "?ref=" + reference });
        }

        static JArray SavedOf(Book b, Account a) => (JArray)b.SavedBanks[a.Email] ?? new JArray();

        static string SavedBanks(ServerState state, Book b, JObject r)
        {
            Account a = state.FindAccount(Str(r, "UserEmail"));
            if (a == null) return Failed("Unknown player");
            return Ok(new JObject { ["Banks"] = SavedOf(b, a) });
        }

        /// <summary>The answer is a JSON string "account number|holder name" of the saved bank of that name.</summary>
        static string WithdrawAccount(ServerState state, Book b, JObject r)
        {
            Account a = state.FindAccount(Str(r, "UserEmail"));
            if (a == null) return Failed("Unknown player");
            JToken bank = SavedOf(b, a).FirstOrDefault(x => string.Equals((string)x["BankName"], Str(r, "BankName"), StringComparison.OrdinalIgnoreCase));
            if (bank == null) return Failed("Bank not saved");
            return JsonConvert.SerializeObject((string)bank["AccountNo"] + "|" + (string)bank["AccountName"]);
        }

        static string CheckWithdraw(ServerState state, Book b, JObject r)
        {
            Account a = state.FindAccount(Str(r, "UserEmail"));
            if (a == null) return Transaction("Unknown player", "");
            if (!decimal.TryParse(Str(r, "Amount"), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount) || amount <= 0) return Transaction("Please enter a valid amount", "");
            if (string.IsNullOrWhiteSpace(Str(r, "BankName"))) return Transaction("Please select a bank", "");
            if (amount > a.RealChips) return Transaction("Insufficient balance", "");
            decimal deposits = b.Transactions.Where(t => Same(t.Email, a.Email) && t.Mode == "Deposit").Sum(t => t.Amount);
            decimal withdrawals = b.Transactions.Where(t => Same(t.Email, a.Email) && t.Mode == "Withdraw").Sum(t => -t.Amount) + amount;
            decimal winnings = Math.Max(0, withdrawals - deposits);
            decimal tds = Math.Round(Math.Min(amount, winnings) * b.TdsPercent / 100m, 2);
            decimal wager = Math.Min(amount, b.WagerCharge);
            decimal actual = Math.Max(0, amount - wager - tds);
            var o = JObject.Parse(Transaction("Successfull", Str(r, "ReferenceId") ?? ""));
            o["Criteria"] = new JObject
            {
                ["WithdrawAmount"] = amount, ["ActualWithdraw"] = actual, ["WagerCharge"] = wager, ["AccumWagere"] = 0,
                ["ExpectedVIPPoint"] = 0, ["AccumVIP"] = a.VIPChips, ["TDSAmount"] = tds,
                ["TotalWithdrawal"] = withdrawals, ["TotalDeposit"] = deposits,
            };
            return o.ToString(Formatting.None);
        }

        static string WithdrawRequest(ServerState state, Book b, JObject r)
        {
            Account a = state.FindAccount(Str(r, "UserEmail"));
            if (a == null) return Transaction("Unknown player", "");
            if (!decimal.TryParse(Str(r, "Amount"), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount) || amount <= 0) return Transaction("Please enter a valid amount", "");
            if (amount > a.RealChips) return Transaction("Insufficient balance", "");
            a.RealChips -= amount;
            var p = new Pending { Email = a.Email, RequestId = b.NextId++, TransId = Str(r, "ReferenceId") ?? "", Date = DateTime.UtcNow, Amount = amount };
            if (p.TransId == "") p.TransId = "TV" + p.RequestId.ToString(CultureInfo.InvariantCulture);
            b.PendingRequests.Add(p);
            b.Transactions.Add(new Trans { Email = a.Email, Date = p.Date, Amount = -amount, Mode = "Withdraw", Source = Str(r, "BankName") ?? "" });
            return Transaction("Successfull", p.TransId);
        }

        static string PendingList(ServerState state, Book b, JObject r)
        {
            Account a = state.FindAccount(Str(r, "UserEmail"));
            if (a == null) return Failed("Unknown player");
            var rows = new JArray(b.PendingRequests.Where(p => Same(p.Email, a.Email) && p.Status == "Pending").Select(p => new JObject
            {
                ["RequestId"] = p.RequestId, ["TransId"] = p.TransId, ["WithdrawDate"] = p.Date, ["Amount"] = p.Amount, ["Status"] = p.Status,
            }));
            return Ok(new JObject { ["ObjPendingTransactions"] = rows });
        }

        static string CancelPending(ServerState state, Book b, JObject r)
        {
            Account a = state.FindAccount(Str(r, "NickName"));
            Pending p = a == null ? null : b.PendingRequests.FirstOrDefault(x => Same(x.Email, a.Email) && x.Status == "Pending"
                && x.RequestId.ToString(CultureInfo.InvariantCulture) == Str(r, "RequestId") && x.TransId == Str(r, "TransactionId"));
            if (p == null) return Failed("Request not found");
            p.Status = "Cancelled";
            a.RealChips += p.Amount;
            b.Transactions.Add(new Trans { Email = a.Email, Date = DateTime.UtcNow, Amount = p.Amount, Mode = "Withdraw Cancelled", Source = p.TransId });
            return Ok(new JObject { ["RequestId"] = p.RequestId, ["Balance"] = a.RealChips });
        }

        static string Transfer(ServerState state, Book b, JObject r)
        {
            Account from = state.FindAccount(Str(r, "UserEmail"));
            if (from == null) return Transaction("Unknown player", "");
            string toName = Str(r, "ToPlayer") ?? "";
            Account to = state.Accounts.FirstOrDefault(x => Same(x.ScreenName, toName.Trim()) || Same(x.Email, toName.Trim()));
            if (to == null || to == from) return Transaction("Player not found: ", toName);
            if (!decimal.TryParse(Str(r, "Amount"), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount) || amount <= 0) return Transaction("Please enter a valid amount", "");
            if (amount > from.RealChips) return Transaction("Insufficient balance", "");
            from.RealChips -= amount;
            to.RealChips += amount;
            string reference = "TV" + (b.NextId++).ToString(CultureInfo.InvariantCulture);
            b.Transactions.Add(new Trans { Email = from.Email, Date = DateTime.UtcNow, Amount = -amount, Mode = "Transfer", Source = to.ScreenName });
            b.Transactions.Add(new Trans { Email = to.Email, Date = DateTime.UtcNow, Amount = amount, Mode = "Transfer", Source = from.ScreenName });
            return Transaction("Succesfull", reference);
        }

        static Kyc KycOf(Book b, Account a)
        {
            if (!b.KycByEmail.TryGetValue(a.Email, out Kyc k)) b.KycByEmail[a.Email] = k = new Kyc();
            return k;
        }

        static string KycStatus(ServerState state, Book b, JObject r)
        {
            Account a = state.FindAccount(Str(r, "UserEmail"));
            if (a == null) return Failed("Unknown player");
            Kyc k = KycOf(b, a);
            return Ok(new JObject
            {
                ["KYCStatus"] = k.Status,
                ["BankStatus"] = SavedOf(b, a).Count > 0 ? "Y" : "N",
                ["BankListCount"] = SavedOf(b, a).Count,
                ["KYCNote"] = k.Status == "NS" ? "KYC documents not submitted" : k.Status == "P" ? "KYC documents under review" : "KYC verified",
            });
        }

        static string SaveKyc(ServerState state, Book b, JObject r)
        {
            Account a = state.FindAccount(Str(r, "UserEmail"));
            if (a == null) return Failed("Unknown player");
            string pan = Str(r, "PANCardNumber") ?? "", aadhaar = Str(r, "AdharCardNumber") ?? "";
            if (pan.Length != 10) return Failed("PAN card number must be 10 characters");
            if (aadhaar.Length != 12) return Failed("Aadhaar card number must be 12 digits");
            if (string.IsNullOrEmpty(Str(r, "Document1")) || string.IsNullOrEmpty(Str(r, "Document2"))) return Failed("Please select both documents");
            Kyc k = KycOf(b, a);
            k.Pan = pan; k.Aadhaar = aadhaar; k.FirstName = Str(r, "PlayerFirstName") ?? ""; k.LastName = Str(r, "PlayerLastName") ?? "";
            k.Status = "P";
            return Ok(new JObject { ["KYCStatus"] = k.Status });
        }

        // ---------------------------------------------------------------- helpers

        static string Transaction(string status, string reference) => new JObject { ["STATUS"] = status, ["REFERENCE"] = reference }.ToString(Formatting.None);

        static string Ok(JObject o) { o["Status"] = "Success"; return o.ToString(Formatting.None); }

        static string Failed(string message) => new JObject { ["Status"] = "Failed", ["Message"] = message }.ToString(Formatting.None);

        static bool Same(string x, string y) => string.Equals(x, y, StringComparison.OrdinalIgnoreCase);

        static string Str(JObject r, string name)
        {
            JToken v = r.GetValue(name, StringComparison.OrdinalIgnoreCase);
            return v == null || v.Type == JTokenType.Null ? null : v.Type == JTokenType.String ? (string)v : v.ToString(Formatting.None);
        }
    }
}
