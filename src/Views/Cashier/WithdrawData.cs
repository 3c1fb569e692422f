using TelviVia.ModifiedRenderers;
using TelviVia.Languages;
using TelviVia.MenuLayouts;
using TelviVia.Models.UserModels;
using TelviVia.CustomControls;
using TelviVia.UserNotification;
using TelviVia.AppData;
using TelviVia.Models.BankModels;
using TelviVia.AppDesigns;
using TelviVia.UserTasks;
using TelviVia.AppSetup;
using TelviVia.CustomPages;
using TelviVia.DataGateway;

namespace TelviVia.Views.Cashier
{
    /// <summary>
    /// Plain mutable holder for one label and value row; both properties default to null until set.
    /// </summary>
    public class WithdrawData
    {
        public string DisplayKey { get; set; }
        public string DisplayValue { get; set; }
    }
}
