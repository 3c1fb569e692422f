/*
 * Cashier callback types: deposit bank selection with an object, a bank menu taking two string
 * lists, a withdraw bank menu, and a saved-bank menu pairing names with int indexes. It also has
 * parameterless field-disable and withdraw-tab refresh calls.
 */
using System.Collections.Generic;

namespace TelviVia.Views.Cashier
{
    public delegate void SelectDeposiBankCommandDelegate(object objBank);
    public delegate void BankMenuCommandDelegate(List<string> objCommandParameter, List<string> BankName);
    public delegate void DisableAcctNumFieldWithDrawDelegate();
    public delegate void WithdrawBankMenuCommandDelegate(List<string> ObjBankDetails);
    public delegate void SavedBankMenuCommandDelegate(List<string> ObjBankName, List<int> index);
    public delegate void RefreshWithdrawTabDelegate();
}
