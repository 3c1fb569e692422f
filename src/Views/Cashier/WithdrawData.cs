
/*
 * Pairs a display key string with a display value string, both settable and null until assigned.
 */
namespace TelviVia.Views.Cashier
{
    public class WithdrawData
    {
        public string DisplayKey { get; set; }
        public string DisplayValue { get; set; }
    }
}
